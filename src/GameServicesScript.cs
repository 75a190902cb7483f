/*
 * Wraps Google Play Games sign-in, leaderboard and achievement reporting behind a static
 * ScriptObject instance set in Awake, which other scripts call for card and score events. The
 * leaderboard and achievement IDs are static strings shared across the game. Showing the
 * leaderboard or achievements signs in first when needed and opens the requested UI from the
 * sign-in callback. Score and achievement reports are sent only while the local user is
 * authenticated, and their results are ignored.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GameServicesScript : MonoBehaviour
{
    //----------------------------------------------
    public static GameServicesScript ScriptObject;
    //----------------------------------------------
    public static string leaderboard_bank_shot_basketbal__leaderboard = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// Every achievement ID is static, so all callers read the same value, and Awake writes each
    /// one again when the instance wakes.
    /// </summary>
    public static string achievement_fill_the_local_leaderboard = "YOUR_ACHIEVEMENT_ID_FILL_LOCAL_LEADERBOARD";
    public static string achievement_score_5_points = "YOUR_ACHIEVEMENT_ID_SCORE_5";
    public static string achievement_score_10_points = "YOUR_ACHIEVEMENT_ID_SCORE_10";
    public static string achievement_score_20_points = "YOUR_ACHIEVEMENT_ID_SCORE_20";
    public static string achievement_score_30_points = "YOUR_ACHIEVEMENT_ID_SCORE_30";
    public static string achievement_score_40_points = "YOUR_ACHIEVEMENT_ID_SCORE_40";
    public static string achievement_score_50_points = "YOUR_ACHIEVEMENT_ID_SCORE_50";
    public static string achievement_unlock_5_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_5_BALLS";
    public static string achievement_unlock_10_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_10_BALLS";
    public static string achievement_unlock_15_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_15_BALLS";
    public static string achievement_unlock_3_areas = "YOUR_ACHIEVEMENT_ID_UNLOCK_3_AREAS";
    public static string achievement_unlock_6_areas = "YOUR_ACHIEVEMENT_ID_UNLOCK_6_AREAS";
    public static string achievement_extra_ball_card = "YOUR_ACHIEVEMENT_ID_EXTRA_BALL_CARD";
    public static string achievement_2_points_card = "YOUR_ACHIEVEMENT_ID_2_POINTS_CARD";
    public static string achievement_3_points_card = "YOUR_ACHIEVEMENT_ID_3_POINTS_CARD";
    //----------------------------------------------

    void Awake()
    {
        // Each new instance overwrites this, so ScriptObject points to the last GameServicesScript
        // to wake.
        ScriptObject = this;

        leaderboard_bank_shot_basketbal__leaderboard = "YOUR_LEADERBOARD_ID";
        achievement_fill_the_local_leaderboard = "YOUR_ACHIEVEMENT_ID_FILL_LOCAL_LEADERBOARD";
        achievement_score_5_points = "YOUR_ACHIEVEMENT_ID_SCORE_5";
        achievement_score_10_points = "YOUR_ACHIEVEMENT_ID_SCORE_10";
        achievement_score_20_points = "YOUR_ACHIEVEMENT_ID_SCORE_20";
        achievement_score_30_points = "YOUR_ACHIEVEMENT_ID_SCORE_30";
        achievement_score_40_points = "YOUR_ACHIEVEMENT_ID_SCORE_40";
        achievement_score_50_points = "YOUR_ACHIEVEMENT_ID_SCORE_50";
        achievement_unlock_5_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_5_BALLS";
        achievement_unlock_10_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_10_BALLS";
        achievement_unlock_15_balls = "YOUR_ACHIEVEMENT_ID_UNLOCK_15_BALLS";
        achievement_unlock_3_areas = "YOUR_ACHIEVEMENT_ID_UNLOCK_3_AREAS";
        achievement_unlock_6_areas = "YOUR_ACHIEVEMENT_ID_UNLOCK_6_AREAS";
        achievement_extra_ball_card = "YOUR_ACHIEVEMENT_ID_EXTRA_BALL_CARD";
        achievement_2_points_card = "YOUR_ACHIEVEMENT_ID_2_POINTS_CARD";
        achievement_3_points_card = "YOUR_ACHIEVEMENT_ID_3_POINTS_CARD";
    }

    /// <summary>
    /// Configures and activates the Play Games platform on every call, then authenticates. The
    /// flags choose which UI opens once sign-in succeeds: the leaderboard wins when both are true,
    /// and with both false the call only signs in. On a failed sign-in nothing is shown.
    /// </summary>
    public void GameServiceSignIn(bool showLeaderboard , bool showAchievement )
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            if (success == true)
            {
                if (showLeaderboard == true)
                    Social.ShowLeaderboardUI();
                else if (showAchievement == true)
                    Social.ShowAchievementsUI();
            }
        });
    }

    public void ShowLeaderboard()
    {
        // Authentication reports back through a callback, so the leaderboard is opened from inside
        // GameServiceSignIn rather than right after the call.
        if (Social.localUser.authenticated != true)
            GameServiceSignIn(true,false);
        else
            Social.ShowLeaderboardUI();
    }

    public void ShowAchievement()
    {
        if (Social.localUser.authenticated != true)
            GameServiceSignIn(false, true);
        else
            Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Only scores from 1 to 999 go to the leaderboard, the same range that GameplayUIScript saves
    /// locally. Each threshold the score reaches is reported at 100 percent. A score of 25, for
    /// example, unlocks the 5, 10 and 20 point achievements but not 30. Lower thresholds are sent
    /// again on every call.
    /// </summary>
    public void ProcessScoreForGameServices(int score)
    {
        if (Social.localUser.authenticated == true)
        {
            if (score > 0 && score < 1000)
                Social.ReportScore(score, leaderboard_bank_shot_basketbal__leaderboard, (bool success) => { });

            if (score >= 5)
                Social.ReportProgress(achievement_score_5_points, 100, (bool success) => { });

            if (score >= 10)
                Social.ReportProgress(achievement_score_10_points, 100, (bool success) => { });

            if (score >= 20)
                Social.ReportProgress(achievement_score_20_points, 100, (bool success) => { });

            if (score >= 30)
                Social.ReportProgress(achievement_score_30_points, 100, (bool success) => { });

            if (score >= 40)
                Social.ReportProgress(achievement_score_40_points, 100, (bool success) => { });

            if (score >= 50)
                Social.ReportProgress(achievement_score_50_points, 100, (bool success) => { });
        }

    }

    /// <summary>
    /// Reports the given achievement as fully complete. When the user is not signed in, nothing is
    /// sent or stored, so the unlock is not retried later.
    /// </summary>
    public void UnlockAchievement(string id)
    {
        if (Social.localUser.authenticated == true)
            Social.ReportProgress(id, 100, (bool success) => { });
    }
}
