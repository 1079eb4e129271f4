// Stand-in for Unity's engine (UnityEngine): cameras, renderers, materials, textures, meshes, animation, physics, audio — state only, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Render has an empty body in this stub, so nothing is drawn and no target texture changes,
    /// unlike Unity, where it renders the camera once.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f, m_Depth, m_FieldOfView = 60f, m_Near = 0.3f, m_Far = 1000f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
        public float aspect { get { var p = pixelRect; return p.height == 0 ? 1f : p.width / p.height; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        /// <summary>The first enabled camera tagged MainCamera; headless scenes carry no tags, so else the first active one.</summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in allCameras) { if (c.CompareTag("MainCamera")) return c; if ((object)any == null) any = c; }
                return any;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var r = new List<Camera>();
                foreach (var o in Engine.FindObjects(typeof(Camera), false)) { var c = (Camera)o; if (c.enabled) r.Add(c); }
                return r.ToArray();
            }
        }

        // Plain projection: orthographic cameras map the viewport onto +-orthographicSize around their position.
        float HalfH(float z) { return m_Orthographic ? m_OrthographicSize : Math.Abs(z) * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfH(v.z), w = h * aspect;
            return transform.TransformPoint(new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfH(l.z), w = h * aspect;
            return new Vector3(w == 0 ? 0 : (l.x / w + 1f) / 2f, h == 0 ? 0 : (l.y / h + 1f) / 2f, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var p = pixelRect; return new Vector3(p.width == 0 ? 0 : (s.x - p.x) / p.width, p.height == 0 ? 0 : (s.y - p.y) / p.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var a = ScreenToWorldPoint(new Vector3(s.x, s.y, m_Near));
            var b = ScreenToWorldPoint(new Vector3(s.x, s.y, m_Far));
            return new Ray(a, b - a);
        }
        public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
        public void Render() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find always returns a new Shader carrying the given name, unlike Unity, which returns
        /// null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { var s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        [SerializeField] Texture m_MainTexture;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Shader m_Shader;
        [SerializeField] Vector2 m_Offset, m_Scale = Vector2.one;
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material() { }
        /// <summary>
        /// The copy leaves out the named float, color and texture properties kept in m_props,
        /// unlike Unity, where a copied material keeps every property.
        /// </summary>
        public Material(Material source) { if ((object)source != null) { name = source.name; m_MainTexture = source.m_MainTexture; m_Color = source.m_Color; m_Shader = source.m_Shader; m_Offset = source.m_Offset; m_Scale = source.m_Scale; renderQueue = source.renderQueue; } }
        public Material(Shader shader) { m_Shader = shader; }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get; set; }
        public Vector2 mainTextureOffset { get { return m_Offset; } set { m_Offset = value; } }
        public Vector2 mainTextureScale { get { return m_Scale; } set { m_Scale = value; } }
        public void SetColor(string prop, Color c) { if (prop == "_Color") m_Color = c; else m_props[prop] = c; }
        public Color GetColor(string prop) { object v; return prop == "_Color" ? m_Color : m_props.TryGetValue(prop, out v) ? (Color)v : Color.clear; }
        public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") m_MainTexture = t; else m_props[prop] = t; }
        public Texture GetTexture(string prop) { object v; return prop == "_MainTex" ? m_MainTexture : m_props.TryGetValue(prop, out v) ? v as Texture : null; }
        public void SetFloat(string prop, float f) { m_props[prop] = f; }
        public float GetFloat(string prop) { object v; return m_props.TryGetValue(prop, out v) ? (float)v : 0f; }
        /// <summary>
        /// Only _Color, _MainTex and names already set are reported here, unlike Unity, where the
        /// answer depends on the properties the shader declares.
        /// </summary>
        public bool HasProperty(string prop) { return prop == "_Color" || prop == "_MainTex" || m_props.ContainsKey(prop); }
        /// <summary>
        /// The property name is ignored here, and the single main offset or scale is written,
        /// unlike Unity, which keeps one offset and scale for each texture property.
        /// </summary>
        public void SetTextureOffset(string prop, Vector2 o) { m_Offset = o; }
        public void SetTextureScale(string prop, Vector2 s) { m_Scale = s; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 1, m_Height = 1;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public Texture2D(int width, int height) { m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); m_pixels = new Color[m_Width * m_Height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; }
        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == m_pixels.Length) Array.Copy(colors, m_pixels, colors.Length); }
        public Color GetPixel(int x, int y) { return m_pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_pixels[y * m_Width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { m_Width = Math.Max(1, w); m_Height = Math.Max(1, h); m_pixels = new Color[m_Width * m_Height]; return true; }
        /// <summary>No image decoding headless: keeps the bytes, the size stays.</summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Always an empty array here, unlike Unity, which returns the texture encoded as PNG
        /// bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.m_pixels = (Color[])m_pixels.Clone(); return t; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped in this stub, unlike Unity, where it sets the depth
        /// buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_instanced;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && (object)gameObject != null && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>Like Unity: the first read makes the renderer's own copy of its shared materials.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material() };
                if (!m_instanced) { Instance(); }
                return m_Materials[0];
            }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_instanced = false; }
        }
        public Material[] materials { get { if (!m_instanced) Instance(); return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_instanced = true; } }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_instanced = false; } }
        void Instance()
        {
            for (int i = 0; i < m_Materials.Length; i++)
            {
                var src = m_Materials[i];
                if ((object)src == null) continue;
                m_Materials[i] = new Material(src);
                m_Materials[i].name = src.name + " (Instance)";
            }
            m_instanced = true;
        }
        /// <summary>
        /// Built from the transform's position and lossy scale here, unlike Unity, where it is the
        /// world-space box around the rendered mesh.
        /// </summary>
        public Bounds bounds { get { var t = transform; return new Bounds(t.position, t.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time { get; set; } public float startWidth { get; set; } public float endWidth { get; set; } }
    /// <summary>
    /// Both methods have empty bodies here, so no positions or count are stored, unlike Unity,
    /// where they set the line's points.
    /// </summary>
    public class LineRenderer : Renderer { public void SetPosition(int index, Vector3 p) { } public void SetVertexCount(int count) { } }
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Transform[] m_Bones = new Transform[0];
        [SerializeField] Mesh m_Mesh;
        [SerializeField] Transform m_RootBone;
        public Transform[] bones { get { return m_Bones; } set { m_Bones = value ?? new Transform[0]; } }
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public Color[] colors { get; set; }
        public Matrix4x4[] bindposes { get; set; }
        public BoneWeight[] boneWeights { get; set; }
        public int subMeshCount { get; set; }
        public Bounds bounds { get; set; }
        public Mesh() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; bindposes = new Matrix4x4[0]; boneWeights = new BoneWeight[0]; subMeshCount = 1; }
        /// <summary>
        /// Only vertices, triangles and uv are reset here; colors, bind poses and bone weights
        /// stay, unlike Unity, where Clear empties the vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        /// <summary>
        /// Both recalculations have empty bodies here, so bounds keeps whatever was assigned,
        /// unlike Unity, which computes it from the vertices.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        /// <summary>Counts the combined parts; no geometry is kept headless.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine == null ? 0 : combine.Length);
        }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
    }
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }
    public struct BoneWeight { public int boneIndex0, boneIndex1, boneIndex2, boneIndex3; public float weight0, weight1, weight2, weight3; }
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
        public static Matrix4x4 identity { get { var m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1; return m; } }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var x = q * new Vector3(s.x, 0, 0); var y = q * new Vector3(0, s.y, 0); var z = q * new Vector3(0, 0, s.z);
            var m = new Matrix4x4();
            m.m00 = x.x; m.m10 = x.y; m.m20 = x.z; m.m01 = y.x; m.m11 = y.y; m.m21 = y.z; m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z; m.m33 = 1;
            return m;
        }
        public Vector3 MultiplyPoint3x4(Vector3 p) { return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23); }
        /// <summary>
        /// No division by the fourth row here, unlike Unity, where MultiplyPoint applies the full
        /// projective transform; both give the same result only for affine matrices.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 p) { return MultiplyPoint3x4(p); }
    }
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public Mesh mesh { get { if ((object)m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip() { frameRate = 30f; }
    }

    public class AnimationState
    {
        internal Animation m_owner;
        internal float m_startTime = -1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return (object)clip == null ? 0f : clip.length; } }
        public float time { get { return m_startTime < 0 ? 0f : (Time.time - m_startTime) * speed; } set { m_startTime = Time.time - (speed == 0 ? 0 : value / speed); } }
        public float normalizedTime { get { return length <= 0 ? 1f : time / length; } set { time = value * length; } }
        internal AnimationState() { speed = 1f; weight = 1f; }
        /// <summary>Headless playback: playing from Play until the clip's length has passed on the frame clock (Loop and PingPong never end).</summary>
        internal bool playing
        {
            get
            {
                if (!enabled) return false;
                var mode = wrapMode == WrapMode.Default ? (m_owner.wrapMode == WrapMode.Default ? ((object)clip != null ? clip.wrapMode : WrapMode.Default) : m_owner.wrapMode) : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                return speed != 0 && time < length;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        // The clips and their names are what Instantiate copies; the states are rebuilt from them in a copy.
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] List<string> m_ClipNames = new List<string>();
        List<AnimationState> S
        {
            get
            {
                if (m_states.Count != m_ClipNames.Count)
                { m_states.Clear(); for (int i = 0; i < m_ClipNames.Count; i++) m_states.Add(new AnimationState { m_owner = this, clip = m_Clips[i], name = m_ClipNames[i] }); }
                return m_states;
            }
        }
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] bool m_PlayAutomatically = true;
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public AnimationState this[string name] { get { return State(name, false); } }
        AnimationState State(string name, bool create)
        {
            foreach (var s in S) if (s.name == name) return s;
            if (!create) return null;
            var c = new AnimationClip(); c.name = name;
            AddClip(c, name);
            return S[S.Count - 1];
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            S.Add(new AnimationState { m_owner = this, clip = clip, name = newName });
            m_Clips.Add(clip); m_ClipNames.Add(newName);
            if ((object)m_Animation == null) m_Animation = clip;
        }
        public void RemoveClip(string clipName)
        {
            S.RemoveAll(s => s.name == clipName);
            for (int i = m_ClipNames.Count - 1; i >= 0; i--) if (m_ClipNames[i] == clipName) { m_ClipNames.RemoveAt(i); m_Clips.RemoveAt(i); }
        }
        public AnimationClip GetClip(string name) { var s = State(name, false); return s == null ? null : s.clip; }
        public int GetClipCount() { return S.Count; }
        public bool isPlaying { get { foreach (var s in S) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { var s = State(name, false); return s != null && s.playing; }
        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return (object)m_Animation != null && Play(m_Animation.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation, false);
            if (s == null) return false;
            foreach (var o in S) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
            s.enabled = true; s.m_startTime = Time.time;
            return true;
        }
        /// <summary>
        /// Every CrossFade overload switches at once here and ignores fadeLength, unlike Unity,
        /// which fades the weights over that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        /// <summary>
        /// Here Blend enables the state and restarts it from time zero, unlike Unity, which fades
        /// its weight toward one.
        /// </summary>
        public void Blend(string animation) { var s = State(animation, false); if (s != null) { s.enabled = true; s.m_startTime = Time.time; } }
        public void Stop() { foreach (var s in S) s.enabled = false; }
        public void Stop(string name) { var s = State(name, false); if (s != null) s.enabled = false; }
        /// <summary>
        /// Sample has an empty body here, so no pose is applied to the transforms, unlike Unity.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() { return S.ToArray().GetEnumerator(); }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; }
        public bool emit { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public int particleCount { get; private set; }
        public ParticleEmitter() { enabled = true; emit = true; minEnergy = maxEnergy = 1f; }
        public void Emit() { particleCount++; }
        public void Emit(int count) { particleCount += count; }
        public void ClearParticles() { particleCount = 0; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true, m_IsTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        /// <summary>
        /// Only the same GameObject is searched here, unlike Unity, which also finds a Rigidbody on
        /// a parent.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        public virtual Bounds bounds { get { var t = transform; return new Bounds(t.position, t.lossyScale); } }
    }
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size = Vector3.one, m_Center;
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public override Bounds bounds { get { var t = transform; return new Bounds(t.TransformPoint(m_Center), Vector3.Scale(t.lossyScale, m_Size)); } }
    }
    public class SphereCollider : Collider { public float radius { get; set; } public Vector3 center { get; set; } }
    public class CapsuleCollider : Collider { public float radius { get; set; } public float height { get; set; } public Vector3 center { get; set; } }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; }
        public Rigidbody() { useGravity = true; mass = 1f; }
        /// <summary>
        /// AddForce has an empty body in this stub, so velocity never changes, unlike Unity, where
        /// the force acts in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { }
        /// <summary>
        /// The transform moves immediately here, unlike Unity, where the body moves during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public class Light : Behaviour
    {
        public Color color { get; set; }
        public float intensity { get; set; }
        public float range { get; set; }
        public LightType type { get; set; }
        public Light() { color = Color.white; intensity = 1f; range = 10f; type = LightType.Point; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; }
        public int frequency { get; set; }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        float m_start = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public AudioSource() { volume = 1f; pitch = 1f; playOnAwake = true; }
        /// <summary>Silent: playing until the clip's length has passed on the frame clock.</summary>
        public bool isPlaying { get { return m_start >= 0 && (loop || Time.time - m_start < ((object)clip == null ? 0f : clip.length)); } }
        public float time { get { return m_start < 0 ? 0f : Time.time - m_start; } set { m_start = Time.time - value; } }
        public void Play() { m_start = Time.time; }
        /// <summary>
        /// The delay is ignored here and playback starts at once, unlike Unity, which waits for
        /// that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_start = -1f; }
        /// <summary>
        /// Pause behaves as Stop here: time reads zero and Play starts from the beginning, unlike
        /// Unity, which keeps the position for resuming.
        /// </summary>
        public void Pause() { m_start = -1f; }
        /// <summary>
        /// PlayOneShot has an empty body here, so no playback state or time changes, unlike Unity,
        /// which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes ?? new byte[0]; }
        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
        /// <summary>UTF-8, a byte-order mark dropped.</summary>
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    /// <summary>Bundles are blank: their assets come from the same rules as Resources.Load (the host's prefab table, else placeholders).</summary>
    public class AssetBundle : Object
    {
        internal readonly string m_url;
        internal AssetBundle(string url) { m_url = url; name = url; }
        public Object mainAsset { get { return Load(System.IO.Path.GetFileNameWithoutExtension(m_url ?? "")); } }
        public Object Load(string name) { return Resources.Load(name); }
        public Object Load(string name, Type type) { return Resources.Load(name, type); }
        public Object LoadAsset(string name) { return Load(name); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
        /// <summary>
        /// Always true here, unlike Unity, which reports whether the bundle holds an asset of that
        /// name.
        /// </summary>
        public bool Contains(string name) { return true; }
        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
        /// <summary>
        /// The bytes are ignored, and the bundle loads through Resources.Load like every bundle in
        /// this stub, unlike Unity, which reads the assets from the given data.
        /// </summary>
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle("memory"); }
    }
}
