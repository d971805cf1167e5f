// Stand-in for the Audience Network SDK (AudienceNetwork): ads load on the next frame; a shown interstitial closes on the next frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public class AdView
    {
        private GameObject owner;

        public FBAdViewBridgeCallback AdViewDidLoad;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        public FBAdViewBridgeCallback AdViewWillLogImpression;
        public FBAdViewBridgeCallback AdViewDidClick;

        public AdView(string placementId, AdSize size)
        {
        }

        /// <summary>Callbacks go through this object; none arrive once it is destroyed.</summary>
        public void Register(GameObject gameObject)
        {
            owner = gameObject;
        }

        public void LoadAd()
        {
            SdkFrameQueue.Post(() =>
            {
                if (owner != null && AdViewDidLoad != null)
                {
                    AdViewDidLoad();
                }
            });
        }

        // Nothing is drawn: showing at a y offset and disposing change nothing.
        public bool Show(double y)
        {
            return true;
        }

        public void Dispose()
        {
        }
    }

    public class InterstitialAd
    {
        private GameObject owner;
        private bool loaded;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;
        public FBInterstitialAdBridgeCallback interstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
        }

        /// <summary>Callbacks go through this object; none arrive once it is destroyed.</summary>
        public void Register(GameObject gameObject)
        {
            owner = gameObject;
        }

        public void LoadAd()
        {
            SdkFrameQueue.Post(() =>
            {
                if (owner == null)
                {
                    return;
                }
                loaded = true;
                if (InterstitialAdDidLoad != null)
                {
                    InterstitialAdDidLoad();
                }
            });
        }

        /// <summary>Shows a loaded ad; it closes on the next frame (interstitialAdDidClose).</summary>
        public bool Show()
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            SdkFrameQueue.Post(() =>
            {
                if (owner == null)
                {
                    return;
                }
                if (interstitialAdDidClose != null)
                {
                    interstitialAdDidClose();
                }
            });
            return true;
        }

        /// <summary>Unregisters the ad: no callbacks arrive after this.</summary>
        public void Dispose()
        {
            owner = null;
        }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        /// <summary>Device pixels to density-independent units, for a 2x (xhdpi) screen: 1280 gives 640.</summary>
        public static double convert(double deviceSize)
        {
            return deviceSize / 2.0;
        }
    }
}
