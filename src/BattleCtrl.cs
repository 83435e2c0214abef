/*
 * Plays the intro before a championship battle and then starts the card game. Odd BattleID values
 * show the first board with two players sliding in, and even ones show the second board with four.
 * After a three-second pause, a four-step countdown pops one image per second. The last step
 * resets the shared scores, closes the battle and championship scenes and deals cards. Bo_Battle
 * stays false during the intro and turns true only when play begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleCtrl : SceneCtrl
{
    public GameObject[] Board;
    public Sprite[] ReadTimeSp;
    public Image ReadTimeImg;
    public Transform[] A1Player;
    public Transform[] A2Player;

    private void OnEnable()
    {
        ChampionshipCtrl.Bo_Battle = false;
        if (ChampionshipCtrl.BattleID % 2 == 1)
        {
            Board[0].SetActive(true);
            Anim1();
        }
        else
        {
            Board[1].SetActive(true);
            Anim2();
        }
        StartCoroutine(IEReadTime());

    }

    /// <summary>
    /// Hiding both boards lets the next OnEnable show only the one its BattleID picks.
    /// </summary>
    private void OnDisable()
    {
        Board[0].SetActive(false);
        Board[1].SetActive(false);
    }

    /// <summary>
    /// Both players start off-screen at x ±600 and meet at ±175, with the OutBack ease overshooting
    /// slightly; the right one starts 0.3 s later.
    /// </summary>
    void Anim1()
    {
        DataSetting.SetLocalPositionX(A1Player[0], -600);
        A1Player[0].DOLocalMoveX(-175, 0.5f).SetEase(Ease.OutBack);

        DataSetting.SetLocalPositionX(A1Player[1], 600);
        A1Player[1].DOLocalMoveX(175, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
    }
    /// <summary>
    /// The first player enters from the left and the other three come from the right to x -180, 0
    /// and 180, staggered by 0.3, 0.4 and 0.5 s.
    /// </summary>
    void Anim2()
    {
        DataSetting.SetLocalPositionX(A2Player[0], -600);
        A2Player[0].DOLocalMoveX(0, 0.5f);

        DataSetting.SetLocalPositionX(A2Player[1], 600);
        A2Player[1].DOLocalMoveX(-180, 0.5f).SetDelay(0.3f);

        DataSetting.SetLocalPositionX(A2Player[2], 600);
        A2Player[2].DOLocalMoveX(0, 0.5f).SetDelay(0.4f);

        DataSetting.SetLocalPositionX(A2Player[3], 600);
        A2Player[3].DOLocalMoveX(180, 0.5f).SetDelay(0.5f);
    }

    /// <summary>
    /// Timeline: a 3 s wait, then sprites 0 to 3 a second apart, each scaling from 1.5 to 1 over
    /// 0.2 s. The first three play sound 10 and the last plays sound 11, so play starts 7 s after
    /// enable.
    /// </summary>
    IEnumerator IEReadTime()
    {
        yield return new WaitForSeconds(3);
        ReadTimeImg.gameObject.SetActive(true);
        ReadTimeImg.sprite = ReadTimeSp[0]; ReadTimeImg.SetNativeSize();
        ReadTimeImg.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.one * 1.5f);
        AudioManager.Play(10, false);
        yield return new WaitForSeconds(1);
        ReadTimeImg.sprite = ReadTimeSp[1]; ReadTimeImg.SetNativeSize();
        ReadTimeImg.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.one * 1.5f);
        AudioManager.Play(10, false);
        yield return new WaitForSeconds(1);
        ReadTimeImg.sprite = ReadTimeSp[2]; ReadTimeImg.SetNativeSize();
        ReadTimeImg.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.one * 1.5f);
        AudioManager.Play(10, false);
        yield return new WaitForSeconds(1);
        ReadTimeImg.sprite = ReadTimeSp[3]; ReadTimeImg.SetNativeSize();
        ReadTimeImg.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.one * 1.5f);
        AudioManager.Play(11, false);
        yield return new WaitForSeconds(1);
        ReadTimeImg.gameObject.SetActive(false);
        EnterGame();
    }

    /// <summary>
    /// Scores are zeroed here, just before dealing, rather than when the intro opens.
    /// </summary>
    void Init()
    {
        
        ChampionshipCtrl.Bo_Battle = true;
        GameCtrl.instance.CheckUI();
        ChampionshipCtrl.Score = 0;
        ChampionshipCtrl.Op1Score = 0;
        ChampionshipCtrl.Op2Score = 0;
        ChampionshipCtrl.Op3Score = 0;
    }

    void EnterGame()
    {
        Init();

        SceneManager.instance.CloseScene(SceneManager.SceneName.Battle);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Championship);
        GameCtrl.instance.DealCards(0, -1);

    }
}
