// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the
// Google Play Games plug-in (GooglePlayGames), a sign-in service that is not rebuilt: sign-in
// succeeds once the platform is activated, and reports are kept in memory and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static bool platformActive;
        static bool signedIn;
        static Dictionary<string, long> bestScores = new Dictionary<string, long>();
        static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static SocialPlatforms.ILocalUser localUser => new LocalUser();

        /// <summary>Keeps the best score of each leaderboard while signed in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn && (!bestScores.TryGetValue(board, out long best) || score > best)) bestScores[board] = score;
            callback(signedIn);
        }

        public static void ReportProgress(string achievementID, double progressDone, Action<bool> callback)
        {
            if (signedIn) progress[achievementID] = progressDone;
            callback(signedIn);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards:" + (bestScores.Count == 0 ? " none reported" : ""));
            foreach (var entry in bestScores) Console.WriteLine("  " + entry.Key + ": " + entry.Value);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements:" + (progress.Count == 0 ? " none reported" : ""));
            foreach (var entry in progress) Console.WriteLine("  " + entry.Key + ": " + entry.Value + "%");
        }

        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated => signedIn;

            public void Authenticate(Action<bool> callback)
            {
                signedIn |= platformActive;
                callback(signedIn);
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        /// <summary>
        /// Only stored here; the real plug-in uses it to turn on its own logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// Ignores the configuration; the real plug-in builds its client from it.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

        public static void Activate() => UnityEngine.Social.platformActive = true;
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.Native
{
    /// <summary>Success above zero, failures at zero and below.</summary>
    public enum ResponseStatus { InternalError = -2, Success = 1 }
}
