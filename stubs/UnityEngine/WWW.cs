// Stand-in for Unity's engine (UnityEngine): WWW over HttpClient (and file:// URLs), finished when constructed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] m_bytes = new byte[0];
        string m_error;
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        Texture2D m_texture;
        AssetBundle m_bundle;

        public string url { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress is only 0 or 1 here, since the request has finished by the end of the
        /// constructor; Unity's WWW reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public int bytesDownloaded { get { return m_bytes.Length; } }
        public string text { get { return m_bytes.Length == 0 ? "" : Encoding.UTF8.GetString(m_bytes); } }
        public Dictionary<string, string> responseHeaders { get { return m_headers; } }
        /// <summary>
        /// Gives a blank 1x1 texture and never decodes the downloaded bytes, whereas Unity's WWW
        /// decodes JPG or PNG data into the texture.
        /// </summary>
        public Texture2D texture { get { if ((object)m_texture == null) m_texture = new Texture2D(1, 1); return m_texture; } }
        public AssetBundle assetBundle { get { if ((object)m_bundle == null && m_error == null) m_bundle = new AssetBundle(url); return m_bundle; } }
        /// <summary>
        /// Gives a new, empty AudioClip on each read and never uses the downloaded bytes, unlike
        /// Unity, which builds the clip from the audio data.
        /// </summary>
        public AudioClip audioClip { get { return new AudioClip(); } }
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url) { Run(url, null, null); }
        public WWW(string url, byte[] postData) { Run(url, postData, null); }
        public WWW(string url, byte[] postData, Hashtable headers) { Run(url, postData, Pairs(headers)); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Run(url, postData, headers); }
        public WWW(string url, WWWForm form) { Run(url, form.data, form.headers); }

        static Dictionary<string, string> Pairs(Hashtable h)
        {
            var d = new Dictionary<string, string>();
            if (h != null) foreach (DictionaryEntry e in h) d[Convert.ToString(e.Key)] = Convert.ToString(e.Value);
            return d;
        }

        void Run(string address, byte[] postData, Dictionary<string, string> headers)
        {
            url = address;
            try
            {
                if (address != null && address.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) RunFile(address.Substring(7));
                else RunHttp(address, postData, headers);
            }
            catch (Exception e)
            {
                var inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_error = inner is System.Threading.Tasks.TaskCanceledException ? "Timed out"
                    : inner is HttpRequestException ? "Couldn't connect to server" : inner.Message;
            }
            isDone = true;
        }

        void RunFile(string path)
        {
            if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
            else m_error = "Couldn't open file " + path;
        }

        void RunHttp(string address, byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, address);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var kv in headers)
                {
                    if (kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && req.Content != null)
                    {
                        req.Content.Headers.Remove(kv.Key);
                        req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
            using (var resp = s_client.SendAsync(req).GetAwaiter().GetResult())
            {
                m_bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                int code = (int)resp.StatusCode;
                m_headers["STATUS"] = "HTTP/" + resp.Version + " " + code + " " + resp.ReasonPhrase;
                foreach (var h in resp.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                if (code < 200 || code > 299) m_error = code + " " + Reason(resp.StatusCode, resp.ReasonPhrase);
            }
        }

        /// <summary>The standard phrase ("Not Found", "Internal Server Error"), else the server's.</summary>
        static string Reason(System.Net.HttpStatusCode code, string server)
        {
            if (!Enum.IsDefined(typeof(System.Net.HttpStatusCode), code)) return server;
            var n = code.ToString();
            var sb = new StringBuilder();
            for (int i = 0; i < n.Length; i++) { if (i > 0 && char.IsUpper(n[i]) && char.IsLower(n[i - 1])) sb.Append(' '); sb.Append(n[i]); }
            return sb.ToString();
        }

        public void Dispose() { }
        /// <summary>
        /// Does nothing here, whereas Unity's WWW replaces the texture's contents with the
        /// downloaded image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }

        /// <summary>Form encoding as Unity's: lower-case hex escapes, space as '+'.</summary>
        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
        public static string UnEscapeURL(string s) { return System.Web.HttpUtility.UrlDecode(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlDecode(s, e); }
        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again; Unity keeps
        /// the bundle in its cache and reuses it for the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in m_fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value)); }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
