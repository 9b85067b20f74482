/*
 * Downloads a JSON settings document at startup, copies its known DefaultValues entries into the
 * shared config object and rebuilds config's list of A/B tests from the ABTests array. Start runs
 * as a coroutine: it waits for the request, parses the reply, and only after a successful parse
 * overwrites save.txt in the persistent data folder with the raw text. If the request or the parse
 * fails and the ABTEST preference exists, the saved text goes through the same parser instead.
 * Whatever config then holds is handed, in a fixed order, to the ConfigHandler and ABTestsManager
 * components on the same GameObject. Each step appends status lines to an on-screen Text.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using UnityEngine.UI;

namespace Configuration
{
    /// <summary>
    /// Start fetches ConfigHandler and ABTestsManager with GetComponent and calls them directly, so
    /// both must sit on the same GameObject as this component for the final steps to run.
    /// </summary>
    public class Config : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Inspector. Every status line and the whole dump from DebugValues are
        /// appended to its text with +=, so the text grows with each load and is never cleared
        /// here.
        /// </summary>
        [SerializeField]
        Text debugText;

        /// <summary>
        /// The one settings object every step shares: Processjson writes into it, DebugValues and
        /// CheckIfABTestsTurnedOff read it, and Start passes it to both handlers. It is created
        /// inline, so the handlers still receive an object when neither the server nor the file
        /// supplies data; in that case it holds whatever parseJSON starts with.
        /// </summary>
        public parseJSON config = new parseJSON();

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, so the yield below suspends only this
        /// method. The handlers at the end run only once the request has completed, which is at
        /// least one frame after this Start begins.
        /// </summary>
        private IEnumerator Start()
        {            
            // A fixed source with nothing added per launch, so every run requests the same
            // resource.
            string url = "http://config-host.example/ad/ios/battle_royale_tycoon/brt_android.json";
            WWW www = new WWW(url);
            // Yielding the WWW object resumes this coroutine once the download has either finished
            // or failed.
            yield return www;

            // WWW reports a network or HTTP failure as a non-null error string, and null means a
            // body arrived. The variable is reused below, so a parse exception takes the same
            // fallback path as a network failure.
            string error = www.error;
            if (error == null)
            {
                // Appended before parsing, so this line shows even when the reply then fails to
                // parse.
                debugText.text += "\nconfig loaded from server:  " + url + " \n";
                // Parsing runs before saving. If Processjson throws on a malformed reply, the bad
                // text never overwrites the saved copy, which is used as when offline.
                try
                {
                    // On success Processjson ends by calling DebugValues, so the value dump
                    // appears in debugText before the saved-to-file line.
                    Processjson(www.text);

                    // Stores the raw reply text, not the parsed values. The offline path then
                    // replays exactly the same parse through Processjson.
                    SaveConfigToFile(www.text);
                }
                catch (System.Exception e)
                {
                    // Catches an exception from either parsing or writing the file. Keys that
                    // Processjson set before it threw stay in config. If only the write failed,
                    // config already holds the server values, and the file load below then runs
                    // over them.
                    error = e.Message;
                }
            }
            // Reached both for a failed request and for a failed parse or save, because the catch
            // overwrote error.
            if (error != null)
            {
                Debug.Log("ERROR: " + error);

                // The saved copy is read only when this preference key exists. Without it, a
                // failure leaves config at its initial values plus anything a partial parse set.
                // The key is not written by this class.
                if (PlayerPrefs.HasKey("ABTEST"))
                {
                    LoadConfigFromFile();
                }
            }

            // These three calls run on every path: server success, file fallback, or no data at
            // all. They always run in this order. Settings are applied first, then the current
            // test ids are checked, then joining a test group is tried with the same config.
            GetComponent<ConfigHandler>().ApplyConfig(config);
            CheckIfABTestsTurnedOff();
            GetComponent<ABTestsManager>().TryJoinToTestGroup(config);
        }

        /// <summary>
        /// Collects the id of each test now in config, in list order, and passes them to
        /// ABTestsManager in a single call. When config holds no tests the list passed is empty.
        /// Ids are not deduplicated, so an id repeated in the JSON appears twice.
        /// </summary>
        private void CheckIfABTestsTurnedOff()
        {
            List<string> mapIDs = new List<string>();
            for (int i = 0; i < config.aBTests.Count; i++)
            {
                mapIDs.Add(config.aBTests[i].id);
            }

            GetComponent<ABTestsManager>().CheckIfABTestTurnedOff(mapIDs);
        }

        /// <summary>
        /// Copies the listed keys from DefaultValues into config one at a time through
        /// SetParamether. Then, if ABTests is non-empty, it replaces config.aBTests with freshly
        /// built tests. Keys not named below are ignored. Each value is stored as the text
        /// JsonData.ToString gives, so a JSON number 5 is stored as "5".
        /// </summary>
        private void Processjson(string jsonString)
        {
            // Parses the whole text up front. Each access below indexes into this tree, so a
            // missing DefaultValues or ABTests section fails at that access; a key missing from
            // DefaultValues is skipped and keeps its default.
            JsonData Data = JsonMapper.ToObject(jsonString);

            // Each block checks for its key first, so a value the document omits keeps what config
            // already held. Without the check, a missing key would throw from the indexer instead.
            if (Data["DefaultValues"].Keys.Contains("interstitials_level_up"))
            {
                config.SetParamether("interstitials_level_up", Data["DefaultValues"]["interstitials_level_up"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("interstitials_upgrade"))
            {
                config.SetParamether("interstitials_upgrade", Data["DefaultValues"]["interstitials_upgrade"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("banner_enabled"))
            {
                config.SetParamether("banner_enabled", Data["DefaultValues"]["banner_enabled"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("interstitials_frequency"))
            {
                config.SetParamether("interstitials_frequency", Data["DefaultValues"]["interstitials_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("interstitials_first_time_delay"))
            {
                config.SetParamether("interstitials_first_time_delay", Data["DefaultValues"]["interstitials_first_time_delay"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("interstitials_first_level_up"))
            {
                config.SetParamether("interstitials_first_level_up", Data["DefaultValues"]["interstitials_first_level_up"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_first"))
            {
                config.SetParamether("bonus_frequency_pinata_first", Data["DefaultValues"]["bonus_frequency_pinata_first"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_second"))
            {
                config.SetParamether("bonus_frequency_pinata_second", Data["DefaultValues"]["bonus_frequency_pinata_second"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_third"))
            {
                config.SetParamether("bonus_frequency_pinata_third", Data["DefaultValues"]["bonus_frequency_pinata_third"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("weapons_delivery_weapons_count"))
            {
                config.SetParamether("weapons_delivery_weapons_count", Data["DefaultValues"]["weapons_delivery_weapons_count"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("instant_bonus_magnet"))
            {
                config.SetParamether("instant_bonus_magnet", Data["DefaultValues"]["instant_bonus_magnet"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("instant_bonus_fast_spawn"))
            {
                config.SetParamether("instant_bonus_fast_spawn", Data["DefaultValues"]["instant_bonus_fast_spawn"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("instant_bonus_coins"))
            {
                config.SetParamether("instant_bonus_coins", Data["DefaultValues"]["instant_bonus_coins"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("x2timeboost_bonus"))
            {
                config.SetParamether("x2timeboost_bonus", Data["DefaultValues"]["x2timeboost_bonus"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("level_up"))
            {
                config.SetParamether("level_up", Data["DefaultValues"]["level_up"].ToString());
            }
            // This key is read only from DefaultValues. The per-test values list below has no
            // entry for it, so a test cannot override it through this parser.
            if (Data["DefaultValues"].Keys.Contains("ab_test_new_users"))
            {
                config.SetParamether("ab_test_new_users", Data["DefaultValues"]["ab_test_new_users"].ToString());
            }
            // The minimum and maximum are copied as two separate strings, each only if present, so
            // a document can change one without the other.
            if (Data["DefaultValues"].Keys.Contains("BoosterBoxTimeMin"))
            {
                config.SetParamether("BoosterBoxTimeMin", Data["DefaultValues"]["BoosterBoxTimeMin"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("BoosterBoxTimeMax"))
            {
                config.SetParamether("BoosterBoxTimeMax", Data["DefaultValues"]["BoosterBoxTimeMax"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("not_enough_money_upgrade_for_rv"))
            {
                config.SetParamether("not_enough_money_upgrade_for_rv", Data["DefaultValues"]["not_enough_money_upgrade_for_rv"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("not_enough_money_upgrade_for_rv_frequency"))
            {
                config.SetParamether("not_enough_money_upgrade_for_rv_frequency", Data["DefaultValues"]["not_enough_money_upgrade_for_rv_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("x2_boost_length"))
            {
                config.SetParamether("x2_boost_length", Data["DefaultValues"]["x2_boost_length"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("fast_forward_tickets_cost"))
            {
                config.SetParamether("fast_forward_tickets_cost", Data["DefaultValues"]["fast_forward_tickets_cost"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("weapon_box_tickets_cost"))
            {
                config.SetParamether("weapon_box_tickets_cost", Data["DefaultValues"]["weapon_box_tickets_cost"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("magnet_tickets_cost"))
            {
                config.SetParamether("magnet_tickets_cost", Data["DefaultValues"]["magnet_tickets_cost"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("faster_weapon_drop_tickets_cost"))
            {
                config.SetParamether("faster_weapon_drop_tickets_cost", Data["DefaultValues"]["faster_weapon_drop_tickets_cost"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("pinata_more_visible_rv_button"))
            {
                config.SetParamether("pinata_more_visible_rv_button", Data["DefaultValues"]["pinata_more_visible_rv_button"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("extend_bonus_for_rv"))
            {
                config.SetParamether("extend_bonus_for_rv", Data["DefaultValues"]["extend_bonus_for_rv"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("extend_bonus_frequency"))
            {
                config.SetParamether("extend_bonus_frequency", Data["DefaultValues"]["extend_bonus_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("extend_bonus_seconds_left_to_display_offer"))
            {
                config.SetParamether("extend_bonus_seconds_left_to_display_offer", Data["DefaultValues"]["extend_bonus_seconds_left_to_display_offer"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("instant_bonus_boogiebomb"))
            {
                config.SetParamether("instant_bonus_boogiebomb", Data["DefaultValues"]["instant_bonus_boogiebomb"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("boogiebomb_multiplyspeed_factor"))
            {
                config.SetParamether("boogiebomb_multiplyspeed_factor", Data["DefaultValues"]["boogiebomb_multiplyspeed_factor"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("boogiebomb_multiplyprofit_factor"))
            {
                config.SetParamether("boogiebomb_multiplyprofit_factor", Data["DefaultValues"]["boogiebomb_multiplyprofit_factor"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("boogiebomb_frequency"))
            {
                config.SetParamether("boogiebomb_frequency", Data["DefaultValues"]["boogiebomb_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("boogiebomb_duration"))
            {
                config.SetParamether("boogiebomb_duration", Data["DefaultValues"]["boogiebomb_duration"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("weapons_delivery_first_spawn_time"))
            {
                config.SetParamether("weapons_delivery_first_spawn_time", Data["DefaultValues"]["weapons_delivery_first_spawn_time"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("weapons_delivery_frequency"))
            {
                config.SetParamether("weapons_delivery_frequency", Data["DefaultValues"]["weapons_delivery_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("super_upgrade_frequency"))
            {
                config.SetParamether("super_upgrade_frequency", Data["DefaultValues"]["super_upgrade_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("super_upgrade_chance"))
            {
                config.SetParamether("super_upgrade_chance", Data["DefaultValues"]["super_upgrade_chance"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("super_upgrade_power"))
            {
                config.SetParamether("super_upgrade_power", Data["DefaultValues"]["super_upgrade_power"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("golden_weapons_box"))
            {
                config.SetParamether("golden_weapons_box", Data["DefaultValues"]["golden_weapons_box"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("golden_weapons_box_frequency"))
            {
                config.SetParamether("golden_weapons_box_frequency", Data["DefaultValues"]["golden_weapons_box_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("simple_version_enabled"))
            {
                config.SetParamether("simple_version_enabled", Data["DefaultValues"]["simple_version_enabled"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("round_boosters_frequency"))
            {
                config.SetParamether("round_boosters_frequency", Data["DefaultValues"]["round_boosters_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("round_booster_duration"))
            {
                config.SetParamether("round_booster_duration", Data["DefaultValues"]["round_booster_duration"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("speed_round_booster_enable"))
            {
                config.SetParamether("speed_round_booster_enable", Data["DefaultValues"]["speed_round_booster_enable"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("coins_round_booster_enable"))
            {
                config.SetParamether("coins_round_booster_enable", Data["DefaultValues"]["coins_round_booster_enable"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("magnet_round_booster_enable"))
            {
                config.SetParamether("magnet_round_booster_enable", Data["DefaultValues"]["magnet_round_booster_enable"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("speed_upgrade_cost_factor"))
            {
                config.SetParamether("speed_upgrade_cost_factor", Data["DefaultValues"]["speed_upgrade_cost_factor"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("weapons_upgrade_cost_factor"))
            {
                config.SetParamether("weapons_upgrade_cost_factor", Data["DefaultValues"]["weapons_upgrade_cost_factor"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("profit_upgrade_cost_factor"))
            {
                config.SetParamether("profit_upgrade_cost_factor", Data["DefaultValues"]["profit_upgrade_cost_factor"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("flying_item_frequency"))
            {
                config.SetParamether("flying_item_frequency", Data["DefaultValues"]["flying_item_frequency"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("flying_item_speed"))
            {
                config.SetParamether("flying_item_speed", Data["DefaultValues"]["flying_item_speed"].ToString());
            }
            if (Data["DefaultValues"].Keys.Contains("xp_to_level_up_factor"))
            {
                config.SetParamether("xp_to_level_up_factor", Data["DefaultValues"]["xp_to_level_up_factor"].ToString());
            }
            // Last default key. A new key has to be added here, in the per-test list below and in
            // DebugValues before it is read, overridden and shown.
            if (Data["DefaultValues"].Keys.Contains("upgrades_prestige_enabled"))
            {
                config.SetParamether("upgrades_prestige_enabled", Data["DefaultValues"]["upgrades_prestige_enabled"].ToString());
            }

            // When the array is empty, config.aBTests is left untouched, so tests from an earlier
            // parse or config's initial list remain. Only a non-empty array replaces the list.
            if (Data["ABTests"].Count > 0)
            {
                // A new list for each parse, never merged with earlier tests. An id absent from
                // this document is therefore gone from config afterwards.
                config.aBTests = new List<ABTest>();

                for (int i = 0; i < Data["ABTests"].Count; i++)
                {
                    ABTest aBTest = new ABTest();
                    // id, CohortWeight and values are read without a presence check. Every test
                    // entry needs all three, and an entry lacking one throws out of Processjson.
                    aBTest.id = Data["ABTests"][i]["id"].ToString();


                    // The weight arrives as text whether the JSON holds a number or a string, so
                    // the branches below choose how to parse it by looking at its characters.
                    string Cohort = Data["ABTests"][i]["CohortWeight"].ToString();
                    if (Cohort.Contains(","))
                    {
                        // A decimal comma, as in "0,5", is read as the invariant culture's dot.
                        aBTest.CohortWeight = float.Parse(Cohort.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                    else if (Cohort.Contains("."))
                    {
                        // A dot with the invariant culture parses the same on every device locale:
                        // "0.25" gives 0.25.
                        aBTest.CohortWeight = float.Parse(Cohort, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // With no separator, the device's current culture is used. A whole number
                        // such as "1" gives 1. A non-numeric string throws FormatException, which
                        // ends this parse.
                        aBTest.CohortWeight = float.Parse(Cohort);
                    }

                    // Built fresh for each test and holding only the keys that entry lists. Keys
                    // the test omits are absent here, not copied from the defaults. Each key is
                    // added at most once per test, so Add never meets a duplicate.
                    Dictionary<string, string> paramethers = new Dictionary<string, string>();

                    if (Data["ABTests"][i]["values"].Keys.Contains("interstitials_level_up"))
                    {
                        paramethers.Add("interstitials_level_up", Data["ABTests"][i]["values"]["interstitials_level_up"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("interstitials_upgrade"))
                    {
                        paramethers.Add("interstitials_upgrade", Data["ABTests"][i]["values"]["interstitials_upgrade"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("banner_enabled"))
                    {
                        paramethers.Add("banner_enabled", Data["ABTests"][i]["values"]["banner_enabled"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("interstitials_frequency"))
                    {
                        paramethers.Add("interstitials_frequency", Data["ABTests"][i]["values"]["interstitials_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("interstitials_first_time_delay"))
                    {
                        paramethers.Add("interstitials_first_time_delay", Data["ABTests"][i]["values"]["interstitials_first_time_delay"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("interstitials_first_level_up"))
                    {
                        paramethers.Add("interstitials_first_level_up", Data["ABTests"][i]["values"]["interstitials_first_level_up"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_first"))
                    {
                        paramethers.Add("bonus_frequency_pinata_first", Data["ABTests"][i]["values"]["bonus_frequency_pinata_first"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_second"))
                    {
                        paramethers.Add("bonus_frequency_pinata_second", Data["ABTests"][i]["values"]["bonus_frequency_pinata_second"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_third"))
                    {
                        paramethers.Add("bonus_frequency_pinata_third", Data["ABTests"][i]["values"]["bonus_frequency_pinata_third"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("weapons_delivery_weapons_count"))
                    {
                        paramethers.Add("weapons_delivery_weapons_count", Data["ABTests"][i]["values"]["weapons_delivery_weapons_count"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("instant_bonus_magnet"))
                    {
                        paramethers.Add("instant_bonus_magnet", Data["ABTests"][i]["values"]["instant_bonus_magnet"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("instant_bonus_fast_spawn"))
                    {
                        paramethers.Add("instant_bonus_fast_spawn", Data["ABTests"][i]["values"]["instant_bonus_fast_spawn"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("instant_bonus_coins"))
                    {
                        paramethers.Add("instant_bonus_coins", Data["ABTests"][i]["values"]["instant_bonus_coins"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("x2timeboost_bonus"))
                    {
                        paramethers.Add("x2timeboost_bonus", Data["ABTests"][i]["values"]["x2timeboost_bonus"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("level_up"))
                    {
                        paramethers.Add("level_up", Data["ABTests"][i]["values"]["level_up"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("BoosterBoxTimeMin"))
                    {
                        paramethers.Add("BoosterBoxTimeMin", Data["ABTests"][i]["values"]["BoosterBoxTimeMin"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("BoosterBoxTimeMax"))
                    {
                        paramethers.Add("BoosterBoxTimeMax", Data["ABTests"][i]["values"]["BoosterBoxTimeMax"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("not_enough_money_upgrade_for_rv"))
                    {
                        paramethers.Add("not_enough_money_upgrade_for_rv", Data["ABTests"][i]["values"]["not_enough_money_upgrade_for_rv"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("not_enough_money_upgrade_for_rv_frequency"))
                    {
                        paramethers.Add("not_enough_money_upgrade_for_rv_frequency", Data["ABTests"][i]["values"]["not_enough_money_upgrade_for_rv_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("x2_boost_length"))
                    {
                        paramethers.Add("x2_boost_length", Data["ABTests"][i]["values"]["x2_boost_length"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("fast_forward_tickets_cost"))
                    {
                        paramethers.Add("fast_forward_tickets_cost", Data["ABTests"][i]["values"]["fast_forward_tickets_cost"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("weapon_box_tickets_cost"))
                    {
                        paramethers.Add("weapon_box_tickets_cost", Data["ABTests"][i]["values"]["weapon_box_tickets_cost"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("magnet_tickets_cost"))
                    {
                        paramethers.Add("magnet_tickets_cost", Data["ABTests"][i]["values"]["magnet_tickets_cost"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("faster_weapon_drop_tickets_cost"))
                    {
                        paramethers.Add("faster_weapon_drop_tickets_cost", Data["ABTests"][i]["values"]["faster_weapon_drop_tickets_cost"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("pinata_more_visible_rv_button"))
                    {
                        paramethers.Add("pinata_more_visible_rv_button", Data["ABTests"][i]["values"]["pinata_more_visible_rv_button"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("extend_bonus_for_rv"))
                    {
                        paramethers.Add("extend_bonus_for_rv", Data["ABTests"][i]["values"]["extend_bonus_for_rv"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("extend_bonus_frequency"))
                    {
                        paramethers.Add("extend_bonus_frequency", Data["ABTests"][i]["values"]["extend_bonus_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("extend_bonus_seconds_left_to_display_offer"))
                    {
                        paramethers.Add("extend_bonus_seconds_left_to_display_offer", Data["ABTests"][i]["values"]["extend_bonus_seconds_left_to_display_offer"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("instant_bonus_boogiebomb"))
                    {
                        paramethers.Add("instant_bonus_boogiebomb", Data["ABTests"][i]["values"]["instant_bonus_boogiebomb"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("boogiebomb_multiplyspeed_factor"))
                    {
                        paramethers.Add("boogiebomb_multiplyspeed_factor", Data["ABTests"][i]["values"]["boogiebomb_multiplyspeed_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("boogiebomb_multiplyprofit_factor"))
                    {
                        paramethers.Add("boogiebomb_multiplyprofit_factor", Data["ABTests"][i]["values"]["boogiebomb_multiplyprofit_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("boogiebomb_frequency"))
                    {
                        paramethers.Add("boogiebomb_frequency", Data["ABTests"][i]["values"]["boogiebomb_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("boogiebomb_duration"))
                    {
                        paramethers.Add("boogiebomb_duration", Data["ABTests"][i]["values"]["boogiebomb_duration"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("weapons_delivery_first_spawn_time"))
                    {
                        paramethers.Add("weapons_delivery_first_spawn_time", Data["ABTests"][i]["values"]["weapons_delivery_first_spawn_time"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("weapons_delivery_frequency"))
                    {
                        paramethers.Add("weapons_delivery_frequency", Data["ABTests"][i]["values"]["weapons_delivery_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("super_upgrade_frequency"))
                    {
                        paramethers.Add("super_upgrade_frequency", Data["ABTests"][i]["values"]["super_upgrade_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("super_upgrade_chance"))
                    {
                        paramethers.Add("super_upgrade_chance", Data["ABTests"][i]["values"]["super_upgrade_chance"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("super_upgrade_power"))
                    {
                        paramethers.Add("super_upgrade_power", Data["ABTests"][i]["values"]["super_upgrade_power"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("golden_weapons_box"))
                    {
                        paramethers.Add("golden_weapons_box", Data["ABTests"][i]["values"]["golden_weapons_box"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("golden_weapons_box_frequency"))
                    {
                        paramethers.Add("golden_weapons_box_frequency", Data["ABTests"][i]["values"]["golden_weapons_box_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("simple_version_enabled"))
                    {
                        paramethers.Add("simple_version_enabled", Data["ABTests"][i]["values"]["simple_version_enabled"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("round_boosters_frequency"))
                    {
                        paramethers.Add("round_boosters_frequency", Data["ABTests"][i]["values"]["round_boosters_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("round_booster_duration"))
                    {
                        paramethers.Add("round_booster_duration", Data["ABTests"][i]["values"]["round_booster_duration"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("speed_round_booster_enable"))
                    {
                        paramethers.Add("speed_round_booster_enable", Data["ABTests"][i]["values"]["speed_round_booster_enable"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("coins_round_booster_enable"))
                    {
                        paramethers.Add("coins_round_booster_enable", Data["ABTests"][i]["values"]["coins_round_booster_enable"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("magnet_round_booster_enable"))
                    {
                        paramethers.Add("magnet_round_booster_enable", Data["ABTests"][i]["values"]["magnet_round_booster_enable"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("speed_upgrade_cost_factor"))
                    {
                        paramethers.Add("speed_upgrade_cost_factor", Data["ABTests"][i]["values"]["speed_upgrade_cost_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("weapons_upgrade_cost_factor"))
                    {
                        paramethers.Add("weapons_upgrade_cost_factor", Data["ABTests"][i]["values"]["weapons_upgrade_cost_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("profit_upgrade_cost_factor"))
                    {
                        paramethers.Add("profit_upgrade_cost_factor", Data["ABTests"][i]["values"]["profit_upgrade_cost_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("flying_item_frequency"))
                    {
                        paramethers.Add("flying_item_frequency", Data["ABTests"][i]["values"]["flying_item_frequency"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("flying_item_speed"))
                    {
                        paramethers.Add("flying_item_speed", Data["ABTests"][i]["values"]["flying_item_speed"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("xp_to_level_up_factor"))
                    {
                        paramethers.Add("xp_to_level_up_factor", Data["ABTests"][i]["values"]["xp_to_level_up_factor"].ToString());
                    }
                    if (Data["ABTests"][i]["values"].Keys.Contains("upgrades_prestige_enabled"))
                    {
                        paramethers.Add("upgrades_prestige_enabled", Data["ABTests"][i]["values"]["upgrades_prestige_enabled"].ToString());
                    }

                    // Set after all keys are read, and the test is then appended. config.aBTests
                    // therefore keeps the order of the JSON array.
                    aBTest.Paramethers = paramethers;
                    config.aBTests.Add(aBTest);
                }
            }

            // Runs only when the parse got this far, from either the server or the saved file. A
            // throw anywhere above skips the dump.
            DebugValues();
        }

        /// <summary>
        /// Appends to debugText the current value of each known key, read back through
        /// config.GetValue, followed by one line per test. It shows the merged state after this
        /// parse, including keys the document left out, which keep their earlier values.
        /// </summary>
        private void DebugValues()
        {
            debugText.text +=        "\ninterstitials_level_up " + config.GetValue("interstitials_level_up") +
                            "\n interstitials_upgrade " + config.GetValue("interstitials_upgrade") +
                            "\n banner_enabled " + config.GetValue("banner_enabled") +
                            "\n interstitials_frequency " + config.GetValue("interstitials_frequency") +
                            "\n interstitials_first_time_delay " + config.GetValue("interstitials_first_time_delay") +
                            "\n interstitials_first_level_up " + config.GetValue("interstitials_first_level_up") +
                            "\n bonus_frequency_pinata_first " + config.GetValue("bonus_frequency_pinata_first") +
                            "\n bonus_frequency_pinata_second " + config.GetValue("bonus_frequency_pinata_second") +
                            "\n bonus_frequency_pinata_third " + config.GetValue("bonus_frequency_pinata_third") +
                            "\n weapons_delivery_weapons_count " + config.GetValue("weapons_delivery_weapons_count") +
                            "\n BoosterBoxTimeMin " + config.GetValue("BoosterBoxTimeMin") +
                            "\n BoosterBoxTimeMax " + config.GetValue("BoosterBoxTimeMax") +
                            "\n instant_bonus_magnet " + config.GetValue("instant_bonus_magnet") +
                            "\n instant_bonus_fast_spawn " + config.GetValue("instant_bonus_fast_spawn") +
                            "\n instant_bonus_coins " + config.GetValue("instant_bonus_coins") +
                            "\nx2timeboost_bonus " + config.GetValue("x2timeboost_bonus") +
                            "\n level_up " + config.GetValue("level_up") +
                            "\nnot_enough_money_upgrade_for_rv" + config.GetValue("not_enough_money_upgrade_for_rv") +
                            "\nnot_enough_money_upgrade_for_rv_frequency" + config.GetValue("not_enough_money_upgrade_for_rv_frequency") +
                            "\nx2_boost_length" + config.GetValue("x2_boost_length") +
                            "\nfast_forward_tickets_cost" + config.GetValue("fast_forward_tickets_cost") +
                            "\nweapon_box_tickets_cost" + config.GetValue("weapon_box_tickets_cost") +
                            "\nmagnet_tickets_cost" + config.GetValue("magnet_tickets_cost") +
                            "\nfaster_weapon_drop_tickets_cost" + config.GetValue("faster_weapon_drop_tickets_cost") +
                            "\npinata_more_visible_rv_button" + config.GetValue("pinata_more_visible_rv_button") +
                            "\nextend_bonus_for_rv" + config.GetValue("extend_bonus_for_rv") +
                            "\nextend_bonus_frequency" + config.GetValue("extend_bonus_frequency") +
                            "\nextend_bonus_seconds_left_to_display_offer" + config.GetValue("extend_bonus_seconds_left_to_display_offer") +
                            "\ninstant_bonus_boogiebomb" + config.GetValue("instant_bonus_boogiebomb") +
                            "\nboogiebomb_multiplyspeed_factor" + config.GetValue("boogiebomb_multiplyspeed_factor") +
                            "\nboogiebomb_multiplyprofit_factor" + config.GetValue("boogiebomb_multiplyprofit_factor") +
                            "\nboogiebomb_frequency" + config.GetValue("boogiebomb_frequency") +
                            "\nboogiebomb_duration" + config.GetValue("boogiebomb_duration") +
                            "\nweapons_delivery_first_spawn_time" + config.GetValue("weapons_delivery_first_spawn_time") +
                            "\nweapons_delivery_frequency" + config.GetValue("weapons_delivery_frequency") +
                            "\nsuper_upgrade_frequency" + config.GetValue("super_upgrade_frequency") +
                            "\nsuper_upgrade_chance" + config.GetValue("super_upgrade_chance") +
                            "\nsuper_upgrade_power" + config.GetValue("super_upgrade_power") +
                            "\ngolden_weapons_box" + config.GetValue("golden_weapons_box") +
                            "\ngolden_weapons_box_frequency" + config.GetValue("golden_weapons_box_frequency") +
                            "\nsimple_version_enabled" + config.GetValue("simple_version_enabled") +
                            "\nround_boosters_frequency" + config.GetValue("round_boosters_frequency") +
                            "\nround_booster_duration" + config.GetValue("round_booster_duration") +
                            "\nspeed_round_booster_enable" + config.GetValue("speed_round_booster_enable") +
                            "\ncoins_round_booster_enable" + config.GetValue("coins_round_booster_enable") +
                            "\nmagnet_round_booster_enable" + config.GetValue("magnet_round_booster_enable") +
                            "\nspeed_upgrade_cost_factor" + config.GetValue("speed_upgrade_cost_factor") +
                            "\nweapons_upgrade_cost_factor" + config.GetValue("weapons_upgrade_cost_factor") +
                            "\nprofit_upgrade_cost_factor" + config.GetValue("profit_upgrade_cost_factor") +
                            "\nflying_item_frequency" + config.GetValue("flying_item_frequency") +
                            "\nflying_item_speed" + config.GetValue("flying_item_speed") +
                            "\nxp_to_level_up_factor" + config.GetValue("xp_to_level_up_factor") +
                            "\nupgrades_prestige_enabled" + config.GetValue("upgrades_prestige_enabled") +
                            "\n ab_test_new_users " + config.GetValue("ab_test_new_users") + "\n";

            // Only id and weight are printed for each test. The per-test override values are not
            // shown.
            debugText.text += "\n \nAB Tests:";

            for (int i = 0; i < config.aBTests.Count; i++)
            {
                // For example, a test with id A and weight 0.5 adds the line "id A CohortWeight
                // 0.5".
                debugText.text += "\n id " + config.aBTests[i].id + " CohortWeight " + config.aBTests[i].CohortWeight;
            }

            debugText.text += "\n";
        }

        /// <summary>
        /// Replaces save.txt under Application.persistentDataPath in full. LoadConfigFromFile reads
        /// the same path, so the two paths must change together.
        /// </summary>
        private void SaveConfigToFile(string saveStr)
        {
            File.WriteAllText(Application.persistentDataPath + "/save.txt", saveStr);
            debugText.text += "\nconfig saved to file";
        }

        /// <summary>
        /// Used only when the download fails or its reply can't be read. A missing file is
        /// silently skipped, and config stays as it was.
        /// </summary>
        private void LoadConfigFromFile()
        {
            // Without the file the method does nothing, so a first launch with no connection keeps
            // config's initial values.
            if (File.Exists(Application.persistentDataPath + "/save.txt"))
            {
                // The whole file goes through the same Processjson as a download, so its
                // DebugValues dump also appears. This call is outside the try in Start, so an
                // exception here ends the coroutine before the handlers run.
                string loadStr = File.ReadAllText(Application.persistentDataPath + "/save.txt");
                Processjson(loadStr);
                debugText.text += "\nconfig loaded from file";
            }
        }
    }
}
