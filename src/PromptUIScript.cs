/*
 * Controls one overlay object holding several prompts: terms, tutorial, extra-ball offer,
 * not-enough-stars, item and bundle rewards, and loading. Each Enable method turns a prompt and
 * the overlay on or off together; when sound is on, showing a prompt plays the overlay's
 * AudioSource. Hiding any prompt also hides the whole overlay, even if another prompt is still
 * active. Closing the extra-ball prompt is what starts a game, and the tutorial blocks swipes in
 * ObjManagerScript while it is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptUIScript : MonoBehaviour
{
    public GameObject TermsPrompt;
    public GameObject TutorialPrompt;
    public GameObject UseExtraBallPrompt;
    public Text ExtraBallCount;
    public GameObject NotEnoughStarsPrompt;
    public GameObject ItemObtained;
    public GameObject ValueBundleObtained;
    public GameObject LoadingPrompt;

    // Start is called before the first frame update
    void Start()
    {
        // Every prompt except the terms one starts hidden.
        LoadingPrompt.SetActive(false);
        ItemObtained.SetActive(false);
        ValueBundleObtained.SetActive(false);
        NotEnoughStarsPrompt.SetActive(false);
        UseExtraBallPrompt.SetActive(false);
        TutorialPrompt.SetActive(false);

        // If terms were accepted before, sign-in happens now and the overlay closes; otherwise the
        // terms prompt keeps its inspector state until AcceptTerms.
        if (SaveLoadScript.Terms)
        {
            GameServicesScript.ScriptObject.GameServiceSignIn(false, false);
            TermsPrompt.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Signs in, saves the acceptance so later launches skip the prompt, and closes the overlay.
    /// </summary>
    public void AcceptTerms()
    {
        GameServicesScript.ScriptObject.GameServiceSignIn(false, false);
        SaveLoadScript.Terms = true;
        SaveLoadScript.Save();
        TermsPrompt.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void EnableStarObtainedPrompt(int count)
    {
        // Child 0 is hidden and child 1 shown, the reverse of EnableItemObtainedPrompt; the first
        // Text under ItemObtained, inactive ones included, gets the count, so 5 shows +5.
        ItemObtained.transform.GetChild(0).gameObject.SetActive(false);
        ItemObtained.transform.GetChild(1).gameObject.SetActive(true);
        ItemObtained.GetComponentInChildren<Text>(true).text = "+" + count;
        ItemObtained.SetActive(true);
        this.gameObject.SetActive(true);
        if (SaveLoadScript.SoundOption)
        {
            this.GetComponent<AudioSource>().Play();
        }
    }


    public void EnableItemObtainedPrompt(Sprite image, string message)
    {
        // A null image does nothing at all, leaving the overlay as it was.
        if(image != null)
        {
            ItemObtained.transform.GetChild(0).gameObject.SetActive(true);
            ItemObtained.transform.GetChild(1).gameObject.SetActive(false);
            ItemObtained.GetComponentInChildren<Image>(true).sprite = image;
            ItemObtained.GetComponentInChildren<Text>(true).text = message;
            ItemObtained.SetActive(true);
            this.gameObject.SetActive(true);
            if (SaveLoadScript.SoundOption)
            {
                this.GetComponent<AudioSource>().Play();
            }
        }
    }

    public void DisableItemObtainedPrompt()
    {
        ItemObtained.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void EnableValueBundleObtained(bool enable)
    {
        ValueBundleObtained.SetActive(enable);
        this.gameObject.SetActive(enable);
        if (enable && SaveLoadScript.SoundOption)
        {
            this.GetComponent<AudioSource>().Play();
        }
    }

    public void EnableNotEnoughStarsPrompt(bool enable)
    {
        NotEnoughStarsPrompt.SetActive(enable);
        this.gameObject.SetActive(enable);
        if (enable && SaveLoadScript.SoundOption)
        {
            this.GetComponent<AudioSource>().Play();
        }
    }

    public void EnableExtraCardPrompt(bool enable)
    {
        if (enable)
        {
            // Showing the offer resets the saved ball count to 4 before any card is used; each
            // UseExtraBallCard then adds one.
            SaveLoadScript.BallCount = 4;
            ExtraBallCount.text = "x " + SaveLoadScript.ExtraBallCard;
            UseExtraBallPrompt.SetActive(true);
            this.gameObject.SetActive(true);
            if (SaveLoadScript.SoundOption)
            {
                this.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            // Closing the offer starts the game, resets and shows the gameplay UI, and starts its
            // music if the music option is on.
            UseExtraBallPrompt.SetActive(false);
            this.gameObject.SetActive(false);
            MainGameScript.ScriptObject.StartGame();
            UIScript.ScriptObject.GameplayUI.Reset();
            UIScript.ScriptObject.GameplayUI.gameObject.SetActive(true);
            if (SaveLoadScript.MusicOption)
            {
                UIScript.ScriptObject.GameplayUI.gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }

    public void UseExtraBallCard()
    {
        if (SaveLoadScript.ExtraBallCard > 0)
        {   //check if at least one card in possession
            // Each use turns one card into one extra ball and saves at once; the achievement
            // unlock is requested on every use.
            SaveLoadScript.BallCount++;
            SaveLoadScript.ExtraBallCard--;
            SaveLoadScript.Save();
            GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_extra_ball_card);
        }
    }

    public void EnableTutorial(bool enable)
    {
        if (enable)
        {
            TutorialPrompt.SetActive(true);
            this.gameObject.SetActive(true);
            // Swipes stay blocked for as long as the tutorial is visible.
            ObjManagerScript.ScriptObject.SwipeAllowed = false;
        }
        else
        {
            TutorialPrompt.SetActive(false);
            this.gameObject.SetActive(false);
            ObjManagerScript.ScriptObject.SwipeAllowed = true;
            // Only closing the tutorial marks it as seen, and that flag is saved straight away.
            SaveLoadScript.TutorialShown = true;
            SaveLoadScript.Save();
        }
    }

    public void EnableLoadingPrompt(bool enable)
    {
        LoadingPrompt.SetActive(enable);
        this.gameObject.SetActive(enable);
    }

}
