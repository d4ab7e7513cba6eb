// Stand-in for the sign-in and leaderboard services, not rebuilt: Unity's Social API with Game Center
// (UnityEngine.Social, UnityEngine.SocialPlatforms, UnityEngine.SocialPlatforms.GameCenter) and Google Play Games
// (GooglePlayGames, GooglePlayGames.BasicApi). Authenticate signs the local player in; reports print and answer
// success once signed in, failure before; the leaderboard UI prints the board with the scores reported to it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly List<(string board, long score)> scores = new List<(string, long)>();

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds at once, unlike the real services, which can fail or
                // refuse.
                authenticated = true;
                Debug.Log("Social: local player signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + achievementID + " " + progress);
            callback(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " to " + board);
            if (localUser.authenticated)
                scores.Add((board, score));
            callback(localUser.authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        /// <summary>
        /// Activate only returns the instance and does not make Play Games the active Social
        /// platform, as the real call does.
        /// </summary>
        public static PlayGamesPlatform Activate() { return Instance; }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            var board = Social.scores.Where(s => s.board == leaderboardId).Select(s => s.score).OrderByDescending(s => s).ToList();
            Debug.Log("Leaderboard " + leaderboardId + ": " + (board.Count == 0 ? "no scores" : string.Join(", ", board)));
        }
    }
}
