// Stand-in for the billing services (the SDK hub's payment base, its Android payment service and
// the Apple store). There is no store here: every payment answers unpaid, through TJSDK's
// OnPayResult as the device's would. Only a test's own call to AnswerPaidInTest makes it answer paid.
using System;
using UnityEngine;

public abstract class PayBase : TJLogger
{
    public abstract void Init(string appId, string waresId, string publicKey, string privateKey, string channel);
    public abstract void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack);
    public abstract void OnPayResult(string result);
}

public class IapPay : PayBase
{
    static bool answerPaid;
    Action<bool> callBack;

    /// <summary>For tests alone: the next payments answer paid.</summary>
    public static void AnswerPaidInTest(bool paid)
    {
        answerPaid = paid;
    }

    public override void Init(string appId, string waresId, string publicKey, string privateKey, string channel) { TJLog("pay ready: " + appId); }

    public override void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack)
    {
        callBack = payCallBack;
        GameObject.Find("TJSDK").SendMessage("OnPayResult", answerPaid ? "paid" : "unpaid");
    }

    public override void OnPayResult(string result)
    {
        Action<bool> act = callBack;
        callBack = null;
        if (act != null)
            act(result == "paid");
    }
}

public static class ApplePay
{
    public delegate void PayCallback(bool success);

    public static void Buy(int index, PayCallback payCallback) { payCallback(false); }
    public static void Restore(int index, PayCallback payCallback) { payCallback(false); }
}
