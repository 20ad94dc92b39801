// Stand-in for the engine's web access: WWW does real HTTP (GET, or POST with a body) and file
// reads in the background and reports isDone; a coroutine that yields it waits for it. An asset
// bundle here is a JSON object that maps each asset's name to a view or a text.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            m_Task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                    HttpResponseMessage r;
                    if (postData == null) r = await s_Client.GetAsync(url);
                    else
                    {
                        ByteArrayContent content = new ByteArrayContent(postData);
                        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        r = await s_Client.PostAsync(url, content);
                    }
                    m_Bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
            });
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again, unlike
        /// Unity, which keeps the bundle in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && isDone && m_Error == null)
                {
                    try { m_Bundle = new AssetBundle(text); } catch (JsonException) { }
                }
                return m_Bundle;
            }
        }
        /// <summary>
        /// This does nothing in the stub, so a download still running keeps going. Unity's Dispose
        /// aborts it.
        /// </summary>
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        readonly JsonElement m_Root;
        internal AssetBundle(string json) { using (JsonDocument doc = JsonDocument.Parse(json)) m_Root = doc.RootElement.Clone(); }

        public Object LoadAsset(string name, Type type)
        {
            JsonElement e;
            if (!m_Root.TryGetProperty(name, out e)) return null;
            if (e.ValueKind == JsonValueKind.String) return new TextAsset { name = name, text = e.GetString() };
            return ViewBuilder.Build(e.GetRawText());
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                IPAddress a = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(x));
                return a != null ? a.ToString() : "127.0.0.1";
            }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}
