// Stand-in for the Unity engine: WWW, a real HTTP GET or form POST (HttpClient, on a background task) or a file:// read
// (jar:file://PACKAGE!/assets/X, a file inside the Android package, reads PACKAGE/assets/X).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            Task.Run(() => Fetch(url, postData));
        }

        async Task Fetch(string url, byte[] postData)
        {
            try
            {
                if (string.IsNullOrEmpty(url)) throw new Exception("empty URL");
                bool jar = url.StartsWith("jar:file:", StringComparison.OrdinalIgnoreCase);
                if (jar || url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(url.IndexOf(':', jar ? 4 : 0) + 1)).Replace("!/", "/");
                    while (path.StartsWith("//")) path = path.Substring(1);
                    if (!File.Exists(path)) m_Error = "Couldn't open file " + path;
                    else m_Bytes = File.ReadAllBytes(path);
                }
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    ByteArrayContent form = postData == null ? null : new ByteArrayContent(postData);
                    if (form != null) form.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    using (HttpResponseMessage resp = await (form == null ? s_Http.GetAsync(url) : s_Http.PostAsync(url, form)))
                    {
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                else m_Error = "Unsupported URL " + url;
            }
            catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
            finally
            {
                if (m_Bytes == null) m_Bytes = new byte[0];
                m_Done = true;
            }
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Unity reports download progress between 0 and 1; this stub reports only 0 until the
        /// fetch ends, then 1.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text
        {
            get
            {
                if (!m_Done) return "";
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null) return null;
                if (m_Bundle == null) m_Bundle = AssetBundle.FromBytes(m_Bytes);
                return m_Bundle;
            }
        }
        /// <summary>
        /// Unity's Dispose aborts the request and frees its data; this stub's does nothing.
        /// </summary>
        public void Dispose() { }
        public Texture2D texture
        {
            get
            {
                // Unity decodes the downloaded image into the texture; this stub ignores the bytes
                // and gives an empty texture named after the URL.
                if (m_Texture == null) m_Texture = new Texture2D { name = m_Url };
                return m_Texture;
            }
        }
    }
}
