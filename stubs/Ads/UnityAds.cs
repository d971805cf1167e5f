// Stand-in for Unity Ads (UnityEngine.Advertisements): no placement is ready unless a test readies one with the result it chooses.
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Placement id -> the result its one readied show ends with.
        internal static readonly Dictionary<string, ShowResult> Ready = new Dictionary<string, ShowResult>();

        static Advertisement()
        {
            Host.WorldReset += () => Ready.Clear();
        }

        public static bool IsReady(string placementId)
        {
            return placementId != null && Ready.ContainsKey(placementId);
        }

        /// <summary>Uses up the placement's readiness; the result callback runs on the next frame (Failed if it was not ready).</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                result = Ready[placementId];
                Ready.Remove(placementId);
            }
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            SdkFrameQueue.Post(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Test hook: makes a Unity Ads placement (e.g. "rewardedVideo") ready for one show, which ends with the given result.</summary>
        public static void SetUnityAdReady(string placementId, ShowResult result)
        {
            Advertisement.Ready[placementId] = result;
        }
    }
}
