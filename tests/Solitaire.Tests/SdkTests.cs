/*
 * Checks how the game works with its SDK object: startup logging, analytics, sharing, rewarded
 * ads, payments and the region callback. SDK messages go to Console.Error, so a test that reads
 * them swaps in a StringWriter and restores the old writer afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    [Fact]
    public void TheSdkStartsWithTheGameAndEveryEventReachesAnalytics()
    {
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        // The finally block puts the original writer back even if Start or the press throws.
        Console.SetError(log);
        try
        {
            Start();
            Run("press Main OpenSet");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.NotNull(GameObject.Find("TJSDK").GetComponent<TJSDK>());
        Assert.Contains("### 渠道: taptap", log.ToString());
        // Opening settings from Main emits the home_set analytics event.
        Assert.Contains("[TJSDK] analytics event: home_set", log.ToString());
        // This stays null until the callback runs, so the check below also shows the callback
        // answered before Share returned.
        bool? shared = null;
        TJSDK.Instance.Share("title", "content", "", "", ok => shared = ok);
        Assert.False(shared);   // the share service was set up and answered
    }

    [Fact]
    public void RewardedAdsGiveAWandFiveTimesADayAndDoubleTheWinsGoldOnce()
    {
        Start();
        Run("press Main UseProp");
        // Six ad views against a limit of five: the sixth gives nothing, and Shop1Chance ends at
        // 0.
        for (int i = 0; i < 6; i++)
        {
            Run("press Shop WatchAdv");
            Run("press Tip Sure");
        }
        Assert.Equal(5, ChampionshipCtrl.PropNum);
        Assert.Equal(0, ShopCtrl.Shop1Chance);

        Play(Solution);
        // Twelve seconds let the win animation end. The win pays 10 gold, and DoubleGold adds 10
        // once and is blocked after that.
        Run("wait 12");
        Assert.Equal(10, ChampionshipCtrl.Gold);
        Assert.Equal("ok\n", Run("press Success DoubleGold"));
        Assert.Equal(20, ChampionshipCtrl.Gold);
        Assert.Equal("blocked\n", Run("press Success DoubleGold"));
        Assert.Equal(20, ChampionshipCtrl.Gold);
    }

    [Fact]
    public void PaymentsAnswerUnpaidUnlessATestSaysPaid()
    {
        Start();
        Run("press Main OpenMenu");
        Run("press Menu EnterChampionship");
        Run("press Championship OpenShop");
        Run("press Shop Buy2");
        Run("press GoldTip ToShop");
        Assert.True(Open(SceneManager.SceneName.GoldShop));
        Run("press GoldShop BuyGold500");
        // Purchases answer unpaid by default, so buying 500 gold adds nothing and shows no Tip.
        Assert.Equal(0, ChampionshipCtrl.Gold);
        Assert.False(Open(SceneManager.SceneName.Tip));

        // From here on, purchases answer paid; BuyGold1000 is expected to grant 1800.
        IapPay.AnswerPaidInTest(true);
        Run("press GoldShop BuyGold1000");
        Assert.Equal(1800, ChampionshipCtrl.Gold);
        Assert.Contains("Tip: ShowTip=恭喜获得1800金币", Run("show"));
        Run("press Tip Sure");
        Run("press GoldShop Close");
        Run("press Shop Close");
        Run("press Championship Close");
        Run("press Main OpenTheme");
        Run("press Theme UnLockAllTheme");
        Assert.True(PlayerPrefs.HasKey("OwnTheme12"));
        Assert.True(PlayerPrefs.HasKey("OwnBack4"));
    }

    [Fact]
    public void TheRegionSwitchFollowsItsCallback()
    {
        Start();
        // The state stays UnInit until OnADLocCallBack arrives; on opens it, off closes it, and
        // any other text also closes it.
        Assert.Equal(AdLocation.AdLocState.UnInit, TJSDK.Instance.GetAdLocState());
        GameObject sdk = GameObject.Find("TJSDK");
        sdk.SendMessage("OnADLocCallBack", "on");
        Assert.Equal(AdLocation.AdLocState.Open, TJSDK.Instance.GetAdLocState());
        sdk.SendMessage("OnADLocCallBack", "off");
        Assert.Equal(AdLocation.AdLocState.Close, TJSDK.Instance.GetAdLocState());
        sdk.SendMessage("OnADLocCallBack", "on");
        sdk.SendMessage("OnADLocCallBack", "anything");
        Assert.Equal(AdLocation.AdLocState.Close, TJSDK.Instance.GetAdLocState());
    }
}
