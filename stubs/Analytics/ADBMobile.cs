// Stand-in for com.adobe.mobile.ADBMobile (mobile analytics SDK): a sink that logs each call to
// the console and sends nothing; it keeps no state.
using System.Collections.Generic;
using UnityEngine;

namespace com.adobe.mobile
{
    public static class ADBMobile
    {
        private static void Log(string text)
        {
            Debug.Log("[ADBMobile] " + text);
        }

        private static string Describe(Dictionary<string, object> contextData)
        {
            if (contextData == null || contextData.Count == 0)
            {
                return string.Empty;
            }
            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in contextData)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            return " {" + string.Join(", ", parts) + "}";
        }

        public static void SetContext()
        {
            Log("SetContext");
        }

        public static void CollectLifecycleData()
        {
            Log("CollectLifecycleData");
        }

        public static void PauseCollectingLifecycleData()
        {
            Log("PauseCollectingLifecycleData");
        }

        public static void TrackState(string state, Dictionary<string, object> contextData)
        {
            Log("TrackState " + state + Describe(contextData));
        }

        public static void TrackAction(string action, Dictionary<string, object> contextData = null)
        {
            Log("TrackAction " + action + Describe(contextData));
        }

        public static void TrackTimedActionStart(string action, Dictionary<string, object> contextData)
        {
            Log("TrackTimedActionStart " + action + Describe(contextData));
        }

        public static void TrackTimedActionEnd(string action)
        {
            Log("TrackTimedActionEnd " + action);
        }
    }
}
