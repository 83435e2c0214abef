/*
 * Replaces a Text's Chinese source string with its English line when SetCtrl.LanaguageID is 1. It
 * does this by an exact lookup in a fixed table, so ReCheck has to run after the code has written
 * the Chinese text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Re-localises its Text from the Chinese source string the code writes into it.
/// </summary>
public class LanguageCtrl : MonoBehaviour
{
    /// <summary>
    /// Keys match only whole strings: the key holding {0} matches that literal text, not one with a
    /// number filled in.
    /// </summary>
    static readonly Dictionary<string, string> English = new Dictionary<string, string>
    {
        { "维加斯计分", "Vegas" }, { "随机模式", "Random" }, { "活局牌局", "Winnable deal" }, { "每日挑战", "Daily challenge" },
        { "获胜", "Victory" }, { "失败", "Defeat" }, { "挑战", "Play" }, { "完成", "Done" },
        { "该功能暂未开放", "Coming soon" }, { "解锁相关主题即可解锁纸牌", "Unlock the matching theme to unlock these cards" },
        { "解锁相关主题即可解锁", "Unlock the matching theme to unlock this" }, { "赢得{0}场游戏解锁", "Win {0} games to unlock" },
        { "恭喜获得250金币", "You got 250 gold" }, { "恭喜获得800金币", "You got 800 gold" }, { "恭喜获得1800金币", "You got 1800 gold" },
        { "恭喜获得魔法棒x1", "You got 1 magic wand" }, { "恭喜获得魔法棒x5", "You got 5 magic wands" }, { "恭喜获得魔法棒x10", "You got 10 magic wands" },
        { "恢复购买成功", "Purchases restored" }, { "恭喜您解锁了所有主题", "All themes unlocked" },
    };

    public void ReCheck()
    {
        Text text = GetComponent<Text>();
        string english;
        // Another language ID, or a text not in the table, leaves the text as it is; a second call
        // on English text finds no key.
        if (SetCtrl.LanaguageID == 1 && English.TryGetValue(text.text, out english))
            text.text = english;
    }
}
