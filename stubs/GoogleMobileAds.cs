// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the ad service can't be reached here.
// A load with a non-empty unit id succeeds (OnAdLoaded), with an empty one fails
// (OnAdFailedToLoad); showing a loaded ad raises opening, rewarded (rewarded video only) and
// closed, and then the ad is no longer loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob: initialised with app id " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }
    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Top, Bottom }

    public abstract class Ad
    {
        readonly string kind;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected Ad(string kind) { this.kind = kind; }

        protected void Load(string adUnitId)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            Debug.Log("AdMob: " + kind + " '" + adUnitId + "' " + (loaded ? "loaded" : "failed to load"));
            // Events fire at once inside LoadAd in this stub, unlike the real library, which loads
            // over the network and raises them later.
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: showing the " + kind);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Opening, reward and closing all happen inside Show here, with no time passing
            // between them.
            Watched();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched() { }

        public void Destroy() => Debug.Log("AdMob: " + kind + " destroyed");
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        RewardBasedVideoAd() : base("rewarded video") { }
        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);
        /// <summary>
        /// The reward has a null type and an amount of 0 in this stub.
        /// </summary>
        protected override void Watched() => OnAdRewarded?.Invoke(this, new Reward());
    }

    public class InterstitialAd : Ad
    {
        readonly string adUnitId;
        public InterstitialAd(string adUnitId) : base("interstitial") { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class BannerView : Ad
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner") { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Load(adUnitId);
    }
}
