/*
 * Wraps an Android-side ad object through AndroidJavaObject as a BaseAdsPlugin, reporting its
 * banner and interstitial events under index 2. The static constructor parents the object under
 * Ads' object and builds the Java wrapper from the tencent IDs in AdsInfo, passing its own object
 * name. The public listeners receive event names as strings. A small status value gates
 * interstitial loads and shows: NoAds allows a load, a received ad makes it ReadyToShow,
 * interactions mark it Showing, and close or failure resets it and reloads. Failed banners retry
 * every three seconds.
 */
using System;
using UnityEngine;

public class TencentAds : BaseAdsPlugin
{
    private AndroidJavaObject tencentAdsAndroid;

    
    
    private const string objectName = "TencentAds";

    public static TencentAds instance;

    /// <summary>
    /// Holds an AdsInterstitalStatus value; the default 0 means NoAds, so the first
    /// loadInterstitial goes through.
    /// </summary>
    private int status;

    private int bannerPos;

    /// <summary>
    /// Set by the first received banner and never reset in this class.
    /// </summary>
    private bool bannerLoaded;

    static TencentAds()
    {
        GameObject go = new GameObject(objectName);
        go.transform.parent = Ads.instance.gameObject.transform;
        instance = go.AddComponent<TencentAds>();

        instance.init(AdsInfo.instance.tencent.appKey,AdsInfo.instance.tencent.bannerIDAndroid,AdsInfo.instance.tencent.interstitialIDAndroid);
    }

    private class AdsInterstitalStatus
    {
        public const int NoAds = 0;
        public const int ReadyToShow = 1;
        public const int Showing = 2;
    }

    /// <summary>
    /// Each overridden method checks for the object built here and throws without it.
    /// </summary>
    void init(String appkey,String bannerID,String interstitialID)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        tencentAdsAndroid = new AndroidJavaObject("com.hawk.unitylib.TencentAds", currentActivity, appkey, bannerID, interstitialID, objectName);

    }

    /// <summary>
    /// The position is stored for showBanner. The Java loader is always given the fixed value 30,
    /// whatever pos is.
    /// </summary>
    public override void loadBanner(int pos)
    {
        this.bannerPos = pos;
        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }

        object[] args = new object[1] { 30 };
        tencentAdsAndroid.Call("loadTencentBanner", args);
    }

    public override bool isBannerReady(){

        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }

        return this.bannerLoaded;
    }

    public override void showBanner()
    {

        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }
        // Skips the call until a banner has arrived, so an early showBanner is silently ignored.
        if (isBannerReady())
        {
            object[] args = new object[1] { this.bannerPos };
            tencentAdsAndroid.Call("showTenecentBanner", args);
        }
    }

    /// <summary>
    /// Always calls Java, even when no banner is loaded.
    /// </summary>
    public override void hideBanner()
    {
        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }
        tencentAdsAndroid.Call("hideTencentBanner");
    }

    public void onBannerEventListener(string eventArg)
    {
        if (eventArg == "onNoAD")
        {
            // Every onNoAD schedules another load three seconds later, with no limit on attempts.
            Invoke("retryLoadBanner", 3f);
        }
        else if (eventArg == "onADReceive")
        {
            // Only marks the banner ready; Ads' banner listener decides whether to show it.
            this.bannerLoaded = true;
        }

        if (onBannerEvent != null)
        {
            onBannerEvent(2, eventArg);
        }
    }

    private void retryLoadBanner()
    {
        this.loadBanner(this.bannerPos);
    }

    public override void loadInterstitial()
    {
        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }
        // Only NoAds permits a load, so repeated calls while an ad is loaded or on screen are
        // ignored.
        if (status != AdsInterstitalStatus.NoAds)
        {
            Debug.Log("Tencent interstitial ads is ready or showing! can't load again!");
            return;
        }
        tencentAdsAndroid.Call("loadTencentInterstitial");
        
    }

    public override void showInterstitial()
    {
        if (tencentAdsAndroid == null)
        {
            throw new Exception("TencentAds not inited,please invoke init first!");
        }
        // Not ready means nothing is shown; the caller gets no return value or event for it.
        if (!isInterstitialReady())
        {
            Debug.Log("Tencent interstitial ads is not ready to show");
            return;
        }
        tencentAdsAndroid.Call("showTencentInterstitial");
    }

    public void onInterstitialEventListener(string eventArg)
    {
        if (eventArg == "onADReceive")
        {
            status = AdsInterstitalStatus.ReadyToShow;
            
        }
        else if (eventArg == "onNoAD")
        {
            // Back to NoAds first, or the delayed loadInterstitial would be refused.
            status = AdsInterstitalStatus.NoAds;
            Invoke("loadInterstitial", 3f);
        }
        else if (eventArg == "onADClosed")
        {
            // Same reset, so the next ad loads right after one is closed.
            status = AdsInterstitalStatus.NoAds;
            loadInterstitial();
        }
        else if (eventArg == "onADOpened")
        {
            // Open, left-app, click and exposure all count as showing, which blocks loads until
            // the ad closes or fails.
            status = AdsInterstitalStatus.Showing;
        }
        else if (eventArg == "onADLeftApplication")
        {
            status = AdsInterstitalStatus.Showing;
        }
        else if (eventArg == "onADClicked")
        {
            status = AdsInterstitalStatus.Showing;
        }
        else if (eventArg == "onADExposure")
        {
            status = AdsInterstitalStatus.Showing;
        }

        if (onInterstitialEvent != null)
        {
            onInterstitialEvent(2,eventArg);
        }
    }

    public override bool isInterstitialReady()
    {
        // Only a received, not yet shown ad counts as ready.
        return status == AdsInterstitalStatus.ReadyToShow;
    }

}
