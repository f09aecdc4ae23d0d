// Stand-in for the Google Play Games plug-in's editor client: refuses sign-in and does nothing else.
using System;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[PlayGames] editor client: sign-in refused");
            if (callback != null)
            {
                callback(false);
            }
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void SignOut()
        {
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
