// Stand-in for the AdMob network (an ad service, not rebuilt here): LoadAd loads the interstitial
// and raises OnAdLoaded; Show raises OnAdOpening, then OnAdClosed as the viewer closes it.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        bool mLoaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => mLoaded;

        public void Show()
        {
            Console.WriteLine("Ad interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
