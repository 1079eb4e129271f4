using System;
using System.IO;
using PlayerHost;
using UnityEngine;

namespace Game.Tests
{
    // One run of the game as a player has it: the server stand-in in-process on a free loopback port,
    // a fresh run folder (PlayerPrefs, caches), and the game started through Player's host.
    public sealed class GameHarness : IDisposable
    {
        public readonly GameServer.Server Server;
        public readonly Host Host = new Host();
        public readonly string RunDir;

        public GameHarness(string runDir = null, GameServer.Server server = null)
        {
            Server = server ?? new GameServer.Server(0);
            if (server == null) { Server.Quiet = true; Server.Start(); }
            RunDir = runDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            HostWorld.RunDir = RunDir;
            HostWorld.EchoLog = false;
            Host.GameServer = Server.BaseUrl + "/";
        }

        /// <summary>Starts the game from its first scene.</summary>
        public GameHarness Start(string scene = "Logo") { Host.Start(scene); return this; }

        public string Run(params string[] commands)
        {
            var output = "";
            foreach (var c in commands) output += Host.Run(c);
            return output;
        }

        /// <summary>Runs frames until the condition holds; false if it never did within maxFrames.</summary>
        public bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                HostWorld.RunFrame();
            }
            return condition();
        }

        public bool RunUntilScene(string scene, int maxFrames = 3000)
        {
            return RunUntil(() => Application.loadedLevelName == scene, maxFrames);
        }

        public string Tree() { return Host.Tree(); }

        public void Dispose()
        {
            HostWorld.Reset();
            Server.Stop();
        }
    }
}
