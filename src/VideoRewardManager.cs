/*
 * Connects rewarded and interstitial ads to the game. On Awake it becomes the static instance and
 * subscribes to the Ads events, and it removes those handlers on destroy. Showing a reward video
 * pauses background music, and the reward and close events resume it. When a rescue was clicked, a
 * reward publishes a successful GAME_RESCUE and a close publishes a failed one. Otherwise a reward
 * credits the ad coin amount and records it as an AD_Video bonus.
 */
using UnityEngine;
using Archery;

public class VideoRewardManager : MonoBehaviour
{
	public static VideoRewardManager instance;
	void Awake()
	{
        instance = this;
        Ads.instance.onRewardEvent += onRewardListener;
        Ads.instance.onInterstitialEvent += onInterstitialListener;
	}

    void OnDestroy()
    {
        Ads.instance.onRewardEvent -= onRewardListener;
        Ads.instance.onInterstitialEvent -= onInterstitialListener;
    }

    private void onRewardListener(int pluginIndex, string eventName, GoogleMobileAds.Api.Reward args)
    {
        if (eventName == "onADReward")
        {
            SoundManager.instance.ResumeBGM();
            if (LevelRescueHelper.IsRescueClicked())
            {
                EventService.Instance.GetEvent<GameEvent.GAME_RESCUE>().Publish(true);
            }
            else
            {
                CurrencyManager.CreditBalance(Global.COIN_AD_REWARD, "video_watch");
                StatisticsUtils.Bonus(Global.COIN_AD_REWARD, BonusType.AD_Video);
            }
        }else if (eventName == "onADClosed")
        {
            SoundManager.instance.ResumeBGM();
            if (LevelRescueHelper.IsRescueClicked())
            {
                EventService.Instance.GetEvent<GameEvent.GAME_RESCUE>().Publish(false);
            }
        }
    }

    public void showRewardVideo()
    {
        Ads.instance.showRewardVideo();
        SoundManager.instance.PauseBGM();
    }

    public bool isRewardVideoReady()
    {
        return Ads.instance.isRewardVideoReady();
    }

    private void onInterstitialListener(int pluginIndex, string eventName)
    {
        if(eventName == "onADClosed")
        {
            SoundManager.instance.ResumeBGM();
        }
    }
}
