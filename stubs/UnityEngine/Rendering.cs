// Stand-in for the Unity engine (UnityEngine rendering: Screen, Camera, Texture/Texture2D/RenderTexture, Material, Shader, Font, Renderer,
// Light, lightmaps, RenderSettings, SystemInfo, Handheld, ParticleSystem...): plain state only, nothing is drawn. Camera maps points with simple
// projection maths on a fixed 1280x720 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280x720 in this stub; Unity reports the current screen or window size in
        /// pixels.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values here: image effects are always reported as supported and memory is always
        /// 4096 MB, where Unity reports the running device.
        /// </summary>
        public static bool supportsImageEffects => true;
        public static int systemMemorySize => 4096;
    }

    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        internal static void ClearAll() => s_All.Clear();
        public Camera() { s_All.Add(this); }

        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
        public bool orthographic;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;

        static bool Usable(Camera c) => !c.m_Destroyed && c.m_GameObject != null && c.isActiveAndEnabled && !c.m_GameObject.m_IsAsset;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { foreach (var c in s_All) if (Usable(c) && c.tag == "MainCamera") return c; return null; } }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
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
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public int width { get => m_Width; set => m_Width = value; }
        public int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTextureFormat format;
        public int depth;
        bool m_Created;
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        /// <summary>
        /// Only sets a flag and returns true; Unity allocates the texture on the GPU.
        /// </summary>
        public bool Create() => m_Created = true;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader carrying the name, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader;
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; m_Props = new Dictionary<string, object>(source.m_Props); }
        internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.m_Props = new Dictionary<string, object>(m_Props); return m; }

        T Get<T>(string n, T def) => m_Props.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetFloat(string n, float v) => m_Props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetTexture(string n, Texture v) => m_Props[n] = v;
        public Color color { get => Get("_Color", Color.white); set => m_Props["_Color"] = value; }
        public Texture mainTexture { get => Get<Texture>("_MainTex", null); set => SetTexture("_MainTex", value); }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        /// <summary>
        /// A box at the transform position sized by lossyScale, not the mesh extents Unity uses.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { m_Materials = new[] { value }; m_Instanced = false; } }
        // As in the engine, reading .material gives this renderer its own copy once.
        public Material material
        {
            get { Instance(); if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) }; return m_Materials[0]; }
            set => sharedMaterial = value;
        }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar, lightmapNear;
    }
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }
    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static Material skybox { get; set; }
    }
    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Empty body: nothing is combined, whereas Unity merges the meshes under the root for
        /// static batching.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public static class Handheld
    {
        /// <summary>
        /// Only logs the path and returns true; no movie is played.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { Debug.Log("PlayFullScreenMovie: " + path); return true; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() { isPlaying = false; time = 0f; foreach (var p in Children()) { p.isPlaying = false; p.time = 0f; } }
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            time = restart ? t : time + t;
            if (withChildren) foreach (var p in Children()) p.Simulate(t, false, restart);
        }
        IEnumerable<ParticleSystem> Children() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p; }
    }
}
