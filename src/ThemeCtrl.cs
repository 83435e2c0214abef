/*
 * Manages theme ownership and selection in PlayerPrefs and animates the theme panel. Ownership is
 * recorded by the presence of OwnTheme, OwnFront and OwnBack keys, and only HasKey is checked.
 * Setting CurrentThemeID also sets a matching card front, card back and background. A paid unlock
 * sets the UnlockAllTheme key, grants the themes and re-enables the open theme scene so it
 * redraws. OnEnable repeats the grant whenever that key exists while some theme is still unowned.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 主题界面
/// </summary>
public class ThemeCtrl : SceneCtrl
{
    public static ThemeCtrl instance;
    public Transform choose;
    public static System.Action CheckTheme;
    public enum Type
    {
        theme,
        front,
        back,
        bg
    }
    /// <summary>
    /// Theme IDs run from 1 to ThemeCount. The unlock loops cover themes 2 to 12 and front and back
    /// IDs 2 to 4.
    /// </summary>
    public static int ThemeCount = 12;
    public static int FrontCount = 4;
    public static int BackCount = 13;
    //获取当前拥有数量
    public static int OwnThemeCount
    {
        get
        {
            // Starts at 1 to count theme 1, which the unlock loops never write. With OwnTheme2 to
            // OwnTheme12 present the count is 1 + 11 = 12, equal to ThemeCount, so ShowUnlockBtn
            // turns false.
            int a = 1;
            for (int i = 1; i <= ThemeCount; i++)
            {
                if(PlayerPrefs.HasKey("OwnTheme" + i))
                {
                    a++;
                }
            }
            return a;
        }
    }
    //是否显示UnLock按钮
    public static bool ShowUnlockBtn
    {
        get
        {
            if(OwnThemeCount== ThemeCount)
            {
                return false;
            }
            return true;
        }
    }
    //当前主题
    public static int CurrentThemeID
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentThemeID",1);
        }
        set
        {
            if (value >0)
            {             
                // Each front and back covers three consecutive themes: theme 5 gives ceil(5/3) = 2
                // for both, while the background takes the theme ID itself. A value of 0 or below
                // only stores CurrentThemeID.
                FrontThemeID = (int)Mathf.Ceil((float)value / 3);            
                BackThemeID = (int)Mathf.Ceil((float)value / 3);
                BGThemeID = value;
            }
            PlayerPrefs.SetInt("CurrentThemeID", value);
        }
    }
    //当前正面主题
    public static int FrontThemeID
    {
        get
        {
            return PlayerPrefs.GetInt("FrontThemeID",1);
        }
        set
        {
            PlayerPrefs.SetInt("FrontThemeID", value);
            // Selecting a front also marks it owned the first time and reports the event only
            // then.
            if(!PlayerPrefs.HasKey("OwnFront" + value))
            {
                PlayerPrefs.SetInt("OwnFront" + value, 0);
                TJGA.Event("Cards_style" + value);
            }
        }
    }
    //当前背面主题
    public static int BackThemeID
    {
        get
        {
            return PlayerPrefs.GetInt("BackThemeID",1);
        }
        set
        {
            PlayerPrefs.SetInt("BackThemeID", value);
            if (!PlayerPrefs.HasKey("OwnBack" + value))
            {
                PlayerPrefs.SetInt("OwnBack" + value, 0);
                TJGA.Event("back_style" + value);
            }
        }
    }
    //当前背景主题
    public static int BGThemeID
    {
        get
        {
            return PlayerPrefs.GetInt("BGThemeID",1);
        }
        set
        {
            PlayerPrefs.SetInt("BGThemeID", value);
        }
    }

    public CanvasGroup TipCG;
    public GameObject UnLockObj;//UnLock对象
    public Transform Board;

    private void Awake()
    {
        instance = this;
    }
    private void OnEnable()
    {
        TipCG.DOKill(false);
        TipCG.alpha = 0;
        if(PlayerPrefs.HasKey("UnlockAllTheme") && ShowUnlockBtn)
        {
            for (int i = 2; i <= ThemeCount; i++)
            {
                PlayerPrefs.SetInt("OwnTheme" + i,0);
                if (i <= 4)
                {
                    PlayerPrefs.SetInt("OwnFront" + i, 0);
                    PlayerPrefs.SetInt("OwnBack" + i, 0);
                }
            }
            // Toggling the Theme scene object off and on makes its components run OnEnable again
            // to redraw. By then ShowUnlockBtn is false, so a repeated pass skips this branch.
            SceneManager.instance.Scenes[(int)SceneManager.SceneName.Theme].gameObject.SetActive(false);
            SceneManager.instance.Scenes[(int)SceneManager.SceneName.Theme].gameObject.SetActive(true);
        }
        UnLockObj.SetActive(ShowUnlockBtn);
    }

    public override void OpenScene()
    {
        AudioManager.Play(0, false);
        CG.DOKill(false);
        // Coming back from DefineTheme shows the board at once at y 368. Otherwise it fades in and
        // slides up from -700 over 0.2 seconds.
        if (SceneManager.LastScene == SceneManager.SceneName.DefineTheme)
        {
            CG.alpha = 1;
            Board.DOKill(false);
            DataSetting.SetLocalPositionY(Board, 368);
        }
        else
        {
            CG.alpha = 0;
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

            Board.DOKill(false);
            DataSetting.SetLocalPositionY(Board, -700);
            Board.DOLocalMoveY(368, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        }          
        gameObject.SetActive(true);
    }
    public override void CloseScene()
    {
        // The object is deactivated only when the fade completes, while the 0.1 second slide down
        // runs alongside it.
        CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        Board.DOLocalMoveY(-700, 0.1f).SetUpdate(true).SetEase(Ease.Linear);
    }
    
    public void Close()
    {
        AudioManager.Play(6, false);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Theme);
    }

    //解锁所有皮肤
    public void UnLockAllTheme()
    {
        TJSingleton<TJSDK>.Instance.PayAndroid("12", "解锁所有皮肤", "解锁所有皮肤", (success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt("UnlockAllTheme", 0);
                UnLockObj.SetActive(false);
                for (int i = 2; i <= ThemeCount; i++)
                {
                    PlayerPrefs.SetInt("OwnTheme" + i, 0);
                    if (i <= 4)
                    {
                        PlayerPrefs.SetInt("OwnFront" + i, 0);
                        PlayerPrefs.SetInt("OwnBack" + i, 0);
                    }
                }
                // Only one open scene is refreshed, with Theme taking precedence over DefineTheme.
                if (SceneManager.SceneList.Contains(SceneManager.SceneName.Theme))
                {
                    SceneManager.instance.Scenes[(int)SceneManager.SceneName.Theme].gameObject.SetActive(false);
                    SceneManager.instance.Scenes[(int)SceneManager.SceneName.Theme].gameObject.SetActive(true);
                }
                else if (SceneManager.SceneList.Contains(SceneManager.SceneName.DefineTheme))
                {
                    SceneManager.instance.Scenes[(int)SceneManager.SceneName.DefineTheme].gameObject.SetActive(false);
                    SceneManager.instance.Scenes[(int)SceneManager.SceneName.DefineTheme].gameObject.SetActive(true);
                }
                TJGA.Event("Unclock");
                SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
                TipCtrl.instance.Set("恭喜您解锁了所有主题");
            }

        });
        
    }
}
