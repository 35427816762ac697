// Replacement for the BestHTTP asset's request: sends over System.Net on a worker thread and calls
// back on the engine's frame loop (EngineHost.FrameStarted), streamed fragments included.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only Get and Post are offered here, where BestHTTP also has methods such as Head, Put and
    /// Delete.
    /// </summary>
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
        SocketError,
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public class HTTPRequest
    {
        private static readonly Queue<Action> s_mainThread = new Queue<Action>();

        static HTTPRequest()
        {
            EngineHost.FrameStarted += RunCallbacks;
        }

        private static void RunCallbacks()
        {
            while (true)
            {
                Action action;
                lock (s_mainThread)
                {
                    if (s_mainThread.Count == 0)
                    {
                        return;
                    }
                    action = s_mainThread.Dequeue();
                }
                action();
            }
        }

        private static void OnMainThread(Action action)
        {
            lock (s_mainThread)
            {
                s_mainThread.Enqueue(action);
            }
        }

        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        private long m_rangeFrom = -1;
        private HttpWebRequest m_webRequest;
        private volatile bool m_aborted;
        private bool m_done;

        private readonly Uri m_uri;
        private readonly HTTPMethods m_method;
        public OnRequestFinishedDelegate Callback { get; set; }
        public OnDownloadProgressDelegate OnProgress;
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }
        public bool DisableCache { get; set; }
        public bool UseStreaming { get; set; }
        public int StreamFragmentSize { get; set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            m_uri = uri;
            m_method = methodType;
            Callback = callback;
            StreamFragmentSize = 4 * 1024;
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null)
        {
        }

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Asks for the content from this byte on (a resumed download).
        /// </summary>
        public void SetRangeHeader(long firstBytePos)
        {
            m_rangeFrom = firstBytePos;
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            // Each Send starts its own thread at once, so any number of requests to one host run
            // side by side, where BestHTTP queues requests in its manager and caps the connections
            // to each server.
            Thread worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Start();
            return this;
        }

        public void Abort()
        {
            m_aborted = true;
            HttpWebRequest webRequest = m_webRequest;
            if (webRequest != null)
            {
                webRequest.Abort();
            }
            OnMainThread(() => Finish(HTTPRequestStates.Aborted, null));
        }

        private void Finish(HTTPRequestStates state, Exception exception)
        {
            if (m_done)
            {
                return;
            }
            m_done = true;
            State = state;
            Exception = exception;
            if (Response != null)
            {
                Response.IsStreamingFinished = state == HTTPRequestStates.Finished;
            }
            if (Callback != null)
            {
                Callback(this, state == HTTPRequestStates.Finished ? Response : null);
            }
        }

        private void Run()
        {
            try
            {
                m_webRequest = (HttpWebRequest)WebRequest.Create(m_uri);
                m_webRequest.Method = m_method.ToString().ToUpperInvariant();
                // 20 seconds to connect and answer, 60 seconds for each read.
                m_webRequest.Timeout = 20000;
                // BestHTTP's Timeout bounds the whole request, 60 seconds by default, while here
                // the 60 seconds bound each read alone, so a slow download that keeps receiving
                // never times out.
                m_webRequest.ReadWriteTimeout = 60000;
                if (DisableCache)
                {
                    m_webRequest.Headers[HttpRequestHeader.CacheControl] = "no-cache";
                }
                if (m_rangeFrom >= 0)
                {
                    m_webRequest.AddRange(m_rangeFrom);
                }
                if (m_fields.Count > 0)
                {
                    StringBuilder form = new StringBuilder();
                    foreach (KeyValuePair<string, string> field in m_fields)
                    {
                        form.Append(form.Length > 0 ? "&" : string.Empty).Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? string.Empty));
                    }
                    byte[] body = Encoding.UTF8.GetBytes(form.ToString());
                    m_webRequest.ContentType = "application/x-www-form-urlencoded";
                    m_webRequest.ContentLength = body.Length;
                    using (Stream requestStream = m_webRequest.GetRequestStream())
                    {
                        requestStream.Write(body, 0, body.Length);
                    }
                }
                HttpWebResponse webResponse;
                try
                {
                    webResponse = (HttpWebResponse)m_webRequest.GetResponse();
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // An error status still carries a response with a body.
                    webResponse = (HttpWebResponse)ex.Response;
                }
                Read(webResponse);
                OnMainThread(() => Finish(HTTPRequestStates.Finished, null));
            }
            catch (Exception ex)
            {
                if (m_aborted)
                {
                    return;
                }
                HTTPRequestStates state = HTTPRequestStates.Error;
                WebException webEx = ex as WebException;
                if (webEx != null && webEx.Status == WebExceptionStatus.Timeout)
                {
                    state = Response == null ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.TimedOut;
                }
                else if (ex.InnerException is System.Net.Sockets.SocketException)
                {
                    state = HTTPRequestStates.SocketError;
                }
                OnMainThread(() => Finish(state, ex));
            }
        }

        private void Read(HttpWebResponse webResponse)
        {
            using (webResponse)
            using (Stream stream = webResponse.GetResponseStream())
            {
                HTTPResponse response = new HTTPResponse(webResponse);
                Response = response;
                int status = (int)webResponse.StatusCode;
                bool streaming = UseStreaming && status >= 200 && status < 300;
                MemoryStream whole = new MemoryStream();
                byte[] buffer = new byte[Math.Max(StreamFragmentSize, 1024)];
                long downloaded = 0;
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    downloaded += read;
                    if (!streaming)
                    {
                        whole.Write(buffer, 0, read);
                    }
                    else
                    {
                        byte[] fragment = new byte[read];
                        Buffer.BlockCopy(buffer, 0, fragment, 0, read);
                        if (response.AddFragment(fragment))
                        {
                            // The first fragment of a batch asks for a Processing call on the next frame.
                            OnMainThread(() =>
                            {
                                if (!m_done && Callback != null)
                                {
                                    State = HTTPRequestStates.Processing;
                                    Callback(this, response);
                                }
                            });
                        }
                    }
                    long total = webResponse.ContentLength;
                    OnMainThread(() =>
                    {
                        if (!m_done && OnProgress != null)
                        {
                            OnProgress(this, downloaded, total);
                        }
                    });
                    if (m_aborted)
                    {
                        return;
                    }
                }
                response.Data = streaming ? null : whole.ToArray();
            }
        }
    }
}
