/*
 * Drives a fresh game session through host commands and checks two engine behaviours: the
 * fast-game button's timed speed-up, read from Time.timeScale, and the back key's quit panel, read
 * from the panel listing and its animator's recorded triggers.
 */
using Features;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class EngineJobsTests
    {
        [Fact]
        public void FastGameDoublesSpeedFor60SecondsOfGameTime()
        {
            using (GameSession game = new GameSession())
            {
                game.Run("click FastGame.OnClick_IncreaseGameSpeed");
                Assert.Equal(2f, Time.timeScale);
                // At double speed, 60 seconds of game time end between 29 and 31 waited seconds,
                // so the two checks fall on either side of 30.
                game.Run("wait 29");
                Assert.Equal(2f, Time.timeScale);
                game.Run("wait 2");
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void BackKeyOpensTheQuitPanelOnce()
        {
            using (GameSession game = new GameSession())
            {
                Assert.DoesNotContain("panel\n", game.Run("show QuitBackButton"));
                // The key is pressed twice, yet the animator must record a single Open trigger.
                game.Run("key Escape", "key Escape");
                Assert.Contains("panel\n", game.Run("show QuitBackButton"));
                Animator animator = (Animator)Host.Scene.Get(GameSession.Find<QuitBackButton>(), "panelAnimator");
                Assert.Equal(new[] { "Open" }, animator.triggers);
            }
        }
    }
}
