/*
 * A coin shop dialog. Its static ShowDialog logs the source page and opens it as the purchase-coin
 * dialog through DialogController, and its static isShowing reports false when no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogShopCoin : Dialog
{
    private static DialogShopCoin sInstance = null;

    void Awake()
    {
        sInstance = this;
    }
    private void OnDestroy()
    {
        sInstance = null;
    }
    public override void Close()
    {
        // Logs cancel on every Close call, before the base class checks whether the dialog is
        // showing.
        CoinStatisticsHelper.OnResult("cancel");
        base.Close();
    }

    public static void ShowDialog(string from)
    {
        CoinStatisticsHelper.OnClick(from);
        DialogController.instance.ShowDialog(DialogType.PURCHASE_COIN);
    }

    public static bool isShowing()
    {
        if (null != sInstance)
        {
            return sInstance.IsShowing();
        }
        return false;
    }
}
