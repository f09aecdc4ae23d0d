// Stand-in for the Unity Ads plug-in: prints what the game asks of it; shows no videos.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
            Console.WriteLine("[UnityAds] initialized: " + appId + " testMode=" + testMode);
        }

        /// <summary>
        /// Ready once initialized, for any zone; Unity Ads waits for a loaded ad.
        /// </summary>
        public static bool isReady(string zone)
        {
            return initialized;
        }

        public static void Show(string zone, ShowOptions options)
        {
            Console.WriteLine((initialized ? "[UnityAds] video shown: " : "[UnityAds] video not shown, not initialized: ") + zone);
        }
    }

    public class ShowOptions
    {
    }
}
