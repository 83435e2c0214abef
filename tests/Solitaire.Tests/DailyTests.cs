/*
 * Checks the daily challenge calendar and each day's three challenges through launcher commands.
 * Medal counts are seeded in PlayerPrefs under DailyChallengeCtrl.MedalKey for a date. A won
 * challenge is marked under that key plus "_1", "_2" or "_3". The calendar labels each day as
 * "day:medals". Dates come from Today, so which days exist and can be chosen depends on when the
 * suite runs.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyTests : GameTest
{
    static DailyChallengeCtrl Calendar => (DailyChallengeCtrl)SceneManager.instance.Scenes[(int)SceneManager.SceneName.DailyChallenge];
    static SelectChallengeCtrl Select => (SelectChallengeCtrl)SceneManager.instance.Scenes[(int)SceneManager.SceneName.SelectChallenge];
    static readonly DateTime Today = DateTime.Today;

    void OpenCalendar()
    {
        Start();
        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
    }

    [Fact]
    public void CalendarShowsTheMonthWithMedalsAndRefusesTheFuture()
    {
        // Day 1 of this month holds 2 medals, so its label reads "1:2".
        PlayerPrefs.SetInt(DailyChallengeCtrl.MedalKey(Today.Year, Today.Month, 1), 2);
        PlayerPrefs.SetInt("MedalTotalCount", 4);
        OpenCalendar();
        Assert.Equal(Today.ToString("yyyy-MM"), Calendar.MonthText.text);
        Assert.Equal("1:2", Calendar.DayText[0].text);
        Assert.Equal("4", Calendar.TotalText.text);
        // The current month is the last one the calendar reaches.
        Assert.Equal("blocked\n", Run("press DailyChallenge NextMonth"));
        Assert.Equal(Today.ToString("yyyy-MM"), Calendar.MonthText.text);
        // A later day exists except on the month's last day, and choosing it opens nothing.
        if (Today.Day < DateTime.DaysInMonth(Today.Year, Today.Month))
        {
            Run("press DailyChallenge Choose " + (Today.Day + 1));
            Assert.False(Open(SceneManager.SceneName.SelectChallenge));
        }
        Run("press DailyChallenge LastMonth");
        Assert.Equal(Today.AddMonths(-1).ToString("yyyy-MM"), Calendar.MonthText.text);
        Run("press DailyChallenge NextMonth");
        Assert.Equal(Today.ToString("yyyy-MM"), Calendar.MonthText.text);
    }

    [Fact]
    public void AChosenDayShowsItsThreeChallengesAndAWonOneIsNotDealtAgain()
    {
        PlayerPrefs.SetInt(DailyChallengeCtrl.MedalKey(Today.Year, Today.Month, 1) + "_2", 1);
        OpenCalendar();
        Run("press DailyChallenge Choose 1");
        Assert.True(Open(SceneManager.SceneName.SelectChallenge));
        Assert.Equal(new[] { "挑战", "完成", "挑战" }, Array.ConvertAll(Select.BtnText, t => t.text));
        // Pressing an already won challenge leaves the selection open and starts no daily game.
        Run("press SelectChallenge Challenge 2");
        Assert.True(Open(SceneManager.SceneName.SelectChallenge));
        Assert.False(DailyChallengeCtrl.Bo_Daily);
    }

    [Fact]
    public void ChallengesDealTheDatesGroupWithTheirOwnRules()
    {
        OpenCalendar();
        Run("press DailyChallenge Choose 1");
        Run("press SelectChallenge Challenge 1");
        World.Wait(2);
        // All three challenges of a day share one group index. Challenges 1 and 2 deal from the
        // one-card groups, and challenge 3 deals from the three-card groups with Draw 3.
        int group = DailyChallengeCtrl.DealID;
        Assert.Equal(DataManager.CardsGroup1Array[group].deck, GameCtrl.CardsDeck);
        Assert.Equal("每日挑战", Game.TypeText.text);
        // Day and month are not zero-padded, for example 2024-3-1.
        Assert.Equal(string.Format("{0}-{1}-1", Today.Year, Today.Month), Game.DateText.text);

        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
        Run("press DailyChallenge Choose 1");
        Run("press SelectChallenge Challenge 2");
        World.Wait(2);
        Assert.Equal(DataManager.CardsGroup1Array[group].deck, GameCtrl.CardsDeck);
        // Challenge 2 plays without tips: the tip button is dimmed to half, and no tip count
        // appears even after ten seconds.
        Assert.Equal(0.5f, Game.TipBtnCG.alpha);
        Assert.False(SetCtrl.ShowTip);
        Run("wait 10");
        Assert.Equal("", Game.ShowTipNum.text);

        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
        Run("press DailyChallenge Choose 1");
        Run("press SelectChallenge Challenge 3");
        World.Wait(2);
        Assert.Equal(3, GameCtrl.Draw);
        Assert.Equal(DataManager.CardsGroup3Array[group].deck, GameCtrl.CardsDeck);
    }

    [Fact]
    public void AWinKeepsTheMedalAndTheThirdCompletesTheDay()
    {
        // Today already has 2 medals from challenges 1 and 2, and the red tip shows while one is
        // left.
        string key = DailyChallengeCtrl.MedalKey(Today.Year, Today.Month, Today.Day);
        PlayerPrefs.SetInt(key, 2);
        PlayerPrefs.SetInt(key + "_1", 1);
        PlayerPrefs.SetInt(key + "_2", 1);
        OpenCalendar();
        Assert.True(Game.RedTip.activeSelf);
        Run("press DailyChallenge Choose " + Today.Day);
        Run("press SelectChallenge Challenge 3");
        World.Wait(2);
        Play(DataManager.CardsGroup3Array[DailyChallengeCtrl.DealID].solution);
        Run("wait 12");
        Assert.True(Open(SceneManager.SceneName.Success));
        // Winning the third challenge raises today's count from 2 to 3 and MedalTotalCount from
        // unset to 1.
        Assert.Equal(3, PlayerPrefs.GetInt(key));
        Assert.Equal(1, DailyChallengeCtrl.MedalTotalCount);
        Run("press Success Close");
        Assert.True(Open(SceneManager.SceneName.DailyChallenge));
        Assert.Equal(Today.Day + ":3", Calendar.DayText[Today.Day - 1].text);
        Run("press DailyChallenge Close");
        Run("press Main OpenMenu");
        MenuCtrl menu = (MenuCtrl)SceneManager.instance.Scenes[(int)SceneManager.SceneName.Menu];
        Assert.False(menu.DailyTip.activeSelf);
        // The red tip also depends on the four battle cooldowns. With each end set to int.MaxValue
        // no battle is free, so the tip clears.
        PlayerPrefs.SetInt("Challenge1CDEnd", int.MaxValue);
        PlayerPrefs.SetInt("Challenge2CDEnd", int.MaxValue);
        PlayerPrefs.SetInt("Challenge3CDEnd", int.MaxValue);
        PlayerPrefs.SetInt("Challenge4CDEnd", int.MaxValue);
        Game.CheckTip();
        Assert.False(Game.RedTip.activeSelf);
    }

    [Fact]
    public void DatesThatJoinToTheSameDigitsKeepTheirOwnMedals()
    {
        // Joined without separators, both dates would read 2024111, so the keys must differ.
        Assert.NotEqual(DailyChallengeCtrl.MedalKey(2024, 1, 11), DailyChallengeCtrl.MedalKey(2024, 11, 1));
        PlayerPrefs.SetInt(DailyChallengeCtrl.MedalKey(Today.Year, 1, 11), 3);
        Start();
        // The calendar is set to November before opening, so the January 11 medal must not show on
        // November 1.
        DailyChallengeCtrl.CalendarYear = Today.Year;
        DailyChallengeCtrl.CalendarMonth = 11;
        Run("press Main OpenMenu");
        Run("press Menu DailyChallenge");
        Assert.Equal("1:0", Calendar.DayText[0].text);
    }
}
