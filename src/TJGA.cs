/*
 * Sends the named analytics event to TJSDK with no extra data.
 */
using UnityEngine;

public class TJGA : MonoBehaviour
{
    //统计事件
    public static void Event(string _s)
    {
        TJSingleton<TJSDK>.Instance.AnalyzeEvent(_s, null);
    }
}
