/*
 * One toggle for all audio: it starts on if either sound or music is on. A click sets both to IsOn
 * after the base handler, then logs a "mute" event with the page stored in fromPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMute : BtnToggle
{
    public string fromPage;

    protected override void Start()
    {
        base.Start();
        IsOn = SoundManager.instance.isSoundOn() || SoundManager.instance.isMusicOn();
    }
    public override void OnButtonClick()
    {

        base.OnButtonClick();
        SoundManager.instance.updateSound(IsOn);
        SoundManager.instance.updateMusic(IsOn);
        FBStatisticsUtils.ClickEvent("mute", fromPage, StatisticsUtils.IsOnOrOff(isOn));
    }

    /// <summary>
    /// Lets other code set fromPage on a button's BtnMute; a null button, or one without the
    /// component, is ignored.
    /// </summary>
    public static void SetFromPage(Button btn, string from)
    {
        if (btn != null)
        {
            BtnMute ctrl = btn.GetComponent<BtnMute>();
            if (ctrl != null)
            {
                ctrl.fromPage = from;
            }
        }
    }


}
