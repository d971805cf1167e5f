/*
 * Opens the remove-ads dialog and passes page_name as the click source.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShopAds : BtnBase
{
    public string page_name = null;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        DialogRemoveAD.ShowDialog(page_name);
    }
}
