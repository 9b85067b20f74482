using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class PlatformJobsTests
    {
        /// <summary>What the commands return plus what the game logs meanwhile.</summary>
        private static string Printed(Action run)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { run(); return printed.ToString(); }
            finally { Console.SetOut(console); }
        }

        private static void InCulture(string name, Action run)
        {
            CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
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
                    Assert.Equal(0f, Time.timeScale);
                    Assert.DoesNotContain("TapObject", game.Run("click AddCoinsGems.OnClick_AddGems", "show ScreenTap"));
                    string printed = Printed(() => game.Run("click GDPRManager.OnClick_LinkToRules", "click GDPRManager.OnClick_OK"));
                    Assert.Contains("OpenURL: http://studio.example/en/privacy_policy", printed);
                    Assert.Contains("MoPub: PartnerApi.GrantConsent", printed);
                    Assert.DoesNotContain("panel", game.Run("show GDPRManager"));
                    Assert.Equal(1f, Time.timeScale);
                    game.Restart();
                    Assert.Equal(1, PlayerPrefs.GetInt("UserAgreedWithGDPR"));
                    Assert.DoesNotContain("panel", game.Run("show GDPRManager"));
                }
            });
        }

        [Fact]
        public void ConsentIsAskedOnlyInTheZonesInTheirLanguageOrEnglish()
        {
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
        public void RateBoxOpensThePanelAndRateOpensTheStore()
        {
            using (GameSession game = new GameSession())
            {
                game.Run("click RateMeBoxSpawner.AllowToSpawnWithDelay", "wait 31");
                Assert.Contains("RateMeBox(Clone)", game.Run("show Grid"));
                Assert.Contains("Panel: <Open>", game.Run("click RateMe.DisplayPanel", "show RateMe"));
                Assert.DoesNotContain("CloseButton", game.Run("show RateMe"));
                Assert.Contains("CloseButton: <Open>", game.Run("wait 1", "show RateMe"));
                Assert.Contains("OpenURL: market://details?id=com.example.game", Printed(() => game.Run("click RateMe.OnClick_Rate")));
                Assert.Equal(1, PlayerPrefs.GetInt("RatePressed"));
            }
        }

        [Fact]
        public void NeverStopsTheRateBox()
        {
            using (GameSession game = new GameSession())
            {
                Assert.DoesNotContain("OpenURL", Printed(() => game.Run("click RateMe.OnClick_Never")));
                game.Restart();
                game.Run("click RateMeBoxSpawner.AllowToSpawnWithDelay", "wait 31");
                Assert.DoesNotContain("RateMeBox", game.Run("show Grid"));
            }
        }

        [Fact]
        public void WhatsNewShowsItsButtonToReturningPlayersAfterAnUpdate()
        {
            using (GameSession game = new GameSession())
            {
                Assert.DoesNotContain("buttonInSettings", game.Run("wait 2.1", "click AddTank.OnClick_AddTank", "show WhatsNew"));
                Assert.Equal("1.0", PlayerPrefs.GetString("WhatsNewLastVersion"));
                game.Restart();
                Assert.DoesNotContain("buttonInSettings", game.Run("wait 2.1", "show WhatsNew"));
                PlayerPrefs.SetString("WhatsNewLastVersion", "0.9");
                game.Restart();
                Assert.Contains("buttonInSettings", game.Run("wait 2.1", "click WhatsNew.OnClick_OpenPanel", "show WhatsNew"));
                game.Restart();
                Assert.Contains("buttonInSettings", game.Run("wait 2.1", "show WhatsNew"));
            }
        }

        [Fact]
        public void TapShowsAnEffectForAMoment()
        {
            using (GameSession game = new GameSession())
            {
                Assert.DoesNotContain("TapObject", game.Run("show ScreenTap"));
                Assert.Contains("TapObject", game.Run("click AddCoinsGems.OnClick_AddGems", "show ScreenTap"));
                Assert.DoesNotContain("TapObject", game.Run("wait 0.2", "show ScreenTap"));
            }
        }

        [Fact]
        public void ReskinAppliesItsSpritesTextsAndCameraColour()
        {
            using (GameSession game = new GameSession())
            {
                Rescin rescin = new Rescin { productName = "Fruit", MinionSprites = new[] { new Sprite("fruit 1"), new Sprite("fruit 2"), new Sprite("fruit 3") },
                    MinionNames = new[] { "1. Apple", "2. Pear", "3. Plum" }.ToList(), TitleImageEnable = true, cameraColor = new Color(0.2f, 0.4f, 0.6f) };
                foreach (var f in typeof(Rescin).GetFields().Where(f => f.FieldType == typeof(string))) f.SetValue(rescin, f.Name);
                foreach (var f in typeof(Rescin).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(rescin, new Sprite(f.Name));
                Assert.Contains("APPLY productName", Printed(() => GameSession.Find<RescinsManager>().ApplyRescin(rescin)));
                string screen = game.Run("show RescinsManager");
                Assert.Contains("BackgroundImg: [BackgroundSpr]", screen);
                Assert.Contains("WelcomeText: \"WelcomeText\"", screen);
                Assert.Contains("Minion5: [fruit 3]", screen);
                Assert.Contains("Title", screen);
                Assert.Contains("Cell 3: [CellSpr]", game.Run("show Grid"));
                Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Camera.main.backgroundColor);
            }
        }
    }
}
