/*
 * Works like BtnMusic for a text toggle: it reads the music state at Start and, after the base
 * click handler, applies IsOn to the music setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMusicText : BtnToggleText {
	// Use this for initialization
	protected override void Start () {
        base.Start();
        IsOn = SoundManager.instance.isMusicOn();
	}
	public override void OnButtonClick()
    {
        base.OnButtonClick();
        SoundManager.instance.updateMusic(IsOn);
    }
}
