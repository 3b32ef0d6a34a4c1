// Stand-in for the Unity engine (UnityEngine rendering: Screen, Camera, Texture/Texture2D/RenderTexture, Material, Shader, Font, Renderer,
// Mesh, Light, lightmaps, RenderSettings, SystemInfo, Handheld...): plain state only, nothing is drawn. Camera maps points with simple
// projection maths on a fixed 1280x720 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
        public static int systemMemorySize => 4096;
    }

    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        internal static void ClearAll() => s_All.Clear();
        public Camera() { s_All.Add(this); }

        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1, eventMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        public bool useOcclusionCulling = true;

        static bool Usable(Camera c) => !c.m_Destroyed && c.m_GameObject != null && c.isActiveAndEnabled && !c.m_GameObject.m_IsAsset;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { foreach (var c in s_All) if (Usable(c) && c.tag == "MainCamera") return c; return null; } }
        public static Camera current => main;
        public static Camera[] allCameras => s_All.FindAll(Usable).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);
        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(rect.width * Screen.width);
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(rect.height * Screen.height);
        public float aspect { get => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; set { } }
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            if (Mathf.Abs(h) < 1E-12f) h = 1E-12f;
            return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + pixelRect.x, v.y * pixelHeight + pixelRect.y, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3((s.x - pixelRect.x) / pixelWidth, (s.y - pixelRect.y) / pixelHeight, s.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
        public void Render() { }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        Color[] Pixels => m_Pixels ??= new Color[Math.Max(0, m_Width * m_Height)];
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < m_Width && y < m_Height ? Pixels[y * m_Width + x] : Color.clear;
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
        // Only the size of a PNG is read; pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') { Resize(8, 8); return false; }
            Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
            return true;
        }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.m_Pixels = (Color[])m_Pixels?.Clone(); return t; }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTextureFormat format;
        public int depth;
        bool m_Created;
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() => m_Created = true;
        public void Release() { m_Created = false; }
        public bool IsCreated() => m_Created;
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Font : Object
    {
        public Material material;
        public string[] fontNames = new string[0];
        public bool dynamic => true;
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public sealed class Shader : Object
    {
        public int maximumLOD = -1;
        public bool isSupported => true;
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; m_Props = new Dictionary<string, object>(source.m_Props); }
        internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.m_Props = new Dictionary<string, object>(m_Props); return m; }

        T Get<T>(string n, T def) => m_Props.TryGetValue(n, out var v) && v is T t ? t : def;
        public bool HasProperty(string n) => true;
        public void SetFloat(string n, float v) => m_Props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => m_Props[n] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetColor(string n, Color v) => m_Props[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetVector(string n, Vector4 v) => m_Props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => m_Props[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => m_Props[n + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => m_Props[n + "_ST_scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public void CopyPropertiesFromMaterial(Material m) { m_Props = new Dictionary<string, object>(m.m_Props); }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount => vertices.Length;
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0]; }
        public void RecalculateBounds() { if (vertices.Length == 0) { bounds = default; return; } var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
        public void RecalculateNormals() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool castShadows, receiveShadows;
        public bool isVisible => enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { m_Materials = new[] { value }; m_Instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = value ?? new Material[0]; m_Instanced = false; } }
        // As in the engine, reading .material gives this renderer its own copy once.
        public Material material
        {
            get { Instance(); if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) }; return m_Materials[0]; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; m_Instanced = true; } }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public Transform rootBone; public Transform[] bones = new Transform[0]; }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar, lightmapNear;
        public Texture2D lightmapLight { get => lightmapFar; set => lightmapFar = value; }
        public Texture2D lightmapDir { get => lightmapNear; set => lightmapNear = value; }
    }
    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Material skybox { get; set; }
    }
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path) => PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full);
        public static bool PlayFullScreenMovie(string path, Color bgColor) => PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full);
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { Debug.Log("PlayFullScreenMovie: " + path); return true; }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        public bool playOnAwake = true, loop = true;
        public float duration = 5f, time, playbackSpeed = 1f, startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f;
        public Color startColor = Color.white;
        public bool isPlaying => m_Playing;
        public bool isStopped => !m_Playing;
        public bool isPaused { get; private set; }
        public int particleCount => 0;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Playing = false; time = 0f; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { isPaused = true; m_Playing = false; if (withChildren) foreach (var p in Children()) p.Pause(false); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
            if (withChildren) foreach (var p in Children()) p.Simulate(t, false, restart);
        }
        public bool IsAlive() => m_Playing;
        IEnumerable<ParticleSystem> Children() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p; }
    }
}
