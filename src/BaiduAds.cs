/*
 * Drives an Android-side ad object through AndroidJavaObject and exposes it as a BaseAdsPlugin
 * that reports events under index 2. The static constructor parents its object under Ads' object,
 * then builds the Java object from the baidu IDs in AdsInfo, passing this object's name; the two
 * public listeners take the event names that come back. Interstitial status goes from NoAds to
 * ReadyToShow on a received ad, and to Showing on open, click, exposure or leaving the app. It
 * returns to NoAds on close or failure, and a new load follows. Failed banner loads retry every
 * three seconds.
 */
using System;
using UnityEngine;

public class BaiduAds : BaseAdsPlugin
{
    private AndroidJavaObject baiduAdsAndroid;
    
    
    private const string objectName = "BaiduAds";

    public static BaiduAds instance;

    /// <summary>
    /// Holds an AdsInterstitalStatus value; it starts at 0 (NoAds), so the first load is allowed.
    /// </summary>
    private int status;

    private int bannerPos;

    /// <summary>
    /// Set by the first received banner and never cleared here, so isBannerReady stays true
    /// afterwards.
    /// </summary>
    private bool bannerLoaded;

    static BaiduAds()
    {
        GameObject go = new GameObject(objectName);
        go.transform.parent = Ads.instance.gameObject.transform;
        instance = go.AddComponent<BaiduAds>();

        instance.init(AdsInfo.instance.baidu.appKey,AdsInfo.instance.baidu.bannerIDAndroid,AdsInfo.instance.baidu.interstitialIDAndroid);
    }

    private class AdsInterstitalStatus
    {
        public const int NoAds = 0;
        public const int ReadyToShow = 1;
        public const int Showing = 2;
    }

    /// <summary>
    /// Builds the Java wrapper around the current Unity activity; every other overridden method
    /// throws until this has run.
    /// </summary>
    void init(String appkey,String bannerID,String interstitialID)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        baiduAdsAndroid = new AndroidJavaObject("com.hawk.unitylib.BaiduAds", currentActivity, appkey, bannerID, interstitialID, objectName);

    }

    /// <summary>
    /// The position is only stored here; showBanner is what passes it to Java.
    /// </summary>
    public override void loadBanner(int pos)
    {
        this.bannerPos = pos;
        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }

        baiduAdsAndroid.Call("loadBanner");
    }

    public override bool isBannerReady(){

        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }

        return this.bannerLoaded;
    }

    public override void showBanner()
    {

        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }
        // Does nothing until a banner has been received.
        if (isBannerReady())
        {
            object[] args = new object[1] { this.bannerPos };
            baiduAdsAndroid.Call("showBanner", args);
        }
        
    }

    public override void hideBanner()
    {
        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }
        baiduAdsAndroid.Call("hideBanner");
    }

    public void onBannerEventListener(string eventArg)
    {
        // Each onNoAD schedules another load three seconds later. A received ad only marks the
        // banner ready, and Ads decides whether to show it.
        if (eventArg == "onNoAD")
        {
            Invoke("retryLoadBanner", 3f);
        }
        else if (eventArg == "onADReceive")
        {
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
        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }
        // Refuses while an ad is ready or showing, so a stray call cannot replace a loaded ad.
        if (status != AdsInterstitalStatus.NoAds)
        {
            Debug.Log("Baidu interstitial ads is ready or showing! can't load again!");
            return;
        }
        baiduAdsAndroid.Call("loadInterstitial");
        
    }

    public override void showInterstitial()
    {
        if (baiduAdsAndroid == null)
        {
            throw new Exception("BaiduAds not inited,please invoke init first!");
        }
        // A show request while not ReadyToShow is only logged.
        if (!isInterstitialReady())
        {
            Debug.Log("Baidu interstitial ads is not ready to show");
            return;
        }
        baiduAdsAndroid.Call("showInterstitial");
    }

    public void onInterstitialEventListener(string eventArg)
    {
        if (eventArg == "onADReceive")
        {
            status = AdsInterstitalStatus.ReadyToShow;
            
        }
        else if (eventArg == "onNoAD")
        {
            // Status must be NoAds before the retry, or loadInterstitial would refuse it.
            status = AdsInterstitalStatus.NoAds;
            Invoke("loadInterstitial", 3f);
        }
        else if (eventArg == "onADClosed")
        {
            // Reset before reloading for the same reason, so a fresh ad starts loading as soon as
            // one closes.
            status = AdsInterstitalStatus.NoAds;
            loadInterstitial();
        }
        else if (eventArg == "onADOpened")
        {
            // Every interaction event counts as showing, which blocks reloads until onADClosed or
            // onNoAD.
            status = AdsInterstitalStatus.Showing;
        }
        else if (eventArg == "onADLeftApplication")
        {
            status = AdsInterstitalStatus.Showing;
        }
        else if (eventArg == "onADClicked")
        {
            status = AdsInterstitalStatus.Showing;
        }else if (eventArg == "onADExposure")
        {
            status = AdsInterstitalStatus.Showing;
        }

        if (onInterstitialEvent != null)
        {
            onInterstitialEvent(2, eventArg);
        }
    }

    public override bool isInterstitialReady()
    {
        return status == AdsInterstitalStatus.ReadyToShow;
    }

}
