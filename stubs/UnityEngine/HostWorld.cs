// Stand-in for Unity's engine (UnityEngine): the host's side of the stand-in — scene and prefab tables, frame stepping, reset, paths.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Not a Unity API: what the host program (Player) uses to play Unity's part. It fills the scene table and the
    /// prefab table (all the stand-in knows of scenes and prefabs), steps frames and resets the one world per process.
    /// </summary>
    public static class HostWorld
    {
        sealed class Scene { public string Name; public Action Build; }
        static readonly List<Scene> s_scenes = new List<Scene>();
        static readonly Dictionary<string, Action<GameObject>> s_prefabs = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly List<KeyValuePair<string, Type>> s_assetTypes = new List<KeyValuePair<string, Type>>();
        static string s_runDir, s_resourcesDir, s_streamingDir;

        // ------------------------------------------------------------ tables
        /// <summary>A scene: one root GameObject per type, named after the type, carrying that component (fields wired).</summary>
        public static void RegisterScene(string name, params Type[] rootComponents)
        {
            RegisterScene(name, () => { foreach (var t in rootComponents) CreateObject(t.Name, null, t); });
        }
        /// <summary>A scene built by code (use CreateObject inside); Awake runs after the whole build.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_scenes.RemoveAll(s => s.Name == name);
            s_scenes.Add(new Scene { Name = name, Build = build });
        }
        /// <summary>A prefab for Resources.Load(path): a template GameObject (named after the last path part) with these components, fields wired.</summary>
        public static void RegisterPrefab(string resourcePath, params Type[] components)
        {
            RegisterPrefab(resourcePath, root => { foreach (var t in components) Engine.Wire(root.AddComponent(t), 0); });
        }
        /// <summary>A prefab built by code on its template root (CreateObject with that root as parent adds wired children).</summary>
        public static void RegisterPrefab(string resourcePath, Action<GameObject> build) { s_prefabs[Norm(resourcePath)] = build; }
        /// <summary>What an untyped Resources.Load under this path prefix gives (default: a blank GameObject template).</summary>
        public static void RegisterAssetType(string pathPrefix, Type assetType) { s_assetTypes.Add(new KeyValuePair<string, Type>(Norm(pathPrefix), assetType)); }

        /// <summary>A GameObject with these components, each null serialized Unity-object field wired with a placeholder.
        /// Inside a scene/prefab build Awake waits for the end of the build; outside it runs on return.</summary>
        public static GameObject CreateObject(string name, Transform parent, params Type[] components)
        {
            Engine.BeginBuild();
            try
            {
                var go = new GameObject(name);
                if ((object)parent != null) go.transform.SetParent(parent, false);
                foreach (var t in components) Engine.Wire(go.AddComponent(t), 0);
                return go;
            }
            finally { Engine.EndBuild(); }
        }
        /// <summary>Wires the null serialized Unity-object fields of a component (as the scene table does).</summary>
        public static void Wire(Component c) { Engine.Wire(c, 0); }

        public static IList<string> SceneNames { get { return s_scenes.ConvertAll(s => s.Name); } }
        internal static int SceneIndex(string name) { return s_scenes.FindIndex(s => s.Name == name); }
        internal static string SceneName(int index) { return index >= 0 && index < s_scenes.Count ? s_scenes[index].Name : "#" + index; }
        internal static void BuildScene(int index) { if (s_scenes[index].Build != null) s_scenes[index].Build(); }
        internal static Action<GameObject> Prefab(string path) { Action<GameObject> b; return s_prefabs.TryGetValue(Norm(path), out b) ? b : null; }
        internal static Type AssetTypeFor(string path)
        {
            path = Norm(path);
            foreach (var kv in s_assetTypes) if (path.StartsWith(kv.Key, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
        static string Norm(string p) { return (p ?? "").Replace('\\', '/').Trim('/'); }

        // ------------------------------------------------------------ running
        public static void RunFrame() { Engine.RunFrame(); }
        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Engine.RunFrame(); }
        /// <summary>Frames for that much game time at 1/30 s a frame.</summary>
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 30f - 1e-4)); }
        /// <summary>Loads a scene now (between frames), as the end of a frame does after Application.LoadLevel.</summary>
        public static bool LoadScene(string name) { return Engine.LoadNow(name, false); }
        /// <summary>Calls a Unity message (e.g. "OnApplicationPause", true) on every awake, active behaviour.</summary>
        public static void SendToAll(string method, object arg) { Engine.Broadcast(method, arg, true); }
        public static void SendToAll(string method) { Engine.Broadcast(method, null, false); }

        public static bool QuitRequested { get; private set; }
        /// <summary>Application.Quit: OnApplicationQuit to every behaviour, PlayerPrefs saved, QuitRequested set.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        /// <summary>A fresh world: every object destroyed (OnDisable/OnDestroy run), pending work dropped, clock and
        /// Random back to 0, PlayerPrefs reread from their file on next use. The tables stay.</summary>
        public static void Reset()
        {
            Engine.Reset();
            AndroidJavaBridge.Reset();
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        // ------------------------------------------------------------ looking at the world
        public static IList<GameObject> Roots { get { return Engine.Roots(); } }
        public static IList<GameObject> Objects { get { return Engine.Objects.ToArray(); } }
        public static string PathOf(GameObject go)
        {
            var s = go.name;
            for (var t = go.transform.parent; (object)t != null; t = t.parent) s = t.name + "/" + s;
            return s;
        }
        /// <summary>Finds by path "a/b/c" (or a name) among live objects; inactive ones too when asked.</summary>
        public static GameObject Find(string path, bool includeInactive)
        {
            if (!includeInactive) return GameObject.Find(path);
            var parts = path.Trim('/').Split('/');
            foreach (var root in Engine.Objects)
            {
                if (root.name != parts[0]) continue;
                var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if ((object)t != null) return t.gameObject;
            }
            return null;
        }

        public static readonly List<string> OpenedUrls = new List<string>();
        public static event Action<LogType, string> LogMessage;
        public static bool EchoLog = true;
        internal static void RaiseLog(LogType type, string text) { var h = LogMessage; if (h != null) h(type, text); }

        // ------------------------------------------------------------ paths
        /// <summary>Setting UNITY_RUN_DIR, else "run" beside the program.</summary>
        public static string RunDir
        {
            get
            {
                if (s_runDir != null) return s_runDir;
                var env = Environment.GetEnvironmentVariable("UNITY_RUN_DIR");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "run") : env;
            }
            set { s_runDir = value; PlayerPrefs.Forget(); }
        }
        /// <summary>The output copy of src/Resources: <base>/Resources (or <base>/src/Resources, where the build keeps the source path).</summary>
        public static string ResourcesDir { get { return s_resourcesDir ?? BesideProgram("Resources"); } set { s_resourcesDir = value; } }
        public static string StreamingAssetsDir { get { return s_streamingDir ?? BesideProgram("StreamingAssets"); } set { s_streamingDir = value; } }
        static string BesideProgram(string name)
        {
            var d = Path.Combine(AppContext.BaseDirectory, name);
            var s = Path.Combine(AppContext.BaseDirectory, "src", name);
            return !Directory.Exists(d) && Directory.Exists(s) ? s : d;
        }
        internal static string Dir(string sub) { var d = Path.Combine(RunDir, sub); Directory.CreateDirectory(d); return d; }
    }
}
