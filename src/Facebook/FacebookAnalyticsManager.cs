using UnityEngine;

namespace Facebook
{
    /// <summary>
    /// App events for the Facebook ad attribution. Every call is static and safe before any SDK
    /// start-up; the SDK is not part of this build, so each event is printed. Keep other types out
    /// of this namespace: many files import it.
    /// </summary>
    public static class FacebookAnalyticsManager
    {
        public static void TrackEvent(string eventName)
        {
            Debug.Log("Facebook event: " + eventName);
        }

        public static void TrackEvent(string eventName, int value)
        {
            Debug.Log("Facebook event: " + eventName + ", value " + value);
        }

        public static void SendEventWithParamethers(string eventName, string paramName, string paramValue)
        {
            Debug.Log("Facebook event: " + eventName + ", " + paramName + " = " + paramValue);
        }

        public static void SendJoinToABTestEvent(string cohortId)
        {
            Debug.Log("Facebook event: JoinABTestPanel, cohort " + cohortId);
        }
    }
}
