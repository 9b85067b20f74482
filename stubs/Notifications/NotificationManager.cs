// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationManager):
// local notifications are kept in a list and printed, not shown. The list is static because the
// device keeps scheduled notifications apart from the app. NotificationIcon is the package's own
// enum in src/Assets/SimpleAndroidNotifications.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static readonly List<string> scheduled = new List<string>();
        private static int lastId;

        /// <summary>
        /// Schedules a notification after delay; returns its id.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            lastId++;
            scheduled.Add("#" + lastId + " at " + (DateTime.Now + delay) + ": " + title + " - " + message + " (" + smallIcon + ")");
            Debug.Log("Notifications: scheduled " + scheduled.Count + ":\n  " + string.Join("\n  ", scheduled));
            return lastId;
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications: CancelAll, " + scheduled.Count + " cancelled");
            scheduled.Clear();
        }
    }
}
