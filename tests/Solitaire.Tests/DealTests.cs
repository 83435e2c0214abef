/*
 * Checks which deck each mode deals, and that stored solutions win their decks when replayed
 * through the game's own moves.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class DealTests : GameTest
{
    /// <summary>
    /// Reads GameCtrl's private CardsGroupID, the index of the dealt group.
    /// </summary>
    static int GroupID => (int)typeof(GameCtrl).GetField("CardsGroupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);

    [Fact]
    public void LiveGameDealsAGroupOfTheDrawCountAndIsRemembered()
    {
        PlayerPrefs.SetInt("ThreeCard", 3);
        Start();
        Run("press Main OpenMenu");
        Run("press Menu NewLiveGame");
        World.Wait(2);
        // Live games draw from groups 400 to 2999 of the 3000.
        Assert.InRange(GroupID, 400, 2999);
        Assert.Equal(DataManager.CardsGroup3Array[GroupID].deck, GameCtrl.CardsDeck);
        Assert.Equal(1, PlayerPrefs.GetInt("GameTypeID"));
        // After a restart, the remembered live game is dealt again with the same group.
        World.Reset();
        Start();
        Assert.Equal("活局牌局", Game.TypeText.text);
        Assert.Equal(DataManager.CardsGroup3Array[GroupID].deck, GameCtrl.CardsDeck);
    }

    [Fact]
    public void TheSameIndexAlwaysGivesTheSameDeck()
    {
        // A freshly built one-card array gives the same deck at index 7, so a deck depends only on
        // its index.
        Assert.Equal(DataManager.CardsGroup1Array[7].deck, new DataManager.CardsGroupArray(1)[7].deck);
        Assert.NotEqual(DataManager.CardsGroup1Array[7].deck, DataManager.CardsGroup3Array[7].deck);
        Assert.Equal(3000, DataManager.CardsGroup1Array.Length);
    }

    [Theory]
    [InlineData(1, 1234)]
    [InlineData(3, 2345)]
    public void AGroupsSolutionReplayedThroughMoveCardWinsIt(int draw, int index)
    {
        PlayerPrefs.SetInt("ThreeCard", draw);
        Start();
        DataManager.CardsGroup group = (draw == 1 ? DataManager.CardsGroup1Array : DataManager.CardsGroup3Array)[index];
        Deal(group.deck);
        Play(group.solution);
        Assert.Equal(52, OnFoundations);
    }

    [Fact]
    public void AnEasyDeckIsWonInFewMoves()
    {
        Start();
        string solution = DataManager.Solve(DataManager.EasyCardsGroup[2], 1, 20000);
        // Each move is three characters, so the solution runs 52 to 120 moves.
        Assert.InRange(solution.Length / 3, 52, 120);
        Deal(DataManager.EasyCardsGroup[2]);
        Play(solution);
        Assert.Equal(52, OnFoundations);
    }
}
