/*
 * Shows a one-line message in the Tip scene and closes it with a sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示界面
/// </summary>
public class TipCtrl : SceneCtrl
{
    public static TipCtrl instance;
    //显示内容
    public Text ShowTip;

    private void Awake()
    {
        instance = this;
    }
    //赋值
    public void Set(string _s,int _n=0)
    {
        ShowTip.text = _s;
        // Localization runs before formatting, so any placeholder in the localized text receives
        // _n. When _n is 0, the text is left unformatted.
        ShowTip.GetComponent<LanguageCtrl>().ReCheck();
        if (_n!=0)
        {
            ShowTip.text = string.Format(ShowTip.text, _n);
        }
    }
    public void Sure()
    {
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Tip);
    }
}
