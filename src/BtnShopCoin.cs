/*
 * Opens the coin purchase dialog through DialogController when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShopCoin : BtnBase
{
	public override void OnButtonClick()
	{
		base.OnButtonClick();
		DialogController.instance.ShowDialog(DialogType.PURCHASE_COIN);
	}
}
