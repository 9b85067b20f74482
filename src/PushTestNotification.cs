using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

/// <summary>
/// Test panel button: once clicked, the next pause or quit sends a single reminder 10 s later in
/// place of the usual schedule, to check that notifications arrive.
/// </summary>
public class PushTestNotification : MonoBehaviour
{
	private bool testNotClicked;

	public void OnClick_PushTestNotification()
	{
		testNotClicked = true;
	}

	public bool IsTestNotClicked()
	{
		return testNotClicked;
	}

	public void PushNotification()
	{
		// Cleared so later pauses schedule the normal reminders again.
		testNotClicked = false;
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(10.0), "Test notification", "Notifications work!", new Color(0f, 0.6f, 1f), NotificationIcon.Bell);
	}
}
