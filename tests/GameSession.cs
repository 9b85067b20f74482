using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>What the game prints (sounds, analytics, SDK calls) while this is open.</summary>
    public sealed class Log : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter log = new StringWriter();

        public Log() { Console.SetOut(log); }
        public override string ToString() { return log.ToString(); }
        public void Dispose() { Console.SetOut(console); }
    }

    /// <summary>
    /// One launch of the game through the host, on a fresh PERSISTENT_DATA_PATH. Web requests go
    /// through the config stand-in server on this machine; offline, to a closed port on it.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        private static readonly Lazy<ConfigServer> server = new Lazy<ConfigServer>(() =>
        {
            ConfigServer started = new ConfigServer(0);
            started.Start();
            return started;
        });

        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public GameSession(bool online = true)
        {
            Environment.SetEnvironmentVariable("http_proxy", online ? "http://127.0.0.1:" + server.Value.Port : "http://127.0.0.1:9");
            Launch();
        }

        /// <summary>A launch is a new process: Purchaser's store, kept in statics, starts unset.</summary>
        private void Launch()
        {
            foreach (FieldInfo f in typeof(Purchaser).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
            // The same draws every run, so a test takes the same path each time.
            UnityEngine.Random.InitState(7);
            Program.Start(DataPath);
        }

        /// <summary>A player back after the tutorial: the save says it is finished.</summary>
        public static GameSession Returning()
        {
            GameSession game = new GameSession();
            PlayerPrefs.SetInt("TutorialFinished", 1);
            game.Restart();
            return game;
        }

        /// <summary>Runs host commands and returns what they print.</summary>
        public string Run(params string[] commands)
        {
            return string.Concat(commands.Select(Program.Execute));
        }

        /// <summary>Closes the app and launches it again on the same data.</summary>
        public void Restart()
        {
            Program.Quit();
            Launch();
        }

        /// <summary>What the game prints (sounds, analytics, SDK calls) while the action runs.</summary>
        public static string Printed(Action action)
        {
            using (Log log = new Log())
            {
                action();
                return log.ToString();
            }
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public void Dispose()
        {
            Program.Quit();
            Assert.Empty(Player.exceptions);
            Directory.Delete(DataPath, true);
        }
    }
}
