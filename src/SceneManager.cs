using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the panels; SceneName values index Scenes.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public static SceneManager instance;

    public enum SceneName
    {
        Main, Menu, Set, Statistics, Record, Explain, Quit, MakeSure, Tip, GameOverTip, Success, Shop, GoldShop, GoldTip,
        Theme, DefineTheme, BuyThemeTip, DailyChallenge, SelectChallenge, Championship, Battle, BattleFinish, BattleCDTip,
        SelectHead, SelectRank, ChooseTip, FinishTip,
    }

    public SceneCtrl[] Scenes;
    // Lies over the table and under the panels; raised while the table must not take input.
    public GameObject ForbidClickObj;

    public static List<SceneName> SceneList = new List<SceneName>();
    public static SceneName LastScene;

    public static SceneName CurrentScene
    {
        get { return SceneList.Count > 0 ? SceneList[SceneList.Count - 1] : SceneName.Main; }
    }

    void Awake()
    {
        instance = this;
    }

    public void OpenScene(SceneName name)
    {
        SceneList.Remove(name);
        SceneList.Add(name);
        Transform t = Scenes[(int)name].transform;
        t.SetSiblingIndex(t.parent.childCount - 1);
        Scenes[(int)name].OpenScene();
    }

    public void CloseScene(SceneName name)
    {
        if (!SceneList.Remove(name))
            return;
        LastScene = name;
        Scenes[(int)name].CloseScene();
        // The win raised the blocker; once its panel is closed the table takes input again.
        if (name == SceneName.Success)
            ForbidClick(false);
    }

    public void ForbidClick(bool forbid)
    {
        ForbidClickObj.SetActive(forbid);
    }
}
