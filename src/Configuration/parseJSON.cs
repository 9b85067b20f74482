/*
 * Holds a fixed table of named configuration values as text, filled with defaults when the object
 * is built. SetParamether replaces the value of a name already in the table and ignores any other
 * name, so the set of names never grows past the ones the constructor adds. GetValue reads a value
 * by name, and callers convert the text into the number or flag they need.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Configuration{
    public class parseJSON
    {
        /// <summary>
        /// Maps each setting name to its value as a string; numbers such as "3.6" and flags such as
        /// "true" stay unparsed, so any conversion happens where a value is read.
        /// </summary>
        public Dictionary<string, string> Paramethers;
        public List<ABTest> aBTests = new List<ABTest>();
        public parseJSON()
        {
            // Dictionary.Add throws on a repeated key, so each name below must appear once or
            // construction fails.
            Paramethers = new Dictionary<string, string>();
            Paramethers.Add("interstitials_level_up", "true");
            Paramethers.Add("interstitials_upgrade", "true");
            Paramethers.Add("banner_enabled", "true");
            Paramethers.Add("interstitials_frequency", "300");
            Paramethers.Add("interstitials_first_time_delay", "120");
            Paramethers.Add("interstitials_first_level_up", "3");
            Paramethers.Add("bonus_frequency_pinata_first", "180");
            Paramethers.Add("bonus_frequency_pinata_second", "240");
            Paramethers.Add("bonus_frequency_pinata_third", "300");
            Paramethers.Add("weapons_delivery_weapons_count", "18");
            Paramethers.Add("instant_bonus_magnet", "true");
            Paramethers.Add("instant_bonus_fast_spawn", "true");
            Paramethers.Add("instant_bonus_coins", "true");
            Paramethers.Add("x2timeboost_bonus", "false");
            Paramethers.Add("level_up", "true");
            Paramethers.Add("BoosterBoxTimeMin", "100");
            Paramethers.Add("BoosterBoxTimeMax", "120");
            Paramethers.Add("not_enough_money_upgrade_for_rv", "false");
            Paramethers.Add("not_enough_money_upgrade_for_rv_frequency", "60");
            Paramethers.Add("x2_boost_length", "120");
            Paramethers.Add("fast_forward_tickets_cost", "5");
            Paramethers.Add("weapon_box_tickets_cost", "1");
            Paramethers.Add("magnet_tickets_cost", "1");
            Paramethers.Add("faster_weapon_drop_tickets_cost", "1");
            Paramethers.Add("pinata_more_visible_rv_button", "true");
            Paramethers.Add("extend_bonus_for_rv", "true");
            Paramethers.Add("extend_bonus_frequency", "60");
            Paramethers.Add("extend_bonus_seconds_left_to_display_offer", "30");
            Paramethers.Add("instant_bonus_boogiebomb", "true");
            Paramethers.Add("boogiebomb_multiplyspeed_factor", "2");
            Paramethers.Add("boogiebomb_multiplyprofit_factor", "2");
            Paramethers.Add("boogiebomb_frequency", "45");
            Paramethers.Add("boogiebomb_duration", "15");
            Paramethers.Add("weapons_delivery_first_spawn_time", "30");
            Paramethers.Add("weapons_delivery_frequency", "60");
            Paramethers.Add("super_upgrade_frequency", "3");
            Paramethers.Add("super_upgrade_chance", "50");
            Paramethers.Add("super_upgrade_power", "10");
            Paramethers.Add("golden_weapons_box", "true");
            Paramethers.Add("golden_weapons_box_frequency", "3");
            Paramethers.Add("simple_version_enabled", "true");
            Paramethers.Add("round_boosters_frequency", "40");
            Paramethers.Add("round_booster_duration", "45");
            Paramethers.Add("speed_round_booster_enable", "true");
            Paramethers.Add("coins_round_booster_enable", "true");
            Paramethers.Add("magnet_round_booster_enable", "true");
            Paramethers.Add("speed_upgrade_cost_factor", "2");
            Paramethers.Add("weapons_upgrade_cost_factor", "3.6");
            Paramethers.Add("profit_upgrade_cost_factor", "3");
            Paramethers.Add("flying_item_frequency", "40");
            Paramethers.Add("flying_item_speed", "0.5");
            Paramethers.Add("xp_to_level_up_factor", "4.5");
            Paramethers.Add("upgrades_prestige_enabled", "false");
            // Only names added in this block can later be changed by SetParamether, so a new
            // setting has to be listed here before an outside value can reach it.
            Paramethers.Add("ab_test_new_users", "100");
        }

        public void SetParamether(string paramether, string val)
        {
            // Unknown names are dropped silently: SetParamether("foo", "1") leaves the table
            // unchanged, while SetParamether("banner_enabled", "false") replaces the default
            // "true". A null name makes ContainsKey throw.
            if (Paramethers.ContainsKey(paramether))
            {
                Paramethers[paramether] = val;
            }
        }

        public string GetValue(string paramether)
        {
            // Every name added in the constructor returns a value. Any other name makes the
            // indexer throw KeyNotFoundException, because SetParamether never adds names.
            return Paramethers[paramether];
        }
    }
}
