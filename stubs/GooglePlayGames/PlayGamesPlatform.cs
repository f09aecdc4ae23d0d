// Stand-in for the Google Play Games plug-in's social platform: hands the game's calls on to the client from PlayGamesClientFactory.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly IPlayGamesClient client;
        private readonly PlayGamesLocalUser user;

        internal PlayGamesPlatform(IPlayGamesClient client)
        {
            this.client = client;
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(Action<bool> callback)
        {
            client.Authenticate(callback);
        }

        public bool IsAuthenticated()
        {
            return client.IsAuthenticated();
        }

        public void SignOut()
        {
            client.SignOut();
        }

        public void ShowAchievementsUI()
        {
            client.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            client.ShowLeaderboardUI(leaderboardId);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            client.SubmitScore(board, score, callback);
        }

        // 100 unlocks the achievement; the stand-in has no incremental achievements, so a lower
        // value only prints.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0)
            {
                client.UnlockAchievement(achievementID, callback);
                return;
            }
            bool signedIn = client.IsAuthenticated();
            Console.WriteLine("[PlayGames] progress reported: " + achievementID + " " + progress
                + (signedIn ? " (not unlocked)" : " (refused, not signed in)"));
            if (callback != null)
            {
                callback(signedIn);
            }
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        /// <summary>
        /// authenticated asks the client on every read; this local user keeps no name or id, unlike
        /// the plug-in's local user after sign-in.
        /// </summary>
        public bool authenticated
        {
            get { return platform.IsAuthenticated(); }
        }
    }
}
