/*
 * Defines the interface Ads uses for each ad network. The methods do nothing by default and the
 * readiness checks return false, so a plugin overrides only what it supports. Events are public
 * delegate fields carrying the plugin's index and an AdsEvent name, and Ads attaches to them with
 * +=.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseAdsPlugin : MonoBehaviour
{

    /// <summary>
    /// Event names as plain strings; the Baidu and Tencent listeners compare incoming names with
    /// the same literals.
    /// </summary>
    public class AdsEvent
    {
        public const string onADReceive = "onADReceive";

        public const string onNoAD = "onNoAD";

        public const string onADClosed = "onADClosed";

        public const string onADOpened = "onADOpened";

        public const string onADLeftApplication = "onADLeftApplication";

        public const string onADClicked = "onADClicked";

        public const string onADExposure = "onADExposure";

        public const string onADCloseOverlay = "onADCloseOverlay";

        public const string onADOpenOverlay = "onADOpenOverlay";

        public const string onADReward = "onADReward";
    }

    /// <summary>
    /// The values held in AdsInfo.bannerPos; FacebookAds places a TOP banner at the screen's top
    /// edge and any other value near the bottom.
    /// </summary>
    public class BannerPos
    {
        public const int TOP = 1;

        public const int Bottom = 0;

    }

    public delegate void onBannerListener(int pluginIndex, string eventName);

    public delegate void onInterstitialListener(int pluginIndex, string eventName);

    public delegate void onRewardListener(int pluginIndex, string eventName,GoogleMobileAds.Api.Reward args);

    public onInterstitialListener onInterstitialEvent;

    public onBannerListener onBannerEvent;

    public onRewardListener onRewardEvent;

    public virtual void showInterstitial() { }

    public virtual bool isInterstitialReady() { return false; }

    public virtual void loadInterstitial() { }
    
    public virtual bool isBannerReady() { return false; }

    public virtual void loadBanner(int pos) { }

    public virtual void showBanner() { }

    public virtual void hideBanner() { }

    public virtual void showRewardVideo() { }

    public virtual bool isRewardVideoReady() { return false; }

    public virtual void loadRewardVideo() { }

    
}
