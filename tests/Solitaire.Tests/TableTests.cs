/*
 * Plays the card table through Run commands, such as drag from-pile card-index to-pile and press B
 * RefreshCards. It checks dealing, drawing, legal moves, scoring, undo, hints, the wand,
 * auto-complete and winning. Piles are named by one character: 0 to 6 are the tableau columns, 7
 * to A the foundations, B the stock and C the waste. Decks are strings of two-character cards, a
 * rank from 123456789TJQK followed by a suit number. Deal lays a deck out, and PlayerPrefs set
 * before it, such as ThreeCard or VegasMode, apply to that deal.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TableTests : GameTest
{
    // The first start's fixed deck: tableau KH | KC AS | 3D 8C AH | 2D JC QD AD | ...; stock top 3C.
    const string FirstDeck = "K2K334243231511183J343416212Q461J48414T4K49363K182J2912272Q3T1137494T37364Q19223Q2522142J1T2715453448133";

    /// <summary>
    /// Joins every pile's Show output with | in order from 0 to C, so comparing two snapshots
    /// compares every card and whether it is hidden.
    /// </summary>
    static string Table => string.Join("|", "0123456789ABC".Select(c => Show(c.ToString())));

    // Every column's top is a heart and the waste ends on a red king: no move anywhere once the
    // stock is drawn.
    static string NoMoveDeck()
    {
        string[] tops = { "K2", "Q2", "J2", "T2", "92", "82", "72" };
        int[] at = { 0, 7, 13, 18, 22, 25, 27 };
        // All 52 codes in rank-then-suit order, minus the seven tops and K4, leave 44 cards for
        // the other slots.
        var rest = Enumerable.Range(0, 52).Select(c => "123456789TJQK"[c % 13].ToString() + (c / 13 + 1)).Except(tops).Except(new[] { "K4" }).ToList();
        string[] deck = new string[52];
        for (int i = 0; i < 7; i++) deck[at[i]] = tops[i];
        deck[28] = "K4";
        // Each top goes to its index in at and K4 goes to slot 28; the empty slots fill in order
        // from the front of rest.
        for (int i = 0; i < 52; i++) if (deck[i] == null) { deck[i] = rest[0]; rest.RemoveAt(0); }
        return string.Concat(deck);
    }

    [Fact]
    public void NewGameDealsTheEasyDecksFirstThenRandomOnes()
    {
        Start();
        // Easy decks are dealt in order from index 0; after the second deal EasyGroupID is 2, one
        // past the deck just dealt.
        Assert.Equal(DataManager.EasyCardsGroup[0], GameCtrl.CardsDeck);
        Run("press Main OpenMenu");
        Run("press Menu NewGame");
        World.Wait(2);
        Assert.Equal(DataManager.EasyCardsGroup[1], GameCtrl.CardsDeck);
        Assert.Equal(2, GameCtrl.EasyGroupID);
        // Once EasyGroupID reaches the last index, the next deal is random: 104 characters, two
        // per card. Its first pair is column 0's card, so Point 13 with Suit 2 reads K2.
        GameCtrl.EasyGroupID = DataManager.EasyCardsGroup.Length - 1;
        Run("press Main OpenMenu");
        Run("press Menu NewGame");
        World.Wait(2);
        Assert.DoesNotContain(GameCtrl.CardsDeck, DataManager.EasyCardsGroup);
        Assert.Equal(104, GameCtrl.CardsDeck.Length);
        Assert.Equal(GameCtrl.CardsDeck.Substring(0, 2), "123456789TJQK"[Pile("0").GetLastCard().Point - 1].ToString() + (int)Pile("0").GetLastCard().Suit);
        Assert.Equal(24, Pile("B").CardsList.Count);
    }

    [Fact]
    public void ReplayDealsTheSameCardsInTheSamePlaces()
    {
        Start();
        string before = Table;
        // Drawing once first shows that Restart also restores the stock and waste.
        Run("press B RefreshCards");
        Run("press Main OpenMenu");
        Run("press Menu Restart");
        World.Wait(2);
        Assert.Equal(before, Table);
    }

    [Fact]
    public void DrawMovesOneOrThreeAndTheEmptyStockTakesTheWasteBack()
    {
        Start();
        Run("press B RefreshCards");
        Assert.Equal(23, Pile("B").CardsList.Count);
        Assert.Single(Pile("C").CardsList);
        Assert.Equal(Cards.SideType.obverse, Pile("C").GetLastCard().Side);

        PlayerPrefs.SetInt("ThreeCard", 3);
        Deal(FirstDeck);
        Run("press B RefreshCards");
        Assert.Equal("3C 8S 4D", Show("C"));
        // In draw three the waste fans its cards 40 units apart, with the newest at x 0.
        Assert.Equal(new[] { -80f, -40f, 0f }, Pile("C").CardsList.Select(c => (float)System.Math.Round(c.transform.localPosition.x)));
        // One plus seven draws of three empty the 24-card stock, and the next press turns the
        // whole waste back.
        for (int i = 0; i < 7; i++) Run("press B RefreshCards");
        Assert.Empty(Pile("B").CardsList);
        Run("press B RefreshCards");
        Assert.Equal(24, Pile("B").CardsList.Count);
        Assert.Empty(Pile("C").CardsList);
    }

    [Fact]
    public void VegasTakesTheWasteBackNeverInDrawOneAndTwiceInDrawThree()
    {
        PlayerPrefs.SetInt("VegasMode", 1);
        Start();
        // In draw one, 24 presses empty the stock; the 25th asks for the take-back, which Vegas
        // refuses.
        for (int i = 0; i < 25; i++) Game.RefreshStack.RefreshCards();
        World.Wait(1);
        Assert.Empty(Pile("B").CardsList);

        PlayerPrefs.SetInt("ThreeCard", 3);
        Deal(FirstDeck);
        // Each pass is 8 draws of three and one take-back. Passes 0 and 1 refill the stock to 24,
        // and pass 2 is refused and leaves it empty.
        for (int pass = 0; pass < 3; pass++)
        {
            for (int i = 0; i < 8; i++) Game.RefreshStack.RefreshCards();
            World.Wait(1);
            Game.RefreshStack.RefreshCards();
            World.Wait(1);
            Assert.Equal(pass < 2 ? 24 : 0, Pile("B").CardsList.Count);
        }
    }

    [Fact]
    public void DragLandsOnlyLegalMovesAndTurnsUpTheCardLeftFaceDown()
    {
        Deal0();
        // Index 1 of column 1 is AS, which goes to foundation 7 and turns KC up: one step and two
        // undo entries.
        Assert.Equal("moved\n", Run("drag 1 1 7"));
        Assert.Equal("AS", Show("7"));
        Assert.Equal("KC", Show("1"));
        Assert.Equal(1, GameCtrl.Step);
        Assert.Equal(new[] { "711", "1" }, GameCtrl.HandleList);

        // 6C on KH is illegal, so the card returns and the step count and undo list stay as they
        // were.
        Assert.Equal("returned\n", Run("drag 4 4 0"));
        Assert.Equal("## ## ## ## 6C", Show("4"));
        Assert.Equal("KH", Show("0"));
        Assert.Equal(1, GameCtrl.Step);
        Assert.Equal(2, GameCtrl.HandleList.Count);
    }

    // The first start's deal, with its rules panel closed.
    void Deal0()
    {
        // Without a prefs file, Start is a first start that deals the fixed deck behind the
        // Explain panel.
        File.Delete(PrefsFile);
        Start();
        Run("press Explain Close");
    }

    [Fact]
    public void ARunMovesWithItsCardsAndUndoRestoresTheExactTable()
    {
        Deal0();
        string before = Table;
        // These moves stack QD and JC onto KC in column 1, and the later 1 0 3 drag carries that
        // three-card run to column 3 as one unit.
        foreach (string move in new[] { "1 1 7", "3 3 9", "3 2 1", "3 1 1", "3 0 9" })
            Assert.Equal("moved\n", Run("drag " + move));
        Run("press B RefreshCards");
        Assert.Equal("moved\n", Run("drag 1 0 3"));
        Assert.Equal("KC QD JC", Show("3"));
        Assert.Empty(Pile("1").CardsList);
        Assert.Equal("313", GameCtrl.HandleList.Last());

        // Undoing every entry, newest first, must restore the starting table card for card, hidden
        // cards included.
        while (GameCtrl.HandleList.Count > 0)
            Run("press Main CancelHandle");
        Assert.Equal(before, Table);
    }

    [Fact]
    public void ScoreFollowsTheClassicRules()
    {
        Deal0();
        Run("drag 1 1 7");
        Assert.Equal(15, GameCtrl.Score);   // to a foundation, and a card turned up
        Run("drag 3 3 9");
        Run("drag 3 2 1");
        Run("drag 3 1 1");
        // AD going home with QD turned up adds 15, then turning JC and 2D adds 5 each, for 40.
        Assert.Equal(40, GameCtrl.Score);
        Run("drag 7 0 3");
        Assert.Equal(25, GameCtrl.Score);   // foundation to tableau
        // Seven single draws leave TH on the waste.
        for (int i = 0; i < 7; i++) Run("press B RefreshCards");
        Assert.Equal("TH", Launcher.Label(Pile("C").GetLastCard()));
        Assert.Equal("moved\n", Run("drag C 6 1"));
        Assert.Equal(30, GameCtrl.Score);   // waste to tableau
        Assert.Equal("30", Game.TextScore.text);
    }

    [Fact]
    public void VegasChargesTheDealAndPaysFiveAFoundationCard()
    {
        File.Delete(PrefsFile);
        PlayerPrefs.SetInt("VegasMode", 1);
        Start();
        Run("press Explain Close");
        // Each card sent home adds 5 to the -52 opening charge, while a drag from foundation 7
        // back to column 3 ends returned.
        Assert.Equal("$-52", Game.TextScore.text);
        Run("drag 1 1 7");
        Assert.Equal("$-47", Game.TextScore.text);
        Run("drag 7 0 3");
        Assert.Equal("returned\n", Run("drag 7 0 3"));
    }

    [Fact]
    public void HintShowsTheLegalMovesInTurnAndGameOverWhenNoneIsLeft()
    {
        Deal0();
        string first = Run("press Main ShowTip") + Run("show");
        // Each ShowTip press steps to the next of the three legal moves, shown as n/3 with a card
        // -> pile hint line.
        Assert.Contains("ShowTipNum=1/3", first);
        Assert.Contains("hint: AS -> 6", first);
        Assert.Contains("ShowTipNum=2/3", Run("press Main ShowTip") + Run("show"));

        Run("wait 7.5");
        Assert.Contains("ShowTipNum=3/3", Run("show"));   // the idle hint came by itself

        PlayerPrefs.SetInt("VegasMode", 1);
        // Vegas forbids the take-back, so after 24 draws no move is left and ShowTip opens
        // GameOverTip instead of giving a hint.
        Deal(NoMoveDeck());
        for (int i = 0; i < 24; i++) Game.RefreshStack.RefreshCards();
        World.Wait(1);
        Run("press Main ShowTip");
        Assert.True(Open(SceneManager.SceneName.GameOverTip));
        // ReStart redeals with 24 in the stock, and NewGame from GameOverTip opens the menu.
        Run("press GameOverTip ReStart");
        World.Wait(2);
        Assert.Equal(24, Pile("B").CardsList.Count);
        Assert.False(Open(SceneManager.SceneName.GameOverTip));
        for (int i = 0; i < 24; i++) Game.RefreshStack.RefreshCards();
        World.Wait(1);
        Run("press Main ShowTip");
        Run("press GameOverTip NewGame");
        Assert.True(Open(SceneManager.SceneName.Menu));
    }

    // Follows the hints, drawing or dragging as they say, until the game is won or GameOverTip
    // opens; returns the number of hints followed.
    static int FollowHints()
    {
        int followed = 0;
        // The cap of 300 ends the loop if the hints never finish the game.
        for (; OnFoundations < 52 && followed < 300; followed++)
        {
            Run("press Main ShowTip");
            if (Open(SceneManager.SceneName.GameOverTip))
                break;
            // A hint line reads card -> pile, or starts with stock when the next move is a draw.
            string[] hint = Run("show").Split('\n').First(l => l.StartsWith("hint: ")).Substring(6).Split(" -> ");
            if (hint[0] == "stock")
                Run("press B RefreshCards");
            else
            {
                // The source is the pile whose shown labels include the hinted card; the card's
                // position there becomes the drag's index.
                string from = "0123456789ABC".Select(c => c.ToString()).First(p => Show(p).Split(' ').Contains(hint[0]));
                Assert.Equal("moved\n", Run($"drag {from} {System.Array.IndexOf(Show(from).Split(' '), hint[0])} {hint[1]}"));
            }
        }
        return followed;
    }

    [Fact]
    public void FollowingTheHintsWinsTheFirstDeckAndTheWinHidesAutoComplete()
    {
        Deal0();
        FollowHints();   // marks from an earlier position used to end it in GameOverTip
        Assert.Equal(52, OnFoundations);
        Assert.False(Game.Btn_RecoveryCards.activeSelf);   // the last card went home by a drag
    }

    [Fact]
    public void HintsDrawThroughADeadStockThenSayGameOver()
    {
        // Tableau tops KH-7H over the aces and black 6-Q; nothing in the stock fits anywhere.
        Start();
        Deal("K2Q1Q3J1J3T1T3Q29193818371J273616311T212131492213182417251K1223242526223334353K32434445464748494T4J4Q4K4");
        // Exactly 24 hints, one per stock card, come before GameOverTip.
        Assert.Equal(24, FollowHints());
        Assert.True(Open(SceneManager.SceneName.GameOverTip));
    }

    [Fact]
    public void MagicWandSendsTheNeededCardHomeOrOpensTheShop()
    {
        File.Delete(PrefsFile);
        // With one wand, UseProp sends AS home and turns KC up; once none are left, it opens the
        // shop.
        PlayerPrefs.SetInt("PropNum", 1);
        Start();
        Run("press Explain Close");
        Run("press Main UseProp");
        Assert.Equal("AS", Show("7"));
        Assert.Equal("KC", Show("1"));
        Assert.Equal(0, ChampionshipCtrl.PropNum);
        Run("press Main UseProp");
        Assert.True(Open(SceneManager.SceneName.Shop));
        Assert.Equal(1, OnFoundations);
    }

    [Fact]
    public void AutoCompleteShowsOnceAllIsFaceUpAndSendsEveryCardHome()
    {
        Start();
        string moves = Solution;
        int played = 0;
        // Solution is fed three characters at a time until the auto-complete button shows, when
        // every tableau column's IfClear is true.
        while (!Game.Btn_RecoveryCards.activeSelf)
            Play(moves.Substring(played++ * 3, 3));
        Assert.True(Game.BaseStack.All(s => s.IfClear()));
        Assert.Contains("buttons: auto-complete", Run("show"));
        Run("press Main RecoveryAllCards");
        Run("wait 20");
        Assert.Equal(52, OnFoundations);
        Assert.True(Open(SceneManager.SceneName.Success));
    }

    [Fact]
    public void WinPlaysTheAnimationThenSuccessRecordsItAndDealsTheNext()
    {
        PlayerPrefs.SetInt("TimeMode", 1);
        Start();
        // The drag and the 20-second wait put the clock past 20 seconds before the win, which
        // bounds the time bonus.
        Run("drag 0 0 1");
        Run("wait 20");
        Play(Solution);
        Assert.Equal(52, OnFoundations);
        int points = GameCtrl.Score;
        Assert.Equal("blocked\n", Run("press B RefreshCards"));   // the tap skips the animation
        Assert.True(Open(SceneManager.SceneName.Success));
        SuccessCtrl success = (SuccessCtrl)SceneManager.instance.Scenes[(int)SceneManager.SceneName.Success];
        int seconds = (int)GameCtrl.GameTime;
        Assert.True(seconds >= 20);
        // Time mode adds 700000 / seconds on a win, so a 25-second game gains 28000.
        Assert.Equal(points + 700000 / seconds, GameCtrl.Score);
        Assert.Equal(GameCtrl.Score.ToString(), success.ShowText[2].text);
        Assert.Equal(GameCtrl.Score.ToString(), success.ShowText[4].text);
        Assert.Equal(10, ChampionshipCtrl.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("WinGames1"));
        // The win pays 10 gold, counts in WinGames1, and stores the final score in Record10.
        Assert.Equal(GameCtrl.Score, PlayerPrefs.GetInt("Record10"));

        Run("press Success Close");
        // Closing Success deals the next game, and stock draws work again.
        World.Wait(2);
        Assert.Equal(0, OnFoundations);
        Assert.Equal("ok\n", Run("press B RefreshCards"));
        Assert.Single(Pile("C").CardsList);
    }

    [Fact]
    public void CheckFitFollowsTheFoundationAndTableauRules()
    {
        Deal0();
        Cards ace = Pile("1").GetLastCard(), twoH = Pile("6").GetLastCard(), aceH = Pile("2").GetLastCard();
        // AS fits the empty foundation 7 and 2H does not; once AH is on 8, 2H fits there.
        Assert.True(ace.CheckFit(Pile("7")));
        Assert.False(twoH.CheckFit(Pile("7")));
        Run("drag 2 2 8");
        Assert.True(twoH.CheckFit(Pile("8")));
        Assert.False(Pile("3").GetLastCard().CheckFit(Pile("8")));   // AD on hearts
        Assert.False(Pile("4").GetLastCard().CheckFit(Pile("0")));   // 6C on KH
        Run("drag 3 3 9");
        Assert.True(Pile("3").GetLastCard().CheckFit(Pile("1")) == false);   // QD on AS
        Run("drag 1 1 7");
        Assert.True(Pile("3").GetLastCard().CheckFit(Pile("1")));    // QD on KC
        Assert.False(Pile("1").GetLastCard().CheckFit(Pile("5")));   // KC on JH

        // A bare Base-type stack stands for an empty column: a king fits it and a queen does not.
        Stack empty = new GameObject("Empty").AddComponent<Stack>();
        empty.Type = Stack.StackType.Base;
        Assert.True(Pile("0").GetLastCard().CheckFit(empty));
        Assert.False(Pile("3").GetLastCard().CheckFit(empty));
    }

    [Fact]
    public void DrawsAndTakeBacksAreUndoneNewestFirst()
    {
        PlayerPrefs.SetInt("ThreeCard", 3);
        Deal0();
        // Of nine draws of three, eight empty the stock and the ninth takes the waste back,
        // recorded as BC.
        for (int i = 0; i < 9; i++) Run("press B RefreshCards");
        Assert.Equal("BC", GameCtrl.HandleList.Last());
        // The first undo returns all 24 cards to the waste, and the second puts the last three
        // back on the stock; Step stays at 9.
        Run("press Main CancelHandle");
        Assert.Equal(24, Pile("C").CardsList.Count);
        Run("press Main CancelHandle");
        Assert.Equal(21, Pile("C").CardsList.Count);
        Assert.Equal("CB3", GameCtrl.HandleList.Last());
        Assert.Equal(9, GameCtrl.Step);
    }
}
