/*
 * Holds one static flag recording whether rescue was clicked; it stays set until NoRescueClick
 * clears it.
 */
using UnityEngine;

public class LevelRescueHelper
{

    static bool isRescueClicked;

    public static void OnRescueClick()
    {
        isRescueClicked = true;
    }

    public static void NoRescueClick()
    {
        isRescueClicked = false;
    }

    public static bool IsRescueClicked()
    {
        return isRescueClicked;
    }
}
