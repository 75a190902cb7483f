/*
 * Shows the player's level and experience bar and applies experience gains to the saved level
 * data. Up to level 100 a level costs as many points as the current level number; above that each
 * level costs 100. GainExperience updates and saves the numbers at once and sets flags. Update
 * then animates the bar toward the new fraction by LevelBarStep per frame, filling it and wrapping
 * to zero when a level was gained.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelUIScript : MonoBehaviour
{
    public Text LevelCount;
    public Slider LevelBar;
    public float LevelBarStep;
    public GameObject LevelUpIndicator;

    private bool bHasExpUpdated;
    private float fNewExpBarValue;
    private bool bHasLeveledUp;

    // Start is called before the first frame update
    void Start()
    {
        LevelUpIndicator.SetActive(false);
        LevelCount.text = SaveLoadScript.Level.ToString();
        if (SaveLoadScript.Level <= 100)
        {
            // The bar shows progress within the current level, e.g. 3 experience at level 6 gives
            // 0.5.
            LevelBar.value = ((float)SaveLoadScript.Experience / SaveLoadScript.Level);
            Debug.Log("EXP VALUE: " + SaveLoadScript.Experience);
        }
        else
        {
            LevelBar.value = SaveLoadScript.Experience / 100f;
        }
        bHasExpUpdated = false;
    }

    public void GainExperience(int amountIncreased)
    {
        SaveLoadScript.Experience += amountIncreased;
        if(SaveLoadScript.Level <= 100)
        {
            // Loops so one large gain can pass several levels: level 3 with 2 experience gaining 5
            // reaches 7, then 4 at level 4, then 0 at level 5, and the bar target is 0.
            while (SaveLoadScript.Experience >= SaveLoadScript.Level)
            {
                SaveLoadScript.Experience -= SaveLoadScript.Level;
                SaveLoadScript.Level++;
                bHasLeveledUp = true;
            }
            fNewExpBarValue = ((float)SaveLoadScript.Experience / SaveLoadScript.Level);
        }
        else
        {
            while (SaveLoadScript.Experience >= 100)
            {
                SaveLoadScript.Experience -= 100;
                SaveLoadScript.Level++;
                bHasLeveledUp = true;
            }
            fNewExpBarValue = SaveLoadScript.Experience / 100f;
        }
        bHasExpUpdated = true;
        SaveLoadScript.Save();
    }

    // Update is called once per frame
    void Update()
    {
        if (bHasExpUpdated)
        {
            // Without a level-up the bar just climbs until it reaches the target fraction.
            if (LevelBar.value < fNewExpBarValue && !bHasLeveledUp)
            {
                LevelBar.value += LevelBarStep;
                if (LevelBar.value >= fNewExpBarValue)
                    bHasExpUpdated = false;
            }
            else
            {
                // After a level-up the bar first fills to 1, then shows the new level and restarts
                // from 0; later frames climb to the remaining fraction unless it is 0.
                LevelBar.value += LevelBarStep;
                if (LevelBar.value >= 1.0f)
                {
                    LevelCount.text = SaveLoadScript.Level.ToString();
                    LevelBar.value = 0;    //reset step
                    LevelUpIndicator.SetActive(true);
                    bHasLeveledUp = false;
                    if (fNewExpBarValue == 0)
                        bHasExpUpdated = false;
                }
            }
        }
    }
}
