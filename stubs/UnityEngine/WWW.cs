// Stand-in for the Unity engine (UnityEngine.dll): WWW, WWWForm, AssetBundle, Caching. file:// URLs
// read the file at once; http(s) goes through HttpClient in the background. Asset bundles can't be
// read here, so a bundle download gives no bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Http = new HttpClient();

        private static int s_Fetching;

        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                ReadFile(url);
            }
            else if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                System.Threading.Interlocked.Increment(ref s_Fetching);
                Task.Run(() => Fetch(url, postData, headers));
            }
            else
            {
                m_Error = "Cannot connect to destination host";
                m_Done = true;
            }
        }

        /// <summary>
        /// Neither version nor crc is used: nothing is cached or checked, unlike Unity, which keeps
        /// a downloaded bundle in its cache under that version and checks the CRC.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Done; }
        }

        public override bool keepWaiting
        {
            get { return !m_Done; }
        }

        public float progress
        {
            // Progress jumps from 0 to 1 only when the download finishes, unlike Unity, which
            // reports the fraction received so far.
            get { return m_Done ? 1f : 0f; }
        }

        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_Done ? m_Bytes : new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get { return Resources.DecodeText(bytes); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Done ? m_Headers : new Dictionary<string, string>(); }
        }

        // Nothing is drawn or heard: a download gives blank texture and clip objects.
        public Texture2D texture
        {
            get { return m_Done && m_Error == null ? new Texture2D(2, 2) : null; }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        public AudioClip audioClip
        {
            get { return m_Done && m_Error == null ? (AudioClip)Activator.CreateInstance(typeof(AudioClip), true) : null; }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        // The image isn't decoded: the texture keeps what it holds.
        public void LoadImageIntoTexture(Texture2D texture)
        {
        }

        /// <summary>
        /// Disposing does nothing here: a running download keeps going, unlike Unity, which aborts
        /// the request and frees it.
        /// </summary>
        public void Dispose()
        {
        }

        // "file:///dir/name?v=1" -> /dir/name.
        private void ReadFile(string address)
        {
            string path = Uri.UnescapeDataString(address.Substring(5));
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            while (path.StartsWith("//"))
            {
                path = path.Substring(1);
            }
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            if (File.Exists(path))
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            else
            {
                m_Error = "Couldn't open file " + path;
            }
            m_Done = true;
        }

        private async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address))
                {
                    string contentType = null;
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                            {
                                contentType = h.Value;
                            }
                            else
                            {
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                    }
                    if (request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await s_Http.SendAsync(request))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync();
                        Dictionary<string, string> received = new Dictionary<string, string>();
                        received["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                        {
                            received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                        {
                            received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        m_Headers = received;
                        m_Bytes = body;
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
            System.Threading.Interlocked.Decrement(ref s_Fetching);
        }

        // The http downloads still on the network.
        internal static int Fetching
        {
            get { return System.Threading.Volatile.Read(ref s_Fetching); }
        }
    }

    public sealed class WWWForm
    {
        private List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        private List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
        private readonly string m_Boundary = "stand-in-boundary-" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_Files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
                return h;
            }
        }

        // URL-encoded fields, or multipart when binary data was added.
        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    List<string> pairs = m_Fields.ConvertAll(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                MemoryStream body = new MemoryStream();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    Write(body, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                }
                foreach (Tuple<string, byte[], string, string> f in m_Files)
                {
                    Write(body, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    body.Write(f.Item2, 0, f.Item2.Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + m_Boundary + "--\r\n");
                return body.ToArray();
            }
        }

        private static void Write(MemoryStream stream, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            stream.Write(b, 0, b.Length);
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset
        {
            get { return null; }
        }

        public Object[] allAssets
        {
            get { return new Object[0]; }
        }
    }

    // Never made here: downloads give no bundle.
    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        public Object mainAsset
        {
            get { return null; }
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { m_Done = true };
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return new AssetBundleRequest { m_Done = true };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public sealed class Caching
    {
        /// <summary>
        /// Nothing is deleted here and the result is always true, unlike Unity, which clears its
        /// cache of downloaded bundles.
        /// </summary>
        public static bool CleanCache()
        {
            return true;
        }
    }
}
