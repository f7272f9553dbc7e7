/*
 * Tests drive the ad manager and the AdMob wrapper through the GameTest harness, which reads and
 * writes private fields by name, advances frames and time, and collects a text log. They check the
 * priority order of the video queue and its refill after showing, the ad-away purchase lasting
 * across a restart, interstitial pacing by game-over count, retry timing after a failed load, and
 * that ready callbacks raised on other threads are all counted by Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// Reads the manager's private "videoQueue" field by reflection, so the tests can check which
    /// video ads are queued and in what order.
    /// </summary>
    static Queue<AdRoot> Videos => Get<Queue<AdRoot>>(AdManager.instance, "videoQueue");

    [Fact]
    public void TheAdsAreQueuedByPriorityAndReloadAfterShowing()
    {
        // AdMob must sit ahead of AdUnity; after one video is shown and a frame passes, the same
        // order is back, so the shown ad was reloaded and put back in its place.
        Assert.Equal(new[] { typeof(AdMob), typeof(AdUnity) }, Videos.Select(ad => ad.GetType()));
        bool? watched = null;
        AdManager.instance.ShowVideo(ok => watched = ok);
        Engine.Frame();
        Assert.True(watched);
        Assert.Equal(new[] { typeof(AdMob), typeof(AdUnity) }, Videos.Select(ad => ad.GetType()));

        // The two calls take both queued videos, so none is ready until the next frame lets them
        // reload and the queue is back to two.
        AdManager.instance.ShowVideo(ok => watched = ok);
        AdManager.instance.ShowVideo(ok => watched = ok);
        Assert.False(AdManager.instance.VideoReady());
        Engine.Frame();
        Assert.Equal(2, Videos.Count);
    }

    [Fact]
    public void AdRemovalIsKeptAndOtherPacksAreIgnored()
    {
        // Buying the "Coins" pack leaves the ad-away offer up; only the "AdAway" pack hides
        // adblockPlus. Reading the log afterwards keeps this output out of the check after the
        // restart.
        UI.BuyAdAway("Coins");
        Assert.True(AdManager.instance.IsShowAdAway());
        UI.BuyAdAway("AdAway");
        Assert.False(Shown("adblockPlus"));
        Log();

        // After a restart the purchase still holds: no banner and no interstitial, while rewarded
        // videos stay available.
        StartProgram();
        Assert.False(Shown("adblockPlus"));
        Assert.DoesNotContain("banner", Log());
        Assert.False(AdManager.instance.InterstitalReady());
        Assert.True(AdManager.instance.VideoReady());
    }

    [Fact]
    public void EveryThirdGameOverShowsAnInterstitial()
    {
        // The first two game overs show nothing; the third is expected to show the AdMob
        // interstitial.
        Log();
        Click(GameManager.Instance.GameOver);
        Click(GameManager.Instance.GameOver);
        Assert.DoesNotContain("interstitial", Log());
        Click(GameManager.Instance.GameOver);
        Assert.Contains("AdMob: showing the interstitial", Log());
    }

    [Fact]
    public void ASkippedReviveCountsOneGameOver()
    {
        // One death, the revive panel after 0.6 s, a skip, then 6 s more so the countdown has long
        // passed; the counter is expected at 2 after this single death.
        Click(UI.PlayBtn);
        Click(GameManager.Instance.PlayerDie);
        Engine.Run(0.6f);
        Click(UI.SkipBtn);
        Engine.Run(6f);
        Assert.Equal(2, AdManager.instance.GameStateCountForShowAd);
    }

    [Fact]
    public void AfterARestartTheAdsAreSetUpOnce()
    {
        Log();
        // A zero-delay restart must not set up the banner again, and the video queue still holds
        // exactly two ads.
        Click(() => UI.RestartBtn(0));
        Engine.Run(0.1f);
        Assert.DoesNotContain("banner", Log());
        Assert.Equal(2, Videos.Count);

        AdManager.instance.ResetAdManager();
        string reset = Log();
        Assert.Contains("AdMob: interstitial destroyed", reset);
        Assert.Contains("AdMob: banner destroyed", reset);
    }

    [Fact]
    public void AFailedLoadIsTriedAgainAfterReLoadDelay()
    {
        // The reward id comes from the shared id object, so blanking it makes the first load fail;
        // a non-empty id is then put back so that a later retry can succeed.
        AllAdsId ids = AdManager.instance.GetAdmobAllAdsId();
        ids.RewardId = "";
        var admob = new AdMob();
        var ready = new List<AdRoot>();
        admob.AdReadyAction = ready.Add;
        admob.InitReward();
        admob.Update();
        ids.RewardId = "ca-app-pub-3940256099942544/5224354917";

        // With the last load backdated 40 s no ad becomes ready, and at 70 s one does, so the
        // reload delay lies between those two values.
        Set(admob, "lastVideoLoadedTime", DateTime.Now.AddSeconds(-40));
        admob.Update();
        admob.Update();
        Assert.Empty(ready);

        Set(admob, "lastVideoLoadedTime", DateTime.Now.AddSeconds(-70));
        admob.Update();
        admob.Update();
        Assert.Equal(new AdRoot[] { admob }, ready);
    }

    [Fact]
    public void CallbacksFromTheSdksThreadsAreAllHandled()
    {
        // Two threads each raise the loaded event 500,000 times while the main thread keeps
        // calling Update; one more Update after both finish must bring the count to exactly
        // 1,000,000, with no callback lost or counted twice.
        var admob = new AdMob();
        int ready = 0;
        admob.AdReadyAction = ad => ready++;
        var sdk = new[] { new System.Threading.Thread(Raise), new System.Threading.Thread(Raise) };
        foreach (var thread in sdk) thread.Start();
        while (sdk.Any(thread => thread.IsAlive)) admob.Update();
        admob.Update();
        Assert.Equal(1000000, ready);

        void Raise()
        {
            for (int i = 0; i < 500000; i++) admob.HandleRewardBasedVideoLoaded(null, EventArgs.Empty);
        }
    }

    [Fact]
    public void InsertQueueOrdersOnlyTheFront()
    {
        // The queue is swapped for an empty one so these inserts are its only entries.
        var queue = new Queue<AdRoot>();
        Set(AdManager.instance, "videoQueue", queue);
        AdRoot two = new AdUnity { PRI = 2 }, five = new AdUnity { PRI = 5 }, one = new AdUnity { PRI = 1 };
        AdManager.instance.InsertQueue(two);
        AdManager.instance.InsertQueue(five);
        Assert.Equal(new[] { five, two }, queue);
        AdManager.instance.InsertQueue(one);
        Assert.Equal(new[] { two, five, one }, queue);

        // The queue ends with only the AdMob, so a fresh AdUnity passed to DeleteQueue removes all
        // three earlier AdUnity entries.
        AdManager.instance.InsertQueue(new AdMob());
        AdManager.instance.DeleteQueue(new AdUnity());
        Assert.IsType<AdMob>(Assert.Single(queue));
    }
}
