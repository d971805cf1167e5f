/*
 * A successful purchase turns ads off, the same effect as BtnNoAds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnNoAdsAllLevel : BtnPurchase {

    protected override void onPurchaseSuccess(IAPItem product)
    {
        Ads.instance.setNoAds();
    }

}
