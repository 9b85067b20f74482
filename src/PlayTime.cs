using System;
using UnityEngine;

/// <summary>
/// Tells whether a day has passed since the first launch, for the attribution events that only
/// count in the first 24 hours. It sits on the TenjinManager object.
/// </summary>
public class PlayTime : MonoBehaviour
{
    private void Start()
    {
        // Written once, so later launches keep the first launch time.
        if (!PlayerPrefs.HasKey("FirstLaunchTime"))
        {
            PlayerPrefs.SetString("FirstLaunchTime", DateTime.Now.ToBinary().ToString());
        }
    }

    public bool First24HoursOver()
    {
        DateTime firstLaunch = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("FirstLaunchTime")));
        return (DateTime.Now - firstLaunch).TotalHours >= 24;
    }
}
