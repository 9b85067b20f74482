/*
 * Decides at start-up whether to show a consent panel, fills it with texts from GDPRLocalization
 * and pauses the game until the player accepts. Awake checks the saved "UserAgreedWithGDPR" flag
 * and the device region. ShowPanel hides the tutorial's next button, sets the texts, logs an
 * analytics event and sets Time.timeScale to 0. OnClick_OK stores the flag, restores time scale 1,
 * shows the button again, logs acceptance and grants consent through MoPubAndroid.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRManager : MonoBehaviour
{
	/// <summary>
	/// Two-letter region codes that trigger the panel; both "UK" and "GB" are listed.
	/// </summary>
	private static readonly string[] gdpr_zones = new string[30]
	{
		"AT", "BE", "BG", "CH", "CY", "CZ", "DE", "DK", "EE", "ES",
		"FI", "FR", "GR", "HR", "HU", "IE", "IT", "LT", "LU", "LV",
		"MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK", "UK", "GB"
	};

	[SerializeField]
	private GameObject panel;

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text description;

	[SerializeField]
	private Text linkDescription;

	[SerializeField]
	private Text confirm;

	[SerializeField]
	private MyMopubManager mopubManager;

	[SerializeField]
	private GameObject nextButtonInTutorial;

	[SerializeField]
	private AnalyticsManager analyticsManager;

	/// <summary>
	/// Returns false once "UserAgreedWithGDPR" is 1. Otherwise it asks only for regions in
	/// gdpr_zones, which Array.IndexOf matches exactly and case-sensitively.
	/// </summary>
	private static bool ShouldAskConsent()
	{
		if (PlayerPrefs.GetInt("UserAgreedWithGDPR", 0) == 1)
		{
			return false;
		}
		string region = PreciseLocale.GetRegion();
		return System.Array.IndexOf(gdpr_zones, region) >= 0;
	}

	private void Awake()
	{
		if (PlayerPrefs.GetInt("UserAgreedWithGDPR") == 0 && ShouldAskConsent())
		{
			ShowPanel();
		}
	}

	private void ShowPanel()
	{
		nextButtonInTutorial.SetActive(false);
		panel.SetActive(true);
		GDPRLanguage language = GDPRLocalization.Localization["EN"];
		string region = PreciseLocale.GetRegion();
		// The checks run in order German, French, Italian, Spanish, and each matches either the
		// system language or a region containing the code. So a French-language device in region
		// "DE" gets the German texts, and anything else keeps English.
		if (Application.systemLanguage == SystemLanguage.German || region.Contains("DE"))
		{
			language = GDPRLocalization.Localization["DE"];
		}
		else if (Application.systemLanguage == SystemLanguage.French || region.Contains("FR"))
		{
			language = GDPRLocalization.Localization["FR"];
		}
		else if (Application.systemLanguage == SystemLanguage.Italian || region.Contains("IT"))
		{
			language = GDPRLocalization.Localization["IT"];
		}
		else if (Application.systemLanguage == SystemLanguage.Spanish || region.Contains("ES"))
		{
			language = GDPRLocalization.Localization["ES"];
		}
		title.text = language.Title;
		description.text = language.Description;
		linkDescription.text = "<color=#6069E4>" + language.LinkDescription + "</color>";
		confirm.text = language.Confirm;
		analyticsManager.SendEvent(AnalyticsEvent.GDPR_HUD_open);
		Time.timeScale = 0f;
	}

	public void OnClick_OK()
	{
		PlayerPrefs.SetInt("UserAgreedWithGDPR", 1);
		panel.SetActive(false);
		Time.timeScale = 1f;
		nextButtonInTutorial.SetActive(true);
		analyticsManager.SendEvent(AnalyticsEvent.GDPR_HUD_pressOK);
		MoPubAndroid.PartnerApi.GrantConsent();
	}

	public void OnClick_LinkToRules()
	{
		Application.OpenURL("http://studio.example/en/privacy_policy");
	}
}
