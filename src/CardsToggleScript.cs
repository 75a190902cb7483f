/*
 * Drives a toggle button that opens and closes a panel of two point-card buttons, and spends a
 * card on the active ball. CardsToggle flips the panel using the CardsEnabled flag, which
 * DisableCardsToggle clears. The card buttons are enabled from the saved card counts each time the
 * panel opens. UsePtsCard spends a card, marks the active ball with the card's points and effect
 * sprite, and disables this toggle button until ResetToggleImage re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardsToggleScript : MonoBehaviour
{
    public GameObject CardParent;
    public Button TwoPointCard;
    public Sprite TwoPointFXImg;    
    public Button ThreePointCard;
    public Sprite ThreePointFXImg;
    public Sprite DefaultImage;
    public Sprite CloseImage;
    public Text TwoPointCardCount;
    public Text ThreePointCardCount;
    /// <summary>
    /// Tracks whether the panel is open. Every path in this class that hides the panel goes through
    /// DisableCardsToggle, so the flag stays in step with CardParent.
    /// </summary>
    bool CardsEnabled;

    // Use this for initialization
    void Start()
    {
        CardsEnabled = false;
    }

    public void CardsToggle()
    {
        // Unlike UsePtsCard, this does not check for an active ball, so it expects one to exist
        // whenever the toggle is pressed.
        ObjManagerScript.ScriptObject.GetActiveBall().GetComponent<BallScript>().ClearSwipe();

        if (CardsEnabled == true)
            DisableCardsToggle();
        else
        {
            // Counts are read fresh each time the panel opens, so a saved count of 3 shows as
            // "X3".
            TwoPointCardCount.text = "X" + SaveLoadScript.TwoPtsCard;
            ThreePointCardCount.text = "X" + SaveLoadScript.ThreePtsCard;

            GetComponent<Image>().sprite = CloseImage;

            // A card button can be pressed only while its count is above zero; a count of 0 leaves
            // the button visible but disabled.
            if (SaveLoadScript.TwoPtsCard > 0)
                TwoPointCard.interactable = true;
            else
                TwoPointCard.interactable = false;

            if (SaveLoadScript.ThreePtsCard > 0)
                ThreePointCard.interactable = true;
            else
                ThreePointCard.interactable = false;

            CardParent.SetActive(true);
            CardsEnabled = true;
        }        
    }

    public void DisableCardsToggle()
    {
        GetComponent<Image>().sprite = DefaultImage;
        CardParent.SetActive(false);
        CardsEnabled = false;
    }

    public void ResetToggleImage()
    {
        GetComponent<Image>().sprite = DefaultImage;
        GetComponent<Button>().interactable = true;
    }

    public void DisableButton()
    {
        DisableCardsToggle();
        GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Only 2 and 3 do anything beyond clearing the swipe. A spend needs both a positive count and
    /// an active ball; otherwise nothing changes. On success the panel closes and the toggle takes
    /// the chosen card's sprite. The toggle button is then disabled, so the panel can't be reopened
    /// until ResetToggleImage re-enables it.
    /// </summary>
    public void UsePtsCard(int points)
    {
        if (ObjManagerScript.ScriptObject.GetActiveBall())
            ObjManagerScript.ScriptObject.GetActiveBall().GetComponent<BallScript>().ClearSwipe();

        if (points == 2)
        {
            if (SaveLoadScript.TwoPtsCard > 0)
            {
                if (ObjManagerScript.ScriptObject.GetActiveBall())
                {
                    DisableCardsToggle();
                    // This must come after DisableCardsToggle, which sets the default sprite and
                    // would otherwise overwrite the card's sprite.
                    GetComponent<Image>().sprite = TwoPointCard.GetComponent<Image>().sprite;
                    SaveLoadScript.TwoPtsCard--;
                    ObjManagerScript.ScriptObject.GetActiveBall().GetComponent<BallScript>().SetPoint(points, TwoPointFXImg);
                    GetComponent<Button>().interactable = false;

                    if (SaveLoadScript.SoundOption) GetComponent<AudioSource>().Play();

                    // The achievement is reported on every spend; UnlockAchievement sends nothing
                    // while the user is not signed in.
                    GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_2_points_card);
                }
            }
                                    
        }

        else if (points == 3)
        {
            if (SaveLoadScript.ThreePtsCard > 0)
            {
                if(ObjManagerScript.ScriptObject.GetActiveBall())
                {
                    DisableCardsToggle();
                    GetComponent<Image>().sprite = ThreePointCard.GetComponent<Image>().sprite;
                    SaveLoadScript.ThreePtsCard--;
                    ObjManagerScript.ScriptObject.GetActiveBall().GetComponent<BallScript>().SetPoint(points, ThreePointFXImg);
                    GetComponent<Button>().interactable = false;

                    if (SaveLoadScript.SoundOption) GetComponent<AudioSource>().Play();

                    GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_3_points_card);
                }                                 
            } 

        }       
    } 
}
