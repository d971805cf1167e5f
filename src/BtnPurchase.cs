/*
 * Starts a purchase of the product whose ID is set on the button, after telling
 * PurchaseClickHelper about the click.
 */
using UnityEngine;

public class BtnPurchase : BtnBase
{
	public string productID;

	public override void OnButtonClick()
	{
		base.OnButtonClick();
		PurchaseClickHelper.OnPurchaseClick();
		IAPManager.instance.BuyProductByID(productID);
	}

	void onPurchase(IAPItem product)
	{
		if (product.productID == productID)
		{
			onPurchaseSuccess(product);
		}
	}

	virtual protected void onPurchaseSuccess(IAPItem product)
	{
	}
}
