// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): ads load on the next frame; showing opens, rewards and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        // Nothing is drawn, so the size is not kept.
        public AdSize(int width, int height)
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// Loading always succeeds in this stub, so OnAdFailedToLoad is never raised here or by the
        /// interstitial and rewarded video; the SDK raises it when no ad is served.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            SdkFrameQueue.Post(() =>
            {
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        // Nothing is drawn, so showing and hiding change nothing.
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }

    public class InterstitialAd
    {
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            SdkFrameQueue.Post(() =>
            {
                if (destroyed)
                {
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        /// <summary>Opens the loaded ad at once (OnAdOpening); it closes on the next frame (OnAdClosed). Used up by showing.</summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            SdkFrameQueue.Post(() =>
            {
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    public class RewardBasedVideoAd
    {
        // One per process, like the SDK's: its subscribers (kept-on-load game objects) outlive a world reset.
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// adUnitId is ignored in this stub, whereas the SDK loads the video for that unit.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            SdkFrameQueue.Post(() =>
            {
                loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Opens the loaded video at once (OnAdOpening); on the next frame it grants its reward (OnAdRewarded) and closes (OnAdClosed).</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            SdkFrameQueue.Post(() =>
            {
                if (OnAdRewarded != null)
                {
                    // The reward here is always 1 of "coins", while the SDK passes the type and
                    // amount set for the ad unit.
                    OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
                }
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }
    }
}
