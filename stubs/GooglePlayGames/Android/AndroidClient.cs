// Stand-in for the Google Play Games plug-in's Android client: signs in a local stand-in player one frame later and prints what the game shows and reports.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
    public class AndroidClient : IPlayGamesClient
    {
        // A test sets this before signing in to have the sign-in refused (callback false).
        public static bool RefuseSignIn;

        private const string PlayerId = "local_player";

        private bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            bool refuse = RefuseSignIn;
            Console.WriteLine("[PlayGames] sign-in requested");
            Engine.Defer(() =>
            {
                authenticated = !refuse;
                Console.WriteLine(refuse ? "[PlayGames] sign-in refused" : "[PlayGames] signed in: " + PlayerId);
                if (callback != null)
                {
                    callback(authenticated);
                }
            });
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void SignOut()
        {
            Console.WriteLine(authenticated ? "[PlayGames] signed out: " + PlayerId : "[PlayGames] sign-out, not signed in");
            authenticated = false;
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine(authenticated ? "[PlayGames] achievements UI" : "[PlayGames] achievements UI not shown, not signed in");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine((authenticated ? "[PlayGames] leaderboard UI: " : "[PlayGames] leaderboard UI not shown, not signed in: ") + leaderboardId);
        }

        /// <summary>
        /// The callback runs at once with the signed-in flag and nothing reaches a leaderboard; the
        /// plug-in answers after the Play Games service replies.
        /// </summary>
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            Console.WriteLine((authenticated ? "[PlayGames] score reported: " : "[PlayGames] score refused, not signed in: ") + score + " to " + leaderboardId);
            if (callback != null)
            {
                callback(authenticated);
            }
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Console.WriteLine((authenticated ? "[PlayGames] achievement unlocked: " : "[PlayGames] achievement refused, not signed in: ") + achievementId);
            if (callback != null)
            {
                callback(authenticated);
            }
        }
    }
}
