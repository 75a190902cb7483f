// Stand-in for Unity's built-in components and services (UnityEngine): camera, 2D physics
// bodies (nothing is simulated: the host says what touches what), audio, sprites, the animator,
// time, input, logging, application paths and asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, on a 1080 x 1920 pixel screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => Engine.Objects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public void AddTorque(float torque, ForceMode2D mode) => angularVelocity += torque;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        /// <summary>Nothing is simulated, so there is nothing to ignore.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; }
    }

    /// <summary>A sound plays for its clip's length while its object is active.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float startedAt = float.NegativeInfinity;

        public bool isPlaying => clip != null && gameObject.activeInHierarchy && Time.time - startedAt < clip.length;

        public void Play() => startedAt = Time.time;
        public void Stop() => startedAt = float.NegativeInfinity;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Plays one clip of the given length when its object becomes active, then sends the end event.</summary>
    public class Animator : Behaviour
    {
        public float length = 0.5f;
        public string endEvent;
        float remaining = -1;

        internal override void OnActivated() => remaining = length;

        internal override void Tick()
        {
            if (remaining < 0) return;
            remaining -= Time.deltaTime;
            if (remaining < 0 && endEvent != null) gameObject.SendMessage(endEvent);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Set by the host from the player's touches.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool mouseButtonHeld { get; set; }

        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;
    }

    /// <summary>Writes to standard error, never to the screen.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("ERROR: " + message);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "Game");

        /// <summary>Under the user's local application data; tests may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>Hands out the prefab that the host registered under a bundle's path.</summary>
    public class AssetBundle : Object
    {
        static Dictionary<string, GameObject> bundles = new Dictionary<string, GameObject>();
        GameObject prefab;

        public static void Register(string path, GameObject prefab)
        {
            Engine.Asset(prefab);
            bundles[Path.GetFullPath(path)] = prefab;
        }

        public static AssetBundle LoadFromFile(string path) =>
            bundles.TryGetValue(Path.GetFullPath(path), out GameObject prefab) ? new AssetBundle { prefab = prefab, name = prefab.name } : null;

        public T LoadAsset<T>(string name) where T : Object => prefab.name == name ? prefab as T : null;

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
