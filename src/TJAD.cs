/*
 * Shows a rewarded ad through TJSDK and runs callback only when it reports success.
 */
using UnityEngine;

public class TJAD : MonoBehaviour
{
    // 调用广告
    public static void RewardAD(System.Action callback)
    {
        TJSingleton<TJSDK>.Instance.ShowIncent((success) =>
        {
            if (success)
            {
                callback();
            }
        });
    }
}
