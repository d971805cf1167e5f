// Stand-in for the AppsFlyer SDK (AppsFlyer): records and logs what is sent.
using System;
using UnityEngine;

public class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        SdkCallLog.RecordAnalytics("AppsFlyer", "setIsDebug", shouldEnable);
    }

    public static void setAppID(string appleAppId)
    {
        SdkCallLog.RecordAnalytics("AppsFlyer", "setAppID", appleAppId);
    }

    public static void init(string devKey)
    {
        SdkCallLog.RecordAnalytics("AppsFlyer", "init", devKey);
    }

    public static void loadConversionData(string callbackObject)
    {
        // Unlike AppsFlyer, no conversion callbacks ever reach callbackObject here.
        SdkCallLog.RecordAnalytics("AppsFlyer", "loadConversionData", callbackObject);
    }
}
