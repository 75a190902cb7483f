/*
 * Drives the shop screen: three tabs, star-priced card purchases, and choice of the active ball
 * and background. The current ball and background sit at index 0 of SaveLoadScript's unlocked
 * lists and are saved whenever they change. Ball changes apply at once. A background change is
 * deferred: SelectBackground shows a loading prompt and arms a one-second countdown, Update loads
 * once it runs out, and SelectBall refuses to act meanwhile. CheckBonusItemLimits hides offers
 * that would push a card count over 99.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour{

    public enum BonusItemTypes
    {
        None,
        ExtraBall,
        TwoPtsCard,
        ThreePtsCard,
        Bundle
    };

    public Transform ItemListUI;
    public Transform BallListUI;
    public Transform BackgroundListUI;
    public Button ItemButton;
    public Button BallButton;
    public Button BackgroundButton;
    public Text StarCount;
    public Text ExtraBallCardCount;
    public Text TwoPtsCardCount;
    public Text ThreePtsCardCount;

    /// <summary>
    /// State of a pending background change: set by SelectBackground and consumed by Update, which
    /// needs both the item and the name to finish.
    /// </summary>
    private bool LoadingRequested;
    private string RequestedBackgroundName;
    private BackgroundItemScript backgroundItem;
    private float LoadingTimeBuffer;

    /// <summary>
    /// Relies on SaveLoadScript.Load having filled the unlocked lists, since it reads index 0 of
    /// each. The saved ball and background are applied before the shop hides itself.
    /// </summary>
    private void Start()
    {
        SelectBall(SaveLoadScript.UnlockedBalls[0]);
        InitBackground();
        LoadingRequested = false;
        LoadingTimeBuffer = 0;
        EnableItemList();
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // The countdown only advances while the loading prompt is active, so it pauses if the
        // prompt is hidden elsewhere. Starting from 1 with 0.016 s frames, the buffer falls below
        // zero on frame 63, and the load runs on frame 64.
        if (LoadingRequested && UIScript.ScriptObject.PromptUI.LoadingPrompt.activeInHierarchy)
        {
            if (LoadingTimeBuffer > 0)
            {
                LoadingTimeBuffer -= Time.deltaTime;
            }
            else {
                LoadBackground(RequestedBackgroundName);
                LoadingRequested = false;
                // The chosen item's Selected marker is only shown once the load has run.
                backgroundItem.Selected.SetActive(true);
                UIScript.ScriptObject.PromptUI.EnableLoadingPrompt(false);
            }
        }
    }

    /// <summary>
    /// Each tab method shows the object two levels above its own list and hides the other two. It
    /// makes its own tab button non-interactable so it cannot be pressed again while active.
    /// </summary>
    public void EnableItemList()
    {
        ItemListUI.parent.parent.gameObject.SetActive(true);
        BallListUI.parent.parent.gameObject.SetActive(false);
        BackgroundListUI.parent.parent.gameObject.SetActive(false);
        ItemButton.interactable = false;
        BallButton.interactable = true;
        BackgroundButton.interactable = true;
    }

    public void EnableBallList()
    {
        ItemListUI.parent.parent.gameObject.SetActive(false);
        BallListUI.parent.parent.gameObject.SetActive(true);
        BackgroundListUI.parent.parent.gameObject.SetActive(false);
        ItemButton.interactable = true;
        BallButton.interactable = false;
        BackgroundButton.interactable = true;
    }

    public void EnableAreaList()
    {
        ItemListUI.parent.parent.gameObject.SetActive(false);
        BallListUI.parent.parent.gameObject.SetActive(false);
        BackgroundListUI.parent.parent.gameObject.SetActive(true);
        ItemButton.interactable = true;
        BallButton.interactable = true;
        BackgroundButton.interactable = false;
    }

    /// <summary>
    /// Opening refreshes the star and card counts, the 99-card limits and each ball and background
    /// row's lock state. Closing copies the star count to the gameplay UI, since star purchases
    /// here may have changed it.
    /// </summary>
    public void EnableMenu(bool enable)
    {
        if (enable)
        {
            StarCount.text = SaveLoadScript.StarCount.ToString();
            ExtraBallCardCount.text = SaveLoadScript.ExtraBallCard.ToString();
            TwoPtsCardCount.text = SaveLoadScript.TwoPtsCard.ToString();
            ThreePtsCardCount.text = SaveLoadScript.ThreePtsCard.ToString();
            CheckBonusItemLimits();

            for (int i = 0; i < BallListUI.childCount; i++)
            {
                BallListUI.GetChild(i).GetComponent<BallItemScript>().ProcessLockStatus();
            }

            for (int i = 0; i < BackgroundListUI.childCount; i++)
            {
                BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>().ProcessLockStatus();
            }
        }
        else
        {
            UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
        }
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Hides an offer's get button when adding its Amount would take a count over 99. With 85
    /// extra-ball cards and Amount 20 the sum is 105, so the button hides; with 79 the sum is
    /// exactly 99 and it stays. A bundle hides if any of the three counts would exceed 99. Items of
    /// other types are left untouched.
    /// </summary>
    public void CheckBonusItemLimits()
    {
        for (int i = 0; i < ItemListUI.childCount; i++)
        {
            BonusItemScript bonusItem = ItemListUI.GetChild(i).GetComponent<BonusItemScript>();

            switch (bonusItem.Type)
            {
                case BonusItemTypes.ExtraBall:
                    if (SaveLoadScript.ExtraBallCard + bonusItem.Amount > 99)
                    {
                        bonusItem.GetButton.SetActive(false);
                    }
                    else {
                        bonusItem.GetButton.SetActive(true);
                    }
                    break;
                case BonusItemTypes.TwoPtsCard:
                    if (SaveLoadScript.TwoPtsCard + bonusItem.Amount > 99)
                    {
                        bonusItem.GetButton.SetActive(false);
                    }
                    else {
                        bonusItem.GetButton.SetActive(true);
                    }
                    break;
                case BonusItemTypes.ThreePtsCard:
                    if (SaveLoadScript.ThreePtsCard + bonusItem.Amount > 99)
                    {
                        bonusItem.GetButton.SetActive(false);
                    }
                    else {
                        bonusItem.GetButton.SetActive(true);
                    }
                    break;
                case BonusItemTypes.Bundle:
                    if (SaveLoadScript.ExtraBallCard + bonusItem.Amount > 99 ||
                        SaveLoadScript.TwoPtsCard + bonusItem.Amount > 99 ||
                        SaveLoadScript.ThreePtsCard + bonusItem.Amount > 99)
                    {
                        bonusItem.GetButton.SetActive(false);
                    }
                    else {
                        bonusItem.GetButton.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void SelectBall(string BallName)
    {
        // Ignored while a background load is pending or its prompt is showing.
        if (LoadingRequested || UIScript.ScriptObject.PromptUI.LoadingPrompt.activeInHierarchy || LoadingTimeBuffer > 0) { return; }

        bool found = false;

        // Rows are matched by exact ordinal name. The match becomes the selection at index 0 and
        // is saved, and its button is disabled and its marker shown. Every other row is re-enabled
        // and unmarked.
        for (int i = 0; i < BallListUI.childCount; i++)
        {
            BallItemScript item = BallListUI.GetChild(i).GetComponent<BallItemScript>();
            if (string.Equals(item.BallName, BallName, System.StringComparison.Ordinal))
            {
                SaveLoadScript.UnlockedBalls[0] = BallName;
                SaveLoadScript.Save();

                ObjManagerScript.ScriptObject.ClearBallPool();

                UIScript.ScriptObject.GameplayUI.UpdateBallCountImage(item.GetComponentInChildren<Image>().sprite);

                item.GetComponent<Button>().enabled = false;
                item.Selected.SetActive(true);
                found = true;
            }
            else {
                item.GetComponent<Button>().enabled = true;
                item.Selected.SetActive(false);
            }
        }

        // When the name matches no row, the first row whose Button is interactable becomes the
        // selection and is saved instead.
        if (!found)
        {
            Debug.Log("ERROR: " + BallName + " NOT FOUND!");

            for (int i = 0; i < BallListUI.childCount; i++)
            {
                if (BallListUI.GetChild(i).GetComponent<Button>().interactable)
                {
                    BallListUI.GetChild(i).GetComponent<Button>().enabled = false;
                    BallListUI.GetChild(i).GetComponent<BallItemScript>().Selected.SetActive(true);
                    SaveLoadScript.UnlockedBalls[0] = BallListUI.GetChild(i).GetComponent<BallItemScript>().BallName;
                    SaveLoadScript.Save();

                    ObjManagerScript.ScriptObject.ClearBallPool();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Starts at index 1 because index 0 is the current selection, not an unlock, so a name found
    /// only at index 0 reports false.
    /// </summary>
    public bool IsBallUnlocked(string BallName)
    {
        for (int i = 1; i < SaveLoadScript.UnlockedBalls.Count; i++)
        {
            if (string.Equals(BallName, SaveLoadScript.UnlockedBalls[i], System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    private void LoadBackground(string BackgroundName)
    {
        // Looks up the bundle file by the lower-cased name in StreamingAssets, but loads the asset
        // inside by the name as given. If the bundle fails to load, the method returns before
        // clearing anything, so the current background stays in place.
        var myLoadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, BackgroundName.ToLower()));
        if (myLoadedAssetBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }
        
        MainGameScript.ScriptObject.ClearBackground();

        GameObject background = myLoadedAssetBundle.LoadAsset<GameObject>(BackgroundName);
        // The instance is parented under the main game's background object, then placed at the
        // world origin with no rotation.
        GameObject obj = Instantiate(background, MainGameScript.ScriptObject.Background, false);
        obj.transform.position = Vector3.zero;
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        UIScript.ScriptObject.SetBackgroundMusic(obj.GetComponent<BackgroundScript>());

        // Unload(false) frees the bundle but keeps the loaded asset and the instance made from it.
        myLoadedAssetBundle.Unload(false);

        // The loaded name becomes the saved selection, so loads from both InitBackground and
        // Update are persisted.
        SaveLoadScript.UnlockedBackgrounds[0] = BackgroundName;
        SaveLoadScript.Save();
    }

    /// <summary>
    /// Loads the saved background at once, without the prompt or countdown. A name matching no row
    /// falls back to the first interactable row.
    /// </summary>
    public void InitBackground()
    {
        string ActiveBackground = SaveLoadScript.UnlockedBackgrounds[0];
        bool found = false;

        for (int i = 0; i < BackgroundListUI.childCount; i++)
        {
            BackgroundItemScript item = BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>();
            if (string.Equals(item.BackgroundName, ActiveBackground, System.StringComparison.Ordinal))
            {
                item.GetComponent<Button>().enabled = false;
                LoadBackground(ActiveBackground);
                item.Selected.SetActive(true);
                found = true;
            }
            else {
                item.GetComponent<Button>().enabled = true;
                item.Selected.SetActive(false);
            }
        }

        if (!found)
        {
            Debug.Log("ERROR: " + ActiveBackground + " NOT FOUND!");

            for (int i = 0; i < BackgroundListUI.childCount; i++)
            {
                if (BackgroundListUI.GetChild(i).GetComponent<Button>().interactable)
                {
                    BackgroundListUI.GetChild(i).GetComponent<Button>().enabled = false;
                    BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>().Selected.SetActive(true);
                    LoadBackground(BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>().BackgroundName);
                    return;
                }
            }
        }
    }

    public void SelectBackground(string BackgroundName)
    {
        // The prompt is shown first because Update only counts down while it is active. It is
        // hidden again at the end if no request was armed.
        UIScript.ScriptObject.PromptUI.EnableLoadingPrompt(true);
        bool found = false;
        for (int i = 0; i < BackgroundListUI.childCount; i++)
        {
            BackgroundItemScript item = BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>();
            if (string.Equals(item.BackgroundName, BackgroundName, System.StringComparison.Ordinal))
            {
                // The match only has its button disabled here; Update sets its Selected marker
                // after the load. A buffer of 1 gives roughly a one-second wait.
                item.GetComponent<Button>().enabled = false;
                backgroundItem = item;
                LoadingRequested = true;
                RequestedBackgroundName = BackgroundName;
                LoadingTimeBuffer = 1f;
                found = true;
            }
            else {
                item.GetComponent<Button>().enabled = true;
                item.Selected.SetActive(false);
            }
        }

        // Falls back to arming a load of the first interactable row.
        if (!found)
        {
            Debug.Log("ERROR: " + BackgroundName + " NOT FOUND!");

            for (int i = 0; i < BackgroundListUI.childCount; i++)
            {
                if (BackgroundListUI.GetChild(i).GetComponent<Button>().interactable)
                {
                    BackgroundListUI.GetChild(i).GetComponent<Button>().enabled = false;
                    backgroundItem = BackgroundListUI.GetChild(i).GetComponent<BackgroundItemScript>();
                    LoadingRequested = true;
                    LoadingTimeBuffer = 1f;
                    RequestedBackgroundName = backgroundItem.BackgroundName;
                    return;
                }
            }
        }

        if (!LoadingRequested)
        {
            UIScript.ScriptObject.PromptUI.EnableLoadingPrompt(false);
        }
    }

    public bool IsBackgroundUnlocked(string BackgroundName)
    {
        for (int i = 1; i < SaveLoadScript.UnlockedBackgrounds.Count; i++)
        {
            if (string.Equals(BackgroundName, SaveLoadScript.UnlockedBackgrounds[i], System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Requires StarCount of at least starCost. With 30 stars and cost 25, 5 stars remain and one
    /// card is added and saved before the shop text is refreshed. With 24 stars, only the
    /// not-enough-stars prompt appears. Limits are rechecked because a count grew.
    /// </summary>
    public void GetExtraBallCardWithStars(int starCost)
    {
        if (SaveLoadScript.StarCount >= starCost)
        {
            SaveLoadScript.StarCount -= starCost;
            SaveLoadScript.ExtraBallCard += 1;

            SaveLoadScript.Save();
            StarCount.text = SaveLoadScript.StarCount.ToString();
            ExtraBallCardCount.text = SaveLoadScript.ExtraBallCard.ToString();

            Sprite sprite = UIScript.ScriptObject.PromptUI.UseExtraBallPrompt.GetComponentInChildren<Image>(true).sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +1");
            CheckBonusItemLimits();
        }
        else {
            UIScript.ScriptObject.PromptUI.EnableNotEnoughStarsPrompt(true);
        }
    }

    /// <summary>
    /// Same flow as GetExtraBallCardWithStars, applied to the two-point card count and its card
    /// sprite.
    /// </summary>
    public void GetTwoPtsCardWithStars(int starCost)
    {
        if (SaveLoadScript.StarCount >= starCost)
        {
            SaveLoadScript.StarCount -= starCost;
            SaveLoadScript.TwoPtsCard += 1;

            SaveLoadScript.Save();
            StarCount.text = SaveLoadScript.StarCount.ToString();
            TwoPtsCardCount.text = SaveLoadScript.TwoPtsCard.ToString();

            Sprite sprite = UIScript.ScriptObject.GameplayUI.Cards.TwoPointCard.GetComponent<Image>().sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +1");
            CheckBonusItemLimits();
        }
        else {
            UIScript.ScriptObject.PromptUI.EnableNotEnoughStarsPrompt(true);
        }
    }

    /// <summary>
    /// Same flow as GetExtraBallCardWithStars, applied to the three-point card count and its card
    /// sprite.
    /// </summary>
    public void GetThreePtsCardWithStars(int starCost)
    {
        if (SaveLoadScript.StarCount >= starCost)
        {
            SaveLoadScript.StarCount -= starCost;
            SaveLoadScript.ThreePtsCard += 1;

            SaveLoadScript.Save();
            StarCount.text = SaveLoadScript.StarCount.ToString();
            ThreePtsCardCount.text = SaveLoadScript.ThreePtsCard.ToString();

            Sprite sprite = UIScript.ScriptObject.GameplayUI.Cards.ThreePointCard.GetComponent<Image>().sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +1");
            CheckBonusItemLimits();
        }
        else {
            UIScript.ScriptObject.PromptUI.EnableNotEnoughStarsPrompt(true);
        }
    }
}
