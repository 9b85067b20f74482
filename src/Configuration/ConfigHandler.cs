/*
 * Maps remote configuration and A/B test values onto the game's feature components. ApplyConfig
 * goes through a parsed JSON config key by key and converts each string. A bool is true only for
 * "true" in any letter case, an int comes from Convert.ToInt32 and a float from float.Parse with
 * the invariant culture. Each result is written into a serialized component or a singleton, and
 * many are appended to an on-screen debug text. ApplyParametherFromABTest does the same for one
 * named parameter, so calling it after ApplyConfig replaces just that value. Both can store the
 * simple-version flag in PlayerPrefs and load the Main_SimpleVersion scene, and some keys apply
 * only while simpleVersion.Enabled is true.
 */
using Features;
using GameEvents;
using GameEvents.DiscoBomb;
using GameEvents.WeaponBox;
using GameEvents.WeaponBox.Golden;
using Levels;
using Pinata;
using System;
using System.Globalization;
using Tickets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Upgrades;
using Upgrades.For_Gems;
using EventType = GameEvents.EventType;

namespace Configuration
{
    /// <summary>
    /// Holds inspector references to the components the config tunes. These references are its only
    /// state: each call writes straight through to the referenced objects, so applied values live
    /// on those objects, not here.
    /// </summary>
    public class ConfigHandler : MonoBehaviour
    {
        [SerializeField]
        private InterstitialsManager interstitialsManager;
        [SerializeField]
        private MoreStorms moreStorms;
        [SerializeField]
        private BoxesSpawner boxesSpawner;
        [SerializeField]
        private DoubleCoinsProduction doubleCoinsProduction;
        [SerializeField]
        private FastForwardTime fastForwardTime;
        [SerializeField]
        private DropWeaponBox dropWeaponsBox;
        [SerializeField]
        private MagnetMerge magnetMerge;
        [SerializeField]
        private FasterWeaponDrop fasterWeaponDrop;
        /// <summary>
        /// Qualified with global:: because the Pinata namespace is imported and also contains a
        /// class named Pinata, so a bare Pinata here would name the namespace.
        /// </summary>
        [SerializeField]
        private global::Pinata.Pinata pinata;
        [SerializeField]
        private UpgradeForVideoIfNotEnoughCoins upgradeForVideoIfNotEnoughCoins;
        [SerializeField]
        private ExtendBonusForVideo extendBonusForVideo;
        [SerializeField]
        private DiscoBombManager discoBombManager;
        [SerializeField]
        private WeaponsBoxSpawner weaponsBoxSpawner;
        [SerializeField]
        private GoldenBoxManager goldenBoxManager;
        /// <summary>
        /// Its Enabled flag gates the profit cost factor and flying item keys in both methods
        /// below.
        /// </summary>
        [SerializeField]
        private SimpleVersion simpleVersion;
        [SerializeField]
        private DiscoBombSpawner discoBombSpawner;
        [SerializeField]
        private UpgradesManager upgradesManager;
        [SerializeField]
        private global::Features.FlyingItem.Move flyingItemMove;
        [SerializeField]
        private global::Features.FlyingItem.Timer flyingItemTimer;
        [SerializeField]
        private LevelsManager levelsManager;
        [SerializeField]
        private UpgradePrestige upgradePrestige;
        /// <summary>
        /// Lines are only ever appended to this text, so repeated ApplyConfig runs and A/B
        /// overrides pile up rather than replacing earlier output.
        /// </summary>
        [SerializeField]
        private Text debugText;

        /// <summary>
        /// Applies a whole config in a fixed order: simple-version scene choice first, then the
        /// unconditional keys, then the optional keys. There is no try/catch, so a parse exception
        /// stops the method and every setting after the failing key keeps its old value.
        /// </summary>
        public void ApplyConfig(parseJSON config)
        {
            // check for activate simple version
            if (PlayerPrefs.GetInt("SimpleVersion") == 1)
            {
                // Set before the scene check so the simple-version gates later in this method are
                // already open in this pass, even when a scene load follows.
                simpleVersion.Enabled = true;
                // Outside the simple scene, the scene is switched instead of activating panels.
                // SceneManager.LoadScene takes effect on the next frame, so the rest of this
                // method still writes to the current scene's components.
                if (SceneManager.GetActiveScene().name != "Main_SimpleVersion")
                {
                    print("load simple scene");
                    if (SceneManager.GetActiveScene().name != "Main_SimpleVersion")
                        SceneManager.LoadScene("Main_SimpleVersion");
                }
                else
                    // In the simple scene itself, the mode's panels are switched on.
                    simpleVersion.Activate();
            }
            else
            {
                // Reached when the stored flag is not 1 and the config turns the mode on. The flag
                // is stored so later launches take the branch above. simpleVersion.Enabled stays
                // as it was, so the simple-version-only keys further down are skipped unless it
                // was already true.
                if (config.GetValue("simple_version_enabled").ToLower() == "true")
                {
                    PlayerPrefs.SetInt("SimpleVersion", 1);
                    print("load simple scene");
                    if (SceneManager.GetActiveScene().name != "Main_SimpleVersion")
                        SceneManager.LoadScene("Main_SimpleVersion");
                }
            }
            // Only "true" in any letter case gives true; "1", "yes" or an empty string all give
            // false. The keys up to level_up are lowercased or converted without a null check, so
            // the config is expected to contain each of them.
            interstitialsManager.interstitials_level_up = config.GetValue("interstitials_level_up").ToLower() == "true";
            debugText.text += "\ninterstitials_level_up: " + interstitialsManager.interstitials_level_up;
            interstitialsManager.interstitials_upgrade = config.GetValue("interstitials_upgrade").ToLower() == "true";
            debugText.text += "\ninterstitials_upgrade: " + interstitialsManager.interstitials_upgrade;
            // banner show or hide
            AdsManager.Instance.OnLoadedBannerSettingsFromConfig(config.GetValue("banner_enabled").ToLower() == "true");
            // Logs the value read back from AdsManager after the call, not the raw config string.
            debugText.text += "\nbanner_enabled: " + AdsManager.Instance.BannerEnabledInConfig;
            // interstitial ad settings
            interstitialsManager.duration = Convert.ToInt32(config.GetValue("interstitials_frequency"));
            debugText.text += "\ninterstitials_frequency: " + interstitialsManager.duration;
            // The delay and first-level-up values are whole numbers like the frequency. All three
            // are written before ResetTimer below is called.
            interstitialsManager.firstTimeDelay = Convert.ToInt32(config.GetValue("interstitials_first_time_delay"));
            debugText.text += "\ninterstitials_first_time_delay: " + interstitialsManager.firstTimeDelay;
            interstitialsManager.firstTimeLevelUp = Convert.ToInt32(config.GetValue("interstitials_first_level_up"));
            debugText.text += "\ninterstitials_first_level_up: " + interstitialsManager.firstTimeLevelUp;
            // Called once all three interval fields above hold the config values.
            interstitialsManager.ResetTimer();
            // weapons delivery
            WeaponBoxManager.Instance.WeaponsToSpawn = Convert.ToInt32(config.GetValue("weapons_delivery_weapons_count"));
            debugText.text += "\nweapons_delivery_weapons_count: " + WeaponBoxManager.Instance.WeaponsToSpawn;
            // bonus frequency pinata
            moreStorms.frequencyPinataFirst = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_first"));
            debugText.text += "\nbonus_frequency_pinata_first: " + moreStorms.frequencyPinataFirst;
            // Each pinata frequency is a separate field and a separate required key; one missing
            // or malformed key stops the method before the others that follow it.
            moreStorms.frequencyPinataSecond = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_second"));
            debugText.text += "\nbonus_frequency_pinata_second: " + moreStorms.frequencyPinataSecond;
            moreStorms.frequencyPinataThird = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_third"));
            debugText.text += "\nbonus_frequency_pinata_third: " + moreStorms.frequencyPinataThird;
            // booster box spawn speed
            boxesSpawner.SpawnBoxMinSec = Convert.ToInt32(config.GetValue("BoosterBoxTimeMin"));
            debugText.text += "\nBoosterBoxTimeMin: " + boxesSpawner.SpawnBoxMinSec;
            boxesSpawner.SpawnBoxMaxSec = Convert.ToInt32(config.GetValue("BoosterBoxTimeMax"));
            debugText.text += "\nBoosterBoxTimeMax: " + boxesSpawner.SpawnBoxMaxSec;
            // enable disable boosters
            if (config.GetValue("instant_bonus_fast_spawn").ToLower() == "false")
                boxesSpawner.RemoveBox(EventType.WeaponBox);
            else
            if ((config.GetValue("instant_bonus_fast_spawn").ToLower() == "true") && (boxesSpawner.Contains(EventType.WeaponBox) == false))
                boxesSpawner.AddBox(EventType.WeaponBox);
            // Logs the raw config string, not the lowercased form tested above.
            debugText.text += "\ninstant_bonus_fast_spawn: " + config.GetValue("instant_bonus_fast_spawn");
            // Each booster toggle has three outcomes. "false" removes the box type. "true" adds it
            // only when Contains reports it absent, so the spawner never holds it twice. Any other
            // value, such as "0", leaves the spawner's list unchanged. For example,
            // instant_bonus_coins = "TRUE" with CoinsBox already present changes nothing.
            if (config.GetValue("instant_bonus_coins").ToLower() == "false")
                boxesSpawner.RemoveBox(EventType.CoinsBox);
            else
            if ((config.GetValue("instant_bonus_coins").ToLower() == "true") && (boxesSpawner.Contains(EventType.CoinsBox) == false))
                boxesSpawner.AddBox(EventType.CoinsBox);
            debugText.text += "\ninstant_bonus_coins: " + config.GetValue("instant_bonus_coins");
            if (config.GetValue("instant_bonus_magnet").ToLower() == "false")
                boxesSpawner.RemoveBox(EventType.MagnetBox);
            else
            if ((config.GetValue("instant_bonus_magnet").ToLower() == "true") && (boxesSpawner.Contains(EventType.MagnetBox) == false))
                boxesSpawner.AddBox(EventType.MagnetBox);
            debugText.text += "\ninstant_bonus_magnet: " + config.GetValue("instant_bonus_magnet");
            if (config.GetValue("x2timeboost_bonus").ToLower() == "false")
                boxesSpawner.RemoveBox(EventType.SpeedBoostBox);
            else
            if ((config.GetValue("x2timeboost_bonus").ToLower() == "true") && (boxesSpawner.Contains(EventType.SpeedBoostBox) == false))
                boxesSpawner.AddBox(EventType.SpeedBoostBox);
            debugText.text += "\nx2timeboost_bonus: " + config.GetValue("x2timeboost_bonus");
            // level up
            if (config.GetValue("level_up").ToLower() != "true")
                LevelsManager.Instance.DisableLevels();
            else
                LevelsManager.Instance.EnableLevels();
            // The level_up test above has only two outcomes: any value other than "true",
            // including "0" or "", disables levels.
            debugText.text += "\nlevel_up: " + config.GetValue("level_up");

            // upgrade for video if not enough money
            if (config.GetValue("not_enough_money_upgrade_for_rv") != null)
            {
                // From here on each key is read only when GetValue returns non-null. A key missing
                // from the config leaves that component's current value untouched.
                upgradeForVideoIfNotEnoughCoins.FeatureEnabled = config.GetValue("not_enough_money_upgrade_for_rv").ToLower() == "true";
            }

            // upgrade for rv if player doesnt have enough coins frequency
            if (config.GetValue("not_enough_money_upgrade_for_rv_frequency") != null)
            {
                upgradeForVideoIfNotEnoughCoins.FrequencySec = Convert.ToInt32(config.GetValue("not_enough_money_upgrade_for_rv_frequency"));
            }

            // 2x boost lenght
            if (config.GetValue("x2_boost_length") != null)
            {
                // The boost length goes through a setter method rather than a field assignment, as
                // a whole number.
                doubleCoinsProduction.SetX2BoostLength(Convert.ToInt32(config.GetValue("x2_boost_length")));
            }

            // fast forward ticket cost
            if (config.GetValue("fast_forward_tickets_cost") != null)
            {
                // The four ticket costs are whole numbers written directly to each feature's
                // TicketsCost.
                fastForwardTime.TicketsCost = Convert.ToInt32(config.GetValue("fast_forward_tickets_cost"));
            }

            // quick weapon ticket cost
            if (config.GetValue("weapon_box_tickets_cost") != null)
            {
                dropWeaponsBox.TicketsCost = Convert.ToInt32(config.GetValue("weapon_box_tickets_cost"));
            }

            // magnet ticket cost
            if (config.GetValue("magnet_tickets_cost") != null)
            {
                magnetMerge.TicketsCost = Convert.ToInt32(config.GetValue("magnet_tickets_cost"));
            }

            // faster weapon drop ticket cost
            if (config.GetValue("faster_weapon_drop_tickets_cost") != null)
            {
                fasterWeaponDrop.TicketsCost = Convert.ToInt32(config.GetValue("faster_weapon_drop_tickets_cost"));
            }

            // pinata more visible rv button
            if (config.GetValue("pinata_more_visible_rv_button") != null)
            {
                // An explicit "false" is passed on as false rather than skipped, so the button
                // size is set either way once the key exists.
                pinata.SetRVButtonSize(config.GetValue("pinata_more_visible_rv_button").ToLower() == "true");
            }

            // extend bonus rv enable
            if (config.GetValue("extend_bonus_for_rv") != null)
            {
                extendBonusForVideo.FeatureEnabled = config.GetValue("extend_bonus_for_rv").ToLower() == "true";
            }

            // extend bonus rv frequency
            if (config.GetValue("extend_bonus_frequency") != null)
            {
                // Both extend-bonus timings are whole numbers and are applied independently of
                // whether the feature flag above is on.
                extendBonusForVideo.FrequencyTimerSec = Convert.ToInt32(config.GetValue("extend_bonus_frequency"));
            }

            // extend bonus rv last seconds to display offer
            if (config.GetValue("extend_bonus_seconds_left_to_display_offer") != null)
            {
                extendBonusForVideo.SecondsLeftToDisplayOffer = Convert.ToInt32(config.GetValue("extend_bonus_seconds_left_to_display_offer"));
            }

            // disco bomb
            discoBombSpawner.Enabled = (config.GetValue("instant_bonus_boogiebomb").ToLower() == "true");
            // instant_bonus_boogiebomb is read without a null check. The tuning values after it
            // are each optional.
            debugText.text += "\ninstant_bonus_boogiebomb: " + config.GetValue("instant_bonus_boogiebomb");
            if (config.GetValue("boogiebomb_multiplyspeed_factor") != null)
            {
                // The invariant culture reads '.' as the decimal separator on every device, so
                // "1.5" gives 1.5 even where the system locale writes 1,5.
                discoBombManager.MultiplySpeedFactor = float.Parse(config.GetValue("boogiebomb_multiplyspeed_factor"), CultureInfo.InvariantCulture.NumberFormat);
            }
            if (config.GetValue("boogiebomb_multiplyprofit_factor") != null)
            {
                discoBombManager.MulpliplyProfitFactor = float.Parse(config.GetValue("boogiebomb_multiplyprofit_factor"), CultureInfo.InvariantCulture.NumberFormat);
            }
            if (config.GetValue("boogiebomb_frequency") != null)
            {
                discoBombSpawner.Frequency = float.Parse(config.GetValue("boogiebomb_frequency"), CultureInfo.InvariantCulture.NumberFormat);
            }
            if (config.GetValue("boogiebomb_duration") != null)
            {
                discoBombManager.Duration = float.Parse(config.GetValue("boogiebomb_duration"), CultureInfo.InvariantCulture.NumberFormat);
            }
            // weapons delivery
            if (config.GetValue("weapons_delivery_first_spawn_time") != null)
            {
                // The weapons-delivery timings are floats, unlike the whole-number weapon count
                // set near the top.
                weaponsBoxSpawner.FirstDropTime = float.Parse(config.GetValue("weapons_delivery_first_spawn_time"), CultureInfo.InvariantCulture.NumberFormat);
            }
            if (config.GetValue("weapons_delivery_frequency") != null)
            {
                weaponsBoxSpawner.Frequency = float.Parse(config.GetValue("weapons_delivery_frequency"), CultureInfo.InvariantCulture.NumberFormat);
            }

            // super upgrade set
            if (config.GetValue("super_upgrade_frequency") != null)
            {
                // SuperUpgrade is reached through its static Instance rather than an inspector
                // reference, so that instance has to be set when any of these keys is present.
                SuperUpgrade.Instance.Frequency = Convert.ToInt32(config.GetValue("super_upgrade_frequency"));
            }
            if (config.GetValue("super_upgrade_chance") != null)
            {
                SuperUpgrade.Instance.Chance = Convert.ToInt32(config.GetValue("super_upgrade_chance"));
            }
            if (config.GetValue("super_upgrade_power") != null)
            {
                SuperUpgrade.Instance.Power = Convert.ToInt32(config.GetValue("super_upgrade_power"));
            }

            // golden box 
            if (config.GetValue("golden_weapons_box") != null)
            {
                // The golden box flag and frequency are independent keys; either can be applied
                // without the other.
                goldenBoxManager.FeatureEnable = config.GetValue("golden_weapons_box").ToLower() == "true";
            }
            if (config.GetValue("golden_weapons_box_frequency") != null)
            {
                goldenBoxManager.Frequency = Convert.ToInt32(config.GetValue("golden_weapons_box_frequency"));
            }

            // round boosters frequency
            if (config.GetValue("round_boosters_frequency") != null)
            {
                // Round-booster values are written only when a spawner reference is assigned;
                // frequency and duration are whole numbers.
                if (boxesSpawner != null)
                    boxesSpawner.SimpleVersionRoundBoostersFrequency = Convert.ToInt32(config.GetValue("round_boosters_frequency"));
            }

            // round boosters duration
            if (config.GetValue("round_booster_duration") != null)
            {
                if (boxesSpawner != null)
                    boxesSpawner.SimpleVersionRoundBoostersDuration = Convert.ToInt32(config.GetValue("round_booster_duration"));
            }

            // speed round booster enable 
            if (config.GetValue("speed_round_booster_enable") != null)
            {
                // The three round-booster enable flags use the same rule of true only for "true".
                boxesSpawner.SpeedRoundBoosterEnable = config.GetValue("speed_round_booster_enable").ToLower() == "true";
            }

            // coins round booster enable
            if (config.GetValue("coins_round_booster_enable") != null)
            {
                boxesSpawner.CoinsRoundBoosterEnable = config.GetValue("coins_round_booster_enable").ToLower() == "true";
            }

            // magnet round booster enable
            if (config.GetValue("magnet_round_booster_enable") != null)
            {
                boxesSpawner.MagnetRoundBoosterEnable = config.GetValue("magnet_round_booster_enable").ToLower() == "true";
            }

            // speed upgrade cost factor
            if (config.GetValue("speed_upgrade_cost_factor") != null)
            {
                // Upgrades are addressed by position: index 0 takes the speed factor and index 1
                // the weapons factor. Reordering the UpgradesManager list changes which upgrade
                // each key tunes.
                upgradesManager.Upgrades[0].PriceMultiplier = float.Parse(config.GetValue("speed_upgrade_cost_factor"), CultureInfo.InvariantCulture.NumberFormat);
            }

            // weapon upgrade cost factor
            if (config.GetValue("weapons_upgrade_cost_factor") != null)
            {
                upgradesManager.Upgrades[1].PriceMultiplier = float.Parse(config.GetValue("weapons_upgrade_cost_factor"), CultureInfo.InvariantCulture.NumberFormat);
            }

            // profit upgrade cost factor
            if (config.GetValue("profit_upgrade_cost_factor") != null)
            {
                // Index 11 is written only in the simple version and only when the list has at
                // least 12 entries; a shorter list skips the key instead of reading past the end.
                if (simpleVersion.Enabled && (upgradesManager.Upgrades.Count >= 12) )
                {
                    upgradesManager.Upgrades[11].PriceMultiplier = float.Parse(config.GetValue("profit_upgrade_cost_factor"), CultureInfo.InvariantCulture.NumberFormat);
                }
            }

            // flying item frequency
            if (config.GetValue("flying_item_frequency") != null)
            {
                // Flying item settings apply only in the simple version and only to an assigned
                // reference; otherwise the key is ignored.
                if (simpleVersion.Enabled)
                {
                    if (flyingItemTimer != null)
                    {
                        flyingItemTimer.SetTimer(float.Parse(config.GetValue("flying_item_frequency"), CultureInfo.InvariantCulture.NumberFormat));
                    }
                }
            }

            // flying item speed
            if (config.GetValue("flying_item_speed") != null)
            {
                if (simpleVersion.Enabled)
                {
                    if (flyingItemMove != null)
                    {
                        flyingItemMove.SetSpeed(float.Parse(config.GetValue("flying_item_speed"), CultureInfo.InvariantCulture.NumberFormat));
                    }
                }
            }

            // level up xp to level up
            if (config.GetValue("xp_to_level_up_factor") != null)
            {
                // InitExpPoints is called on every ApplyConfig run, with the parsed factor when
                // the key exists and with the fallback below when it does not.
                levelsManager.InitExpPoints(float.Parse(config.GetValue("xp_to_level_up_factor"), CultureInfo.InvariantCulture.NumberFormat));
            }
            else
            {
                levelsManager.InitExpPoints(4.5); // default value 
            }

            // enable disable upgrade prestige feature
            if (config.GetValue("upgrades_prestige_enabled") != null)
            {
                // The prestige component is optional; without it the key is read but has no
                // effect.
                if (upgradePrestige != null)
                {
                    upgradePrestige.Enabled = config.GetValue("upgrades_prestige_enabled").ToLower() == "true";
                }
            }
        }

        /// <summary>
        /// Applies one override using the same parsing as ApplyConfig for that key. Names must
        /// match exactly and case-sensitively, and an unknown name is only logged. Called after
        /// ApplyConfig, it replaces the single value it names. Called before, ApplyConfig
        /// overwrites it for any key the config sets. A parse failure throws to the caller.
        /// </summary>
        public void ApplyParametherFromABTest(string paramether, string val)
        {
            // Logged before any matching, so unknown names and values that later fail to parse
            // still show up in the debug text.
            debugText.text += "\n\nABTests: " + paramether + " " + val;
            // The first group is an if/else-if chain, and from not_enough_money_upgrade_for_rv on
            // the checks are separate ifs. Every name is compared with a distinct string, so at
            // most one branch runs either way.
            if (paramether == "interstitials_level_up")
            {
                interstitialsManager.interstitials_level_up = val.ToLower() == "true";
            }
            else
            if (paramether == "interstitials_upgrade")
            {
                interstitialsManager.interstitials_upgrade = val.ToLower() == "true";
            }
            else
            if (paramether == "banner_enabled")
            {
                // Writes BannerEnabledInConfig directly instead of calling
                // OnLoadedBannerSettingsFromConfig, which is what ApplyConfig does.
                AdsManager.Instance.BannerEnabledInConfig = val.ToLower() == "true";
            }
            else
            if (paramether == "interstitials_frequency") {
                // Whole-number values follow the Convert.ToInt32 rules: null gives 0 and
                // non-integer text throws.
                interstitialsManager.duration = Convert.ToInt32(val);
            }
            else
            if (paramether == "interstitials_first_time_delay")
            {
                interstitialsManager.firstTimeDelay = Convert.ToInt32(val);
            }
            else
            if (paramether == "interstitials_first_level_up")
            {
                interstitialsManager.firstTimeLevelUp = Convert.ToInt32(val);
            }
            else
            if (paramether == "weapons_delivery_weapons_count")
            {
                WeaponBoxManager.Instance.WeaponsToSpawn = Convert.ToInt32(val);
            }
            else
            if (paramether == "bonus_frequency_pinata_first")
            {
                moreStorms.frequencyPinataFirst = Convert.ToInt32(val);
            }
            else
            if (paramether == "bonus_frequency_pinata_second")
            {
                moreStorms.frequencyPinataSecond = Convert.ToInt32(val);
            }
            else
            if (paramether == "bonus_frequency_pinata_third")
            {
                moreStorms.frequencyPinataThird = Convert.ToInt32(val);
            }
            else
            if (paramether == "instant_bonus_fast_spawn")
            {
                // Same three outcomes as in ApplyConfig: "false" removes, "true" adds only if
                // absent, anything else does nothing.
                if (val.ToLower() == "false")
                    boxesSpawner.RemoveBox(EventType.WeaponBox);
                else
                if ((val.ToLower() == "true") && (boxesSpawner.Contains(EventType.WeaponBox) == false))
                    boxesSpawner.AddBox(EventType.WeaponBox);
            }
            else
            if (paramether == "instant_bonus_coins")
            {
                if (val.ToLower() == "false")
                    boxesSpawner.RemoveBox(EventType.CoinsBox);
                else
                if ((val.ToLower() == "true") && (boxesSpawner.Contains(EventType.CoinsBox) == false))
                    boxesSpawner.AddBox(EventType.CoinsBox);
            }
            else
            if (paramether == "instant_bonus_magnet")
            {
                if (val.ToLower() == "false")
                    boxesSpawner.RemoveBox(EventType.MagnetBox);
                else
                if ((val.ToLower() == "true") && (boxesSpawner.Contains(EventType.MagnetBox) == false))
                    boxesSpawner.AddBox(EventType.MagnetBox);
            }
            else
            if (paramether == "x2timeboost_bonus")
            {
                if (val.ToLower() == "false")
                    boxesSpawner.RemoveBox(EventType.SpeedBoostBox);
                else
                if ((val.ToLower() == "true") && (boxesSpawner.Contains(EventType.SpeedBoostBox) == false))
                    boxesSpawner.AddBox(EventType.SpeedBoostBox);
            }
            else
            if (paramether == "level_up")
            {
                // Here only "true" or "false" acts, and any other value leaves levels as they are.
                // ApplyConfig, by contrast, disables levels for every value other than "true".
                if (val.ToLower() == "false")
                    LevelsManager.Instance.DisableLevels();
                else
                if (val.ToLower() == "true")
                    LevelsManager.Instance.EnableLevels();
            }

            // upgrade for video if not enough money
            if (paramether == "not_enough_money_upgrade_for_rv")
            {
                upgradeForVideoIfNotEnoughCoins.FeatureEnabled = val.ToLower() == "true";
            }
            if (paramether == "x2_boost_length")
            {
                // The boost length goes through the same setter as in ApplyConfig.
                doubleCoinsProduction.SetX2BoostLength(Convert.ToInt32(val));
            }

            // fast forward ticket cost
            if (paramether == "fast_forward_tickets_cost")
            {
                fastForwardTime.TicketsCost = Convert.ToInt32(val);
            }

            // quick weapon ticket cost
            if (paramether == "weapon_box_tickets_cost")
            {
                dropWeaponsBox.TicketsCost = Convert.ToInt32(val);
            }

            // magnet ticket cost
            if (paramether == "magnet_tickets_cost")
            {
                magnetMerge.TicketsCost = Convert.ToInt32(val);
            }

            // faster weapon drop ticket cost
            if (paramether == "faster_weapon_drop_tickets_cost")
            {
                fasterWeaponDrop.TicketsCost = Convert.ToInt32(val);
            }

            // pinata more visible rv button
            if (paramether == "pinata_more_visible_rv_button")
            {
                pinata.SetRVButtonSize(val.ToLower() == "true");
            }

            // upgrade for rv if player doesnt have enough coins frequency
            if (paramether == "not_enough_money_upgrade_for_rv_frequency")
            {
                upgradeForVideoIfNotEnoughCoins.FrequencySec = Convert.ToInt32(val);
            }

            // extend bonus rv enable
            if (paramether == "extend_bonus_for_rv")
            {
                extendBonusForVideo.FeatureEnabled = val.ToLower() == "true";
            }

            // extend bonus rv frequency
            if (paramether == "extend_bonus_frequency")
            {
                extendBonusForVideo.FrequencyTimerSec = Convert.ToInt32(val);
            }

            // extend bonus rv last seconds to display offer
            if (paramether == "extend_bonus_seconds_left_to_display_offer")
            {
                extendBonusForVideo.SecondsLeftToDisplayOffer = Convert.ToInt32(val);
            }

            // disco bomb
            if (paramether == "instant_bonus_boogiebomb")
            {
                // The disco bomb flag and its four tuning values are separate parameters, each
                // applied alone.
                discoBombSpawner.Enabled = val.ToLower() == "true";
            }

            if (paramether == "boogiebomb_multiplyspeed_factor")
            {
                // Parsed with the invariant culture, so '.' is the decimal separator whatever the
                // device locale.
                discoBombManager.MultiplySpeedFactor = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            if (paramether == "boogiebomb_multiplyprofit_factor")
            {
                discoBombManager.MulpliplyProfitFactor = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            if (paramether == "boogiebomb_frequency")
            {
                discoBombSpawner.Frequency = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            if (paramether == "boogiebomb_duration")
            {
                discoBombManager.Duration = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            // weapons delivery
            if (paramether == "weapons_delivery_first_spawn_time")
            {
                weaponsBoxSpawner.FirstDropTime = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (paramether == "weapons_delivery_frequency")
            {
                weaponsBoxSpawner.Frequency = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            // super upgrade
            if (paramether == "super_upgrade_frequency")
            {
                // Requires SuperUpgrade.Instance to be set whenever one of these three parameters
                // arrives.
                SuperUpgrade.Instance.Frequency = Convert.ToInt32(val);
            }
            if (paramether == "super_upgrade_chance")
            {
                SuperUpgrade.Instance.Chance = Convert.ToInt32(val);
            }
            if (paramether == "super_upgrade_power")
            {
                SuperUpgrade.Instance.Power = Convert.ToInt32(val);
            }

            // golden box 
            if (paramether == "golden_weapons_box")
            {
                goldenBoxManager.FeatureEnable = val.ToLower() == "true";
            }
            if (paramether == "golden_weapons_box_frequency")
            {
                goldenBoxManager.Frequency = Convert.ToInt32(val);
            }

            // round boosters frequency
            if (paramether == "round_boosters_frequency")
            {
                // Round-booster branches write only when a spawner reference is assigned.
                if (boxesSpawner != null)
                    boxesSpawner.SimpleVersionRoundBoostersFrequency = Convert.ToInt32(val);
            }

            // round boosters duration
            if (paramether == "round_booster_duration")
            {
                if (boxesSpawner != null)
                    boxesSpawner.SimpleVersionRoundBoostersDuration = Convert.ToInt32(val);
            }

            // speed round booster enable 
            if (paramether == "speed_round_booster_enable")
            {
                if (boxesSpawner != null)
                    boxesSpawner.SpeedRoundBoosterEnable = val.ToLower() == "true";
            }

            // coins round booster enable
            if (paramether == "coins_round_booster_enable")
            {
                if (boxesSpawner != null)
                    boxesSpawner.CoinsRoundBoosterEnable = val.ToLower() == "true";
            }

            // magnet round booster enable
            if (paramether == "magnet_round_booster_enable")
            {
                if (boxesSpawner != null)
                    boxesSpawner.MagnetRoundBoosterEnable = val.ToLower() == "true";
            }

            // simple version
            if (paramether == "simple_version_enabled")
            {
                // Only "true" is handled: the flag is stored and the simple scene is loaded, but
                // simpleVersion.Enabled is not set here. A "false" value neither clears the stored
                // flag nor leaves the simple scene.
                if (val.ToLower() == "true")
                {
                    PlayerPrefs.SetInt("SimpleVersion", 1);
                    if (SceneManager.GetActiveScene().name != "Main_SimpleVersion")
                        SceneManager.LoadScene("Main_SimpleVersion");
                }
            }

            // speed upgrade cost factor
            if (paramether == "speed_upgrade_cost_factor")
            {
                // Positional as in ApplyConfig: index 0 is tuned by the speed factor and index 1
                // by the weapons factor.
                upgradesManager.Upgrades[0].PriceMultiplier = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            // weapon upgrade cost factor
            if (paramether == "weapons_upgrade_cost_factor")
            {
                upgradesManager.Upgrades[1].PriceMultiplier = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
            }

            // profit upgrade cost factor
            if (paramether == "profit_upgrade_cost_factor")
            {
                // Same guard as ApplyConfig: simple version only, and index 11 must exist in the
                // list.
                if (simpleVersion.Enabled)
                {
                    if (upgradesManager.Upgrades.Count >= 12)
                    {
                        upgradesManager.Upgrades[11].PriceMultiplier = float.Parse(val, CultureInfo.InvariantCulture.NumberFormat);
                    }
                }
            }

            // flying item frequency
            if (paramether == "flying_item_frequency")
            {
                // flyingItemTimer must be assigned whenever the simple version is enabled, since
                // this branch calls it directly.
                if (simpleVersion.Enabled)
                {
                    flyingItemTimer.SetTimer(float.Parse(val, CultureInfo.InvariantCulture.NumberFormat));
                }
            }

            // flying item speed
            if (paramether == "flying_item_speed")
            {
                if (simpleVersion.Enabled)
                {
                    // Likewise flyingItemMove must be assigned whenever the simple version is
                    // enabled.
                    flyingItemMove.SetSpeed(float.Parse(val, CultureInfo.InvariantCulture.NumberFormat));
                }
            }

            // level up xp to level up
            if (paramether == "xp_to_level_up_factor")
            {
                // No fallback here: InitExpPoints is called again only when this parameter is
                // named.
                levelsManager.InitExpPoints(float.Parse(val, CultureInfo.InvariantCulture.NumberFormat));
            }

            // enable disable upgrade prestige feature
            if (paramether == "upgrades_prestige_enabled")
            {
                // The prestige component is optional; without it the parameter is logged but
                // changes nothing.
                if (upgradePrestige != null)
                {
                    upgradePrestige.Enabled = val.ToLower() == "true";
                }
            }
        }
    }
}
