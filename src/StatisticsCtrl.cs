/*
 * Keeps win, game, best-time, fewest-step and best-score statistics in PlayerPrefs under keys
 * suffixed with a mode index, and shows one mode at a time. ReFresh records a finished game twice,
 * once under index 0 and once under GameCtrl.Draw, and skips championship battles. The read-only
 * properties all read the key for the static ShowID, so Check sets ShowID before filling the six
 * ShowText entries. The toggles select index 0, 1 or 3, and ReSet clears those three.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数据统计界面
/// </summary>
public class StatisticsCtrl : SceneCtrl
{
    //0:总览 1：One-card 2：Vegas 3：Three-Cards
    public static int ShowID=0;
    public Text[] ShowText;
    //总胜场
    public static int TotalWinCount
    {
        get
        {
            return PlayerPrefs.GetInt("TotalWinCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalWinCount", value);
            // Each band of five wins marks one card back owned, once: 5 to 9 wins give OwnBack2
            // and 10 to 14 give OwnBack3. Under 5 wins nothing is granted.
            if(value/5>0 && !PlayerPrefs.HasKey("OwnBack" + (value/5+1)))
            {
                PlayerPrefs.SetInt("OwnBack" + (value / 5 + 1), 0);
                TJGA.Event("back_style"+(value/5+1));
            }
        }
    }
    //胜场
    public static int WinGames
    {
        get
        {
            return PlayerPrefs.GetInt("WinGames" + ShowID, 0);
        }
    }
    //胜率
    public static int WinPercent
    {
        get
        {           
            if(TotalGames==0)
            {
                return 0;
            }
            // Integer percentage, truncated down: 2 wins of 3 games gives 200/3 = 66.
            return WinGames*100/TotalGames;
        }
    }
    //总游戏数
    public static int TotalGames
    {
        get
        {        
            return PlayerPrefs.GetInt("TotalGames" + ShowID, 0);
        }
    }
    //最小时间大于0
    public static int MinTime
    {
        get
        {          
            // 1000000 is the not-yet-set value. Check shows it as "--", and ReFresh's less-than
            // test lets any real time replace it.
            return PlayerPrefs.GetInt("MinTime" + ShowID, 1000000);
        }
    }
    //移动次数大于0
    public static int MinStep
    {
        get
        {
            return PlayerPrefs.GetInt("MinStep" + ShowID, 1000000);
        }
    }
    //最高分数大于0
    public static int MaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("MaxScore" + ShowID, 0);
        }
    }
   
    private void OnEnable()
    {
        Check(ShowID);
    }
    //刷新数据
    public static void ReFresh(bool _success,int _time,int _step,int _score)
    {
        if (ChampionshipCtrl.Bo_Battle)
        {
            return;
        }

        // A loss increments the game counters. The success branch below increments only the win
        // counters and records, not TotalGames.
        if (!_success)
        {
            PlayerPrefs.SetInt("TotalGames0", PlayerPrefs.GetInt("TotalGames0", 0) + 1);
            PlayerPrefs.SetInt("TotalGames" + GameCtrl.Draw, PlayerPrefs.GetInt("TotalGames" + GameCtrl.Draw, 0) + 1);
        }
        else
        {
            TotalWinCount++;
                PlayerPrefs.SetInt("WinGames0", PlayerPrefs.GetInt("WinGames0", 0) + 1);
                PlayerPrefs.SetInt("WinGames" + GameCtrl.Draw, PlayerPrefs.GetInt("WinGames" + GameCtrl.Draw, 0) + 1);            

            // Best values are kept separately for the overall index 0 and for the current
            // GameCtrl.Draw index, so one record can update without the other.
            if (_time < PlayerPrefs.GetInt("MinTime0", 1000000))
            {
                PlayerPrefs.SetInt("MinTime0", _time);
            }
            if (_time < PlayerPrefs.GetInt("MinTime" + GameCtrl.Draw, 1000000))
            {
                PlayerPrefs.SetInt("MinTime" + GameCtrl.Draw, _time);
            }
            if (_step < PlayerPrefs.GetInt("MinStep0", 1000000))
            {
                PlayerPrefs.SetInt("MinStep0", _step);
            }
            if (_step < PlayerPrefs.GetInt("MinStep" + GameCtrl.Draw, 1000000))
            {
                PlayerPrefs.SetInt("MinStep" + GameCtrl.Draw, _step);
            }

            if (_score > PlayerPrefs.GetInt("MaxScore0", 0))
            {
                PlayerPrefs.SetInt("MaxScore0", _score);
            }
            if (_score > PlayerPrefs.GetInt("MaxScore" + GameCtrl.Draw, 0))
            {
                PlayerPrefs.SetInt("MaxScore" + GameCtrl.Draw, _score);
            }
        }
    }
    //选择ID赋值
    private void Check(int id)
    {
        ShowID = id;
        ShowText[0].text = WinGames.ToString();
        ShowText[1].text = WinPercent.ToString() + "%";
        ShowText[2].text = TotalGames.ToString();
        if (MinTime == 1000000)
        {
            ShowText[3].text = "--";
        }
        else
        {
            // Seconds are shown as mm:ss, e.g. 125 becomes 02:05.
            ShowText[3].text = (MinTime / 60).ToString("00") + ":" + (MinTime % 60).ToString("00");
        }

        if (MinStep == 1000000)
        {
            ShowText[4].text = "--";
        }
        else
        {
            ShowText[4].text = MinStep.ToString();
        }
        ShowText[5].text = MaxScore.ToString();
    }
    //清零
    private void ClearData(int id)
    {
        // Deleting the keys returns each getter to its default, so MinTime and MinStep read as
        // 1000000 again and display "--".
        PlayerPrefs.DeleteKey("TotalGames" + id);
        PlayerPrefs.DeleteKey("WinGames" + id);
        PlayerPrefs.DeleteKey("MinTime" + id);
        PlayerPrefs.DeleteKey("MinStep" + id);
        PlayerPrefs.DeleteKey("MaxScore" + id);
    }

    public void Close()
    {
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Statistics);
    }
    //选择显示总览
    public void Total(bool ison)
    {
        if (ison)
        {
            TJGA.Event("Overview");
            Check(0);
        }     
    }
    public void OneCard(bool ison)
    {
        if (ison)
        {
            TJGA.Event("one_cards");
            Check(1);
        }
    }
    public void ThreeCard(bool ison)
    {
        if (ison)
        {
            TJGA.Event("three_cards");
            Check(3);
        }
    }
    //重置数据
    public void ReSet()
    {
        TJGA.Event("Reset");
        ClearData(0);
        ClearData(1);
        ClearData(3);
        ReFresh(false, 0, 0,0);
        Check(ShowID);
    }
}
