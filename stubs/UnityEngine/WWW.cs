// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm, AssetBundle): real HTTP through System.Net.Http (GET, or POST of the form
// fields as application/x-www-form-urlencoded); file:// URLs are read from disk. The request runs in the background; isDone turns true
// when the answer is in, and a coroutine yielding the WWW waits for that. Asset bundles are blank stand-ins.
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
        readonly StringBuilder m_Data = new StringBuilder();
        public void AddField(string fieldName, string value) => m_Data.Append(m_Data.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data => Encoding.UTF8.GetBytes(m_Data.ToString());
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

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
                req.Headers.ConnectionClose = true;   // a request a connection: a kept one the server has dropped meanwhile fails the write
                if (post != null) req.Content = new ByteArrayContent(post);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var resp = await s_Http.SendAsync(req))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = (e.InnerException ?? e).Message; }
            finally { m_Done = true; }
        }

        public override bool keepWaiting => !m_Done;
        public bool isDone => m_Done;
        /// <summary>
        /// Only 0 or 1 here, and bytesDownloaded stays 0 until the end, where Unity reports partial
        /// progress while downloading.
        /// </summary>
        public float progress => m_Done ? 1f : 0f;
        public int bytesDownloaded => m_Done ? m_Bytes.Length : 0;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";
        public AssetBundle assetBundle => m_Bundle ??= new AssetBundle { name = url };
        public void Dispose() { }

        /// <summary>
        /// Ignores the version and caches nothing, so every call starts a fresh download.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Bundles here list no names and hold no assets of their own, and LoadAsset falls back to
        /// Resources.Load.
        /// </summary>
        public string[] GetAllAssetNames() => new string[0];
        public Object LoadAsset(string name) => Resources.Load(name);
        public Object[] LoadAllAssets() => new Object[0];
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
