/*
 * Shows a reward panel 5 seconds after ShowRewardPanelWithDelay, with the amount formatted by
 * NiceCurrencyFormat. Claiming the reward plays a sound, logs success, hides the coin and passes
 * the same amount to RewardEffect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareReward : MonoBehaviour
{
	[SerializeField]
	private GameObject rewardPanel;

	[SerializeField]
	private Text rewardText;

	[SerializeField]
	private RewardEffect rewardEffect;

	[SerializeField]
	private GameObject rewardCoin;

	private double shareReward;

	public void ShowRewardPanelWithDelay(double shareReward)
	{
		this.shareReward = shareReward;
		Invoke("ShowRewardPanel", 5f);
	}

	private void ShowRewardPanel()
	{
		rewardPanel.SetActive(true);
		rewardCoin.SetActive(true);
		rewardText.text = Utilities.NiceCurrencyFormat(shareReward, 2);
	}

	public void OnClick_GetReward()
	{
		SoundManager.Instance.PlaySound(Sounds.AchievementGetReward);
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ShareSuccessful);
		rewardCoin.SetActive(false);
		rewardEffect.PlayRewardEffect(shareReward);
	}
}
