// Stand-in for Unity's remote-config service (UnityEngine.RemoteSettings): raises Updated once after start and serves the keys a test set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static bool raised;

        static RemoteSettings()
        {
            Host.Tick += OnTick;
            // Subscribers (kept-on-load game objects) stay; the new world gets its own Updated.
            Host.WorldReset += () =>
            {
                values.Clear();
                raised = false;
            };
        }

        /// <summary>Raised once per world (after start, and again after each world reset): at the first frame tick when it has a subscriber.</summary>
        public static event Action Updated;

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return key != null && values.TryGetValue(key, out value) ? value : defaultValue;
        }

        private static void OnTick()
        {
            if (raised || Updated == null)
            {
                return;
            }
            raised = true;
            try
            {
                Updated();
            }
            catch (Exception e)
            {
                // Like the engine: a throwing handler is logged and the frame goes on.
                Debug.LogException(e);
            }
        }
    }

    public static partial class Host
    {
        /// <summary>Test hook: RemoteSettings.GetString(key, ...) returns this value until the next world reset.</summary>
        public static void SetRemoteSetting(string key, string value)
        {
            RemoteSettings.values[key] = value;
        }
    }
}
