// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): records and logs what is sent.
using System;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            SdkCallLog.RecordAnalytics("Umeng.Analytics", "StartWithAppKeyAndChannelId", appKey, channelId);
        }
    }

    public class GA : Analytics
    {
        public enum PaySource
        {
            AppStore = 1
        }

        public enum BonusSource
        {
            Source2 = 2,
            Source3 = 3,
            Source4 = 4
        }

        public static void StartLevel(string level)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "FailLevel", level);
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "Pay", cash, source, coin);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "Pay", cash, source, item, amount, price);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "Bonus", coin, source);
        }

        public static void Buy(string item, int amount, double price)
        {
            SdkCallLog.RecordAnalytics("Umeng.GA", "Buy", item, amount, price);
        }
    }
}
