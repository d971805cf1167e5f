/*
 * Holds ad settings read once from the "AdsInfo" text asset in Resources and parsed with
 * JsonUtility into a shared instance. If loading or parsing throws, the stack trace is logged and
 * instance stays null. Plugins read their network IDs here, and Ads reads the banner, reward and
 * interstitial settings.
 */
using UnityEngine;

[System.Serializable]
public class AdsInfo
{

    public static AdsInfo instance;

    [System.Serializable]
    public class AdsID
    {
        public string bannerIDAndroid;

        public string interstitialIDAndroid;

        public string rewardIDAndroid;
        public string bannerIDIOS;

        public string interstitialIDIOS;

        public string rewardIDIOS;

        public string appKey;
    }

    /// <summary>
    /// Builds an ID set in code; the static constructor takes its values from the JSON instead.
    /// </summary>
    private static AdsID initAdmob()
    {
        AdsID admob = new AdsID();

        admob.bannerIDAndroid = "YOUR_ADMOB_BANNER_ID";
        admob.interstitialIDAndroid = "YOUR_ADMOB_INTERSTITIAL_ID";
        admob.rewardIDAndroid = "YOUR_ADMOB_REWARD_ID";

        admob.bannerIDIOS = string.Empty;

        admob.interstitialIDIOS = string.Empty;
        admob.rewardIDIOS = string.Empty;

        return admob;
    }

    private static AdsID initFaceBook()
    {
        AdsID faceBook = new AdsID();

        faceBook.bannerIDAndroid = string.Empty;

        faceBook.interstitialIDAndroid = string.Empty;

        faceBook.bannerIDIOS = string.Empty;

        faceBook.interstitialIDIOS = string.Empty;

        return faceBook;
    }

    private static AdsID initTencent()
    {
        AdsID tencent = new AdsID();

        tencent.bannerIDAndroid = "YOUR_TENCENT_BANNER_ID";

        tencent.interstitialIDAndroid = "YOUR_TENCENT_INTERSTITIAL_ID";

        tencent.appKey = "YOUR_TENCENT_APP_KEY";

        return tencent;
    }
    
    public AdsID admob;

    public AdsID facebook;

    public AdsID tencent;

    public AdsID baidu;

    public bool bannerEnable;

    public bool rewardEnable;

    /// <summary>
    /// Handed to each plugin's loadBanner; BaseAdsPlugin.BannerPos defines 0 as bottom and 1 as
    /// top.
    /// </summary>
    public int bannerPos;

    /// <summary>
    /// Seconds Ads waits after loadBanner before any ready plugin may show a banner.
    /// </summary>
    public int banneTimeOut;

    /// <summary>
    /// Minimum seconds between interstitials; a remote config overwrites it.
    /// </summary>
    public float interstitialInterval;

    static AdsInfo()
    {
        try
        {
            string txt = Resources.Load<TextAsset>("AdsInfo").text;
            instance = JsonUtility.FromJson<AdsInfo>(txt);
        }
        catch (System.Exception e)
        {
            Debug.LogError("load adsInfo error:" + e.StackTrace);

        }

    }

    private AdsInfo()
    {

    }
}
