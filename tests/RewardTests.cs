/*
 * Drives the reward panel and HUD through UIManager's button methods and reads the results back by
 * reflection from private fields. The daily reward flow starts at the button, opens the panel
 * after half a second of engine time, and ends with doubling or accepting the amounts. Accepted
 * amounts survive StartProgram, which keeps only saved prefs. A separate test checks that the
 * reward text is parsed before any ad is shown.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENBEVANGames;

public class RewardTests : GameTest
{
    static RewardedCoinsController Panel => Field<RewardedCoinsController>("rewardCoinsControl");

    // The panel's amounts: coins, then the four gems.
    static int[] Amounts() => Get<Text>(Panel, "rewardTxt").text.Split(',').Select(int.Parse).ToArray();

    [Fact]
    public void TheDailyRewardShowsCoinsAndGemsByGrade()
    {
        // With Grade at 2, coins must land in 35 to 65 and each of the four gems in 7 to 11.
        PlayerPrefs.SetInt("Grade", 2);
        Click(UI.DailyRewardBtn);
        // The press starts the countdown and disables the button at once, but the panel opens only
        // after half a second of engine time.
        Assert.Equal("5:59:59", TextOf("dailyRewardTxt"));
        Assert.False(Field<Button>("dailyRewardBtn").interactable);
        Assert.False(Panel.gameObject.activeSelf);

        Engine.Run(0.5f);
        Assert.True(Panel.gameObject.activeSelf && Shown("DoubleCoinsBtn") && Shown("OKGet"));
        Assert.False(Shown("gameOverUI"));
        int[] reward = Amounts();
        Assert.InRange(reward[0], 20 + 15, 50 + 15);
        Assert.All(reward.Skip(1), gem => Assert.InRange(gem, 1 + 6, 5 + 6));
        Assert.Equal("+" + reward[0], Get<Text>(Panel, "coinsTxt").text);
    }

    [Fact]
    public void DoubleCoinsTriplesTheShownReward()
    {
        Click(UI.DailyRewardBtn);
        Engine.Run(0.5f);
        int[] reward = Amounts();
        Click(() => UI.WatchAdForCoinsBtn(Get<Text>(Panel, "rewardTxt")));
        Engine.Run(0.5f);
        // Every amount, coins and gems alike, comes back as three times the value read before the
        // press.
        Assert.Equal(reward.Select(n => n * 3), Amounts());
        Assert.False(Shown("DoubleCoinsBtn"));
        Assert.True(Shown("OKGet"));
    }

    [Fact]
    public void TheWatchAdButtonStartsTheDoublyReward()
    {
        Assert.True(Shown("watchAdForCoinsBtn"));
        Assert.False(Shown("RewardDoublyBtn"));
        // A Text holding only "0" still switches the HUD from the watch-ad button to the
        // doubly-reward button with a full gift image.
        Text zero = Engine.Prefab("zero").AddComponent<Text>();
        zero.text = "0";
        Click(() => UI.WatchAdForCoinsBtn(zero));
        Engine.Frame();
        Assert.Matches("^奖励翻倍 X[23]$", TextOf("DoublyText"));
        Assert.True(Shown("RewardDoublyBtn"));
        Assert.False(Shown("watchAdForCoinsBtn"));
        Assert.InRange(Field<Image>("GiftImg").fillAmount, 0.99f, 1f);
    }

    [Fact]
    public void OkGetAddsTheShownRewardAndKeepsIt()
    {
        Click(UI.DailyRewardBtn);
        Engine.Run(0.5f);
        int[] reward = Amounts();
        Click(UI.TurnOffRewardBtn);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(Shown("gameOverUI"));

        // A restart drops everything but prefs, so the coins, gems and used daily reward read back
        // here show that the reward was saved.
        StartProgram();
        Assert.Equal(reward[0], CoinManager.Instance.Coins);
        Assert.Equal(reward.Skip(1), Enumerable.Range(0, 4).Select(GemManager.Instance.Gems));
        Assert.Equal(reward[0].ToString(), TextOf("coinTxt"));
        Assert.False(DailyRewardController.Instance.CanRewardNow());

        // RemenberSensce clears saved progress: coins return to 0 and the daily reward can be
        // claimed again.
        Click(UI.RemenberSensce);
        Assert.Equal(0, CoinManager.Instance.Coins);
        Assert.True(DailyRewardController.Instance.CanRewardNow());
    }

    [Fact]
    public void TheHudTexts()
    {
        Engine.Frame();
        Assert.Equal("free \ngems", TextOf("dailyRewardTxt"));
        Assert.Equal("My wall is 0. \nHow about you ? ", TextOf("ShareW"));
        CoinManager.Instance.AddCoins(1000);
        Engine.Frame();
        Assert.Equal("1000", TextOf("coinTxt"));
        CoinManager.Instance.AddCoins(1500);
        // The culture is read on the next frame: 2500 coins then show as 2K, and the share and
        // reward texts switch language.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        Engine.Frame();
        Assert.Equal("2K", TextOf("coinTxt"));
        Assert.Equal("我完成了0次。\n不知道你能完成多少？", TextOf("ShareW"));
        Assert.Equal("免费宝石", TextOf("dailyRewardTxt"));
    }

    [Fact]
    public void WatchAdForCoinsRejectsAShortRewardBeforeTheAd()
    {
        Text text = Engine.Prefab("short").AddComponent<Text>();
        text.text = "30,1,2";
        // Three parts are too few for coins plus four gems, and a non-number fails parsing; both
        // throw before anything is logged as showing.
        Assert.Throws<IndexOutOfRangeException>(() => UI.WatchAdForCoinsBtn(text));
        text.text = "30,1,2,x,4";
        Assert.Throws<FormatException>(() => UI.WatchAdForCoinsBtn(text));
        Assert.DoesNotContain("showing", Log());
    }
}
