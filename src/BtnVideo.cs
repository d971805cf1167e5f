/*
 * A button that logs a watch-ad click tagged with its source page and asks VideoRewardManager to
 * play a rewarded video. Static helpers let a dialog set that page and switch the button between
 * its enabled and disabled sprites.
 */
using Archery;
using UnityEngine;
using UnityEngine.UI;

public class BtnVideo : BtnBase
{
    public string from;
    public Sprite disable;
    public Sprite enable;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        FBStatisticsUtils.ClickEvent("watch_ad", from, "yes");
        VideoRewardManager.instance.showRewardVideo();
    }

    /// <summary>
    /// Supplies 5000 as this button's click time limit for BtnBase.
    /// </summary>
    protected override float GetButtonTimeLimit()
    {
        return 5000;
    }

    public static void SetFrom(Button btn, string from)
    {
        if (null != btn)
        {
            BtnVideo btnVideo = btn.GetComponent<BtnVideo>();
            if (null != btnVideo)
            {
                btnVideo.from = from;
            }
        }
    }

    /// <summary>
    /// btn must carry a BtnVideo component, because btnVideo is used without a null check. Each
    /// call also resets the object's euler angles to zero.
    /// </summary>
    public static void UpdateVideoButton(Button btn, bool isActive)
    {
        BtnVideo btnVideo = btn.GetComponent<BtnVideo>();
        if (isActive)
        {
            Utils.ChangeButtonImage(btn, btnVideo.enable);
        }
        else
        {
            Utils.ChangeButtonImage(btn, btnVideo.disable);
        }

        btn.interactable = isActive;
        btnVideo.gameObject.transform.eulerAngles = Vector3.zero;
    }
}
