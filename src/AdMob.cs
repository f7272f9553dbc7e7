using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

/// <summary>
/// Wraps the Google Mobile Ads rewarded video, interstitial and banner; SDK callbacks are queued
/// and handled in Update.
/// </summary>
public class AdMob : AdRoot {
    private enum AdMobEvent {
        CLOSE,
        LOADAD,
        FAILEDTOLOAD,
        REWARDED,
        INTERSTITAL_LOADED,
        INTERSTITAL_FAILEDTOLOAD,
        INTERSTITAL_CLOSE,
        BANNER_FAILEDTOLOAD
    }

    RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitialAd;

    private bool rewardFlag;
    /// <summary>
    /// One queue holds events for all three ad kinds, so every reaction to an SDK callback runs on
    /// the Update caller's thread in arrival order. The SDK may call back on its own thread, so the
    /// queue is a concurrent one.
    /// </summary>
    private ConcurrentQueue<AdMobEvent> videoEventQueue = new ConcurrentQueue<AdMobEvent>();
    /// <summary>
    /// A year of 1900 means no reload is pending; a failed load stamps the current time to start
    /// the retry wait.
    /// </summary>
    private DateTime lastVideoLoadedTime = DateTime.Parse("1/1/1900");
    private DateTime lastInterstitalLoadedTime = DateTime.Parse("1/1/1900");
    private DateTime lastBannerLoadedTime = DateTime.Parse("1/1/1900");
    /// <summary>
    /// Retry wait in seconds after a failed load.
    /// </summary>
    private int reLoadDelay = 50;

    /// <summary>
    /// Ad ids must be available from AdManager before construction, since the SDK is initialised
    /// with the app id here.
    /// </summary>
    public AdMob() {
        allAdsId = AdManager.instance.GetAdmobAllAdsId();
        MobileAds.Initialize(allAdsId.AppId);
    }

    private BannerView bannerView;
    public BannerView BannerView { get => bannerView; set => bannerView = value; }

    public override void InitReward() {
        InitRewardBaseVideoEventHandler();
        RequestRewardBaseVideo();
    }

    private void InitRewardBaseVideoEventHandler() {
        // The rewarded video object is a shared singleton, so handlers are attached only once to
        // avoid duplicate events.
        if (rewardBasedVideo == null) {
            // Get singleton reward based video ad reference
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpening;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }
    }

    public void DeleteRewardBaseVideoEventhandler() {
        if (rewardBasedVideo != null) {
            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpening;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        }
    }

    /// <summary>
    /// Destroys the interstitial and the banner, so that a reset leaves neither behind.
    /// </summary>
    public void DestroyAds() {
        if (interstitialAd != null) {
            interstitialAd.Destroy();
        }
        if (BannerView != null)
            BannerView.Destroy();
    }

    #region interstitial

    public void InitInterstital() {

        // The old interstitial is destroyed before a fresh one is built, since each InterstitialAd
        // instance is reloaded by replacing it.
        if (interstitialAd != null) {
            interstitialAd.Destroy();
        }

        // Initialize an InterstitialAd.
        interstitialAd = new InterstitialAd(allAdsId.InterstitalId);
        // Called when an ad request has successfully loaded.
        interstitialAd.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitialAd.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitialAd.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitialAd.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);
    }

    #endregion

    #region banner

    public void InitBanner() {

        // The previous banner is destroyed so that only one banner view exists at a time.
        if (BannerView != null)
            BannerView.Destroy();

        BannerView = new BannerView(allAdsId.BannerId, AdSize.SmartBanner, AdPosition.Bottom);

        BannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;

        BannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();
        BannerView.LoadAd(request);
    }

    #endregion


    public override void ShowAd() {
        // Does nothing if no video is loaded; callers get no failure signal.
        if (rewardBasedVideo.IsLoaded()) {
            Console.WriteLine("Admob 展示广告！");
            // Cleared before showing so that only a REWARDED event from this showing can set it
            // before CLOSE reports it.
            rewardFlag = false;
            rewardBasedVideo.Show();
        }
    }

    public override void ShowInterstital() {
        if (interstitialAd.IsLoaded()) {
            interstitialAd.Show();
        }
    }

    private void RequestRewardBaseVideo() {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, allAdsId.RewardId);
    }

    public override void Update() {
        // Drains every queued event each frame; REWARDED is queued before CLOSE, so AdClose sees
        // the reward flag already set.
        while (videoEventQueue.TryDequeue(out AdMobEvent adMobEvent)) {
            switch (adMobEvent) {
                case AdMobEvent.LOADAD:
                if (AdReadyAction != null) {
                    AdReadyAction(this);
                }
                break;
                case AdMobEvent.FAILEDTOLOAD:
                lastVideoLoadedTime = DateTime.Now;
                break;
                case AdMobEvent.CLOSE:
                if (AdClose != null) {
                    AdClose(rewardFlag);
                }
                // A new rewarded video is requested right after each close so the next one is
                // ready.
                RequestRewardBaseVideo();
                break;
                case AdMobEvent.REWARDED:
                rewardFlag = true;
                break;
                case AdMobEvent.INTERSTITAL_LOADED:
                if (AdInterstitalReadyAction != null) {
                    AdInterstitalReadyAction(this);
                }
                break;
                case AdMobEvent.INTERSTITAL_FAILEDTOLOAD:
                lastInterstitalLoadedTime = DateTime.Now;
                break;
                case AdMobEvent.INTERSTITAL_CLOSE:
                // The interstitial is rebuilt before the close callback runs, so the callback
                // already sees a fresh ad loading.
                InitInterstital();
                if (AdInterstitalClose != null) {
                    AdInterstitalClose();
                }
                break;
                case AdMobEvent.BANNER_FAILEDTOLOAD:
                lastBannerLoadedTime = DateTime.Now;
                break;
            }
        }

        if (rewardBasedVideo != null && !rewardBasedVideo.IsLoaded() && lastVideoLoadedTime.Year != 1900) {
            if ((DateTime.Now - lastVideoLoadedTime).TotalSeconds > reLoadDelay) {
                // The marker is reset first so a single failure causes a single retry.
                lastVideoLoadedTime = DateTime.Parse("1/1/1900");
                RequestRewardBaseVideo();
            }
        }

        if (interstitialAd != null && !interstitialAd.IsLoaded() && lastInterstitalLoadedTime.Year != 1900) {
            if ((DateTime.Now - lastInterstitalLoadedTime).TotalSeconds > reLoadDelay) {
                lastInterstitalLoadedTime = DateTime.Parse("1/1/1900");
                InitInterstital();
            }
        }

        // Unlike the other two, the banner has no loaded check, so the failure stamp alone drives
        // the reload.
        if (BannerView != null && lastBannerLoadedTime.Year != 1900) {
            if ((DateTime.Now - lastBannerLoadedTime).TotalSeconds > reLoadDelay) {
                lastBannerLoadedTime = DateTime.Parse("1/1/1900");
                InitBanner();
            }
        }

    }

    #region 激励视频Call

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        videoEventQueue.Enqueue(AdMobEvent.LOADAD);
    }

    public void HandleRewardBasedVideoOpening(object sender, EventArgs e) {
        Console.WriteLine("Admob 广告 Opening 回调 : " + this.GetType().ToString());
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        videoEventQueue.Enqueue(AdMobEvent.FAILEDTOLOAD);
    }


    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        Console.WriteLine("Admob 广告 Closed 回调 : " + this.GetType().ToString());

        videoEventQueue.Enqueue(AdMobEvent.CLOSE);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        videoEventQueue.Enqueue(AdMobEvent.REWARDED);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
        Console.WriteLine("激励视频 -- Left Application " + "Arg:" + this.GetType().ToString() + args.ToString());
    }

    #endregion

    #region 插页式广告Callback

    public void HandleInterstitialLoaded(object sender, EventArgs args) {
        videoEventQueue.Enqueue(AdMobEvent.INTERSTITAL_LOADED);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        videoEventQueue.Enqueue(AdMobEvent.INTERSTITAL_FAILEDTOLOAD);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args) {
        Console.WriteLine("Admob 广告 Opened 回调");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args) {
        Console.WriteLine("Admob 广告 Closed 回调");

        videoEventQueue.Enqueue(AdMobEvent.INTERSTITAL_CLOSE);
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
        Console.WriteLine("插页广告 -- Left Application " + "Arg:" + args.ToString());
    }

    #endregion

    #region 条幅广告Callback

    public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        videoEventQueue.Enqueue(AdMobEvent.BANNER_FAILEDTOLOAD);
    }

    public void HandleAdLeftApplication(object sender, EventArgs args) {
        Console.WriteLine("条幅广告 -- Left Application " + "Arg:" + args.ToString());
    }
    #endregion

}
