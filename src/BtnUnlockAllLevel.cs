/*
 * A purchase button for its configured product, which inherits BtnPurchase's click handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnUnlockAllLevel : BtnPurchase
{
	protected override void onPurchaseSuccess(IAPItem product)
	{
	}
}
