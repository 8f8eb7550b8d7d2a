// Ads, SDK and app life: the device requests, online parameters, coins for an ad, banner
// retry, pause interstitial, rate rule, quit and save reset, the SDK example scene, and the rules
// they rest on. The device answers only through `send` and `param`, as in the start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// The printed prefix of each call made on the Android activity.
    /// </summary>
    const string Device = "android: com.unity3d.player.UnityPlayer.currentActivity.";
    const string ToRace = "click Canvas/UI_Lobby/Root/StartBtn\nclick Canvas/UI_SelectCar/Root/SelectBtn\nclick Canvas/UI_SelectMap/Root/SelectMap/DayBtn\n";

    /// <summary>
    /// Captures the text printed while a direct C# call runs, whereas Run executes typed commands.
    /// </summary>
    static string During(GameRun game, Action act)
    {
        int from = game.Output.Length;
        act();
        return game.Output.Substring(from);
    }

    /// <summary>
    /// Escaping makes dots and parentheses in part match literally.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    /// <summary>
    /// Writes FirstStartTime as now minus minutesBack, in invariant-culture format.
    /// </summary>
    static string FirstStart(int minutesBack) =>
        "string FirstStartTime=" + DateTime.Now.AddMinutes(-minutesBack).ToString(CultureInfo.InvariantCulture) + "\n";

    [Fact]
    public void AdRequestsReachTheDeviceOnlyWhenTheirSwitchIsOn()
    {
        using var game = new GameRun();
        AndroidSDK sdk = AndroidSDK.Instance;
        Action all = () =>
        {
            sdk.Call_ShowBannerAd();
            sdk.Call_DestroyBannerAd();
            sdk.Call_ShowInterstitialAd(null);
            sdk.Call_ShowNativeAd();
            sdk.Call_DestroyNativeAd();
            sdk.Call_ShowVideoAd(null);
            sdk.Call_ShowOpenAd();
        };
        // Before any online parameters arrive, only the open ad reaches the device, and the null
        // callbacks are never used.
        Assert.Equal(Device + "ShowOpenAd()\n", During(game, all));

        // Setting the parameters is not enough; they take effect only when the device answers
        // GetParamBack.
        game.Run("param Banner 1\nparam Interstitial 1\nparam Native 1\nparam Video 1\nsend AndroidSDK GetParamBack ok");
        string on = During(game, all);
        foreach (string call in new[] { "ShowBannerAd", "DestroyBannerAd", "ShowInterstitialAd", "ShowNativeAd", "DestroyNativeAd", "ShowVideoAd", "ShowOpenAd" })
        {
            Assert.Contains(Device + call + "()\n", on);
        }
    }

    [Fact]
    public void PayIsAnsweredOnlyByTheDeviceAndEventsSendTheirMap()
    {
        using var game = new GameRun();
        string paid = null;
        // Pay prints its three arguments and waits. The callback stays unset through a second of
        // game time until the device sends PayCallBack.
        string asked = During(game, () => AndroidSDK.Instance.Call_Pay("6", "v1", "gold_600", s => paid = s));
        Assert.Contains(Device + "Pay(6, v1, gold_600)", asked);
        game.Run("wait 1");
        Assert.Null(paid);
        game.Run("send AndroidSDK PayCallBack 0");
        Assert.Equal("0", paid);

#pragma warning disable CS0618
        // GA_Event is marked obsolete, hence CS0618 is suppressed. It puts each pair into a
        // HashMap before passing the map with the count.
        string sent = During(game, () => AndroidSDK.Instance.GA_Event("race", new Dictionary<string, string> { { "car", "Taxi" } }, 3));
#pragma warning restore CS0618
        Assert.Contains("android: java.util.HashMap.put(car, Taxi)", sent);
        Assert.Contains(Device + "GA_Event(race, java.util.HashMap, 3)", sent);
    }

    [Fact]
    public void OnlineParametersAreTakenWhenTheDeviceSendsThemAndUnsetOnesKeepTheirDefaults()
    {
        using var game = new GameRun();
        string before = game.Run("param Interstitial 1\nparam GetGold 300\nparam ToastText 看完广告领金币\nsend AndroidSDK InterstitialAd_Tips 1");
        // The parameters are set but not yet sent, so the tip toast uses its default text.
        Assert.Contains(Device + "ShowToast(请阅读广告信息)", before);

        // After GetParamBack, the toast uses ToastText. The 80 s wait outlasts the 75 s timer, so
        // the result panel shows the GetGold amount on its coins button.
        string after = game.Run("send AndroidSDK GetParamBack ok\nsend AndroidSDK InterstitialAd_Tips 1\n" + ToRace + "wait 80\nshow");
        Assert.Contains("在线参数：ok", after);
        Assert.Contains(Device + "ShowToast(看完广告领金币)", after);
        Assert.Contains("Root/BG/Grid/CoinsBtn/Text: \"+300\"", after);
        // The Banner switch was never set, so no banner calls appear.
        Assert.DoesNotContain("BannerAd", after);
    }

    [Fact]
    public void CoinsForAnAdAreAddedOnlyWhenTheAdReportsAClick()
    {
        using var game = new GameRun("int Gold=50\n");
        game.Run("param Interstitial 1\nparam GetGold 300\nsend AndroidSDK GetParamBack ok\nclick Canvas/UI_Lobby/Root/StartBtn");
        Assert.Contains(Device + "ShowInterstitialAd()", game.Run("click Canvas/UI_SelectCar/Root/CoinsBtn"));
        // Only a click report of 1 adds GetGold (50 + 300 = 350); a report of 0 adds nothing.
        Assert.Contains("Root/Gold/Text: \"350\"", game.Run("send AndroidSDK OnInterstitialAdClick 1\nshow"));
        Assert.Contains("Root/Gold/Text: \"350\"", game.Run("click Canvas/UI_SelectCar/Root/CoinsBtn\nsend AndroidSDK OnInterstitialAdClick 0\nshow"));

        game.Restart();
        string shown = game.Run("click Canvas/UI_Lobby/Root/StartBtn\nshow");
        // The gold survives the restart. Without the parameters being sent again in the new
        // session, the coins button is not shown.
        Assert.Contains("Root/Gold/Text: \"350\"", shown);
        Assert.DoesNotContain("Root/CoinsBtn", shown);
    }

    [Fact]
    public void RaceAsksForTheBannerAtItsIntervalUntilShownAndLobbyAndResultDestroyIt()
    {
        using var game = new GameRun();
        game.Run("param Banner 1\nparam BannerIntervalTime 2\nparam Interstitial 1\nsend AndroidSDK GetParamBack ok");
        // With a 2 s interval, the banner is asked for once at race start and twice more within
        // 4.1 s. BannerSuccessShow stops the requests.
        Assert.Equal(1, Count(game.Run(ToRace + "wait 0.6"), Device + "ShowBannerAd()"));
        Assert.Equal(2, Count(game.Run("wait 4.1"), Device + "ShowBannerAd()"));
        Assert.DoesNotContain("ShowBannerAd", game.Run("send AndroidSDK BannerSuccessShow 1\nwait 6"));

        // Opening in-race settings asks for an interstitial, and the second click closes the panel
        // before the timer runs out.
        Assert.Contains(Device + "ShowInterstitialAd()", game.Run("click Canvas/UI_Game/Root/SettingBtn"));
        game.Run("click Canvas/UI_Game/Root/SettingBtn");
        string end = game.Run("wait 80\nshow");
        Assert.Contains("[UI_GameOver]", end);
        // Both the result screen and going back to the lobby destroy the banner.
        Assert.Contains(Device + "DestroyBannerAd()", end);
        Assert.Contains(Device + "DestroyBannerAd()", game.Run("click Canvas/UI_GameOver/Root/BG/Grid/GoLobbyBtn"));
    }

    [Fact]
    public void ResumingAfterMoreThanTenSecondsAsksForAnInterstitial()
    {
        using var game = new GameRun();
        var main = GameObject.Find("ApplicationMain").GetComponent<ApplicationMain>();
        // The private dt field holds the time of the pause. Moving it back 11 s makes the pause
        // look long without waiting.
        FieldInfo dt = typeof(ApplicationMain).GetField("dt", BindingFlags.Instance | BindingFlags.NonPublic);
        Action longPause = () => dt.SetValue(main, (DateTime)dt.GetValue(main) - TimeSpan.FromSeconds(11));
        game.Run("param Interstitial 1\nsend AndroidSDK GetParamBack ok\npause");
        longPause();
        // A long pause alone asks for nothing until the device sends OpenPause. After that, a long
        // pause asks for an interstitial on resume and a 1 s pause does not.
        Assert.DoesNotContain("ShowInterstitialAd", game.Run("resume"));

        game.Run("send ApplicationMain OpenPause 1\npause");
        longPause();
        Assert.Contains(Device + "ShowInterstitialAd()", game.Run("resume"));
        Assert.DoesNotContain("ShowInterstitialAd", game.Run("pause\nwait 1\nresume"));
    }

    [Fact]
    public void ResultAsksForARatingUntilRatedThenAnInterstitial()
    {
        // The first start is 40 minutes ago, and InterstitialNumber 0 is set.
        using var game = new GameRun(FirstStart(40));
        game.Run("param Interstitial 1\nparam InterstitialNumber 0\nsend AndroidSDK GetParamBack ok");
        string first = game.Run(ToRace + "wait 80");
        // The first result shows the rate prompt instead of an interstitial.
        Assert.Contains("ZYSDKU3D.RateWithTip(AndroidSDK, 玩的开心吗？", first);
        Assert.DoesNotContain("ShowInterstitialAd", first);

        game.Run("send AndroidSDK RateBlock");
        // RateBlock stores IsRated. From then on the result skips the prompt and asks for an
        // interstitial.
        Assert.Contains("string IsRated=True", game.SaveFile());
        string second = game.Run("click Canvas/UI_GameOver/Root/BG/Grid/ReStartBtn\nwait 80");
        Assert.DoesNotContain("RateWithTip", second);
        Assert.Contains(Device + "ShowInterstitialAd()", second);
    }

    [Fact]
    public void EscapeAsksToQuitAppQuitQuitsAndSpaceClearsTheSave()
    {
        using var game = new GameRun("int Gold=9000\nstring CarUnlock=True,True,True,False,False,False,False\n");
        // Escape only asks the device through AppQuit; the game quits when the device sends
        // AppQuit back.
        Assert.Contains(Device + "AppQuit()", game.Run("key Escape"));
        Assert.False(Engine.QuitRequested);
        // Space clears the save, so after a restart gold is 0 and the SUV is locked again.
        game.Run("key Space");
        game.Restart();

        string shown = game.Run("show\nclick Canvas/UI_Lobby/Root/StartBtn\nclick Canvas/UI_SelectCar/Root/NextBtn\nshow");
        Assert.Contains("[UI_Lobby]\n  Root/Gold/Text: \"0\"", shown);
        Assert.Contains("showroom: SUV", shown);
        Assert.Contains("Root/BuyBtn: button", shown);
        game.Run("send AndroidSDK AppQuit 1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ExampleSceneButtonsCallTheSdkAndCallbacksShowTheirText()
    {
        // zysdk:true starts the SDK example scene instead of the game.
        using var game = new GameRun(null, zysdk: true);
        const string Sdk = "android: com.zongyi.zysdk.unity.ZYSDKU3D.";
        string clicks = game.Run("click Canvas/ShowBigPicBtn\nclick Canvas/ShowTriangleAdBtn\nclick Canvas/HideTriangleAdBtn\n"
            + "click Canvas/ShowCircleAdBtn\nclick Canvas/HideCircleAdBtn\nclick Canvas/ReviewPortBtn\nclick Canvas/RateBtn\nclick Canvas/CheckSecondReviewBtn\nshow");
        foreach (string call in new[] { "ShowBigPic()", "ShowAdTriangle(1)", "HideAdTriangle()", "ShowAdCircle(0.8, 0.85, 1)", "HideAdCircle()", "ReviewPort()",
            "RateWithTip(ZYSDK, 玩的开心吗？, 良心游戏不容易，给个好评暖暖心？, 好嘞！, 不去！, com.huawei.appmarket, 评论成功！)", "CheckSecondReviewStatus(ZYSDK)" })
        {
            Assert.Contains(Sdk + call, clicks);
        }
        // No review-state text is shown before the device answers.
        Assert.DoesNotContain("复查状态", clicks);

        foreach (var (reply, text) in new[] { ("GetParamBack x", "初始化成功"), ("GetParamError x", "在线参数错误"), ("RateBlock", "评论成功"), ("BigPicClose", "开屏广告已关闭"),
            ("OnSecondReviewCallback True", "当前处于复查状态"), ("OnSecondReviewCallback False", "当前不处于复查状态") })
        {
            // Each reply writes its text into the single label under Output.
            Assert.Contains("[Output]\n  .: \"" + text + "\"", game.Run("send ZYSDK " + reply + "\nshow"));
        }
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData("N-N|H-23", true)]
    [InlineData("N-N", false)]
    [InlineData("H", false)]
    public void JudgeTimeRangeHoldsWhenTheHourLiesInARange(string range, bool expected)
    {
        using var game = new GameRun();
        int hour = DateTime.Now.Hour;
        if (range != null)
        {
            // H becomes the current hour and N the next hour modulo 24. At 14:00, "N-N|H-23"
            // becomes "15-15|14-23", which holds through its second range, while "N-N" alone and a
            // bare "H" do not.
            range = range.Replace("H", hour.ToString()).Replace("N", ((hour + 1) % 24).ToString());
            game.Run("param TimeRange " + range + "\nsend AndroidSDK GetParamBack ok");
        }
        // With no TimeRange parameter sent, the check holds.
        Assert.Equal(expected, AndroidSDK.Instance.JudgeTimeRange());
    }

    [Theory]
    [InlineData("1", false, true, false)]
    [InlineData("-1", false, false, false)]
    public void ResultsCountGameSessionsForTheInterstitialFrequency(string number, bool first, bool second, bool third)
    {
        using var game = new GameRun();
        // The race is entered once. Each later round waits out the 75 s timer and restarts from
        // the result panel.
        game.Run("param Interstitial 1\nparam InterstitialNumber " + number + "\nsend AndroidSDK GetParamBack ok\n" + ToRace);
        foreach (bool asked in new[] { first, second, third })
        {
            string result = game.Run("wait 80");
            Assert.Contains("[UI_GameOver]", game.Run("show"));
            // With InterstitialNumber 1, only the second of three results asks; with −1, none
            // does.
            Assert.Equal(asked, result.Contains(Device + "ShowInterstitialAd()"));
            game.Run("click Canvas/UI_GameOver/Root/BG/Grid/ReStartBtn");
        }
    }

    [Theory]
    [InlineData(70, "", false, 3)]
    [InlineData(10, "", false, 0)]
    [InlineData(0, "", true, 4)]
    public void RatePromptNeedsTheIntervalAndStopsAtTheRateNumber(int minutesBack, string param, bool proactive, int prompts)
    {
        using var game = new GameRun(FirstStart(minutesBack));
        // An empty param leaves every rate parameter at its default before GetParamBack.
        game.Run(param + "\nsend AndroidSDK GetParamBack ok");
        string asked = During(game, () =>
        {
            for (int i = 0; i < 4; i++)
            {
                // Four calls give 3 prompts when first start is 70 minutes ago and 0 at 10
                // minutes. The proactive calls prompt all 4 times even at 0 minutes.
                AndroidSDK.Instance.Rate(null, proactive);
            }
        });
        Assert.Equal(prompts, Count(asked, "ZYSDKU3D.RateWithTip("));
    }
}
