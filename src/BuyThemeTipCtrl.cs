/*
 * Confirms a theme purchase for 200 gold. It runs the static CallBack on success and flashes a
 * warning tip when gold is short.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class BuyThemeTipCtrl : SceneCtrl
{
    public static Action CallBack;

    public CanvasGroup TipCG;

    private void OnEnable()
    {
        TipCG.DOKill();
        TipCG.alpha = 0;
        
    }
    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.BuyThemeTip);
    }

    public void Sure()
    {
        if(ChampionshipCtrl.Gold >= 200)
        {
            ChampionshipCtrl.Gold -= 200;
            CallBack();
            SceneManager.instance.CloseScene(SceneManager.SceneName.BuyThemeTip);
        }
        else
        {
            // Fades in and back out over 2 s; the IsTweening check stops repeated presses from
            // restarting it.
            if(DOTween.IsTweening(TipCG) == false)
                TipCG.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic);
        }
        
    }
}
