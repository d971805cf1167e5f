/*
 * After a successful purchase, credits the product's value to the balance, with "shop" as the
 * source.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnBuyCoin : BtnPurchase {

    protected override void onPurchaseSuccess(IAPItem product)
    {
        CurrencyManager.CreditBalance(product.value, "shop");
    }
}
