/*
 * Wraps an Android Java object that reports whether ads are switched on. Init builds it once,
 * registers the callback names and passes the key. The Java side then calls OnADLocCallBack, and
 * GetAdLocState returns UnInit until that first callback arrives.
 */
using UnityEngine;

public class AdLocation : TJLogger
{
    public enum AdLocState
    {
        UnUse = 0,
        UnInit = 1,
        Open,
        Close,
    }

    private AndroidJavaObject jo;

    private AdLocState adLocState = AdLocState.UnInit;

    public void Init(string key)
    {
        if (jo == null)
        {
            jo = new AndroidJavaObject("com.location.Main");

            jo.CallStatic("setCallBack", new object[] { "TJSDK", "OnADLocCallBack" });

            jo.CallStatic("init", key);
        }
    }

    public void OnADLocCallBack(string result)
    {
        TJLog("广告开关回调：" + result);
        // Only "on" opens; "off", "error" and any other value all close.
        switch (result)
        {
            case "on":
                adLocState = AdLocState.Open;
                break;

            case "off":
                adLocState = AdLocState.Close;
                break;

            case "error":
                adLocState = AdLocState.Close;
                break;

            default:
                adLocState = AdLocState.Close;
                break;
        }
        TJLog("广告开关回调：" + adLocState.ToString());
    }

    public AdLocState GetAdLocState()
    {
        return adLocState;
    }
}
