// Stand-in for the Google Play Games plug-in's social platform: hands the game's calls on to the client from PlayGamesClientFactory.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform sInstance;

        private readonly IPlayGamesClient mClient;
        private readonly PlayGamesLocalUser mLocalUser;

        internal PlayGamesPlatform(IPlayGamesClient client)
        {
            mClient = client;
            mLocalUser = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
                }
                return sInstance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return mLocalUser; }
        }

        public void Authenticate(Action<bool> callback)
        {
            mClient.Authenticate(callback);
        }

        public bool IsAuthenticated()
        {
            return mClient.IsAuthenticated();
        }

        public void SignOut()
        {
            mClient.SignOut();
        }

        public void ShowAchievementsUI()
        {
            mClient.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            mClient.ShowLeaderboardUI(leaderboardId);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            mClient.SubmitScore(board, score, callback);
        }

        // 100 unlocks the achievement; the stand-in has no incremental achievements, so a lower
        // value only prints.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0)
            {
                mClient.UnlockAchievement(achievementID, callback);
                return;
            }
            bool signedIn = mClient.IsAuthenticated();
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
        private readonly PlayGamesPlatform mPlatform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            mPlatform = platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            mPlatform.Authenticate(callback);
        }

        public bool authenticated
        {
            get { return mPlatform.IsAuthenticated(); }
        }
    }
}
