using UnityEngine;

/// <summary>
/// 自定义主题界面: fronts, backs and backgrounds chosen one by one.
/// </summary>
public class DefineThemeCtrl : SceneCtrl
{
    public static DefineThemeCtrl instance;
    // The marks of the chosen front, back and background.
    public Transform[] choose;

    void Awake()
    {
        instance = this;
    }

    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.DefineTheme);
        SceneManager.instance.OpenScene(SceneManager.SceneName.Theme);
    }
}
