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

        static ShortTutorialState Step { get { return GameStateManager.UserData.Value.GetShortTutorial(); } }

        /// <summary>A new player's short tutorial from Top, as the player presses: the league's start, both halves of the
        /// first match (its result leads to Top), the three tutorial draws, the club's area, town and name, the two closing
        /// messages, until the tutorial is complete and Top is shown; or only until the step `until` is reached (on Top
        /// for the gacha menu icon, in the gacha for club creation).</summary>
        public void PlayTutorial(string clubName, ShortTutorialState until = ShortTutorialState.START)
        {
            Need(RunUntilScene("League", 300));
            Settle();
            Run("click \"Locker Room Button\"");
            PlayBothHalves();
            Need(RunUntil(() => Step == ShortTutorialState.TOP_PUSH_ICON_GACHAPON && Application.loadedLevelName == "Top", 900));
            Settle();
            if (until == ShortTutorialState.TOP_PUSH_ICON_GACHAPON) return;
            Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Gachapon");
            Need(RunUntil(() => Step == ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM && Application.loadedLevelName == "Gachapon", 900));
            Settle();
            Run("send GachaScene onClick_Category00");
            foreach (var next in new[] { ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF, ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW, ShortTutorialState.CREATECLUB })
            {
                Settle();
                Run(next == ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF ? "send GachaScene onClick_GachaStart" : "send GachaScene onClick_GachaRestart");
                const string reveal = "GachaScene/mGachaponPanel/PlayerGetScene(Clone)";
                Need(RunUntil(() => GameObject.Find(reveal) != null, 900));
                Run("click " + reveal + "/skipButton", "wait 3", "click " + reveal + "/screenButton");
                Need(RunUntil(() => Step == next, 900));
            }
            Need(RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(CreateClubScene)) != null, 300));
            Settle();
            if (until == ShortTutorialState.CREATECLUB) return;
            // the area list's third row, the town list's second (the rows share one name)
            Run("click CreateClub(Clone)/areaChoice", "frames 2", "click CreateClub(Clone)/areaChoice/list/ListItem(Clone)[3]", "frames 2",
                "click CreateClub(Clone)/townChoice", "frames 2", "click CreateClub(Clone)/townChoice/list/ListItem(Clone)[2]", "frames 2",
                "text CreateClub(Clone)/nameInputField " + clubName,
                "send CreateClub(Clone) OnFieldInputPanelName", "send CreateClub(Clone) OnButtonClickPanelNameDecide");
            foreach (var message in new[] { ShortTutorialState.SUMMARY, ShortTutorialState.GUIDE_TOUR })
            {
                Need(RunUntil(() => Step == message && GameObject.Find("SystemDialog(Clone)/buttonOk") != null, 900));
                Run("frames 5", "click SystemDialog(Clone)/buttonOk/LabelButton(Clone)");
            }
            Need(RunUntil(() => GameStateManager.UserData.Value.IsCompletedTutorial() && Application.loadedLevelName == "Top", 900));
            Settle();
        }

        static void Need(bool reached) { if (!reached) throw new Exception("the tutorial stopped at " + Step + " in " + Application.loadedLevelName); }

        /// <summary>Taps a button of the system dialog once it is on screen and drawn (a frame on), "Ok" (a warning's red OK too),
        /// "Yes" or "No", and runs the two frames its handler is called in; what the tap printed ("" when the button was there).</summary>
        public string Answer(string button)
        {
            const string Dialog = "SystemDialog(Clone)/button";
            RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(SystemDialog)) != null, 60);
            Host.Frames(1);
            string r = Run("click " + Dialog + button + "/LabelButton(Clone)");
            if (r.Length > 0 && button == "Ok") r = Run("click " + Dialog + "OkRed/LabelButton(Clone)");
            Host.Frames(2);
            return r;
        }

        /// <summary>Runs on until no request has been in flight for 10 frames (the game sends one at a time, as a player waits).</summary>
        public void Settle()
        {
            int quiet = 0;
            RunUntil(() => (quiet = Host.Awaiting() ? 0 : quiet + 1) > 10, 900);
        }

        /// <summary>A club past its tutorial on Top: a new player's first start and the whole tutorial (the club named
        /// clubName), then setup on the server's world and this account (what the game cannot reach in a test's time: other
        /// clubs, a day gone by, riches), then a second start of the same player, which reads it at login.</summary>
        public static GameHarness Club(Action<GameServer.Server, GameServer.Account> setup = null, string clubName = "Home FC", GameServer.Server server = null)
        {
            if (server == null) { server = new GameServer.Server(0) { Quiet = true }; server.Start(); }
            string runDir;
            using (var first = new GameHarness(null, server))
            {
                if (!first.StartToTop()) throw new Exception("first start did not reach Top");
                first.PlayTutorial(clubName);
                runDir = first.RunDir;
            }
            if (setup != null) setup(server, server.World.Accounts.Single());
            server.Received.Clear();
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
