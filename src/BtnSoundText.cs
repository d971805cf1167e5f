/*
 * The text version of the sound toggle. Start reads SoundManager's state, and after the base class
 * flips IsOn, each click passes the new value to updateSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSoundText : BtnToggleText
{
	protected override void Start()
	{
		base.Start();
		IsOn = SoundManager.instance.isSoundOn();
	}

	public override void OnButtonClick()
	{
		base.OnButtonClick();
		SoundManager.instance.updateSound(IsOn);
	}
}
