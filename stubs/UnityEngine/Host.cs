// Stand-in for the Unity player's host side: the calls a test or the example makes to drive the engine stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Length of one frame in seconds of real time.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Raised once a frame, after Update, LateUpdate and coroutines, before destroyed objects are removed.
        /// Time.deltaTime and Time.unscaledDeltaTime hold this frame's values. Other stand-ins (tweens, ads) run on it.</summary>
        public static event Action Tick;

        /// <summary>Raised by Reset, so other stand-ins clear their static state.</summary>
        public static event Action WorldReset;
    }
}
