// Stand-in for Unity's WWW, WWWForm, AssetBundle and Resources: local files, jar:file APK paths, loopback HTTP, text bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        internal HttpContent ToContent() { return new FormUrlEncodedContent(m_Fields); }
    }

    /// <summary>
    /// A download: file:// paths and jar:file://dir!/assets/path (read from dir/assets/path) complete at once;
    /// http(s) to 127.0.0.1 or localhost (after EngineHost.MapHost) runs in the background; other hosts fail.
    /// </summary>
    public sealed class WWW
    {
        static readonly HttpClient s_Http = new HttpClient();
        internal static readonly Dictionary<string, string> s_HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        readonly string m_Url;
        volatile bool m_IsDone;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;
        bool m_BundleTried;

        public WWW(string url) : this(url, (HttpContent)null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.ToContent() : null)
        {
        }

        WWW(string url, HttpContent post)
        {
            m_Url = url ?? "";
            Start(post);
        }

        void Start(HttpContent post)
        {
            string url = m_Url;
            try
            {
                if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
                {
                    string rest = StripQuery(url.Substring("jar:file://".Length));
                    int bang = rest.IndexOf("!/");
                    ReadFile(bang < 0 ? rest : rest.Substring(0, bang) + "/" + rest.Substring(bang + 2));
                }
                else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    ReadFile(StripQuery(url.Substring("file://".Length)));
                }
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    Uri uri = MapHost(new Uri(url));
                    if (uri.Host == "127.0.0.1" || uri.Host == "localhost")
                    {
                        Task.Run(() => Fetch(uri, post));
                        return;
                    }
                    Finish(null, "Could not resolve host: " + uri.Host);
                }
                else
                {
                    Finish(null, "Unsupported URL: " + url);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        /// <summary>The URL with its host replaced as EngineHost.MapHost asked ("host" or "host:port").</summary>
        static Uri MapHost(Uri uri)
        {
            string target;
            if (!s_HostMap.TryGetValue(uri.Host, out target)) return uri;
            UriBuilder b = new UriBuilder(uri);
            int colon = target.LastIndexOf(':');
            b.Host = colon < 0 ? target : target.Substring(0, colon);
            if (colon >= 0) b.Port = int.Parse(target.Substring(colon + 1));
            return b.Uri;
        }

        static string StripQuery(string path)
        {
            int q = path.IndexOf('?');
            return Uri.UnescapeDataString(q < 0 ? path : path.Substring(0, q));
        }

        void ReadFile(string path)
        {
            if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
            else Finish(null, "Couldn't open file " + path);
        }

        async Task Fetch(Uri uri, HttpContent post)
        {
            try
            {
                using (HttpResponseMessage response = post != null ? await s_Http.PostAsync(uri, post) : await s_Http.GetAsync(uri))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    int code = (int)response.StatusCode;
                    Finish(body, code >= 400 ? code + " " + response.ReasonPhrase : null);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.InnerException != null ? e.InnerException.Message : e.Message);
            }
        }

        void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_IsDone = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Jumps from 0 to 1 on completion; Unity's WWW reports fractional progress while a
        /// download runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public string error { get { return m_IsDone ? m_Error : null; } }
        public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
        /// <summary>
        /// The value is ignored in this stub; Unity uses it for the priority of asset bundle
        /// decompression.
        /// </summary>
        public ThreadPriority threadPriority { set { } }

        /// <summary>The body as UTF-8 (a leading byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>The downloaded file read as a text bundle (see Loader); the same bundle on every call.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_IsDone || m_Error != null) return null;
                if (!m_BundleTried)
                {
                    m_BundleTried = true;
                    m_Bundle = AssetBundle.CreateFromMemoryImmediate(m_Bytes);
                    if (m_Bundle != null) m_Bundle.name = Path.GetFileNameWithoutExtension(StripQuery(m_Url));
                }
                return m_Bundle;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so every call downloads anew, unlike
        /// Unity, which keeps the bundle in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        /// <summary>Form-style escaping as Unity does (UTF-8): space becomes '+', other reserved bytes %xx.</summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }

    /// <summary>A bundle read from the text format described in Loader.cs.</summary>
    public sealed class AssetBundle : Object
    {
        internal AssetSource m_Source;
        bool m_Unloaded;

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            AssetSource source = AssetSource.FromBundleBytes(binary);
            if (source == null)
            {
                Debug.LogError("AssetBundle: the data is not a bundle");
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.m_Source = source;
            return bundle;
        }

        bool Usable()
        {
            if (!m_Unloaded && !m_Destroyed) return true;
            Debug.LogError("AssetBundle '" + name + "' has been unloaded");
            return false;
        }

        /// <summary>The bundle's main asset: the one named by "@main", else the first.</summary>
        public Object mainAsset { get { return Usable() ? m_Source.LoadMain() : null; } }

        public Object Load(string name, Type type) { return Usable() ? m_Source.Load(name, type) : null; }

        /// <summary>
        /// Completes before returning, with the asset already loaded; Unity loads in the background
        /// and isDone turns true later.
        /// </summary>
        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_Asset = Load(name, type);
            r.m_IsDone = true;
            return r;
        }

        /// <summary>Frees the bundle; with true, also destroys the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            if (unloadAllLoadedObjects) m_Source.DestroyLoaded();
        }
    }

    public static class Resources
    {
        static AssetSource s_Source;

        internal static void SetFolder(string folder) { s_Source = folder != null ? AssetSource.FromFolder(folder) : null; }

        /// <summary>An asset under the resources folder: "path.view", "path.asset", or any other "path.*" file as a TextAsset.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return s_Source != null ? s_Source.Load(path, systemTypeInstance) : null;
        }

        /// <summary>
        /// Frees nothing and is done at once; Unity's call unloads assets no longer referenced and
        /// completes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            return op;
        }
    }
}
