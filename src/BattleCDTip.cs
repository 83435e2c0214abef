/*
 * Runs the popup shown while a championship battle is on cooldown. It offers to clear that
 * cooldown by a rewarded ad or by paying 100 gold. On enable it refreshes a per-day ad allowance
 * kept in PlayerPrefs, shows how many chances remain, and points the embedded PlayerData label at
 * the cooldown of the current BattleID. Each clearing path sets the cooldown to zero through SetCD
 * and then closes this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using static ChampionshipCtrl;
using System;

public class BattleCDTip : SceneCtrl
{
    public Text ShowChanceText;

    /// <summary>
    /// Stored in PlayerPrefs so the count survives restarts; 3 is returned before anything has been
    /// saved.
    /// </summary>
    public static int AdvChance
    {
        get { return PlayerPrefs.GetInt("AdvChance", 3); }
        set { PlayerPrefs.SetInt("AdvChance", value); }
    }

    public PlayerData ShowData;

    private static Action cs;


    private void OnEnable()
    {
        // The allowance resets whenever the date differs from the stored one.
        int today = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        if (PlayerPrefs.GetInt("AdvDay",0) != today)
        {
            PlayerPrefs.SetInt("AdvDay", today);
            AdvChance =3;
        }

        // With no chances left the label is blanked rather than showing x0.
        if (AdvChance > 0) ShowChanceText.text = "x" + AdvChance;
        else ShowChanceText.text = string.Empty;


        
        // BattleID values outside 1 to 4 leave Type as it was.
        switch (BattleID)
        {
            case 1:
                ShowData.Type = ChampionshipCtrl.PlayerData.Challenge1CD;
                break;
            case 2:
                ShowData.Type = ChampionshipCtrl.PlayerData.Challenge2CD;
                break;
            case 3:
                ShowData.Type = ChampionshipCtrl.PlayerData.Challenge3CD;
                break;
            case 4:
                ShowData.Type = ChampionshipCtrl.PlayerData.Challenge4CD;
                break;
        }
    }

   public void Close()
    {
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
        
    }

    public void Adv()
    {
        if (GameManager.instance.Test)
        {
            SetCD(0);
            SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
        }
     
        if (AdvChance <= 0) return;

        // The count is spent only when the reward callback runs, so an ad that never calls it
        // costs no chance.
        TJAD.RewardAD(() =>
        {
            AdvChance--;
            SetCD(0);
            AudioManager.Play(6, false);
            SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
        });
    }

    public void Gold()
    {
        // Short of 100 gold, the gold popup opens on top and this tip stays open.
        if(ChampionshipCtrl.Gold < 100)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
            return;
        }
            
        ChampionshipCtrl.Gold -= 100;
        SetCD(0);
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
    }
}
