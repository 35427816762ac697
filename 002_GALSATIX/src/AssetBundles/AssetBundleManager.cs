using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Keeps the loaded asset bundles with their reference counts. A bundle is read from the
    /// folder set by SetSourceAssetBundleURL when first asked for, together with the bundles it
    /// depends on (the dependency list of the "xracing" bundle); the operations it returns are
    /// therefore done as soon as their request is.
    /// </summary>
    public class AssetBundleManager
    {
        public static float fProgress = 0f;
        public static int iDownFinishCount = 0;

        private static string m_BaseDownloadingURL = string.Empty;
        private static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        private static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
        private static Dictionary<string, AbDependencies> m_Dependencies = null;

        private static LoadingRes.LoadingProgressCallback m_call = null;
        private static int m_baseCount = 0;
        private static int m_totalCount = 0;

        public static void SetSourceAssetBundleURL(string url)
        {
            m_BaseDownloadingURL = url;
        }

        /// <summary>
        /// Loads the manifest bundle of a group. The bundle of the game's own list ("xracing") is
        /// stored under the hash of its name.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
        {
            string fileName = manifestAssetBundleName;
            if (manifestAssetBundleName == CUrlManager.Manifest_Myself_Tag)
            {
                fileName = Utils.GetMd5Str(manifestAssetBundleName) + Macros.AssetBundle_Suffix;
            }
            LoadAssetBundle(manifestAssetBundleName, fileName, manifestAssetBundleName, LoadedAssetType.AssetType_Unknow);

            AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, manifestAssetBundleName, typeof(AssetBundleManifest));
            operation.Update();
            return operation;
        }

        /// <summary>
        /// Reads the dependency list, one AbDependencies line per bundle.
        /// </summary>
        public static void Load(TextAsset textAsset)
        {
            m_Dependencies = new Dictionary<string, AbDependencies>();
            if (textAsset == null)
            {
                return;
            }
            string[] lines = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                AbDependencies dep = AbDependencies.Load(line.Trim());
                if (dep != null)
                {
                    m_Dependencies[dep.abname] = dep;
                }
            }
        }

        public static bool IsInitDepend()
        {
            return m_Dependencies != null;
        }

        public static int GetDependCount()
        {
            return m_Dependencies == null ? 0 : m_Dependencies.Count;
        }

        /// <summary>
        /// Number of bundles a bundle depends on.
        /// </summary>
        public static int GetDependCountByName(string assetBundleName)
        {
            AbDependencies dep;
            if (m_Dependencies == null || !m_Dependencies.TryGetValue(assetBundleName, out dep))
            {
                return 0;
            }
            return dep._listDepend.Count;
        }

        public static void RegisterCall(LoadingRes.LoadingProgressCallback call, int basecount, int totalcount)
        {
            m_call = call;
            m_baseCount = basecount;
            m_totalCount = totalcount;
        }

        /// <summary>
        /// The bundle if it and its dependencies are loaded; error is set when its loading failed.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
            {
                return null;
            }
            error = null;
            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return null;
            }
            foreach (string depend in GetDependencies(assetBundleName))
            {
                if (m_DownloadingErrors.TryGetValue(depend, out error))
                {
                    return null;
                }
                if (!m_LoadedAssetBundles.ContainsKey(depend))
                {
                    return null;
                }
            }
            return bundle;
        }

        /// <summary>
        /// Loads a bundle at once and returns it, null when it cannot be read.
        /// </summary>
        public static AssetBundle LoadAssetSync(string assetBundleName, string strRealName, LoadedAssetType assetType)
        {
            LoadAssetBundle(assetBundleName, assetBundleName, strRealName, assetType);
            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return bundle.m_AssetBundle;
            }
            return null;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, LoadedAssetType assetType, Type type)
        {
            LoadAssetBundle(assetBundleName, assetBundleName, assetName, assetType);
            AssetBundleLoadAssetOperationFull operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            operation.Update();
            return operation;
        }

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            LoadAssetBundle(assetBundleName, assetBundleName, levelName, LoadedAssetType.AssetType_Scene);
            AssetBundleLoadLevelOperation operation = new AssetBundleLoadLevelOperation(assetBundleName, levelName, isAdditive);
            // The progress callback divides by the total, so it is only given with one.
            if (m_call != null && m_totalCount > 0)
            {
                operation.RegisterCallBack(m_call);
                operation.setCount(m_baseCount, m_totalCount);
            }
            operation.Update();
            return operation;
        }

        public static AssetBundleLoadOperation LoadLevelAsync2(string assetBundleName, string levelName, bool isAdditive)
        {
            return LoadLevelAsync(assetBundleName, levelName, isAdditive);
        }

        /// <summary>
        /// Drops one reference; the bundle, and the bundles it depends on, are unloaded with their
        /// last reference.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            m_DownloadingErrors.Remove(assetBundleName);
            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return;
            }
            bundle.m_ReferencedCount--;
            if (bundle.m_ReferencedCount <= 0)
            {
                bundle.m_AssetBundle.Unload(unloadAllLoadedObjects);
                m_LoadedAssetBundles.Remove(assetBundleName);
            }
            foreach (string depend in GetDependencies(assetBundleName))
            {
                UnloadAssetBundle(depend, unloadAllLoadedObjects);
            }
        }

        /// <summary>
        /// Unloads every bundle but those whose asset name holds keepName (the loading screen
        /// shown meanwhile).
        /// </summary>
        public static void Clear(string keepName)
        {
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, LoadedAssetBundle> kv in m_LoadedAssetBundles)
            {
                if (kv.Value.m_strRealName == null || !kv.Value.m_strRealName.Contains(keepName))
                {
                    names.Add(kv.Key);
                }
            }
            foreach (string name in names)
            {
                m_LoadedAssetBundles[name].m_AssetBundle.Unload(false);
                m_LoadedAssetBundles.Remove(name);
            }
            m_DownloadingErrors.Clear();
        }

        private static List<string> GetDependencies(string assetBundleName)
        {
            AbDependencies dep;
            if (m_Dependencies != null && m_Dependencies.TryGetValue(assetBundleName, out dep))
            {
                return dep._listDepend;
            }
            return new List<string>();
        }

        private static void LoadAssetBundle(string assetBundleName, string fileName, string strRealName, LoadedAssetType assetType)
        {
            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle.m_ReferencedCount++;
                return;
            }
            m_DownloadingErrors.Remove(assetBundleName);

            AssetBundle ab = new LoadAssetSync(m_BaseDownloadingURL + fileName, strRealName).StartLoad();
            if (ab == null)
            {
                m_DownloadingErrors[assetBundleName] = string.Format("AssetBundle {0} not loaded from {1}", assetBundleName, m_BaseDownloadingURL);
                return;
            }
            m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(ab, strRealName, 1, assetType));
            iDownFinishCount++;

            foreach (string depend in GetDependencies(assetBundleName))
            {
                LoadAssetBundle(depend, depend, depend, assetType);
            }
        }
    }
}
