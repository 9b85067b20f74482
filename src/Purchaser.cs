/*
 * Sells three consumable coin bundles through Unity IAP and grants upgrades, saving each ownership
 * flag as a PlayerPrefs integer that Start reads back. The store controller and extension provider
 * are static, so Start initializes the store only while they are null; OnInitialized fills them.
 * Until then, Update shows hard-coded dollar prices, and once the store is ready it copies the
 * localized prices into the pack texts once. BuyProductID starts a purchase, and the store answers
 * through ProcessPurchase, which maps the product ID to a bundle method that adds coins, removes
 * ads and saves its flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

//Main IAP class
public class Purchaser : MonoBehaviour , IStoreListener
{
	/// <summary>
	/// Set in Awake, so callers such as StarterBundleButton need this object to have awoken first;
	/// a later instance's Awake replaces it.
	/// </summary>
	public static Purchaser Instance;

	// Unity IAP objects 
	private static IStoreController m_StoreController;          
	/// <summary>
	/// Both this and the controller above are static and are set only in OnInitialized;
	/// IsInitialized requires both to be non-null.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider; 

	// product IDs for IAPs

	[Header("STARTER BUNDLE - $1.99")]
	public string kProductIDPack1 = "com.dormerix.mergeunicorn.pack1";

	/// <summary>
	/// These are public fields, so values set in the inspector replace the defaults;
	/// ProcessPurchase compares them exactly, while InitLocalizePrices matches them by substring.
	/// </summary>
	[Header("GAMER BUNDLE - $5.99")]
	public string kProductIDPack2 = "com.dormerix.mergeunicorn.pack2";

	[Header("MASTER BUNDLE - $16.99")]
	public string kProductIDPack3 = "com.dormerix.mergeunicorn.pack3";

	// GameObjects
	public GameObject successHUD;
	public GameObject limitedOfferHUD;
	public GameObject inAppButtonGO; 
	public Text successDescriptionText;
	public Animator LimitedOfferHUDAnimator;

	//Stored Bool
	public bool CloudShoesBought;
	/// <summary>
	/// Each flag mirrors a PlayerPrefs key read in Start, and some keys differ from the field names
	/// (this one is "MoreMystery"), so a key must be changed in both the read and the write.
	/// </summary>
	public bool MysteryCherlockBought;
	public bool KingRuleBought;
	public bool LimitedOfferBought;
	public bool GoldenFingerBought;
	public bool CoinMultiplicatorBought;
	public bool RemoveAdsBought;
	public bool HackerBought;

	public bool StarterBundleBought;
	public bool GamerBundleBought;
	public bool MasterBundleBought;

	public Text CoinsBoostText;

	/// <summary>
	/// Becomes true only inside InitLocalizePrices; while it is false, Update rewrites the price
	/// texts every frame.
	/// </summary>
	private bool _isPricesLocalized = false;
	//Text
	public Text pack1Text;
	public Text pack2Text;
	public Text pack3Text;

	/// <summary>
	/// Filled from store metadata; while null or empty, UpdateLocalizedPrices shows the fixed
	/// fallback price instead.
	/// </summary>
	private string pack1Price;
	private string pack2Price;
	private string pack3Price;

	public Text StarterBundleCoinsText;
	public Text GamerBundleCoinsText;
	public Text MasterBundleCoinsText;

	/// <summary>
	/// Cleared by BuyProductID and set again one second later by ResetCanClickInAppBtnFlag, so
	/// further taps within that second are ignored.
	/// </summary>
	private bool _canClickInAppBtn = true;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		
		// The static controller survives scene reloads, so a reloaded scene reuses the existing
		// store and does not initialize again.
		if (m_StoreController == null) {
			
			InitializePurchasing ();
		}

		// GetInt returns 0 for a missing key, so a fresh install reads every flag as false, and
		// any nonzero value counts as bought.
		CloudShoesBought = PlayerPrefs.GetInt ("FasterCrates") == 0 ? false : true;
		MysteryCherlockBought = PlayerPrefs.GetInt ("MoreMystery") == 0 ? false : true;
		KingRuleBought = PlayerPrefs.GetInt ("BetterCrates") == 0 ? false : true;
		LimitedOfferBought = PlayerPrefs.GetInt ("LimitedOffer") == 0 ? false : true;
		GoldenFingerBought = PlayerPrefs.GetInt ("GoldenFinger") == 0 ? false : true;
		CoinMultiplicatorBought = PlayerPrefs.GetInt ("CoinMultiplicator") == 0 ? false : true;
		RemoveAdsBought = PlayerPrefs.GetInt ("RemoveAds") == 0 ? false : true;
		HackerBought = PlayerPrefs.GetInt ("Hacker") == 0 ? false : true;

		StarterBundleBought = PlayerPrefs.GetInt ("StarterBundle") == 0 ? false : true;
		GamerBundleBought = PlayerPrefs.GetInt ("GamerBundle") == 0 ? false : true;
		MasterBundleBought = PlayerPrefs.GetInt ("MasterBundle") == 0 ? false : true;


		// Invoke looks the target up by method name, so renaming a target method stops these
		// delayed calls without a compile error.
		Invoke ("CheckInAppButtonAvailabilityWithDelay", 3f);

		if(KingRuleBought)
		{
			// Reapplies the King Rule upgrade two seconds after Start, acting on the Minion
			// objects that exist at that moment.
			Invoke ("ApplyKingRuleWithDelay", 2f);
		}
	}

	void CheckInAppButtonAvailabilityWithDelay()
	{
		// Shows the button only once LastUnlockedMinion is 4 or more; the check runs once, three
		// seconds after Start, and never hides the button.
		if(MinionsManager.Instance.LastUnlockedMinion > 3)
		{
			inAppButtonGO.SetActive (true);
		}
	}

	void Update()
	{
		// Before the store is ready, only the second branch runs, every frame, and shows fallback
		// prices; on the first frame after OnInitialized, InitLocalizePrices sets the flag and
		// reads the real prices, so neither branch runs after that.
		if(IsInitialized()  && !_isPricesLocalized)
		{
			InitLocalizePrices();
			UpdateLocalizedPrices();

		}

		if(!_isPricesLocalized)
		{
			UpdateLocalizedPrices();
		}
	}

	public void InitializePurchasing() 
	{
		if (IsInitialized()) 
		{ 
			return; 
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // All three packs are registered as consumables, so the store lets each one be bought
        // repeatedly.
        builder.AddProduct (kProductIDPack1, ProductType.Consumable);
        builder.AddProduct (kProductIDPack2, ProductType.Consumable);
        builder.AddProduct (kProductIDPack3, ProductType.Consumable);

		// Initialization is asynchronous: Unity IAP later calls OnInitialized or
		// OnInitializeFailed on this object as the listener.
		UnityPurchasing.Initialize (this, builder);

	}


	bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProductID(string productId)
	{
		if(_canClickInAppBtn)
		{

			_canClickInAppBtn = false;
			Invoke ("ResetCanClickInAppBtnFlag", 1f);

			if (IsInitialized()) 
			{

				// The store ID is the app identifier plus a dot plus the argument, e.g. "pack1"
				// becomes "<app identifier>.pack1".
				string productToBuyID = Application.identifier + "." + productId;

				Product p = m_StoreController.products.WithID (productToBuyID);

				// A missing or unavailable product is only logged; the outcome of a started
				// purchase arrives later in ProcessPurchase or OnPurchaseFailed.
				if (p != null && p.availableToPurchase) 
				{
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", p.definition.id));
					
					m_StoreController.InitiatePurchase (p);
				}
				else if(p == null)
				{
					Debug.Log("product is null!!!");
				}
				else if(!p.availableToPurchase)
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}

			} 
			else 
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}

		}
	}

	private void ResetCanClickInAppBtnFlag()
	{
		_canClickInAppBtn = true;
	}


	public void RestorePurchases()
	{
		if (!IsInitialized()) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restore is attempted only on iOS and macOS players; restored transactions arrive through
		// ProcessPurchase, and this callback only logs the result.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			apple.RestoreTransactions ((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} 
		else 
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		Debug.Log ("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

	}


	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// The sound and the HUD come before the ID is matched, so an ID that matches none of the
		// three packs still shows success but grants nothing.
		SoundManager.Instance.PlaySound (Sounds.SuccesfulPurchase);

		successHUD.SetActive (true);

		// Matching is exact and ordinal against the public pack IDs, so any change in case or in
		// the inspector value changes which bundle is granted.
		if (string.Equals (args.purchasedProduct.definition.id, kProductIDPack1, System.StringComparison.Ordinal)) {
			StarterBundle ();
		} else if (string.Equals (args.purchasedProduct.definition.id, kProductIDPack2, System.StringComparison.Ordinal)) {
			GamerBundle ();
		} else if (string.Equals (args.purchasedProduct.definition.id, kProductIDPack3, System.StringComparison.Ordinal)) {
			MasterBundle ();
		}

        // Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
	}



	private void InitLocalizePrices()
	{
		_isPricesLocalized = true;

		// Matching is by substring: a store product whose ID contains a pack ID counts as that
		// pack, and packs are checked in the order 1, 2, 3.
		for(int i = 0; i < m_StoreController.products.all.Length; i++)
		{
			if(m_StoreController.products.all[i].definition.id.Contains(kProductIDPack1))
			{

				pack1Price = m_StoreController.products.all[i].metadata.localizedPriceString;
				// Drops zero cents written with a comma, e.g. "5,00 €" becomes "5 €"; a price
				// written with a dot, such as "$5.00", is left unchanged.
				pack1Price = pack1Price.Replace (",00", string.Empty);

			}
			else if(m_StoreController.products.all[i].definition.id.Contains(kProductIDPack2))
			{

				pack2Price = m_StoreController.products.all[i].metadata.localizedPriceString;
				pack2Price = pack2Price.Replace (",00", string.Empty);
			
			}
			else if(m_StoreController.products.all[i].definition.id.Contains(kProductIDPack3))
			{

				pack3Price = m_StoreController.products.all[i].metadata.localizedPriceString;
				pack3Price = pack3Price.Replace (",00", string.Empty);

			}
		}
	}

	public void UpdateLocalizedPrices()
	{
		// Each pack text shows the stored localized price when there is one, else a fixed dollar
		// fallback; only the first pack's branch retries InitLocalizePrices, which fills all three
		// prices.
		if (!string.IsNullOrEmpty(pack1Price))
		{
			pack1Text.text = pack1Price; 

		}
		else
		{
			if (IsInitialized())
			{
				InitLocalizePrices ();
			}

			pack1Text.text = "$1.99"; 
		}

		if (!string.IsNullOrEmpty(pack2Price))
		{
			pack2Text.text = pack2Price; 
		}
		else
		{
			pack2Text.text = "$5.99"; 
		}

		if (!string.IsNullOrEmpty(pack3Price))
		{
			pack3Text.text = pack3Price; 
		}
		else
		{
			pack3Text.text = "$16.99"; 
		}

	}


    public void OnClick_CheckIfEmptyPrices()
    {
        // Runs after UpdateLocalizedPrices in DisplayOfferWithDelay and fills only those texts
        // that are still blank, using the same fallbacks.
        if(string.IsNullOrEmpty(pack1Text.text))
        {
            pack1Text.text = "$1.99";
        }

        if (string.IsNullOrEmpty(pack2Text.text))
        {
            pack2Text.text = "$5.99";
        }

        if (string.IsNullOrEmpty(pack3Text.text))
        {
            pack3Text.text = "$16.99";
        }
    }


    public bool IsAdsRemoved()
	{
		// Ads count as removed if any of these five flags is set; each flag is loaded from its own
		// key in Start, so each is checked here.
		if(RemoveAdsBought)
		{
			return true;
		}

		if(LimitedOfferBought)
		{
			return true;
		}

		if(StarterBundleBought)
		{
			return true;
		}

		if(GamerBundleBought)
		{
			return true;
		}

		if(MasterBundleBought)
		{
			return true;
		}

		return false;
	}

	public void OnClick_DisplayOfferWithDelay()
	{
		Invoke ("DisplayOfferWithDelay", 1f);
	}

	void DisplayOfferWithDelay()
	{
		// Opens only while the offer is not owned and its HUD is inactive, so several clicks
		// within the one-second delay open the panel once.
		if(!LimitedOfferBought && Instance.limitedOfferHUD.activeSelf == false)
		{
			limitedOfferHUD.SetActive (true);

			LimitedOfferHUDAnimator.SetTrigger ("Open");

			SoundManager.Instance.PlaySound (Sounds.OpenGiftPanel);

			// Prices and the blank-text fallbacks are set before the coin amounts; all amounts use
			// CoinsSec as it is when the panel opens.
			UpdateLocalizedPrices ();

			LimitedOfferTimer.Instance.OnClick_OpenLimitedOffer ();

			GetComponent<BundlesBuyBtnsAnimations> ().OnClick_PlayBuyButtonsAnimations ();

			OnClick_CheckIfEmptyPrices ();

			OnClick_CalculateCoinsForBundles ();

		}

	}

	void ApplyKingRuleWithDelay()
	{
		// Saves the flag again and upgrades every minion at index 0 or 1 to index 2 with the
		// matching sprite, as TheKingRule does, but without the success text.
		PlayerPrefs.SetInt ("BetterCrates", 1);

		var minions = FindObjectsOfType<Minion>();

		for (int i = 0; i < minions.Length; i++)
		{
			if(minions[i].Index == 0 || minions[i].Index == 1)
			{

				minions[i].Index = 2;
				minions[i].GetComponent<Image> ().sprite = MinionsManager.Instance.Sprites[2];

			}
		}

	}

	// Admin Texts
	public void UpdateCoinsBoostText()
	{
		// Shows 3700 times the current coins per second, the same amount CoinsBoost grants; e.g.
		// 10 coins/sec gives 37000.
		double coinsEarned = GameManager.Instance.CoinsSec * 3700;

		CoinsBoostText.text = Utilities.NiceFormatCPS (coinsEarned) ;
	}

	// Functions for StarterBundles 



	public void OnClick_CalculateCoinsForBundles()
	{
		// The amounts scale with the current CoinsSec: at 10 coins/sec the bundles show 800000,
		// 3200000 and 12000000, so Gamer is 4 times and Master 15 times Starter.
		StarterBundleCoinsText.text = Utilities.NiceFormat (StarterBundleCoins());

		GamerBundleCoinsText.text = Utilities.NiceFormat (GamerBundleCoins());

		MasterBundleCoinsText.text = Utilities.NiceFormat (MasterBundleCoins());
	}

	/// <summary>
	/// Computed at call time, so StarterBundleButton, the offer panel and StarterBundle each use
	/// CoinsSec as it is at that moment.
	/// </summary>
	public double StarterBundleCoins()
	{
		return GameManager.Instance.CoinsSec * 80000;
	}

	double GamerBundleCoins()
	{
		return GameManager.Instance.CoinsSec * 320000;
	}

	double MasterBundleCoins()
	{
		return GameManager.Instance.CoinsSec * 1200000;
	}


	void CloudShoes()
	{
		// Each upgrade calls RemoveAds first; RemoveAds writes its own success text, which the
		// upgrade's message then overwrites.
		RemoveAds ();

		successDescriptionText.text = "Congratulations! Cloud Shoes purchased succesful."; 

		CloudShoesBought = true;
		PlayerPrefs.SetInt ("FasterCrates", 1);
		Clicker.Instance.OnBuyFasterCrates ();
	}

	void MysterySherlock()
	{
		RemoveAds ();

		successDescriptionText.text = "Congratulations! Mystery Sherlock purchased succesful."; 

		MysteryCherlockBought = true;
		PlayerPrefs.SetInt ("MoreMystery", 1);
		MysteryBox.Instance.ActivateMysterySherlock ();

	}

	void TheKingRule()
	{
		RemoveAds ();

		successDescriptionText.text = "Congratulations! The King Rule purchased succesful."; 

		KingRuleBought = true;
		// Saves the flag, then upgrades the minions at index 0 or 1 that exist now to index 2;
		// after a reload, Start applies this again through ApplyKingRuleWithDelay.
		PlayerPrefs.SetInt ("BetterCrates", 1);

		var minions = FindObjectsOfType<Minion>();

		for (int i = 0; i < minions.Length; i++)
		{
			if(minions[i].Index == 0 || minions[i].Index == 1)
			{
				
				minions[i].Index = 2;
				minions[i].GetComponent<Image> ().sprite = MinionsManager.Instance.Sprites[2];

			}
		}

	}

	void DeliverLvl6Evolution()
	{
		var minions = FindObjectsOfType<Minion>();

		for (int i = 0; i < minions.Length; i++)
		{
			// Every minion below index 5 is raised to 5; LastUnlockedMinion is only ever raised
			// here, to at least 5.
			if(minions[i].Index < 5)
			{

				minions[i].Index = 5;
				minions[i].GetComponent<Image> ().sprite = MinionsManager.Instance.Sprites[5];

			}
		}

		if(MinionsManager.Instance.LastUnlockedMinion < 5)
		{
			MinionsManager.Instance.LastUnlockedMinion = 5;
		}
			
	}


	void LimitedOffer()
	{
		// Hides the offer panel and its button and saves the offer flag, then grants each upgrade;
		// every call overwrites the success text, so the last line sets the message shown.
		limitedOfferHUD.SetActive (false);

		GetComponent<LimitedOfferTimer> ().LimitedOfferButtonGO.SetActive (false);

		LimitedOfferBought = true;

		PlayerPrefs.SetInt ("LimitedOffer", 1);

		CloudShoes ();
		MysterySherlock ();
		TheKingRule ();
		StickyFinger ();
		CoinMultiplicator ();
		RemoveAds ();
		Hacker ();
		// Adds 3700 times the current coins per second.
		CoinsBoost ();

		successDescriptionText.text = "Congratulations! Limited Offer purchased succesful."; 
	}

	void StickyFinger()
	{
		RemoveAds ();

		
		successDescriptionText.text = "Congratulations! Sticky Finger purchased succesful."; 

		GoldenFingerBought = true;

		PlayerPrefs.SetInt ("GoldenFinger", 1);
	}

	void CoinMultiplicator()
	{
		RemoveAds ();

		
		successDescriptionText.text = "Congratulations! Coin Multiplicator X3 purchased succesful."; 

		CoinMultiplicatorBought = true;

		PlayerPrefs.SetInt ("CoinMultiplicator", 1);
	}

	void RemoveAds()
	{
		
		// Hides the banner through AdsManager on every call, including the calls made by the other
		// upgrade methods.
		successDescriptionText.text = "Congratulations! Remove Ads purchased succesful."; 


		RemoveAdsBought = true;

		PlayerPrefs.SetInt ("RemoveAds", 1);

		AdsManager.Instance.HideBanner ();
	}

	void Hacker()
	{
		RemoveAds ();

	
		successDescriptionText.text = "Congratulations! Hacker purchased succesful."; 

		HackerBought = true;

		PlayerPrefs.SetInt ("Hacker", 1);

		Shop.Instance.DecreaseAllPrices();
	
	}

	void CoinsBoost()
	{
		RemoveAds ();

		double coinsEarned = GameManager.Instance.CoinsSec * 3700;

		GameManager.Instance.AddCoins (coinsEarned);

		successDescriptionText.text = "Congratulations! Your instant coins: "+ Utilities.NiceFormatCPS(coinsEarned); 
	}

	void StarterBundle()
	{
		// Grants 80000 times the current coins per second; since the pack is consumable, each
		// purchase grants coins again, while the saved flag simply stays 1.
		GameManager.Instance.AddCoins (StarterBundleCoins());

		RemoveAds ();

		StarterBundleBought = true;

		PlayerPrefs.SetInt ("StarterBundle", 1);

		successDescriptionText.text = "Congratulations! Starter Bundle purchased succesful."; 
	}

	void GamerBundle()
	{
		GameManager.Instance.AddCoins (GamerBundleCoins());

		RemoveAds ();

		GamerBundleBought = true;

		PlayerPrefs.SetInt ("GamerBundle", 1);

		successDescriptionText.text = "Congratulations! Gamer Bundle purchased succesful."; 
	}

	void MasterBundle()
	{
		GameManager.Instance.AddCoins (MasterBundleCoins());

		RemoveAds ();

		MasterBundleBought = true;

		PlayerPrefs.SetInt ("MasterBundle", 1);

		successDescriptionText.text = "Congratulations! Master Bundle purchased succesful."; 
	}
}
