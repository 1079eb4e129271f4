// The host that plays Unity's part: starts the world from the first scene, runs frames and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PlayerHost
{
    public class Host
    {
        /// <summary>Setting GAME_SERVER: the game server's base URL.</summary>
        public static string GameServer = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080/";
        static bool s_registered;

        /// <summary>A fresh world with the table registered, the first scene loaded and one frame run.</summary>
        public void Start() { Start("Logo"); }
        public void Start(string firstScene)
        {
            HostWorld.Reset();
            if (!s_registered) { SceneTable.Register(); s_registered = true; }
            PointAtServer(GameServer);
            HostWorld.LoadScene(firstScene);
            HostWorld.RunFrame();
        }

        /// <summary>Points every server URL of the game at one server. Request bodies go plain: the network
        /// keys that NetTool's encoding needs are hidden in the code and stay so.</summary>
        public static void PointAtServer(string baseUrl)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            Zalrarel.ZalrarelCore.ServerListUrl = baseUrl + "ser/getAllSerData?group=android";
            Zalrarel.ZalrarelCore.AppleServerListUrl = baseUrl + "ser/getAllSerData?group=android1";
            Zalrarel.ZalrarelCore.Android_Server_Url = baseUrl;
            Zalrarel.ZalrarelCore.SERVER_URL = baseUrl;
            Zalrarel.ZalrarelCore.PaymentQuery = baseUrl + "paynotify";
            Zalrarel.ZalrarelCore.checkURL = baseUrl + "api/checkVersion.php";
            Zalrarel.ZalrarelCore.isEncode = false;
            Network.NetworkDefine.Setup();
        }

        /// <summary>Runs one command line; returns what it prints.</summary>
        public string Run(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0 || line[0] == '#') return "";
            var words = Split(line);
            string cmd = words[0].ToLowerInvariant();
            string rest = line.Substring(line.IndexOf(words[0], StringComparison.Ordinal) + words[0].Length).Trim();
            switch (cmd)
            {
                case "frames":
                    Frames(words.Count > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : 1);
                    return "";
                case "wait":
                    Frames((int)Math.Round((words.Count > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f) * 30));
                    return "";
                case "tree":
                    return Tree(words.Count > 1 && words[1] == "active");
                case "click":
                {
                    var go = Target(Unquote(rest));
                    if ((object)go == null) return "no active object at " + rest;
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    return "";
                }
                case "send":
                {
                    if (words.Count < 3) return "usage: send PATH METHOD [ARG]";
                    var go = Target(words[1]);
                    if ((object)go == null) return "no active object at " + words[1];
                    if (words.Count > 3) go.SendMessage(words[2], string.Join(" ", words.GetRange(3, words.Count - 3).ToArray()));
                    else go.SendMessage(words[2]);
                    return "";
                }
                case "text":
                {
                    if (words.Count < 2) return "usage: text PATH VALUE";
                    var go = Target(words[1]);
                    if ((object)go == null) return "no active object at " + words[1];
                    string value = words.Count > 2 ? string.Join(" ", words.GetRange(2, words.Count - 2).ToArray()) : "";
                    int n = 0;
                    foreach (var c in go.GetComponents<Component>()) if (SetText(c, value)) n++;
                    return n > 0 ? "" : "no text field at " + words[1];
                }
                case "back":   // the device's back key, down for one frame
                    Input.PressKey(KeyCode.Escape);
                    Frames(1);
                    return "";
                case "scan":   // the camera reads a barcode (EasyCodeScanner stand-in), while the game's scanner is open
                    return EasyCodeScanner.Scan(rest) ? "" : "no scanner open";
                case "quit":
                    HostWorld.Quit();
                    return "";
                default:
                    return "unknown command: " + cmd + " (frames N | wait SECONDS | tree [active] | click PATH | send PATH METHOD [ARG] | text PATH VALUE | back | scan CODE | quit)";
            }
        }

        /// <summary>Frames on the game's clock, each given a millisecond of real time so that replies from the
        /// network, which arrive on other threads, come in as they would between frames.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n && !HostWorld.QuitRequested; i++) { HostWorld.RunFrame(); System.Threading.Thread.Sleep(Awaiting() ? 20 : 1); }
        }

        static readonly FieldInfo s_network = typeof(NetworkManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        static readonly PropertyInfo s_requests = typeof(NetworkManager).GetProperty("ProcessCount", Members);

        /// <summary>Whether the game's network manager waits for a reply: frames then leave it more real time.</summary>
        public static bool Awaiting()
        {
            var manager = s_network == null ? null : s_network.GetValue(null) as NetworkManager;
            return manager != null && s_requests != null && (int)s_requests.GetValue(manager, null) > 0;
        }

        /// <summary>The active object at path, as GameObject.Find has it; a step "name[N]" is the Nth (from 1) of the active
        /// objects so named: among the live objects for the first step, among the children for the others.</summary>
        static GameObject Target(string path)
        {
            var steps = path.Trim('/').Split('/');
            if (!Array.Exists(steps, x => s_nth.IsMatch(x))) return GameObject.Find(path);
            IEnumerable<GameObject> here = HostWorld.Objects;
            for (int i = 0; i < steps.Length; i++)
            {
                var m = s_nth.Match(steps[i]);
                string name = m.Success ? m.Groups[1].Value : steps[i];
                var found = new List<GameObject>();
                foreach (var go in here) if (go.name == name && go.activeInHierarchy) found.Add(go);
                if (m.Success) found = found.Skip(int.Parse(m.Groups[2].Value) - 1).Take(1).ToList();
                if (i == steps.Length - 1) return found.FirstOrDefault();
                here = found.SelectMany(go => go.transform.Cast<Transform>().Select(t => t.gameObject)).ToList();
            }
            return null;
        }
        static readonly Regex s_nth = new Regex(@"^(.*)\[(\d+)\]$");

        /// <summary>The live objects, indented: name, (inactive), component types, and each component's `text`.</summary>
        public string Tree() { return Tree(false); }
        public string Tree(bool activeOnly)
        {
            var sb = new StringBuilder();
            foreach (var root in HostWorld.Roots) Print(sb, root, 0, activeOnly);
            return sb.ToString().TrimEnd('\n');
        }

        static void Print(StringBuilder sb, GameObject go, int depth, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) sb.Append(" (inactive)");
            var types = new List<string>();
            var texts = new List<string>();
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                types.Add(c.GetType().Name);
                string t = GetText(c);
                if (t != null) texts.Add("\"" + t.Replace("\n", "\\n") + "\"");
            }
            if (types.Count > 0) sb.Append(" {").Append(string.Join(", ", types.ToArray())).Append('}');
            if (texts.Count > 0) sb.Append(' ').Append(string.Join(" ", texts.ToArray()));
            sb.Append('\n');
            foreach (Transform child in go.transform) Print(sb, child.gameObject, depth + 1, activeOnly);
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static string GetText(Component c)
        {
            try
            {
                var p = c.GetType().GetProperty("text", Members);
                if (p != null && p.PropertyType == typeof(string) && p.CanRead && p.GetIndexParameters().Length == 0) return (string)p.GetValue(c, null);
                var f = c.GetType().GetField("text", Members);
                if (f != null && f.FieldType == typeof(string)) return (string)f.GetValue(c);
            }
            catch (Exception) { }
            return null;
        }

        static bool SetText(Component c, string value)
        {
            var p = c.GetType().GetProperty("text", Members);
            if (p != null && p.PropertyType == typeof(string) && p.CanWrite) { p.SetValue(c, value, null); return true; }
            var f = c.GetType().GetField("text", Members);
            if (f != null && f.FieldType == typeof(string) && !f.IsInitOnly) { f.SetValue(c, value); return true; }
            return false;
        }

        /// <summary>Words split on blanks; "double quotes" keep blanks inside a word.</summary>
        static List<string> Split(string line)
        {
            var r = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(ch) && !quoted) { if (any) { r.Add(cur.ToString()); cur.Length = 0; any = false; } continue; }
                cur.Append(ch); any = true;
            }
            if (any) r.Add(cur.ToString());
            return r;
        }

        static string Unquote(string s) { return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s; }
    }
}
