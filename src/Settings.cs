using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel's notifications switch. Reminders are on until the player turns them off;
/// the choice is kept under "NotificationsDisabled".
/// </summary>
public class Settings : SingletonBehaviour<Settings>
{
	[SerializeField]
	private Text notificationsText;

	private void Start()
	{
		UpdateNotificationsText();
	}

	public bool IsNotificationsEnable()
	{
		return PlayerPrefs.GetInt("NotificationsDisabled") == 0;
	}

	public void OnClick_Notifications()
	{
		SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		PlayerPrefs.SetInt("NotificationsDisabled", IsNotificationsEnable() ? 1 : 0);
		UpdateNotificationsText();
	}

	private void UpdateNotificationsText()
	{
		notificationsText.text = IsNotificationsEnable() ? "ON" : "OFF";
	}
}
