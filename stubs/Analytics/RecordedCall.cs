// Stand-in for the SDKs' outgoing calls: one record per analytics or Android bridge call, kept for tests (Host.AnalyticsCalls, Host.AndroidCalls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>One call that left the game: who got it (an SDK or a Java class), the method and its arguments as passed.</summary>
    public sealed class RecordedCall
    {
        public readonly string Target;
        public readonly string Method;
        public readonly object[] Args;

        public RecordedCall(string target, string method, object[] args)
        {
            Target = target;
            Method = method;
            Args = args ?? new object[] { null };
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (object arg in Args)
            {
                if (arg == null)
                {
                    parts.Add("null");
                }
                else if (arg is IEnumerable && !(arg is string))
                {
                    parts.Add(JsonConvert.SerializeObject(arg));
                }
                else
                {
                    parts.Add(Convert.ToString(arg, CultureInfo.InvariantCulture));
                }
            }
            return Target + "." + Method + "(" + string.Join(", ", parts) + ")";
        }
    }

    /// <summary>The recorded calls of the current world; a world reset empties them.</summary>
    internal static class SdkCallLog
    {
        public static readonly List<RecordedCall> Analytics = new List<RecordedCall>();
        public static readonly List<RecordedCall> Android = new List<RecordedCall>();

        static SdkCallLog()
        {
            Host.WorldReset += () =>
            {
                Analytics.Clear();
                Android.Clear();
            };
        }

        /// <summary>Records and logs one analytics call.</summary>
        public static void RecordAnalytics(string sdk, string method, params object[] args)
        {
            RecordedCall call = new RecordedCall(sdk, method, args);
            Analytics.Add(call);
            Debug.Log("[analytics] " + call);
        }
    }

    public static partial class Host
    {
        /// <summary>Test hook: every call sent to Facebook (FB), Umeng (Umeng.Analytics, Umeng.GA) and AppsFlyer since the last world reset, in order.</summary>
        public static IReadOnlyList<RecordedCall> AnalyticsCalls
        {
            get { return SdkCallLog.Analytics; }
        }
    }
}
