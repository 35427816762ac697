/*
 * Wraps asynchronous loads from asset bundles as operations that can be polled or yielded. A
 * caller calls Update each frame until it returns false, or a coroutine yields the object itself,
 * because MoveNext keeps returning true until IsDone. Each concrete operation first waits for
 * AssetBundleManager.GetLoadedAssetBundle to return its bundle, then issues one scene or asset
 * request and reports completion and progress from that request. A download error seen while
 * waiting ends the operation early, and IsFailed is then true. The manifest variant also stores
 * the loaded manifest in ResourceManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {

        public abstract float getProgress();

        public abstract bool Update();

        public abstract bool IsDone();

        public abstract bool IsFailed();

        public abstract T GetAsset<T>() where T : UnityEngine.Object;

        public object Current
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Unity calls MoveNext each frame on a yielded operation and resumes the coroutine once
        /// IsDone turns true; Current is always null.
        /// </summary>
        public bool MoveNext()
        {
            return !IsDone();
        }


        public void Reset()
        {
        }
    }

    /// <summary>
    /// Loads a scene from a bundle, either replacing the current scenes or additively, and can
    /// report progress through a LoadingRes callback while it waits for the bundle.
    /// </summary>
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        protected string m_AssetBundleName;
        protected string m_LevelName;
        protected bool m_IsAdditive;
        protected string m_DownloadingError;
        protected AsyncOperation m_Request;
        LoadingRes.LoadingProgressCallback callBack;

        /// <summary>
        /// Both counts are set only by setCount and are read only when building the progress
        /// callback's arguments.
        /// </summary>
        int _baseCount;
        int _totalCount;

        public AssetBundleLoadLevelOperation(string assetbundleName, string levelName, bool isAdditive)
        {
            m_AssetBundleName = assetbundleName;
            m_LevelName = levelName;
            m_IsAdditive = isAdditive;
        }

        /// <summary>
        /// 注册回调
        /// </summary>
        /// <param name="call"></param>
        public void RegisterCallBack(LoadingRes.LoadingProgressCallback call)
        {
            this.callBack = call;
        }
        /// <summary>
        /// 设置个数
        /// </summary>
        /// <param name="baseCount"></param>
        /// <param name="totalcount"></param>
        public void setCount(int baseCount, int totalcount)
        {
            _baseCount = baseCount;
            _totalCount = totalcount;
        }

        /// <summary>
        /// Returns true while the bundle is not yet available and should be polled again, and false
        /// once the scene request exists; each such poll refreshes the error from
        /// GetLoadedAssetBundle so IsDone can see it.
        /// </summary>
        public override bool Update()
        {
            if (m_Request != null)
                return false;

            // The callback fires on every poll until the request starts; with a callback
            // registered, setCount must first have given a nonzero total, because _totalCount is a
            // divisor here.
            if(callBack != null)
                callBack(LoadingRes.Enum_LoadingState.Loading_SceneIng, (int)(AssetBundleManager.iDownFinishCount + _baseCount / _totalCount), string.Empty, _totalCount, AssetBundleManager.iDownFinishCount + _baseCount, string.Empty);

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                if (m_IsAdditive)
                    m_Request = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(m_LevelName, LoadSceneMode.Additive);
                else
                    m_Request = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(m_LevelName);
                return false;
            }
            else
                return true;
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
            if (m_Request == null && m_DownloadingError != null)
            {
                CAppLogPrint.ErrorFormat("DownloadingError::{0} , AssetBundleName::{1}", m_DownloadingError, m_AssetBundleName);
                return true;
            }

            return m_Request != null && m_Request.isDone;
        }

        public override bool IsFailed()
        {
            if (string.IsNullOrEmpty(m_DownloadingError))
                return false;
            return true;
        }

        public override T GetAsset<T>()
        {
            return null;
        }

        /// <summary>
        /// Stays at zero until the scene request is issued, then follows Unity's AsyncOperation
        /// progress.
        /// </summary>
        public override float getProgress()
        {
            if (m_Request != null)
                return m_Request.progress;
            else
                return 0.0f;
        }
    }

    /// <summary>
    /// Base for asset loads: no asset, zero progress, and failure meaning a non-empty download
    /// error, unless a subclass overrides them.
    /// </summary>
    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        protected string m_DownloadingError;

        public override T GetAsset<T>()
        {
            return null;
        }

        public override float getProgress()
        {
            return 0.0f;
        }

        public override bool IsFailed()
        {
            if (string.IsNullOrEmpty(m_DownloadingError))
                return false;
            return true;
        }
    }


    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected System.Type m_Type;
        protected AssetBundleRequest m_Request;
        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }
        //如果已加载返回asset,否则返回null
        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
            {
                CAppLogPrint.InfoFormat("m_AssetBundleName:{0}, m_AssetName：{1}", m_AssetBundleName, m_AssetName);
                return m_Request.asset as T;
            }
            else
                return null;
        }

        /// <summary>
        /// Uses the same polling contract as the scene load: true means keep polling for the
        /// bundle, false means the asset request has been issued.
        /// </summary>
        public override bool Update()
        {
            if (m_Request != null)
                return false;

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                // For the asset named "xracing", the bundle's first asset is loaded synchronously
                // and handed to AssetBundleManager.Load as a TextAsset before the asynchronous
                // load of the requested asset starts.
                if (m_AssetName.CompareTo("xracing") == 0)
                {
                    UnityEngine.Object[] allAssets = bundle.m_AssetBundle.LoadAllAssets();
                    TextAsset textAsset = allAssets[0] as TextAsset;
                    AssetBundleManager.Load(textAsset);
                }
                m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
            if (m_Request == null && m_DownloadingError != null)
            {
                CAppLogPrint.ErrorFormat("m_AssetBundleName:{0},m_AssetName:{1},DownloadingError:{2}",
                    m_AssetBundleName, m_AssetName, m_DownloadingError);
                return true;
            }

            return m_Request != null && m_Request.isDone;
        }

        public override float getProgress()
        {
            if (m_Request != null)
                return m_Request.progress;
            else
                return 0.0f;
        }
    }

    /// <summary>
    /// Loads an AssetBundleManifest and, once loaded, publishes it to the ResourceManager field
    /// that matches the bundle name.
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
            : base(bundleName, assetName, type)
        {
        }

        /// <summary>
        /// Unlike its base, this returns true until the manifest request has finished, so callers
        /// keep polling through the async load. For bundle "UI", the first poll after completion
        /// sets UIManifest and returns false. Names other than the five listed assign nothing.
        /// </summary>
        public override bool Update()
        {
            base.Update();

            if (m_Request != null && m_Request.isDone)
            {
                if (m_AssetBundleName.CompareTo("UI") == 0)
                    Resource.ResourceManager.UIManifest = GetAsset<AssetBundleManifest>();
                else if (m_AssetBundleName.CompareTo("Other") == 0)
                    Resource.ResourceManager.OtherManifest = GetAsset<AssetBundleManifest>();
                else if (m_AssetBundleName.CompareTo("CarData") == 0)
                    Resource.ResourceManager.CarDataManifest = GetAsset<AssetBundleManifest>();
                else if (m_AssetBundleName.CompareTo("Scenes") == 0)
                    Resource.ResourceManager.ScenceManifest = GetAsset<AssetBundleManifest>();
                else if (m_AssetBundleName.CompareTo("Picture") == 0)
                    Resource.ResourceManager.PicturesManifest = GetAsset<AssetBundleManifest>();
                return false;
            }
            else
                return true;
        }
    }
}
