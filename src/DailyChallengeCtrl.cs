using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日挑战界面: a month of days, each with three challenges and their medals.
/// </summary>
public class DailyChallengeCtrl : SceneCtrl
{
    public static bool Bo_Daily;
    public static int Draw = 1;
    public static int ChallengeID = 1;
    // The challenge being played.
    public static int ChallengeYear, ChallengeMonth, ChallengeDay;
    // The month shown and the day chosen on it.
    public static int CalendarYear, CalendarMonth, ChooseDay;

    /// <summary>
    /// The key of a day's medal count, one for every date.
    /// </summary>
    public static string MedalKey(int _year, int _month, int _day)
    {
        return string.Format("Medal{0:0000}-{1:00}-{2:00}", _year, _month, _day);
    }

    static string ChallengeKey
    {
        get { return MedalKey(ChallengeYear, ChallengeMonth, ChallengeDay); }
    }

    // The group dealt for the challenge's date: the same date always gives the same deal.
    public static int DealID
    {
        get { return (int)((new DateTime(ChallengeYear, ChallengeMonth, ChallengeDay) - new DateTime(2000, 1, 1)).TotalDays % 400); }
    }

    // Read for the chosen day; won for the challenge's day.
    static bool HasMedal(int _id)
    {
        return PlayerPrefs.HasKey(MedalKey(CalendarYear, CalendarMonth, ChooseDay) + "_" + _id);
    }

    static void SetMedal(int _id, bool _won)
    {
        if (_won)
            PlayerPrefs.SetInt(ChallengeKey + "_" + _id, 1);
    }

    public static bool Medal1 { get { return HasMedal(1); } set { SetMedal(1, value); } }
    public static bool Medal2 { get { return HasMedal(2); } set { SetMedal(2, value); } }
    public static bool Medal3 { get { return HasMedal(3); } set { SetMedal(3, value); } }

    public static int MedalCount
    {
        get { return PlayerPrefs.GetInt(ChallengeKey, 0); }
        set { PlayerPrefs.SetInt(ChallengeKey, value); }
    }

    // Days with all three medals.
    public static int MedalTotalCount
    {
        get { return PlayerPrefs.GetInt("MedalTotalCount", 0); }
        set { PlayerPrefs.SetInt("MedalTotalCount", value); }
    }

    public Text MonthText;
    public Text TotalText;
    // Day 1 to 31 of the month shown: its medal count, empty past the month's end.
    public Text[] DayText;
    public GameObject BtnNextMonth;

    void OnEnable()
    {
        if (CalendarYear == 0)
        {
            CalendarYear = DateTime.Now.Year;
            CalendarMonth = DateTime.Now.Month;
        }
        Show();
    }

    void Show()
    {
        MonthText.text = string.Format("{0}-{1:00}", CalendarYear, CalendarMonth);
        TotalText.text = MedalTotalCount.ToString();
        int days = DateTime.DaysInMonth(CalendarYear, CalendarMonth);
        for (int i = 0; i < DayText.Length; i++)
            DayText[i].text = i < days ? string.Format("{0}:{1}", i + 1, PlayerPrefs.GetInt(MedalKey(CalendarYear, CalendarMonth, i + 1), 0)) : string.Empty;
        BtnNextMonth.SetActive(CalendarYear * 12 + CalendarMonth < DateTime.Now.Year * 12 + DateTime.Now.Month);
    }

    public void LastMonth()
    {
        ChangeMonth(-1);
    }

    public void NextMonth()
    {
        if (BtnNextMonth.activeSelf)
            ChangeMonth(1);
    }

    void ChangeMonth(int _step)
    {
        AudioManager.Play(6);
        int m = CalendarYear * 12 + CalendarMonth - 1 + _step;
        CalendarYear = m / 12;
        CalendarMonth = m % 12 + 1;
        Show();
    }

    public void Choose(int _day)
    {
        if (_day < 1 || _day > DateTime.DaysInMonth(CalendarYear, CalendarMonth) || new DateTime(CalendarYear, CalendarMonth, _day) > DateTime.Today)
            return;
        AudioManager.Play(6);
        ChooseDay = _day;
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectChallenge);
    }

    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.DailyChallenge);
    }
}
