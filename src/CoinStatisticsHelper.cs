/*
 * Remembers which screen a buy-coins click came from, then logs one Facebook buy_coins event with
 * that source and the result and clears it.
 */
using UnityEngine;

public class CoinStatisticsHelper
{
	static string from;
    public static void OnClick(string from)
    {
        CoinStatisticsHelper.from = from;
    }

    public static void OnResult(string result)
    {
        if (from == null || from.Length == 0)
        {
            Debug.Log("from is null,return");
            return;
        }
        FBStatisticsUtils.ClickEvent("buy_coins", from, result);
        from = null;
    }
}
