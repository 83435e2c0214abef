/*
 * Runs a shop panel with four daily-limited offers of ChampionshipCtrl.PropNum items: one is
 * granted after a rewarded ad and three are bought with ChampionshipCtrl.Gold. Each offer's
 * remaining count is stored in PlayerPrefs, and its setter also writes the count into the matching
 * ShowChanceText entry. The setters therefore need instance, assigned in Awake, and a four-entry
 * text array. OnEnable restores the counts to 5, 3, 3 and 3 once per calendar day and otherwise
 * just redraws them; Arrow is shown only while the ad offer still has uses.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopCtrl : SceneCtrl
{
    public static ShopCtrl instance;
    public Text[] ShowChanceText;
    public GameObject Arrow;

    //显示奖励次数
    public static int Shop1Chance
    {
        get
        {
            // Without a stored value the ad offer starts with 5 uses, the same number OnEnable
            // restores each day.
            return PlayerPrefs.GetInt("Shop1Chance", 5);
        }
        set
        {
            // Reaching zero hides Arrow. Nothing in this setter shows it again; OnEnable does that
            // after the daily restore.
            if (value == 0)
            {
                instance.Arrow.SetActive(false);
            }
            PlayerPrefs.SetInt("Shop1Chance", value);
            instance.ShowChanceText[0].text = value.ToString();
        }
    }
    public static int Shop2Chance
    {
        get
        {
            return PlayerPrefs.GetInt("Shop2Chance", 3);
        }
        set
        {
            PlayerPrefs.SetInt("Shop2Chance", value);
            instance.ShowChanceText[1].text = value.ToString();
        }
    }
    public static int Shop3Chance
    {
        get
        {
            return PlayerPrefs.GetInt("Shop3Chance", 3);
        }
        set
        {
            PlayerPrefs.SetInt("Shop3Chance", value);
            instance.ShowChanceText[2].text = value.ToString();
        }
    }
    public static int Shop4Chance
    {
        get
        {
            return PlayerPrefs.GetInt("Shop4Chance", 3);
        }
        set
        {
            PlayerPrefs.SetInt("Shop4Chance", value);
            instance.ShowChanceText[3].text = value.ToString();
        }
    }

    private void Awake()
    {
        instance = this;
    }
    private void OnEnable()
    {
        // The date is stored, so the counts reset whenever it changes.
        int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        // Compared as integers: a value stored on any earlier day differs from today's yyyyMMdd
        // number and triggers the restore, and the default 0 triggers it on the first opening.
        if (PlayerPrefs.GetInt("ShopDay", 0) != today)
        {
            PlayerPrefs.SetInt("ShopDay", today);
            Shop1Chance = 5;
            Shop2Chance = 3;
            Shop3Chance = 3;
            Shop4Chance = 3;
        }
        else
        {
            ShowChanceText[0].text = Shop1Chance.ToString();
            ShowChanceText[1].text = Shop2Chance.ToString();
            ShowChanceText[2].text = Shop3Chance.ToString();
            ShowChanceText[3].text = Shop4Chance.ToString();
        }
        
        if (Shop1Chance == 0)
        {
            Arrow.SetActive(false);
        }
        else
        {
            Arrow.SetActive(true);
        }
    }

    public void Close()
    {
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Shop);
        // GameOverTip opens on close only outside a championship battle and only when no
        // Championship scene is in SceneList.
        if (!ChampionshipCtrl.Bo_Battle && !SceneManager.SceneList.Contains(SceneManager.SceneName.Championship))
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.GameOverTip);
        }
        if (ChampionshipCtrl.instance != null)
            ChampionshipCtrl.instance.CheckFreeBtn();
    }

    public void WatchAdv()
    {
        if (GameManager.instance.Test)
        {
            ChampionshipCtrl.PropNum++;
        }
        // With no uses left, no ad is shown. The count and PropNum only change inside the reward
        // callback.
        if (Shop1Chance == 0)
        {
            return;
        }

        TJAD.RewardAD(() =>
        {
            Shop1Chance--;
            ChampionshipCtrl.PropNum++;
            SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
            TipCtrl.instance.Set("恭喜获得魔法棒x1");
            TJGA.Event("ads_magic1");
        });
        
    }

    public void Buy2()
    {
        // Too little gold and an exhausted daily limit both open GoldTip. Prices are 50 for one
        // item, 225 for five and 450 for ten, so the bundles cost 45 per item.
        if (ChampionshipCtrl.Gold < 50 || Shop2Chance == 0)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
            return;
        }
        ChampionshipCtrl.Gold -= 50;
        Shop2Chance--;
        ChampionshipCtrl.PropNum++;
        SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
        TipCtrl.instance.Set("恭喜获得魔法棒x1");
        TJGA.Event("magic1");
    }
    public void Buy3()
    {
        if (ChampionshipCtrl.Gold < 225 || Shop3Chance == 0)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
            return;
        }
        ChampionshipCtrl.Gold -= 225;
        Shop3Chance--;
        ChampionshipCtrl.PropNum += 5;
        SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
        TipCtrl.instance.Set("恭喜获得魔法棒x5");
        TJGA.Event("magic5");
    }
    public void Buy4()
    {
        if (ChampionshipCtrl.Gold < 450 || Shop4Chance == 0)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
            return;
        }
        ChampionshipCtrl.Gold -= 450;
        Shop4Chance--;
        ChampionshipCtrl.PropNum += 10;

        SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
        TipCtrl.instance.Set("恭喜获得魔法棒x10");
        TJGA.Event("magic10");
    }
}
