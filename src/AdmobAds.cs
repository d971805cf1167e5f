/*
 * Wraps AdMob interstitials, banners and rewarded video behind the BaseAdsPlugin overrides and
 * passes each ad event to onInterstitialEvent, onBannerEvent or onRewardEvent. The static
 * constructor creates the single instance under Ads.instance's object and hooks the rewarded video
 * once. Ad unit IDs are read from AdsInfo.instance.admob, and an empty ID turns a load into a
 * no-op. A failed load retries after 3 seconds through Invoke by method name, and closing an
 * interstitial or video loads the next one. Each show method does nothing until its ad is ready.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// AdMob wrapper, reports as plugin index 0. Only Android IDs are read.
/// </summary>
public class AdmobAds : BaseAdsPlugin
{
    /// <summary>
    /// Created on the first loadBanner call that has a non-empty ID, then reused.
    /// </summary>
    private BannerView bannerView;

    private InterstitialAd interstitial;

    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Set to true only by the banner's load handler and never cleared, so after one successful
    /// load showBanner always shows.
    /// </summary>
    private bool bannerLoaded;

    /// <summary>
    /// Kept so that retryLoadBanner can repeat the first call's position.
    /// </summary>
    private int bannerPos;

    public static AdmobAds instance;

    /// <summary>
    /// Runs on first use of the type, so Ads.instance must already exist by then.
    /// </summary>
    static AdmobAds()
    {
        GameObject go = new GameObject("admobAds");
        go.transform.parent = Ads.instance.gameObject.transform;
        instance = go.AddComponent<AdmobAds>();
        instance.initRewardVideo();
    }

    private AdRequest createRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public override void showInterstitial()
    {
        if (isInterstitialReady())
        {
            interstitial.Show();
        }
    }

    public override bool isInterstitialReady()
    {
        return interstitial != null && interstitial.IsLoaded();
    }

    public override void loadInterstitial()
    {
        String id = AdsInfo.instance.admob.interstitialIDAndroid;
        // An empty ID returns before any ad object is made, so no event is raised.
        if (id == string.Empty)
        {
            return;
        }
        // The previous ad is destroyed before the field is overwritten with the new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Each load makes a new ad object, as an interstitial can be shown only once.
        interstitial = new InterstitialAd(id);
        interstitial.OnAdLoaded += (sender, args) =>
        {
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(0, AdsEvent.onADReceive);
            }
        };
        interstitial.OnAdFailedToLoad += (sender, args) =>
        {
            Debug.Log("admob interstitial failed to load: " + args.Message);
            // Retries every 3 seconds with no limit.
            Invoke("loadInterstitial", 3f);
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(0, AdsEvent.onNoAD);
            }
        };
        interstitial.OnAdOpening += (sender, args) =>
        {
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(0, AdsEvent.onADOpened);
            }
        };
        interstitial.OnAdClosed += (sender, args) =>
        {
            // Loads the next one as soon as this one closes.
            loadInterstitial();
            if (onInterstitialEvent != null)
            {
                onInterstitialEvent(0, AdsEvent.onADClosed);
            }
        };
        interstitial.LoadAd(createRequest());
    }

    public override bool isBannerReady()
    {
        return this.bannerLoaded;
    }

    public override void loadBanner(int pos)
    {
        // The view is built once; later calls only reload it.
        if (bannerView == null)
        {
            // The position is stored before the ID check, so a retry reuses it even when the ID is
            // empty.
            this.bannerPos = pos;
            String id = AdsInfo.instance.admob.bannerIDAndroid;
            if (id == string.Empty)
            {
                return;
            }
            // Only BannerPos.TOP gives Top; any other value gives Bottom.
            AdPosition position = pos == BannerPos.TOP ? AdPosition.Top : AdPosition.Bottom;
            bannerView = new BannerView(id, AdSize.SmartBanner, position);
            bannerView.OnAdLoaded += (sender, args) =>
            {
                this.bannerLoaded = true;
                if (onBannerEvent != null)
                {
                    onBannerEvent(0, AdsEvent.onADReceive);
                }
            };
            bannerView.OnAdFailedToLoad += (sender, args) =>
            {
                Debug.Log("admob banner failed to load: " + args.Message);
                // Retries every 3 seconds with no limit.
                Invoke("retryLoadBanner", 3f);
                if (onBannerEvent != null)
                {
                    onBannerEvent(0, AdsEvent.onNoAD);
                }
            };
        }
        // This runs on every call, whether the view was just built or already existed.
        bannerView.LoadAd(createRequest());
    }

    private void retryLoadBanner()
    {
        this.loadBanner(this.bannerPos);
    }

    public override void showBanner()
    {
        if (isBannerReady())
        {
            bannerView.Show();
        }
    }

    public override void hideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// The rewarded video is one shared object, so its handlers are set once.
    /// </summary>
    private void initRewardVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += (sender, args) =>
        {
            if (onRewardEvent != null)
            {
                onRewardEvent(0, AdsEvent.onADReceive, null);
            }
        };
        rewardBasedVideo.OnAdFailedToLoad += (sender, args) =>
        {
            Debug.Log("admob reward video failed to load: " + args.Message);
            // Retries every 3 seconds with no limit.
            Invoke("loadRewardVideo", 3f);
            if (onRewardEvent != null)
            {
                onRewardEvent(0, AdsEvent.onNoAD, null);
            }
        };
        rewardBasedVideo.OnAdOpening += (sender, args) =>
        {
            if (onRewardEvent != null)
            {
                onRewardEvent(0, AdsEvent.onADOpened, null);
            }
        };
        rewardBasedVideo.OnAdRewarded += (sender, args) =>
        {
            if (onRewardEvent != null)
            {
                // Only the rewarded event carries args, which holds the reward; the other events
                // pass null.
                onRewardEvent(0, AdsEvent.onADReward, args);
            }
        };
        rewardBasedVideo.OnAdClosed += (sender, args) =>
        {
            // Loads the next video as soon as this one closes.
            loadRewardVideo();
            if (onRewardEvent != null)
            {
                onRewardEvent(0, AdsEvent.onADClosed, null);
            }
        };
    }

    public override void loadRewardVideo()
    {
        String id = AdsInfo.instance.admob.rewardIDAndroid;
        if (id == string.Empty)
        {
            return;
        }
        // The ID is passed on each load because the video object is shared and not tied to one
        // unit.
        rewardBasedVideo.LoadAd(createRequest(), id);
    }

    public override bool isRewardVideoReady()
    {
        return rewardBasedVideo.IsLoaded();
    }

    public override void showRewardVideo()
    {
        if (isRewardVideoReady())
        {
            rewardBasedVideo.Show();
        }
    }
}
