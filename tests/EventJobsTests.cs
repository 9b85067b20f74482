/*
 * Exercises the board's timed event boxes (coins, level-up, speed, tickets, weapon and golden
 * weapon boxes, disco bomb and magnet) through host commands. Each test starts from Start, which
 * sets up a player with two weapons and tunes the spawners' timers so that only the wanted box
 * appears at a known moment. Box finds an event object on the board by its type and returns null
 * once it has gone, which the tests use to check drops, payouts and expiry. Rewards are read from
 * the printed effect panels, the coin and ticket totals, the weapon indices and the time scale.
 */
using System.Collections.Generic;
using System.Linq;
using GameEvents;
using GameEvents.DiscoBomb;
using GameEvents.WeaponBox;
using Host;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class EventJobsTests
    {
        // A player with a tank (so the box timers start) and the tutorial's two weapons; the timers read these fields.
        private static GameSession Start(float weapons = 1000f, float disco = 1000f, params EventType[] boxes)
        {
            GameSession game = new GameSession();
            // Adds a tank, steps past the tutorial page and waits a second before the spawners are
            // looked up and tuned.
            game.Run("click AddTank.OnClick_AddTank", "click TutorialManager.OnClick_Next", "wait 1");
            BoxesSpawner spawner = GameSession.Find<BoxesSpawner>();
            // Setting min and max to the same value gives a fixed interval: 3 seconds when box
            // types are asked for, otherwise 1000 seconds, which keeps pool boxes from dropping
            // within a test. Example: Start(boxes: EventType.CoinsBox) drops a box 3 seconds in.
            spawner.SpawnBoxMinSec = spawner.SpawnBoxMaxSec = boxes.Length > 0 ? 3f : 1000f;
            // Reads the spawner's three prefab fields by name, keeps only the GameEvent components
            // whose EventType was asked for and writes that list back as the pool, so only the
            // chosen box types can drop.
            if (boxes.Length > 0) Scene.Set(spawner, "boxPrefabs", new[] { "coinsBox", "magnetBox", "speedBoostBox" }.Select(f => (GameEvent)Scene.Get(spawner, f)).Where(b => boxes.Contains(b.EventType)).ToList());
            // The defaults of 1000 seconds keep the weapon box and the disco bomb away; tests pass
            // a small value to get one early.
            GameSession.Find<WeaponsBoxSpawner>().FirstDropTime = weapons;
            GameSession.Find<DiscoBombSpawner>().Frequency = disco;
            // Opens the two tutorial crates with waits between them, so each test begins with the
            // weapons already on the board.
            game.Run("click Crate.OnClick_Unbox", "wait 1", "click Crate.OnClick_Unbox", "wait 2");
            // The caller owns the session and must dispose it, which quits the game, asserts that
            // no exceptions were recorded and deletes the data folder.
            return game;
        }

        private static GameEventObject Box(EventType type)
        {
            // Returns the first event object whose GameEvent has the type, or null when none is in
            // the scene.
            return Object.FindObjectsOfType<GameEventObject>().FirstOrDefault(b => b.GetComponent<GameEvent>().EventType == type);
        }

        private static int Tickets()
        {
            return GameSession.Find<Tickets.Tickets>().GetTicketsCount();
        }

        private static string Produce()
        {
            // Finds the coin-production label that sits under the same parent as the first weapon
            // found; its text has the form "+N", which the disco test parses after the sign.
            return Object.FindObjectOfType<Minion>().transform.parent.GetComponentInChildren<CoinsProduce>().GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void ACrateInTheCellOfABoxOnItsWayOutLeavesNoCellToAskFor()
        {
            using (GameSession game = Start(boxes: EventType.CoinsBox))
            {
                // Thirteen crates join the two weapons before the box drops.
                for (int i = 0; i < 13; i++) game.Run("click CratesManager.SpawnCrate 0 False");
                // Tapping the box starts it leaving; the crate spawned right after takes its cell,
                // and half a second later the grid reports no free cell.
                game.Run("wait 5", "click GameEventObject.OnClick_Unbox", "click CratesManager.SpawnCrate 0 False", "wait 0.5");
                Assert.False(Map.Instance.IsFreeCellAvailable());
                // A further spawn request with no free cell must create nothing: the count stays
                // at 14, and every crate still has a parent cell.
                game.Run("click CratesManager.SpawnCrate 0 False");
                Assert.Equal(14, Object.FindObjectsOfType<Crate>().Count(c => c.transform.parent != null));
                Assert.Equal(14, Object.FindObjectsOfType<Crate>().Length);
            }
        }

        [Fact]
        public void CoinsBoxPaysTwoHoursOfIncomeForAVideo()
        {
            using (GameSession game = Start(boxes: EventType.CoinsBox))
            {
                game.Run("wait 5");
                // Five seconds is past the 3-second interval, so the coins box has dropped and its
                // cell shows the glowing sprite.
                Assert.Equal("GlowingCellSprite", Box(EventType.CoinsBox).transform.parent.GetComponent<UnityEngine.UI.Image>().sprite.name);
                // Two weapons of 3.5 a tick, the star's factor, for 120 ticks.
                double reward = 840 * Prestige.StarsPrestige.Instance.GetXFactor();
                // The effect text uses the same two-decimal currency format that the assertion
                // builds from the computed reward.
                Assert.Contains("\"YOU GOT " + Utilities.NiceCurrencyFormat(reward, 2) + " COINS BOOST! Nice!\"", game.Run("click GameEventObject.OnClick_Unbox", "show Effects"));
                double coins = GameManager.Instance.TotalCoins;
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 1");
                // The payout must be at least the reward; the 20-coin margin covers ordinary
                // income earned during the one-second wait.
                Assert.InRange(GameManager.Instance.TotalCoins - coins, reward, reward + 20);
                Assert.Null(Box(EventType.CoinsBox));
            }
        }

        [Fact]
        public void LevelUpBoxRaisesTheLevelForAVideo()
        {
            using (GameSession game = Start())
            {
                // The scene's second pool box is the level-up box.
                Assert.Contains("\"LEVEL 2\"", game.Run("click BoxesSpawner.Test_DropMagnetBox", "click GameEventObject.OnClick_Unbox", "show Levels"));
            }
        }

        [Fact]
        public void SpeedBoxWaitsForNormalTimeAndAnUntappedBoxExpires()
        {
            using (GameSession game = Start(boxes: EventType.SpeedBoostBox))
            {
                // Shortens an untapped box's lifetime to 4 seconds so its expiry falls within the
                // test.
                GameSession.Find<GameEvents.GameEvents>().DestroyBoxTimer = 4f;
                // While the game runs at double speed no box drops, although 20 seconds are well
                // past the 3-second interval.
                game.Run("click FastGame.OnClick_IncreaseGameSpeed", "wait 20");
                Assert.Null(Box(EventType.SpeedBoostBox));
                // Normal time comes back on a full grid: the box waits for a cell to free.
                while (Map.Instance.IsFreeCellAvailable()) game.Run("click CratesManager.SpawnCrate 0 False");
                // Twelve more seconds take the run past the fast-game period, yet with no free
                // cell the box still does not appear.
                game.Run("wait 12");
                Assert.Null(Box(EventType.SpeedBoostBox));
                // The drag frees a cell, and within a second the waiting box takes it.
                game.Run("drag 2 1", "wait 1");
                Cell cell = Box(EventType.SpeedBoostBox).GetComponentInParent<Cell>();
                Assert.False(cell.IsEmpty);
                // Five seconds pass the 4-second lifetime with the box untapped: it is gone, and
                // its cell is empty and back to the normal sprite.
                game.Run("wait 5");
                Assert.Null(Box(EventType.SpeedBoostBox));
                Assert.True(cell.IsEmpty);
                Assert.Equal("NormalCellSprite", cell.GetComponent<UnityEngine.UI.Image>().sprite.name);
            }
        }

        [Fact]
        public void SpeedBoostDoublesGameSpeedFor120Seconds()
        {
            using (GameSession game = Start())
            {
                game.Run("click BoxesSpawner.Test_DropX2TimeBox", "click GameEventObject.OnClick_Unbox");
                Assert.Contains("YOU GOT 120 SECONDS X2 BOOST!", game.Run("show Effects"));
                // The 120 seconds are checked from either side: still doubled at 119 and back to
                // normal at 121.
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 119");
                Assert.Equal(2f, Time.timeScale);
                game.Run("wait 2");
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void TicketsBoxGivesTwoTicketsAndComesBackOnlyWhenNoneAreLeft()
        {
            using (GameSession game = Start())
            {
                // This test hook drops the tickets box, whose reward is two tickets.
                Assert.Contains("\"YOU GOT 2 TICKETS!\"", game.Run("click BoxesSpawner.Test_DropDiscoBomb", "click GameEventObject.OnClick_Unbox", "show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 2");
                Assert.Equal(2, Tickets());
                // While the player still holds tickets, no new tickets box drops even after 91
                // more seconds.
                game.Run("wait 91");
                Assert.Null(Box(EventType.TicketsBox));
                // Each magnet activation spends a ticket, so two spend both; with none left the
                // box comes back within a second.
                game.Run("click MagnetMerge.OnClick_Activate", "click MagnetMerge.OnClick_Activate", "wait 1");
                Assert.NotNull(Box(EventType.TicketsBox));
            }
        }

        [Fact]
        public void FirstWeaponBoxOpensTheFreePanelAndTicketsBuyItOnlyFromTwo()
        {
            using (GameSession game = Start(weapons: 3f))
            {
                // The box grants 2 weapons, which the "+2 NEW WEAPONS" text below reflects.
                WeaponBoxManager.Instance.WeaponsToSpawn = 2;
                game.Run("wait 5", "click GameEventObject.OnClick_Unbox");
                Assert.Contains("title: \"WeaponBox\"", game.Run("show GameEvents"));
                Assert.Contains("freePart", game.Run("show GameEvents"));
                Assert.Equal(0, Tickets());
                // With 0 tickets the ticket purchase is refused and no effect panel opens.
                game.Run("click GameEvents.OnClick_GetForTickets");
                Assert.DoesNotContain("  panel", game.Run("show Effects"));
                // The merge and the new-weapon panel bring the 2 tickets checked next.
                game.Run("drag 2 1", "wait 2", "click MinionsManager.OnClick_NewMinionDiscovered");
                Assert.Equal(2, Tickets());
                // The box is now bought for both tickets: its panel closes and the drop effect
                // shows.
                game.Run("click GameEvents.OnClick_GetForTickets");
                Assert.Equal(0, Tickets());
                Assert.DoesNotContain("  panel\n", game.Run("show GameEvents"));
                Assert.Contains("+2 NEW WEAPONS DROPPING NOW", game.Run("show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 3");
                // Three weapons: the merged one plus the two from the box.
                Assert.Equal(3, Object.FindObjectsOfType<Minion>().Length);
                Assert.Equal(1, PlayerPrefs.GetInt("WeaponBoxUsedBefore"));
            }
        }

        [Fact]
        public void ClosingTheFreeWeaponBoxPanelHidesItAndStillGivesTheWeapons()
        {
            using (GameSession game = Start(weapons: 3f))
            {
                // A third weapon of the tutorial's tier doesn't keep the box away.
                game.Run("click CratesManager.SpawnCrate 0 False", "click Crate.OnClick_Unbox", "wait 5", "click GameEventObject.OnClick_Unbox", "click EventCloseButton");
                Assert.DoesNotContain("  panel\n", game.Run("show GameEvents"));
                // Closing the panel still grants the weapons; with the count left at its scene
                // value, the effect announces 18.
                Assert.Contains("+18 NEW WEAPONS", game.Run("show Effects"));
            }
        }

        [Fact]
        public void WeaponBoxesDropForFreeThenForAVideoAndEverySecondPaidOneIsGolden()
        {
            using (GameSession game = Start(weapons: 3f))
            {
                // One weapon per box, a new box every 3 seconds, and every second paid box golden.
                WeaponBoxManager.Instance.WeaponsToSpawn = 1;
                GameSession.Find<WeaponsBoxSpawner>().Frequency = 3f;
                GameSession.Find<GameEvents.WeaponBox.Golden.GoldenBoxManager>().Frequency = 2;
                // The merge comes first, then the first box is taken through its free button.
                game.Run("drag 2 1", "wait 2", "click MinionsManager.OnClick_NewMinionDiscovered", "click GameEventObject.OnClick_Unbox", "click EventFreeButton");
                Assert.DoesNotContain("  panel\n", game.Run("show GameEvents"));
                Assert.Contains("+1 NEW WEAPONS", game.Run("show Effects"));
                // The next box is paid for with a video and grants one weapon.
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 6", "click GameEventObject.OnClick_Unbox");
                Assert.Contains("+1 NEW WEAPONS", game.Run("show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 6");
                // Indices 0, 0 and 1: the merged weapon and the two weapons from the boxes.
                Assert.Equal(new[] { 0, 0, 1 }, Object.FindObjectsOfType<Minion>().Select(m => m.Index).OrderBy(i => i));
                GameEventObject golden = Box(EventType.WeaponBox);
                // This box is the second paid one, so with Frequency 2 it is golden.
                Assert.Equal("GoldenBoxSprite", golden.GetComponent<UnityEngine.UI.Image>().sprite.name);
                // The golden box needs two videos: the counter reads 0/2, then 1/2, and the box
                // stays until both are watched.
                Assert.Contains("\"0/2\"", game.Run("click GameEventObject.OnClick_Unbox", "show watchedVideosCounterText"));
                Assert.Contains("\"1/2\"", game.Run("click GoldenBoxManager.OnClick_WatchVideo", "show watchedVideosCounterText"));
                Assert.NotNull(Box(EventType.WeaponBox));
                // The second video completes the count, and the effect announces an epic weapon.
                Assert.Contains("+1 NEW EPIC WEAPONS", game.Run("wait 2", "click GoldenBoxManager.OnClick_WatchVideo", "show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 3");
                Assert.Null(Box(EventType.WeaponBox));
                // Index 3 is the weapon from the golden box.
                Assert.Contains(3, Object.FindObjectsOfType<Minion>().Select(m => m.Index));
                // Better boxes near the top tier: the golden box's weapon is the last one.
                Upgrades.UpgradesManager.Instance.Upgrades[1].CurrentLevel = 27;
                // With upgrade 1 at level 27, the golden panel's weapon image is weapon 30.
                Assert.Contains("weaponImage: [weapon 30]", game.Run("click GoldenBoxManager.OpenPanel", "show GameEvents"));
            }
        }

        [Fact]
        public void DiscoBombDoublesProfitWhileItLastsThenGoesBack()
        {
            using (GameSession game = Start(disco: 2f))
            {
                // The bomb drops 2 seconds in, and its effect is cut to 3 seconds.
                DiscoBombManager.Instance.Duration = 3f;
                game.Run("wait 6");
                // Production label before the bomb, kept for comparison.
                string normal = Produce();
                Assert.DoesNotContain("rays", game.Run("show DiscoRays"));
                game.Run("click GameEventObject.OnClick_Unbox");
                Assert.Contains("x2 PROFIT BOOST  | for 3 seconds!", game.Run("show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 1.5");
                Assert.Equal(2f, Time.timeScale);
                Assert.Contains("rays", game.Run("show DiscoRays"));
                // During the bomb the label shows twice the earlier number in the default double
                // formatting, so "+3.5" becomes "+7".
                Assert.Equal("+" + 2 * double.Parse(normal.Substring(1)), Produce());
                game.Run("wait 2");
                // At 3.5 seconds after closing, the 3-second effect is over and time is normal
                // again.
                Assert.Equal(1f, Time.timeScale);
                game.Run("wait 2.5");
                // By 6 seconds after closing, the label and the rays are back to normal as well.
                Assert.Equal(normal, Produce());
                Assert.DoesNotContain("rays", game.Run("show DiscoRays"));
            }
        }

        [Fact]
        public void MagnetBoxMergesEqualWeaponsWhileItLasts()
        {
            using (GameSession game = Start(boxes: EventType.MagnetBox))
            {
                game.Run("wait 5", "click GameEventObject.OnClick_Unbox");
                Assert.Contains("MAGNET IS WORKING FOR 3 MIN NOW! Hurray!", game.Run("show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 2");
                // The two equal weapons have merged on their own into a single weapon of index 1.
                Assert.Equal(new[] { 1 }, Object.FindObjectsOfType<Minion>().Select(m => m.Index));
                Assert.True(GameSession.Find<Tickets.MagnetMerge>().IsActivated());
            }
        }

        [Fact]
        public void MagnetForTicketsIsRefusedWithoutThemAndStopsAfterItsTime()
        {
            using (GameSession game = Start())
            {
                Tickets.MagnetMerge magnet = GameSession.Find<Tickets.MagnetMerge>();
                // The ticket-bought magnet lasts 3 seconds, so its end falls within the test.
                Scene.Set(magnet, "secondsForTickets", 3);
                game.Run("click MagnetMerge.OnClick_Activate");
                // With no tickets the activation is refused.
                Assert.False(magnet.IsActivated());
                // The merge earns two tickets.
                game.Run("drag 2 1", "wait 2", "click MinionsManager.OnClick_NewMinionDiscovered");
                game.Run("click MagnetMerge.OnClick_Activate");
                // Activation spends one of them.
                Assert.Equal(1, Tickets());
                Assert.True(magnet.IsActivated());
                game.Run("wait 4");
                // Four seconds are past the 3 seconds bought, so the magnet has stopped.
                Assert.False(magnet.IsActivated());
            }
        }
    }
}
