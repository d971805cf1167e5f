/*
 * A two-state text button. Setting IsOn stores the state and writes the on or off string into
 * text, and each click flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnToggleText : BtnBase
{
	public bool isOn;
	public Text text;
    public string on = null;
    public string off = null;

	public bool IsOn
	{
		get
		{
			return isOn;
		}

		set
		{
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
		// If on or off is left null, the text becomes null for that state.
		text.text = isOn ? on : off;
	}
}
