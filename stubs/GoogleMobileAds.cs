// Stand-in for the AdMob SDK (GoogleMobileAds.Api), an ad service: a banner as tall as its ad size
// on a screen of density 3, and an interstitial that loads when asked and shows once.
using System;

namespace GoogleMobileAds
{
    /// <summary>Host-facing: the stand-in phone's screen and what it has shown.</summary>
    public static class AdDevice
    {
        public const float Density = 3f;
        public static int InterstitialsShown { get; internal set; }
        public static bool BannerShown { get; internal set; }
        public static void Reset() { InterstitialsShown = 0; BannerShown = false; }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        readonly AdSize size;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { size = adSize; }
        public void LoadAd(AdRequest request) => AdDevice.BannerShown = true;
        public float GetHeightInPixels() => size.Height * AdDevice.Density;
        public void Destroy() => AdDevice.BannerShown = false;
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdDevice.InterstitialsShown++;
        }
    }
}
