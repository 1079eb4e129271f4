// Stand-in for Unity's engine (UnityEngine): the player loop — object registry, life cycle, messages, invokes,
// coroutines, deferred destroy, level loading, Instantiate (clone with remapped references), scene wiring, resources,
// trigger contacts.
#pragma warning disable SYSLIB0050 // Unity's serialization rules read the [Serializable]/[NonSerialized] flags
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();   // live scene objects, creation order
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        sealed class InvokeEntry { public MonoBehaviour mb; public string name; public double due; public float rate; }
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        sealed class PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        internal sealed class PendingLoad { public string name; public bool additive; public AsyncOperation op; }
        internal static PendingLoad s_pendingLoad;
        internal static float s_levelLoadTime;
        internal static double s_clock, s_fixedClock;   // Time.time and the fixed-step clock, accumulated in double
        static int s_suspend;                           // > 0 while a scene/prefab/clone is being built: Awake waits
        static readonly List<GameObject> s_fresh = new List<GameObject>();
        internal static int s_templateMode;             // > 0: new objects are prefab templates, outside the scene
        static bool s_inFrame;
        const double Eps = 1e-4;

        // ---------------------------------------------------------------- logging
        internal static void Log(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            HostWorld.RaiseLog(type, text);
            if (!HostWorld.EchoLog) return;
            switch (type)
            {
                case LogType.Log: Console.Out.WriteLine(text); break;
                case LogType.Warning: Console.Out.WriteLine("Warning: " + text); break;
                case LogType.Exception: Console.Error.WriteLine("Exception: " + text); break;
                default: Console.Error.WriteLine("Error: " + text); break;
            }
        }

        // ---------------------------------------------------------------- registry and life cycle
        internal static void Register(GameObject go)
        {
            go.m_inWorld = s_templateMode == 0;
            if (!go.m_inWorld) return;
            Objects.Add(go);
            if (s_suspend > 0) s_fresh.Add(go);
        }

        internal static void BeginBuild() { s_suspend++; }
        internal static void EndBuild()
        {
            if (--s_suspend > 0) return;
            s_suspend = 0;
            var fresh = s_fresh.ToArray();
            s_fresh.Clear();
            foreach (var go in fresh)
            {
                if (go.m_destroyed || !go.m_inWorld || !go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && !mb.m_awoken && go.activeInHierarchy) AwakeOne(mb);
                }
            }
        }

        static void AwakeOne(MonoBehaviour mb)
        {
            if (mb.m_awoken) return;
            mb.m_awoken = true;
            Call(mb, "Awake");
            if (!mb.m_destroyed && mb.m_Enabled && mb.m_gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_destroyed) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type); return null;
            }
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && (object)go.GetComponent(t) == null) AddComponent(go, t);
            var c = CreateComponent(go, type);
            var mb = c as MonoBehaviour;
            if (mb != null && go.m_inWorld)
            {
                if (s_suspend > 0) s_fresh.Add(go);
                else if (go.activeInHierarchy) AwakeOne(mb);
            }
            return c;
        }

        static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_gameObject = go;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { if (ctor != null) ctor.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            go.m_components.Add(c);
            if (c is MonoBehaviour && go.m_inWorld) s_behaviours.Add((MonoBehaviour)c);
            if (c is Collider && go.m_inWorld) s_colliders.Add((Collider)c);
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_activeSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_activeSelf = value;
            ActiveMaybeChanged(go, was);
        }

        internal static void ActiveMaybeChanged(GameObject go, bool was)
        {
            if (!go.m_inWorld || go.m_destroyed) return;
            bool now = go.activeInHierarchy;
            if (was != now) Propagate(go, now);
        }

        static void Propagate(GameObject go, bool now)
        {
            foreach (var c in go.m_components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed || go.activeInHierarchy != now) continue;
                if (now)
                {
                    if (!mb.m_awoken) { if (s_suspend == 0) AwakeOne(mb); else s_fresh.Add(go); }
                    else if (mb.m_Enabled) Call(mb, "OnEnable");
                }
                else
                {
                    if (mb.m_awoken && mb.m_Enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (var t in go.transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf && !t.m_destroyed) Propagate(t.m_gameObject, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.m_awoken || mb.m_destroyed || !mb.m_gameObject.m_inWorld || !mb.m_gameObject.activeInHierarchy) return;
            Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        // ---------------------------------------------------------------- reflection: Unity messages by name
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (byName.TryGetValue(name, out r)) return r;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return byName[name] = list.ToArray();
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            MethodInfo zero = null, one = null;
            foreach (var m in Methods(type, name))
            {
                if (m.GetParameters().Length == 0) { if (zero == null) zero = m; }
                else if (one == null) one = m;
            }
            return withArg ? (one ?? zero) : (zero ?? one);
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_noArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>The method of that name taking no parameters, or null (cached: the per-frame callbacks).</summary>
        static MethodInfo NoArg(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_noArg.TryGetValue(type, out byName)) s_noArg[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            foreach (var x in Methods(type, name)) if (x.GetParameters().Length == 0) { m = x; break; }
            return byName[name] = m;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = NoArg(mb.GetType(), name);
            return m == null ? null : Invoke(mb, m, null, false);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
        {
            object[] args = null;
            var ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object v;
                if (!Convert(arg, ps[0].ParameterType, out v))
                {
                    Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": argument " + arg + " does not fit " + ps[0].ParameterType.Name);
                    return null;
                }
                args = new[] { v };
            }
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static bool Convert(object value, Type to, out object result)
        {
            result = null;
            if (value == null) { if (to.IsValueType) result = Activator.CreateInstance(to); return true; }
            if (to.IsInstanceOfType(value)) { result = value; return true; }
            try
            {
                if (to.IsEnum) result = value is string ? Enum.Parse(to, (string)value, true) : Enum.ToObject(to, value);
                else result = System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception) { return false; }
        }

        internal static void Send(GameObject go, string method, object value, bool hasArg, SendMessageOptions options, int direction)
        {
            if (go.m_destroyed) return;
            var targets = new List<GameObject>();
            if (direction > 0) CollectTree(go, targets);
            else for (var t = go.transform; (object)t != null; t = direction < 0 ? t.m_parent : null) targets.Add(t.m_gameObject);
            bool found = false;
            foreach (var target in targets)
            {
                if (target.m_destroyed || !target.activeInHierarchy) continue;   // messages do not reach inactive objects
                foreach (var c in target.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    var m = FindMethod(mb.GetType(), method, hasArg);
                    if (m == null) continue;
                    found = true;
                    Invoke(mb, m, value, hasArg);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var t in go.transform.m_children) CollectTree(t.m_gameObject, into);
        }

        // ---------------------------------------------------------------- Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { mb = mb, name = name, due = s_clock + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) { s_invokes.RemoveAll(e => ReferenceEquals(e.mb, mb) && (name == null || e.name == name)); }
        internal static bool IsInvoking(MonoBehaviour mb, string name) { return s_invokes.Exists(e => ReferenceEquals(e.mb, mb) && (name == null || e.name == name)); }

        static void RunInvokes()
        {
            foreach (var e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e)) continue;
                if (e.mb.m_destroyed) { s_invokes.Remove(e); continue; }
                if (s_clock + Eps < e.due) continue;
                if (e.rate > 0f) e.due += e.rate; else s_invokes.Remove(e);
                var m = NoArg(e.mb.GetType(), e.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
                else Invoke(e.mb, m, null, false);
            }
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (mb.m_destroyed || !mb.m_gameObject.m_inWorld || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = mb, m_routine = routine, m_name = name };
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.m_done) return;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.m_stopped) return;
            if (!more) { Finish(c); return; }
            var y = c.m_routine.Current;
            c.m_yieldFrame = Time.s_frameCount; c.m_waitOn = null; c.m_kind = 0;
            // A yielded value of a type not tested below resumes in the next frame's coroutine
            // pass after Update. That includes Unity's WaitForFixedUpdate, which in Unity resumes
            // after the next fixed step instead.
            if (y is WaitForSeconds) { c.m_kind = 1; c.m_until = (float)(s_clock + ((WaitForSeconds)y).m_Seconds); }
            else if (y is WaitForEndOfFrame) c.m_kind = 2;
            else if (y is Coroutine || y is IEnumerator)
            {
                var child = y as Coroutine ?? StartCoroutine(c.m_owner, (IEnumerator)y, null);
                if (child != null && !child.m_done)
                {
                    c.m_kind = 3;
                    if (child.m_waiters == null) child.m_waiters = new List<Coroutine>();
                    child.m_waiters.Add(c);
                }
            }
            else if (y is WWW || y is AsyncOperation) { c.m_kind = 4; c.m_waitOn = y; }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_coroutines.Remove(c);
            var waiters = c.m_waiters;
            c.m_waiters = null;
            if (waiters == null) return;
            foreach (var w in waiters) if (!w.m_done && Alive(w)) Step(w);
        }

        static bool Alive(Coroutine c) { return !c.m_owner.m_destroyed && c.m_owner.m_gameObject.activeInHierarchy; }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var c in s_coroutines.ToArray())
                if (ReferenceEquals(c.m_owner, mb) && which(c)) { c.m_stopped = c.m_done = true; s_coroutines.Remove(c); }
        }

        static bool IsDone(object o)
        {
            var w = o as WWW;
            if (w != null) return w.isDone;
            var a = o as AsyncOperation;
            return a == null || a.isDone;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            int frame = Time.s_frameCount;
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (!Alive(c)) { c.m_stopped = c.m_done = true; s_coroutines.Remove(c); continue; }
                bool go;
                if (endOfFrame) go = c.m_kind == 2;
                else switch (c.m_kind)
                {
                    case 0: go = c.m_yieldFrame < frame; break;
                    case 1: go = c.m_yieldFrame < frame && s_clock + Eps >= c.m_until; break;
                    case 4: go = c.m_yieldFrame < frame && IsDone(c.m_waitOn); break;
                    default: go = false; break;
                }
                if (go) Step(c);
            }
        }

        // ---------------------------------------------------------------- the frame
        internal static void RunFrame()
        {
            if (s_inFrame) throw new InvalidOperationException("RunFrame inside a frame");
            s_inFrame = true;
            try
            {
                Time.s_frameCount++;
                // Each frame moves the clock forward by the fixed Time.FrameLength times
                // timeScale, whatever time has really passed. In Unity the step follows the
                // measured time between frames.
                s_clock += Time.FrameLength * Time.s_timeScale;
                Time.s_time = (float)s_clock;
                // Real time here is the frame count times FrameLength. It ignores timeScale but
                // still advances at the fixed per-frame pace. Unity's realtimeSinceStartup reads
                // the wall clock instead.
                Time.s_realtime = Time.s_frameCount * Time.FrameLength;
                AndroidJavaBridge.Deliver();
                for (int round = 0; round < 8; round++)
                {
                    bool any = false;
                    foreach (var mb in s_behaviours.ToArray())
                    {
                        if (mb.m_started || !Ready(mb)) continue;
                        mb.m_started = any = true;
                        var r = Call(mb, "Start") as IEnumerator;
                        if (r != null) StartCoroutine(mb, r, null);
                    }
                    if (!any) break;
                }
                Time.s_inFixed = true;
                try
                {
                    while (s_fixedClock + Time.fixedDeltaTime <= s_clock + Eps && Time.fixedDeltaTime > 0f)
                    {
                        s_fixedClock += Time.fixedDeltaTime;
                        Pass("FixedUpdate");
                    }
                }
                finally { Time.s_inFixed = false; }
                // Trigger contacts are tested once per frame, after all fixed steps, from bounds
                // overlap alone, and Triggers sends only OnTriggerEnter. Unity tests contacts in
                // each physics step and also sends OnTriggerStay and OnTriggerExit.
                Triggers();
                Pass("Update");
                RunInvokes();
                RunCoroutines(false);
                Pass("LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                RunLoad();
                // What the new scene's Awake destroyed is gone before the next frame, as in Unity.
                RunDestroys();
            }
            finally { s_inFrame = false; }
        }

        static readonly List<Collider> s_colliders = new List<Collider>();
        static HashSet<Tuple<Collider, Collider>> s_touching = new HashSet<Tuple<Collider, Collider>>();

        /// <summary>The physics step's trigger contacts: two enabled colliders of active objects, one of them a trigger and one
        /// on a Rigidbody, whose bounds come to overlap each get OnTriggerEnter with the other, once until they part.</summary>
        static void Triggers()
        {
            s_colliders.RemoveAll(c => c.m_destroyed);
            var live = s_colliders.FindAll(c => c.enabled && c.m_gameObject.activeInHierarchy);
            var body = live.ConvertAll(c => (object)c.attachedRigidbody != null);
            var now = new HashSet<Tuple<Collider, Collider>>();
            if (body.Contains(true))
                for (int i = 0; i < live.Count; i++)
                    for (int j = i + 1; j < live.Count; j++)
                    {
                        Collider a = live[i], b = live[j];
                        if (!a.isTrigger && !b.isTrigger || !body[i] && !body[j] || !a.bounds.Intersects(b.bounds)) continue;
                        if (!now.Add(Tuple.Create(a, b)) || s_touching.Contains(Tuple.Create(a, b))) continue;
                        Send(a.m_gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver, 0);
                        Send(b.m_gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver, 0);
                    }
            s_touching = now;
        }

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_awoken && mb.m_Enabled && mb.m_gameObject.m_inWorld && mb.m_gameObject.activeInHierarchy;
        }

        static void Pass(string name)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (mb.m_started && Ready(mb)) Call(mb, name);
        }

        internal static void Broadcast(string name, object arg, bool hasArg)
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                if (mb.m_destroyed || !mb.m_awoken || !mb.m_gameObject.activeInHierarchy) continue;
                foreach (var m in Methods(mb.GetType(), name))
                    if (m.GetParameters().Length == (hasArg ? 1 : 0)) { Invoke(mb, m, arg, hasArg); break; }
            }
        }

        // ---------------------------------------------------------------- destroy
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj.m_destroyed) return;
            s_destroys.Add(new PendingDestroy { obj = obj, due = s_clock + Math.Max(0f, t) });
        }

        static void RunDestroys()
        {
            foreach (var d in s_destroys.ToArray())
                if (s_clock + Eps >= d.due) { s_destroys.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            var owner = o as GameObject ?? ((o is Component) ? ((Component)o).m_gameObject : null);
            if ((object)owner != null && !owner.m_inWorld && s_templateMode == 0)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            var go = o as GameObject;
            if (go != null) { DestroyTree(go); return; }
            if (o is Transform) { Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead."); return; }
            var c = o as Component;
            if (c == null) { o.m_destroyed = true; return; }
            var mb = c as MonoBehaviour;
            if (mb != null && mb.m_awoken && c.m_gameObject.m_inWorld)
            {
                if (mb.m_Enabled && c.m_gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
            if (mb != null) Forget(mb);
        }

        static void DestroyTree(GameObject root)
        {
            var all = new List<GameObject>();
            CollectTree(root, all);
            var active = all.ConvertAll(g => g.activeInHierarchy);
            for (int i = 0; i < all.Count; i++)
                foreach (var c in all[i].m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && mb.m_awoken && all[i].m_inWorld && mb.m_Enabled && active[i]) Call(mb, "OnDisable");
                }
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && mb.m_awoken && g.m_inWorld) Call(mb, "OnDestroy");
                }
            var p = root.transform.m_parent;
            if ((object)p != null) { p.m_children.Remove(root.transform); root.transform.m_parent = null; }
            foreach (var g in all)
            {
                g.m_destroyed = true; g.m_inWorld = false;
                foreach (var c in g.m_components) { c.m_destroyed = true; var mb = c as MonoBehaviour; if (mb != null) Forget(mb); }
            }
            Objects.RemoveAll(g => g.m_destroyed);
        }

        static void Forget(MonoBehaviour mb)
        {
            s_behaviours.Remove(mb);
            StopCoroutines(mb, x => true);
            CancelInvoke(mb, null);
        }

        // ---------------------------------------------------------------- levels
        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            var op = new AsyncOperation(false);
            if (HostWorld.SceneIndex(name) < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            s_pendingLoad = new PendingLoad { name = name, additive = additive, op = op };
            return op;
        }

        static void RunLoad()
        {
            var p = s_pendingLoad;
            if (p == null) return;
            s_pendingLoad = null;
            LoadNow(p.name, p.additive);
            p.op.m_isDone = true;
        }

        internal static bool LoadNow(string name, bool additive)
        {
            int index = HostWorld.SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            if (!additive)
                foreach (var root in Roots())
                    if (!root.m_keepOnLoad) DestroyNow(root);
            bool first = Application.s_loadedLevel < 0;
            Application.s_loadedLevelName = HostWorld.SceneName(index);
            Application.s_loadedLevel = index;
            s_levelLoadTime = (float)s_clock;
            BeginBuild();
            try { HostWorld.BuildScene(index); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndBuild(); }
            if (!first) Broadcast("OnLevelWasLoaded", index, true);   // as in Unity, not for the first scene
            return true;
        }

        internal static List<GameObject> Roots() { return Objects.FindAll(g => (object)g.transform.m_parent == null); }

        // ---------------------------------------------------------------- find
        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path[0] == '/';
            var parts = path.Trim('/').Split('/');
            foreach (var go in Objects)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.transform.m_parent;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    if ((object)t == null || t.m_gameObject.name != parts[i]) ok = false;
                    else t = t.m_parent;
                }
                if (ok && (!rooted || (object)t == null)) return go;
            }
            return null;
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var r = new List<Object>();
            foreach (var go in Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                else foreach (var c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
                if (firstOnly && r.Count > 0) break;
            }
            return r;
        }

        internal static Array TypedArray<T>(List<T> items, Type type)
        {
            var a = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
            return a;
        }

        internal static Transform TransformOf(Object o)
        {
            var go = o as GameObject;
            if ((object)go != null) return go.transform;
            var c = o as Component;
            return (object)c == null ? null : c.transform;
        }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type t;
            if (s_types.TryGetValue(name, out t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var x in types)
                    if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            return s_types[name] = t;
        }

        // ---------------------------------------------------------------- Instantiate
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component) srcGo = ((Component)original).m_gameObject;
            if ((object)srcGo == null)
            {
                var a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return a;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            int templateMode = s_templateMode;
            s_templateMode = 0;
            BeginBuild();
            try
            {
                clone = CloneTree(srcGo, null, map);
                foreach (var kv in map)
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
                clone.name = srcGo.name + "(Clone)";
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { s_templateMode = templateMode; EndBuild(); }
            object r;
            return map.TryGetValue(original, out r) ? (Object)r : clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
            var st = src.transform; var t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if ((object)parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            map[src] = go; map[st] = t;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = CreateComponent(go, c.GetType());
                if (go.m_inWorld && nc is MonoBehaviour) s_fresh.Add(go);
                map[c] = nc;
            }
            foreach (var ch in st.m_children.ToArray()) if (!ch.m_destroyed) CloneTree(ch.m_gameObject, t, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_serialized = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly && t.Namespace == "UnityEngine"; }

        /// <summary>The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        /// The engine's own components also keep their auto-property values.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] r;
            if (s_serialized.TryGetValue(type, out r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false)
                        || (IsEngineType(t) && f.IsDefined(typeof(CompilerGeneratedAttribute), false));
                    if (marked && Serializable(f.FieldType, 0)) list.Add(f);
                }
            return s_serialized[type] = list.ToArray();
        }

        static bool Serializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && Serializable(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && Serializable(t.GetGenericArguments()[0], 1);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t == typeof(object)) return false;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (v is string || v.GetType().IsValueType && v.GetType().IsPrimitive) return v;
            var arr = v as Array;
            if (arr != null)
            {
                var na = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsPrimitive) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            var list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (!v.GetType().IsValueType && (v.GetType().Attributes & TypeAttributes.Serializable) != 0 && depth < 7)
            {
                var copy = s_memberwiseClone.Invoke(v, null);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---------------------------------------------------------------- scene wiring
        /// <summary>Each null serialized field of a Unity-object type gets a blank placeholder: a child GameObject
        /// named after the field carrying that component (itself wired, down to depth 3), or a blank asset.</summary>
        internal static void Wire(Component c, int depth)
        {
            if ((object)c == null || depth >= 3 || IsEngineType(c.GetType())) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                if (f.GetValue(c) != null) continue;
                if (!typeof(Object).IsAssignableFrom(ft)) { f.SetValue(c, EmptyValue(ft, 0)); continue; }
                if (ft.IsAbstract || ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                // Unity leaves an unassigned object reference in a scene null. Filling it with a
                // named placeholder child, a component on one, or a blank asset is this stub's own
                // behaviour.
                if (ft == typeof(GameObject)) f.SetValue(c, Visible(Child(c, f.Name)));
                else if (ft == typeof(Transform)) f.SetValue(c, Visible(Child(c, f.Name)).transform);
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    var nc = AddComponent(Child(c, f.Name), ft);
                    if ((object)nc == null) continue;
                    f.SetValue(c, nc);
                    Wire(nc, depth + 1);
                }
                else { var a = BlankAsset(ft, f.Name); if ((object)a != null) f.SetValue(c, a); }
            }
        }

        /// <summary>As Unity's serializer leaves them: "" for strings, empty arrays and lists, new [Serializable] objects
        /// with their own such fields filled the same way (nested, as the serializer goes, 7 levels deep).</summary>
        static object EmptyValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            object v;
            try { v = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null; }
            catch (Exception) { return null; }
            if (v != null && depth < 7 && !t.IsGenericType && Serializable(t, 0))
                foreach (var f in SerializedFields(t))
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(v) == null) f.SetValue(v, EmptyValue(f.FieldType, depth + 1));
            return v;
        }

        /// <summary>A scene object the scripts hold as a bare GameObject is mostly a textured quad: it gets a MeshRenderer.</summary>
        internal static GameObject Visible(GameObject go) { AddComponent(go, typeof(MeshRenderer)); return go; }

        static GameObject Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            go.layer = owner.gameObject.layer;
            return go;
        }

        internal static Object BlankAsset(Type t, string name)
        {
            Object a;
            if (t == typeof(Texture) || t == typeof(Texture2D)) a = new Texture2D(1, 1);
            else if (t == typeof(TextAsset)) a = new TextAsset(name, null);
            else
            {
                try { a = Activator.CreateInstance(t, true) as Object; }
                catch (Exception) { return null; }
            }
            if ((object)a != null) a.name = name;
            return a;
        }

        // ---------------------------------------------------------------- resources
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> s_textExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".txt", ".csv", ".bytes", ".json", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        internal static GameObject Template(string name, Action<GameObject> build)
        {
            s_templateMode++;
            BeginBuild();
            try
            {
                var root = new GameObject(name);
                if (build != null) build(root);
                return root;
            }
            finally { EndBuild(); s_templateMode--; }
        }

        internal static Object LoadResource(string path, Type want)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            string baseName = path.Substring(path.LastIndexOf('/') + 1);
            Object a;
            var prefab = HostWorld.Prefab(path);
            if (prefab != null)
            {
                if (!s_assets.TryGetValue("prefab|" + path, out a)) s_assets["prefab|" + path] = a = Template(baseName, prefab);
                return Pick((GameObject)a, want);
            }
            if (want.IsAssignableFrom(typeof(TextAsset)))
            {
                var ta = TextAssetAt(path);
                if ((object)ta != null) return ta;
            }
            var kind = want;
            if (want == typeof(Object)) kind = HostWorld.AssetTypeFor(path) ?? typeof(GameObject);
            if (kind == typeof(TextAsset)) return null;
            string key = kind.FullName + "|" + path;
            // Unity's Resources.Load returns null when nothing is stored at the path. Here a
            // GameObject or component type with no prefab gets a freshly built template, and any
            // other non-text type gets a blank asset, rather than null.
            if (!s_assets.TryGetValue(key, out a))
            {
                if (kind == typeof(GameObject) || typeof(Component).IsAssignableFrom(kind))
                    a = Template(baseName, root => { if (kind != typeof(GameObject)) Wire(root.AddComponent(kind), 0); else Visible(root); });
                else a = BlankAsset(kind, baseName);
                s_assets[key] = a;
            }
            var go = a as GameObject;
            return (object)go != null ? Pick(go, want) : (want.IsInstanceOfType(a) ? a : null);
        }

        static Object Pick(GameObject go, Type want)
        {
            if (want.IsInstanceOfType(go)) return go;
            return typeof(Component).IsAssignableFrom(want) ? go.GetComponent(want) : null;
        }

        static TextAsset TextAssetAt(string path)
        {
            Object a;
            if (s_assets.TryGetValue("text|" + path, out a)) return (TextAsset)a;
            int slash = path.LastIndexOf('/');
            var dir = Path.Combine(HostWorld.ResourcesDir, slash < 0 ? "" : path.Substring(0, slash));
            string baseName = path.Substring(slash + 1);
            TextAsset ta = null;
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir))
                    if (s_textExt.Contains(Path.GetExtension(f)) && string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase))
                    { ta = new TextAsset(baseName, File.ReadAllBytes(f)); break; }
            if ((object)ta != null) s_assets["text|" + path] = ta;
            return ta;
        }

        internal static Object[] LoadAllResources(string path, Type type)
        {
            var r = new List<Object>();
            var dir = Path.Combine(HostWorld.ResourcesDir, (path ?? "").Replace('\\', '/').Trim('/'));
            // Only text files in this one folder are returned, and only when the requested type
            // can hold a TextAsset. Unity's Resources.LoadAll returns the folder's assets of every
            // type that matches.
            if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir))
                    if (s_textExt.Contains(Path.GetExtension(f)))
                    {
                        var ta = TextAssetAt((path.Trim('/') + "/" + Path.GetFileNameWithoutExtension(f)).Trim('/'));
                        if ((object)ta != null) r.Add(ta);
                    }
            return r.ToArray();
        }

        // ---------------------------------------------------------------- reset
        internal static void Reset()
        {
            if (s_inFrame) throw new InvalidOperationException("Reset inside a frame");
            foreach (var root in Roots())
            {
                try { DestroyNow(root); } catch (Exception e) { Debug.LogException(e); }
            }
            Objects.Clear(); s_behaviours.Clear(); s_colliders.Clear(); s_touching.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
            s_fresh.Clear(); s_suspend = 0; s_templateMode = 0; s_pendingLoad = null; s_assets.Clear();
            s_clock = 0; s_fixedClock = 0; s_levelLoadTime = 0;
            Time.Reset(); Random.Reset(); Screen.Reset(); Input.Reset(); PlayerPrefs.Forget();
            Application.s_loadedLevelName = ""; Application.s_loadedLevel = -1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
