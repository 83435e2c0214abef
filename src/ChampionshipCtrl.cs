/*
 * The championship screen and the static battle state behind it. Opponent scores live in memory,
 * profile values in PlayerPrefs, and each battle's cooldown is a stored Unix end time. Most
 * setters raise EventCheckPlayerData with the matching PlayerData value for the bound screens.
 * Battle refuses a battle whose cooldown runs. Otherwise it draws three distinct opponent heads
 * and neighbouring names, resets BattleData, and opens the battle screen. Close leaves the screen
 * and, if a battle was on, deals a normal game.
 */
using System;
using UnityEngine;

/// <summary>
/// 锦标赛界面, and the battle data that the battle screens bind to through PlayerData.
/// </summary>
public class ChampionshipCtrl : SceneCtrl
{
    public static ChampionshipCtrl instance;

    public enum PlayerData
    {
        /// <summary>
        /// Challenge1CD to Challenge4CD must stay consecutive, because SetCD reaches a battle's
        /// entry by adding BattleID - 1 to Challenge1CD.
        /// </summary>
        Head, Name, Score, Op1Head, Op1Name, Op1Score, Op2Head, Op2Name, Op2Score, Op3Head, Op3Name, Op3Score,
        BattleScore, Challenge1CD, Challenge2CD, Challenge3CD, Challenge4CD, PropNum, Gold,
    }

    public static event Action<PlayerData> EventCheckPlayerData;

    static void Changed(PlayerData _pd)
    {
        if (EventCheckPlayerData != null)
            EventCheckPlayerData(_pd);
    }

    static readonly string[] OpNames = { "小明", "阿飞", "星星", "老王", "糖糖", "大熊", "小鱼", "木木" };

    public static bool Bo_Battle;
    // 1-4: odd two players, even four; 1-2 draw one, 3-4 draw three.
    public static int BattleID = 1;

    public static int Draw
    {
        get { return BattleID <= 2 ? 1 : 3; }
    }

    static int score, op1score, op2score, op3score;
    public static int Score { get { return score; } set { score = value; Changed(PlayerData.Score); } }
    public static int Op1Score { get { return op1score; } set { op1score = value; Changed(PlayerData.Op1Score); } }
    public static int Op2Score { get { return op2score; } set { op2score = value; Changed(PlayerData.Op2Score); } }
    public static int Op3Score { get { return op3score; } set { op3score = value; Changed(PlayerData.Op3Score); } }

    public static string Op1Name, Op2Name, Op3Name;
    public static int Op1HeadID, Op2HeadID, Op3HeadID;

    public static string Name
    {
        get { return PlayerPrefs.GetString("Name", "玩家"); }
    }

    public static int HeadID
    {
        get { return PlayerPrefs.GetInt("HeadID", 0); }
        set { PlayerPrefs.SetInt("HeadID", value); Changed(PlayerData.Head); }
    }

    public static int BattleScore
    {
        get { return PlayerPrefs.GetInt("BattleScore", 0); }
        set { PlayerPrefs.SetInt("BattleScore", value); Changed(PlayerData.BattleScore); }
    }

    // Battles won in a row.
    public static int WinCount
    {
        get { return PlayerPrefs.GetInt("WinCount", 0); }
        set { PlayerPrefs.SetInt("WinCount", value); }
    }

    public static int Gold
    {
        get { return PlayerPrefs.GetInt("Gold", 0); }
        set { PlayerPrefs.SetInt("Gold", value); Changed(PlayerData.Gold); }
    }

    public static int PropNum
    {
        get { return PlayerPrefs.GetInt("PropNum", 0); }
        set { PlayerPrefs.SetInt("PropNum", value); Changed(PlayerData.PropNum); }
    }

    // Seconds of cooldown left, from the stored end time; 0 when ready.
    static int CD(int _id)
    {
        // For example, an end time 90.2 s ahead gives 91, while a passed end time, or none stored
        // (0, the epoch), gives 0.
        double left = (DateTimeOffset.FromUnixTimeSeconds(PlayerPrefs.GetInt("Challenge" + _id + "CDEnd", 0)) - DateTimeOffset.Now).TotalSeconds;
        return left > 0 ? (int)Math.Ceiling(left) : 0;
    }

    public static int Challenge1CD { get { return CD(1); } }
    public static int Challenge2CD { get { return CD(2); } }
    public static int Challenge3CD { get { return CD(3); } }
    public static int Challenge4CD { get { return CD(4); } }

    public static void SetCD(int _seconds)
    {
        // This stores now plus the given seconds. For example, BattleID 2 with 600 writes
        // Challenge2CDEnd about ten minutes ahead and raises Challenge2CD.
        PlayerPrefs.SetInt("Challenge" + BattleID + "CDEnd", (int)DateTimeOffset.Now.ToUnixTimeSeconds() + _seconds);
        Changed(PlayerData.Challenge1CD + BattleID - 1);
    }

    public static void AddScore(Cards _card)
    {
        Score += _card.Score;
    }

    public static void ReduceScore(Cards _card)
    {
        // Points are taken back only while a game is running.
        if (GameCtrl.bo_start)
            Score -= _card.Score;
    }

    public ParticleSystem MedalEffect;
    public GameObject FreeBtn;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        CheckFreeBtn();
    }

    public void CheckFreeBtn()
    {
        FreeBtn.SetActive(ShopCtrl.Shop1Chance > 0);
    }

    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Championship);
        // Leaving a battle clears Bo_Battle before CheckUI and then deals a fresh game of
        // GameTypeID.
        if (Bo_Battle)
        {
            Bo_Battle = false;
            GameCtrl.instance.CheckUI();
            GameCtrl.instance.DealCards(GameCtrl.GameTypeID);
        }
    }

    public void Battle(int _id)
    {
        AudioManager.Play(6);
        BattleID = _id;
        // BattleID is set before this check, so it already names the refused battle when the tip
        // opens.
        if (CD(_id) > 0)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.BattleCDTip);
            return;
        }
        TJGA.Event("Championship" + _id);
        int[] heads = new int[3];
        // Each head is redrawn until it differs from the player's head and from the heads before
        // it. IndexOf finds an earlier index exactly when heads[i] repeats one of them.
        for (int i = 0; i < 3; i++)
        {
            do
                heads[i] = UnityEngine.Random.Range(0, 12);
            while (heads[i] == HeadID || Array.IndexOf(heads, heads[i]) < i);
        }
        // The names are three neighbours in the list, wrapping around, so first = 7 gives names 7,
        // 0 and 1.
        int first = UnityEngine.Random.Range(0, OpNames.Length);
        Op1Name = OpNames[first];
        Op2Name = OpNames[(first + 1) % OpNames.Length];
        Op3Name = OpNames[(first + 2) % OpNames.Length];
        Op1HeadID = heads[0];
        Op2HeadID = heads[1];
        Op3HeadID = heads[2];
        // The opponents' pace is drawn before the battle screen opens.
        BattleData.Begin();
        SceneManager.instance.OpenScene(SceneManager.SceneName.Battle);
    }

    public void OpenSelectHead()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectHead);
    }

    public void OpenRank()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectRank);
    }

    public void OpenShop()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Shop);
    }
}
