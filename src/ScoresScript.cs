/*
 * Shows and maintains the local high-score table. The table is SaveLoadScript.Scores, kept in
 * descending order and capped at the number of child rows under Scores. ProcessScores inserts a
 * result and saves, and EnableMenu(true) fills the rows. NewScoreIndex marks which row gets an
 * arrow until RemoveAllArrows resets it to -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresScript : MonoBehaviour
{
    public static ScoresScript ScriptObject;

    public Transform Scores;
    private int NewScoreIndex;

    private void Awake()
    {
        // The static reference is set before the object hides itself. Arrows are cleared first so
        // NewScoreIndex starts at -1.
        ScriptObject = this;
        RemoveAllArrows();
        gameObject.SetActive(false);
    }

    private void UpdateUI()
    {
        for (int i = 0; i < Scores.childCount; i++)
        {
            if (i < SaveLoadScript.Scores.Count)
            {
                ScoreItemScript item = Scores.GetChild(i).GetComponent<ScoreItemScript>();
                item.Score.text = SaveLoadScript.Scores[i].score.ToString();
                item.Date.text = SaveLoadScript.Scores[i].date;
                item.gameObject.SetActive(true);

                // Arrows are only switched on here; turning them off again is left to
                // RemoveAllArrows.
                if (NewScoreIndex == i)
                {
                    item.ScoreArrow.SetActive(true);
                }
            }
            else {
                Scores.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void ProcessScores(ScoreData data)
    {
        GameServicesScript.ScriptObject.ProcessScoreForGameServices(data.score);

        // Inserts by carrying the new score down the list. With scores 90, 70, 50 and a new 80, it
        // swaps at 1 (carrying 70) and at 2 (carrying 50), giving 90, 80, 70. Strict > places ties
        // after equal existing scores. NewScoreIndex takes the first swap position only while it
        // is still -1.
        for (int i = 0; i < SaveLoadScript.Scores.Count; i++)
        {
            if (data.score > SaveLoadScript.Scores[i].score)
            {
                ScoreData temp = SaveLoadScript.Scores[i];
                SaveLoadScript.Scores[i] = data;
                data = temp;

                if (NewScoreIndex < 0)
                {
                    NewScoreIndex = i;
                }
            }
        }
        // The carried-out lowest score is appended only if a row is free, so on a full table it
        // drops off. The achievement unlocks when this append fills the last row.
        if (SaveLoadScript.Scores.Count < Scores.childCount)
        {
            if (SaveLoadScript.Scores.Count == Scores.childCount - 1)
            {
                GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_fill_the_local_leaderboard);
            }
            SaveLoadScript.Scores.Add(data);
            if (NewScoreIndex < 0)
            {
                NewScoreIndex = SaveLoadScript.Scores.Count - 1;
            }
        }

        SaveLoadScript.Save();
    }

    public void EnableMenu(bool enable)
    {
        if (enable)
        {
            UpdateUI();
        }
        gameObject.SetActive(enable);
    }

    public void RemoveAllArrows()
    {
        NewScoreIndex = -1;
        for (int i = 0; i < Scores.childCount; i++)
        {
            Scores.GetChild(i).GetComponent<ScoreItemScript>().ScoreArrow.SetActive(false);
        }
    }
}
