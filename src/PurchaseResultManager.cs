/*
 * Reacts to purchase events from the event service. It subscribes in Awake and removes the same
 * handlers in OnDestroy. A successful purchase first grants what the product ID stands for: ad
 * removal, all levels unlocked, or coins. Revenue and result statistics are reported only if
 * PurchaseClickHelper shows that the player pressed a buy button. Failure events report statistics
 * only, under the same click condition. Each handled outcome ends by clearing the click flag, so a
 * later success event that arrives without a new click still grants the product but is not
 * counted.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseResultManager : MonoBehaviour
{
    /// <summary>
    /// Store product IDs; each case in the handlers below matches one of them.
    /// </summary>
    private const string ID_NO_ADS = "remove_ads";
    private const string ID_UNLOCK_ALL_LEVEL = "unlock_all_levels";
    private const string ID_NO_ADS_UNLOCK_ALL_LEVEL = "remove_ads_unlock_levels";

    private const string ID_COINS_1000 = "coins_1000";
    private const string ID_COINS_500 = "coins_500";
    private const string ID_COINS_200 = "coins_200";

    public static PurchaseResultManager instance;

    // Use this for initialization
    void Awake ()
    {
        // The not-initialized and no-product events share onPurchaseDown, which only clears the
        // click flag.
        EventService.Instance.GetEvent<Messages.PURCHASE_SUCCESS>().Subscribe(onPurchase);
        EventService.Instance.GetEvent<Messages.PURCHASE_FAIL>().Subscribe(onPurchaseFailed);
        EventService.Instance.GetEvent<Messages.PURCHASE_NO_PRODUCT>().Subscribe(onPurchaseDown);
        EventService.Instance.GetEvent<Messages.PURCHASE_NOT_INIT>().Subscribe(onPurchaseDown);
    }
	
    private void OnDestroy()
    {
        EventService.Instance.GetEvent<Messages.PURCHASE_SUCCESS>().Unsubscribe(onPurchase);
        EventService.Instance.GetEvent<Messages.PURCHASE_FAIL>().Unsubscribe(onPurchaseFailed);
        EventService.Instance.GetEvent<Messages.PURCHASE_NO_PRODUCT>().Unsubscribe(onPurchaseDown);
        EventService.Instance.GetEvent<Messages.PURCHASE_NOT_INIT>().Unsubscribe(onPurchaseDown);
    }

    void onPurchase(PurchaseInfo purchaseInfo)
    {
        IAPItem item = purchaseInfo.mIAPItem;
        PurchaseEventArgs args = purchaseInfo.purchaseEventArgs;
        //detail purchase result
        decimal data = args.purchasedProduct.metadata.localizedPrice;
        float price = (float)data;
        string currency = "USD";

        Debug.Log("onPurchase:productId:" + item.productID);
        // In every case the entitlement is granted before the click check, so it applies even when
        // the statistics are skipped.
        switch (item.productID)
        {
            case ID_NO_ADS:
                //no ad
                Ads.instance.setNoAds();
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    // Returning here skips the reset at the end, but on this path the flag is
                    // already false.
                    return;
                }

                // The reported amounts are fixed per product in these calls, not taken from the
                // store price read above.
                StatisticsUtils.Pay(2.99, ID_NO_ADS);
                FBStatisticsUtils.Purchase(2.99f, currency, ID_NO_ADS);
                ADRemoveStatisticsHelper.OnResult("success_remove_ads");
                break;
            case ID_UNLOCK_ALL_LEVEL:
                //unlock all level
                LevelManager.UnlockAllLevel();
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    return;
                }

                StatisticsUtils.Pay(2.99, ID_UNLOCK_ALL_LEVEL);
                FBStatisticsUtils.Purchase(2.99f, currency, ID_UNLOCK_ALL_LEVEL);
                ADRemoveStatisticsHelper.OnResult("success_unlock_levels");
                break;
            case ID_NO_ADS_UNLOCK_ALL_LEVEL:
                //unlock all level and no ad
                Ads.instance.setNoAds();
                LevelManager.UnlockAllLevel();
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    return;
                }
                StatisticsUtils.Pay(3.99, ID_NO_ADS_UNLOCK_ALL_LEVEL);
                FBStatisticsUtils.Purchase(3.99f, currency, ID_NO_ADS_UNLOCK_ALL_LEVEL);
                ADRemoveStatisticsHelper.OnResult("success_remove_unlock");
                break;
            case ID_COINS_1000:
                // Credits item.value coins with "shop" as the source, so the amount comes from the
                // IAP item, not from the product ID.
                CurrencyManager.CreditBalance(item.value, "shop");
                //pay
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    return;
                }
                // PayCoin takes the price and the number of coins bought.
                StatisticsUtils.PayCoin(6.99, 1000);
                FBStatisticsUtils.Purchase(6.99f, currency, ID_COINS_1000);
                CoinStatisticsHelper.OnResult("success_1000");
                break;
            case ID_COINS_500:
                CurrencyManager.CreditBalance(item.value, "shop");
                //pay
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    return;
                }
                StatisticsUtils.PayCoin(3.99, 500);
                FBStatisticsUtils.Purchase(3.99f, currency, ID_COINS_500);
                CoinStatisticsHelper.OnResult("success_500");
                break;
            case ID_COINS_200:
                CurrencyManager.CreditBalance(item.value, "shop");
                //pay
                if (!PurchaseClickHelper.IsPurchaseClicked())
                {
                    Debug.Log("No purchase click event,return");
                    return;
                }
                StatisticsUtils.PayCoin(1.99, 200);
                FBStatisticsUtils.Purchase(1.99f, currency, ID_COINS_200);
                CoinStatisticsHelper.OnResult("success_200");
                break;
            default:
                // An unknown ID is only logged, then falls through to the reset below.
                Debug.LogError("Warnning,unknown productId:" + item.productID);
                break;
        }

        //reset
        PurchaseClickHelper.NoPurchaseClick();
    }

    void onPurchaseFailed(IAPItem item)
    {
        // Returns before the reset when no click was recorded; the flag is already false then.
        if (!PurchaseClickHelper.IsPurchaseClicked())
        {
            Debug.Log("No purchase click event,return");
            return;
        }
        switch (item.productID)
        {
            case ID_NO_ADS:
                ADRemoveStatisticsHelper.OnResult("failed_remove_ads");
                break;
            case ID_UNLOCK_ALL_LEVEL:
                ADRemoveStatisticsHelper.OnResult("failed_unlock_levels");
                break;
            case ID_NO_ADS_UNLOCK_ALL_LEVEL:
                ADRemoveStatisticsHelper.OnResult("failed_remove_unlock");
                break;
            case ID_COINS_1000:
                CoinStatisticsHelper.OnResult("failed_1000");
                break;
            case ID_COINS_500:
                CoinStatisticsHelper.OnResult("failed_500");
                break;
            case ID_COINS_200:
                CoinStatisticsHelper.OnResult("failed_200");
                break;
            // Unknown IDs report nothing but still clear the flag.
            default:
                break;
        }

        //reset
        PurchaseClickHelper.NoPurchaseClick();
    }

    /// <summary>
    /// Nothing is granted or reported; the flag is cleared so a later event is not mistaken for a
    /// click.
    /// </summary>
    void onPurchaseDown()
    {
        PurchaseClickHelper.NoPurchaseClick();
    }
}
