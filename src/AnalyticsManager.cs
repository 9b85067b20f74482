using UnityEngine;

/// <summary>
/// Sends the game's analytics events by name. No analytics backend is wired in, so each event is
/// printed. The methods need no set-up, since GDPRManager sends from its own Awake.
/// </summary>
public class AnalyticsManager : SingletonBehaviour<AnalyticsManager>
{
    public void SendEvent(AnalyticsEvent e)
    {
        OnClick_SendEvent(e.ToString());
    }

    public void SendEvent(AnalyticsEvent e, int value)
    {
        print("Analytics event: " + e + ", value " + value);
    }

    /// <summary>
    /// Sends a name built at run time, or bound to a button with a string argument.
    /// </summary>
    public void OnClick_SendEvent(string eventName)
    {
        print("Analytics event: " + eventName);
    }

    public void SendJoinToABTestPanel(string cohortId)
    {
        print("Analytics event: JoinABTestPanel, cohort " + cohortId);
    }
}
