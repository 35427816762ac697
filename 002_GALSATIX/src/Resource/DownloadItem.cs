using System;
using System.Collections;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// One fetch of a URL (file:// or http://) through WWW. When it ends, IsDone turns true; a
    /// fetch without error first raises LoadCompletedEvent.
    /// </summary>
    public class DownloadItem
    {
        public string url;
        /// <summary>
        /// The name of the asset that the caller wants from the fetched bundle.
        /// </summary>
        public string realfilename;
        public WWW www;
        public event Action<DownloadItem> LoadCompletedEvent;

        private AssetBundle m_ab = null;

        public DownloadItem(string url, string realfilename)
        {
            this.url = url;
            this.realfilename = realfilename;
        }

        public bool IsDone { get; private set; }

        public float progress
        {
            get { return www == null ? 0f : www.progress; }
        }

        /// <summary>
        /// The fetched file as an asset bundle; null until the fetch ends, on error, or when the
        /// file is no bundle.
        /// </summary>
        public AssetBundle ab
        {
            get
            {
                if (m_ab == null && IsDone && www != null && string.IsNullOrEmpty(www.error))
                {
                    m_ab = www.assetBundle;
                }
                return m_ab;
            }
        }

        public IEnumerator Load()
        {
            www = new WWW(url);
            // At least one frame passes, so that the caller can subscribe to LoadCompletedEvent
            // after GetDownload even when the fetch ends at once.
            do
            {
                yield return null;
            }
            while (!www.isDone);

            if (!string.IsNullOrEmpty(www.error))
            {
                CAppLogPrint.ErrorFormat("DownloadItem {0} error: {1}", url, www.error);
            }
            else if (LoadCompletedEvent != null)
            {
                try
                {
                    LoadCompletedEvent(this);
                }
                catch (Exception e)
                {
                    CAppLogPrint.ExceptionFormat(e);
                }
            }
            IsDone = true;
        }
    }
}
