// Stand-in for the StartApp Android ad plug-in: prints what the game asks of it; shows no ads.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd()
        {
            Console.WriteLine("[StartApp] ad loaded");
        }

        // No ad is shown, so the back key is never consumed: the game goes on to quit.
        public static bool onBackPressed(string gameObjectName)
        {
            Console.WriteLine("[StartApp] back pressed: " + gameObjectName + " (no ad shown)");
            return false;
        }
    }
}
