// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the scene
// tree and the Awake/Start/Update lifecycle. It is not Unity: it holds only what the game's
// scripts call, plus the Engine class through which the host builds and drives the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Deep copy of the tree; fields pointing into it point at the copy. Awake runs on it.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.CloneTree(copies);
            copy.name = original.name + "(Clone)";
            foreach (Object c in copies.Values)
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            copy.transform.SetParent(parent, worldPositionStays);
            return copy;
        }

        /// <summary>The object leaves the scene and its parent.</summary>
        public static void Destroy(GameObject go)
        {
            // In this stub the object is marked destroyed and leaves the scene at once, with no
            // OnDestroy. Unity, by contrast, destroys it only after the current frame's updates.
            foreach (GameObject g in go.SelfAndDescendants()) g.destroyed = true;
            go.transform.SetParent(null);
            Engine.Asset(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Switching an object off calls nothing in this stub, unlike Unity, which sends
            // OnDisable. Switching it on runs Awake and the Animator reset, but never OnEnable.
            if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The object itself, then its children depth-first, skipping inactive objects unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>(includeInactive);
            return found;
        }

        /// <summary>Calls the method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently in this stub, whereas Unity by
            // default logs an error for a message with no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.SelfAndDescendants()));

        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            Engine.roots.Remove(copy);
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var cc = (Component)c.MemberwiseClone();
                if (cc is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(copies).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        internal new Component MemberwiseClone() => (Component)base.MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        internal virtual void OnActivated() { }
        internal virtual void Tick() { }
    }

    /// <summary>Awake, Start and Update are called by name, whatever their access.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal void Call(string method, object value = null)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    /// <summary>Position is the parent's position plus the local one; rotation and scale are kept as set.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy && Engine.InScene(gameObject);
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
        }
    }

    /// <summary>The host's side of the engine: the scene's roots, its start and its frames.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static bool running;

        /// <summary>Takes an object out of the scene: a prefab or template, with no lifecycle.</summary>
        public static void Asset(GameObject go) => roots.Remove(go);

        /// <summary>Every object in the scene, in tree order.</summary>
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(r => r.SelfAndDescendants());

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        /// <summary>Runs the Awake of every active object of the scene.</summary>
        public static void Begin()
        {
            running = true;
            foreach (GameObject go in roots.ToList())
                if (go.activeSelf) Activated(go);
        }

        internal static void Activated(GameObject go)
        {
            if (!running || go.destroyed || !InScene(go)) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                if (b is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
                b.OnActivated();
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activated(child.gameObject);
        }

        /// <summary>One frame: Start where it is due, then Update on each active, enabled behaviour.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Behaviour> live = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (MonoBehaviour m in live.OfType<MonoBehaviour>())
                if (!m.started && Live(m))
                {
                    m.started = true;
                    m.Call("Start");
                }
            foreach (Behaviour b in live)
            {
                if (!Live(b)) continue;
                if (b is MonoBehaviour m) { if (m.started) m.Call("Update"); }
                else b.Tick();
            }
        }

        static bool Live(Behaviour b) => b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
    }
}
