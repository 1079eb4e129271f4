// Stand-in for Unity's engine (UnityEngine): GameObject and Transform, the headless object tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inWorld;      // false for prefab templates and destroyed objects
        internal bool m_keepOnLoad;
        string m_tag = "Untagged";
        int m_layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            Engine.Register(this);
            if (components != null) foreach (var c in components) AddComponent(c);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer
        {
            get { return m_layer; }
            set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_layer = value; }
        }
        /// <summary>
        /// Any string is stored as the tag, and null becomes "Untagged". Unity instead throws when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined just gives false here.
        /// Unity also logs an error for such a tag.
        /// </summary>
        public bool CompareTag(string tag) { return m_tag == tag; }
        public bool isStatic { get; set; }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; (object)t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value) { Engine.SetActive(this, value); }
        /// <summary>Unity 4: get = active in the hierarchy, set = SetActive.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in transform) c.m_gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
        public Component AddComponent(string className)
        {
            var t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
            return AddComponent(t);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return Typed(Collect(type, false, false), type); }
        public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = Collect(type, true, includeInactive);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return Typed(Collect(type, true, false), type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Typed(Collect(type, true, includeInactive), type); }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(Collect(typeof(T), true, false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; (object)t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                var c = t.m_gameObject.GetComponent(typeof(T));
                if ((object)c != null) return (T)(object)c;
            }
            return default(T);
        }

        static Component[] Typed(List<Component> l, Type type) { return typeof(Component).IsAssignableFrom(type) ? (Component[])Engine.TypedArray(l, type) : l.ToArray(); }
        static T[] Cast<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }
        List<Component> Collect(Type type, bool children, bool includeInactive)
        {
            var r = new List<Component>();
            CollectInto(r, type, children, includeInactive);
            return r;
        }
        void CollectInto(List<Component> r, Type type, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy) return;
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            if (!children) return;
            foreach (var t in transform.m_children) t.m_gameObject.CollectInto(r, type, true, includeInactive);
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options, 0); }
        public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, object parameter) { Engine.Send(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, 1); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Send(this, methodName, parameter, true, options, 1); }
        public void SendMessageUpwards(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, -1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options, -1); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>First active object with that name; "a/b/c" matches a path ending there, "/a/b" from a root.</summary>
        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here and gives null. Unity throws for a
            // tag that is not defined.
            foreach (var go in Engine.Objects) if (go.m_tag == tag && go.activeInHierarchy && go.m_inWorld) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var r = new List<GameObject>();
            foreach (var go in Engine.Objects) if (go.m_tag == tag && go.activeInHierarchy && go.m_inWorld) r.Add(go);
            return r.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_LocalPosition : m_parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_LocalRotation : m_parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return (object)m_parent == null ? m_LocalScale : Vector3.Scale(m_parent.lossyScale, m_LocalScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var r = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return (object)m_parent == null ? r : m_parent.TransformPoint(r);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var p = (object)m_parent == null ? w : m_parent.InverseTransformPoint(w);
            var q = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.m_destroyed) p = null;
            if (ReferenceEquals(p, m_parent)) return;
            for (var a = p; (object)a != null; a = a.m_parent)
                if (ReferenceEquals(a, this)) { Debug.LogError("Cannot make a transform a child of itself"); return; }
            var pos = position; var rot = rotation; var scale = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            if ((object)m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if ((object)p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.ActiveMaybeChanged(m_gameObject, wasActive);
        }
        public Transform root { get { var t = this; while ((object)t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        /// <summary>
        /// A root transform always reports index 0 in this stub. Unity gives its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return (object)m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int i)
        {
            // For a root transform this stub does nothing. Unity reorders root objects within the
            // scene hierarchy.
            if ((object)m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(i, m_parent.m_children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform p) { for (var t = this; (object)t != null; t = t.m_parent) if (ReferenceEquals(t, p)) return true; return false; }
        public void DetachChildren() { foreach (var c in m_children.ToArray()) c.parent = null; }

        /// <summary>Relative path of child names ("a/b"), inactive children included.</summary>
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_children) if (c.m_gameObject.name == part && !c.m_destroyed) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        /// <summary>
        /// The stub enumerates a copy of the child list, so reparenting children inside a foreach
        /// does not skip any of them. Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }
}
