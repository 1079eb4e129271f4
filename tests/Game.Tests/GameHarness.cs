using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        bool ownServer;

        public GameHarness(string runDir = null, GameServer.Server server = null)
        {
            FreshStatics();
            Server = server ?? new GameServer.Server(0);
            ownServer = server == null;
            if (ownServer) { Server.Quiet = true; Server.Start(); }
            RunDir = runDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            HostWorld.RunDir = RunDir;
            HostWorld.EchoLog = System.Environment.GetEnvironmentVariable("GAME_TEST_LOG") == "1";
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

        /// <summary>Runs frames (as the host paces them) until the condition holds; false if it never did within
        /// maxFrames, or within a minute of real time while replies are still awaited.</summary>
        public bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            var deadline = DateTime.UtcNow.AddMinutes(1);
            for (int i = 0; i < maxFrames && DateTime.UtcNow < deadline; i++)
            {
                if (condition()) return true;
                Host.Frames(1);
            }
            return condition();
        }

        public bool RunUntilScene(string scene, int maxFrames = 3000)
        {
            return RunUntil(() => Application.loadedLevelName == scene, maxFrames);
        }

        public string Tree() { return Host.Tree(); }

        /// <summary>From Logo as a player: pick the recommended server, press Start, accept the terms if they
        /// are shown (a new player), and wait for Top.</summary>
        public bool StartToTop()
        {
            Start();
            if (!RunUntilScene("Login")) return false;
            Run("send NGUILogin ShowList");
            if (!RunUntil(() => NLogin.hasServer, 300)) return false;
            Run("send LoginScene OnButtonClickStart");
            var policy = UnityEngine.Object.FindObjectOfType(typeof(Login_UserPolicyWindow));
            var mask = typeof(Login_UserPolicyWindow).GetField("objectScreenMask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            RunUntil(() => Application.loadedLevelName != "Login" || (policy != null && mask.GetValue(policy) != null), 1500);
            if (Application.loadedLevelName == "Login") Run("send LoginScene/loginUserPolicyWindow OnButtonClickAgreement");
            if (!RunUntilScene("Top")) return false;
            Settle();   // Top's own requests answered, as a player waits for them before pressing the menu
            return true;
        }

        /// <summary>From Team: both halves as the match jobs play them (each half's chances skipped), until the result's scene.</summary>
        public void PlayBothHalves()
        {
            for (int half = 0; half < 2; half++)
            {
                if (!RunUntilScene("Team", 900)) throw new Exception("no Team for half " + (half + 1));
                var team = (TeamManager)null;
                if (!RunUntil(() => (team = (TeamManager)UnityEngine.Object.FindObjectOfType(typeof(TeamManager))) != null && team.teamSetUp && team.dAndD.enabled, 1500)) throw new Exception("team not set up");
                Settle();
                Run("send \"Game Start Button\" StartTheGame");
                if (!RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(CutScene)) != null, 600)) throw new Exception("no match in half " + (half + 1));
                Run("frames 30", "send SceneSkipButton OnClickSkip");
            }
        }

        /// <summary>Runs on until no request has been in flight for 10 frames (the game sends one at a time, as a player waits).</summary>
        public void Settle()
        {
            int quiet = 0;
            RunUntil(() => (quiet = Host.Awaiting() ? 0 : quiet + 1) > 10, 900);
        }

        /// <summary>A club past its tutorial: a new player's first start, the server's record marked as having
        /// finished the tutorial (the test's own call), then a second start of the same player to Top.</summary>
        public static GameHarness ClubOnTop()
        {
            var server = new GameServer.Server(0) { Quiet = true };
            server.Start();
            string runDir;
            using (var first = new GameHarness(null, server)) { if (!first.StartToTop()) throw new Exception("first start did not reach Top"); runDir = first.RunDir; }
            foreach (var a in server.World.Accounts) a.User.tutorial = -1;
            var g = new GameHarness(runDir, server) { ownServer = true };
            if (!g.StartToTop()) throw new Exception("second start did not reach Top");
            return g;
        }

        static List<KeyValuePair<FieldInfo, object>> s_statics;

        /// <summary>The game's static state as a new process has it: the scripts keep singletons, flags and event
        /// handlers in statics, which outlive the engine's world between tests. Objects of the old world and
        /// handlers bound to them go; values go back to what they were when first seen.</summary>
        static void FreshStatics()
        {
            bool first = s_statics == null;
            if (first)
            {
                s_statics = new List<KeyValuePair<FieldInfo, object>>();
                foreach (var t in typeof(GameStateManager).Assembly.GetTypes())
                {
                    if (t.ContainsGenericParameters) continue;
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        try
                        {
                            object v = f.GetValue(null);
                            var ft = f.FieldType;
                            // Values, texts, handlers, objects, and whatever the process starts without; a collection
                            // it starts with keeps its contents.
                            if (v == null || ft.IsValueType || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft) || v is UnityEngine.Object)
                                s_statics.Add(new KeyValuePair<FieldInfo, object>(f, v));
                        }
                        catch (Exception) { }
                    }
                }
            }
            foreach (var kv in s_statics)
            {
                object v = kv.Value;
                if (v is UnityEngine.Object) v = null;
                var d = v as Delegate;
                if (d != null && d.GetInvocationList().Any(h => h.Target != null)) v = null;
                try { kv.Key.SetValue(null, v); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            HostWorld.Reset();
            if (ownServer) Server.Stop();
        }
    }
}
