// Stand-in for the SDKs' native callback threads: queues SDK callbacks (ad loads, ad results) to run on the next frame tick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Runs posted callbacks at the next Host.Tick. A world reset keeps them: the SDK wrappers kept across scene loads survive it.</summary>
    internal static class SdkFrameQueue
    {
        private static List<Action> pending = new List<Action>();

        static SdkFrameQueue()
        {
            Host.Tick += RunPending;
        }

        public static void Post(Action callback)
        {
            pending.Add(callback);
        }

        private static void RunPending()
        {
            if (pending.Count == 0)
            {
                return;
            }
            // Callbacks posted while these run wait for the following tick.
            List<Action> due = pending;
            pending = new List<Action>();
            foreach (Action callback in due)
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    // Like the engine: a throwing SDK callback is logged and the frame goes on.
                    Debug.LogException(e);
                }
            }
        }
    }
}
