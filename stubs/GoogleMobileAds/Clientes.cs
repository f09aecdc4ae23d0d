// Stand-in for the Google Mobile Ads plug-in's platform clients: print each banner and interstitial operation; show no ads.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal class BannerClient : IGoogleMobileAdsBannerClient
    {
        private string adUnitId;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Console.WriteLine("[AdMob] banner created: " + adUnitId + " " + adSize + " " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[AdMob] banner loaded: " + adUnitId);
        }

        public void ShowBannerView()
        {
            Console.WriteLine("[AdMob] banner shown: " + adUnitId);
        }

        public void HideBannerView()
        {
            Console.WriteLine("[AdMob] banner hidden: " + adUnitId);
        }

        public void DestroyBannerView()
        {
            Console.WriteLine("[AdMob] banner destroyed: " + adUnitId);
        }
    }

    internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private string adUnitId;
        private bool loaded;

        public void CreateInterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Console.WriteLine("[AdMob] interstitial created: " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            // Loading counts as done at once and cannot fail, unlike the plug-in, which loads over
            // the network and can report failure.
            loaded = true;
            Console.WriteLine("[AdMob] interstitial loaded: " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowInterstitial()
        {
            if (!loaded)
            {
                Console.WriteLine("[AdMob] interstitial not shown, not loaded: " + adUnitId);
                return;
            }
            // An interstitial is shown once; it must be loaded again before the next show.
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown: " + adUnitId);
        }

        public void DestroyInterstitial()
        {
            loaded = false;
            Console.WriteLine("[AdMob] interstitial destroyed: " + adUnitId);
        }
    }
}
