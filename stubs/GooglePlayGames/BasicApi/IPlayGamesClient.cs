// Stand-in for the Google Play Games plug-in's client interface: only the operations PlayGamesPlatform hands on.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void SignOut();
        void ShowAchievementsUI();
        void ShowLeaderboardUI(string leaderboardId);
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void UnlockAchievement(string achievementId, Action<bool> callback);
    }
}
