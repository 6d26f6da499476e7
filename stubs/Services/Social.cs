// Stand-in for Game Center (UnityEngine.Social and UnityEngine.SocialPlatforms): sign-in succeeds for one
// local player, whose name the host side sets; the leaderboards shown and the scores and achievements
// reported are kept so that they can be read. Nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each score and achievement reported and each leaderboard shown in public lists, and
    /// calls a report back with whether the local user has signed in; Reset signs out and empties
    /// the lists.
    /// </summary>
    public static class Social
    {
        /// <summary>Host side: the local player's name.</summary>
        public static string PlayerName = "Player";

        public static readonly List<string> ShownLeaderboards = new List<string>();
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
        public static readonly List<KeyValuePair<string, double>> ReportedAchievements = new List<KeyValuePair<string, double>>();

        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            Debug.Log("Game Center: score " + score + " on " + board);
            callback?.Invoke(user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedAchievements.Add(new KeyValuePair<string, double>(achievementID, progress));
            Debug.Log("Game Center: achievement " + achievementID + " at " + progress);
            callback?.Invoke(user.authenticated);
        }

        internal static void Reset()
        {
            user.authenticated = false;
            ShownLeaderboards.Clear();
            ReportedScores.Clear();
            ReportedAchievements.Clear();
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return authenticated ? PlayerName : ""; } }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in here always succeeds, unlike a real Game Center sign-in, which can call
                // back false.
                authenticated = true;
                Debug.Log("Game Center: signed in as " + PlayerName);
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    public enum TimeScope
    {
        Today = 0,
        Week = 1,
        AllTime = 2
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
        {
            Social.ShownLeaderboards.Add(leaderboardID + " " + timeScope);
            Debug.Log("Game Center: leaderboard " + leaderboardID + " (" + timeScope + ")");
        }
    }
}
