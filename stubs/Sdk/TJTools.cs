// Stand-ins for the SDK's small services: its tools (quitting), the wake-up reminder, the share
// service, the leaderboard and the names of the SDK settings. There is no device here: sharing and
// the leaderboard reach nothing.
using System;
using UnityEngine;

public class TJTools : TJLogger
{
    public void QuitGame()
    {
        TJLog("quit");
        Application.Quit();
    }
}

public class AwakeAds : TJLogger
{
    public void Init(string time) { }
    public void SetTime(int time) { }
    public void OnAwakeResult(string result) { TJLog("awake: " + result); }
}

public enum Platform
{
    Weixin, Qq, Sina,
}

public class UMShareAndroid : TJLogger
{
    public void Init(string weixinKey, string weixinSecret, string qqKey, string qqSecret, string sinaKey, string sinaSecret) { }
    public void Share(string title, string content, string imagePath, string url, Action<bool> act) { Answer(act); }
    public void Share(string title, string content, string imagePath, string url, bool isSame, Action<bool> act) { Answer(act); }
    public void Share(Platform platform, string title, string content, string imagePath, string url, Action<bool> act) { Answer(act); }
    public void SetShare(Platform platform, string title, string content, string imagePath, string url) { }
    public void OnShareResult(string result) { TJLog("share: " + result); }

    void Answer(Action<bool> act)
    {
        if (act != null)
            act(false);
    }
}

public static class GameCenterManager
{
    public static void ShowLeardBoard() { Debug.Log("[TJSDK] no leaderboard here"); }
}

public static class DataType
{
    /// <summary>The display name of an SDKData field.</summary>
    public static string GetDataTypeName(string fieldName)
    {
        switch (fieldName)
        {
            case "ChannelId": return "渠道";
            case "TjAppKey": return "地区屏蔽Key";
            case "UMENG_APPKEY": return "友盟Key";
            case "TalkingDataKey": return "TalkingData Key";
            case "ReyunKey": return "热云Key";
            default: return fieldName;
        }
    }
}
