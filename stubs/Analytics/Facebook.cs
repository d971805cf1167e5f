// Stand-in for the Facebook SDK (Facebook.Unity): records and logs app events; FB.Init marks the SDK initialized and calls back.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static bool initialized;

        static FB()
        {
            Host.WorldReset += () => initialized = false;
        }

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>Initializes at once and calls onInitComplete synchronously.</summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            // onHideUnity is never called in this stub; the SDK calls it when its own UI covers
            // the game.
            SdkCallLog.RecordAnalytics("FB", "Init");
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            SdkCallLog.RecordAnalytics("FB", "ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            SdkCallLog.RecordAnalytics("FB", "LogAppEvent", logEvent, valueToSum, parameters);
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            SdkCallLog.RecordAnalytics("FB", "LogPurchase", logPurchase, currency, parameters);
        }
    }

    public static class Utilities
    {
        public static string ToJson(IDictionary<string, object> dictionary)
        {
            return JsonConvert.SerializeObject(dictionary);
        }
    }
}
