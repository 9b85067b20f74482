/*
 * Upgrades, crates, merges, levels, the collection and both prestige kinds are checked starting
 * from a returning player. The helpers share the setup: Returning builds the session and zeroes
 * the drop chances of upgrade slots 2 to 4 so crate outcomes are fixed. Row cuts one titled row
 * out of the UpgradesPanel dump, and DropAndOpen waits for crates and taps them until none remain.
 * MergeTwo drags together two minions of the same index. Expected numbers come from prices and
 * percentages traced through the game's own currency formatting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Upgrades;
using Xunit;

namespace GameTests
{
    public class ProgressJobsTests
    {
        // A returning player: the tutorial is done, the board empty.
        private static GameSession Returning()
        {
            GameSession game = GameSession.Returning();
            // A one-second wait runs before the chances are zeroed.
            game.Run("wait 1");
            Chances(0f);
            return game;
        }

        // The chance a level of the gems, doubled and extra-tier upgrades; 0 keeps every drop certain.
        private static void Chances(float perLevel)
        {
            // Writes the field named chancePerLevel on upgrade slots 2, 3 and 4.
            foreach (int slot in new[] { 2, 3, 4 }) Host.Scene.Set(Slot(slot), "chancePerLevel", perLevel);
        }

        private static string Row(GameSession game, string title)
        {
            string[] lines = game.Run("show UpgradesPanel").Split('\n');
            // Skips lines up to the two-space-indented "TITLE row" header, drops that header, and
            // keeps the four-space-indented lines beneath it up to the next row. An unknown title
            // yields an empty string, so Contains checks on it fail.
            return string.Join("\n", lines.SkipWhile(l => l != "  " + title + " row").Skip(1).TakeWhile(l => l.StartsWith("    ")));
        }

        private static UpgradeBase Slot(int i)
        {
            return GameSession.Find<UpgradesManager>().Upgrades[i];
        }

        // Lets the next crate drop, then opens every crate with a tap each.
        private static void DropAndOpen(GameSession game, float wait = 7)
        {
            // Each pass taps one crate and waits a second, and the loop ends only when no Crate is
            // left in the scene.
            game.Run("wait " + wait);
            while (GameSession.Find<Crate>() != null) game.Run("click Crate.OnClick_Unbox", "wait 1");
        }

        private static void MergeTwo(GameSession game)
        {
            // Groups the minions by Index and takes the first group with two or more. First throws
            // if no pair exists. The first minion's cell is dragged onto the second's, followed by
            // an 8-second wait for the merge.
            Minion[] pair = UnityEngine.Object.FindObjectsOfType<Minion>().GroupBy(m => m.Index).First(g => g.Count() > 1).ToArray();
            game.Run("drag " + pair[0].GetCell().CellIndex + " " + pair[1].GetCell().CellIndex, "wait 8");
        }

        [Fact]
        public void UpgradesBuyALevelOfEachWithItsCurrency()
        {
            using (GameSession game = Returning())
            {
                // Before any money arrives, the scene shows no exclamation mark.
                Assert.DoesNotContain("exclamationInScene", game.Run("show UpgradesManager"));
                game.Run("click UpgradesManager.OnClick_OpenUpgradesPanel", "click AddCoinsGems.OnClick_AddMillion", "click AddCoinsGems.OnClick_AddGems", "wait 1");
                string manager = game.Run("show UpgradesManager");
                Assert.Contains("exclamationInScene", manager);
                Assert.Contains("extraWeaponLevelButton: [CoinsGreenBuyBtn]", manager);
                // Taps buy once on each of the eight rows.
                for (int i = 0; i < 8; i++) game.Run("click UpgradeUIItem#" + i + ".OnClick_Upgrade");
                string ui = game.Run("show UIManager");
                Assert.Contains("\"995.35k\"", ui);
                Assert.Contains("totalGemsText: \"80\"", ui);
                // Each bought row now reads level 2 and shows its next price.
                Assert.Contains("priceText: \"180\"\n    levelText: \"2/30\"", Row(game, "BETTER WEAPON DROP"));
                Assert.Contains("priceText: \"4k\"\n    levelText: \"2/10\"", Row(game, "EXTRA TIER WEAPON"));
                Assert.Contains("CURRENT: 20%", Row(game, "OFFLINE PRODUCTION"));
                Assert.Contains("priceText: \"20\"\n    levelText: \"2/10\"", Row(game, "MORE STORMS"));
            }
        }

        [Fact]
        public void UpgradeIsRefusedWithoutMoneyStopsAtMaxAndIsTappableAfterAReset()
        {
            using (GameSession game = Returning())
            {
                // With no money, taps on rows 0 and 7 change nothing: SPEED stays at 1/10 with
                // price 100.
                game.Run("click UpgradeUIItem#0.OnClick_Upgrade", "click UpgradeUIItem#7.OnClick_Upgrade");
                Assert.Contains("priceText: \"100\"\n    levelText: \"1/10\"", Row(game, "SPEED"));
                Assert.Contains("levelText: \"1/10\"", Row(game, "MORE STORMS"));
                // After the buying factor switch, two taps take SPEED to its 10/10 cap. The row
                // then reads MAX with a gray button.
                game.Run("click AddCoinsGems.OnClick_AddMillion", "click BuyingFactor.OnClick_ChangeBuyFactor", "click UpgradeUIItem#0.OnClick_Upgrade", "click UpgradeUIItem#0.OnClick_Upgrade");
                Assert.Contains("priceText: \"MAX\"\n    levelText: \"10/10\"\n    buyButtonImg: [CoinsGrayBuyBtn]", Row(game, "SPEED"));
                Assert.Contains("\"948.9k\"", game.Run("show UIManager"));
                // The button image is read once and kept. The same object is checked again after
                // the prestige resets the row.
                Image button = (Image)Host.Scene.Get(Slot(0).UIItem, "buyButtonImg");
                Assert.False(button.raycastTarget);
                game.Run("click GoldPrestige.OnClick_Prestige");
                Assert.Contains("priceText: \"100\"\n    levelText: \"1/10\"", Row(game, "SPEED"));
                Assert.True(button.raycastTarget);
            }
        }

        [Fact]
        public void UpgradeEffectsReachTheirReaders()
        {
            using (GameSession game = Returning())
            {
                game.Run("click AddCoinsGems.OnClick_AddMillion", "click AddCoinsGems.OnClick_AddGems");
                // Row 1 is bought twice, and rows 2, 3, 4, 5 and 7 once each.
                foreach (int row in new[] { 1, 1, 2, 3, 4, 5, 7 }) game.Run("click UpgradeUIItem#" + row + ".OnClick_Upgrade");
                // 50% a level makes one bought level certain.
                Chances(50f);
                game.Run("wait 7");
                // Two crates arrive in the same 7 seconds.
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Crate>().Length);
                Assert.Contains("totalGemsText: \"91\"", game.Run("show UIManager"));
                DropAndOpen(game, 0);
                // Crates of the weapon upgrade's tier 3, each one tier up, each doubled.
                Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Minion>().Count(m => m.Index == 3));

                // Pausing and moving the quit time back one hour makes the resume count as an hour
                // away. Production is summed over every minion on the board while paused.
                game.Run("pause");
                PlayerPrefs.SetString("QuitTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
                double cps = UnityEngine.Object.FindObjectsOfType<Minion>().Sum(m => m.GetProduceCoinsValue());
                game.Run("resume", "wait 4");
                // 20% of the income for the hour, doubled, after one level of offline production.
                Assert.Contains("CoinsAmountText: \"" + (cps / 2 * 3600 / 100 * 20 * 2).NiceCurrencyFormat(2) + "\"", game.Run("show WelcomeBack"));

                game.Restart();
                // 5% off the first storm's 3 minutes.
                Assert.Contains("Piñata time 02:49", game.Run("wait 2", "show Pinata"));
            }
        }

        [Fact]
        public void SuperUpgradeAndUpgradeForVideoGiveLevels()
        {
            using (GameSession game = Returning())
            {
                game.Run("wait 3", "click AddCoinsGems.OnClick_AddMillion");
                // A chance of 100 is set, yet the first two purchases show no +10. Only the third
                // shows it.
                SuperUpgrade.Instance.Chance = 100;
                game.Run("click UpgradeUIItem#1.OnClick_Upgrade", "click UpgradeUIItem#1.OnClick_Upgrade");
                Assert.DoesNotContain("+10", Row(game, "BETTER WEAPON DROP"));
                game.Run("click UpgradeUIItem#1.OnClick_Upgrade");
                Assert.Contains("superUpgradePowerText: \"+10\"", Row(game, "BETTER WEAPON DROP"));
                game.Run("click UpgradeUIItem#1.OnClick_WatchVideoSuperUpgrade", "wait 1", "click VideoWatchedEffect#1.OnClick_CloseEffect");
                // After the super-upgrade video, the weapon row reads 14/30 and the player level
                // reads 6.
                Assert.Contains("levelText: \"14/30\"", Row(game, "BETTER WEAPON DROP"));
                Assert.Contains("levelText: \"LEVEL 6\"", game.Run("show Levels"));

                UpgradeForVideoIfNotEnoughCoins offer = GameSession.Find<UpgradeForVideoIfNotEnoughCoins>();
                // With the offer switched on and its frequency set to one second, it appears
                // within two seconds of waiting.
                offer.FeatureEnabled = true;
                offer.FrequencySec = 1;
                game.Run("wait 2");
                // The first coin upgrade the player cannot pay.
                Assert.Contains("upgradeNameText: \"BETTER WEAPON DROP\"", game.Run("show UpgradesManager"));
                game.Run("click UpgradeForVideoIfNotEnoughCoins.OnClick_Watch", "wait 0.5");
                // Watching the offer's video buys one more level, taking 14/30 to 15/30.
                Assert.Contains("levelText: \"15/30\"", Row(game, "BETTER WEAPON DROP"));
            }
        }

        [Fact]
        public void LevelsFillFromProductionAndPayOnLevelUp()
        {
            using (GameSession game = Returning())
            {
                // Tapping level up before the bar is full opens no panel.
                game.Run("click LevelsManager.OnClick_TapToLevelUp");
                Assert.DoesNotContain("levelUpPanel", game.Run("show Levels"));
                // A trillion coins, the buying factor switch and a weapon-row purchase make enough
                // production for the bar to fill within 4 seconds of the crates opening.
                game.Run("click AddCoinsGems.OnClick_AddTrillion", "click BuyingFactor.OnClick_ChangeBuyFactor", "click UpgradeUIItem#1.OnClick_Upgrade");
                DropAndOpen(game);
                Assert.Contains("levelText: \"LEVEL UP!\"", game.Run("wait 4", "show Levels"));
                game.Run("click LevelsManager.OnClick_TapToLevelUp");
                // The expected reward is 30% of row 1's current upgrade cost. The coin balance is
                // captured before collecting.
                double reward = Slot(1).UIItem.GetCurrentUpgradeCost() / 100 * 30, coins = GameManager.Instance.TotalCoins;
                string levels = game.Run("show Levels");
                Assert.Contains("levelUpPanel", levels);
                Assert.Contains("coinsRewardText: \"+" + reward.NiceCurrencyFormat(2) + "\"", levels);
                game.Run("click LevelsManager.OnClick_Collect", "wait 1");
                // The check is a lower bound because production keeps adding coins during the
                // one-second wait after collecting.
                Assert.True(GameManager.Instance.TotalCoins >= coins + reward);
                // Collecting also gives exactly one gem.
                Assert.Equal(1, GameManager.Instance.TotalGems);
                Assert.DoesNotContain("levelUpPanel", game.Run("show Levels"));
                Assert.Equal(1, Levels.LevelsManager.Instance.GetCurrentLevel());

                // The second level up is taken through the video button, which takes the player to
                // level 2.
                game.Run("wait 4", "click LevelsManager.OnClick_TapToLevelUp", "click LevelsManager.OnClick_Watch", "wait 1");
                Assert.Equal(2, Levels.LevelsManager.Instance.GetCurrentLevel());
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 1");
                // Twice the level number in gems, three times over.
                Assert.Equal(1 + 2 * 3, GameManager.Instance.TotalGems);
                // The L key sets the level system back to 0.
                game.Run("key L");
                Assert.Equal(0, LevelSystem.Instance.CurrentLevel);
            }
        }

        [Fact]
        public void CollectionShowsReachedWeaponsAndUpgradesThemForWExp()
        {
            using (GameSession game = Returning())
            {
                game.Run("click AddCoinsGems.OnClick_AddMillion");
                // Three levels of the weapon row are bought, 12 seconds of crates are opened, and
                // one merge follows, so weapon 5 is the highest weapon reached.
                for (int i = 0; i < 3; i++) game.Run("click UpgradeUIItem#1.OnClick_Upgrade");
                DropAndOpen(game, 12);
                MergeTwo(game);
                game.Run("click Item#4.OnClick_DetailsView");
                string view = game.Run("show Collection");
                Assert.Contains("numberText: \"5\"\n  weaponNameText: \" Weapon 5\"", view);
                // Weapon 5 is the highest weapon reached, so its details view has a previous
                // button but no next button, and no weapon 6 is listed.
                Assert.DoesNotContain("buttonNext", view);
                Assert.Contains("buttonPrevious", view);
                Assert.Contains("Number: \"5\"\n    Background\n    Weapon: [weapon 5]", view);
                Assert.DoesNotContain("Number: \"6\"", view);
                game.Run("click DetailsView.OnClick_Upgrade", "click DetailsView.OnClick_Upgrade");
                view = game.Run("show Collection");
                // Two upgrade taps leave rarity at 2/7 and gray out the upgrade button.
                Assert.Contains("CoinsProduce: \"550.5\"\n    RarityProgressSlider\n    RarityProgressText: \"2/7\"", view);
                Assert.Contains("UpgradeButton: [UpgradeItemGrayButton]", view);
                game.Run("click DetailsView.OnClick_PreviousMinion");
                view = game.Run("show Collection");
                Assert.Contains("numberText: \"4\"", view);
                Assert.Contains("buttonNext", view);

                game.Restart();
                view = game.Run("wait 2", "show Collection");
                Assert.Contains("RarityProgressText: \"2/7\"", view);
                // After the relaunch the rarity progress is still there and the stored
                // CollectionWExp reads 0.
                Assert.Equal(0, PlayerPrefs.GetInt("CollectionWExp"));
                // Rarity stops at 7/7 however often the details view upgrades.
                MinionsCollection.ItemsCollection.Instance.AddWExp(10);
                game.Run("click Item#4.OnClick_DetailsView");
                // From 2/7 five steps remain. Seven taps take rarity to 7/7, and 10 WExp less the
                // cost of those five steps leaves 5.
                for (int i = 0; i < 7; i++) game.Run("click DetailsView.OnClick_Upgrade");
                Assert.Contains("RarityProgressText: \"7/7\"", game.Run("show Collection"));
                Assert.Equal(5, MinionsCollection.ItemsCollection.Instance.GetWExp());
            }
        }

        [Fact]
        public void GoldPrestigeRestartsTheRunAndGoldAndStarsRaiseProduction()
        {
            using (GameSession game = Returning())
            {
                game.Run("click AddCoinsGems.OnClick_AddTrillion", "click BuyingFactor.OnClick_ChangeBuyFactor", "click UpgradeUIItem#1.OnClick_Upgrade");
                DropAndOpen(game, 12);
                MergeTwo(game);
                Assert.Contains("prestigeButton", game.Run("show Prestige"));
                // The prestige clears every minion and crate, sets coins to 0 and resets the
                // weapon row to 1/30.
                game.Run("wait 3", "click GoldPrestige.OnClick_Prestige");
                string grid = game.Run("show Grid");
                Assert.DoesNotContain("Minion(Clone)", grid);
                Assert.DoesNotContain("Crate(Clone)", grid);
                Assert.Contains("totalCoinsText: \"0\"", game.Run("show UIManager"));
                Assert.Contains("levelText: \"1/30\"", Row(game, "BETTER WEAPON DROP"));
                DropAndOpen(game);
                // A tier-1 weapon makes 3.5; 1000 gold add 1000%, a star doubles it.
                Assert.Contains("CoinsProduce: \"+38.5\"", game.Run("show Grid"));
                game.Run("click AddTank.OnClick_AddTank", "wait 2");
                // The second production value, +77, is exactly twice the first, 38.5, which is 3.5
                // × 11.
                Assert.Contains("CoinsProduce: \"+77\"", game.Run("show Grid"));
                game.Restart();
                // After a relaunch the 1000 gold and the single star read back unchanged.
                Assert.Equal(1000, GameManager.Instance.TotalGold);
                Assert.Equal(1, GameManager.Instance.TotalStars);
            }
        }

        [Fact]
        public void UpgradePrestigeInTheSimpleSceneBanksPointsForIncome()
        {
            using (GameSession game = Returning())
            {
                // The SimpleVersion flag takes effect on relaunch. The chances are zeroed again
                // after the wait, because Chances works on whatever upgrades the relaunched scene
                // has.
                PlayerPrefs.SetInt("SimpleVersion", 1);
                game.Restart();
                game.Run("wait 2");
                Chances(0f);
                Assert.Contains("PROFIT row", game.Run("show UpgradesPanel"));
                UpgradePrestige.Instance.Enabled = true;
                // SPEED is bought once, then again after the buying factor switch, which shows an
                // income factor of x1.09.
                game.Run("click AddCoinsGems.OnClick_AddMillion", "click UpgradeUIItem#0.OnClick_Upgrade", "click BuyingFactor.OnClick_ChangeBuyFactor", "click UpgradeUIItem#0.OnClick_Upgrade");
                Assert.Contains("incomeFactorText: \"x1.09 INCOME\"", game.Run("show UpgradesManager"));
                game.Run("click UpgradePrestige.OnClick_Prestige");
                Assert.Contains("levelText: \"1/10\"", Row(game, "SPEED"));
                // The prestige resets SPEED to 1/10 and banks 9 points.
                Assert.Equal(9, PlayerPrefs.GetInt("UpgradesPrestigeBankedPoints"));
                DropAndOpen(game);
                // A new weapon then produces 3.5 × 1.09 = 3.815, shown as +3.82.
                Assert.Contains("CoinsProduce: \"+3.82\"", game.Run("show Grid"));
            }
        }
    }
}
