/*
 * Checks that progress written by SaveLoadScript.Save comes back when Launch.Game restarts on the
 * same folder, and that a first run gets default values. It also checks that an unreadable save
 * file fails to load without blocking later saves. A second test pins which Google Play response
 * statuses count as success.
 */
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressSurvivesARestartAndAFirstRunGetsTheDefaults()
    {
        // A fresh folder has no save, so the lists start with two copies of each default item.
        Launch.Game();
        Assert.Equal(new[] { "DefaultBall", "DefaultBall" }, SaveLoadScript.UnlockedBalls);
        Assert.Equal(new[] { "DefaultBackground", "DefaultBackground" }, SaveLoadScript.UnlockedBackgrounds);
        Assert.Equal(1, SaveLoadScript.Level);

        SaveLoadScript.StarCount = 12;
        SaveLoadScript.Experience = 3;
        SaveLoadScript.Level = 5;
        SaveLoadScript.ExtraBallCard = 2;
        SaveLoadScript.TwoPtsCard = 4;
        SaveLoadScript.ThreePtsCard = 6;
        SaveLoadScript.MusicOption = false;
        SaveLoadScript.TutorialShown = true;
        SaveLoadScript.UnlockedBalls.Add("FireBall");
        SaveLoadScript.UnlockedBackgrounds.Add("Forest");
        SaveLoadScript.Scores.Add(new ScoreData { score = 7, date = "1/2/2026" });
        SaveLoadScript.Save();

        // Passing the same folder resets every static, then loads what was just saved.
        Launch.Game(Launch.Folder);
        Assert.Equal(new[] { 12, 3, 5, 2, 4, 6 }, new[] { SaveLoadScript.StarCount, SaveLoadScript.Experience, SaveLoadScript.Level,
            SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard });
        Assert.False(SaveLoadScript.MusicOption);
        Assert.True(SaveLoadScript.TutorialShown);
        Assert.Equal(new[] { "DefaultBall", "DefaultBall", "FireBall" }, SaveLoadScript.UnlockedBalls);
        Assert.Equal(new[] { "DefaultBackground", "DefaultBackground", "Forest" }, SaveLoadScript.UnlockedBackgrounds);
        Assert.Equal((7, "1/2/2026"), (SaveLoadScript.Scores[0].score, SaveLoadScript.Scores[0].date));

        // A save file that can't be read is let go, so the next save still writes it.
        File.WriteAllText(Path.Combine(Launch.Folder, "info.dat"), "not a save");
        // Load throws on the unreadable file, yet the following Save replaces it, so the restart
        // reads level 5 again.
        Assert.ThrowsAny<Exception>(SaveLoadScript.Load);
        SaveLoadScript.Save();
        Launch.Game(Launch.Folder);
        Assert.Equal(5, SaveLoadScript.Level);
    }

    [Fact]
    public void OnlyStatusesAboveZeroSucceed()
    {
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Success));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)0));
        Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.InternalError));
    }
}
