/*
 * Remembers which screen a remove-ads click came from, then logs one Facebook remove_ads event
 * with that source and the result and clears it.
 */
using UnityEngine;

public class ADRemoveStatisticsHelper
{
    static string from;
    public static void OnClick(string from)
    {
        ADRemoveStatisticsHelper.from = from;
    }

    public static void OnResult(string result)
    {
        if(from == null || from.Length == 0)
        {
            Debug.Log("from is null,return");
            return;
        }
        FBStatisticsUtils.ClickEvent("remove_ads", from, result);
        from = null;
    }
}
