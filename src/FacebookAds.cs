using System;
using AudienceNetwork;
using UnityEngine;

/// <summary>
/// Audience Network wrapper, reports as plugin index 1. Only Android IDs are read.
/// </summary>
public class FacebookAds : BaseAdsPlugin
{

    private AdView adView;

    private InterstitialAd interstitial;

    private bool interstitialLoaded;

    private bool bannerLoaded;

    private int bannerPos;

    public static FacebookAds instance;

    static AudienceNetwork.FBAdViewBridgeCallback bn;

    static FacebookAds()
    {
        GameObject go = new GameObject("facebookAds");
        go.transform.parent = Ads.instance.gameObject.transform;
        instance = go.AddComponent<FacebookAds>();
    }

    public override void showInterstitial()
    {
        if (isInterstitialReady())
        {
            interstitial.Show();
            // Cleared right away so the same ad cannot be shown twice.
            interstitialLoaded = false;
        }
    }

    public override bool isInterstitialReady()
    {
        return interstitial != null && interstitialLoaded;
    }

    public override void loadInterstitial()
    {

        String id = AdsInfo.instance.facebook.interstitialIDAndroid;
        // An empty ID turns the network off; nothing is loaded.
        if (id == string.Empty)
        {
            return;
        }
        // Each call makes a new ad object and sets new handlers, so the load retries below rebuild
        // it; the one it replaces is disposed.
        if (interstitial != null)
        {
            interstitial.Dispose();
        }
        interstitial = new InterstitialAd(id);
        interstitial.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitial.InterstitialAdDidLoad = delegate ()
        {
            interstitialLoaded = true;
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(1, AdsEvent.onADReceive);
            }
        };
        interstitial.InterstitialAdDidFailWithError = (string error) =>
        {
            Debug.Log("fb Interstitial ad failed to load with error: " + error);
            // Retries every 3 seconds with no limit.
            Invoke("loadInterstitial", 3f);
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(1, AdsEvent.onNoAD);
            }
        };
        interstitial.InterstitialAdDidClick = delegate ()
        {
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(1, AdsEvent.onADClicked);
            }
        };
        interstitial.interstitialAdDidClose = delegate ()
        {
            // Only this close handler is set, so one close starts one load and one closed event.
            interstitial.LoadAd();
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(1, AdsEvent.onADClosed);
            }
        };

        // Initiate the request to load the ad
        interstitial.LoadAd();
    }

    public override void showBanner()
    {
        if (isBannerReady())
        {
            // Top gives y = 0; bottom gives screen height in ad units minus 50, the banner height.
            // Example: convert(Screen.height) of 640 gives 590.
            adView.Show(this.bannerPos == BannerPos.TOP ? 0 : AudienceNetwork.Utility.AdUtility.convert(Screen.height) - 50);
        }
    }

    public override bool isBannerReady()
    {
        return this.bannerLoaded;
    }

    public override void loadBanner(int pos)
    {
        // The view is built once; later calls only reload it.
        if (adView == null)
        {
            this.bannerPos = pos;
            String id = AdsInfo.instance.facebook.bannerIDAndroid;
            if (id == string.Empty)
            {
                return;
            }
            adView = new AdView(id, AdSize.BANNER_HEIGHT_50);
            adView.Register(gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            adView.AdViewDidLoad = delegate ()
            {
                this.bannerLoaded = true;
                if (onBannerEvent != null)
                {
                    onBannerEvent(1, AdsEvent.onADReceive);
                }
            };
            adView.AdViewDidFailWithError = (string error) =>
            {
                // Retries every 3 seconds with no limit.
                Invoke("retryLoadBanner", 3f);
                Debug.Log("Ad view failed to load with error: " + error);
                if (onBannerEvent != null)
                {
                    onBannerEvent(1, AdsEvent.onNoAD);
                }
            };
            adView.AdViewWillLogImpression = delegate ()
            {

            };
            adView.AdViewDidClick = delegate ()
            {
                if (onBannerEvent != null)
                {
                    onBannerEvent(1, AdsEvent.onADClicked);
                }
            };

        }
        
        // Initiate the request to load the ad
        adView.LoadAd();
    }

    private void retryLoadBanner()
    {
        this.loadBanner(this.bannerPos);
    }

    public override void hideBanner()
    {
        // Disposes the view and drops it, so a later loadBanner builds a new one.
        if (adView != null)
        {
            adView.Dispose();
            adView = null;
            bannerLoaded = false;
        }
    }

}
