/*
 * Front end for gameplay analytics: it turns level numbers into padded names and reports level
 * start, finish, fail, payments, bonuses and purchases to Umeng GA. Level outcomes, bonuses and
 * coin spending are also forwarded to FBStatisticsUtils. A static start time set by StartLevel
 * lets EndLevel and ExitLevel report how many seconds a level lasted. StartLevel must therefore
 * run before those calls for the durations to be meaningful.
 */
using UnityEngine;

public class StatisticsUtils
{
	static string TAG = "StatisticsUtils.";
	public static string GetLevelName(int level)
	{
		// Pads the number to three digits: 7 gives ar007, 42 gives ar042 and 120 gives ar120.
		// Values of 1000 and above get no padding.
		if(level < 10)
		{
			return "ar00" + level;
		}else if(level < 100)
		{
			return "ar0" + level;
		}
		return "ar" + level;
	}
    /// <summary>
    /// StartLevel is the only method that sets this; until then it holds DateTime's default value.
    /// </summary>
    private static System.DateTime levelStartTime;

    public static string GetCurrentLevelName()
    {
        return GetLevelName(LevelManager.GetCurrentLevel());
    }
    public static string IsSuccessOrFail(bool isSuccess)
    {
        return isSuccess ? "success" : "failed";
    }
    public static void StartLevel(int level)
    {
        string levelName = GetLevelName(level);
        StartLevel(levelName);
    }

    private static void StartLevel(string levelName)
    {
        levelStartTime = System.DateTime.Now;
        Umeng.GA.StartLevel(levelName);
        Debug.Log(TAG + "StartLevel:" + levelName);
    }

    public static void EndLevel(int level, bool isSuccessful,int arrowFiredCount)
    {
        string levelName = GetLevelName(level);
        EndLevel(levelName, isSuccessful, arrowFiredCount);
    }

    private static void EndLevel(string levelName, bool isSuccessful, int arrowFiredCount)
    {
        string result;
        if (isSuccessful)
        {

            Umeng.GA.FinishLevel(levelName);
            Debug.Log(TAG + "FinishLevel:" + levelName);
            result = IsSuccessOrFail(isSuccessful);

        }
        else
        {
            Umeng.GA.FailLevel(levelName);
            Debug.Log(TAG + "FailLevel:" + levelName);
            // A failed level reports the number of arrows fired instead of a word, so a fail after
            // 5 arrows sends result "5".
            result = arrowFiredCount.ToString();
        }
		FBStatisticsUtils.StartLevel(levelName, GetLevelIntervalTime(), result);
    }

    private static int GetLevelIntervalTime()
    {
        // Elapsed milliseconds are rounded up to whole seconds, so 12.3 seconds become 13.
        return Mathf.CeilToInt((float)(System.DateTime.Now - levelStartTime).TotalMilliseconds / 1000f);
    }
    public static void ExitLevel(int level)
    {
        string levelName = GetLevelName(level);
        // Leaving a level sends only the Facebook event, with result leave, and makes no Umeng
        // call.
        FBStatisticsUtils.StartLevel(levelName, GetLevelIntervalTime(), "leave");

    }

    public static void PayCoin(double cash,double coin)
    {
        Umeng.GA.Pay(cash, Umeng.GA.PaySource.AppStore, coin);
        Debug.Log(TAG + "PayCoin:cash:" + cash + ",coin:" + coin);
    }

    public static void Pay(double cash, string item)
    {
        Umeng.GA.Pay(cash, Umeng.GA.PaySource.AppStore, item, 1, cash);
        Debug.Log(TAG + "Pay:cash:" + cash + ",item:" + item);
    }

    public static void Bonus(double coin,BonusType bonusType)
    {
        Umeng.GA.BonusSource bonusSource;
        string bonusSourceForFB;
        // Each bonus type maps to a Umeng source slot and a Facebook source label; any type not
        // listed falls back to the same values as AD_Video.
        switch (bonusType)
        {
            case BonusType.Level_Coin:
                bonusSource = Umeng.GA.BonusSource.Source2;
                bonusSourceForFB = "in_level";
                break;
            case BonusType.Level_Finish:
                bonusSource = Umeng.GA.BonusSource.Source3;
                bonusSourceForFB = "p_level";
                break;
            case BonusType.AD_Video:
                bonusSource = Umeng.GA.BonusSource.Source4;
                bonusSourceForFB = "ad";
                break;
            default:
                bonusSource = Umeng.GA.BonusSource.Source4;
                bonusSourceForFB = "ad";
                break;
        }
        Umeng.GA.Bonus(coin, bonusSource);
        Debug.Log(TAG + "Bonus:coin:" + coin + ",bonusType:" + bonusType.ToString());
		FBStatisticsUtils.Bonus(coin, bonusSourceForFB);
    }

    public static void Buy(string item,double coin)
    {
        Umeng.GA.Buy(item, 1, coin);
        Debug.Log(TAG + "Buy:item:" + item + ",coin:" + coin);
        // Coin spending is mirrored to Facebook as spend_bonus, with the item name as the source.
        FBStatisticsUtils.SpendBonus(coin, item);
    }

    public static string GetSkipLevelName(int level)
    {
        // Level 5 gives sk_ar005.
        return "sk_" + GetLevelName(level);
    }

    public static string IsOnOrOff(bool isOn)
    {
        return isOn ? "on":"off";
    }

    public static string GetAppChannel(AppChannel appChannel)
    {
        return appChannel.ToString();
    }
}
