// Stand-in for the Unity engine: UnityEngine.WWW and the reading of a URL (file://, an apk's
// jar:file://...!/assets/ standing for the streaming assets folder, http:// and https:// through System.Net).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_bundle;
        Texture2D m_texture;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (IsHttp(url))
            {
                ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers));
            }
            else
            {
                // A file or plain path is read right here in the constructor, so isDone is already
                // true when it returns; Unity's WWW still finishes a local file later.
                Fetch(postData, headers);
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Only 0 before the read ends and 1 after; Unity's WWW reports a fraction that rises
        /// during the download.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public string text { get { return m_done ? TextAsset.Decode(m_bytes) : ""; } }
        public override bool keepWaiting { get { return !m_done; } }

        public Texture2D texture
        {
            get
            {
                // The texture is made once and kept, even if it was loaded from the empty bytes of
                // an unfinished read; Unity makes a new Texture2D on every call.
                if (m_texture is null)
                {
                    m_texture = new Texture2D(2, 2);
                    m_texture.LoadImage(bytes);
                }
                return m_texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle is null && m_done && m_error == null)
                {
                    m_bundle = AssetBundle.LoadFromMemory(m_bytes);
                }
                return m_bundle;
            }
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                m_bytes = Read(url, postData, headers);
            }
            catch (Exception e)
            {
                WebException we = e as WebException;
                HttpWebResponse response = we == null ? null : we.Response as HttpWebResponse;
                m_error = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
            }
            m_done = true;
        }

        static bool IsHttp(string url)
        {
            return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        // The local file a URL names (file://, jar:file://...!/assets/, or a plain path).
        internal static string LocalPath(string url)
        {
            int assets = url.IndexOf("!/assets/", StringComparison.Ordinal);
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase) && assets >= 0)
            {
                return Path.Combine(EngineHost.StreamingAssetsFolder, url.Substring(assets + "!/assets/".Length));
            }
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(5).TrimStart('/');
                return Uri.UnescapeDataString(Path.IsPathRooted(path) || path.Length > 1 && path[1] == ':' ? path : "/" + path);
            }
            return url;
        }

        internal static byte[] Read(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (!IsHttp(url))
            {
                return File.ReadAllBytes(LocalPath(url));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        request.ContentType = h.Value;
                    }
                    else
                    {
                        request.Headers[h.Key] = h.Value;
                    }
                }
            }
            if (postData != null)
            {
                request.Method = "POST";
                if (request.ContentType == null)
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                }
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(postData, 0, postData.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                return ms.ToArray();
            }
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose stops a running download and frees its data.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
