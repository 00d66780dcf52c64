// Stand-ins for the ad services that AdsManager calls: AdMob (GoogleMobileAds.Api), Unity Ads
// (UnityEngine.Advertisements) and AppLovin. No ad is fetched or shown: an ad is loaded at once, a shown ad is
// printed, and a rewarded ad reports itself watched through the callbacks that the caller registered.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Debug.Log("[AdMob] banner " + adUnitId + " shown"); }
        public void Show() { Debug.Log("[AdMob] banner shown"); }
        public void Hide() { Debug.Log("[AdMob] banner hidden"); }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        public void Show()
        {
            loaded = false;
            Debug.Log("[AdMob] interstitial shown");
            // OnAdClosed fires inside Show here, so the caller's close handler runs at once; in
            // AdMob it fires only when the user closes the ad.
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("[AdMob] rewarded video watched");
            // The reward fires inside Show with an amount of 1; AdMob raises OnAdRewarded only
            // after the user has watched the video.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId) { initialized = true; }
        public static bool IsReady() { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Unity Ads] " + (placementId ?? "video") + " watched");
            // Always reports Finished, at once; Unity Ads calls back when the ad ends and can also
            // report Skipped or Failed.
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

public static class AppLovin
{
    static bool interstitialLoaded;
    public static void InitializeSdk() { }
    public static void PreloadInterstitial() { interstitialLoaded = true; }
    public static void LoadRewardedInterstitial() { }
    public static bool HasPreloadedInterstitial() { return interstitialLoaded; }
    public static void ShowInterstitial() { Debug.Log("[AppLovin] interstitial shown"); }
}
