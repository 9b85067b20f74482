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
            game.Run("wait 3", "click TutorialManager.OnClick_Next", "wait 1", "click Crate.OnClick_Unbox", "wait 3", "click Crate.OnClick_Unbox", "wait 3", "drag 1 2", "wait 2",
                "click MinionsManager.OnClick_NewMinionDiscovered", "click AddCoinsGems.OnClick_AddBillion");
            for (int i = 0; i < betterBoxes; i++) game.Run("click UpgradeUIItem#1.OnClick_Upgrade");
            for (int round = 0; round < 40 && MinionsManager.Instance.LastUnlockedMinion < tier; round++)
            {
                game.Run("click Clicker.OnClick_Tap", "wait 1");
                while (GameSession.Find<Crate>() != null) game.Run("click Crate.OnClick_Unbox", "wait 0.5");
                var pair = MinionsManager.Instance.Minions.Where(m => m != null && m.CanDrag && m.transform.parent.GetComponent<Cell>() != null)
                    .GroupBy(m => m.Index).FirstOrDefault(g => g.Count() > 1);
                if (pair == null) continue;
                Minion[] two = pair.Take(2).ToArray();
                game.Run("drag " + two[0].transform.parent.GetComponent<Cell>().CellIndex + " " + two[1].transform.parent.GetComponent<Cell>().CellIndex, "wait 2",
                    "click MinionsManager.OnClick_NewMinionDiscovered");
            }
            Assert.Equal(tier, MinionsManager.Instance.LastUnlockedMinion);
        }

        private static string Gems(GameSession game)
        {
            return game.Run("show totalGemsText");
        }

        [Fact]
        public void GemsRainDropsGemsToTapAndStartsOver()
        {
            using (GameSession game = new GameSession())
            {
                Assert.Contains("X-COINS STORM IN 02:58", game.Run("wait 2", "show GemsRain"));
                Assert.Contains("FallingGem(Clone)", game.Run("wait 180", "show canvasTransform"));
                game.Run("click FallingGem.OnClick_Collect", "click FallingGem.OnClick_Collect");
                Assert.Contains("\"2\"", Gems(game));
                game.Run("wait 10");
                Assert.DoesNotContain("FallingGem", game.Run("show canvasTransform"));
                Assert.Contains("X-COINS STORM IN 02:5", game.Run("show GemsRain"));
            }
        }
    }
}
