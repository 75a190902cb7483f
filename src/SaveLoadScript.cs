/*
 * Holds the game's progress, card counts and options in static fields and persists them to one
 * binary file under the persistent data path. Awake creates the lists and calls Load, which fills
 * the statics from the file or seeds defaults. Other scripts call Save after each change they want
 * kept. Save and Load share a positional layout: ints and bools go into lists in a fixed order,
 * and the unlocked-ball and background lists hold the current selection at index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine.Analytics;

public class SaveLoadScript : MonoBehaviour {

    public static int ExtraBallCard;
    public static int TwoPtsCard;
    public static int ThreePtsCard;

    public static int StarCount;
    public static int Experience;
    /// <summary>
    /// Level and BallCount start at 1 and 4 until changed; BallCount is not part of the saved data.
    /// </summary>
    public static int Level = 1;
    public static int BallCount = 4;

    public static bool Terms;
    public static bool SoundOption = true;
    public static bool MusicOption = true;
    public static bool RateClicked;
    public static bool TutorialShown;

    /// <summary>
    /// Index 0 of each unlocked list is the current selection, written by ShopScript; entries from
    /// index 1 on are the unlocked set the shop checks.
    /// </summary>
    public static List<string> UnlockedBalls;
    public static List<string> UnlockedBackgrounds;
    public static List<ScoreData> Scores;

    private void Awake()
    {
        // The lists must exist before Load runs, because Load adds defaults to them when there is
        // no saved data.
        UnlockedBalls = new List<string>();
        UnlockedBackgrounds = new List<string>();
        Scores = new List<ScoreData>();
        Load();
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing file, so each Save replaces the whole save.
        FileStream file = File.Create(Application.persistentDataPath + "/info.dat");

        SaveData data = new SaveData();
        data.GeneralIntData = new List<int>();
                data.GeneralBoolData = new List<bool>();
                data.UnlockedBallsData = new List<string>();
                data.UnlockedBackgroundData = new List<string>();
                data.ScoresData = new List<ScoreData>();

        // The order of these Adds defines what Load reads back. Ints are 0 StarCount, 1
        // Experience, 2 Level, 3 ExtraBallCard, 4 TwoPtsCard, 5 ThreePtsCard. Bools run Terms,
        // SoundOption, MusicOption, RateClicked, TutorialShown.
        data.GeneralIntData.Add(StarCount);
        data.GeneralIntData.Add(Experience);
        data.GeneralIntData.Add(Level);
        data.GeneralIntData.Add(ExtraBallCard);
        data.GeneralIntData.Add(TwoPtsCard);
        data.GeneralIntData.Add(ThreePtsCard);

        data.GeneralBoolData.Add(Terms);
        data.GeneralBoolData.Add(SoundOption);
        data.GeneralBoolData.Add(MusicOption);
        data.GeneralBoolData.Add(RateClicked);
        data.GeneralBoolData.Add(TutorialShown);

        // Assigns the static lists themselves, so the serialized data is whatever they contain at
        // this moment.
        data.UnlockedBallsData = UnlockedBalls;
        data.UnlockedBackgroundData = UnlockedBackgrounds;
        data.ScoresData = Scores;

        data.DateTimeData = DateTime.Now;

        bf.Serialize(file, data);
        file.Close();
    }

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/info.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/info.dat", FileMode.Open);

            if (file.CanRead)
            {
                SaveData data = (SaveData)bf.Deserialize(file);
                file.Close();

                // Only positions present in the saved list are applied. A shorter list leaves
                // later fields at their current values, and positions past 5 are ignored.
                for (int i = 0; i < data.GeneralIntData.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            StarCount = data.GeneralIntData[i];
                            break;
                        case 1:
                            Experience = data.GeneralIntData[i];
                            Debug.Log("EXP: " + Experience);
                            break;
                        case 2:
                            Level = data.GeneralIntData[i];
                            Debug.Log("LEVEL: " + Level);
                            break;
                        case 3:
                            ExtraBallCard = data.GeneralIntData[i];
                            Debug.Log("ExtraBallCard: " + ExtraBallCard);
                            break;
                        case 4:
                            TwoPtsCard = data.GeneralIntData[i];
                            Debug.Log("2PtsCard: " + TwoPtsCard);
                            break;
                        case 5:
                            ThreePtsCard = data.GeneralIntData[i];
                            Debug.Log("3PtsCard: " + ThreePtsCard);
                            break;
                        default:
                            break;
                    }
                }
                for (int i = 0; i < data.GeneralBoolData.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            Terms = data.GeneralBoolData[i];
                            break;
                        case 1:
                            SoundOption = data.GeneralBoolData[i];
                            break;
                        case 2:
                            MusicOption = data.GeneralBoolData[i];
                            break;
                        case 3:
                            RateClicked = data.GeneralBoolData[i];
                            break;
                        case 4:
                            TutorialShown = data.GeneralBoolData[i];
                            break;
                        default:
                            break;
                    }
                }

                // An empty saved score list leaves the empty list created in Awake in place.
                if (data.ScoresData.Count > 0)
                {
                    Scores = data.ScoresData;
                }
                if (data.UnlockedBallsData.Count > 0)
                {
                    UnlockedBalls = data.UnlockedBallsData;
                }
                else {
                    // Adding the default twice makes it both the selection at index 0 and an
                    // unlocked entry at index 1, where ShopScript's unlock checks start: the list
                    // becomes DefaultBall, DefaultBall.
                    UnlockedBalls.Add("DefaultBall");
                    UnlockedBalls.Add("DefaultBall");
                }
                if (data.UnlockedBackgroundData.Count > 0)
                {
                    UnlockedBackgrounds = data.UnlockedBackgroundData;
                }
                else {
                    UnlockedBackgrounds.Add("DefaultBackground");
                    UnlockedBackgrounds.Add("DefaultBackground");
                }
            }
        }
        else {
            // With no save file yet, seeds the same defaults as an empty saved list, so index 0
            // exists for the shop's selection code.
            UnlockedBalls.Add("DefaultBall");
            UnlockedBalls.Add("DefaultBall");
            UnlockedBackgrounds.Add("DefaultBackground");
            UnlockedBackgrounds.Add("DefaultBackground");
        }
    }
}
