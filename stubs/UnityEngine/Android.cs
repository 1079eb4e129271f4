// Stand-in for Unity's engine (UnityEngine): AndroidJavaClass/AndroidJavaObject/AndroidJNI, dispatched to C# classes standing in for the Java side.
//
// CONTRACT for stubs/Android (the Java side):
//  * A C# class marked [UnityEngine.JavaClass("java.class.Name")] stands in for that Java class
//    (one marked so outside the Stubs assembly, e.g. in a test, takes precedence).
//  * new AndroidJavaClass(name).CallStatic(m, args) / CallStatic<T>(m, args) → its public static method m taking args.Length
//    parameters (first match by name and count; args converted to the parameter types).
//  * GetStatic<T>(f) / SetStatic<T>(f, v) → its public static field or property f.
//  * new AndroidJavaObject(name, args) → an instance through its public constructor taking args.Length parameters.
//  * obj.Call(m, args) / Call<T> / Get<T> / Set<T> → public instance method / field / property of the wrapped C# object.
//  * Results: T = AndroidJavaObject wraps the returned C# object (null stays null); other T are converted.
//    AndroidJavaObject arguments are unwrapped to their C# object before the call.
//  * Unknown class or member → AndroidJavaException ("java.lang.ClassNotFoundException: ..." / "java.lang.NoSuchMethodError: ...").
//  * Java back to C#: AndroidJavaBridge.UnitySendMessage(gameObjectName, methodName, message) queues
//    GameObject.Find(gameObjectName).SendMessage(methodName, message), delivered at the start of the next frame (any thread).
//  * Raw JNI (AndroidJNI.FindClass/GetStaticMethodID/CallStatic*Method): no classes behind it; CallStaticBooleanMethod answers false.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; private set; }
        public JavaClassAttribute(string javaClassName) { Name = javaClassName; }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal Type m_class;
        internal object m_instance;

        internal AndroidJavaObject(Type cls, object instance) { m_class = cls; m_instance = instance; }
        protected AndroidJavaObject(string className, bool noInstance) { m_class = AndroidJavaBridge.ClassFor(className); }
        public AndroidJavaObject(string className, params object[] args)
        {
            m_class = AndroidJavaBridge.ClassFor(className);
            args = AndroidJavaBridge.Unwrap(args);
            foreach (var c in m_class.GetConstructors())
            {
                object[] conv;
                if (AndroidJavaBridge.Fit(c.GetParameters(), args, out conv)) { m_instance = AndroidJavaBridge.Run(() => c.Invoke(conv)); return; }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + args.Length + " arguments");
        }

        /// <summary>The C# object standing in for the Java object (not a Unity API).</summary>
        public object Target { get { return m_instance; } }
        public IntPtr GetRawObject() { return m_instance == null ? IntPtr.Zero : new IntPtr(1); }
        public IntPtr GetRawClass() { return new IntPtr(1); }

        public void Call(string methodName, params object[] args) { AndroidJavaBridge.CallMethod(m_class, Need(), methodName, args, false); }
        public T Call<T>(string methodName, params object[] args) { return AndroidJavaBridge.As<T>(AndroidJavaBridge.CallMethod(m_class, Need(), methodName, args, false)); }
        public void CallStatic(string methodName, params object[] args) { AndroidJavaBridge.CallMethod(m_class, null, methodName, args, true); }
        public T CallStatic<T>(string methodName, params object[] args) { return AndroidJavaBridge.As<T>(AndroidJavaBridge.CallMethod(m_class, null, methodName, args, true)); }
        public T Get<T>(string fieldName) { return AndroidJavaBridge.As<T>(AndroidJavaBridge.GetMember(m_class, Need(), fieldName, false)); }
        public void Set<T>(string fieldName, T value) { AndroidJavaBridge.SetMember(m_class, Need(), fieldName, value, false); }
        public T GetStatic<T>(string fieldName) { return AndroidJavaBridge.As<T>(AndroidJavaBridge.GetMember(m_class, null, fieldName, true)); }
        public void SetStatic<T>(string fieldName, T value) { AndroidJavaBridge.SetMember(m_class, null, fieldName, value, true); }
        object Need()
        {
            if (m_instance == null) throw new AndroidJavaException("java.lang.NullPointerException: no instance of " + m_class.Name);
            return m_instance;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }

    public delegate void AndroidJavaRunnable();

    public struct jvalue { public object l; public bool z; public int i; public long j; public float f; public double d; }

    public static class AndroidJNIHelper
    {
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            var r = new jvalue[args == null ? 0 : args.Length];
            for (int i = 0; i < r.Length; i++) r[i].l = args[i];
            return r;
        }
        public static bool debug { get; set; }
    }

    /// <summary>Raw JNI: no Java classes exist behind it headless.</summary>
    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) { return AndroidJavaBridge.Lookup(name.Replace('/', '.')) != null ? new IntPtr(1) : IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return false; }
        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0; }
        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return null; }
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { }
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
        public static void ExceptionClear() { }
    }

    /// <summary>Not a Unity API: the dispatch behind AndroidJavaObject, and UnitySendMessage for the Java side.</summary>
    public static class AndroidJavaBridge
    {
        static Dictionary<string, Type> s_classes;
        static readonly Queue<string[]> s_messages = new Queue<string[]>();

        /// <summary>What UnityPlayer.UnitySendMessage does: delivered at the start of the next frame.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            lock (s_messages) s_messages.Enqueue(new[] { gameObjectName, methodName, message ?? "" });
        }

        internal static void Deliver()
        {
            string[][] batch;
            lock (s_messages) { batch = s_messages.ToArray(); s_messages.Clear(); }
            foreach (var m in batch)
            {
                var go = GameObject.Find(m[0]);
                if ((object)go == null) { Debug.LogError("UnitySendMessage: GameObject '" + m[0] + "' not found (" + m[1] + ")"); continue; }
                go.SendMessage(m[1], m[2], SendMessageOptions.RequireReceiver);
            }
        }
        internal static void Reset() { lock (s_messages) s_messages.Clear(); }

        /// <summary>The C# class standing in for a Java class name, or null.</summary>
        public static Type Lookup(string javaClassName)
        {
            if (s_classes == null)
            {
                var d = new Dictionary<string, Type>();
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null) foreach (JavaClassAttribute j in t.GetCustomAttributes(typeof(JavaClassAttribute), false))
                        {
                            Type had;   // a class outside this assembly (a test's own) wins over the stand-in here
                            if (!d.TryGetValue(j.Name, out had) || (had.Assembly == typeof(AndroidJavaBridge).Assembly && t.Assembly != had.Assembly)) d[j.Name] = t;
                        }
                }
                s_classes = d;
            }
            Type r;
            return s_classes.TryGetValue(javaClassName ?? "", out r) ? r : null;
        }

        internal static Type ClassFor(string name)
        {
            var t = Lookup(name);
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
            return t;
        }

        internal static object[] Unwrap(object[] args)
        {
            if (args == null) return new object[0];
            var r = new object[args.Length];
            for (int i = 0; i < r.Length; i++) { var j = args[i] as AndroidJavaObject; r[i] = j != null ? j.m_instance : args[i]; }
            return r;
        }

        internal static bool Fit(ParameterInfo[] ps, object[] args, out object[] conv)
        {
            conv = null;
            if (ps.Length != args.Length) return false;
            var c = new object[args.Length];
            for (int i = 0; i < args.Length; i++) if (!Engine.Convert(args[i], ps[i].ParameterType, out c[i])) return false;
            conv = c;
            return true;
        }

        internal static object Run(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }

        internal static object CallMethod(Type cls, object target, string name, object[] args, bool isStatic)
        {
            args = Unwrap(args);
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : target.GetType();
            foreach (var m in type.GetMethods(flags))
            {
                object[] conv;
                if (m.Name == name && !m.IsGenericMethodDefinition && Fit(m.GetParameters(), args, out conv))
                    return Run(() => m.Invoke(target, conv));
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + name + " with " + args.Length + " arguments");
        }

        internal static object GetMember(Type cls, object target, string name, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : target.GetType();
            var f = type.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            var p = type.GetProperty(name, flags);
            if (p != null && p.CanRead) return Run(() => p.GetValue(target, null));
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.Name + "." + name);
        }

        internal static void SetMember(Type cls, object target, string name, object value, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var type = isStatic ? cls : target.GetType();
            var j = value as AndroidJavaObject;
            if (j != null) value = j.m_instance;
            object v;
            var f = type.GetField(name, flags);
            if (f != null && Engine.Convert(value, f.FieldType, out v)) { f.SetValue(target, v); return; }
            var p = type.GetProperty(name, flags);
            if (p != null && p.CanWrite && Engine.Convert(value, p.PropertyType, out v)) { Run(() => { p.SetValue(target, v, null); return null; }); return; }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.Name + "." + name);
        }

        internal static T As<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) || typeof(T) == typeof(AndroidJavaClass))
            {
                if (value == null || value is T) return (T)value;
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            object r;
            if (!Engine.Convert(value, typeof(T), out r)) throw new AndroidJavaException("java.lang.ClassCastException: " + value.GetType().Name + " to " + typeof(T).Name);
            return (T)r;
        }
    }
}
