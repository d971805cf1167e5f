/*
 * Offered when the player lacks coins. It lets them watch a rewarded video or open the coin shop,
 * logs under a fixed page name, and closes itself after either choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelCoinShortage : Dialog
{
    public Button btnWatchAD;

    protected override void Update()
    {
        base.Update();
        // Polled every frame, so the button becomes usable as soon as a video is ready.
        btnWatchAD.interactable = VideoRewardManager.instance.isRewardVideoReady();
    }

    readonly string PAGE_NAME = "page_coin_not_enough";

    public void watchAD()
    {
        FBStatisticsUtils.ClickEvent("watch_ad", PAGE_NAME, "yes");
        VideoRewardManager.instance.showRewardVideo();
        Close();
    }

    public void shopCoin()
    {
        DialogShopCoin.ShowDialog(PAGE_NAME);
        Close();
    }
}
