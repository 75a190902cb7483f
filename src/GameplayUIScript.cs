/*
 * Controls the in-game HUD and the game-over menu, switching between them through GameOver. Reset
 * prepares the HUD for a new round and calls GameOver(false). GameOver(true) ends the round, saves
 * a local score entry, offers a rewarded ad when one is ready, and swaps the gameplay music for
 * the menu's. The swipe-quickly bar and the ball-count row share a spot, and EnableSwipeQuickly
 * shows one or the other.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameplayUIScript : MonoBehaviour
{
	public Text Score;
	public Text FinalScore;

    public GameObject GameOverMenu;
    public GameObject AdButton;
    public GameObject RateButton;

    public Transform BallCountUI;
    public Text StarCount;
    public PlayerLevelUIScript PlayerLevelUI;

    public Text SwipeQuicklyTimerText;
    public Transform SwipeQuicklyBar;

    public GameObject SwipeDisabledIndicator;

    public CardsToggleScript Cards;
    public Button HelpButton;

	// Use this for initialization
	void Start ()
    {
        StarCount.text = SaveLoadScript.StarCount.ToString();
        StarCount.transform.parent.gameObject.SetActive(false);

        EnableSwipeQuickly(false , 0);

        GameOverMenu.SetActive(false);
        Cards.gameObject.SetActive(false);
        HelpButton.gameObject.SetActive(false);
        SwipeDisabledIndicator.SetActive(false);

        if (SaveLoadScript.RateClicked == true)
            RateButton.SetActive(false);
        
        // Deactivating last lets the setup above run before the HUD is hidden. Start runs only on
        // first activation, so later reactivations do not repeat this setup.
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        Score.text = "0";
        UpdateBallCountUI();

        Cards.gameObject.SetActive(true);
        Cards.DisableCardsToggle();

        HelpButton.gameObject.SetActive(true);

        GameOver(false);
    }

    public void EnableSwipeQuickly(bool enable , int time)
    {
        SwipeQuicklyBar.parent.gameObject.SetActive(enable);
        BallCountUI.gameObject.SetActive(!enable);

        if (enable == true)
        {
            SwipeQuicklyTimerText.text = time.ToString();
            SwipeQuicklyBar.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// percent scales the bar's width, so 0.25 shows a quarter-length bar, while time is shown as
    /// given.
    /// </summary>
    public void UpdateSwipeQuicklyUI(int time , float percent)
    {
        SwipeQuicklyTimerText.text = time.ToString();
        SwipeQuicklyBar.localScale = new Vector3(percent, 1, 1);
    }

    public void UpdateBallCountImage(Sprite img)
    {
        for (int i = 0; i < BallCountUI.childCount; i++)
            BallCountUI.GetChild(i).GetComponent<Image>().sprite = img;
    }

    /// <summary>
    /// Child i is shown only when BallCount exceeds i. With a BallCount of 2 and five children, the
    /// first two stay visible and the rest are hidden; a count above the child count shows all of
    /// them.
    /// </summary>
    public void UpdateBallCountUI()
    {
        for (int i = 0; i < BallCountUI.childCount; i++)
        {
            if (SaveLoadScript.BallCount > i)
                BallCountUI.GetChild(i).gameObject.SetActive(true);
            else
                BallCountUI.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void GameOver(bool enable)
    {
        if (enable == true)
        {            
            MainGameScript.ScriptObject.GameStarted = false;

            ObjManagerScript.ScriptObject.Basket.SetActive(false);
            Cards.gameObject.SetActive(false);
            HelpButton.gameObject.SetActive(false);

            FinalScore.text = MainGameScript.ScriptObject.Score.ToString();

            // Scores from 1 to 999 are saved, matching the range sent to the leaderboard. The date
            // is written as month/day/year without zero padding.
            if (MainGameScript.ScriptObject.Score > 0 && MainGameScript.ScriptObject.Score < 1000)
            {
                ScoreData sd = new ScoreData();
                sd.score = MainGameScript.ScriptObject.Score;
                sd.date = DateTime.Today.Month + "/" + DateTime.Today.Day + "/" + DateTime.Today.Year;

                ScoresScript.ScriptObject.ProcessScores(sd);
            }

            // The ad button is set on every game over, so it also hides again when no rewarded ad
            // is ready.
            if (AdScript.ScriptObject.IsRewardedAdReady())
                AdButton.SetActive(true);
            else
                AdButton.SetActive(false);

            Score.gameObject.SetActive(false);
            PlayerLevelUI.gameObject.SetActive(false);
            StarCount.transform.parent.gameObject.SetActive(false);

            GameOverMenu.SetActive(true);

            UIScript.ScriptObject.MenuButtonsUI.SetActive(true);

            // Music swaps only when the music option is on; with it off, neither audio source is
            // touched.
            if( SaveLoadScript.MusicOption == true )
            {
                GetComponent<AudioSource>().Stop();
                GameOverMenu.GetComponent<AudioSource>().Play();
            }
        }

        else
        {            
            Score.gameObject.SetActive(true);
            PlayerLevelUI.gameObject.SetActive(true);
            StarCount.transform.parent.gameObject.SetActive(true);

            GameOverMenu.SetActive(false);

            UIScript.ScriptObject.MenuButtonsUI.SetActive(false);

            // The gameplay music starts only while this object is active in the hierarchy, because
            // an AudioSource on an inactive object does not play.
            if (SaveLoadScript.MusicOption == true && gameObject.activeInHierarchy == true)
            {
                GameOverMenu.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
