/*
 * Drives game sessions through scripted "click", "wait" and "show" commands, then checks game
 * state and the printed screen dumps. Most tests start from the FirstWeapon helper, which plays
 * the tutorial's opening. Each session is disposed by its using block before the next one is
 * created. The tablet test puts the phone screen back in a finally block, so sessions created
 * later get the phone layout.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class StartJobsTests
    {
        /// <summary>Gets the first weapon as a new player does: next, then open the guided crate.</summary>
        internal static void FirstWeapon(GameSession game)
        {
            game.Run("click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 1");
        }

        [Fact]
        public void EveryWeaponProducesItsCoinsEveryTwoSeconds()
        {
            using (GameSession game = new GameSession())
            {
                FirstWeapon(game);
                double before = GameManager.Instance.TotalCoins;
                string screen = game.Run("wait 4", "show UIManager");
                // Four seconds of waiting should give exactly two payouts of weapon 0, which is
                // one payout every two seconds; the values are compared to 3 decimal places.
                Assert.Equal(before + 2 * Engine.GameMath.GetCoinsAmountMinionProduce(0), GameManager.Instance.TotalCoins, 3);
                // The screen must show CoinsSec formatted to 2 decimals with a "/s" suffix.
                Assert.Contains("coinsSecText: \"" + Utilities.NiceCurrencyFormat(GameManager.Instance.CoinsSec, 2) + "/s\"", screen);
                // The per-second rate is half of one payout because each cycle lasts two seconds;
                // a payout of 10 gives a rate of 5.
                Assert.Equal(Engine.GameMath.GetCoinsAmountMinionProduce(0) / 2, GameManager.Instance.CoinsSec, 3);
                Assert.Contains("totalCoinsText: \"" + Utilities.NiceCurrencyFormat(GameManager.Instance.TotalCoins, 2) + "\"", screen);
            }
        }

        [Fact]
        public void TheRunIsKeptAcrossARestartAndGoesOnRising()
        {
            using (GameSession game = GameSession.Returning())
            {
                // The run is saved once the tutorial is finished; the crate dropper brings a weapon.
                game.Run("wait 7", "click Crate.OnClick_Unbox", "wait 2");
                double coins = GameManager.Instance.TotalCoins, points = Levels.LevelsManager.Instance.GetCurrentPoints();
                // Coins and points were read before the restart so the reloaded values can be
                // compared with them.
                game.Restart();
                Assert.Equal(points, Levels.LevelsManager.Instance.GetCurrentPoints());
                Assert.Contains("totalCoinsText: \"" + Utilities.NiceCurrencyFormat(coins, 2) + "\"", game.Run("show UIManager"));
                Assert.Contains("Minion(Clone): [weapon 1]", game.Run("wait 1", "show Grid"));
                game.Run("wait 4");
                // A strictly larger total shows that production resumed after the reload.
                Assert.True(GameManager.Instance.TotalCoins > coins);
            }
            using (GameSession game = new GameSession())
            {
                // Quit during the tutorial: it starts again on an empty grid, its crates land.
                FirstWeapon(game);
                game.Restart();
                FirstWeapon(game);
                // Reaching LetsDoItAgain again shows that the tutorial restarted from its first
                // step.
                Assert.Equal(TutorialStep.LetsDoItAgain, TutorialManager.Instance.currentStep);
            }
        }

        [Fact]
        public void TheTabletLayoutHidesCell15()
        {
            using (GameSession game = new GameSession())
            {
                Assert.Equal(DeviceType.Phone, MapSettings.Instance.DeviceType);
                Assert.Contains("Cell 15", game.Run("show Grid"));
            }
            try
            {
                // This screen setting must make the session pick the tablet layout, as the next
                // assertion checks.
                Program.SetScreen("1536x2048@264");
                using (GameSession game = new GameSession())
                {
                    Assert.Equal(DeviceType.Tablet, MapSettings.Instance.DeviceType);
                    Assert.DoesNotContain("Cell 15", game.Run("show Grid"));
                    // Cell 15 is left out of the grid dump but still holds something.
                    Assert.False(Map.Instance.Cells[15].IsEmpty);
                }
            }
            finally
            {
                // The finally block restores the phone screen even when an assertion fails.
                Program.SetScreen("1080x1920@420");
            }
        }

        [Fact]
        public void SoundsAndAnalyticsEventsArePrinted()
        {
            using (GameSession game = new GameSession())
            {
                // Printed returns the output captured while the helper runs.
                string printed = GameSession.Printed(() => FirstWeapon(game));
                Assert.Contains("Sound: BoxOpen", printed);
                Assert.Contains("Analytics event: Tutorial_2_LetsDoItAgain", printed);
            }
        }
    }
}
