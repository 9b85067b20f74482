/*
 * Checks the ad and purchase side of the game in host sessions: rewarded videos and the buttons
 * that follow their loading, interstitial timing, the welcome-back payout, timed boosts carried
 * over restarts, video-locked cells, and store purchases both refused and paid. Most tests start
 * as a returning player whose tutorial is over, and several wrap the session in a Log to read the
 * SDK and analytics lines the game prints. Save values are read and forged through PlayerPrefs,
 * and private fields through Host.Scene, to set up time away or short durations.
 * TestStore.AnswerPaid switches the store to paid answers and is reset in a finally block.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace GameTests
{
    public class MonetizationJobsTests
    {
        // A player back after the tutorial (the save says it is finished), a video loaded.
        private static GameSession Returning()
        {
            GameSession game = GameSession.Returning();
            game.Run("wait 3");
            return game;
        }

        /// <summary>
        /// Looked up on each use, so after a Restart it returns the manager of the current launch.
        /// </summary>
        private static GameManager Game { get { return GameSession.Find<GameManager>(); } }

        [Fact]
        public void AVideoPaysItsFeatureAndTheVideoButtonFollowsTheLoadedVideo()
        {
            // The log opens before the session, so it captures the output of the launch and of
            // every later call.
            using (Log log = new Log())
            using (GameSession game = Returning())
            {
                Assert.Contains("ButtonAnimator: [x2 button]", game.Run("show DoubleCoinsProduction"));
                game.Run("click DoubleCoinsProduction.OnClick_OpenHUD", "click DoubleCoinsProduction.OnClick_Watch", "wait 0.1");
                Assert.Contains("OnRewardedVideoReceivedRewardEvent", log.ToString());
                string shown = game.Run("show DoubleCoinsProduction");
                // A fresh two-hour boost reads 01:59 just after it starts, and the button turns
                // gray once its video has been used.
                Assert.Contains("TimerText: \"01:59\"", shown);
                Assert.Contains("ButtonAnimator: [x2 button gray]", shown);
                // Two and a half seconds later another video has loaded, and the button is back to
                // normal.
                Assert.Contains("ButtonAnimator: [x2 button]", game.Run("wait 2.5", "show DoubleCoinsProduction"));

                // The shop row's watch button pays out a weapon crate.
                int crates = UnityEngine.Object.FindObjectsOfType<Crate>().Length;
                // Counts crates before and after watching from the shop row, so any new crate
                // proves the payout.
                game.Run("click Shop.OnClick_Shop", "click MinionItem#2.OnClick_WatchVideo", "wait 0.1");
                Assert.Contains("Video_GetMinionFromShop", log.ToString());
                Assert.True(UnityEngine.Object.FindObjectsOfType<Crate>().Length > crates);
            }
        }

        [Fact]
        public void WithNoVideoLoadedTheBadgeShowsAndNothingIsPaid()
        {
            using (Log log = new Log())
            using (GameSession game = new GameSession())
            {
                // A new session tapped at once has no video loaded yet.
                game.Run("click VideoNotAvailableBadge.OnClick_AnyVideoButton", "click DoubleCoinsProduction.OnClick_Watch", "wait 0.1");
                Assert.Contains("VIDEO_NOT_AVAILABLE", log.ToString());
                string shown = game.Run("show Effects", "show DoubleCoinsProduction");
                // The not-available badge shows, the boost timer stays at 00:00 and the button is
                // gray.
                Assert.Contains("\n  badge\n", shown);
                Assert.Contains("BoostText: \"00:00\"", shown);
                Assert.Contains("[x2 button gray]", shown);

                // After 3 seconds a video has loaded: the same taps show no badge, and the boost
                // starts.
                game.Run("wait 3", "click VideoNotAvailableBadge.OnClick_AnyVideoButton", "click DoubleCoinsProduction.OnClick_Watch", "wait 0.1");
                shown = game.Run("show Effects", "show DoubleCoinsProduction");
                Assert.DoesNotContain("\n  badge\n", shown);
                Assert.DoesNotContain("BoostText: \"00:00\"", shown);
            }
        }

        [Fact]
        public void AnInterstitialFollowsAClosedPanelOnlyOnceItsTimeHasCome()
        {
            using (GameSession game = Returning())
            {
                InterstitialsManager interstitials = GameSession.Find<InterstitialsManager>();
                // The first one waits the config's first-time delay (120 s), not its frequency (300 s).
                using (Log log = new Log())
                {
                    // At about 110 seconds the first-time delay has not yet passed, so closing a
                    // panel shows nothing.
                    game.Run("wait 110", "click InterstitialsManager.OnClick_CloseUpgradesPanel", "wait 1");
                    Assert.DoesNotContain("ShowInterstitialAd", log.ToString());
                    // At 110 + 1 + 12 = 123 seconds the delay has passed, and closing shows an
                    // interstitial.
                    game.Run("wait 12", "click InterstitialsManager.OnClick_CloseUpgradesPanel", "wait 1");
                    Assert.Contains("ShowInterstitialAd", log.ToString());
                }
                // Interstitials are now at least 20 seconds apart.
                interstitials.duration = 20;
                // A video puts the next interstitial a whole duration away.
                game.Run("click DoubleCoinsProduction.OnClick_Watch", "wait 1");
                using (Log log = new Log())
                {
                    // Right after the video, closing a panel brings none.
                    game.Run("click InterstitialsManager.OnClick_CloseUpgradesPanel", "wait 1");
                    Assert.DoesNotContain("ShowInterstitialAd", log.ToString());
                }
                using (Log log = new Log())
                {
                    // Twenty seconds later, closing the level-up panel brings one.
                    game.Run("wait 20", "click InterstitialsManager.OnClick_CloseLevelUpPanel", "wait 1");
                    Assert.Contains("OnInterstitialShownEvent", log.ToString());
                }
                // Once an interstitial has shown, the bundle button uses the remove-ads sprite,
                // and the save records that one was shown.
                Assert.Contains("bundleButton: [removeAdsButtonSpr]", game.Run("show Ads"));
                Assert.Equal(1, PlayerPrefs.GetInt("InterstitialWasShown"));
                // With level-up interstitials turned off, closing the level-up panel after 26
                // seconds shows nothing, while the upgrades panel still does.
                interstitials.interstitials_level_up = false;
                using (Log log = new Log())
                {
                    game.Run("wait 5", "click InterstitialsManager.OnClick_CloseUpgradesPanel", "wait 20", "click InterstitialsManager.OnClick_CloseLevelUpPanel", "wait 1");
                    Assert.DoesNotContain("ShowInterstitialAd", log.ToString());
                    game.Run("click InterstitialsManager.OnClick_CloseUpgradesPanel", "wait 1");
                    Assert.Contains("ShowInterstitialAd", log.ToString());
                }
            }
        }

        [Fact]
        public void WelcomeBackPaysTheTimeAwayAndTriplesItForAVideo()
        {
            using (GameSession game = Returning())
            {
                // Opens two crates so that there is production to pay for.
                game.Run("wait 20", "click Crate.OnClick_Unbox", "click Crate.OnClick_Unbox", "wait 2");
                // Simulates time away: it pauses, moves the saved QuitTime back by the given hours
                // in DateTime.ToBinary form, resumes, and after 4 seconds returns the WelcomeBack
                // listing.
                Func<double, string> away = hours =>
                {
                    game.Run("pause");
                    PlayerPrefs.SetString("QuitTime", DateTime.Now.AddHours(-hours).ToBinary().ToString());
                    return game.Run("resume", "wait 4", "show WelcomeBack");
                };
                // Half the weapons' production for at most the gems upgrade's 2 hours, 10% of it at offline production level 0, doubled.
                Func<double> twoHours = () => UnityEngine.Object.FindObjectsOfType<Minion>().Sum(m => m.GetProduceCoinsValue()) / 2 * 7200 / 100 * 10 * 2;
                string shown = away(5);
                // The panel shows the full 5 hours, though the pay counts only 2.
                Assert.Contains("TimePeriodText: \"5h ", shown);
                double earned = twoHours();
                Assert.Contains("CoinsAmountText: \"" + earned.NiceCurrencyFormat(2) + "\"", shown);
                Assert.Contains("TripleCoinsAmountText: \"" + (3 * earned).NiceCurrencyFormat(2) + "\"", shown);
                double coins = Game.TotalCoins;
                // Closing the panel removes it.
                Assert.DoesNotContain("  Panel", game.Run("wait 1", "click CloseButton", "wait 2", "show WelcomeBack"));
                // The collect button went with its panel, and a second later the special offer showed its bundles.
                Assert.Throws<InvalidOperationException>(() => game.Run("click CloseButton"));
                // Coins rise by the amount paid, with a 200-coin margin for income during the
                // waits.
                Assert.InRange(Game.TotalCoins - coins, earned, earned + 200);
                Assert.Contains("selectOfferPanel", game.Run("show SpecialOffer"));

                // An ad boost left for 2 h 10 m counts no longer than the 2 hours paid: a quarter more.
                PlayerPrefs.SetString("TimeToDoubleEffectEnd", DateTime.Now.AddHours(-5).AddMinutes(130).ToBinary().ToString());
                // Printed captures the analytics line logged while the panel appears.
                string boosted = GameSession.Printed(() => shown = away(5));
                earned = twoHours();
                Assert.Contains("CoinsAmountText: \"" + (1.25 * earned).NiceCurrencyFormat(2) + "\"", shown);
                Assert.Contains("Analytics event: WelcomeBackAB_ShowX2Panel", boosted);
                game.Run("wait 1", "click CloseButton", "wait 2");

                // Less than 3 minutes away brings no new panel.
                Assert.Contains("TimePeriodText: \"5h ", away(0.04));

                away(5);
                // The amount is read from the private earnedCoins field rather than recomputed.
                earned = (double)Host.Scene.Get(GameSession.Find<WelcomeBack>(), "earnedCoins");
                coins = Game.TotalCoins;
                // The double button's video logs its analytics event and switches the panel to the
                // X3 offer.
                Assert.Contains("Analytics event: WelcomeBackAB_X2VideoWatched", GameSession.Printed(() => shown = game.Run("click WelcomeBack.OnClick_Double", "wait 1", "show WelcomeBack")));
                Assert.Contains("DoubleTripleText2: \"X3\"", shown);
                Assert.DoesNotContain("DoubledPanel", game.Run("click TripleCollectButton", "wait 2", "show WelcomeBack"));
                Assert.Throws<InvalidOperationException>(() => game.Run("click CloseButton"));
                // Collecting the triple removes the doubled panel and the close button and pays
                // three times earnedCoins, with a 200-coin margin.
                Assert.InRange(Game.TotalCoins - coins, 3 * earned, 3 * earned + 200);
            }
        }

        [Fact]
        public void TheCoinsBoxPanelOffersToTripleItsCoinsForAVideo()
        {
            using (GameSession game = Returning())
            {
                // Opening the coins-box panel shows its watch button.
                Assert.Contains("WatchButtonGO", game.Run("click CoinsBox.ShowRewardPanel", "show CoinsBox"));
            }
        }

        [Fact]
        public void DoubleCoinsLastsAcrossARestartAndExtendsForAVideo()
        {
            using (GameSession game = Returning())
            {
                game.Run("click DoubleCoinsProduction.OnClick_Watch", "wait 1");
                Assert.True(DoubleCoinsProduction.Instance.IsActivated());
                // A second video would pass the 2 hours: the boost stays at 2 hours.
                game.Run("wait 2", "click DoubleCoinsProduction.OnClick_Watch", "wait 1");
                // The timer still reads 01:59 after the second video.
                Assert.Contains("TimerText: \"01:59\"", game.Run("show DoubleCoinsProduction"));

                // Back with 20 seconds of boost left: the extend offer shows them; its video adds 10 minutes.
                PlayerPrefs.SetString("TimeToDoubleEffectEnd", DateTime.Now.AddSeconds(20).ToBinary().ToString());
                // The new launch reads the rewritten end time from the save.
                game.Restart();
                string shown = game.Run("wait 3", "show Tickets");
                // Twenty seconds, less the restart and the 3-second wait, leave a value in the
                // teens, hence the leading 1.
                Assert.Contains("secondsLeftText: \"1", shown);
                Assert.True(DoubleCoinsProduction.Instance.IsActivated());
                game.Run("click ExtendBonusForVideo.OnClick_Watch", "wait 1");
                // TimerText reads hours:minutes, as 01:59 did for two hours, so ten minutes plus
                // the seconds left reads 00:10.
                Assert.Contains("TimerText: \"00:10\"", game.Run("show DoubleCoinsProduction"));
                // The extend panel closes after its video.
                Assert.False(((GameObject)Host.Scene.Get(GameSession.Find<Tickets.ExtendBonusForVideo>(), "panel")).activeSelf);
            }
        }

        [Fact]
        public void LockedCellsOfTheSimpleSceneOpenForVideos()
        {
            // Offline, requests go to a closed local port, so the game starts without its config
            // server.
            using (GameSession game = new GameSession(false))
            {
                game.Run("wait 3", "click UnlockCellForVideo.OnClick_Watch 1", "wait 0.1");
                // The first video on the cell counts one of the two it needs.
                Assert.Contains("messageText: \"SUCCESS | 1/2\"", game.Run("show Effects"));
                game.Run("click VideoWatchedEffect#1.OnClick_CloseEffect", "wait 3", "click DoubleCoinsProduction.OnClick_Watch", "wait 0.1");
                string cells = game.Run("show Grid");
                // The text between the Cell 16 and Cell 18 headings no longer contains Locked,
                // another locked cell counts 2/5, and cell 17 is empty.
                Assert.DoesNotContain("Locked", cells.Substring(cells.IndexOf("Cell 16"), cells.IndexOf("Cell 18") - cells.IndexOf("Cell 16")));
                Assert.Contains("Videos: \"2/5\"", cells);
                Assert.True(Map.Instance.Cells[17].IsEmpty);

                // The save keeps that count of 2 under LockedCell_3_Videos.
                Assert.Equal(2, PlayerPrefs.GetInt("LockedCell_3_Videos"));
            }
        }

        [Fact]
        public void PurchasesAreAnsweredUnpaidAndGrantNothing()
        {
            using (Log log = new Log())
            using (GameSession game = Returning())
            {
                // Opens each bundle and tries its button, buys pack1 and pack4 by id, and asks the
                // store to restore purchases.
                game.Run("click SpecialOffer.OnClick_CloseWelcomeBackPanel", "wait 1.1", "click GamerButton", "click MasterButton",
                    "click IAPButton.PurchaseProduct", "click IAPButton#1.PurchaseProduct", "click Purchaser.BuyProductID pack1", "wait 1",
                    "click Purchaser.BuyProductID pack4", "click Purchaser.RestorePurchases");
                // The store answers unpaid by default, so each path logs its own failure instead
                // of a delivery.
                Assert.Contains(Application.identifier + ".pack2 not paid", log.ToString());
                Assert.Contains(Application.identifier + ".pack3 not paid", log.ToString());
                Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Application.identifier + ".pack1', PurchaseFailureReason: PaymentDeclined", log.ToString());
                // One request finds no product to buy.
                Assert.Contains("product is null!!!", log.ToString());
                Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log.ToString());
                Assert.Equal(0, Game.TotalGems);
                Assert.Equal(0, Game.TotalGold);
                Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
                // The banner is created but never shown.
                Assert.Contains("CreateBanner", log.ToString());
                Assert.DoesNotContain("ShowBanner", log.ToString());
                Assert.DoesNotContain("successHUD", game.Run("show Purchaser"));
            }
        }

        [Fact]
        public void APaidBundleDeliversWhatItShowsAndEndsTheAds()
        {
            using (GameSession game = Returning())
            {
                // From tier 6 the special offer's button opens the bundle choice, and a bundle's button its panel.
                GameSession.Find<MinionsManager>().LastUnlockedMinion = 6;
                game.Restart();
                string shown = game.Run("wait 2", "click ButtonOnScene", "click GamerButton", "show SpecialOffer");
                Assert.Contains("gamerXCoinsText: \"500\"", shown);
                Assert.Contains("XCoinsText: \"500 X-Coins\"", shown);
                using (Log log = new Log())
                {
                    int tickets = GameSession.Find<Tickets.Tickets>().GetTicketsCount();
                    // AnswerPaid is static and would make purchases pay in later tests, so the
                    // finally block resets it.
                    TestStore.AnswerPaid = true;
                    try
                    {
                        game.Run("click IAPButton.PurchaseProduct", "wait 1");
                        shown = game.Run("show SpecialOffer");
                        Assert.Contains("titleText: \"GAMER BUNDLE PURCHASED SUCCESSFULLY!\"", shown);
                        Assert.DoesNotContain("gamerPanel", shown);
                        Assert.Equal(500, Game.TotalGems);
                        Assert.Equal(tickets + 150, GameSession.Find<Tickets.Tickets>().GetTicketsCount());
                        // Gamer bundle: 500 gems, 150 tickets and 25000 gold.
                        Assert.Equal(25000, Game.TotalGold);
                        Assert.DoesNotContain("successPanel", game.Run("click SuccessCloseButton", "show SpecialOffer"));
                        game.Run("click MasterButton", "click IAPButton.PurchaseProduct", "wait 1");
                        Assert.Equal(3000, Game.TotalGems);
                        // The master bundle adds 2500 gems and 100000 gold, for totals of 3000 and
                        // 125000.
                        Assert.Equal(125000, Game.TotalGold);
                        game.Run("click Purchaser.BuyProductID pack1", "click Purchaser.BuyProductID pack1", "wait 1");
                    }
                    finally
                    {
                        TestStore.AnswerPaid = false;
                    }
                    // pack1 is bought twice but processed once.
                    Assert.Single(log.ToString().Split('\n'), l => l.Contains("pack1 processed"));
                    Assert.Contains("Congratulations! Starter Bundle purchased succesful.", game.Run("show Purchaser"));
                    Assert.Equal(1, PlayerPrefs.GetInt("StarterBundle"));
                    // RemoveAds is saved as 1, and the banner call with False is logged.
                    Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
                    Assert.Contains("ShowBanner YOUR_MOPUB_BANNER_AD_UNIT_ID False", log.ToString());
                }
                using (Log log = new Log())
                {
                    // Ads stay off on the next launch.
                    game.Restart();
                    // With a duration of 1, an interstitial would be due at once, yet neither it
                    // nor a banner appears on this launch.
                    GameSession.Find<InterstitialsManager>().duration = 1;
                    game.Run("wait 3", "click DoubleCoinsProduction.OnClick_Watch", "wait 3", "click InterstitialsManager.OnClick_CloseLevelUpPanel", "wait 1");
                    Assert.DoesNotContain("CreateBanner", log.ToString());
                    Assert.DoesNotContain("ShowInterstitialAd", log.ToString());
                }
            }
        }

        [Fact]
        public void FromTier5TheLimitedOfferRunsA24HourWindowAndTheStarterBundleShows()
        {
            using (GameSession game = GameSession.Returning())
            {
                string shop = game.Run("wait 4", "show Purchaser");
                // Without the raised tier, no limited-offer timer shows.
                Assert.DoesNotContain("TimerText: ", shop);
                // The store's prices reach the labels once it is initialized.
                Assert.Contains("pack1Text: \"$0.01\"", shop);
                // Opening the shop shows no starter-bundle amount yet.
                Assert.DoesNotContain("GET INSTANT", game.Run("click StarterBundleButton.OnShopOpen", "show Purchaser"));
                MinionsManager.Instance.LastUnlockedMinion = 4;
                game.Restart();
                // After the restart at LastUnlockedMinion 4, the 24-hour offer starts and reads
                // 23:59.
                Assert.Contains("TimerText: \"23:59\"", game.Run("wait 4", "show Purchaser"));
                Assert.Contains("coinsAmountText: \"GET INSTANT", game.Run("click StarterBundleButton.OnShopOpen", "show Purchaser"));
                string end = PlayerPrefs.GetString("LimitedOfferEndTime");
                game.Restart();
                Assert.Contains("LimitedOfferButtonGO", game.Run("wait 4", "show Purchaser"));
                // The end time saved at the offer's start is kept across the restart, not renewed.
                Assert.Equal(end, PlayerPrefs.GetString("LimitedOfferEndTime"));
                string offer = game.Run("click LimitedOfferButtonGO", "wait 1", "show Purchaser");
                // The offer button opens its HUD, which shows the store's price.
                Assert.Contains("LimitedOfferHUDAnimator: <Open>", offer);
                Assert.Contains("pack1Text: \"$0.01\"", offer);
            }
        }

        [Fact]
        public void TheBuyButtonsBounceInTurn()
        {
            using (GameSession game = Returning())
            {
                game.Run("click BundlesBuyBtnsAnimations.OnClick_PlayBuyButtonsAnimations", "wait 0.6");
                string shown = game.Run("show Purchaser");
                Assert.Contains("StarterBundleBuyBtnAnimator: <Start>", shown);
                // Just after the trigger only the starter button has started to bounce.
                Assert.DoesNotContain("GamerBundleBuyBtnAnimator: <Start>", shown);
                shown = game.Run("wait 1", "show Purchaser");
                Assert.Contains("GamerBundleBuyBtnAnimator: <Start>", shown);
                // A second later the gamer and master buttons have followed.
                Assert.Contains("MasterBundleBuyBtnAnimator: <Start>", shown);
            }
        }
    }
}
