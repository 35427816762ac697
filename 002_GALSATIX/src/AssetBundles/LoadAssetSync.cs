/*
 * Loads an asset bundle synchronously from a local path, using the runtime platform to decide how
 * the stored path is rewritten before AssetBundle.LoadFromFile is called. StartLoad overwrites
 * _strPath, so a second call starts from the already rewritten path. On Android the file's
 * existence is checked first, and a missing file returns null. The WWW helpers share the _www
 * field, which DeInit disposes and clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace AssetBundles
{
    public class LoadAssetSync
    {
        string _strPath;
        string _strRealName;
        WWW _www = null;

        private int iCountRetry = 100;

        public LoadAssetSync(string strPath, string strRealName)
        {
            _strPath = strPath;
            _strRealName = strRealName;
        }

        public AssetBundle StartLoad()
        {
            AssetBundle pAB = null;

            float beginTime = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("StartLoad Begin RealName:{0}--path:{1}, Begintime:{2} ", _strRealName, _strPath, beginTime);
            if (Application.platform == RuntimePlatform.Android)
            {
                if (IsAssetsExistAtStreamingAssets())
                {
                    // The Android file path is resolved only after the existence check has passed.
                    _strPath = Singleton<PlatformManager>.Instance.platform.GetFileAndroidPath(_strPath);

                    pAB = AssetBundle.LoadFromFile(_strPath);
                    if (pAB == null)
                    {
                        CAppLogPrint.ErrorFormat("AssetBundle.LoadFromMemory is null");
                    }
                }
                else
                {
                    CAppLogPrint.ErrorFormat("StartLoad Android------- not find !!! RealName:{0} path:{1}",_strRealName, _strPath);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _strPath = _strPath.Replace("File://", string.Empty);
                pAB = AssetBundle.LoadFromFile(_strPath);
                if (pAB == null)
                {
                    CAppLogPrint.ErrorFormat("AssetBundle.LoadFromFile is null -- path{0}", _strPath);
                }
            }
            else 
            {
                _strPath = _strPath.Replace("File:///", string.Empty);
                pAB = AssetBundle.LoadFromFile(_strPath);
            }

            float endTime = Utils.GetGameRunningTime();

            CAppLogPrint.InfoFormat("StartLoad  End Endtime:{0} dif:{1}", endTime, endTime - beginTime);
            return pAB;
        }

        IEnumerable<AssetBundle> LoadWWW()
        {
            // Nothing runs until the sequence is enumerated, and the one yielded value is the
            // assetBundle read at that moment.
            _www = new WWW(_strPath);
            yield return _www.assetBundle;
        }

        IEnumerable<bool> LoadWWWIsDone()
        {
            // Reuses any request LoadWWW already made, so isDone refers to that same download.
            if (_www == null)
                _www = new WWW(_strPath);

            yield return _www.isDone;
        }

        void DeInit()
        {
            if (_www != null)
                _www.Dispose();
            _www = null;
        }

        bool IsAssetsExistAtStreamingAssets()
        {
            // The flag passed in is true when either dynamicLoad or copyLocal7z is set.
            if (Singleton<PlatformManager>.Instance.platform.FileExist(_strPath,(ConfigData.dynamicLoad || ConfigData.copyLocal7z)))
                return true;

            CAppLogPrint.ErrorFormat("AssetBundle at path {0} doesn't exist.", _strRealName);
            return false;
        }
    }
}
