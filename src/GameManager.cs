using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wakes first: brings up the SDK and carries the long coroutines that outlive the panels.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool Test = false;
    // The table's background, drawn from the chosen background theme.
    public Image BG;

    void Awake()
    {
        instance = this;
        _ = TJSDK.Instance;
        ThemeCtrl.CheckTheme += CheckBG;
    }

    void OnDestroy()
    {
        ThemeCtrl.CheckTheme -= CheckBG;
    }

    void CheckBG()
    {
        BG.sprite = SpriteManager.Load(string.Format("Theme/bg/{0}.png", ThemeCtrl.BGThemeID));
    }
}
