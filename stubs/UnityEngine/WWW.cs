// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm, AssetBundle): real HTTP through System.Net.Http (GET, or POST of the form
// fields); file:// URLs are read from disk. The request runs in the background; isDone turns true when the answer is in, and a
// coroutine yielding the WWW waits for that. Asset bundles are blank stand-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string file, string mime)> m_Files = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "standin-" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => m_Files.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\""
        };

        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    var sb = new StringBuilder();
                    foreach (var f in m_Fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields) W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in m_Files) { W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n"); ms.Write(f.data, 0, f.data.Length); W("\r\n"); }
                W("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        AssetBundle m_Bundle;
        Texture2D m_Texture;

        public string url { get; }
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string address, byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile) { m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath); return; }
                var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (post != null) req.Content = new ByteArrayContent(post);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (post != null && req.Content.Headers.ContentType == null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                using (var resp = await s_Http.SendAsync(req))
                {
                    var hs = new Dictionary<string, string> { ["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
                    foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Headers = hs;
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = (e.InnerException ?? e).Message; }
            finally { m_Done = true; }
        }

        public override bool keepWaiting => !m_Done;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : 0f;
        public float uploadProgress => m_Done ? 1f : 0f;
        public int bytesDownloaded => m_Done ? m_Bytes.Length : 0;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public int size => bytes.Length;
        public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";
        public Dictionary<string, string> responseHeaders => m_Done ? m_Headers : new Dictionary<string, string>();
        public Texture2D texture { get { if (m_Texture == null) { m_Texture = new Texture2D(); m_Texture.LoadImage(bytes); } return m_Texture; } }
        public Texture2D textureNonReadable => texture;
        public AudioClip audioClip => new AudioClip { name = url };
        public AssetBundle assetBundle => m_Bundle ??= new AssetBundle { name = url };
        public void LoadImageIntoTexture(Texture2D tex) => tex?.LoadImage(bytes);
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    public sealed class AssetBundle : Object
    {
        public Object mainAsset => null;
        public string[] GetAllAssetNames() => new string[0];
        public bool Contains(string name) => false;
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Resources.Load(name, type);
        public Object[] LoadAllAssets() => new Object[0];
        public void Unload(bool unloadAllLoadedObjects) { }
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = path };
        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle();
    }
}
