/*
 * Holds one static flag marking that the player started a purchase; PurchaseResultManager reads it
 * and clears it.
 */
using UnityEngine;

public class PurchaseClickHelper
{
    static bool isPurchaseClicked;
    public static void OnPurchaseClick()
    {
        isPurchaseClicked = true;
    }

    public static void NoPurchaseClick()
    {
        isPurchaseClicked = false;
    }

    public static bool IsPurchaseClicked()
    {
        return isPurchaseClicked;
    }
}
