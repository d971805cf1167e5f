/*
 * Switches AppsFlyer debug logging on for debug builds, registers the app ID and dev key, then
 * loads conversion data.
 */
using UnityEngine;

public class AppsFlyerUtils
{
    public static void Init()
    {
        AppsFlyer.setIsDebug(Debug.isDebugBuild);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
    }
}
