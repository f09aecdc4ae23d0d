namespace GooglePlayGames
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// Gets the platform-specific Play Games client
        /// </summary>
        /// <returns>The platform-specific Play Games client for the current
        /// environment.</returns>
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                return new DummyClient();
            }
            else
            {
                return new AndroidClient();
            }
        }
    }
}
