/*
 * Drives one pickable item in the skin screens; Type picks whether it is a card theme, card face,
 * card back or table background. Awake derives ID from the item's sibling index and loads its
 * preview sprite. OnEnable reads ownership from PlayerPrefs keys, and 0.02 s later moves the
 * shared check mark onto the item that matches the saved ThemeCtrl ID; themes do this in Start
 * instead. Select applies an owned item, shows a tip, or hands UnLock to BuyThemeTipCtrl.CallBack
 * and opens a purchase or gold screen. UnLock records ownership, applies the item and rebuilds the
 * DefineTheme panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

using Type = ThemeCtrl.Type;

public class Theme : MonoBehaviour
{
    public Type Type;
    public GameObject PriceObj;
    private bool bo_unlock;

    public Image BgImg;

    private bool Bo_UnLock
    {
        get { return bo_unlock; }
        set
        {
            // Only the presence of the PlayerPrefs key counts as ownership, and the analytics
            // event fires only the first time the key is written. The key is OwnTheme + ID for
            // every Type.
            if (value)
            {
                if (!PlayerPrefs.HasKey("OwnTheme" + ID))
                {
                    TJGA.Event("theme" + ID); // 统计主题解锁次数
                }
                PlayerPrefs.SetInt("OwnTheme" + ID, 0); // 预加载主题
                if (Type != Type.theme) BgImg.color = Color.white;
            }
            // 卡背、背景解锁渲染问题
            else if (Type != Type.theme) BgImg.color = new Color(0.4f, 0.4f, 0.4f, 1f);
            // PriceObj shows only while the item is locked. Non-theme previews are dimmed to 40%
            // grey when locked and set back to white when unlocked.
            PriceObj.SetActive(!value);
            bo_unlock = value;
        }
    } // 是否解锁
    private int ID;

    void Awake()
    {
        if (Type == Type.theme)
        {
            // For themes, sibling indexes 0, 1, 2, 3 give IDs 0, 1, 1, 2, so the second and third
            // children share ID 1. Other types use index + 1, so their first child is ID 1.
            ID = transform.GetSiblingIndex(); // 卡牌主题第一个有两张皮肤（竖着排列项目编号排布）
            if (ID > 1) // ID2、1的值=调取图片对应ID-1
            {
                ID--;
            }
        }
        else ID = transform.GetSiblingIndex() + 1; // 卡牌面像、背景定义第一个只有一个皮肤（横着排列与项目编号一致）

        // 设置贴图
        switch (Type)
        {
            case Type.theme: // 卡牌主题
                BgImg.sprite = SpriteManager.Load(string.Format("Theme/theme/{0}.png", ID));
                break;
            case Type.front: // 翻开牌面
                // A face item previews its set with the card image numbered 13.
                BgImg.sprite = SpriteManager.Load(string.Format("CardsImg/{0}/{1}.png", ID, 13));
                break;
            case Type.back: // 卡牌背面
                BgImg.sprite = SpriteManager.Load(string.Format("CardsImg/back/{0}.png", ID));
                break;
            case Type.bg: // 牌桌背景
                BgImg.sprite = SpriteManager.Load(string.Format("Theme/bg/{0}.png", ID));
                break;
            default:
                break;
        }
    }

    private void OnEnable()
    {
        // 是否解锁 预加载主题 (ID=1不加载直接创建 后面皆为解锁查询存储的预加载主题)
        if (Type == Type.theme)
        {
            // Theme IDs 0 and 1, and other items with ID 1, never assign Bo_UnLock, so their
            // PriceObj and colour stay as set in the scene. Background items read the same
            // OwnTheme key as theme items with the same ID.
            if (ID > 1)
            {
                Bo_UnLock = PlayerPrefs.HasKey("OwnTheme" + ID);
            }
        }
        else if (ID > 1) // 牌背和背景从2开始预加载 因为是选择ID1
        {
            if (Type == Type.front) Bo_UnLock = PlayerPrefs.HasKey("OwnFront" + ID);
            else if (Type == Type.back) Bo_UnLock = PlayerPrefs.HasKey("OwnBack" + ID);
            else if (Type == Type.bg) Bo_UnLock = PlayerPrefs.HasKey("OwnTheme" + ID);
        }
        // Theme items have no case here because Start moves their check mark instead.
        StartCoroutine(MyFunction.DelayDo(() =>
        {
            switch (Type)
            {
                case Type.front:
                    if (ID == ThemeCtrl.FrontThemeID)
                        BeChosen();
                    break;
                case Type.back:
                    if (ID == ThemeCtrl.BackThemeID)
                        BeChosen();
                    break;
                case Type.bg:
                    if (ID == ThemeCtrl.BGThemeID)
                        BeChosen();
                    break;
            }
        }, 0.02f)); // 加载上一次所选对应皮肤
    }

    private void Start()
    {
        if (Type == Type.theme && ID == ThemeCtrl.CurrentThemeID)
        {
            BeChosen();
        }
    }

    private void BeChosen()
    {
        // Each category has one check-mark transform shared by all its items, so reparenting it
        // here takes it off the previous choice.
        Transform t = ThemeCtrl.instance.choose;
        switch (Type) // 皮肤选种类 调用对应父级
        {
            case Type.front:
                t = DefineThemeCtrl.instance.choose[0];
                break;
            case Type.back:
                t = DefineThemeCtrl.instance.choose[1];
                break;
            case Type.bg:
                t = DefineThemeCtrl.instance.choose[2];
                break;
        }
        t.parent = transform; // 将对钩对应父级改为所选皮肤团队
        t.SetSiblingIndex(1); // 对钩对应父级于皮肤团队第二个位置
        if (Type == Type.theme)
            t.localPosition = new Vector3(0, -56f, 0);
        else // 所选对钩位移
            t.localPosition = new Vector3(0, -1.3f, 0);
    }

    public void Select()
    {
        switch (Type)
        {
            case Type.theme:
                // ID 0 is the customize entry: it is stored as the current theme, then the Theme
                // scene is closed and DefineTheme opened.
                if (ID == 0) // 选择自定义时
                {
                    TJGA.Event("customize"); // 统计自定义
                    ThemeCtrl.CurrentThemeID = ID; // 修改皮肤存储贴图
                    BeChosen(); // 定义选择对钩父级
                    SceneManager.instance.Scenes[(int)SceneManager.SceneName.Theme].gameObject.SetActive(false);
                    SceneManager.instance.CloseScene(SceneManager.SceneName.Theme); // 关闭主题场景
                    SceneManager.instance.OpenScene(SceneManager.SceneName.DefineTheme);
                }
                else if (Bo_UnLock || ID <= 1) // 选择免费或已解锁卡牌主题
                {
                    // IDs up to 1 are free; any other theme needs Bo_UnLock.
                    ThemeCtrl.CurrentThemeID = ID; // 选择主题为刚刚选定主题
                    BeChosen(); // 定义选择对钩父级
                    ThemeCtrl.CheckTheme(); // 更新全部应用于卡牌上的主题
                }
                else
                {
                    // UnLock is set as the purchase callback before either screen opens. The only
                    // gold check here is the threshold of 200, and this method takes no gold.
                    BuyThemeTipCtrl.CallBack = UnLock;
                    if (ChampionshipCtrl.Gold >= 200)
                    {
                        SceneManager.instance.OpenScene(SceneManager.SceneName.BuyThemeTip);
                    }
                    else
                    {
                        SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
                    }
                }
                break;
            case Type.front:
                if (ID > 1 && !Bo_UnLock) // 未解锁牌面
                {
                    SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
                    TipCtrl.instance.Set("解锁相关主题即可解锁纸牌", 0);
                    return;
                }
                ThemeCtrl.FrontThemeID = ID;
                BeChosen();
                ThemeCtrl.CheckTheme();
                break;
            case Type.back:
                if (ID > 1 && !Bo_UnLock) // 未解锁卡背
                {
                    SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
                    if (ID <= 4)
                    {
                        TipCtrl.instance.Set("解锁相关主题即可解锁", 0);
                    }
                    else
                    {
                        // Backs above ID 4 are earned by wins: 20 + 5 * (ID - 5), so ID 5 needs 20
                        // wins and ID 7 needs 30.
                        TipCtrl.instance.Set("赢得{0}场游戏解锁", 20 + 5 * (ID - 5));
                    }
                    return;
                }
                ThemeCtrl.BackThemeID = ID;
                BeChosen();
                ThemeCtrl.CheckTheme();
                break;
            case Type.bg:
                if (ID > 1 && !Bo_UnLock) // 未解锁背景
                {
                    BuyThemeTipCtrl.CallBack = UnLock;
                    if (ChampionshipCtrl.Gold >= 200)
                    {
                        SceneManager.instance.OpenScene(SceneManager.SceneName.BuyThemeTip);
                    }
                    else
                    {
                        SceneManager.instance.OpenScene(SceneManager.SceneName.GoldTip);
                    }
                    return;
                }
                ThemeCtrl.BGThemeID = ID;
                BeChosen();
                ThemeCtrl.CheckTheme();
                break;
            default:
                break;
        }
    }

    private void UnLock() // 解锁
    {
        Bo_UnLock = true; // 解锁
        switch (Type)
        {
            case Type.theme:
                ThemeCtrl.CurrentThemeID = ID; // 将此ID存储为卡牌主题背景
                ThemeCtrl.instance.TipCG.DOFade(1f, 1).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic);
                break;
            case Type.front:
                ThemeCtrl.FrontThemeID = ID;
                break;
            case Type.back:
                ThemeCtrl.BackThemeID = ID;
                break;
            case Type.bg:
                // Buying a background also grants the face and back with ID ceil(ID / 3):
                // backgrounds 1-3 map to 1, 4-6 to 2, and 7 to 3. The events are logged only if
                // that face key was absent.
                if (!PlayerPrefs.HasKey("OwnFront" + (int)Mathf.Ceil(ID / 3f))) // 上架
                {
                    PlayerPrefs.SetInt("OwnFront" + (int)Mathf.Ceil(ID / 3f), 0);
                    PlayerPrefs.SetInt("OwnBack" + (int)Mathf.Ceil(ID / 3f), 0);
                    TJGA.Event("Cards_style" + (int)Mathf.Ceil(ID / 3f));
                    TJGA.Event("back_style" + (int)Mathf.Ceil(ID / 3f));
                }
                ThemeCtrl.BGThemeID = ID;
                break;
            default:
                break;
        }
        BeChosen();
        ThemeCtrl.CheckTheme();
        // Turning the DefineTheme panel off and on rebuilds its items so their unlock states refresh.
        SceneManager.instance.Scenes[(int)SceneManager.SceneName.DefineTheme].gameObject.SetActive(false);
        SceneManager.instance.Scenes[(int)SceneManager.SceneName.DefineTheme].gameObject.SetActive(true);
    }
}
