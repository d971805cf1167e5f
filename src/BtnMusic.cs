/*
 * Reads the music state from SoundManager at Start, and on each click applies IsOn, as the base
 * toggle handler leaves it, to the music setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMusic : BtnToggle {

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
