// Stand-in for the publisher's analytics service: there is no service here, so every event is
// written to the log.
using System.Collections.Generic;
using System.Linq;

public class AnalyzaBase : TJLogger
{
}

public class TJAnalyze : AnalyzaBase
{
    public void Init(string channel, string appKey, string appId, string extraKey = null)
    {
        TJLog("analytics ready: " + channel);
    }

    public void Events(string eventName, Dictionary<string, string> dict = null)
    {
        TJLog("analytics event: " + eventName + (dict == null ? "" : " " + string.Join(",", dict.Select(p => p.Key + "=" + p.Value))));
    }

    public void EventsBegin(string eventName) { TJLog("analytics begin: " + eventName); }
    public void EventsEnd(string eventName) { TJLog("analytics end: " + eventName); }
    public void Pay(string price, string productDes, string productAmount) { TJLog("analytics pay: " + price + " " + productDes); }
    public void Economy(string itemName, string itemAmount, string itemTotalPrice) { TJLog("analytics economy: " + itemName); }
    public void Quest(string questId, string questStatu, string questType) { TJLog("analytics quest: " + questId); }
    public void QuitGame() { TJLog("analytics quit"); }
}
