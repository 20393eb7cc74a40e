// Stand-in for Unity's RemoteSettings: answers the values the host has set (there is no server
// here), else the caller's default; ForceUpdate raises Updated as a fetch from the server would.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        private static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        /// <summary>Raised when new settings have arrived.</summary>
        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return s_Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>The host's side (not Unity's API): the value the server would send for key.</summary>
        public static void SetInt(string key, int value)
        {
            s_Ints[key] = value;
        }

        /// <summary>Takes in the settings now, which are the ones the host set, and raises Updated.</summary>
        public static void ForceUpdate()
        {
            Updated?.Invoke();
        }
    }
}
