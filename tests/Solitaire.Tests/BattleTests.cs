/*
 * Drives championship battles through the launcher's text commands and checks the panels, scores,
 * cooldowns and finishing. Every test begins with OpenChampionship or StartBattle. StartBattle
 * waits nine seconds of game time, so the intro has passed and the deal is in play. Saved state is
 * seeded before the game starts, either by appending "type key value" lines to the test's prefs
 * file or through PlayerPrefs. The player's moves come from the solver's Solution and are played
 * through GameTest.Play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    static SceneCtrl Panel(SceneManager.SceneName s) => SceneManager.instance.Scenes[(int)s];

    void OpenChampionship()
    {
        Start();
        Run("press Main OpenMenu");
        Run("press Menu EnterChampionship");
    }

    void StartBattle(int id)
    {
        OpenChampionship();
        Run("press Championship Battle " + id);
        World.Wait(9);
    }

    [Fact]
    public void ChampionshipShowsTheBattlesAndThePlayer()
    {
        // These lines follow the constructor's FirstGame line and are read when the game starts. A
        // stored HeadID of 4 shows sprite Head/5.png, so sprite numbers run one above the id.
        File.AppendAllText(PrefsFile, "s Name Ann\ni BattleScore 40\ni Gold 120\ni PropNum 3\ni HeadID 4\n");
        // Battle 3's cooldown ends 85 seconds from now, which shows as 01:25 or 01:24. Asserting
        // only "01:2" tolerates the second that may pass.
        PlayerPrefs.SetInt("Challenge3CDEnd", (int)System.DateTimeOffset.Now.ToUnixTimeSeconds() + 85);
        OpenChampionship();
        string screen = Run("show");
        Assert.Contains("Name=Ann  BattleScore=40  Gold=120  PropNum=3  Challenge1CD=挑战  Challenge2CD=挑战  Challenge3CD=01:2", screen);
        Assert.Contains("Challenge4CD=挑战", screen);
        Assert.Equal("Head/5.png", GameObject.Find("Head").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Three seconds later the countdown reads about 01:22, which still starts with "01:2".
        Run("wait 3");
        Assert.Contains("Challenge3CD=01:2", Run("show"));
    }

    /// <summary>
    /// Battle 1 deals one card at a time between two players, and battle 4 deals three at a time
    /// among four. The third opponent's name appears only in the four-player battle.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 2)]
    [InlineData(4, 3, 4)]
    public void ABattleIntroducesThePlayersThenDealsWithTheBattleLayout(int id, int draw, int players)
    {
        OpenChampionship();
        Run("press Championship Battle " + id);
        string intro = Run("show");
        Assert.Contains("Battle: Name=玩家  Op1Name=" + ChampionshipCtrl.Op1Name, intro);
        Assert.Equal(players == 4, intro.Contains("Op3Name="));
        World.Wait(9);
        Assert.Empty(SceneManager.SceneList);
        Assert.True(ChampionshipCtrl.Bo_Battle);
        Assert.Equal(draw, GameCtrl.Draw);
        Assert.Equal(150, Game.MoveTran[0].localPosition.y, 3);
        Assert.False(SetCtrl.ShowTip);
        string moves = Solution;
        int i = 0;
        // Solution spends three characters per move. Moves are played one at a time until the
        // first card reaches a foundation, and that card scores 10.
        while (OnFoundations == 0)
            Play(moves.Substring(i++ * 3, 3));
        Assert.Equal(10, ChampionshipCtrl.Score);
        Assert.Contains("Score=10", Run("show"));
    }

    [Fact]
    public void OpponentsScoreAndFinishAndTheFirstFinishStartsTheCountdown()
    {
        StartBattle(1);
        while (BattleData.FinishCount == 0)
            World.Wait(1);
        Assert.True(ChampionshipCtrl.Op1Score > 0);
        Assert.True(Game.FinishTimeObj.activeSelf);
        Assert.Contains("FinishTimeText=01:1", Run("show"));
        Assert.Equal("blocked\n", Run("press Main Finish"));   // the button shows after a take-back
        // Battle 1 draws one card at a time, so 24 calls deal out the 24-card stock. The 25th call
        // turns the waste back, and that take-back brings up Finish.
        for (int i = 0; i < 25; i++) Game.RefreshStack.RefreshCards();
        Run("press Main Finish");
        Assert.True(Open(SceneManager.SceneName.BattleFinish));
    }

    [Fact]
    public void FinishShowsAfterTheFirstTakeBackAndAsksBeforeEnding()
    {
        StartBattle(2);
        for (int i = 0; i < 24; i++) Game.RefreshStack.RefreshCards();
        World.Wait(1);
        Assert.False(Game.BtnFinish.activeSelf);
        Run("press B RefreshCards");
        Assert.Contains("buttons: finish", Run("show"));
        Run("press Main Finish");
        Assert.True(Open(SceneManager.SceneName.FinishTip));
        // Close keeps the game running. Sure ends it and counts the player as finished, and after
        // that the stock no longer responds.
        Run("press FinishTip Close");
        Assert.True(GameCtrl.bo_start);
        Run("press Main Finish");
        Run("press FinishTip Sure");
        Assert.False(GameCtrl.bo_start);
        Assert.Equal(1, BattleData.FinishCount);
        Assert.Equal("blocked\n", Run("press B RefreshCards"));
    }

    [Fact]
    public void ClearingAllCardsFinishesThePlayersGame()
    {
        StartBattle(3);
        // All 52 cards reach the foundations at 10 points each, giving 520, and clearing the deck
        // finishes the player's game.
        Play(Solution);
        Assert.Equal(52, OnFoundations);
        Assert.Equal(1, BattleData.FinishCount);
        Assert.False(GameCtrl.bo_start);
        Assert.Equal(520, ChampionshipCtrl.Score);

        // Calling FinishReadFinishTime directly skips the countdown to the result panel.
        Game.FinishReadFinishTime();
        World.Wait(1);
        Run("press BattleFinish Sure");
        Run("press Championship Battle 3");
        World.Wait(9);
        Assert.Equal(0, ChampionshipCtrl.Score);   // the won deal's foundations are gathered, not scored
    }

    [Fact]
    public void AnOpponentWithTheWholeDeckHomeFinishes()
    {
        StartBattle(1);
        // The opponent is one card short of 520 (52 cards × 10). The next card home completes its
        // deck, which counts as a finish.
        ChampionshipCtrl.Op1Score = 510;
        World.Wait(20);
        Assert.Equal(520, ChampionshipCtrl.Op1Score);
        Assert.Equal(1, BattleData.FinishCount);
    }

    [Fact]
    public void AWinScoresByBattleAndALossCoolsTheBattleDown()
    {
        // This seeds a streak of two wins. Winning battle 2 raises the streak to 3 and takes
        // BattleScore from 0 to 30.
        File.AppendAllText(PrefsFile, "i WinCount 2\n");
        StartBattle(2);
        ChampionshipCtrl.Score = 50;
        ChampionshipCtrl.Op2Score = 50;     // a tie is a win
        Game.FinishReadFinishTime();
        World.Wait(1);
        Assert.Equal(30, ChampionshipCtrl.BattleScore);
        Assert.Equal(3, ChampionshipCtrl.WinCount);
        Assert.Contains("ShowText=获胜", Run("show"));
        Run("press BattleFinish Sure");
        Assert.True(Open(SceneManager.SceneName.Championship));
        Assert.True(ChampionshipCtrl.instance.MedalEffect.isPlaying);
        Run("press Championship Close");
        World.Wait(2);
        Assert.False(ChampionshipCtrl.Bo_Battle);
        Assert.Equal(337, Game.MoveTran[0].localPosition.y, 3);
        // Leaving restores the normal layout: the move target goes from y 150 back to 337, and the
        // stock again holds 24 cards.
        Assert.Equal(24, Pile("B").CardsList.Count);

        // The player's score stays 0 in both battles. Battle 1 against an opponent on 0 is a tie,
        // so it is a win worth 10; battle 3 against 10 is a loss.
        foreach (int battle in new[] { 1, 3 })
        {
            Run("press Main OpenMenu");
            Run("press Menu EnterChampionship");
            Run("press Championship Battle " + battle);
            World.Wait(9);
            ChampionshipCtrl.Op1Score = battle == 1 ? 0 : 10;
            Game.FinishReadFinishTime();
            World.Wait(1);
            Assert.Equal(battle == 1, Run("show").Contains("AddScoreText=+10"));   // a loss shows no reward
            Run("press BattleFinish Sure");
            Run("press Championship Close");
            World.Wait(2);
        }
        Assert.Equal(40, ChampionshipCtrl.BattleScore);     // +10 in a two-player battle
        // The loss in battle 3 resets the streak to 0. The won battle 1 has no cooldown, while
        // battle 3 cools for 1800 seconds, less the seconds the test takes.
        Assert.Equal(0, ChampionshipCtrl.WinCount);
        Assert.Equal(0, ChampionshipCtrl.Challenge1CD);
        Assert.InRange(ChampionshipCtrl.Challenge3CD, 1795, 1800);
    }

    [Fact]
    public void LeavingABattleCoolsItDownAndResetsTheStreak()
    {
        File.AppendAllText(PrefsFile, "i WinCount 2\n");
        StartBattle(3);
        // The first Home asks through ChooseTip, and Close keeps playing. The second Home goes on
        // to QuitBattle, which resets the streak and cools battle 3 as a loss does.
        Run("press Main Home");
        Run("press ChooseTip Close");
        Assert.True(GameCtrl.bo_start);
        Run("press Main Home");
        Run("press Main QuitBattle");
        Assert.True(Open(SceneManager.SceneName.Championship));
        Assert.False(Open(SceneManager.SceneName.ChooseTip));
        Assert.Equal(0, ChampionshipCtrl.WinCount);
        Assert.InRange(ChampionshipCtrl.Challenge3CD, 1795, 1800);
        int cd = ChampionshipCtrl.Challenge3CD;
        Assert.Contains(string.Format("Challenge3CD={0:00}:{1:00}", cd / 60, cd % 60), Run("show"));
        Run("press Championship Close");
        Assert.Equal("blocked\n", Run("press Main Home"));   // Home is only the battle's way out
    }

    [Fact]
    public void ACooldownIsClearedByAnAdOrGoldAndOutlivesARestart()
    {
        File.AppendAllText(PrefsFile, "i Gold 150\n");
        // Cooldowns are stored as end times in Unix seconds, so both battles are still cooling
        // after World.Reset.
        PlayerPrefs.SetInt("Challenge1CDEnd", (int)System.DateTimeOffset.Now.ToUnixTimeSeconds() + 1800);
        PlayerPrefs.SetInt("Challenge2CDEnd", (int)System.DateTimeOffset.Now.ToUnixTimeSeconds() + 1800);
        OpenChampionship();
        World.Reset();
        OpenChampionship();
        Run("press Championship Battle 1");
        Assert.True(Open(SceneManager.SceneName.BattleCDTip));
        Assert.Contains("ShowChanceText=x3", Run("show"));
        Run("press BattleCDTip Adv");
        Assert.False(Open(SceneManager.SceneName.BattleCDTip));
        Assert.Equal(0, ChampionshipCtrl.Challenge1CD);
        Assert.Equal(2, BattleCDTip.AdvChance);

        Run("press Championship Battle 2");
        Run("press BattleCDTip Gold");
        Assert.Equal(0, ChampionshipCtrl.Challenge2CD);
        // The gold clear costs 100 of the seeded 150. With the 50 left, the next gold clear opens
        // the gold prompt instead.
        Assert.Equal(50, ChampionshipCtrl.Gold);
        ChampionshipCtrl.BattleID = 2;
        ChampionshipCtrl.SetCD(1800);
        Run("press Championship Battle 2");
        Run("press BattleCDTip Gold");
        Assert.True(Open(SceneManager.SceneName.GoldTip));
        Run("press GoldTip Close");

        // This one-second cooldown is measured against the real clock, hence the real sleep before
        // the game-time wait.
        ChampionshipCtrl.SetCD(1);
        System.Threading.Thread.Sleep(1100);
        Run("wait 1");
        Assert.False(Open(SceneManager.SceneName.BattleCDTip));
    }

    [Fact]
    public void AHeadIsChosenOnlyOnComplete()
    {
        OpenChampionship();
        Run("press Championship OpenSelectHead");
        SelectHeadCtrl select = (SelectHeadCtrl)Panel(SceneManager.SceneName.SelectHead);
        Run("press Head6 Select");
        Assert.Equal(SelectHeadCtrl.HeadArray[5].position, select.choose.position);
        Run("press SelectHead Close");
        // Closing discards the selection. Only Complete stores it, as id 5, which shows as sprite
        // Head/6.png.
        Assert.Equal(0, ChampionshipCtrl.HeadID);
        Run("press Championship OpenSelectHead");
        Run("press Head6 Select");
        Run("press SelectHead Complete");
        Assert.Equal(5, ChampionshipCtrl.HeadID);
        Assert.Equal("Head/6.png", GameObject.Find("Head").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void RankButtonsTellTheyAreNotOpen()
    {
        OpenChampionship();
        Run("press Championship OpenRank");
        foreach (string rank in new[] { "OpenDailyRank", "OpenOneCardRank", "OpenThreeCardsRank" })
        {
            Run("press SelectRank " + rank);
            Assert.Contains("Tip: ShowTip=该功能暂未开放", Run("show"));
            Run("press Tip Sure");
        }
    }

    [Fact]
    public void FourPlayersFinishOnlyWhenAllFourHave()
    {
        StartBattle(4);
        // Player 1 finishing twice counts once, so four calls give a count of 3. The result panel
        // then waits for player 3.
        BattleData.Finish(1);
        BattleData.Finish(1);
        BattleData.Finish(2);
        BattleData.Finish(0);
        Assert.Equal(3, BattleData.FinishCount);
        Assert.False(Open(SceneManager.SceneName.BattleFinish));
        BattleData.Finish(3);
        Assert.True(Open(SceneManager.SceneName.BattleFinish));
    }
}
