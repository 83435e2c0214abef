/*
 * Base for the game tests. It gives each test its own prefs file, starts the game through
 * Launcher, and offers helpers to deal, play moves and inspect piles. Parallel runs are turned off
 * because the game's instance and the prefs path are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game through the program's own start, with its own PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string PrefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        // This is set before the game reads any pref, and the PlayerPrefs stub reloads whenever
        // this path changes.
        Environment.SetEnvironmentVariable("SOLITAIRE_PREFS", PrefsFile);
        File.WriteAllText(PrefsFile, "i FirstGame 0\n");
    }

    public void Dispose()
    {
        World.Reset();
        File.Delete(PrefsFile);
    }

    protected static void Start() => Launcher.Build();
    protected static string Run(string command) => Launcher.Run(command);
    protected static GameCtrl Game => GameCtrl.instance;
    /// <summary>
    /// Searches the base stacks, then the recovery stacks, then both refresh stacks; an unknown id
    /// throws.
    /// </summary>
    protected static Stack Pile(string id) => Game.BaseStack.Concat(Game.RecoveryStack).Concat(new[] { Game.RefreshStack, Game.RefreshStack2 }).First(s => s.StrID == id);
    protected static string Show(string id) => string.Join(" ", Pile(id).CardsList.Select(Launcher.Label));
    protected static int OnFoundations => Game.RecoveryStack.Sum(s => s.CardsList.Count);
    protected static bool Open(SceneManager.SceneName s) => SceneManager.SceneList.Contains(s);

    /// <summary>Deals a given deck through the game's replay.</summary>
    protected static void Deal(string deck)
    {
        GameCtrl.CardsDeck = deck;
        Game.DealCards(2);
        World.Wait(2.5f);
    }

    /// <summary>Plays moves through GameCtrl's own MoveCard, as its solution replay does.</summary>
    protected static void Play(string moves, int count = int.MaxValue)
    {
        MethodInfo move = typeof(GameCtrl).GetMethod("MoveCard", BindingFlags.Instance | BindingFlags.NonPublic);
        // Moves are three characters each, and a trailing partial move is ignored.
        for (int i = 0; i < moves.Length / 3 && i < count; i++)
        {
            move.Invoke(Game, new object[] { moves.Substring(i * 3, 3) });
            // A frame passes between moves, then half a second after the last one.
            World.Frame();
        }
        World.Wait(0.5f);
    }

    protected static string Solution => DataManager.Solve(GameCtrl.CardsDeck, GameCtrl.Draw, 20000);
}
