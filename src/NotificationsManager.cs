/*
 * Schedules local Android notifications through NotificationManager when the app is paused or
 * closed, and can list the scheduled times in a debug text for testing. Init runs 0.1 seconds
 * after Start, cancels pending notifications and takes the product name as the title.
 * SendAllNotifications either pushes a test notification or cancels everything first. If
 * notifications are enabled in Settings, it then shuffles messagesLst and schedules messages at
 * the hour offsets in hoursLst.
 */
using Assets.SimpleAndroidNotifications;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationsManager : MonoBehaviour
{
	/// <summary>
	/// messagesLst and hoursLst are read by the same index, so hoursLst needs an entry for every
	/// message position that gets sent.
	/// </summary>
	public List<string> messagesLst;

	public List<int> hoursLst;

	[SerializeField]
	private PushTestNotification pushTestNotification;

	private string _title;

	private bool testDisplayNotificationsList;

	[SerializeField]
	private Text testDebug;

	private void Start()
	{
		Invoke("Init", 0.1f);
	}

	private void Init()
	{
		NotificationManager.CancelAll();
		_title = RescinsManager.Instance.productName;
		if (Settings.Instance.IsNotificationsEnable())
		{
		}
	}

	public void EnableIOSNotificationsFromSettings()
	{
	}

	public void TestDisplayAllNotificationsList()
	{
		testDisplayNotificationsList = true;
		SendAllNotifications();
	}

	private void SendAllNotifications()
	{
		if (pushTestNotification.IsTestNotClicked())
		{
			pushTestNotification.PushNotification();
			return;
		}
		NotificationManager.CancelAll();
		if (Settings.Instance.IsNotificationsEnable())
		{
			// Only messagesLst is shuffled, so each hour offset keeps its position and gets a
			// random message; for example, hoursLst {2, 24} schedules at 7200 and 86400 seconds.
			Utilities.Shuffle(messagesLst);
			for (int i = 0; i < messagesLst.Count - 1; i++)
			{
				SendNotif(messagesLst[i], hoursLst[i] * 3600);
			}
		}
	}

	private void SendFirstNotif()
	{
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(3600.0), "Your bank is full", "Come back to spend your coins!", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);
		if (testDisplayNotificationsList)
		{
			DateTime dateTime = DateTime.Now + TimeSpan.FromSeconds(3600.0);
			testDebug.text = dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString() + ": Come back to spend your coins!";
		}
	}

	private void SendDailyRewardNotif()
	{
		if (PlayerPrefs.HasKey("TimeToNextDailyReward"))
		{
			long nextRewardTime = Convert.ToInt64(PlayerPrefs.GetString("TimeToNextDailyReward"));
			// The stored string holds a DateTime in the 64-bit form that FromBinary reads; if that
			// time has already passed, nothing is scheduled.
			DateTime dateTime = DateTime.FromBinary(nextRewardTime);
			if (dateTime > DateTime.Now)
			{
				TimeSpan timeSpan = DateTime.FromBinary(nextRewardTime) - DateTime.Now;
				NotificationManager.SendWithAppIcon(timeSpan, _title, "Your Mega-Evolution is ready", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);
				if (testDisplayNotificationsList)
				{
					DateTime notificationTime = DateTime.Now + timeSpan;
					testDebug.text += "\n" + notificationTime.ToShortDateString() + " " + notificationTime.ToShortTimeString() + ": Your Mega-Evolution is ready";
				}
			}
		}
	}

	private void SendNotif(string message, int seconds)
	{
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), "A new Pinata appears!", "Open the Pinata now", new Color(0f, 0.6f, 1f), NotificationIcon.Star);
		if (testDisplayNotificationsList)
		{
			DateTime dateTime = DateTime.Now + TimeSpan.FromSeconds(seconds);
			testDebug.text += "\n" + dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString() + ": " + message;
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SendAllNotifications();
		}
	}

	private void OnApplicationExit()
	{
		SendAllNotifications();
	}

	private void OnApplicationQuit()
	{
		SendAllNotifications();
	}
}
