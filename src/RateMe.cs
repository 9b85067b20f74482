/*
 * Shows a rate prompt and remembers under the PlayerPrefs key "RatePressed" whether the player
 * rated or declined. Both buttons set the same flag, but only Rate opens the store page for this
 * app's identifier.
 */
using UnityEngine;

public class RateMe : SingletonBehaviour<RateMe>
{
	public GameObject Panel;

	public GameObject CloseButton;

	private bool rateButtonPressed;

	private void Start()
	{
		// Read in Start, so calls to IsRateButtonPressedBefore made before Start return false.
		rateButtonPressed = (PlayerPrefs.GetInt("RatePressed") != 0);
	}

	public bool IsRateButtonPressedBefore()
	{
		return rateButtonPressed;
	}

	public void DisplayPanel()
	{
		Panel.SetActive(true);
		Panel.GetComponentInChildren<Animator>().SetTrigger("Open");
		DeactivateGOWithDelay.Instance.OnClick_Activate(CloseButton);
	}

	public void OnClick_Rate()
	{
		SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		PlayerPrefs.SetInt("RatePressed", 1);
		rateButtonPressed = true;
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void OnClick_Never()
	{
		SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		PlayerPrefs.SetInt("RatePressed", 1);
		rateButtonPressed = true;
	}
}
