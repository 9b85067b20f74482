/*
 * Plays the game through GameSession command strings (wait, click, drag, show) and checks the
 * booster features: a timed gem rain, a flying reward item, the piñata and its head box, a rate
 * box, a sticky-finger box with a share reward, the rotating round boosters and tickets. Each test
 * opens its own session in a using block, so the session is disposed when the test ends. Reach
 * plays the opening and then merges pairs until a wanted tier is unlocked; the tests of
 * time-triggered boosters call it first. Assertions read the text that show commands return, the
 * gem count through Gems, and singletons such as GameManager, MinionsManager and Time.timeScale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    public class BoosterJobsTests
    {
        /// <summary>Plays the grid: crates of the bought tier opened, equal weapons merged, until the tier is found.</summary>
        private static void Reach(GameSession game, int tier, int betterBoxes = 0)
        {
            // The fixed opening: the tutorial's Next, two crate unboxes, the merge of cells 1 and
            // 2, and the close of the reveal for the new tier. The last click adds coins, so the
            // upgrade purchases below have coins to spend.
            game.Run("wait 3", "click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 3", "click Crate.OnClick_Unbox", "wait 3", "drag 1 2", "wait 2",
                "click MinionsManager.OnClick_NewMinionDiscovered", "click AddCoinsGems.OnClick_AddBillion");
            // Each click buys one level of the upgrade in slot #1, and betterBoxes sets how many
            // levels are bought.
            for (int i = 0; i < betterBoxes; i++) game.Run("click UpgradeUIItem#1.OnClick_Upgrade");
            // The loop runs at most 40 rounds and stops early once LastUnlockedMinion reaches
            // tier; the assertion after the loop fails if 40 rounds were not enough.
            for (int round = 0; round < 40 && MinionsManager.Instance.LastUnlockedMinion < tier; round++)
            {
                game.Run("click Clicker.OnClick_Tap", "wait 1");
                while (GameSession.Find<Crate>() != null) game.Run("click Crate.OnClick_Unbox", "wait 0.5");
                // Only draggable minions whose parent is a Cell count. Grouping by Index gives the
                // first tier that has at least two weapons; null means there is no pair, and the
                // round ends without a merge.
                var pair = Object.FindObjectsOfType<Minion>().Where(m => m != null && m.CanDrag && m.transform.parent.GetComponent<Cell>() != null)
                    .GroupBy(m => m.Index).FirstOrDefault(g => g.Count() > 1);
                if (pair == null) continue;
                // A group of three or more has only its first two merged this round; the rest wait
                // for later rounds.
                Minion[] two = pair.Take(2).ToArray();
                // The drag command takes the CellIndex of each weapon's parent cell. The reveal
                // that a merge into an unseen tier opens is then closed.
                game.Run("drag " + two[0].transform.parent.GetComponent<Cell>().CellIndex + " " + two[1].transform.parent.GetComponent<Cell>().CellIndex, "wait 2",
                    "click MinionsManager.OnClick_NewMinionDiscovered");
            }
            Assert.Equal(tier, MinionsManager.Instance.LastUnlockedMinion);
        }

        private static string Gems(GameSession game)
        {
            // Returns the listing of totalGemsText; callers look for a quoted count such as "2" in
            // it.
            return game.Run("show totalGemsText");
        }

        [Fact]
        public void GemsRainDropsGemsToTapAndStartsOver()
        {
            using (GameSession game = new GameSession())
            {
                // The countdown reads 02:58 after 2 s, so the rain falls at 180 s, which the wait
                // 180 below crosses.
                Assert.Contains("X-COINS STORM IN 02:58", game.Run("wait 2", "show GemsRain"));
                Assert.Contains("FallingGem(Clone)", game.Run("wait 180", "show canvasTransform"));
                // Two collects give 2 gems, one for each tapped gem.
                game.Run("click FallingGem.OnClick_Collect", "click FallingGem.OnClick_Collect");
                Assert.Contains("\"2\"", Gems(game));
                game.Run("wait 10");
                // Ten seconds later the untapped gems have left the canvas.
                Assert.DoesNotContain("FallingGem", game.Run("show canvasTransform"));
                // The countdown has started over: "02:5" matches any reading from 02:50 to 02:59
                // after these 10 s.
                Assert.Contains("X-COINS STORM IN 02:5", game.Run("show GemsRain"));
            }
        }

        [Fact]
        public void FlyingItemFliesFromTier2AndPaysFiveMinutesOfCoinsForAVideo()
        {
            // The constructor's argument is named online in ConfigJobsTests, so this session
            // starts offline.
            using (GameSession game = new GameSession(false))
            {
                // The flying item needs tier 2; the 41 s wait covers its first flight.
                Reach(game, 2, 1);
                game.Run("wait 41");
                Assert.Contains("FlyingItem", game.Run("show Canvas"));
                // perSecond is the sum of GetProduceCoinsValue over every minion, halved, and 0
                // when no minion exists. For example, minions producing 4 and 6 give 5, so five
                // minutes must pay between 1499.95 and 1510.
                double perSecond = GameSession.Find<Minion>() == null ? 0 : Object.FindObjectsOfType<Minion>().Sum(m => m.GetProduceCoinsValue()) / 2;
                double before = GameManager.Instance.TotalCoins;
                game.Run("click Reward.OnClick_Item");
                Assert.InRange(GameManager.Instance.TotalCoins - before, perSecond * 299.99, perSecond * 302);
                // The pattern ends in a newline, so it matches only a line that ends with
                // FlyingItem and not a longer name that starts with it.
                Assert.DoesNotContain("FlyingItem\n", game.Run("show Canvas"));
                // The next flight comes 40 s later; an untapped item leaves after its 20 s flight.
                Assert.Contains("FlyingItem\n", game.Run("wait 41", "show Canvas"));
                Assert.DoesNotContain("FlyingItem\n", game.Run("wait 21", "show Canvas"));
            }
        }

        [Fact]
        public void PinataBreaksAtTheSeventhTapForTenGemsAndDoubleSpeed()
        {
            using (GameSession game = new GameSession())
            {
                // The first tap and the 180 s wait make the piñata ready; six more taps then bring
                // it to the pinata 7 image.
                game.Run("click Pinata.OnTap_Pinata", "wait 180");
                for (int i = 0; i < 6; i++) game.Run("click Pinata.OnTap_Pinata");
                Assert.Contains("pinataImage: [pinata 7]", game.Run("show Pinata"));
                // The next tap breaks it, and card1 is not listed until TapToContinue.
                Assert.DoesNotContain("card1", game.Run("click Pinata.OnTap_Pinata", "show Pinata"));
                game.Run("click Pinata.OnClick_TapToContinue", "wait 2");
                // Gems are still 0 after the first continue; the 10 gems come only after the
                // second, once the card has been shown.
                Assert.Contains("\"0\"", Gems(game));
                Assert.Contains("card1: [xCoins10Spr]", game.Run("show Pinata"));
                game.Run("click Pinata.OnClick_TapToContinue", "wait 1");
                Assert.Contains("\"10\"", Gems(game));
                // Breaking the piñata also doubles the game speed.
                Assert.Equal(2f, Time.timeScale);
                Assert.Contains("Piñata x2: 18", game.Run("show Pinata"));
                game.Run("wait 20");
                // Within 20 s the speed returns to 1, and the end is counted once in StormsEnded.
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(1, PlayerPrefs.GetInt("StormsEnded"));
                Assert.Contains("Piñata time 0", game.Run("wait 2", "show Pinata"));
            }
        }

        [Fact]
        public void PinataHeadDropsInTheSimpleVersionAndAVideoDoublesTheReward()
        {
            using (GameSession game = new GameSession(false))
            {
                // Offline, one opened crate and a 180 s wait bring a PinataHead box into the grid
                // in place of the tap-only piñata.
                game.Run("wait 3", "click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 180");
                Assert.Contains("PinataHead(Clone)", game.Run("show Grid"));
                game.Run("click PinataHeadBox.OnClick_Unbox", "wait 1");
                Assert.DoesNotContain("PinataHead(Clone)", game.Run("show Grid"));
                for (int i = 0; i < 7; i++) game.Run("click Pinata.OnTap_Pinata");
                game.Run("wait 3");
                // reward is five minutes of CoinsSec, read before the video; the range below
                // allows up to 4 s of extra earnings.
                double coins = GameManager.Instance.TotalCoins, reward = GameManager.Instance.CoinsSec * 300;
                game.Run("click Pinata.OnClick_WatchVideoToDoublePinata", "wait 1");
                // The video doubles the gems to 20, twice the 10 of the test above.
                Assert.Contains("\"20\"", Gems(game));
                Assert.InRange(GameManager.Instance.TotalCoins - coins, reward, reward + GameManager.Instance.CoinsSec * 4);
                Assert.Equal(2f, Time.timeScale);
                Assert.Contains("Pi\u00f1ata x2: 3", game.Run("show Pinata"));
                // The speed is still 2 after 38 s and back to 1 after 3 more, so the boost ends
                // between 38 and 41 s after these waits.
                game.Run("wait 38");
                Assert.Equal(2f, Time.timeScale);
                game.Run("wait 3");
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void RateBoxDropsThirtySecondsAfterTier5AndRateOpensTheStore()
        {
            using (GameSession game = new GameSession())
            {
                // Tier 5 is reached with four better-boxes levels; the rate box is due 30 s later
                // and is checked at 31.
                Reach(game, 5, 4);
                game.Run("wait 31");
                GameObject box = GameObject.Find("RateMeBox(Clone)");
                // The box takes a grid cell like a weapon.
                Assert.False(box.transform.parent.GetComponent<Cell>().IsEmpty);
                // Clicking the box opens the panel, and its close button opens a second later.
                Assert.Contains("Panel: <Open>", game.Run("click RateMeBox(Clone)", "show RateMe"));
                Assert.Contains("CloseButton: <Open>", game.Run("wait 1", "show RateMe"));
                // Printed captures the console output of the rate click, where the store link is
                // printed as OpenURL.
                Assert.Contains("OpenURL: market://details?id=com.example.game", GameSession.Printed(() => game.Run("click RateMe.OnClick_Rate")));
                Assert.Equal(1, PlayerPrefs.GetInt("RatePressed"));
            }
        }

        [Fact]
        public void StickyFingerBoxTakesAFreeCellAndTheShareRewardPaysFiveMinutes()
        {
            using (GameSession game = new GameSession())
            {
                // AllowToSpawn is clicked after one tutorial crate has been opened, so a weapon
                // sits in cell 1 when the box arrives.
                game.Run("click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 3", "click StickyFinger.BoxSpawner.AllowToSpawn", "wait 1");
                Cell cell = GameObject.Find("StickyFingerBox(Clone)").transform.parent.GetComponent<Cell>();
                Assert.False(cell.IsEmpty);
                // Cell 1 holds that weapon, so the box must take another cell.
                Assert.NotEqual(1, cell.CellIndex);
                double reward = GameManager.Instance.CoinsSec * 300, coins = GameManager.Instance.TotalCoins;
                // With a CoinsSec of 0, the range check below would pass without any payout.
                Assert.True(reward > 0);
                game.Run("click Share.OpenSharePanelWithDelay", "wait 5");
                // Five seconds after the delayed share panel, the reward panel is not listed yet;
                // one more second makes the reward collectable.
                Assert.DoesNotContain("rewardPanel", game.Run("show Sharing"));
                game.Run("wait 1", "click ShareReward.OnClick_GetReward", "wait 1");
                // The range allows up to 9 s of extra earnings over the waits.
                Assert.InRange(GameManager.Instance.TotalCoins - coins, reward, reward + GameManager.Instance.CoinsSec * 9);
            }
        }

        [Fact]
        public void RoundBoostersComeInTurnSpeedCoinsMagnetEachForItsTime()
        {
            using (GameSession game = new GameSession(false))
            {
                Reach(game, 3, 2);
                RoundBooster.RoundBoosterHandler handler = RoundBooster.RoundBoosterHandler.Instance;
                // The offers come in turn, and SPEED X2 is first, 41 s after the tier is reached.
                Assert.Contains("\"SPEED X2\"", game.Run("wait 41", "show RoundBooster"));
                game.Run("click RoundBoosterManager.OnClick_WatchVideo", "wait 1");
                Assert.True(handler.FrenzyActivated);
                // The frenzy runs the game at 2.5 times speed.
                Assert.Equal(2.5f, Time.timeScale);
                game.Run("wait 44");
                // It ends within the 44 s wait, and the speed returns to 1.
                Assert.False(handler.FrenzyActivated);
                Assert.Equal(1f, Time.timeScale);
                // The COINS offer follows right after the frenzy.
                Assert.Contains("\"COINS\"", game.Run("show RoundBooster"));
                // An offer not taken in 10 s goes, and the next one is timed.
                game.Run("wait 11", "click RoundBoosterManager.OnClick_WatchVideo");
                // The offer left for 11 s is gone, so the late watch click turns nothing on.
                Assert.False(handler.CoinsBoosterActivated);
                // MAGNET is offered 40 s later.
                Assert.Contains("\"MAGNET\"", game.Run("wait 40", "show RoundBooster"));
                game.Run("click RoundBoosterManager.OnClick_WatchVideo", "wait 1");
                Tickets.MagnetMerge magnet = GameSession.Find<Tickets.MagnetMerge>();
                Assert.True(magnet.IsActivated());
                game.Run("wait 46");
                // The magnet ends within the 46 s wait.
                Assert.False(magnet.IsActivated());
            }
        }

        [Fact]
        public void CoinsRoundBoosterOutsideTheSimpleVersionRunsItsTime()
        {
            using (GameSession game = new GameSession())
            {
                // Test_ShowRoundCoins brings up the COINS offer directly instead of waiting for
                // its turn.
                game.Run("click TutorialManager.OnClick_Next", "wait 3", "click BoxesSpawner.Test_ShowRoundCoins", "click RoundBoosterManager.OnClick_WatchVideo", "wait 3");
                Assert.True(RoundBooster.RoundBoosterHandler.Instance.CoinsBoosterActivated);
                game.Run("wait 43");
                // The coins booster ends within the 43 s wait.
                Assert.False(RoundBooster.RoundBoosterHandler.Instance.CoinsBoosterActivated);
            }
        }

        [Fact]
        public void TicketsAreEarnedForTiersAndVideosAndSpentOnlyWhenEnough()
        {
            using (GameSession game = new GameSession())
            {
                Reach(game, 3, 2);
                // Reaching tier 3 leaves 4 tickets.
                Assert.Contains("ticketsText: \"4\"", game.Run("show Tickets"));
                game.Run("wait 2", "click GameEventObject.OnClick_Unbox", "click GameEvents.OnClick_GetForTickets", "wait 1");
                // The event bought with tickets delivers 18 weapons, the
                // weapons_delivery_weapons_count of the served config in ConfigJobsTests.
                Assert.Contains("+18 NEW WEAPONS", game.Run("show"));
                for (int i = 0; i < 3; i++) game.Run("click TicketForVideo.OnClick_Watch", "wait 1");
                // After the event purchase and three watched videos, the count stands at 5.
                Assert.Contains("ticketsText: \"5\"", game.Run("show Tickets"));
                double coins = GameManager.Instance.TotalCoins;
                game.Run("click FastForwardTime.OnClick_Activate");
                // One fast forward pays more than an hour of CoinsSec at once.
                Assert.True(GameManager.Instance.TotalCoins - coins > GameManager.Instance.CoinsSec * 3600);
                // After these five purchases no tickets remain, and neither the magnet nor the
                // faster drop is on.
                game.Run("click FastForwardTime.OnClick_Activate", "click MagnetMerge.OnClick_Activate", "click DropWeaponBox.OnClick_Activate", "click FasterWeaponDrop.OnClick_Activate", "click GameEvents.OnClick_GetForTickets");
                Assert.Contains("ticketsText: \"0\"", game.Run("show Tickets"));
                Assert.False(GameSession.Find<Tickets.MagnetMerge>().IsActivated() || GameSession.Find<Tickets.FasterWeaponDrop>().IsActivated());
                // One video earns enough for the faster drop, which leaves the saved TicketsCount
                // at 0.
                game.Run("click TicketForVideo.OnClick_Watch", "wait 1", "click FasterWeaponDrop.OnClick_Activate");
                Assert.True(GameSession.Find<Tickets.FasterWeaponDrop>().IsActivated());
                Assert.Equal(0, PlayerPrefs.GetInt("TicketsCount"));
            }
        }
    }
}
