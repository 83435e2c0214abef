/*
 * Covers startup, quitting, and how Run answers bad or ill-timed input. Start reads PrefsFile, so
 * deleting the file gives a first start, and appending i lines seeds a returning player. One test
 * instead feeds a whole script to Launcher.Main through redirected console streams.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartOpensExplainAndDealsTheFixedDeck()
    {
        File.Delete(PrefsFile);
        Start();
        string screen = Run("show");
        Assert.Contains("panels: Explain", screen);
        // Column 0 gets one card and column 6 gets six hidden cards under its top, 28 in all,
        // which leaves 24 in the stock.
        Assert.Contains("0: KH\n", screen);
        Assert.Contains("6: ## ## ## ## ## ## 2H\n", screen);
        Assert.Equal(24, Pile("B").CardsList.Count);
        Assert.Equal("ok\n", Run("press Explain Close"));
        Assert.Contains("panels: none", Run("show"));
    }

    [Fact]
    public void LaterStartDealsTheSavedGameType()
    {
        File.AppendAllText(PrefsFile, "i GameTypeID 1\ni EasyGroupID 4\n");
        Start();
        Assert.Empty(SceneManager.SceneList);
        Assert.Equal("活局牌局", Game.TypeText.text);
        // CardsGroupID is private, so reflection reads it to find which live deck was dealt.
        int id = (int)typeof(GameCtrl).GetField("CardsGroupID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Game);
        Assert.Equal(DataManager.CardsGroup1Array[id].deck, GameCtrl.CardsDeck);
    }

    [Fact]
    public void QuitAsksAndEndsTheProgramOnYes()
    {
        Start();
        Run("press Main OpenSet");
        Run("press Set QuitGame");
        Assert.True(Open(SceneManager.SceneName.Quit));
        Run("press Quit No");
        Assert.False(Open(SceneManager.SceneName.Quit));
        Assert.False(World.QuitRequested);
        Run("press Set QuitGame");
        Run("press Quit Yes");
        Assert.True(World.QuitRequested);
    }

    [Fact]
    public void QuittingEndsTheProgramThroughTheSdksShutdown()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out, log = Console.Error;
        StringWriter screen = new StringWriter(), sdk = new StringWriter();
        // The final show is never answered: the output must end at the ok for Quit Yes, so Main
        // stops reading once a quit is requested.
        Console.SetIn(new StringReader("press Main OpenSet\npress Set QuitGame\npress Quit Yes\nshow\n"));
        Console.SetOut(screen);
        Console.SetError(sdk);
        try { typeof(Launcher).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
        finally { Console.SetIn(input); Console.SetOut(output); Console.SetError(log); }
        Assert.EndsWith("> press Quit Yes\nok\n", screen.ToString());
        Assert.Contains("终结游戏", sdk.ToString());
    }

    [Fact]
    public void AMistakeIsAnsweredAndChangesNothing()
    {
        Start();
        // Dropping a card on its own column comes back returned and counts no step.
        Assert.Equal("returned\n", Run("drag 6 6 6"));
        Assert.Equal(0, GameCtrl.Step);
        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
        // A number beyond int range and an unparsable payment call each come back as an error
        // line, and DailyChallenge stays the only open panel.
        Assert.StartsWith("error: ", Run("press DailyChallenge Choose 99999999999"));
        Assert.StartsWith("error: ", Run("press TJSDK PayAndroid 1 a b c"));
        Assert.Equal(new[] { SceneManager.SceneName.DailyChallenge }, SceneManager.SceneList);
    }

    [Fact]
    public void InputTheEngineWouldNotDeliverIsRefused()
    {
        Start();
        // Blocked inputs include a press on a panel that isn't open, a drag while bo_Dealing is
        // set, a draw during a deal, and any click after ForbidClick(true).
        Assert.Equal("blocked\n", Run("press Menu NewGame"));
        Run("press Main OpenMenu");
        Run("press Menu NewGame");
        Assert.True(GameCtrl.bo_Dealing);
        Assert.Equal("blocked\n", Run("drag 6 0 0"));
        World.Wait(2);
        Run("press Main OpenMenu");
        Run("press Menu NewGame");
        Assert.Equal("blocked\n", Run("press B RefreshCards"));
        World.Wait(2);
        SceneManager.instance.ForbidClick(true);
        Assert.Equal("blocked\n", Run("press B RefreshCards"));
        Assert.Equal(0, GameCtrl.Step);
    }
}
