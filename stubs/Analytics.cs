// Stands in for the GameAnalytics SDK: progression events are logged and kept in a list.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start }

    public static class GameAnalytics
    {
        public static List<string> Events = new();

        public static void NewProgressionEvent(GAProgressionStatus status, string name)
        {
            Debug.Log("Analytics: " + status + " " + name);
            Events.Add(name);
        }
    }
}
