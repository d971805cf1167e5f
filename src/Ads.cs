/*
 * Routes ad requests from the game to a list of ad plugins, and relays the plugins' banner,
 * interstitial and reward callbacks out through its own events. Its static constructor builds a
 * persistent object, registers the plugins and subscribes to their events, then starts
 * interstitial and rewarded loads. Banners load five seconds after Start unless init receives a
 * config first. getOrder picks the plugin order from the Android part of the config, by country
 * when one matches, and showInterstitial and showRewardVideo walk that order to the first ready
 * plugin. The no-ads flag and the last interstitial time live in PlayerPrefs, so they survive
 * restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using AudienceNetwork;


public class Ads : MonoBehaviour
{

    private const string objectName = "Ads";

    public static Ads instance;

    /// <summary>
    /// Null until init receives a parsed config; while it is null, getOrder returns [0].
    /// </summary>
    private AdsRemoteConfig.AdsConfig config;

    public event BaseAdsPlugin.onInterstitialListener onInterstitialEvent;

    public event BaseAdsPlugin.onBannerListener onBannerEvent;

    public event BaseAdsPlugin.onRewardListener onRewardEvent;

    /// <summary>
    /// Set when bannerTimeOut runs with no banner shown. From then on, any plugin's received banner
    /// may be shown, not only the one first in order.
    /// </summary>
    private bool bannerTimeOuted;

    /// <summary>
    /// Nothing in this class clears it, so once one banner is shown neither the receive handler nor
    /// the timeout shows another, even after hideBanner.
    /// </summary>
    private bool bannerShowed;

    /// <summary>
    /// The plugin whose banner is on screen. hideBanner acts only on it, so hideBanner does nothing
    /// before any banner has appeared.
    /// </summary>
    private BaseAdsPlugin currentBannerPlugin;

    private bool noAds;

    /// <summary>
    /// Keeps a config that arrives after the banner load has begun from loading banners a second
    /// time.
    /// </summary>
    private bool loadBannerInvoked;

    public List<BaseAdsPlugin> adsPlugins = new List<BaseAdsPlugin>();    

    /// <summary>
    /// Compared case-insensitively with config country names in getOrder; stays "US" unless the
    /// country lookup sets it.
    /// </summary>
    private String country = "US";

    /// <summary>
    /// Runs on first use of Ads, before Start. DontDestroyOnLoad keeps the object and its plugins
    /// alive across scene loads, which the delayed Invoke calls depend on.
    /// </summary>
    static Ads()
    {
        GameObject go = new GameObject(objectName);
        DontDestroyOnLoad(go);
        instance = go.AddComponent<Ads>();

        // A plugin's position in this list is the index that order entries select. The list starts
        // with a single entry, so any larger index in an order falls back to it.
        instance.adsPlugins.Add(AdmobAds.instance);

        foreach (BaseAdsPlugin plugin in instance.adsPlugins)
        {
            plugin.onBannerEvent += instance.onBannerEventListener;
            plugin.onInterstitialEvent += instance.onInterstitialEventListener;
            plugin.onRewardEvent += instance.onRewardEventListener;
            plugin.loadInterstitial();
            // Rewarded videos are preloaded only when AdsInfo enables them.
            if (AdsInfo.instance.rewardEnable)
            {
                plugin.loadRewardVideo();
            }
        }

        // Read once at startup; setNoAds writes the same key.
        instance.noAds = PlayerPrefs.GetInt("no_ads", 0) == 1 ? true : false;

        
    }

    private void Start()
    {
        // Fallback banner load. A later init with a config cancels this and loads at once instead.
        Invoke("loadBanner", 5f);
    }

    /// <summary>
    /// AdsRemoteConfig calls this with null first and later with the remote or default config. A
    /// config sets the interstitial interval each time, but only the first one that arrives before
    /// banners start loading applies showBanner and triggers the load.
    /// </summary>
    public void init(AdsRemoteConfig.AdsConfig config)
    {
        this.config = config;
        if (config != null)
        {
            AdsInfo.instance.interstitialInterval = config.interstitialInterval;
            if (!loadBannerInvoked)
            {
                CancelInvoke("loadBanner");
                AdsInfo.instance.bannerEnable = config.showBanner;
                loadBanner();
            }
            
        }
    }

    /// <summary>
    /// Marks the load as begun even when banners are disabled, so no later init starts it again.
    /// Otherwise it asks every plugin to load and arms bannerTimeOut after AdsInfo.banneTimeOut
    /// seconds.
    /// </summary>
    private void loadBanner()
    {
        loadBannerInvoked = true;
        if (!AdsInfo.instance.bannerEnable)
        {
            return;
        }
        foreach (BaseAdsPlugin plugin in Ads.instance.adsPlugins)
        {
            plugin.loadBanner(AdsInfo.instance.bannerPos);
        }
        Invoke("bannerTimeOut", AdsInfo.instance.banneTimeOut);
    }

    /// <summary>
    /// Persists the flag and hides the current banner. Interstitials and banners check noAds from
    /// then on; the rewarded-video methods do not.
    /// </summary>
    public void setNoAds()
    {
        noAds = true;
        PlayerPrefs.SetInt("no_ads", 1);
        hideBanner();
    }

    /// <summary>
    /// Returns true only when a plugin was told to show. The checks run in order: no-ads, then the
    /// interval, then whether any plugin is ready. Only that last failure logs "no".
    /// </summary>
    public bool showInterstitial()
    {
        

        if (noAds)
        {
            return false;
        }

        if (!isInterstitialTimeOverInterval())
        {
            return false;
        }

        if (!isInterstitialReady())
        {
            FBStatisticsUtils.ADEvent("passive_ad", "no");
            return false;
        }
        
        // Saved before the loop, so the interval restarts even when no plugin in the order is
        // ready.
        setInterstitialLastTime();

        // Example: order [2,0,1] with one registered plugin. Index 2 becomes 0 and that plugin is
        // shown if ready; the remaining entries are tried only if it is not.
        List<int> order = getOrder();
        for (int i = 0; i < order.Count; i++)
        {
            int pluginIndex = order[i];
            // Out-of-range indexes fall back to plugin 0 instead of throwing.
            if (pluginIndex >= adsPlugins.Count)
            {
                pluginIndex = 0;
            }
            if (adsPlugins[pluginIndex].isInterstitialReady())
            {
                adsPlugins[pluginIndex].showInterstitial();

                Dictionary<string, string> map = new Dictionary<string, string>();
                if (pluginIndex == 0)
                {
                    map.Add("type", "admob");
                }
                else if (pluginIndex == 1)
                {
                    map.Add("type", "facebook");
                }
                else
                {
                    map.Add("type", "tencent");
                }
                FBStatisticsUtils.ADEvent("passive_ad", "yes");
                return true;

            }
        }
        return false;
    }

    /// <summary>
    /// False under no-ads. Otherwise true if any registered plugin has an interstitial loaded,
    /// whether or not it appears in the configured order.
    /// </summary>
    public bool isInterstitialReady()
    {
        if (noAds)
        {
            return false;
        }

        foreach (BaseAdsPlugin plugin in adsPlugins)
        {
            if (plugin.isInterstitialReady())
            {   
                return true;
            }
        }

        return false;
    }

    public void hideBanner()
    {

        if (currentBannerPlugin != null)
        {
            currentBannerPlugin.hideBanner();
        }
    }

    /// <summary>
    /// The Unity Ads "rewardedVideo" placement takes priority, and its result arrives in
    /// HandleUnityRewardShowResult. Otherwise the first ready plugin in order is shown; if none is
    /// ready, nothing happens and no event is raised.
    /// </summary>
    public void showRewardVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleUnityRewardShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else 
        {
            List<int> order = getOrder();
            for (int i = 0; i < order.Count; i++)
            {
                int pluginIndex = order[i];
                if (pluginIndex >= adsPlugins.Count)
                {
                    pluginIndex = 0;
                }
                if (adsPlugins[pluginIndex].isRewardVideoReady())
                {
                    adsPlugins[pluginIndex].showRewardVideo();
                    break;
                }
            }
        }
        
    }

    /// <summary>
    /// Mirrors showRewardVideo's choice: true if Unity Ads or any plugin has a video ready. The
    /// no-ads flag is not checked.
    /// </summary>
    public bool isRewardVideoReady()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }

        foreach (BaseAdsPlugin plugin in adsPlugins)
        {
            if (plugin.isRewardVideoReady())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Passes every plugin interstitial event through unchanged.
    /// </summary>
    private void onInterstitialEventListener(int pluginIndex, string eventArg)
    {
        Debug.LogError(pluginIndex + " onInterstitialEventListener:" + eventArg);
        if (onInterstitialEvent != null)
        {
            onInterstitialEvent(pluginIndex, eventArg);
        }
    }
    /// <summary>
    /// Decides which banner to show. Before the timeout, only the plugin first in order may show,
    /// once its ad arrives. After the timeout, the first plugin to report a received ad wins.
    /// Events are forwarded only when ads are allowed and banners are enabled.
    /// </summary>
    private void onBannerEventListener(int pluginIndex, string eventArg)
    {
        Debug.LogError(pluginIndex + " onBannerEventListener:" + eventArg);

        if (noAds)
        {
            return;
        }

        if (!AdsInfo.instance.bannerEnable)
        {
            return;
        }

        // Example: with order [1,0], an onADReceive from plugin 0 before the timeout is ignored.
        // That plugin can still appear later through bannerTimeOut, since isBannerReady reports
        // its loaded banner.
        if (eventArg == BaseAdsPlugin.AdsEvent.onADReceive && !bannerShowed)
        {
            List<int> order = getOrder();
            if (!bannerTimeOuted)
            {
                if (pluginIndex == order[0])
                {
                    bannerShowed = true; 
                    adsPlugins[pluginIndex].showBanner();
                    currentBannerPlugin = adsPlugins[pluginIndex];
                }
            }
            else
            {
                bannerShowed = true;
                adsPlugins[pluginIndex].showBanner();
                currentBannerPlugin = adsPlugins[pluginIndex];
            }
            
        }

        if (onBannerEvent != null)
        {
            onBannerEvent(pluginIndex, eventArg);
        }
    }
    private void onRewardEventListener(int pluginIndex, string eventArg, GoogleMobileAds.Api.Reward args)
    {
        Debug.LogError(pluginIndex + " onRewardEventListener:" + eventArg);

        if (onRewardEvent != null)
        {
            onRewardEvent(pluginIndex, eventArg, args);
        }
    }


    public String Country
    {
        get { return country; }
        set { country = value; }
    }

    /// <summary>
    /// With no config the result is [0]. Otherwise it is the order of the country entry matching
    /// Country, or else the platform order. A null or empty result also becomes [0], so order[0] is
    /// always readable. Example: the default config gives [2,0,1] for "cn" and [0,1,2] for "US".
    /// </summary>
    private List<int> getOrder()
    {
        List<int> order = new List<int>();
        if (config == null)
        {
            order = new List<int>();
            order.Add(0);
            return order;
        }
        List<AdsRemoteConfig.CountryConfig> countryOrders = config.android.country;
        List<int> platformOrder = config.android.order;

        if (countryOrders == null || countryOrders.Count == 0)
        {
            order = platformOrder;
        }
        else
        {
            bool hasCountry = false;
            for (int i = 0; i < countryOrders.Count; i++)
            {
                if (countryOrders[i].name.ToUpper() == country.ToUpper())
                {
                    order = countryOrders[i].order;
                    hasCountry = true;
                    break;
                }
            }
            if (!hasCountry)
            {
                order = platformOrder;
            }
        }
        if (order == null || order.Count == 0)
        {
            order = new List<int>();
            order.Add(0);
        }
        return order;
    }

    /// <summary>
    /// Runs banneTimeOut seconds after loadBanner. If no banner is shown yet, it shows the first
    /// plugin in list order that already has one loaded. It also sets bannerTimeOuted, so later
    /// receive events from any plugin may show.
    /// </summary>
    private void bannerTimeOut()
    {

        if (noAds)
        {
            return;
        }

        if (bannerShowed)
        {
            return;
        }

        if (!AdsInfo.instance.bannerEnable)
        {
            return;
        }

        bannerTimeOuted = true;

        foreach (BaseAdsPlugin plugin in adsPlugins)
        {
            if (plugin.isBannerReady())
            {
                bannerShowed = true;
                plugin.showBanner();
                currentBannerPlugin = plugin;
                break;
            }
        }
    }
    

    /// <summary>
    /// Example: last show at 1000 s, now 1008 s, interval 10: 8 &lt; 10, so false. With nothing
    /// saved, the default 0 makes the gap the whole epoch time, so the first show passes.
    /// </summary>
    private bool isInterstitialTimeOverInterval()
    {
        if ((GetCurrentTime() - getInterstitialLastTime()) >= AdsInfo.instance.interstitialInterval)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Seconds since 1970, counted from the local clock reading.
    /// </summary>
    double GetCurrentTime()
    {

        TimeSpan ts = DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

        return ts.TotalSeconds;

    }

    private double getInterstitialLastTime()
    {

        // Saved as a string because PlayerPrefs stores no doubles. Both this parse and the write
        // in setInterstitialLastTime use the current culture.
        return double.Parse(PlayerPrefs.GetString("interstitialTime","0"));
    }

    private void setInterstitialLastTime()
    {
        PlayerPrefs.SetString("interstitialTime", GetCurrentTime() + string.Empty);
    }

    /// <summary>
    /// Reports Unity Ads results as index 3. Finished becomes onADReward with a Reward of amount 1;
    /// Skipped becomes onADClosed and Failed becomes onNoAD, both with null args.
    /// </summary>
    private void HandleUnityRewardShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (onRewardEvent != null)
                {
                    GoogleMobileAds.Api.Reward reward = new GoogleMobileAds.Api.Reward();
                    reward.Amount = 1;
                    onRewardEvent(3, BaseAdsPlugin.AdsEvent.onADReward, reward);
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (onRewardEvent != null)
                {
                    onRewardEvent(3, BaseAdsPlugin.AdsEvent.onADClosed, null);
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (onRewardEvent != null)
                {
                    onRewardEvent(3, BaseAdsPlugin.AdsEvent.onNoAD, null);
                }
                break;
        }
    }
    
}
