/// <summary>
/// Groups fixed string settings as const fields in a static class, so code reads them without an
/// instance; because C# copies const values into each assembly that uses them, changing one
/// requires rebuilding those callers as well.
/// </summary>
public static class SDKData
{
    public const string ChannelId = "taptap";

    public const string TjAppKey = "";

    public const string UMENG_APPKEY = "YOUR_UMENG_APPKEY";

    public const string TalkingDataKey = "YOUR_TALKINGDATA_KEY";

    public const string ReyunKey = "YOUR_REYUN_KEY";

    public const string GdtAppId = "";

    public const string GdtBannerKey = "";

    public const string GdtInsertKey = "";

    public const string GdtIncentInsertKey = "";

    public const string GdtNativeKey = "";

    public const string GdtSplashKey = "";

    public const string GdtIncentSplashKey = "";

    public const string WeixinKey = "";

    public const string WeixinSecret = "";

    public const string QqKey = "";

    public const string QqSecret = "";

    public const string SinaKey = "";

    public const string SinaSecret = "";

    public const string SharePath = "";

    public const string LanmeiAppId = "YOUR_LANMEI_APP_ID";

    public const string IapPayAppId = "YOUR_IAPPAY_APP_ID";

    /// <summary>
    /// This is a string even though its content is a digit, so callers receive text and must parse
    /// it if they need a number.
    /// </summary>
    public const string IapPayWaresId = "1";

    public const string IapPayPrivateKey = "YOUR_IAPPAY_PRIVATE_KEY";

    public const string IapPayPublicKey = "YOUR_IAPPAY_PUBLIC_KEY";
}
