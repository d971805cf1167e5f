/*
 * A two-state image button. Setting IsOn stores the state and swaps the Image sprite between on
 * and off, and each click flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnToggle : BtnBase
{
	public bool isOn;
	public Sprite on;
	public Sprite off;

	public bool IsOn
	{
		get
		{
			return isOn;
		}

		set
		{
			// Writing the isOn field directly skips this sprite refresh, so the button keeps its
			// old look until UpdateButtons runs.
			isOn = value;
			UpdateButtons();
		}
	}

	public override void OnButtonClick()
	{
		base.OnButtonClick();
		IsOn = !IsOn;
	}

	public void UpdateButtons()
	{
		GetComponent<Image>().sprite = isOn ? on : off;
	}
}
