/*
 * Wraps Facebook App Events: each method packs its arguments into a parameter dictionary, logs one
 * named event or purchase through FB, and echoes the same data to the Unity console after the
 * class tag. The SDK must be initialized before events are logged; Init does this once and calls
 * ActivateApp, either directly when already initialized or from the init callback. StatisticsUtils
 * and the click helpers send their reports through these methods.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FBStatisticsUtils
{
	static string TAG = "FBStatisticsUtils.";
	public static void Init()
	{
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    Debug.Log("Failed to init the Facebook SDK");
                }
            }, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    public static void StartLevel(string name, int time, string result)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("level", name);
        param.Add("result", result);
        // The elapsed seconds go in as the event's value to sum. StatisticsUtils sends finish,
        // fail and leave reports under this same start_level name, and only the result parameter
        // tells them apart.
        FB.LogAppEvent("start_level", time, param);
        Debug.Log(TAG + "start_level:" + Utilities.ToJson(param));
    }

    public static void Bonus(double amount, string source)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("source", source);
        // The amount is narrowed to float because it becomes the event's value to sum.
        FB.LogAppEvent("bonus", (float)amount, param);
        Debug.Log(TAG + "bonus:" + Utilities.ToJson(param));
    }

    public static void SpendBonus(double amount, string source)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("source", source);
        FB.LogAppEvent("spend_bonus", (float)amount, param);
        Debug.Log(TAG + "spend_bonus:" + Utilities.ToJson(param));
    }

    public static void Purchase(float cash, string currency, string item)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("item", item);
        FB.LogPurchase(cash, currency, param);
        Debug.Log(TAG + "purchase:cash:" + cash + ",currency:" + currency + ",item:" + item);
    }

    public static void ClickEvent(string name)
    {
        FB.LogAppEvent(name, null, null);
        Debug.Log(TAG + "ClickEvent:name:" + name);
    }

	/// <summary>
	/// A call with just a name binds to the overload above, because C# prefers a candidate that
	/// needs no default arguments. Here a null from or result leaves its key out, so the dictionary
	/// is empty when both are null.
	/// </summary>
	public static void ClickEvent(string name,string from = null,string result = null)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
        if(from != null)
        {
		    param.Add("from", from);
        }
        if(result != null)
        {
            param.Add("result", result);
        }
		FB.LogAppEvent(name, null, param);
        Debug.Log(TAG + "ClickEvent:name:" + name + ",param:" + Utilities.ToJson(param));
	}

	public static void SkipLevel(string from, int coin)
	{
		Dictionary<string, object> param = new Dictionary<string,object>();
		param.Add("from", from);
		param.Add("coin", coin);
		FB.LogAppEvent("skip_level",null,param);
        Debug.Log(TAG + "skip_level:param:" + Utilities.ToJson(param));
	}

    public static void ChangeLevel(int currentLevel, int toLevel)
    {
        string currentLevelName = StatisticsUtils.GetLevelName(currentLevel);
        string toLevelName = StatisticsUtils.GetLevelName(toLevel);
        // The current level goes in from and the target level in result, so changing from level 3
        // to level 12 logs from=ar003 and result=ar012.
        ClickEvent("level_change", currentLevelName, toLevelName);
    }

	public static void ADEvent(string name, string result)
	{
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("result", result);
        FB.LogAppEvent(name, null, param);
        Debug.Log(TAG + "ADEvent:name:" + name + ",param:" + Utilities.ToJson(param));
	}

    public static void PopupContinue(string level,string result)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("level", level);
        param.Add("result", result);
        FB.LogAppEvent("popup_continue", null, param);
        Debug.Log(TAG + "popup_continue:param:" + Utilities.ToJson(param));
    }
}
