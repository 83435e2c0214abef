// Stand-in for the ad services (the base the SDK hub drives, and the two ad networks it knows).
// There is no network here: a rewarded ad is always ready and reports watched, and the answer
// travels back through TJSDK's OnADCallBack as the device's would. Banners, interstitials and
// native ads show nothing.
using System;
using UnityEngine;

public abstract class AdsBase : TJLogger
{
    public abstract void Init(string appId, string channel);
    public abstract void OnADCallback(string result);
    public abstract void ShowSplash(Action<bool> act);
    public abstract void ShowBanner(Action<bool> act);
    public abstract void CloseBanner();
    public abstract bool IsInsertReady();
    public abstract void ShowInsert(Action<bool> act);
    public abstract bool IsIncentReady();
    public abstract void ShowIncent(Action<bool> act);
    public abstract void ShowNative(Action<bool> act);
    public abstract void CloseNative();
    public abstract void RemoveAd();
}

public class LanmeiAds : AdsBase
{
    Action<bool> incentAct;

    public override void Init(string appId, string channel) { TJLog("ads ready: " + appId); }

    public override void OnADCallback(string result)
    {
        if (!result.StartsWith("Incent") || incentAct == null)
            return;
        Action<bool> act = incentAct;
        incentAct = null;
        act(result == "IncentWatched");
    }

    public override void ShowSplash(Action<bool> act) { }
    public override void ShowBanner(Action<bool> act) { }
    public override void CloseBanner() { }
    public override bool IsInsertReady() { return false; }
    public override void ShowInsert(Action<bool> act) { }
    public override bool IsIncentReady() { return true; }

    public override void ShowIncent(Action<bool> act)
    {
        incentAct = act;
        TJLog("rewarded ad shown");
        GameObject.Find("TJSDK").SendMessage("OnADCallBack", "IncentWatched");
    }

    public override void ShowNative(Action<bool> act) { }
    public override void CloseNative() { }
    public override void RemoveAd() { }
}

public class GdtAds : LanmeiAds
{
}
