/*
 * A rate button that opens the app's store page and logs a rate_us click tagged with fromPage.
 * SetFromPage sets that page on a button holding this component and does nothing otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnRate : BtnBase
{
    public string fromPage;

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        var url = "https://play.google.com/store/apps/details?id=com.example.archerygame";
        if (url == string.Empty)
        {
            return;
        }

        Application.OpenURL(url);
        FBStatisticsUtils.ClickEvent("rate_us", fromPage);
    }

    public static void SetFromPage(Button btn, string from)
    {
        if (null != btn)
        {
            var btnRate = btn.GetComponent<BtnRate>();
            if (null != btnRate)
            {
                btnRate.fromPage = from;
            }
        }
    }
}
