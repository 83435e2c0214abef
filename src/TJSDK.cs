/*
 * Creates, owns and forwards calls to the game's helpers for analytics, sharing, ads, payment,
 * ad-region blocking, wake-up hints and general tools. Start runs Init, which builds each helper
 * in turn. Ad calls are spread over the providers in adsList. With one provider, every call goes
 * straight to it. With two or more, each ad format keeps a round-robin turn index and records the
 * chosen provider in a cur index. Raw string results such as OnADCallBack, OnPayResult and
 * OnShareResult are handed back to the helper that made the request; for ads, the cur indexes
 * decide which one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// Derives from TJSingleton&lt;TJSDK&gt;; the Unity messages Start and OnDestroy drive its setup
/// and teardown.
/// </summary>
public class TJSDK : TJSingleton<TJSDK> {

    TJAnalyze analyze;
    AnalyzaBase channelAnalyza;

    UMShareAndroid share;

    PayBase pay;

    AdLocation adLocation;

    AwakeAds awakeHint;

    TJTools tools;

    /// <summary>
    /// Providers in the order InitAds adds them. Every cur and turn value below is a position in
    /// this list or in a ready list, so the order must stay fixed once ads have been shown.
    /// </summary>
    List<AdsBase> adsList = new List<AdsBase>();
    /// <summary>
    /// Rebuilt by IsInsertReady and IsIncentReady; each holds the adsList positions of the
    /// providers that reported ready at the last check.
    /// </summary>
    List<int> insertReadyList = new List<int>();
    List<int> incentReadyList = new List<int>();
    List<int> splashReadyList = new List<int>();

    /// <summary>
    /// Position in adsList of the provider last used for each format, or -1 before any provider has
    /// been chosen. OnADCallBack uses these to route results when there are two or more providers.
    /// </summary>
    int curBannerIndex = -1;
    int curInsertIndex = -1;
    int curIncentIndex = -1;
    int curVideoIndex = -1;
    int curNativeIndex = -1;
    int curSplashIndex = -1;

    /// <summary>
    /// Round-robin cursor for each format, where -1 means the next pick is random. For banners it
    /// indexes adsList. For insert and incent it indexes the ready list, so the same turn value can
    /// map to a different provider as readiness changes.
    /// </summary>
    int turnBannerIndex = -1;
    int turnInsertIndex = -1;
    int turnIncentIndex = -1;
    int turnVideoIndex = -1;
    int turnNativeIndex = -1;
    int turnSplashIndex = -1;

    /// <summary>
    /// Unity calls Start once, before the first frame update, so the helpers exist only from that
    /// point on.
    /// </summary>
    void Start() {
        Init();
    }

    /// <summary>
    /// 初始化一切SDK组件(按需修改)
    /// </summary>
    void Init() {
        // Each step has its own try block, so an exception in one helper is logged and the later
        // steps still run. A helper whose step threw stays null.
        try {
            ShowSDKData();
        }catch(Exception e) {
            TJLogError("打印数据错误:" + e.Message);
        }
        try {
            InitAnalyze();
        }catch(Exception e) {
            TJLogError("统计初始化错误:" + e.Message);
        }
        try {
            InitShare();
        }catch(Exception e) {
            TJLogError("分享初始化错误:" + e.Message);
        }
        try {
            InitAds();
        }catch(Exception e) {
            TJLogError("广告初始化错误:" + e.Message);
        }
        try {
            InitPay();
        }catch(Exception e) {
            TJLogError("支付初始化错误:" + e.Message);
        }
        try {
            InitAdLocation();
        }catch(Exception e) {
            TJLogError("地区屏蔽初始化错误:" + e.Message);
        }
        try {
            InitAwake();
        } catch (Exception e) {
            TJLogError("唤醒初始化错误:" + e.Message);
        }
        try {
            InitTools();
        } catch (Exception e) {
            TJLogError("番茄工具初始化错误:" + e.Message);
        }
    }

    /// <summary>
    /// 显示sdk信息
    /// </summary>
    void ShowSDKData() {
        // Field values are read with a null target, so SDKData's fields are expected to be static.
        FieldInfo[] fInfos = typeof(SDKData).GetFields();
        string log = "\n#################### 以下是SDK信息 ####################\n";
        foreach(var field in fInfos) {
            // Each line shows the label from DataType.GetDataTypeName for the field name, followed
            // by the field's current value.
            log += string.Format("### {0}: {1}\n", DataType.GetDataTypeName(field.Name),
                    typeof(SDKData).GetField(field.Name).GetValue(null));
        }
        log += "#################### 以上是SDK信息 ####################\n";
        TJLog(log);
    }

    /// <summary>
    /// 获取SDK信息
    /// </summary>
    /// <param name="valueName">变量名称</param>
    /// <returns></returns>
    string GetSDKDataValue(string valueName) {
        // Returns null when SDKData has no public field with that name. The Init methods use this
        // to treat an absent field as switching an optional feature off.
        string str = null;
        if (typeof(SDKData).GetField(valueName) != null) {
            str = typeof(SDKData).GetField(valueName).GetValue(null).ToString();
        }
        return str;
    }

    /// <summary>
    /// 初始化统计
    /// </summary>
    void InitAnalyze() {
        analyze = new TJAnalyze();
        string reyunKey = GetSDKDataValue("ReyunKey");
        // When SDKData defines ReyunKey, its value selects the four-argument Init overload;
        // otherwise the three-argument form is used.
        if (reyunKey != null) {
            analyze.Init("taptap", "ANALYTICS_APP_KEY", "ANALYTICS_APP_ID", reyunKey);
        }else {
            analyze.Init("taptap", "ANALYTICS_APP_KEY", "ANALYTICS_APP_ID");
        }
        TJLog("初始化统计完成");
    }

    /// <summary>
    /// 初始化分享
    /// </summary>
    void InitShare() {
        share = new UMShareAndroid();
        share.Init("", "", "", "", "", "");
        TJLog("初始化分享完成");
    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    void InitAds() {
        // Clearing first means a repeated InitAds call rebuilds the list instead of adding
        // duplicate providers.
        adsList.Clear();

        //使用蓝莓
        AdsBase lanmeiAds = new LanmeiAds();
        // Only one provider is added, so every ad method below takes its single-provider branch.
        lanmeiAds.Init("AD_APP_ID", "taptap");
        TJLog("蓝莓 广告初始化完成");
        adsList.Add(lanmeiAds);
    }

    /// <summary>
    /// 初始化支付,只初始化了一个支付
    /// </summary>
    void InitPay() {
        //设置为爱贝支付
        pay = new IapPay();
        // Only one payment helper is created. PayAndroid and OnPayResult both forward to it.
        pay.Init("PAY_APP_ID", "1", "PAY_PLATFORM_PUBLIC_KEY", "PAY_APP_PRIVATE_KEY", "1");
        TJLog("爱贝 支付初始化完成");
    }

    /// <summary>
    /// 初始化广告位屏蔽
    /// </summary>
    void InitAdLocation() {
        //必须要有这个已定义变量
        if (typeof(SDKData).GetField("TjAppKey") != null) {
            // Reached only when SDKData defines TjAppKey. Without it, adLocation stays null and
            // GetAdLocState reports UnUse.
            adLocation = new AdLocation();
            adLocation.Init(typeof(SDKData).GetField("TjAppKey").GetValue(null).ToString());
            TJLog("地区屏蔽初始化完成");
        }
    }

    /// <summary>
    /// 初始化唤醒
    /// </summary>
    void InitAwake() {
        //必须要有这个已定义变量
        if (typeof(SDKData).GetField("AwakeTime") != null) {
            // Reached only when SDKData defines AwakeTime. SetAwakeTime and OnAwakeResult use
            // awakeHint directly, so they rely on this field being present.
            awakeHint = new AwakeAds();
            awakeHint.Init(typeof(SDKData).GetField("AwakeTime").GetValue(null).ToString());
            TJLog("唤醒提示初始化完成");
        }
    }

    /// <summary>
    /// 初始化番茄工具类,初始化内部没用工具统一写在一起
    /// </summary>
    void InitTools() {
        tools = new TJTools();
        TJLog("番茄工具初始化完成");
    }

    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="event_name"></param>
    /// <param name="dict"></param>
    public void AnalyzeEvent(string event_name, Dictionary<string, string> dict = null) {

        // The event is logged even when analytics was not set up; the null check then makes the
        // call a no-op. A null dict is passed through as it is.
        TJLog("统计事件:" + event_name);
        if (analyze == null) {
            return;
        }
        analyze.Events(event_name, dict);
    }

    /// <summary>
    /// 统计事件开始
    /// </summary>
    /// <param name="event_name"></param>
    public void AnalyzeEventBegin(string event_name) {
        TJLog("统计事件开始:" + event_name);
        if (analyze == null) {
            return;
        }
        analyze.EventsBegin(event_name);
    }

    /// <summary>
    /// 统计事件结束
    /// </summary>
    /// <param name="event_name"></param>
    public void AnalyzeEventEnd(string event_name) {
        TJLog("统计事件结束:" + event_name);
        if (analyze == null) {
            return;
        }
        analyze.EventsEnd(event_name);
    }

    /// <summary>
    /// Price and amounts are passed on as strings without parsing. productAmount may be left null.
    /// </summary>
    public void AnalyzePay(string price, string productDes, string productAmount = null) {
        TJLog("支付统计");
        if (analyze == null) {
            return;
        }
        analyze.Pay(price, productDes, productAmount);
    }

    public void AnalyzeEconomy(string itemName, string itemAmount, string itemTotalPrice) {
        TJLog("游戏货币交易");
        if (analyze == null) {
            return;
        }
        analyze.Economy(itemName, itemAmount, itemTotalPrice);
    }

    public void AnalyzeQuest(string questId, string questStatu, string questType) {
        TJLog("统计玩家任务、关卡数据");
        if (analyze == null) {
            return;
        }
        analyze.Quest(questId, questStatu, questType);
    }

    /// <summary>
    /// 广告回调
    /// </summary>
    /// <param name="result"></param>
    void OnADCallBack(string result) {
        // With one provider, every result goes to it. With more, the first keyword found picks the
        // provider, checked in the order Banner, Insert, Incent, Splash, Video, Native. A result
        // that contains both "Insert" and "Video" therefore goes to the insert provider. A result
        // that contains none of these keywords is dropped.
        TJLog("广告回调:" + result);
        if(adsList.Count == 1) {
            adsList[0].OnADCallback(result);
        }else if(adsList.Count >= 2) {
            if (result.Contains("Banner")) {
                adsList[curBannerIndex].OnADCallback(result);
            }else if (result.Contains("Insert")) {
                adsList[curInsertIndex].OnADCallback(result);
            }else if (result.Contains("Incent")) {
                adsList[curIncentIndex].OnADCallback(result);
            }else if (result.Contains("Splash")) {
                adsList[curSplashIndex].OnADCallback(result);
            }else if (result.Contains("Video")) {
                adsList[curVideoIndex].OnADCallback(result);
            }else if (result.Contains("Native")) {
                adsList[curNativeIndex].OnADCallback(result);
            }
        }
    }

    /// <summary>
    /// With several providers, only GdtAds entries show a splash. Each GdtAds entry is asked in
    /// turn, so curSplashIndex ends at the last one. If there is none, nothing is shown and act is
    /// not called here.
    /// </summary>
    public void ShowSplash(System.Action<bool> act = null) {
        TJLog("展示 开屏 广告");
        if(adsList.Count == 1) {
            adsList[0].ShowSplash(act);
        }
        if(adsList.Count >= 2) {
            for(int i = 0; i < adsList.Count; i++) {
                if(adsList[i] is GdtAds) {
                    curSplashIndex = i;
                    adsList[i].ShowSplash(act);
                }
            }
        }
    }

    public void ShowBanner(System.Action<bool> act = null) {
        TJLog("展示 横幅 广告");
        if (adsList.Count == 1) {
            adsList[0].ShowBanner(act);
        }
        if (adsList.Count >= 2) {
            // Example with three providers: the first call picks a random start, say 2, and later
            // calls go 0, 1, 2, 0, wrapping at Count.
            if (turnBannerIndex == -1) {
                turnBannerIndex = UnityEngine.Random.Range(0, adsList.Count);
            }else {
                turnBannerIndex += 1;
                if (turnBannerIndex >= adsList.Count) {
                    turnBannerIndex = 0;
                }
            }
            // The previous banner is closed only when the rotation moved to a different provider,
            // so only one provider shows a banner at a time.
            if (curBannerIndex != -1 && turnBannerIndex != curBannerIndex) {
                adsList[curBannerIndex].CloseBanner();
            }
            curBannerIndex = turnBannerIndex;
            adsList[curBannerIndex].ShowBanner(act);
        }
    }

    public void CloseBanner() {
        TJLog("关闭 横幅 广告");
        if (adsList.Count == 1) {
            adsList[0].CloseBanner();
        }
        // The >= 0 test skips closing when no banner has been shown yet with several providers.
        if(adsList.Count >= 2 && curBannerIndex >= 0) {
            adsList[curBannerIndex].CloseBanner();
        }
    }


    /// <summary>
    /// Asks every provider and, as a side effect, rebuilds insertReadyList. ShowInsert calls it to
    /// refresh that list just before picking a provider.
    /// </summary>
    public bool IsInsertReady() {
        TJLog("判断 插屏 广告状态");
        if (adsList.Count == 1) {
            return adsList[0].IsInsertReady();
        }
        if (adsList.Count >= 2) {
            insertReadyList.Clear();
            for (int i = 0; i < adsList.Count; i++) {
                if (adsList[i].IsInsertReady()) {
                    insertReadyList.Add(i);
                }
            }
            return insertReadyList.Count > 0;
        }
        return false;
    }

    public void ShowInsert(System.Action<bool> act = null) {
        TJLog("展示 插屏");
        if (adsList.Count == 1) {
            // With a single provider that is not ready, the call does nothing and act is not
            // invoked.
            if (adsList[0].IsInsertReady()) {
                adsList[0].ShowInsert(act);
            }
        }else if (adsList.Count >= 2) {
            if (IsInsertReady()) {
                if (turnInsertIndex == -1) {
                    // The turn indexes the ready list, not adsList. Example: with a ready list of
                    // [0,2] and turn 1, provider 2 is shown. If the next list is [0,1,2], turn
                    // becomes 2, which is provider 2 again. Incrementing and then wrapping keeps
                    // turn within the current list.
                    turnInsertIndex = UnityEngine.Random.Range(0, insertReadyList.Count);
                }else {
                    turnInsertIndex += 1;
                    if (turnInsertIndex >= insertReadyList.Count) {
                        turnInsertIndex = 0;
                    }
                }
                // Converts the ready-list position into an adsList position so that OnADCallBack
                // can route the insert result back to this provider.
                curInsertIndex = insertReadyList[turnInsertIndex];
                adsList[curInsertIndex].ShowInsert(act);
            } else {
                TJLogError("无可用插屏");
            }
        }
    }

    public bool IsIncentReady() {
        TJLog("判断 激励 视频广告状态");
        if (adsList.Count == 1) {
            return adsList[0].IsIncentReady();
        }
        if (adsList.Count >= 2) {
            incentReadyList.Clear();
            for (int i = 0; i < adsList.Count; i++) {
                if (adsList[i].IsIncentReady()) {
                    incentReadyList.Add(i);
                }
            }
            return incentReadyList.Count > 0;
        }
        return false;
    }

    public void ShowIncent(System.Action<bool> act = null) {
        TJLog("展示 激励 视频");
        if (adsList.Count == 1) {
            if (adsList[0].IsIncentReady()) {
                adsList[0].ShowIncent(act);
            }
        } else if (adsList.Count >= 2) {
            if (IsIncentReady()) {
                if (turnIncentIndex == -1) {
                    // Same rotation as for inserts, but over incentReadyList, which IsIncentReady
                    // has just rebuilt.
                    turnIncentIndex = UnityEngine.Random.Range(0, incentReadyList.Count);
                }else {
                    turnIncentIndex += 1;
                    if (turnIncentIndex >= incentReadyList.Count) {
                        turnIncentIndex = 0;
                    }
                }
                curIncentIndex = incentReadyList[turnIncentIndex];
                adsList[curIncentIndex].ShowIncent(act);
            } else {
                TJLogError("无可用激励视频");
            }
        }
    }

    public void ShowNative(System.Action<bool> act = null) {
        TJLog("展示 原生 广告");
        // The provider count is not checked here; every GdtAds entry is asked to show, and
        // curNativeIndex is left at the last one.
        for(int i=0;i < adsList.Count; i++) {
            if(adsList[i] is GdtAds) {
                curNativeIndex = i;
                adsList[i].ShowNative(act);
            }
        }
    }

    public void CloseNative() {
        TJLog("关闭 原生 广告");
        // Stays -1 until ShowNative has found a GdtAds entry, so closing before that does nothing.
        if (curNativeIndex >= 0) {
            adsList[curNativeIndex].CloseNative();
        }
    }

    /// <summary>
    /// 移除广告
    /// </summary>
    public void RemoveAd() {
        TJLog("移除广告");
        // Only the first GdtAds entry is told to remove ads; the break stops the search there.
        for (int i = 0; i < adsList.Count; i++) {
            if (adsList[i] is GdtAds) {
                adsList[i].RemoveAd();
                break;
            }
        }
    }

    /// <summary>
    /// Android 支付
    /// </summary>
    /// <param name="moneyAmount"></param>
    /// <param name="productName"></param>
    /// <param name="productDesc"></param>
    /// <param name="payCallBack"></param>
	public void PayAndroid(string moneyAmount, string productName, string productDesc, System.Action<bool> payCallBack) {
        TJLog("Android 支付金额:" + moneyAmount + ",商品名称:" + productName + ",商品描述:" + productDesc);
        // pay is null when InitPay threw. The request is then only logged and payCallBack is not
        // invoked.
        if(pay != null) {
            pay.Pay(moneyAmount, productName, productDesc, payCallBack);
        }else {
            TJLog("支付未初始化");
        }
	}

    /// <summary>
    /// Apple 支付
    /// </summary>
    /// <param name="index"></param>
    /// <param name="payCallBack"></param>
    public void PayApple(int index, ApplePay.PayCallback payCallBack) {
        TJLog("苹果支付编码:" + index);
        // Apple purchases do not use the pay field. They go straight to the static ApplePay by
        // product index, whether or not Init succeeded.
        ApplePay.Buy(index, payCallBack);
    }

    public void RestoreApple(int index, ApplePay.PayCallback payCallBack) {
        TJLog("苹果恢复购买支付编码:" + index);
        ApplePay.Restore(index, payCallBack);
    }

    /// <summary>
    /// Forwards the raw result string to the single payment helper, so it depends on InitPay having
    /// succeeded.
    /// </summary>
    void OnPayResult(string result) {
        TJLog("支付回调:" + result);
        pay.OnPayResult(result);
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="imaPath"></param>
    /// <param name="url"></param>
    /// <param name="act"></param>
	public void Share(string title, string content, string imaPath, string url, System.Action<bool> act = null) {
        // The Share overloads forward their arguments unchanged to the share helper created in
        // InitShare.
        share.Share(title, content, imaPath, url, act);
    }

    public void Share(string title, string content, string imagePath, string url, bool isSame, System.Action<bool> act = null) {
        share.Share(title, content, imagePath, url, isSame, act);
    }

    public void Share(Platform platform, string title, string content, string imagePath, string url, System.Action<bool> act = null) {
        share.Share(platform, title, content, imagePath, url, act);
    }

    public void SetShare(Platform platform, string title, string content, string imagePath, string url) {
        share.SetShare(platform, title, content, imagePath, url);
    }

    /// <summary>
    /// 分享结果
    /// </summary>
    /// <param name="result"></param>
    void OnShareResult(string result) {
        share.OnShareResult(result);
    }

    /// <summary>
    /// 获取广告屏蔽状态
    /// </summary>
    /// <returns></returns>
    public AdLocation.AdLocState GetAdLocState() {
        // UnUse also stands for "region blocking not configured", because adLocation is created
        // only when SDKData defines TjAppKey.
        if(adLocation != null) {
            return adLocation.GetAdLocState();
        }
        return AdLocation.AdLocState.UnUse;
    }

    /// <summary>
    /// 广告屏蔽回调
    /// </summary>
    /// <param name="result"></param>
    void OnADLocCallBack(string result) {
        // Expects InitAdLocation to have created adLocation before any result arrives.
        adLocation.OnADLocCallBack(result);
    }

    /// <summary>
    /// 设置唤醒间隔
    /// </summary>
    /// <param name="time"></param>
    public void SetAwakeTime(int time) {
        awakeHint.SetTime(time);
    }

    /// <summary>
    /// 开始提示结果
    /// </summary>
    /// <param name="result"></param>
    void OnAwakeResult(string result) {
        awakeHint.OnAwakeResult(result);
    }


    public void CommitScore(int score) {

    }

    /// <summary>
    /// 展示排行榜
    /// </summary>
    public void ShowLeardBoard() {
        // Goes straight to the static GameCenterManager and does not depend on Init.
        GameCenterManager.ShowLeardBoard();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame() {
        TJLog("准备退出游戏");
        // Quitting is delegated to the tools helper created at the end of Init.
        tools.QuitGame();
    }

    /// <summary>
    /// Unity calls OnDestroy when this object is destroyed, and the analytics helper is told that
    /// the game session is ending.
    /// </summary>
    void OnDestroy() {
        TJLog("终结游戏");
        analyze.QuitGame();
    }
}
