/*
 * Drives the settings, statistics, records, theme, shop and menu panels through scripted presses,
 * then checks the preferences, scores and deals they change. Each test seeds PrefsFile or
 * PlayerPrefs before Start, which loads them. It then sends press commands through Run and reads
 * results from static controller fields or the show dump. Presses that redeal need World.Wait(2)
 * before their results are read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// Casts the SceneManager entry whose index is the scene's enum value; asking for the wrong
    /// controller type throws InvalidCastException.
    /// </summary>
    static T Panel<T>(SceneManager.SceneName s) where T : SceneCtrl => (T)SceneManager.instance.Scenes[(int)s];
    /// <summary>
    /// The tick object of a settings toggle, active while that toggle is on.
    /// </summary>
    static GameObject Tick(string toggle) => GameObject.Find(toggle).GetComponent<SetData>().Tick;

    [Fact]
    public void SettingsToggleTheirPrefsAndAskBeforeANewDeal()
    {
        Start();
        Run("press Main OpenSet");
        Run("press TimeMode Click");
        Assert.True(SetCtrl.TimeMode);
        Assert.True(Tick("TimeMode").activeSelf);
        Assert.True(Game.TextTime.gameObject.activeSelf);
        // Before left-hand mode the stock lies right of pile 7; afterwards it must lie left of it.
        float x = Pile("B").transform.position.x;
        Run("press LeftHand Click");
        Assert.True(Pile("B").transform.position.x < Pile("7").transform.position.x);
        Assert.True(x > Pile("7").transform.position.x);
        Run("press Music Click");
        Assert.False(AudioManager.Switch);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));

        // Changing the draw count redeals, so MakeSure asks first; No must leave both the setting
        // and the dealt deck untouched.
        string deck = GameCtrl.CardsDeck;
        Run("press ThreeCard Click");
        Assert.True(Open(SceneManager.SceneName.MakeSure));
        Run("press MakeSure No");
        Assert.False(SetCtrl.ThreeCard);
        Assert.Equal(deck, GameCtrl.CardsDeck);
        Run("press VegasMode Click");
        Run("press MakeSure Yes");
        // Yes redeals and closes the settings panel, and the wait lets the deal finish. Vegas
        // opens at $-52, a charge for the 52-card deal.
        World.Wait(2);
        Assert.True(SetCtrl.VegasMode);
        Assert.False(Open(SceneManager.SceneName.Set));
        Assert.NotEqual(deck, GameCtrl.CardsDeck);
        Assert.Equal("$-52", Game.TextScore.text);
        Run("press Main OpenSet");
        Run("press VegasTotal Click");
        Run("press MakeSure Yes");
        World.Wait(2);
        // With cumulative Vegas scoring on, the running total starts from this game's -52.
        Assert.True(SetCtrl.VegasTotal);
        Assert.Equal(-52, GameCtrl.VegasTotalScore);
    }

    [Fact]
    public void StatisticsShowEachTabAndReset()
    {
        // Draw-one is seeded with 3 games, 2 wins, a best of 125 s, 90 steps and 700 points;
        // draw-three with 4 games and 1 win.
        File.AppendAllText(PrefsFile, "i TotalGames0 3\ni WinGames0 2\ni MinTime0 125\ni MinStep0 90\ni MaxScore0 700\ni TotalGames3 4\ni WinGames3 1\n");
        Start();
        Run("press Main OpenSet");
        Run("press Set OpenStatistics");
        // Games reads 4 against the stored 3, so the deal Start made is counted. That makes the
        // win rate 2/4 = 50%, and 125 seconds shows as 02:05.
        Assert.Contains("ShowText0=2  ShowText1=50%  ShowText2=4  ShowText3=02:05  ShowText4=90  ShowText5=700", Run("show"));
        Run("press Statistics ThreeCard true");
        // Draw-three has 1 win in 4, which gives 25%; with no best time or step count, those
        // fields show --.
        Assert.Contains("ShowText0=1  ShowText1=25%  ShowText2=4  ShowText3=--  ShowText4=--  ShowText5=0", Run("show"));
        Run("press Statistics Total true");
        Run("press Statistics ReSet");
        // After resetting the total tab the wins and rate read zero, while Games reads 1 because
        // the current deal still counts.
        Assert.Contains("ShowText0=0  ShowText1=0%  ShowText2=1  ShowText3=--", Run("show"));
    }

    [Fact]
    public void RecordsKeepTheSevenBestScoresPerDrawCount()
    {
        Start();
        // Eight scores compete for seven slots. Sorted high to low they run 900 down to 200, so
        // only 100 is dropped.
        foreach (int score in new[] { 300, 900, 100, 500, 700, 200, 800, 600 })
            RecordCtrl.CheckRecord(score);
        Run("press Main OpenSet");
        Run("press Set OpenRecord");
        string screen = Run("show");
        Assert.Contains("RecordText0=900", screen);
        Assert.Contains("RecordText6=200", screen);
        Assert.DoesNotContain("=100", screen);
        // Each record carries the day it was made; draw-three has none, so its rows show
        // placeholders.
        Assert.Contains("DateText0=" + DateTime.Now.ToString("yyyy-MM-dd"), screen);
        Run("press Record ThreeCard true");
        screen = Run("show");
        Assert.Contains("RecordText0=---", screen);
        Assert.Contains("DateText0=--:--", screen);
    }

    [Fact]
    public void ThemesAreChosenBoughtAndDefined()
    {
        // Buying theme 2 with 250 gold leaves 50, so the purchase costs 200.
        File.AppendAllText(PrefsFile, "i Gold 250\n");
        Start();
        Cards card = Pile("0").GetLastCard();
        Run("press Main OpenTheme");
        Run("press ThemeItem3 Select");           // theme 2 is locked
        Assert.True(Open(SceneManager.SceneName.BuyThemeTip));
        Run("press BuyThemeTip Sure");
        Assert.Equal(50, ChampionshipCtrl.Gold);
        Assert.Equal(2, ThemeCtrl.CurrentThemeID);
        // A purchase also applies the theme: the background sprite changes to set 2, while card
        // faces stay on set 1.
        Assert.Equal("Theme/bg/2.png", Game.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Contains("theme: background=Theme/bg/2.png  face=CardsImg/1/", Run("show"));
        Run("press ThemeItem5 Select");
        Assert.True(Open(SceneManager.SceneName.GoldTip));
        Run("press GoldTip ToShop");
        Assert.True(Open(SceneManager.SceneName.GoldShop));
        Run("press GoldShop Close");
        Run("press ThemeItem2 Select");           // theme 1 is free
        Assert.Equal(1, ThemeCtrl.CurrentThemeID);

        // ThemeItem0 opens the custom theme panel, where a locked front or back answers with a Tip
        // stating how to unlock it.
        Run("press ThemeItem0 Select");
        Assert.True(Open(SceneManager.SceneName.DefineTheme));
        Run("press Front2 Select");
        Assert.Contains("ShowTip=解锁相关主题即可解锁纸牌", Run("show"));
        Run("press Tip Sure");
        Run("press Back7 Select");
        Assert.Contains("ShowTip=赢得30场游戏解锁", Run("show"));
        Run("press Tip Sure");
        Run("press Bg2 Select");
        Run("press Back1 Select");
        // Picking back 1 re-skins face-down cards already on the table, such as the top of the
        // stock.
        Assert.Equal("CardsImg/back/1.png", Pile("B").GetLastCard().CardImg.sprite.name);
        Run("press Front1 Select");
        // Face sprites are numbered (Suit - 1) * 13 + Point, so Suit 2 with Point 1 maps to
        // CardsImg/1/14.png.
        Assert.Equal("CardsImg/1/" + (((int)card.Suit - 1) * 13 + card.Point) + ".png", card.CardImg.sprite.name);
        Assert.Equal(2, ThemeCtrl.BGThemeID);
        Run("press DefineTheme Close");
        Assert.Equal(new[] { SceneManager.SceneName.Theme }, SceneManager.SceneList);

        Run("press Theme Close");
        Run("press Main OpenSet");
        Run("press Set Restore");
        Assert.Contains("ShowTip=恢复购买成功", Run("show"));
    }

    [Fact]
    public void TheWandShopSellsWithinItsDailyCounts()
    {
        // A past ShopDay with Shop2Chance 0 tests the daily refill: once the shop opens, that
        // count is back to 3.
        File.AppendAllText(PrefsFile, "i Gold 2000\ni ShopDay 20000101\ni Shop2Chance 0\n");
        Start();
        Run("press Main UseProp");
        Assert.Equal(3, ShopCtrl.Shop2Chance);    // a new date brings the counts back
        Run("press Shop Buy2"); Run("press Tip Sure");
        Run("press Shop Buy3"); Run("press Tip Sure");
        Run("press Shop Buy4"); Run("press Tip Sure");
        Assert.Equal(16, ChampionshipCtrl.PropNum);
        // Buy2, Buy3 and Buy4 cost 50, 225 and 450, which leaves 1275 gold, and each purchase uses
        // one of that pack's daily chances.
        Assert.Equal(2000 - 50 - 225 - 450, ChampionshipCtrl.Gold);
        Assert.Contains("ShowChanceText0=5  ShowChanceText1=2  ShowChanceText2=2  ShowChanceText3=2", Run("show"));
        Run("press Shop Buy4"); Run("press Tip Sure");
        Run("press Shop Buy4"); Run("press Tip Sure");
        // Two more Buy4 purchases spend 900 and leave 375 gold with no Buy4 chances, so this press
        // opens GoldTip instead of selling.
        Run("press Shop Buy4");
        Assert.True(Open(SceneManager.SceneName.GoldTip));
        Assert.Equal(0, ShopCtrl.Shop4Chance);
        Run("press GoldTip Close");
        Run("press Shop Close");
        Assert.True(Open(SceneManager.SceneName.GameOverTip));
    }

    [Fact]
    public void MenuDealsAndShowsItsMarks()
    {
        Start();
        Run("press Main OpenMenu");
        MenuCtrl menu = Panel<MenuCtrl>(SceneManager.SceneName.Menu);
        Assert.True(menu.DailyTip.activeSelf);
        Assert.True(menu.ChampionTip.activeSelf);
        // Run answers ok when the press reaches an enabled handler; the live deal sets GameTypeID
        // to 1.
        Assert.Equal("ok\n", Run("press Menu NewLiveGame"));
        World.Wait(2);
        Assert.Equal(1, GameCtrl.GameTypeID);
        Run("press Main OpenMenu");
        Run("press Menu EnterChampionship");
        Assert.True(Open(SceneManager.SceneName.Championship));
        Run("press Championship Close");
        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
        Assert.True(Open(SceneManager.SceneName.DailyChallenge));
        Run("press DailyChallenge Close");

        // Vegas mode set directly in PlayerPrefs blocks live deals. Restart then redeals the same
        // deck, and NewGame deals a different one.
        PlayerPrefs.SetInt("VegasMode", 1);
        Run("press Main OpenMenu");
        Assert.Equal("blocked\n", Run("press Menu NewLiveGame"));
        string deck = GameCtrl.CardsDeck;
        Run("press Menu Restart");
        World.Wait(2);
        Assert.Equal(deck, GameCtrl.CardsDeck);
        Run("press Main OpenMenu");
        Run("press Menu NewGame");
        World.Wait(2);
        Assert.NotEqual(deck, GameCtrl.CardsDeck);
    }
}
