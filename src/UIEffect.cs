/*
 * Fades EffectImg in over 0.15 s while a pointer is pressed on this object, then fades it out over
 * 0.5 s and hides it on release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// UI按钮点击特效
/// </summary>
public class UIEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image EffectImg; // 需要触发效果的按钮图片

    public void OnPointerDown(PointerEventData eventData) // 按下时
    {
        EffectImg.DOKill(); // 关闭按钮Image组件的所有补间动画
        EffectImg.gameObject.SetActive(true);
        EffectImg.DOFade(1, 0.15f); // 特效图片淡入
    }

    public void OnPointerUp(PointerEventData eventData) // 松开时
    {
        // Killing the running tweens first keeps an unfinished fade-in from fighting the fade-out
        // after a quick tap.
        EffectImg.DOKill(); // 关闭按钮Image组件的所有补间动画
        EffectImg.DOFade(0, 0.5f).OnComplete(() =>
        {
            EffectImg.gameObject.SetActive(false); // 淡出完成后隐藏特效图片
        });
    }
}
