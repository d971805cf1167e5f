/*
 * After a successful purchase, turns ads off through Ads.setNoAds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnNoAds : BtnPurchase {

    protected override void onPurchaseSuccess(IAPItem product)
    {
        Ads.instance.setNoAds();
    }

}
