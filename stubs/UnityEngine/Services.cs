// Stand-in for Unity's engine (UnityEngine): Debug, Time, Application, Screen, Input, SystemInfo, PlayerPrefs, Resources, Physics, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true here. Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Engine.Log(LogType.Log, message); }
        /// <summary>
        /// The context is dropped. Unity uses it to pick out that object when the message is
        /// clicked in the Editor console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.Log(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>
        /// Only logs a warning here. Unity pauses the Editor.
        /// </summary>
        public static void Break() { Engine.Log(LogType.Warning, "Debug.Break"); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
    }

    /// <summary>The frame clock: each frame is 1/30 s, so runs repeat.</summary>
    public static class Time
    {
        public const float FrameLength = 1f / 30f;
        internal static float s_time, s_realtime, s_timeScale = 1f;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : FrameLength * s_timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return FrameLength; } }
        public static float fixedDeltaTime { get; set; }
        public static float time { get { return s_time; } }
        public static float timeSinceLevelLoad { get { return s_time - Engine.s_levelLoadTime; } }
        public static float unscaledTime { get { return s_realtime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
        static Time() { fixedDeltaTime = 0.02f; }
        internal static void Reset() { s_time = 0; s_realtime = 0; s_frameCount = 0; s_timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel = -1;
        static NetworkReachability s_reach = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return s_loadedLevel; } }
        public static int levelCount { get { return HostWorld.SceneNames.Count; } }
        public static bool isLoadingLevel { get { return Engine.s_pendingLoad != null; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static void LoadLevel(int index) { LoadLevel(HostWorld.SceneName(index)); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
        public static void LoadLevelAdditive(int index) { LoadLevelAdditive(HostWorld.SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(HostWorld.SceneName(index)); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(name, true); }

        /// <summary>
        /// These are fixed answers: Android, a mobile player and never the Editor, whatever machine
        /// runs this. Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "4.6.0f1"; } }
        /// <summary>
        /// Fixed to Japanese here. Unity reads the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
        public static NetworkReachability internetReachability { get { return s_reach; } set { s_reach = value; } }

        public static string dataPath { get { return HostWorld.Dir("data"); } }
        public static string persistentDataPath { get { return HostWorld.Dir("persistent"); } }
        public static string temporaryCachePath { get { return HostWorld.Dir("cache"); } }
        /// <summary>As on Android, a URL (there jar:file://…!/assets) that WWW reads, not a file path.</summary>
        public static string streamingAssetsPath { get { return "file://" + HostWorld.StreamingAssetsDir; } }

        /// <summary>No browser headless: logged and remembered for the host (HostWorld.OpenedUrls).</summary>
        public static void OpenURL(string url) { HostWorld.OpenedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
        /// <summary>Ends the host loop: OnApplicationQuit goes out, PlayerPrefs are saved, HostWorld.QuitRequested is set.</summary>
        public static void Quit() { HostWorld.Quit(); }
        public static void CancelQuit() { }
        public static void ExternalCall(string functionName, params object[] args) { }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Unknown = 42 }

    public static class Screen
    {
        /// <summary>
        /// Settable here. In Unity, width and height are read-only and change only through
        /// SetResolution.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
        /// <summary>
        /// A fixed 240 here. Unity reads the device's screen density.
        /// </summary>
        public static float dpi { get { return 240f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        static Screen() { Reset(); }
        /// <summary>
        /// Every reset starts the screen at 960 by 640, landscape left and full screen, not at the
        /// device's own values.
        /// </summary>
        internal static void Reset() { width = 960; height = 640; orientation = ScreenOrientation.LandscapeLeft; fullScreen = true; }
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    /// <summary>No pointer headless (the host clicks through SendMessage); a key is down only for the one frame the host
    /// presses it (PressKey; the device's back key is Escape).</summary>
    public static class Input
    {
        static KeyCode s_key;
        static int s_frame = -1;
        /// <summary>Holds the key down for the next frame: GetKey and GetKeyDown see it then, GetKeyUp the frame after.</summary>
        public static void PressKey(KeyCode key) { s_key = key; s_frame = Time.frameCount + 1; }
        internal static void Reset() { s_frame = -1; }
        /// <summary>
        /// Settable here. Unity's mousePosition is read-only and follows the pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKey { get { return Time.frameCount == s_frame; } }
        public static bool anyKeyDown { get { return anyKey; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKey(KeyCode key) { return key == s_key && anyKey; }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
        public static bool GetKeyUp(KeyCode key) { return key == s_key && Time.frameCount == s_frame + 1; }
        /// <summary>
        /// Key names are not mapped here, so every string form gives false. Unity accepts names
        /// such as "space".
        /// </summary>
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        /// <summary>
        /// No Input Manager buttons or axes exist here, so each button query gives false and
        /// GetAxis gives 0, where Unity reads the configured inputs.
        /// </summary>
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed text here, not the device's real model or name.
        /// </summary>
        public static string deviceModel { get { return "StandIn Android Device"; } }
        public static string deviceName { get { return "standin"; } }
        /// <summary>Setting UNITY_DEVICE_ID, else an id made once and kept in the run folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return env;
                var f = Path.Combine(HostWorld.RunDir, "device_id");
                if (File.Exists(f)) return File.ReadAllText(f).Trim();
                var id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(HostWorld.RunDir);
                File.WriteAllText(f, id);
                return id;
            }
        }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int processorCount { get { return 4; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static string graphicsDeviceVendor { get { return "StandIn"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static bool supportsAccelerometer { get { return false; } }
    }

    /// <summary>Kept in memory, written to persistentDataPath/PlayerPrefs.txt by Save (and on quit).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var k = Uri.UnescapeDataString(p[1]); var v = Uri.UnescapeDataString(p[2]);
                        if (p[0] == "i") s_data[k] = int.Parse(v);
                        else if (p[0] == "f") s_data[k] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                        else s_data[k] = v;
                    }
                return s_data;
            }
        }
        internal static void Forget() { s_data = null; }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Data.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(val)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    /// <summary>
    /// TextAssets are files under the output copy of src/Resources (the last extension dropped, as Unity does);
    /// prefab paths come from the host's table; every other asset is a blank placeholder of the requested type.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance ?? typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type) { return Engine.LoadAllResources(path, type); }
        /// <summary>
        /// Nothing is unloaded here, and the returned operation is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
        /// <summary>
        /// Does nothing here. Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    /// <summary>No colliders are simulated: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, float distance) { return false; }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
        /// <summary>
        /// Starts at zero here. Unity's default gravity is 9.81 downward on y.
        /// </summary>
        public static Vector3 gravity { get; set; }
    }

    /// <summary>Editor drawing: nothing is drawn headless.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here. Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
