// Replacement for the BestHTTP asset's response: status, headers, body and streamed fragments.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly Dictionary<string, List<string>> m_headers = new Dictionary<string, List<string>>();
        private readonly List<byte[]> m_fragments = new List<byte[]>();

        internal HTTPResponse(HttpWebResponse webResponse)
        {
            StatusCode = (int)webResponse.StatusCode;
            Message = webResponse.StatusDescription;
            foreach (string name in webResponse.Headers.AllKeys)
            {
                m_headers[name.ToLowerInvariant()] = new List<string>(webResponse.Headers.GetValues(name));
            }
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; internal set; }
        public bool IsStreamingFinished { get; internal set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); }
        }

        public string GetFirstHeaderValue(string name)
        {
            List<string> values;
            return m_headers.TryGetValue(name.ToLowerInvariant(), out values) && values.Count > 0 ? values[0] : null;
        }

        /// <summary>
        /// Keeps a fragment; true when it is the first one since the fragments were last taken.
        /// </summary>
        internal bool AddFragment(byte[] fragment)
        {
            lock (m_fragments)
            {
                m_fragments.Add(fragment);
                return m_fragments.Count == 1;
            }
        }

        /// <summary>
        /// The fragments downloaded since the last call, or null when there are none.
        /// </summary>
        public List<byte[]> GetStreamedFragments()
        {
            lock (m_fragments)
            {
                if (m_fragments.Count == 0)
                {
                    return null;
                }
                List<byte[]> taken = new List<byte[]>(m_fragments);
                m_fragments.Clear();
                return taken;
            }
        }
    }
}
