using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// One launch of the game through the host, on a fresh PERSISTENT_DATA_PATH. Web requests go to
    /// a closed port on this machine (the game then runs offline) unless a test starts the config
    /// stand-in server.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        private ConfigServer server;

        public GameSession(bool withConfigServer = false)
        {
            string proxy = "http://127.0.0.1:9";
            if (withConfigServer)
            {
                server = new ConfigServer(0);
                server.Start();
                proxy = "http://127.0.0.1:" + server.Port;
            }
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            Program.Start(DataPath);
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
            Program.Start(DataPath);
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public void Dispose()
        {
            Program.Quit();
            if (server != null) server.Stop();
            Assert.Empty(Player.exceptions);
            Directory.Delete(DataPath, true);
        }
    }
}
