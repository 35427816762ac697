/*
 * Holds data records for bundle loading: a parsed dependency entry (name, hash, relative path and
 * dependency names), queued download details, an in-flight WWW download, and a loaded bundle with
 * its reference count.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssetBundles
{
    /// <summary>
    /// 依赖关系,包括hash值,资源关系
    /// </summary>
    public class AbDependencies
    {
        public string abname = string.Empty;
        public Hash128 _hash128;
        static char delimiter = '-';
        static char delimiter2 = '|';
        public List<string> _listDepend = new List<string>();
        /// <summary>
        /// 相对路径，创建AB的路径，跟AB名字一样。
        /// </summary>
        public string relativePath;

        AbDependencies(string name, string hash128, string path, string de)
        {
            abname = name;
            _hash128 = Hash128.Parse(hash128);
            relativePath = path;
            // An empty or null dependency string leaves _listDepend empty instead of holding one
            // empty name.
            if (!string.IsNullOrEmpty(de))
            {
                string[] _dependList = de.Split(delimiter2);
                _listDepend.AddRange(_dependList);
            }
        }

        public AbDependencies()
        {
        }

        /// <summary>
        /// Parses "name-hash-path" or "name-hash-path-deps", where deps are joined by '|'. For
        /// "a-h-p-b|c", the result has name a, a hash parsed from h, path p and dependencies b and
        /// c; any parts after the fourth are ignored.
        /// </summary>
        public static AbDependencies Load(string text)
        {
            string[] split = text.Split(delimiter);
            // Text with fewer than two '-' yields null.
            if (split.Length <= 2)
            {
                return null;
            }
            if (split.Length == 3)
            {
                return new AbDependencies(split[0], split[1], split[2], string.Empty);
            }
            return new AbDependencies(split[0], split[1], split[2], split[3]);
        }
    }

    public class DownInfo_list
    {
        public string _downsKey;
        public string _url;
        public string _name;
        public int _iType;                          //保存下载时资源Type
        public Hash128 _hash128;
        public bool isManifest;
        public LoadedAssetType eType;
    }

    public class WWWDownInfo
    {
        public WWW _downWWW;
        public float _fBegin;
        public LoadedAssetType eType;
    }
    /// <summary>
    /// 加载的AB集合和计数
    /// </summary>
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        /// <summary>
        /// Starts at the count passed to the constructor; nothing in this class changes it.
        /// </summary>
        public int m_ReferencedCount;
        public string m_strRealName;
        public LoadedAssetType assetType;
        public LoadedAssetBundle(AssetBundle assetBundle, string strName, int refCount, LoadedAssetType lodType)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = refCount;
            m_strRealName = strName;
            assetType = lodType;
        }
    }
}
