// Stand-in for the Google Mobile Ads SDK (not the real SDK): the interstitial serves a placeholder
// ad, and showing it prints it and then opens and closes it as a user closing it would.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdRequest
    {
        internal readonly List<string> testDevices = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
            public AdRequest Build() => request;
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> AdLoaded, AdFailedToLoad, AdOpened, AdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("InterstitialAd: placeholder ad shown (" + adUnitId + ")");
            AdOpened?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
