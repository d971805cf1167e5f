/*
 * Asks IAPManager to restore earlier purchases when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnRestore : BtnBase
{
	public override void OnButtonClick()
	{
		base.OnButtonClick();
		IAPManager.instance.RestorePurchases();
	}
}
