/*
 * Runs the in-play side of a round as a singleton reached through ScriptObject. It pools balls and
 * score and item effects, runs a timed continuous-spawn mode, makes the basket oscillate or
 * relocate, and scatters chance objects on on-screen markers. Awake must run before anything uses
 * ScriptObject or the pools, because it creates the lists. Update acts only while the game has
 * started: it drives the spawn countdown and the basket oscillation. MoveBasket hands relocation
 * to the basket's PositionScript, which calls ProcessInGameObjects once the basket is in place.
 * That call places chance objects and may start a new oscillation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class ObjManagerScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently; other scripts reach the manager only
    /// through it.
    /// </summary>
    public static ObjManagerScript ScriptObject;
    public GameObject ScoreFXTemplate;
    public GameObject ItemFXTemplate;
    public Sprite Plus1Sprite;
    public Sprite Plus2Sprite;
    public Sprite Plus3Sprite;
    /// <summary>
    /// Full length in seconds of the continuous-spawn window; fContinuousSpawnTimer counts down
    /// from it.
    /// </summary>
    public float ContinuousSpawnTimer;
    private float fContinuousSpawnTimer;
    public GameObject Basket;
    /// <summary>
    /// Percentage compared with a 0 to 100 roll in ProcessInGameObjects; the upper half of the hit
    /// range picks vertical oscillation, the lower half horizontal.
    /// </summary>
    public float BasketMoveChance;
    /// <summary>
    /// Distance the basket moves per Update call during oscillation.
    /// </summary>
    public float BasketMoveRate;
    /// <summary>
    /// The basket only starts oscillating once the score has reached this value.
    /// </summary>
    public int BasketMoveMinScore;
    /// <summary>
    /// Parent whose children are the spots for chance objects; a child that already has a child of
    /// its own counts as occupied.
    /// </summary>
    public Transform BasketPositionMarkers;
    /// <summary>
    /// Extra outward x distance added to a marker before the on-screen test, so markers close to
    /// the screen edge get hidden.
    /// </summary>
    public float MarkerOffsetX;
    public List<ObjData> Objects;
    /// <summary>
    /// Cap on chance objects placed in one pass of ProcessChanceObjects.
    /// </summary>
    public int MaxObjectsAllowed;
    /// <summary>
    /// When true, the end of continuous-spawn mode relocates the basket through MoveBasket instead
    /// of just hiding the swipe-disabled indicator.
    /// </summary>
    public bool bShouldMoveBasket;
    /// <summary>
    /// Vertical oscillation state: 0 moving up, 1 moving down, negative stopped; it takes priority
    /// over horizontal motion.
    /// </summary>
    private int bBasketUpDown;
    /// <summary>
    /// Horizontal oscillation state: 0 moving right, 1 moving left, negative stopped; it is only
    /// read while bBasketUpDown is negative.
    /// </summary>
    private int bBasketLeftRight;
    /// <summary>
    /// Chance objects placed since the last ClearChanceObject; only a value of zero lets the basket
    /// start oscillating.
    /// </summary>
    private int NumObjShown;

    /// <summary>
    /// Inspector entry describing one chance object and when it may appear.
    /// </summary>
    [System.Serializable]
    public class ObjData
    {
        public GameObject Object;
        /// <summary>
        /// If set and active in the hierarchy, the entry is skipped for that pass.
        /// </summary>
        public GameObject NotEnabledObj;
        public int MinScore;
        /// <summary>
        /// Percentage; the entry passes when Chance is at least a 0 to 100 roll, so 100 always
        /// passes and 0 passes only on a roll of exactly 0.
        /// </summary>
        public float Chance;
    }

    void Awake()
    {
        ScriptObject = this;
        // The pools only exist from here on, so GetBall and the effect methods must not run before
        // Awake.
        BallPool = new List<GameObject>();
        ScoreFXPool = new List<GameObject>();
        ItemFXPool = new List<GameObject>();
        // Reparents and hides every configured chance object, so the Objects list must be filled
        // in the inspector.
        ClearChanceObject();
        MultipleBallCount = 0;
        ContinuousSpawnBall = false;
        BallInPlay = false;
        SwipeAllowed = true;
        bShouldMoveBasket = false;
        // Objects on layer 8 pass through one another instead of colliding.
        Physics2D.IgnoreLayerCollision(8, 8);
    }

    // Update is called once per frame
    void Update()
    {
        if (MainGameScript.ScriptObject.GameStarted)
        {
            if(ContinuousSpawnBall)
            {
                // The countdown keeps running below zero; only the first frame at or under zero
                // with swipes allowed takes the expiry branch.
                fContinuousSpawnTimer -= Time.deltaTime;
                // The UI gets the whole seconds left (2.7 shows 2) and the fraction remaining,
                // e.g. 3 of 10 seconds gives 0.3.
                UIScript.ScriptObject.GameplayUI.UpdateSwipeQuicklyUI((int)fContinuousSpawnTimer, fContinuousSpawnTimer/ContinuousSpawnTimer);
                // Expiry acts once: SwipeAllowed turns false here, so later frames fall through to
                // the ball checks below.
                if (fContinuousSpawnTimer <= 0f && SwipeAllowed)
                {
                    SwipeAllowed = false;
                    UIScript.ScriptObject.GameplayUI.EnableSwipeQuickly(false, 0);
                    UIScript.ScriptObject.GameplayUI.SwipeDisabledIndicator.SetActive(true);
                }
                else if(!BallInPlay)
                {
                    GetBall();
                }
                else if(GetNumActiveBalls() <= 1)
                {
                    EnableContinuousBallSpawn(false);
                    UIScript.ScriptObject.GameplayUI.Cards.ResetToggleImage();
                    UIScript.ScriptObject.GameplayUI.HelpButton.interactable = true;
                    SwipeAllowed = true;
                    if (bShouldMoveBasket)
                    {
                        MoveBasket(false);
                    }
                    else
                    {
                        UIScript.ScriptObject.GameplayUI.SwipeDisabledIndicator.SetActive(false);
                    }
                }
            }

            // Ping-pong motion: the position moves BasketMoveRate per frame, is clamped at the
            // bound and reverses. Example: HeightMax 3, rate 0.5, y 2.8 moving up gives 3.3,
            // clamped to 3, and the state becomes 1.
            if(bBasketUpDown >= 0)
            {
                float MinY = Basket.GetComponent<PositionScript>().HeightMin;
                float MaxY = Basket.GetComponent<PositionScript>().HeightMax;
                if(bBasketUpDown == 0)
                {
                    Basket.transform.position = new Vector3(Basket.transform.position.x, Basket.transform.position.y + BasketMoveRate, Basket.transform.position.z);
                    if(Basket.transform.position.y >= MaxY)
                    {
                        Basket.transform.position = new Vector3(Basket.transform.position.x, MaxY, Basket.transform.position.z);
                        bBasketUpDown = 1;
                    }
                }
                else
                {
                    Basket.transform.position = new Vector3(Basket.transform.position.x, Basket.transform.position.y - BasketMoveRate, Basket.transform.position.z);
                    if (Basket.transform.position.y <= MinY)
                    {
                        Basket.transform.position = new Vector3(Basket.transform.position.x, MinY, Basket.transform.position.z);
                        bBasketUpDown = 0;
                    }
                }
            }
            else if(bBasketLeftRight >= 0)
            {
                // Horizontal bounds are symmetric around x 0, using the half-width the basket's
                // PositionScript recorded in Start.
                float MinX = -1 * Basket.GetComponent<PositionScript>().PositionX;
                float MaxX = Basket.GetComponent<PositionScript>().PositionX;
                if (bBasketLeftRight == 0)
                {
                    Basket.transform.position = new Vector3(Basket.transform.position.x + BasketMoveRate, Basket.transform.position.y, Basket.transform.position.z);
                    if (Basket.transform.position.x >= MaxX)
                    {
                        Basket.transform.position = new Vector3(MaxX, Basket.transform.position.y, Basket.transform.position.z);
                        bBasketLeftRight = 1;
                    }
                }
                else
                {
                    Basket.transform.position = new Vector3(Basket.transform.position.x - BasketMoveRate, Basket.transform.position.y, Basket.transform.position.z);
                    if (Basket.transform.position.x <= MinX)
                    {
                        Basket.transform.position = new Vector3(MinX, Basket.transform.position.y, Basket.transform.position.z);
                        bBasketLeftRight = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turning the mode on restarts the countdown from its full length; turning it off only hides
    /// the UI and leaves the timer value as it is.
    /// </summary>
    public void EnableContinuousBallSpawn(bool enable)
    {
        if (enable)
        {
            fContinuousSpawnTimer = ContinuousSpawnTimer;
            UIScript.ScriptObject.GameplayUI.EnableSwipeQuickly(true, (int)fContinuousSpawnTimer);
        }
        else
        {
            UIScript.ScriptObject.GameplayUI.EnableSwipeQuickly(false, 0);
        }
        ContinuousSpawnBall = enable;
    }

    #region Ball Functions
    public List<GameObject> BallPool
    {
        get;
        set;
    }

    /// <summary>
    /// Destroys every pooled ball and empties the list, so the next GetBall falls back to loading
    /// from the asset bundle.
    /// </summary>
    public void ClearBallPool()
    {
        for (int i = 0; i < BallPool.Count; i++)
        {
            GameObject DelObj = BallPool[i];
            Destroy(DelObj);
        }
        BallPool.Clear();
    }

    /// <summary>
    /// Returns the first active ball; if none is active it activates or creates one through
    /// GetBall, which can return null.
    /// </summary>
    public GameObject GetActiveBall()
    {
        for (int i = 0; i < BallPool.Count; i++)
        {
            if (BallPool[i].activeInHierarchy)
            {
                return BallPool[i];
            }
        }

        return GetBall();
    }

    public int GetNumActiveBalls()
    {
        int count = 0;
        for (int i = 0; i < BallPool.Count; i++)
        {
            if (BallPool[i].activeInHierarchy)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Three tiers: reuse an inactive pooled ball, clone the first pooled ball, or load the first
    /// ball from an asset bundle. BallInPlay is set only on success.
    /// </summary>
    public GameObject GetBall()
    {
        for (int i = 0; i < BallPool.Count; i++)
        {
            if (!BallPool[i].activeInHierarchy)
            {
                BallPool[i].SetActive(true);
                BallInPlay = true;
                return BallPool[i];
            }
        }

        // No inactive ball left: clone the first pooled one, so every later ball copies it instead
        // of reloading the bundle.
        if (BallPool.Count > 0)
        {
            GameObject NewBall = Instantiate(BallPool[0], MainGameScript.ScriptObject.transform, false);
            BallPool.Add(NewBall);
            BallInPlay = true;
            return NewBall;
        }

        //else, no ball instantiated yet, create new one
        string CurBallName = SaveLoadScript.UnlockedBalls[0];
        Debug.Log("LOADING: " + CurBallName);
        AssetBundle BallBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, CurBallName.ToLower()));
        if (BallBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            // On failure nothing is added to the pool and BallInPlay keeps its old value.
            return null;
        }
        GameObject BallPrefab = BallBundle.LoadAsset<GameObject>(CurBallName);
        GameObject FirstBall = Instantiate(BallPrefab, MainGameScript.ScriptObject.transform, false);
        BallPool.Add(FirstBall);
        // Unload(false) releases the bundle but keeps the assets already loaded, so the new
        // instance keeps its prefab data.
        BallBundle.Unload(false);
        BallInPlay = true;
        return FirstBall;
    }

    public int MultipleBallCount
    {
        get;
        set;
    }

    /// <summary>
    /// Gate for player swipes; it turns false on spawn expiry, in MoveBasket and during the
    /// tutorial, and true again at the end of ProcessInGameObjects.
    /// </summary>
    public bool SwipeAllowed
    {
        get;
        set;
    }

    /// <summary>
    /// Set by GetBall on success; during continuous mode a new ball is spawned whenever this is
    /// false.
    /// </summary>
    public bool BallInPlay
    {
        get;
        set;
    }

    public bool ContinuousSpawnBall
    {
        get;
        set;
    }
    #endregion

    /// <summary>
    /// Picks the +2 or +3 sprite; any other value, 0 or 4 included, shows +1.
    /// </summary>
    public void DisplayScoreFX(int num)
    {
        Sprite FXSprite = Plus1Sprite;
        if(num == 2)
        {
            FXSprite = Plus2Sprite;
        }
        else if(num == 3)
        {
            FXSprite = Plus3Sprite;
        }

        // Reuses the first inactive effect in the pool; its sound plays only when the sound option
        // is on.
        for (int i = 0; i < ScoreFXPool.Count; i++)
        {
            if (!ScoreFXPool[i].activeInHierarchy)
            {
                ScoreFXPool[i].GetComponent<SpriteRenderer>().sprite = FXSprite;
                ScoreFXPool[i].SetActive(true);
                if (SaveLoadScript.SoundOption)
                {
                    ScoreFXPool[i].GetComponent<AudioSource>().Play();
                }
                return;
            }
        }

        //else, fx not instantiated yet, instantiate new one
        GameObject NewFX = Instantiate(ScoreFXTemplate, Basket.transform, false);
        NewFX.GetComponent<SpriteRenderer>().sprite = FXSprite;
        if (SaveLoadScript.SoundOption)
        {
            NewFX.GetComponent<AudioSource>().Play();
        }
        ScoreFXPool.Add(NewFX);
    }

    /// <summary>
    /// Pools like DisplayScoreFX, but the effect gets a tint, a world position and a random z
    /// rotation from 0 to 180 degrees.
    /// </summary>
    public void DisplayItemFX(Color color, Vector3 position)
    {
        for (int i = 0; i < ItemFXPool.Count; i++)
        {
            if (!ItemFXPool[i].activeInHierarchy)
            {
                ItemFXPool[i].GetComponent<SpriteRenderer>().color = color;
                ItemFXPool[i].transform.position = position;
                ItemFXPool[i].transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 180f));
                ItemFXPool[i].SetActive(true);
                if (SaveLoadScript.SoundOption)
                {
                    ItemFXPool[i].GetComponent<AudioSource>().Play();
                }
                return;
            }
        }

        //else, fx not instantiated yet, instantiate new one
        GameObject NewFX = Instantiate(ItemFXTemplate, Basket.transform, false);
        NewFX.GetComponent<SpriteRenderer>().color = color;
        NewFX.transform.position = position;
        NewFX.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 180f));
        if (SaveLoadScript.SoundOption)
        {
            NewFX.GetComponent<AudioSource>().Play();
        }
        ItemFXPool.Add(NewFX);
    }

    public List<GameObject> ScoreFXPool
    {
        get;
        set;
    }

    public List<GameObject> ItemFXPool
    {
        get;
        set;
    }

    /// <summary>
    /// Chance objects come off their markers and both oscillations stop before the relocation, so
    /// Update does not move the basket during it. With instantMove, PositionScript calls
    /// ProcessInGameObjects before the basket is activated below. Otherwise PositionScript's
    /// Update, which runs only while the basket is active, finishes the move and makes that call.
    /// </summary>
    public void MoveBasket(bool instantMove)
    {
        SwipeAllowed = false;
        ClearChanceObject();
        bShouldMoveBasket = false;
        bBasketUpDown = -1;
        bBasketLeftRight = -1;
        Basket.GetComponent<PositionScript>().MoveToRandomPosition(instantMove);
        Basket.SetActive(true);
    }

    /// <summary>
    /// Runs after each basket relocation: it refreshes marker visibility, places chance objects,
    /// and rolls for oscillation only when none were placed.
    /// </summary>
    public void ProcessInGameObjects()
    {
        UpdateMarkers();
        ProcessChanceObjects();
        Debug.Log("NUM OBJ SHOWN: " + NumObjShown);
        if (NumObjShown == 0 && MainGameScript.ScriptObject.Score >= BasketMoveMinScore)
        {
            //move basket
            float MoveChance = Random.value * 100;
            Debug.Log("MOVE CHANCE: " + MoveChance);
            if(MoveChance <= BasketMoveChance)
            {
                if(MoveChance > BasketMoveChance/2)
                {
                    bBasketUpDown = 0;
                    bBasketLeftRight = -1;
                    Debug.Log("BASKET MOVE UD");
                }
                else
                {
                    bBasketUpDown = -1;
                    bBasketLeftRight = 0;
                    Debug.Log("BASKET MOVE LR");
                }
            }
        }
        // Swipes come back only after placement, ending the block that MoveBasket started.
        SwipeAllowed = true;
    }

    private void UpdateMarkers()
    {
        for(int i=0;i< BasketPositionMarkers.childCount; i++)
        {
            Transform Marker = BasketPositionMarkers.GetChild(i);
            Vector3 offsetObj = Marker.position;
            // Pushes the test point away from the centre: x 2 with offset 0.5 is tested at 2.5, x
            // -2 at -2.5, and x exactly 0 is pushed to the negative side.
            if(Marker.position.x > 0)
            {
                offsetObj = new Vector3(Marker.position.x + MarkerOffsetX, Marker.position.y, Marker.position.z);
            }
            else
            {
                offsetObj = new Vector3(Marker.position.x - MarkerOffsetX, Marker.position.y, Marker.position.z);
            }
            
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(offsetObj);

            // A marker counts as on screen when the main camera's viewport point lies in 0 to 1 on
            // both axes.
            if (viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f)
            {
                Marker.gameObject.SetActive(true);
            }
            else
            {
                Marker.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Walks the markers in child order. Each active marker with no child becomes the candidate and
    /// has a 20% chance to be returned at once, so without an early return the last free marker
    /// wins. Returns null when no marker is free.
    /// </summary>
    private Transform GetRandomActiveMarker()
    {
        Transform MarkerTransform = null;
        for (int i = 0; i < BasketPositionMarkers.childCount; i++)
        {
            Transform Marker = BasketPositionMarkers.GetChild(i);
            if (Marker.gameObject.activeInHierarchy && Marker.childCount == 0)
            {
                MarkerTransform = Marker;
                if (Random.value < 0.2f)
                    return MarkerTransform;
            }
        }

        return MarkerTransform;
    }

    /// <summary>
    /// Returning the objects to the manager empties their markers, which GetRandomActiveMarker then
    /// treats as free again.
    /// </summary>
    private void ClearChanceObject()
    {
        for(int i=0;i< Objects.Count; i++)
        {
            Objects[i].Object.transform.SetParent(this.transform);
            Objects[i].Object.SetActive(false);
        }
        NumObjShown = 0;
    }

    private void ProcessChanceObjects()
    {
        // Each entry gets its own roll and is placed only when the roll, score and NotEnabledObj
        // checks all pass and a free marker exists.
        for (int i = 0; i < Objects.Count; i++)
        {
            bool NotEnabled = false;
            if(Objects[i].NotEnabledObj != null && Objects[i].NotEnabledObj.activeInHierarchy)
            {
                NotEnabled = true;
            }
            float rndNum = Random.value * 100;
            Debug.Log("CHANCE: " + rndNum);
            if (Objects[i].Chance >= rndNum && MainGameScript.ScriptObject.Score >= Objects[i].MinScore && !NotEnabled)
            {
                // The object named Star is only placed while the saved star count is below 999.
                if (Objects[i].Object.name != "Star" || SaveLoadScript.StarCount < 999)
                {
                    Transform Obj = GetRandomActiveMarker();
                    if (Obj != null)
                    {
                        Objects[i].Object.transform.position = Obj.position;
                        // Parenting to the marker makes it occupied for later picks in the same
                        // pass.
                        Objects[i].Object.transform.SetParent(Obj);
                        Objects[i].Object.SetActive(true);
                        NumObjShown++;
                        // The pass also stops when the whole part of the roll is even: 42.7
                        // truncates to 42 and stops, 43.1 carries on.
                        if (NumObjShown >= MaxObjectsAllowed || ((int)rndNum % 2 == 0))
                            break;
                    }
                }
                else
                {
                    Debug.Log("OBJ: " + Objects[i].Object.name + " exceed limit.");
                }
            }
        }
    }
}
