using System.Collections.Generic;

namespace Resource
{
    /// <summary>
    /// Starts the fetches and keeps each under its URL, so that asking again for a URL gives the
    /// same fetch until it is removed from the cache.
    /// </summary>
    public static class DownloadManager
    {
        private static Dictionary<string, DownloadItem> m_dicItems = new Dictionary<string, DownloadItem>();

        public static DownloadItem GetDownload(string url, string realfilename)
        {
            DownloadItem item;
            if (m_dicItems.TryGetValue(url, out item))
            {
                return item;
            }
            item = new DownloadItem(url, realfilename);
            m_dicItems.Add(url, item);
            CoroutineManager.StartCoroutine(item.Load());
            return item;
        }

        public static void RemoveDownloadItemFromCache(string url)
        {
            m_dicItems.Remove(url);
        }
    }
}
