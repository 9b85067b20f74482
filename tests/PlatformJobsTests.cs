/*
 * Scripted game sessions are checked for consent, rating, what's-new, reskin, rewarded-video,
 * debug-panel, bot and effect behaviour. Each test opens its own GameSession in a using block and
 * feeds it command strings: "click Type.Method", "wait seconds", "show Object", "drag from to",
 * "pause" and "resume". Assertions read the text dump that "show" returns, the output captured by
 * GameSession.Printed, and Unity state such as Time.timeScale and PlayerPrefs. Restart relaunches
 * while PlayerPrefs values remain, so a value written before a restart seeds the next launch.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class PlatformJobsTests
    {
        /// <summary>
        /// Switches both the formatting culture and the UI culture to the named one, then restores
        /// both in finally. The restore runs even when an assertion inside run throws, so a failing
        /// test leaves the next test in its own culture.
        /// </summary>
        private static void InCulture(string name, Action run)
        {
            CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
            // The chained assignment gives both properties the same new CultureInfo instance.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
            try { run(); }
            finally { CultureInfo.CurrentCulture = culture; CultureInfo.CurrentUICulture = ui; }
        }

        [Fact]
        public void ConsentPanelInTheSystemLanguageOkSavesAndGrantsConsent()
        {
            InCulture("de-DE", () =>
            {
                using (GameSession game = new GameSession())
                {
                    Assert.Contains("title: \"Wichtige Aktualisierungen der Richtlinien\"", game.Run("show GDPRManager"));
                    // While the consent panel is open, time is frozen.
                    Assert.Equal(0f, Time.timeScale);
                    // A tap made while the panel is up produces no tap effect; the same click
                    // without the panel does produce one, as TapShowsAnEffectForAMoment shows.
                    Assert.DoesNotContain("TapObject", game.Run("click AddCoinsGems.OnClick_AddGems", "show ScreenTap"));
                    // The link click and the OK click run inside one capture, so their printed
                    // lines are checked together.
                    string printed = GameSession.Printed(() => game.Run("click GDPRManager.OnClick_LinkToRules", "click GDPRManager.OnClick_OK"));
                    Assert.Contains("OpenURL: http://studio.example/en/privacy_policy", printed);
                    Assert.Contains("MoPub: PartnerApi.GrantConsent", printed);
                    Assert.DoesNotContain("panel", game.Run("show GDPRManager"));
                    Assert.Equal(1f, Time.timeScale);
                    // After a relaunch the agreement reads back from PlayerPrefs as 1, and the
                    // panel stays hidden.
                    game.Restart();
                    Assert.Equal(1, PlayerPrefs.GetInt("UserAgreedWithGDPR"));
                    Assert.DoesNotContain("panel", game.Run("show GDPRManager"));
                }
            });
        }

        [Fact]
        public void ConsentIsAskedOnlyInTheZonesInTheirLanguageOrEnglish()
        {
            // Each pair holds a culture name and the expected start of the title, with null
            // meaning no panel at all. en-US gets no panel, fr-CH gets a French title, and sv-SE
            // gets the English title.
            foreach (string[] c in new[] { new[] { "en-US", null }, new[] { "fr-CH", "Importante mise" }, new[] { "sv-SE", "Important Policy" } })
            {
                InCulture(c[0], () =>
                {
                    using (GameSession game = new GameSession())
                    {
                        string screen = game.Run("show GDPRManager");
                        if (c[1] == null) Assert.DoesNotContain("panel", screen);
                        else Assert.Contains("title: \"" + c[1], screen);
                    }
                });
            }
        }

        [Fact]
        public void NeverStopsTheRateBox()
        {
            using (GameSession game = new GameSession())
            {
                // Choosing never opens no URL.
                Assert.DoesNotContain("OpenURL", GameSession.Printed(() => game.Run("click RateMe.OnClick_Never")));
                game.Restart();
                // Even with the spawner allowed to spawn and 31 seconds of waiting, no rate box
                // reaches the grid after the relaunch, so the never choice outlives a restart.
                game.Run("click RateMeBoxSpawner.AllowToSpawnWithDelay", "wait 31");
                Assert.DoesNotContain("RateMeBox", game.Run("show Grid"));
            }
        }

        [Fact]
        public void WhatsNewShowsItsButtonToReturningPlayersAfterAnUpdate()
        {
            using (GameSession game = new GameSession())
            {
                // On a first launch the settings button is absent, and the running version "1.0"
                // is stored as the last seen version.
                Assert.DoesNotContain("buttonInSettings", game.Run("wait 2.1", "click AddTank.OnClick_AddTank", "show WhatsNew"));
                Assert.Equal("1.0", PlayerPrefs.GetString("WhatsNewLastVersion"));
                game.Restart();
                Assert.DoesNotContain("buttonInSettings", game.Run("wait 2.1", "show WhatsNew"));
                // Storing an older version than the running one makes the next launch behave as
                // the first one after an update.
                PlayerPrefs.SetString("WhatsNewLastVersion", "0.9");
                game.Restart();
                // The settings button now exists, and clicking it brings up the panel.
                Assert.Contains("WhatsNewPanel", game.Run("wait 2.1", "click buttonInSettings", "show WhatsNew"));
                game.Restart();
                // The button is still offered on the launch after that.
                Assert.Contains("buttonInSettings", game.Run("wait 2.1", "show WhatsNew"));
            }
        }

        [Fact]
        public void TapShowsAnEffectForAMoment()
        {
            using (GameSession game = new GameSession())
            {
                Assert.DoesNotContain("TapObject", game.Run("show ScreenTap"));
                // One click makes the tap effect appear, and 0.2 seconds later it is gone.
                Assert.Contains("TapObject", game.Run("click AddCoinsGems.OnClick_AddGems", "show ScreenTap"));
                Assert.DoesNotContain("TapObject", game.Run("wait 0.2", "show ScreenTap"));
            }
        }

        [Fact]
        public void ReskinAppliesItsSpritesTextsAndCameraColour()
        {
            using (GameSession game = new GameSession())
            {
                // Three minion sprites and names are set by hand; the loops below then fill the
                // other fields.
                Rescin rescin = new Rescin { MinionSprites = new[] { new Sprite("fruit 1"), new Sprite("fruit 2"), new Sprite("fruit 3") },
                    MinionNames = new[] { "1. Apple", "2. Pear", "3. Plum" }.ToList(), TitleImageEnable = true, cameraColor = new Color(0.2f, 0.4f, 0.6f) };
                // Every public string field gets its own field name as its value, and every Sprite
                // field gets a sprite named after the field. The screen dump then shows which
                // field landed where, so WelcomeText reads "WelcomeText" and BackgroundImg shows
                // [BackgroundSpr].
                foreach (var f in typeof(Rescin).GetFields().Where(f => f.FieldType == typeof(string))) f.SetValue(rescin, f.Name);
                foreach (var f in typeof(Rescin).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(rescin, new Sprite(f.Name));
                // ApplyRescin prints its productName field, which holds the field's own name here.
                Assert.Contains("APPLY productName", GameSession.Printed(() => GameSession.Find<RescinsManager>().ApplyRescin(rescin)));
                string screen = game.Run("show RescinsManager");
                Assert.Contains("BackgroundImg: [BackgroundSpr]", screen);
                Assert.Contains("WelcomeText: \"WelcomeText\"", screen);
                Assert.Contains("Minion5: [fruit 3]", screen);
                Assert.Contains("Title", screen);
                Assert.Contains("Cell 3: [CellSpr]", game.Run("show Grid"));
                // The camera takes the reskin's colour exactly.
                Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Camera.main.backgroundColor);
            }
        }

        [Fact]
        public void RewardedVideosSendTenjinMilestonesInTheFirstDayOnly()
        {
            using (GameSession game = new GameSession())
            {
                // One rewarded video is five seconds of waiting followed by the watch click. Three
                // of them run back to back, then a pause and a resume.
                string[] video = { "wait 5", "click DoubleCoinsProduction.OnClick_Watch" };
                string printed = GameSession.Printed(() => game.Run(video.Concat(video).Concat(video).Concat(new[] { "pause", "resume" }).ToArray()));
                // Substring(18) drops the 18-character event prefix and keeps only the event name.
                // Of the three videos, only the first and the third send a milestone.
                Assert.Equal(new[] { "1st_rewarded", "3rd_rewarded" }, printed.Split('\n').Where(l => l.StartsWith("Tenjin: SendEvent")).Select(l => l.Substring(18)));
                // Each video still sends its own shown event, three in all.
                Assert.Equal(3, printed.Split('\n').Count(l => l == "Facebook event: rewarded_shown"));
                Assert.Contains("Analytics event: Video_Total", printed);
                // The last printed line is the connect call, which comes after the pause and
                // resume.
                Assert.EndsWith("Tenjin: Connect YOUR_TENJIN_API_KEY", printed.Trim());
                Assert.Equal(3, PlayerPrefs.GetInt("VideosWatchedCounter"));
                PlayerPrefs.SetInt("VideosWatchedCounter", 0);
                // The first launch time is stored as DateTime.ToBinary text. Moving it 25 hours
                // back puts the player past the first day. The counter is reset to 0, so the next
                // video counts as the first again, yet no milestone is sent.
                PlayerPrefs.SetString("FirstLaunchTime", DateTime.Now.AddHours(-25).ToBinary().ToString());
                game.Restart();
                Assert.DoesNotContain("Tenjin: SendEvent", GameSession.Printed(() => game.Run(video)));
                Assert.Equal(1, PlayerPrefs.GetInt("VideosWatchedCounter"));
            }
        }

        [Fact]
        public void DebugCurrencyPanelsShowWhatTheyAdd()
        {
            using (GameSession game = new GameSession())
            {
                game.Run("click AddCoinsGems.OnClick_AddMillion", "click AddCoinsGems.OnClick_AddGems", "click AddTank.OnClick_AddTank", "click DisplayFPS.OnClick_DisplayFPS", "wait 1");
                // The coin check is a lower bound because production keeps adding coins during the
                // one-second wait. Gems are exact.
                Assert.True(GameSession.Find<GameManager>().TotalCoins >= 1e6);
                Assert.Equal(100, GameSession.Find<GameManager>().TotalGems);
                string screen = game.Run("show Debug");
                Assert.Contains("debugText: \"TANK ADDED! |  TOTAL: 1\"", screen);
                Assert.Contains("debugText: \"40 FPS\"", screen);
            }
        }

        [Fact]
        public void DebugAdPanelsShowTheNetworksState()
        {
            using (GameSession game = new GameSession())
            {
                // The opening five-second wait and the later three-second wait give the request
                // and the preload time to finish before the availability checks run.
                string printed = GameSession.Printed(() => game.Run("wait 5", "click AdmobVideoAvailability.OnClick_Request", "click ApplovinInitialization.PreLoadInterst", "wait 3",
                    "click AdmobVideoAvailability.OnClick_Check", "click MoPubTestManager.CheckRewardedVideoStatus", "click IronSourceAvailability.OnClick_Check",
                    "click DisplayIronSourceID.OnClick_Display", "click ApplovinInitialization.ShowInterst"));
                Assert.Contains("AppLovin: ShowInterstitial", printed);
                string screen = game.Run("show Debug");
                foreach (string text in new[] { "debugText: \"True\"", "debugText: \"video available: True\"", "debugTxt: \"mopub id: YOUR_MOPUB_BANNER_AD_UNIT_ID\"" })
                    Assert.Contains(text, screen);
            }
        }

        [Fact]
        public void DebugBackendAndCrashPanelsListAndReport()
        {
            using (GameSession game = new GameSession())
            {
                // The backend list, the links panel and the two crash-report calls all run inside
                // one capture.
                string printed = GameSession.Printed(() => game.Run("click ShowListGamesFromBackend.OnClick_ShowList", "click BackendTests.OnClick_AllLinksToGames", "click CrashlyticsTests.Log", "click CrashlyticsTests.SetKeyValue"));
                Assert.Contains("Crashlytics: Log log entry", printed);
                Assert.Contains("Crashlytics: SetKeyValue latestMinion = 0", printed);
                string screen = game.Run("show Debug");
                // The backend list joins the game ids with no separator.
                Assert.Contains("debugText: \"com.example.game1com.example.game2com.example.game3\"", screen);
                // The links panel ends with the last link and a total count of 3.
                Assert.Contains("market://details?id=com.example.game3 |  total count: 3\"", screen);
            }
        }

        [Fact]
        public void BotPlaysFastAndBuysTheWeaponUpgradeUntilStopped()
        {
            using (GameSession game = new GameSession())
            {
                // With a million coins the bot runs at four times speed. Within half a second it
                // spends every ticket and buys a level of slot 1.
                game.Run("click AddCoinsGems.OnClick_AddMillion", "click Bot.OnClick_StartBot", "wait 0.5");
                Assert.Equal(4f, Time.timeScale);
                Assert.Equal(0, GameSession.Find<Tickets.Tickets>().GetTicketsCount());
                Assert.True(GameSession.Find<Upgrades.UpgradesManager>().Upgrades[1].CurrentLevel > 0);
                game.Run("click Bot.OnClick_EndBot");
                // Stopping the bot puts the time scale back to 1.
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void EffectsPlayAndClearThemselves()
        {
            using (GameSession game = new GameSession())
            {
                // The particle effect shows a yellow dot shortly after the click, and 3 seconds
                // later no sprite remains.
                Assert.Contains("yellow: [yellowDot]", game.Run("click TestClass.playButtonClicked", "wait 0.1", "show ParticleEff"));
                Assert.Contains("Sparks", game.Run("show CFX"));
                Assert.DoesNotContain("[", game.Run("wait 3", "show ParticleEff"));
                // The tutorial is advanced and two crates are unboxed, then cell 1 is dragged onto
                // cell 2. The merge leaves a Fusion clone on the grid that is gone 1.1 seconds
                // later.
                game.Run("click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 3", "click Crate.OnClick_Unbox", "wait 3", "drag 1 2");
                Assert.Contains("Fusion(Clone)", game.Run("show Grid"));
                Assert.DoesNotContain("Fusion", game.Run("wait 1.1", "show Grid"));
                // By now the effect children have moved: the spinner has turned past 90 degrees,
                // the mover and drifter have moved forward on z, the orbit has rotated, and the
                // explosion has cleared.
                Transform cfx = GameObject.Find("CFX").transform;
                Assert.True(cfx.Find("Spinner").localEulerAngles.z > 90f);
                Assert.True(cfx.Find("Mover").localPosition.z > 0f && cfx.Find("Drifter").localPosition.z > 0f);
                Assert.NotEqual(Vector3.zero, cfx.Find("Orbit").localEulerAngles);
                Assert.DoesNotContain("Explosion", game.Run("show CFX"));
            }
        }

        [Fact]
        public void BoosterTimersLineUpInTheOrderTheyStarted()
        {
            // The session runs offline. The exact string match proves the row holds only the two
            // timers, in the order they were started.
            using (GameSession game = new GameSession(online: false))
            {
                string row = game.Run("wait 1", "click RoundBoosterHandler.StartCoins", "click RoundBoosterHandler.StartSpeedUp", "show EventsRow");
                Assert.Equal("EventsRow\n  coinsTimerIndicator\n  speedUpTimerIndicator\n", row);
            }
        }
    }
}
