/*
 * Serializable containers that SaveLoadScript writes to disk and reads back; SaveData keeps
 * settings in ordered lists whose positions Save and Load must agree on.
 */
using System.Collections.Generic;

[System.Serializable]
public class ScoreData{
    public int score;
    public string date;
}

[System.Serializable]
internal class SaveData
{

    public List<int> GeneralIntData;
    public List<bool> GeneralBoolData;

    public List<string> UnlockedBallsData;
    public List<string> UnlockedBackgroundData;
    public List<ScoreData> ScoresData;

    public System.DateTime DateTimeData;
}
