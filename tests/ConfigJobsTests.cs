/*
 * Checks how the game downloads, applies, saves and falls back on its remote config, how it puts
 * players into A/B cohorts, switches to the simple-version scene and schedules reminders. A local
 * ConfigServer serves whatever JSON sits in a per-run temp file. Relaunch writes a reply there,
 * points http_proxy at the server (or at port 9 on localhost to go offline) and restarts the game,
 * so each phase of a test is a fresh launch against a new reply. Doc builds variants of the sample
 * document by string replacement. Saved, Frequency and PlayerPrefs then show which copy the game
 * used.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class ConfigJobsTests
    {
        // A config server of these tests, serving whatever document is written to DocPath.
        private static readonly string DocPath = Path.Combine(Path.GetTempPath(), "config-jobs-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Lazy builds and starts the server once, on the first use of server.Value. It is given
        /// port 0, and Relaunch reads the port in use back from Port.
        /// </summary>
        private static readonly Lazy<ConfigServer> server = new Lazy<ConfigServer>(() =>
        {
            ConfigServer started = new ConfigServer(0, DocPath);
            started.Start();
            return started;
        });
        /// <summary>
        /// The sample reply, read once; the tests compare the saved copy against it.
        /// </summary>
        private static readonly string Sample = File.ReadAllText(ConfigServer.DocumentPath);

        private static string Doc(params string[] replacements)
        {
            string doc = Sample;
            // Arguments are old/new pairs applied in order, and each pair replaces every
            // occurrence; an odd count throws on the missing partner. For example, Doc("cohort_a",
            // "cohort_c") renames each occurrence of that id.
            for (int i = 0; i < replacements.Length; i += 2) doc = doc.Replace(replacements[i], replacements[i + 1]);
            return doc;
        }

        /// <summary>Serves the document from now on (or goes offline for null) and relaunches.</summary>
        private static void Relaunch(GameSession game, string doc)
        {
            // With null the file keeps its last document, but the proxy below goes to port 9,
            // where this server is not listening.
            if (doc != null) File.WriteAllText(DocPath, doc);
            // The variable is set before the restart, so the relaunched game picks up the new
            // proxy.
            Environment.SetEnvironmentVariable("http_proxy", doc != null ? "http://127.0.0.1:" + server.Value.Port : "http://127.0.0.1:9");
            game.Restart();
            // Two seconds for the download and for the config to be applied.
            game.Run("wait 2");
        }

        private static string Saved(GameSession game)
        {
            return File.ReadAllText(Path.Combine(game.DataPath, "save.txt"));
        }

        private static float Frequency()
        {
            // The interstitial interval, which follows interstitials_frequency and the cohort
            // values.
            return GameSession.Find<InterstitialsManager>().duration;
        }

        [Fact]
        public void ConfigIsDownloadedAppliedToTheFeaturesAndSaved()
        {
            using (GameSession game = new GameSession())
            {
                string config = game.Run("wait 2", "show Config");
                Assert.Contains("config loaded from server", config);
                Assert.Contains("config saved to file", config);
                Assert.Contains("interstitials_frequency: 300", config);
                Assert.Contains("weapons_delivery_weapons_count: 18", config);
                Assert.Contains("x2timeboost_bonus: True", config);
                // x2timeboost_bonus True adds SpeedBoostBox to the event spawner.
                Assert.True(GameSession.Find<GameEvents.BoxesSpawner>().Contains(GameEvents.EventType.SpeedBoostBox));
                // The saved file matches the served reply exactly.
                Assert.Equal(Sample, Saved(game));
                // simple_version_enabled false overrides the default true: the game stays in Main.
                Assert.Equal("Main", SceneManager.GetActiveScene().name);
                Assert.Equal(0, PlayerPrefs.GetInt("SimpleVersion"));
            }
        }

        [Fact]
        public void OfflineTheSavedCopyIsUsedAndAMalformedReplyLeavesItAsItWas()
        {
            using (GameSession game = new GameSession())
            {
                // An interval of 90 and ab_test_new_users 0 mark this reply, so later phases can
                // tell whether its saved copy is still in use.
                string doc = Doc("\"interstitials_frequency\": 300", "\"interstitials_frequency\": 90", "\"ab_test_new_users\": 100", "\"ab_test_new_users\": 0");
                Relaunch(game, doc);
                Assert.Equal(90, Frequency());
                // No one joins a test with ab_test_new_users 0.
                Assert.Equal("NONE_REFERENCE_GROUP", PlayerPrefs.GetString("ABTEST"));

                // Offline, the game loads the saved copy, which still gives 90.
                Relaunch(game, null);
                Assert.Contains("config loaded from file", game.Run("show Config"));
                Assert.Equal(90, Frequency());

                // A truncated reply is not saved. The game falls back on the file, which still
                // holds doc.
                Relaunch(game, "{ \"DefaultValues\": { \"interstitials_frequency\": 45 ");
                string config = game.Run("show Config");
                Assert.DoesNotContain("config saved to file", config);
                Assert.Contains("config loaded from file", config);
                Assert.Equal(90, Frequency());
                Assert.Equal(doc, Saved(game));

                Relaunch(game, null);
                Assert.Equal(90, Frequency());
                // No phase has logged an exception.
                Assert.Empty(Player.exceptions);
            }
        }

        [Fact]
        public void APlayerJoinsACohortAndKeepsItAcrossRestarts()
        {
            using (GameSession game = new GameSession())
            {
                game.Run("wait 2");
                string cohort = PlayerPrefs.GetString("ABTEST");
                // A new player joins one of the two cohorts. cohort_b is stored as 1 and sets the
                // interval to 240; cohort_a is stored as 0 and keeps 300.
                Assert.Contains(cohort, new[] { "cohort_a", "cohort_b" });
                Assert.Equal(cohort == "cohort_b" ? 1 : 0, PlayerPrefs.GetInt("ABTestCurrentCohort"));
                Assert.Contains("versionText: \"" + cohort + "\"", game.Run("show Config"));
                Assert.Equal(cohort == "cohort_b" ? 240 : 300, Frequency());

                // After the restart the player does not try to join again and keeps the same
                // cohort and interval.
                game.Restart();
                string config = game.Run("wait 2", "show Config");
                Assert.DoesNotContain("try join to test group", config);
                Assert.Contains("current abTest TURN ON", config);
                Assert.Contains("versionText: \"" + cohort + "\"", config);
                Assert.Equal(cohort, PlayerPrefs.GetString("ABTEST"));
                Assert.Equal(cohort == "cohort_b" ? 240 : 300, Frequency());
            }
        }

        [Fact]
        public void ANewPlayerJoinsASingleCohortOnceOnlineThoughKeysAreLeftOutOfTheDefaults()
        {
            // With no download and no saved copy, the defaults hold no test for the player to
            // join.
            using (GameSession game = new GameSession(online: false))
            {
                game.Run("wait 2");
                Assert.Empty(Player.exceptions);
                Assert.False(PlayerPrefs.HasKey("ABTEST"));

                // Removes the interstitials_frequency default, the level_up line and the cohort_a
                // entry, and turns the remaining weight into the string "99,5". The reply is still
                // saved, the weight is read as 99.5, and cohort_b, the only cohort left, is
                // joined.
                Relaunch(game, Doc("\"interstitials_frequency\": 300,", "", "\n    \"level_up\": true,", "",
                    "{ \"id\": \"cohort_a\", \"CohortWeight\": 50, \"values\": {} },", "", "\"CohortWeight\": 50", "\"CohortWeight\": \"99,5\""));
                string config = game.Run("show Config");
                Assert.Contains("config saved to file", config);
                Assert.Contains("id cohort_b CohortWeight 99.5", config);
                Assert.Equal("cohort_b", PlayerPrefs.GetString("ABTEST"));
                Assert.Equal(240, Frequency());
            }
        }

        [Fact]
        public void CohortsFollowTheirWeightsAndATurnedOffTestMovesThePlayerToTheReferenceGroup()
        {
            using (GameSession game = new GameSession())
            {
                // cohort_a's weight becomes 0 and cohort_b's becomes 100; the two cohorts are told
                // apart by their values blocks. The draw therefore lands on cohort_b.
                Relaunch(game, Doc("\"CohortWeight\": 50, \"values\": {}", "\"CohortWeight\": 0, \"values\": {}", "\"CohortWeight\": 50, \"values\": { \"inter", "\"CohortWeight\": 100, \"values\": { \"inter"));
                Assert.Equal("cohort_b", PlayerPrefs.GetString("ABTEST"));
                Assert.Equal(1, PlayerPrefs.GetInt("ABTestCurrentCohort"));
                Assert.Equal(240, Frequency());

                // With both ids renamed, the stored cohort no longer exists. The test is reported
                // off, the player moves to the reference group, and the interval returns to 300.
                Relaunch(game, Doc("cohort_a", "cohort_c", "cohort_b", "cohort_d"));
                string config = game.Run("show Config");
                Assert.Contains("current abTest TURN OFF", config);
                Assert.DoesNotContain("try join to test group", config);
                Assert.Equal("NONE_REFERENCE_GROUP", PlayerPrefs.GetString("ABTEST"));
                Assert.Equal(300, Frequency());
            }
        }

        [Fact]
        public void SimpleVersionFromTheConfigSwitchesSceneForGoodAndShowsItsPanels()
        {
            using (GameSession game = new GameSession())
            {
                // simple_version_enabled true switches to the Main_SimpleVersion scene and stores
                // SimpleVersion 1.
                Relaunch(game, Doc("\"simple_version_enabled\": false", "\"simple_version_enabled\": true"));
                Assert.Equal("Main_SimpleVersion", SceneManager.GetActiveScene().name);
                Assert.Equal(1, PlayerPrefs.GetInt("SimpleVersion"));
                // The exact panel listing, in order and with its indentation.
                Assert.Equal("SimpleVersion\n  level\n  topCoins\n  coinsBoostX2\n  collection\n  upgrade\n  speed\n  profit\n  upgradeDetails\n  speedDetails\n  profitDetails\n  settings\n  top\n", game.Run("show SimpleVersion"));

                // A later reply with false keeps the simple scene, because the stored
                // SimpleVersion flag outlives it.
                Relaunch(game, Sample);
                Assert.Equal("Main_SimpleVersion", SceneManager.GetActiveScene().name);
                Assert.Contains("  settings\n", game.Run("show SimpleVersion"));
                Assert.Contains("Videos: \"0/1\"", game.Run("show Grid"));
            }
        }

        [Fact]
        public void OfflineDefaultsStartTheSimpleVersionWhichKeepsCellsUnlockedForVideos()
        {
            using (GameSession game = new GameSession(online: false))
            {
                game.Run("wait 2");
                Assert.Equal("Main_SimpleVersion", SceneManager.GetActiveScene().name);
                // One video for the first locked cell empties index 16, while index 17 stays
                // taken.
                game.Run("click UnlockCellForVideo.OnClick_Watch 0", "wait 2");
                Assert.True(Map.Instance.Cells[16].IsEmpty);
                Assert.False(Map.Instance.Cells[17].IsEmpty);

                // After a restart the scene, the freed cell and the video counters 1/1 and 1/2 are
                // all kept.
                game.Restart();
                string grid = game.Run("wait 2", "show Grid");
                Assert.Equal("Main_SimpleVersion", SceneManager.GetActiveScene().name);
                Assert.True(Map.Instance.Cells[16].IsEmpty);
                Assert.Contains("Videos: \"1/1\"", grid);
                Assert.Contains("Videos: \"1/2\"", grid);
            }
        }

        [Fact]
        public void RemindersAreScheduledOnPauseAndQuitAndCancelledOnStart()
        {
            using (GameSession game = new GameSession())
            {
                game.Run("wait 1");
                // Pausing schedules three reminders and not a fourth.
                string paused = GameSession.Printed(() => game.Run("pause"));
                Assert.Contains("Notifications: scheduled 3:", paused);
                Assert.DoesNotContain("scheduled 4", paused);
                // Resuming schedules nothing.
                Assert.DoesNotContain("scheduled", GameSession.Printed(() => game.Run("resume")));

                // The restart's output has the cancel of the three pending reminders followed
                // directly by a new schedule.
                Assert.Contains("Notifications: CancelAll, 3 cancelled\nNotifications: scheduled 1:", GameSession.Printed(() => game.Restart()));
                // One more second of play cancels another three.
                Assert.Contains("Notifications: CancelAll, 3 cancelled", GameSession.Printed(() => game.Run("wait 1")));
            }
        }

        [Fact]
        public void NoRemindersWhenTurnedOffAndTheTestNotificationReplacesThemOnce()
        {
            using (GameSession game = new GameSession())
            {
                // Turning notifications off leaves pause and resume without any schedule.
                game.Run("wait 1", "click Settings.OnClick_Notifications");
                Assert.Contains("notificationsText: \"OFF\"", game.Run("show Settings"));
                Assert.DoesNotContain("scheduled", GameSession.Printed(() => game.Run("pause", "resume")));

                // Back on, the pushed test notification is the only reminder of the next pause.
                game.Run("click Settings.OnClick_Notifications", "click PushTestNotification.OnClick_PushTestNotification");
                string test = GameSession.Printed(() => game.Run("pause", "resume"));
                Assert.Contains("scheduled 1:", test);
                Assert.Contains("Test notification - Notifications work!", test);
                Assert.DoesNotContain("scheduled 2", test);

                // The pause after that cancels the test reminder and schedules the usual ones
                // again.
                string next = GameSession.Printed(() => game.Run("pause", "resume"));
                Assert.Contains("CancelAll, 1 cancelled", next);
                Assert.Contains("scheduled 3:", next);
            }
        }
    }
}
