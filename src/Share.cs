using System;
using UnityEngine;

/// <summary>
/// Hands the reskin's message to the phone's messaging app when the share box is tapped, then lets
/// ShareReward pay the player. Sits on the SharingBoxSpawner's GameObject, which wires the box to
/// it.
/// </summary>
public class Share : MonoBehaviour
{
	/// <summary>
	/// Set from the applied Rescin's shareMessage.
	/// </summary>
	public string MessageToShare;

	[SerializeField]
	private ShareReward shareReward;

	public void OpenSharePanelWithDelay()
	{
		// Gives the tapped box a moment before the app goes to the background.
		Invoke("OpenSharePanel", 0.5f);
	}

	private void OpenSharePanel()
	{
		Application.OpenURL("sms:?body=" + Uri.EscapeDataString(MessageToShare));
		// Five minutes of the current income, as a pinata pays; ShareReward shows it 5 s later.
		shareReward.ShowRewardPanelWithDelay(GameManager.Instance.CoinsSec * 300);
	}
}
