/*
 * Covers the core loop: the tutorial, timed and bought crates, merging weapons into higher tiers,
 * drags, reloading a saved grid, reveals of new tiers and the shop. Small helpers read the grid
 * through Map.Instance and act on it with GameSession commands. Finished builds a player past the
 * tutorial by quitting the started program, writing PlayerPrefs, starting again on the same data
 * path, and then setting private fields with Scene.Set so crates drop on a fixed clock without
 * random extras. That order is needed: prefs written before Quit would be overwritten by the
 * saving quit, and fields set before Start would belong to the objects it replaces.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace GameTests
{
    public class CoreJobsTests
    {
        // The tier of the weapon in a cell, -1 for none.
        static int Tier(int cell)
        {
            // A cell whose item has no Minion also reads as -1.
            GameObject item = Map.Instance.Cells[cell].Item;
            Minion m = item == null ? null : item.GetComponent<Minion>();
            return m == null ? -1 : m.Index;
        }

        static int[] Cells(int tier)
        {
            // Matching cells come out in ascending index order, so Merge always drags the
            // lowest-numbered one onto the next.
            return Enumerable.Range(0, Map.Instance.Cells.Count).Where(c => Tier(c) == tier).ToArray();
        }

        static int CrateCount()
        {
            // Only crates whose Image takes raycasts are counted, so a crate that cannot be
            // clicked is left out.
            return UnityEngine.Object.FindObjectsOfType<Crate>().Count(c => c.GetComponent<UnityEngine.UI.Image>().raycastTarget);
        }

        static void OpenCrates(GameSession game)
        {
            while (CrateCount() > 0) game.Run("click Crate.OnClick_Unbox", "wait 0.3");
        }

        static void Merge(GameSession game, int tier)
        {
            // The tier needs at least two weapons on the grid; with fewer, cells[1] is out of
            // range.
            int[] cells = Cells(tier);
            // Half a second lets the merge finish before the next command.
            game.Run("drag " + cells[0] + " " + cells[1], "wait 0.5");
        }


        static string Step()
        {
            return TutorialManager.Instance.currentStep.ToString();
        }

        // A player past the tutorial whose crates hold the given tier and drop every dropTime
        // seconds; no extra tier or second crate comes by chance.
        static GameSession Finished(int betterBoxes, int gold = 0, float dropTime = 1f)
        {
            GameSession game = new GameSession();
            // Set after the quit, which saves the gold of the closing run.
            Program.Quit();
            PlayerPrefs.SetInt("TutorialFinished", 1);
            PlayerPrefs.SetInt("UpgradeBetterBoxes", betterBoxes);
            PlayerPrefs.SetInt("TotalGold", gold);
            PlayerPrefs.Save();
            Program.Start(game.DataPath);
            // dropTime is the interval between timed crates.
            Scene.Set(GameSession.Find<Clicker>(), "dropTime", dropTime);
            // Zero chances stop random doubled crates and higher-tier crates, so counts and tiers
            // in these tests follow from dropTime and betterBoxes alone.
            Scene.Set(GameSession.Find<Upgrades.DoubledBoxes>(), "chancePerLevel", 0f);
            Scene.Set(GameSession.Find<Upgrades.ExtraTierBox>(), "chancePerLevel", 0f);
            return game;
        }

        // The tutorial up to its two opened crates.
        static void TwoTutorialWeapons(GameSession game)
        {
            // Leaves weapons of index 0 in cells 1 and 2, as the first test shows.
            game.Run("click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 1", "click Crate.OnClick_Unbox", "wait 1");
        }

        [Fact]
        public void TutorialCratesDropInCellsOneAndTwoAndOpenIntoWeapons()
        {
            using (GameSession game = new GameSession())
            {
                Assert.Contains("Welcome", game.Run("show TutorialManager"));
                // The button is clicked by object name, which leads to the same step as
                // OnClick_Next.
                game.Run("click NextButton", "wait 1");
                Assert.Contains("Crate(Clone)", game.Run("show Cell 1"));
                game.Run("click Crate(Clone)", "wait 1");
                // Index 0 is shown as "weapon 1", so displayed tiers run one above Index.
                Assert.Equal(0, Tier(1));
                Assert.Contains("Minion(Clone): [weapon 1]", game.Run("show Cell 1"));
                Assert.Contains("Crate(Clone)", game.Run("show Cell 2"));
                game.Run("click Crate.OnClick_Unbox", "wait 1");
                Assert.Equal(new[] { 1, 2 }, Cells(0));
                Assert.Equal(0, CrateCount());
                // Two equal weapons move the tutorial on to its merge step.
                Assert.Equal("IdenticalCanBeMerged", Step());
            }
        }

        [Fact]
        public void ATutorialLeftAfterItsMergeIsPlayedAgainPastTheMerge()
        {
            using (GameSession game = new GameSession())
            {
                TwoTutorialWeapons(game);
                game.Run("drag 1 2", "wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                // The restart comes after the merge but before the next tutorial step is done.
                game.Restart();
                TwoTutorialWeapons(game);
                game.Run("drag 1 2", "wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                // Replaying the tutorial and merging again reaches the step after the merge, as on
                // the first run.
                Assert.Equal("RepeatedlyTapDoDrop", Step());
            }
        }

        [Fact]
        public void SavedWeaponsComeBackInTheirCellsWithoutDoubledWeapons()
        {
            using (GameSession game = new GameSession())
            {
                Program.Quit();
                PlayerPrefs.SetInt("TutorialFinished", 1);
                PlayerPrefs.SetInt("UpgradeDoubledBoxes", 10);
                // Minions holds cell:index pairs separated by semicolons; here cell 0 gets index
                // 0, cell 1 index 1 and cell 13 index 2.
                PlayerPrefs.SetString("Minions", "0:0;1:1;2:13");
                PlayerPrefs.Save();
                Program.Start(game.DataPath);
                // Ten levels at a 100% chance would double any crate the load created, so the
                // exact grid below shows that no doubling happened.
                Scene.Set(GameSession.Find<Upgrades.DoubledBoxes>(), "chancePerLevel", 100f);
                game.Run("wait 2");
                // Only the three saved weapons appear, across the 16 cells.
                Assert.Equal(new[] { 0, 1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 2, -1, -1 }, Enumerable.Range(0, 16).Select(Tier));
            }
        }

        [Fact]
        public void TimedCratesCarryTheBetterBoxesTierAndStopOnAFullGrid()
        {
            using (GameSession game = Finished(2))
            {
                game.Run("wait 1.2");
                // With dropTime 1, one crate has dropped by 1.2 s.
                Assert.Equal(1, CrateCount());
                OpenCrates(game);
                // Two better-boxes levels give a weapon of index 2.
                Assert.Single(Cells(2));
                // Sixteen seconds of drops fill every cell.
                game.Run("wait 16");
                Assert.All(Map.Instance.Cells, c => Assert.NotNull(c.Item));
                Assert.Contains("fullIndicator", game.Run("show Clicker"));
                int crates = CrateCount();
                // A full grid prints no Drop_Box and adds no crate.
                Assert.DoesNotContain("Drop_Box", GameSession.Printed(() => game.Run("wait 3")));
                Assert.Equal(crates, CrateCount());
                // A merge frees a cell and restarts the dropper.
                OpenCrates(game);
                // Merging two weapons of index 2 frees one cell.
                Merge(game, 2);
                Assert.DoesNotContain("fullIndicator", game.Run("show Clicker"));
                Assert.Contains("Drop_Box", GameSession.Printed(() => game.Run("wait 1.1")));
                Assert.Equal(1, CrateCount());
            }
        }

        [Fact]
        public void MergingTwoOfATierMakesTheNextTierAndRevealsIt()
        {
            using (GameSession game = new GameSession())
            {
                TwoTutorialWeapons(game);
                game.Run("drag 1 2", "wait 0.5");
                // The merge empties the dragged cell and puts the next tier into the target cell.
                Assert.Equal(-1, Tier(1));
                Assert.Equal(1, Tier(2));
                Assert.True(Map.Instance.Cells[1].IsEmpty);
                Assert.Contains("Number: \"2\"", game.Run("show Cell 2"));
                // The rate per second after the first merge.
                Assert.Contains("coinsSecText: \"5.6/s\"", game.Run("show UIManager"));
                Assert.Contains("Name: \"2. Weapon 2\"", game.Run("show NewMinionDiscovered"));
                game.Run("wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered", "wait 1");
                // The closed reveal shows nothing.
                Assert.Equal("", game.Run("show NewMinionDiscovered"));
                Assert.Equal("RepeatedlyTapDoDrop", Step());
                // The highest reached tier is stored in displayed terms, here 2 for index 1.
                Assert.Equal(2, PlayerPrefs.GetInt("HighestMinionLevelEvenReached"));
            }
        }

        [Fact]
        public void DragsHighlightPartnersMoveOntoEmptyCellsAndReturnFromOtherTiers()
        {
            using (GameSession game = new GameSession())
            {
                TwoTutorialWeapons(game);
                Minion dragged = Map.Instance.Cells[1].Item.GetComponent<Minion>();
                // Input.touches is set to one touch before the drag starts.
                Input.touches = 1;
                dragged.OnBeginDrag(new PointerEventData(dragged.gameObject));
                // Starting a drag marks cell 2, which holds the same tier, and not the empty cell
                // 3.
                Assert.Contains("Selected", game.Run("show Cell 2"));
                Assert.DoesNotContain("Selected", game.Run("show Cell 3"));
                dragged.OnEndDrag(new PointerEventData(dragged.gameObject));
                Assert.DoesNotContain("Selected", game.Run("show Cell 2"));

                // Dropping onto an empty cell moves the weapon there.
                game.Run("drag 1 5");
                Assert.Equal(new[] { 2, 5 }, Cells(0));
                Assert.True(Map.Instance.Cells[1].IsEmpty);
                Assert.False(Map.Instance.Cells[5].IsEmpty);
                // The drag from 5 to 2 merges, and 7.2 s with no click is enough for the reveal to
                // close.
                game.Run("drag 5 2", "wait 7.2");
                // The reveal closes by itself.
                Assert.Equal("", game.Run("show NewMinionDiscovered"));
                Assert.Equal("RepeatedlyTapDoDrop", Step());

                // Twelve taps bring crates, and after they are opened exactly one index-0 weapon
                // is on the grid; Single throws otherwise.
                for (int i = 0; i < 12; i++) game.Run("click Clicker.OnClick_Tap");
                OpenCrates(game);
                int cell = Cells(0).Single();
                // A drop onto another tier sends the weapon back, and both cells keep their tiers.
                game.Run("drag " + cell + " 2");
                Assert.Equal(0, Tier(cell));
                Assert.Equal(1, Tier(2));
                Assert.Contains("Number: \"1\"", game.Run("show Cell " + cell));
            }
        }

        [Fact]
        public void NewTiersStartTheirFollowUpsAndKnownOnesCanBeHidden()
        {
            using (GameSession game = Finished(2))
            {
                // With dropTime 1, 2.1 s gives two crates of index 2.
                game.Run("wait 2.1");
                OpenCrates(game);
                Merge(game, 2);
                // Merging them makes index 3, shown as tier 4.
                Assert.Contains("Name: \"4. Weapon 4\"", game.Run("show NewMinionDiscovered"));
                game.Run("wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                // Closing that reveal starts the disco-bomb timer and the boxes spawner, which
                // drops a WeaponBox within 3 s.
                Assert.True((bool)Scene.Get(GameSession.Find<GameEvents.DiscoBomb.DiscoBombSpawner>(), "timerStarted"));
                Assert.True((bool)Scene.Get(GameSession.Find<GameEvents.BoxesSpawner>(), "activated"));
                Assert.Contains("WeaponBox(Clone)", game.Run("wait 3", "show Grid"));
            }
            using (GameSession game = Finished(4))
            {
                GameObject offerButton = GameSession.Find<Purchase.SpecialOffer>().ButtonOnScene;
                game.Run("wait 2.1");
                // The special-offer button stays hidden until the merge of two index-4 weapons is
                // revealed.
                Assert.False(offerButton.activeSelf);
                OpenCrates(game);
                Merge(game, 4);
                game.Run("wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                Assert.True(offerButton.activeSelf);
            }
            // After a gold prestige the reveal offers to hide tiers reached before.
            using (GameSession game = Finished(0, 1000))
            {
                // A record of 6 means the low tiers made below have been reached before.
                PlayerPrefs.SetInt("HighestMinionLevelEvenReached", 6);
                game.Run("wait 2.1");
                OpenCrates(game);
                Merge(game, 0);
                // The reveal of a tier reached before offers to hide such reveals.
                Assert.Contains("hideKnowsWeapon", game.Run("show MinionsManager"));
                game.Run("click MinionsManager.OnClick_HideKnownWeapon", "wait 1");
                Assert.Equal(1, PlayerPrefs.GetInt("HideKnownWeapon"));
                Assert.Contains("knownWeaponCheckbox", game.Run("show MinionsManager"));
                // Hiding also closes the current reveal.
                Assert.Equal("", game.Run("show NewMinionDiscovered"));
                game.Run("wait 2.1");
                OpenCrates(game);
                int tickets = GameSession.Find<Tickets.Tickets>().GetTicketsCount();
                // The first merge gives a second weapon of index 1, and the next merge makes index
                // 2, so LastUnlockedMinion becomes 2 with no reveal shown.
                Merge(game, 0);
                Merge(game, 1);
                Assert.Equal(2, MinionsManager.Instance.LastUnlockedMinion);
                Assert.Equal("", game.Run("show NewMinionDiscovered"));
                // A hidden reveal still runs its follow-ups after 5 s: the new tier's tickets.
                game.Run("wait 7");
                Assert.True(GameSession.Find<Tickets.Tickets>().GetTicketsCount() > tickets);
            }
        }

        [Fact]
        public void TutorialRunsToFinishedAndStaysFinishedAfterARestart()
        {
            using (GameSession game = new GameSession())
            {
                // Timed crates drop every second during the tutorial.
                Scene.Set(GameSession.Find<Clicker>(), "dropTime", 1f);
                TwoTutorialWeapons(game);
                // Cell 0 stays empty through the tutorial crates.
                Assert.Equal(-1, Tier(0));
                game.Run("drag 1 2", "wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                Assert.Contains("RepeatedlyTapDoDrop", game.Run("show TutorialManager"));
                game.Run("wait 1.1");
                Assert.Equal("WaitingBeforeShop", Step());
                // A merge of two third-tier weapons asks for the shop.
                while (Step() == "WaitingBeforeShop")
                {
                    game.Run("wait 1");
                    OpenCrates(game);
                    for (int t = 0; t < 3; t++)
                        while (Cells(t).Length >= 2) game.Run("drag " + Cells(t)[0] + " " + Cells(t)[1], "wait 1.5", "click MinionsManager.OnClick_NewMinionDiscovered");
                }
                Assert.Contains("OpenTheShop", game.Run("show TutorialManager"));
                game.Run("click Shop.OnClick_Shop", "click TutorialManager.OnClick_OpenShop");
                Assert.Equal("UseYourCoins", Step());
                // The coins cover the first shop price of 115.
                Assert.True(GameManager.Instance.TotalCoins >= 115);
                string bought = GameSession.Printed(() => game.Run("click MinionItem.OnClick_Buy"));
                // The purchase ends the tutorial, drops a crate and sets TutorialFinished.
                Assert.Contains("Tutorial_8_Finished", bought);
                Assert.Contains("Drop_Box", bought);
                Assert.Equal(1, PlayerPrefs.GetInt("TutorialFinished"));

                game.Restart();
                Assert.Contains("Finished", game.Run("show TutorialManager"));
                Assert.Equal("Finished", Step());
                // After the restart, timed crates drop again within 7 s.
                Assert.Contains("Drop_Box", GameSession.Printed(() => game.Run("wait 7")));
            }
        }

        [Fact]
        public void ShopSellsAWeaponCrateForItsPrice()
        {
            // A 100 s dropTime keeps timed crates out of the crate counts below.
            using (GameSession game = Finished(0, 0, 100f))
            {
                // The shop HUD lists nothing while the shop is closed.
                Assert.Equal("", game.Run("show ShopHUD"));
                game.Run("click Shop.OnClick_Shop");
                string row = game.Run("show MinionItem 1");
                Assert.Contains("MinionNameText: \"1. Weapon 1\"", row);
                Assert.Contains("PriceText: \"115\"", row);
                Assert.Contains("BuyBtnGO", row);
                game.Run("click AddCoinsGems.OnClick_AddMillion");
                game.Run("click MinionItem.OnClick_Buy");
                // Exactly one price is taken from the million, compared to 3 decimal places.
                Assert.Equal(1e6 - 115, GameManager.Instance.TotalCoins, 3);
                Assert.Equal(1, CrateCount());
                // Each purchase raises the price, here to 132.2.
                Assert.Contains("PriceText: \"132.2\"", game.Run("show MinionItem 1"));
                game.Run("click Shop.OnClick_Back", "wait 0.6");
                Assert.Equal("", game.Run("show ShopHUD"));
            }
        }

        [Fact]
        public void ShopRefusesWithoutCoinsAndGivesAWeaponForAVideo()
        {
            using (GameSession game = Finished(0, 0, 100f))
            {
                // Without coins the purchase is refused, and nothing is charged or dropped.
                game.Run("click Shop.OnClick_Shop", "click MinionItem.OnClick_Buy");
                Assert.Equal(0, GameManager.Instance.TotalCoins);
                Assert.Equal(0, CrateCount());
                // The second row is still locked and shows an unknown box.
                Assert.Contains("MinionItem 2\n    MinionImage: [box - unknown]\n    LockedBtnGO", game.Run("show ShopContent"));

                // The watch button shows after a buy once a video is loaded.
                game.Run("wait 3", "click AddCoinsGems.OnClick_AddMillion", "click MinionItem.OnClick_Buy");
                Assert.Contains("WatchBtnGO", game.Run("show MinionItem 1"));
                string video = GameSession.Printed(() => game.Run("click MinionItem.OnClick_WatchVideo", "wait 1"));
                Assert.Contains("Video_GetMinionFromShop", video);
                // The video adds a second crate to the one bought.
                Assert.Equal(2, CrateCount());
            }
        }
    }
}
