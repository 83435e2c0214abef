/*
 * Drives the win panel. OpenScene fades and scales the board in. OnEnable records the result,
 * updates daily-challenge medals, fills the stats texts and awards 10 gold. Close either redeals
 * or returns to the daily challenge scene, DoubleGold adds a second 10 gold after a rewarded ad,
 * and Update spins LightTran every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 成功界面
/// </summary>
public class SuccessCtrl : SceneCtrl
{
    //数据
    public Text[] ShowText;
    //显示位置
    public Transform LightTran;
    //金币位置
    public Transform GoldTran;
    //版面位置
    public Transform BoardTran;
    //按钮
    public GameObject[] Btns;
    //金币个数
    public Text GoldNumText;


    public override void OpenScene()
    {
        AudioManager.Play(0, false);
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        // SetUpdate(true) lets the fade run independently of Time.timeScale; the board scale tween
        // keeps the default and follows it.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

        BoardTran.localScale = Vector3.one * 0.6f;
        BoardTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
    private void OnEnable()
    {       
        AudioManager.Play(7, false);
        GameCtrl.bo_start = false;
        GameCtrl.Bo_EasyGroup = false;
        // Statistics and records are only updated outside Vegas mode. In time mode a speed bonus
        // is added first: a 140 second game adds 700000/140 = 5000 to Score.
        if (!SetCtrl.VegasMode)
        {
            if (SetCtrl.TimeMode)
            {
                GameCtrl.Score += 700000 / (int)GameCtrl.GameTime;
            }
            StatisticsCtrl.ReFresh(true, (int)GameCtrl.GameTime, GameCtrl.Step, GameCtrl.Score);

            RecordCtrl.CheckRecord(GameCtrl.Score);          
        }

        if (DailyChallengeCtrl.Bo_Daily)
        {
            switch (DailyChallengeCtrl.ChallengeID)
            {
                case 1:
                    DailyChallengeCtrl.Medal1 = true;
                    break;
                case 2:
                    DailyChallengeCtrl.Medal2 = true;
                    break;
                case 3:
                    DailyChallengeCtrl.Medal3 = true;
                    break;
                   
            }
            TJGA.Event("finish_Daily_challenge"+DailyChallengeCtrl.ChallengeID);
            DailyChallengeCtrl.MedalCount=DailyChallengeCtrl.MedalCount + 1;
            // The total only rises on the win that brings MedalCount to exactly 3.
            if (DailyChallengeCtrl.MedalCount == 3)
            {
                DailyChallengeCtrl.MedalTotalCount++;
            }
        }
        CheckData();
        ChampionshipCtrl.Gold += 10;
        GoldNumText.text = "10";
        Btns[1].SetActive(true);
        // With both buttons shown, Btns[0] sits at x -125; DoubleGold moves it to 0 after hiding
        // Btns[1].
        DataSetting.SetLocalPositionX(Btns[0].transform, -125);
        GoldTran.DOScale(Vector3.one * 1.2f, 0.13f).ChangeStartValue(Vector3.one).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f);
    }

    private void Update()
    {
        LightTran.Rotate(0,0, -10 * Time.deltaTime);
           
    }
    //检查数据
    private void CheckData()
    {
        ShowText[0].text = GameCtrl.Step.ToString();
        ShowText[1].text = ((int)GameCtrl.GameTime / 60).ToString("00") + ":" + ((int)GameCtrl.GameTime % 60).ToString("00");
        if (SetCtrl.VegasMode)
        {
            ShowText[2].text = GameCtrl.VegasScore.ToString();
        }
        else
        {
            ShowText[2].text = GameCtrl.Score.ToString();
        }
        
        ShowText[3].text = "--";
        // Reads the Draw-specific best score after ReFresh in OnEnable may already have raised it
        // with this game.
        ShowText[4].text = PlayerPrefs.GetInt("MaxScore" + GameCtrl.Draw, 0).ToString();
    }
    //关闭
    public void Close()
    {
        AudioManager.Play(6, false);
        TJGA.Event("OK");
        SceneManager.instance.CloseScene(SceneManager.SceneName.Success);
        // Daily challenge games return to the challenge scene instead of dealing a new game.
        if (!DailyChallengeCtrl.Bo_Daily)
        {
            GameCtrl.instance.DealCards(GameCtrl.GameTypeID);
        }
        else
        {       
            SceneManager.instance.OpenScene(SceneManager.SceneName.DailyChallenge);
        }
    }
    //看广告双倍金币
    public void DoubleGold()
    {
        TJAD.RewardAD(()=>
        {
            DataSetting.SetLocalPositionX(Btns[0].transform, 0);
            Btns[1].SetActive(false);
            ChampionshipCtrl.Gold += 10;
            GoldNumText.text = "20";
            GoldTran.DOScale(Vector3.one * 1.2f, 0.13f).ChangeStartValue(Vector3.one).SetLoops(2, LoopType.Yoyo).SetDelay(0.2f);
        });   
    }
}
