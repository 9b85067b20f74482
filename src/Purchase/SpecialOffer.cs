/*
 * Runs the paid-bundle offer: a scene button, a selection panel comparing two bundles, one panel
 * per bundle, and a shared success panel. Start waits before deciding whether to show the button
 * and before choosing its sprite from the RemoveAds preference. Coin rewards are recomputed on
 * every use from the GetProduceCoinsValue of each Minion in the scene, times the bundle's
 * multiplier. The public GiveReward methods fill the success panel and credit gems, coins,
 * tickets, gun parts and, for the master bundle, tanks, then refresh the button sprite.
 */
using System;
using Configuration;
using Prestige;
using Tickets;
using UnityEngine;
using UnityEngine.UI;

namespace Purchase
{
    public class SpecialOffer : MonoBehaviour
    {

        /// <summary>
        /// Reward settings and pack texts for both bundles, edited in the Inspector. Their defaults
        /// are declared in the two classes at the end of this file.
        /// </summary>
        public GamerBundle GamerBundle;
        public MasterBundle MasterBundle;
        [Space]
        [SerializeField] private GameObject selectOfferPanel;
        [SerializeField] private Animator selectOfferAnimator;
        [Space]
        [Header("Gamer_UI")]
        [SerializeField] private GameObject gamerPanel;
        [SerializeField] private Text gamerXCoinsText, gamerCoinsText, gamerTicketsText, gamerGunsPartsText, gamerTanksText;
        [Header("Master_UI")]
        [SerializeField] private GameObject masterPanel;
        [SerializeField] private Text masterXCoinsText, masterCoinsText, masterTicketsText, masterGunsPartsText, masterTanksText;
        [Header("Success_UI")]
        [SerializeField] private GameObject successPanel;
        [SerializeField] private Text titleText;
        [SerializeField] private Text successXCoinsText, successCoinsText, successTicketsText, successGunsPartsText,
            successTanksText;
        /// <summary>
        /// Ticket store that receives each bundle's ticket reward.
        /// </summary>
        [SerializeField] private Tickets.Tickets tickets;

        [SerializeField] private Sprite removeAdsSprite, specialOfferSprite;
        public GameObject ButtonOnScene;

        private void Start()
        {
            // Init runs 0.1 s before SetButtonSprite; neither depends on the other's result.
            Invoke("Init", 1.5f);
            Invoke("SetButtonSprite", 1.6f);

        }

        private void Init()
        {
            // Shows the button once the player has reached minion 6, or owns any gun parts
            // (TotalGold) or tanks (TotalStars). Otherwise its active state is left as set in the
            // scene.
            if (MinionsManager.Instance.LastUnlockedMinion >= 6 || GameManager.Instance.TotalGold > 0 ||  GameManager.Instance.TotalStars > 0)
            {
                ButtonOnScene.SetActive(true);
            }
        }

        public void OnClick_OpenSelectOfferPanel()
        {
            // Fills the selection panel with current values for both bundles. ShowSelectOfferPanel
            // calls this just before opening that panel.
            gamerXCoinsText.text = GamerBundle.XCoins.ToString();
            gamerCoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins());
            gamerTicketsText.text = GamerBundle.Tickets.ToString();
            gamerGunsPartsText.text = GetGamerBundleGunsPartsString();
            gamerTanksText.text = GamerBundle.Tanks.ToString();

            // Master bundle values
            masterXCoinsText.text = MasterBundle.XCoins.ToString();
            masterCoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins());
            masterTicketsText.text = MasterBundle.Tickets.ToString();
            masterGunsPartsText.text = GetMasterBundleGunsPartsString();
            masterTanksText.text = MasterBundle.Tanks.ToString();
        }

        public void OnClick_OpenGamerPack()
        {
            //update buyable pack content
            GamerBundle.XCoinsText.text = GamerBundle.XCoins + " X-Coins";
            // Coins are recomputed at click time, so the figure follows current minion production.
            GamerBundle.CoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins()) + " Coins";
            GamerBundle.TicketsText.text = GamerBundle.Tickets + " Tickets";
            GamerBundle.GunsPartsText.text = GetGamerBundleGunsPartsString()+" Gun Parts";
            GamerBundle.TanksText.text = GamerBundle.Tanks.ToString();
        }

        public void OnClick_OpenMasterPack()
        {
            MasterBundle.XCoinsText.text = MasterBundle.XCoins + " X-Coins";
            MasterBundle.CoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins()) + " Coins";
            MasterBundle.TicketsText.text = MasterBundle.Tickets + " Tickets";
            MasterBundle.GunsPartsText.text = GetMasterBundleGunsPartsString() + " Gun Parts";
            // Unlike the gamer pack, the master pack's tank count gets a " Tank" suffix.
            MasterBundle.TanksText.text = MasterBundle.Tanks + " Tank";
        }

        private double GetGamerBundleCoins()
        {
            // Sums production over every Minion found in the scene, then scales it. Minions
            // producing 10, 20 and 30 give 60, times the default multiplier of 60 = 3600. A scene
            // with no Minion yields 0.
            double totalCommison = 0;
            Minion[] ms = FindObjectsOfType<Minion>();
            for (int i = 0; i < ms.Length; i++)
            {
                totalCommison += ms[i].GetProduceCoinsValue();
            }
            return totalCommison * GamerBundle.CoinsMultiplier;
        }

        private double GetGamerBundleGunsParts()
        {
            // Fixed amount; GetGamerBundleGunsPartsString shows it as "25k".
            return 25000;
        }

        private string GetGamerBundleGunsPartsString()
        {
            return "25k";
        }

        private double GetMasterBundleCoins()
        {
            double totalCommison = 0;
            Minion[] ms = FindObjectsOfType<Minion>();
            for (int i = 0; i < ms.Length; i++)
            {
                totalCommison += ms[i].GetProduceCoinsValue();
            }
            // Same sum with the master multiplier: the example above gives 60 × 300 = 18000.
            return totalCommison * MasterBundle.CoinsMultiplier;
        }

        private double GetMasterBundleGunsParts()
        {
            double gunsParts = 0;
            // Uses a floor of 100000, otherwise double the current gun parts. TotalGold 150000
            // gives 300000; TotalGold 80000 gives 100000.
            gunsParts = GameManager.Instance.TotalGold <= 100000 ? 100000 : GameManager.Instance.TotalGold * 2;
            return gunsParts;
        }

        private string GetMasterBundleGunsPartsString()
        {

            double gunsParts = 0;
            gunsParts = GameManager.Instance.TotalGold <= 100000 ? 100000 : GameManager.Instance.TotalGold * 2;
            // Amounts above the floor go through NiceCurrencyFormat; at the floor the fixed "100k"
            // label is used.
            return (gunsParts > 100000) ? Utilities.NiceCurrencyFormat(gunsParts) : "100k";
        }

        //Gamer panel
        public void GiveRewardForGamerBundle()
        {

            successPanel.SetActive(true);
            titleText.text = "GAMER BUNDLE PURCHASED SUCCESSFULLY!";
            // The gamer panel hides one second after the success panel appears.
            Invoke("HideGamerPanelWithDelay", 1f);

            SoundManager.Instance.PlaySound(Sounds.GotGift);

            successXCoinsText.text = GamerBundle.XCoins + " X-Coins";
            successCoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins()) + " Coins";
            successTicketsText.text = GamerBundle.Tickets + " Tickets";
            successGunsPartsText.text = GetGamerBundleGunsPartsString() + " Gun Parts";

            // The success panel is shared with the master reward, which turns this row back on.
            // The gamer reward hides the row and adds no tanks.
            successTanksText.transform.parent.gameObject.SetActive(false);

            GameManager.Instance.AddGems(GamerBundle.XCoins);
            // Coins are summed again in the same call that set the text above, so the credited
            // amount matches the one shown.
            GameManager.Instance.AddCoins(GetGamerBundleCoins());
            tickets.AddTickets(GamerBundle.Tickets);
            // The double is cast to int before adding, so TotalGold rises by 25000.
            GameManager.Instance.TotalGold += (int)GetGamerBundleGunsParts();
            AdsManager.Instance.RemoveAdsOnAnyPurchase();
            SetButtonSprite();
        }

        private void HideGamerPanelWithDelay()
        {
            gamerPanel.SetActive(false);
        }


        //Master panel
        public void GiveRewardForMasterBundle()
        {

            successPanel.SetActive(true);
            titleText.text = "MASTER BUNDLE PURCHASED SUCCESSFULLY!";
            Invoke("HideMasterPanelWithDelay", 1f);

            SoundManager.Instance.PlaySound(Sounds.GotGift);

            successXCoinsText.text = MasterBundle.XCoins + " X-Coins";
            successCoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins()) + " Coins";
            successTicketsText.text = MasterBundle.Tickets + " Tickets";
            // Re-enables rows the gamer reward may have hidden on the shared success panel.
            successGunsPartsText.transform.parent.gameObject.SetActive(true);
            successGunsPartsText.text = GetMasterBundleGunsPartsString()+" Gun Parts";
            successTanksText.transform.parent.gameObject.SetActive(true);
            successTanksText.text = MasterBundle.Tanks + " Tank";

            GameManager.Instance.AddGems(MasterBundle.XCoins);
            GameManager.Instance.AddCoins(GetMasterBundleCoins());
            tickets.AddTickets(MasterBundle.Tickets);
            // Computed from TotalGold before the increment. For example, 150000 adds 300000,
            // making 450000.
            GameManager.Instance.TotalGold += (int)GetMasterBundleGunsParts();

            // Caps the tank total at the list count. With a count of 10, 7 stars gain 3 to reach
            // 10, while 8 or 9 stars gain 2 or 1 to reach exactly 10.
            if (GameManager.Instance.TotalStars < StarsPrestige.Instance.GetTanksListCount() - 2)
            {
                GameManager.Instance.TotalStars += MasterBundle.Tanks;
            }
            else
            {
                int howMuchToGive = StarsPrestige.Instance.GetTanksListCount() - GameManager.Instance.TotalStars;
                GameManager.Instance.TotalStars += howMuchToGive;
            }

            AdsManager.Instance.RemoveAdsOnAnyPurchase();
            SetButtonSprite();
        }

        private void HideMasterPanelWithDelay()
        {
            masterPanel.SetActive(false);
        }

        //Welcome back panel
        public void OnClick_CloseWelcomeBackPanel()
        {
            // When a SimpleVersion instance exists and is enabled, the offer is never scheduled.
            if (SimpleVersion.Instance != null)
            {
                if (SimpleVersion.Instance.Enabled)
                    return;
            }
            Invoke("ShowSelectOfferPanel", 1f);
        }

        private void ShowSelectOfferPanel()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so players without a RemoveAds value
            // qualify if DontShowForNextHours.CanShow also allows it. Show is then called once the
            // panel opens.
            if (PlayerPrefs.GetInt("RemoveAds") == 0 && GetComponent<DontShowForNextHours>().CanShow())
            {
                OnClick_OpenSelectOfferPanel();

                selectOfferPanel.SetActive(true);
                selectOfferAnimator.SetTrigger("Forward");

                GetComponent<DontShowForNextHours>().Show();
            }

        }


        public void SetButtonSprite()
        {
            // A RemoveAds value of 0 selects removeAdsSprite; any other value selects
            // specialOfferSprite.
            ButtonOnScene.GetComponent<Image>().sprite = PlayerPrefs.GetInt("RemoveAds") == 0 ? removeAdsSprite : specialOfferSprite;
        }

    }

    /// <summary>
    /// Inspector-serializable settings and pack texts for the gamer bundle. The field values are
    /// defaults that the Inspector can override.
    /// </summary>
    [Serializable]
    public class GamerBundle
    {

        [Header("UI")]
        public Text XCoinsText, CoinsText, TicketsText, GunsPartsText, TanksText;

        [Space]
        [Header("Reward")]
        public int XCoins = 500;
        /// <summary>
        /// Multiplies the summed minion production to give the coin reward.
        /// </summary>
        public double CoinsMultiplier = 60;
        public int Tickets = 150;
        public int Tanks = 1;
    }

    [Serializable]
    public class MasterBundle
    {
        /// <summary>
        /// Texts on the master pack panel that OnClick_OpenMasterPack fills.
        /// </summary>
        public Text XCoinsText, CoinsText, TicketsText, GunsPartsText, TanksText;

        [Space]
        [Header("Reward")]
        public int XCoins = 2500;
        public double CoinsMultiplier = 300;
        public int Tickets = 500;
        /// <summary>
        /// Added to TotalStars only while the total stays below the tank-list cap; see
        /// GiveRewardForMasterBundle.
        /// </summary>
        public int Tanks = 3;
    }
}
