/*
 * A sound toggle that starts from SoundManager's state. The base class flips IsOn first, so each
 * click sends the new state to updateSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSound : BtnToggle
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
