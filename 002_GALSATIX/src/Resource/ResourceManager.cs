/*
 * Loads, caches and releases assets for a Unity client, taking each one either from asset bundles
 * through AssetBundleManager or from Resources, as GetResLoad_Type decides from
 * ConfigData.eResSource and the LoadedAssetType range. Init_Resm_Self or Init_ResM must first
 * initialize the manifest bundles, and ManifestIsLoad checks that they have. Each load maps a name
 * and type through GetLocalResMD5Path to an asset path and a lowercase hashed bundle name. That
 * bundle name keys the shared cache _dicHaveObj, which the loaders fill through AddHaveObj and the
 * clear and release methods empty. SetSourceAssetBundleURL is one shared setting, so each load
 * sets it for its own category just before calling AssetBundleManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Object = UnityEngine.Object;
using PigeonCoopToolkit.Effects.Trails;
using System.Text;
namespace Resource
{
    public static class ResourceManager
    {
        /// <summary>
        /// Manifest for the UI bundle category. ManifestIsLoad treats a null field as not yet
        /// loaded, and GetAssetBundleManifest returns it for any type in the UI range.
        /// ClearManifest unloads its bundle, named "UI", before setting the field back to null.
        /// </summary>
        public static AssetBundleManifest UIManifest = null;

        /// <summary>
        /// Manifest for the Other category. In the reload branch of Init_ResM, the Other manifest
        /// bundle is initialized again only while this field is null.
        /// </summary>
        public static AssetBundleManifest OtherManifest = null;

        /// <summary>
        /// Manifest for the car range. That range also covers AssetType_ConfigText, even though
        /// that type's bundles sit in a separate config directory.
        /// </summary>
        public static AssetBundleManifest CarDataManifest = null;

        /// <summary>
        /// Scene manifest. ManifestIsLoad requires it only while GetResLoad_Type reports the scene
        /// type as coming from bundles.
        /// </summary>
        public static AssetBundleManifest ScenceManifest = null;

        /// <summary>
        /// Picture manifest. ManifestIsLoad requires it whenever bundle mode is on and
        /// ConfigData.selfDen is false.
        /// </summary>
        public static AssetBundleManifest PicturesManifest = null;

        /// <summary>
        /// Coroutine that sets up or reloads the single combined manifest named "xracing", found
        /// under the bundle root plus "xracing/". With bisInit true it acts only in bundle mode.
        /// Under dynamic loading it first checks that the hashed manifest file exists, and when it
        /// does not it only logs and skips initialization. With bisInit false it clears the
        /// per-category manifests and reinitializes unconditionally. In local resource mode both
        /// branches do nothing but log.
        /// </summary>
        public static IEnumerator Init_Resm_Self(bool bisInit)
        {
            
            string strRootName = GetAssetBundleRootDirectory() + "xracing/";

            CAppLogPrint.InfoFormat("---------------  Init_Resm_Self  -------- strRootName: {0} bisInit: {1}", strRootName, bisInit);
            if (bisInit)
            {
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    // The manifest file on disk is named by the hash of "xracing" plus the bundle
                    // suffix, the same naming GetLocalResMD5Path gives asset bundles. So existence
                    // is checked under that name and not under "xracing" itself.
                    string fileName = strRootName + Utils.GetMd5Str("xracing") + Macros.AssetBundle_Suffix;
                    CAppLogPrint.InfoFormat("--------------------------------------------------------------------------");
                    if (ConfigData.dynamicLoad)
                    {
                        bool bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileName, true);
                        if (bisLoad)
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is ------------------------ find {0}", fileName);
                            // The base URL is set first because Initialize receives only the bare
                            // manifest name and resolves it against this shared setting.
                            AssetBundleManager.SetSourceAssetBundleURL(strRootName);
                            var requestUI = AssetBundleManager.Initialize("xracing");
                            // Initialize can return null. Only a real operation is yielded, so the
                            // coroutine waits for the manifest to load before going on.
                            if (requestUI != null)
                                yield return requestUI;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileName);
                        }
                    }
                    else
                    {
                        AssetBundleManager.SetSourceAssetBundleURL(strRootName);
                        var requestUI = AssetBundleManager.Initialize("xracing");
                        if (requestUI != null)
                            yield return requestUI;
                    }
                }


            }
            else//卸载
            {
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    // Unloading the per-category manifest bundles and nulling their fields first
                    // means the reload does not leave stale manifests beside the combined one.
                    ClearManifest();

                    AssetBundleManager.SetSourceAssetBundleURL(strRootName);
                    var requestUI = AssetBundleManager.Initialize("xracing");
                    if (requestUI != null)
                        yield return requestUI;
                }

            }
            // Runs after either branch, so the logged dependency count reflects whatever
            // Initialize loaded, even in local mode where nothing was loaded.
            CAppLogPrint.ErrorFormat("------------------------> dependCount:{0}", AssetBundleManager.GetDependCount());
        }

        /// <summary>
        /// Coroutine that initializes, or reloads, one manifest per category: UI, Other, CarData,
        /// Picture and Scenes. Each comes from the directory GetAssetBundleDirectory gives for the
        /// category's Begin value, and each is named after the category. Every step sets the shared
        /// base URL and then yields the Initialize operation, so one category finishes before the
        /// next URL is set. Nothing happens unless ConfigData.eResSource is bundle mode.
        /// </summary>
        public static IEnumerator Init_ResM(bool bisInit)
        {
            if (bisInit)
            {
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    // Paths of the five manifest files, such as the bundle root plus "ui/UI". They
                    // are logged and, under dynamic loading, checked for existence before each
                    // Initialize.
                    string fileName = GetAssetBundleDirectory(LoadedAssetType.AssetType_UI_Begin) + "UI";

                    string fileNameO = GetAssetBundleDirectory(LoadedAssetType.AssetType_Other_Begin) + "Other";

                    string fileNameC = GetAssetBundleDirectory(LoadedAssetType.AssetType_Car_Begin) + "CarData";

                    string fileNameS = GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene_Begin) + "Scenes";

                    string fileNameP = GetAssetBundleDirectory(LoadedAssetType.AssetType_Picture_Begin) + "Picture";

                    CAppLogPrint.InfoFormat(fileName);
                    CAppLogPrint.InfoFormat(fileNameO);
                    CAppLogPrint.InfoFormat(fileNameC);
                    CAppLogPrint.InfoFormat(fileNameS);
                    CAppLogPrint.InfoFormat(fileNameP);
                    CAppLogPrint.InfoFormat("--------------------------------------------------------------------------");

                    // With dynamic loading the manifests live in downloaded local data. Each
                    // category is therefore initialized only if its manifest file is present, and
                    // a missing one is logged and skipped rather than stopping the whole sequence.
                    if (ConfigData.dynamicLoad)
                    {
                        bool bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileName, false);
                        if (bisLoad)
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is ------------------------ find {0}", fileName);
                            AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_UI_Begin));
                            var requestUI = AssetBundleManager.Initialize("UI");
                            if (requestUI != null)
                                yield return requestUI;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileName);
                        }

                        bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileNameO, false);
                        if (bisLoad)
                        {
                            AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Other_Begin));
                            var requestOther = AssetBundleManager.Initialize("Other");
                            if (requestOther != null)
                                yield return requestOther;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileNameO);
                        }

                        bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileNameC, false);
                        if (bisLoad)
                        {
                            AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Car_Begin));
                            var requestCar = AssetBundleManager.Initialize("CarData");
                            if (requestCar != null)
                                yield return requestCar;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileNameC);
                        }

                        bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileNameP, false);
                        if (bisLoad)
                        {
                            AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Picture_Begin));
                            var requestPicture = AssetBundleManager.Initialize("Picture");
                            if (requestPicture != null)
                                yield return requestPicture;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileNameP);
                        }

                        // Scenes come last and are initialized only when scene assets are set to
                        // come from bundles. GetResLoad_Type returns Res_Ab for the scene range
                        // whenever bundle mode is on.
                        if (GetResLoad_Type(LoadedAssetType.AssetType_Scene) == EResSource.Res_Ab)
                        {
                            bisLoad = Singleton<PlatformManager>.Instance.platform.FileExist(fileNameS, false);
                            if (bisLoad)
                            {
                                AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene_Begin));
                                var requestScene = AssetBundleManager.Initialize("Scenes");
                                if (requestScene != null)
                                    yield return requestScene;
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("ResourceManager first is not find {0}", fileNameS);
                            }
                        }
                    }
                    else
                    {


                        // Without dynamic loading the manifests ship inside the package, so all
                        // five are initialized without an existence check, the Scenes manifest
                        // included.
                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_UI_Begin));
                        var requestUI = AssetBundleManager.Initialize("UI");
                        if (requestUI != null)
                            yield return requestUI;

                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Other_Begin));
                        var requestOther = AssetBundleManager.Initialize("Other");
                        if (requestOther != null)
                            yield return requestOther;

                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Car_Begin));
                        var requestCar = AssetBundleManager.Initialize("CarData");
                        if (requestCar != null)
                            yield return requestCar;

                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Picture_Begin));
                        var requestPicture = AssetBundleManager.Initialize("Picture");
                        if (requestPicture != null)
                            yield return requestPicture;

                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene_Begin));
                        var requestScene = AssetBundleManager.Initialize("Scenes");
                        if (requestScene != null)
                            yield return requestScene;


                    }

                }

            }
            else
            {
                // Reload branch: ClearManifest unloads the current manifest bundles first. Then
                // UI, Other, CarData and, when served from bundles, Scenes are initialized again
                // for each manifest field that is null. The Picture manifest is not initialized in
                // this branch.
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    ClearManifest();

                    if (GetAssetBundleManifest(LoadedAssetType.AssetType_UI_Begin) == null)
                    {
                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_UI_Begin));
                        var requestUI = AssetBundleManager.Initialize("UI");
                        if (requestUI != null)
                            yield return requestUI;
                    }
                    if (GetAssetBundleManifest(LoadedAssetType.AssetType_Other_Begin) == null)
                    {
                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Other_Begin));
                        var requestOther = AssetBundleManager.Initialize("Other");
                        if (requestOther != null)
                            yield return requestOther;
                    }
                    if (GetAssetBundleManifest(LoadedAssetType.AssetType_Car_Begin) == null)
                    {
                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Car_Begin));
                        var requestCar = AssetBundleManager.Initialize("CarData");
                        if (requestCar != null)
                            yield return requestCar;
                    }

                    if (GetAssetBundleManifest(LoadedAssetType.AssetType_Scene_Begin) == null && GetResLoad_Type(LoadedAssetType.AssetType_Scene) == EResSource.Res_Ab)
                    {
                        AssetBundleManager.SetSourceAssetBundleURL(GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene_Begin));
                        var requestScene = AssetBundleManager.Initialize("Scenes");
                        if (requestScene != null)
                            yield return requestScene;
                    }
                }
            }
        }

        /// <summary>
        /// One cache entry in _dicHaveObj: the loaded object, the LoadedAssetType it was last
        /// requested as, and the asset path (the Key of the GetLocalResMD5Path pair). LoadResource
        /// and AsyncLoadResource overwrite the stored type on a cache hit.
        /// </summary>
        public class ResInfo
        {
            public Object _obj;
            public LoadedAssetType _AssetType;
            public string _realName;
        }

        /// <summary>
        /// Entry of the delayed-release queue _waitReleasAb. name.Value is the bundle name to
        /// unload, and BeginTime is in milliseconds on the Utils.GetTimeNowInMS clock. bisdel marks
        /// the entry for removal in the second pass of ReleaseAB.
        /// </summary>
        public class RealeaseInfo
        {
            public KeyValuePair<string, string> name;
            public float BeginTime;
            public bool bisdel;
        }

        #region AB包管理

        /// <summary>
        /// Shared cache keyed by the lowercase hashed bundle name from GetLocalResMD5Path, not by
        /// the caller's resource name. Two names or types that map to the same bundle therefore
        /// share one entry.
        /// </summary>
        public static Dictionary<string, ResInfo> _dicHaveObj = new Dictionary<string, ResInfo>();

        /// <summary>
        /// Queue drained by ReleaseAB, which unloads an entry's bundle once 5000 ms have passed
        /// since its BeginTime.
        /// </summary>
        public static List<RealeaseInfo> _waitReleasAb = new List<RealeaseInfo>();
        public static Dictionary<string, string> _ResList = new Dictionary<string, string>();

        public static FileVerInfoList _ServerFileVerList7z = new FileVerInfoList();

        /// <summary>
        /// Per-language cache of GetMultilingualPath results. The language name from
        /// ConfigData.defaultLan.ToString() maps to a dictionary from untranslated asset path to
        /// the chosen path, so once a result is saved the file probes for that path are not
        /// repeated in that language.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> _LanguageResource = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Loading-screen pictures taken out of _dicHaveObj by ClearSceneRes. Their bundles stay
        /// loaded until ClearLoadingUI unloads them and empties this map.
        /// </summary>
        private static Dictionary<string, Object> listImageTemp = new Dictionary<string, Object>();

        /// <summary>
        /// 添加已经存在的资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        /// <param name="AssetType"></param>
        public static void AddHaveObj(KeyValuePair<string, string> name, Object obj, LoadedAssetType AssetType)
        {
            if (!_dicHaveObj.ContainsKey(name.Value))
            {
                ResInfo tempInfo = new ResInfo();
                tempInfo._obj = obj;
                tempInfo._AssetType = AssetType;
                tempInfo._realName = name.Key;
                _dicHaveObj.Add(name.Value, tempInfo);

            }

            if (ConfigData.eResSource == EResSource.Res_LocalRes)
                return;
            if (GetResLoad_Type(AssetType) == EResSource.Res_LocalRes)
                return;
            if (AssetType >= LoadedAssetType.AssetType_UI_Begin && AssetType < LoadedAssetType.AssetType_UI_End)
                return;
            if (obj != null)
            {
                AssetBundleManager.UnloadAssetBundle(name.Value, false);
            }
        }

        /// <summary>
        /// 获取已经存在的资源
        /// </summary>
        /// <param name="nameKey"></param>
        /// <returns></returns>
        public static T GetHaveObj<T>(string nameKey) where T : Object
        {
            ResInfo tempInfo = null;
            if (_dicHaveObj.ContainsKey(nameKey))
            {
                _dicHaveObj.TryGetValue(nameKey, out tempInfo);
            }
            if (tempInfo == null)
                return null;

            return tempInfo._obj as T;
        }

        /// <summary>
        /// Precondition: nameKey must be in _dicHaveObj. For an unknown key tempInfo stays null and
        /// reading _AssetType throws. The callers here only ask after GetHaveObj has returned a
        /// non-null object for that key.
        /// </summary>
        public static LoadedAssetType GetHaveObjAssetType(string nameKey)
        {
            ResInfo tempInfo = null;
            if (_dicHaveObj.ContainsKey(nameKey))
            {
                _dicHaveObj.TryGetValue(nameKey, out tempInfo);
            }
            return tempInfo._AssetType;
        }

        /// <summary>
        /// Maps a scene name to the bundle-name keys loaded while that scene was active.
        /// LoadResource fills it under the active scene's name, and ClearSceneRes releases every
        /// scene's list except the one it is told to keep.
        /// </summary>
        public static Dictionary<string, List<string>> _dicSceneObj = new Dictionary<string, List<string>>();

        /// <summary>
        /// 将 资源和场景 绑定
        /// </summary>
        /// <param name="strScene"></param>
        /// <param name="objName"></param>
        public static void SceneBindObj(string strScene, string objName)
        {
            if (!_dicSceneObj.ContainsKey(strScene))
            {
                List<string> tempList = new List<string>();
                tempList.Add(objName);
                _dicSceneObj.Add(strScene, tempList);
            }
            else
            {
                List<string> tempList = null;
                _dicSceneObj.TryGetValue(strScene, out tempList);
                tempList.Add(objName);
            }
        }

        /// <summary>
        /// 清除场景无用资源
        /// </summary>
        /// <param name="strScene"></param>
        public static void ClearSceneRes(string strScene)
        {
            List<string> tempList = null;
            foreach (KeyValuePair<string, List<string>> value in _dicSceneObj)
            {
                // string.CompareTo returns 0 only for an equal name. So the list of the scene to
                // keep is skipped and every other list is processed.
                if (strScene.CompareTo(value.Key) != 0)
                {
                    _dicSceneObj.TryGetValue(value.Key, out tempList);
                    if (tempList != null)
                    {
                        foreach (string objName in tempList)
                        {
                            Object cachedObj = GetHaveObj<Object>(objName);
                            if (cachedObj != null)
                            {
                                if (ConfigData.eResSource == EResSource.Res_Ab)
                                {
                                    // A loading picture is removed from the cache but parked in
                                    // listImageTemp, and continue skips the unload below. Its
                                    // bundle stays loaded while the loading screen may still show
                                    // it.
                                    if (GetHaveObjAssetType(objName) == LoadedAssetType.AssetType_LoadPicture)
                                    {
                                        _dicHaveObj.Remove(objName);
                                        if (!listImageTemp.ContainsKey(objName))
                                        {
                                            listImageTemp.Add(objName, cachedObj);
                                        }
                                        continue; //不能卸载贴图
                                    }
                                    // Fonts are skipped entirely: they stay in _dicHaveObj and
                                    // their bundle is not unloaded. The list is still cleared
                                    // afterwards, so this scene no longer refers to them.
                                    if (GetHaveObjAssetType(objName) == LoadedAssetType.AssetType_Font)
                                        continue;
                                    if (GetResLoad_Type(GetHaveObjAssetType(objName)) == EResSource.Res_Ab)
                                    {
                                        // DestroyImmediate with allowDestroyingAssets true
                                        // destroys the asset object itself, so any live instance
                                        // still using it loses it. It is done only for types
                                        // GetResLoad_Type marks as bundle-sourced.
                                        Object.DestroyImmediate(cachedObj, true);
                                    }


                                }
                                cachedObj = null;
                            }

                            // The bundle is unloaded by name even when no cached object was found,
                            // which covers keys whose entry was already dropped.
                            if (ConfigData.eResSource == EResSource.Res_Ab)
                            {
                                AssetBundleManager.UnloadAssetBundle(objName, false);
                            }
                            _dicHaveObj.Remove(objName);

                        }
                        // Clearing the list keeps the scene key in _dicSceneObj with an empty
                        // list, so a later SceneBindObj for the same scene reuses it.
                        tempList.Clear();
                        GetLocalResMD5Path(value.Key, LoadedAssetType.AssetType_Scene);
                    }
                }
            }
        }

        /// <summary>
        /// 清除加载界面
        /// </summary>
        public static void ClearLoadingUI()
        {
            foreach (KeyValuePair<string, Object> image in listImageTemp)
            {
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    AssetBundleManager.UnloadAssetBundle(image.Key, false);
                }

            }
            listImageTemp.Clear();
        }

        /// <summary>
        /// 条件清除资源
        /// </summary>
        /// <param name="strResName"></param>
        /// <param name="assetType"></param>
        public static void ClearRes(string strResName, LoadedAssetType assetType)
        {
            var loadData = GetLocalResMD5Path(strResName, assetType);
            Object cachedObj = GetHaveObj<Object>(loadData.Value);
            if (cachedObj != null)
            {
                if (ConfigData.eResSource == EResSource.Res_Ab)
                {
                    if (GetResLoad_Type(assetType) == EResSource.Res_Ab)
                    {
                        // The cache may hold a different type than the one passed in, since loads
                        // overwrite the stored type, so both are checked before destroying.
                        if (GetResLoad_Type(GetHaveObjAssetType(loadData.Value)) == EResSource.Res_Ab)
                        {
                            Object.DestroyImmediate(cachedObj, true);
                        }

                    }
                }
                cachedObj = null;

                _dicHaveObj.Remove(loadData.Value);

            }

            if (ConfigData.eResSource == EResSource.Res_Ab)
            {
                AssetBundleManager.UnloadAssetBundle(loadData.Value, false);
            }
            Client.ClearMem = true;
        }

        /// <summary>
        /// Batch release for a list of loading configs; a null or empty list returns at once.
        /// Unlike the single-name version, a bundle is unloaded only when its object was found in
        /// the cache and is bundle-sourced. The unload also comes before the object is destroyed.
        /// </summary>
        public static void ClearRes(List<LoadingAssetConfig> listInfo)
        {
            if (listInfo == null)
                return;
            if (listInfo.Count <= 0)
                return;
            float f1 = AssetBundleManager.fProgress;
            for (int i = 0; i < listInfo.Count; i++)
            {
                LoadingAssetConfig config = listInfo[i];
                var loadData = GetLocalResMD5Path(config.AssetPath, config.AssetType);
                Object cachedObj = GetHaveObj<Object>(loadData.Value);
                if (cachedObj != null)
                {
                    if (ConfigData.eResSource == EResSource.Res_Ab)
                    {
                        if (GetResLoad_Type(GetHaveObjAssetType(loadData.Value)) == EResSource.Res_Ab)
                        {
                            AssetBundleManager.UnloadAssetBundle(loadData.Value, false);
                            Object.DestroyImmediate(cachedObj, true);
                        }
                    }
                    cachedObj = null;

                    _dicHaveObj.Remove(loadData.Value);
                }
            }
        }

        /// <summary>
        /// 释放AB包
        /// </summary>
        public static void ReleaseAB()
        {
            float fDelay = 5000f;
            float fNowT = Utils.GetTimeNowInMS();
            int iCount = _waitReleasAb.Count;
            CAppLogPrint.InfoFormat("ReleaseAB ----------- fNowT:{0} iCount:{1} ", fNowT, iCount);
            for (int i = 0; i < iCount; i++)
            {
                if ((_waitReleasAb[i].BeginTime + fDelay) <= fNowT)
                {
                    AssetBundleManager.UnloadAssetBundle(_waitReleasAb[i].name.Value, false);
                    _waitReleasAb[i].bisdel = true;

                }
            }

            for (int i = _waitReleasAb.Count - 1; i >= 0; i--)
            {
                if (_waitReleasAb[i].bisdel)
                    _waitReleasAb.RemoveAt(i);

            }
        }

        /// <summary>
        /// 立即释放当前UI的AB包
        /// </summary>
        /// <param name="strUIName"></param>
        public static void ReleaseAB(string strUIName, LoadedAssetType eType)
        {
            var kvpath = GetLocalResMD5Path(strUIName, eType);
            AssetBundleManager.UnloadAssetBundle(kvpath.Value, false);
        }
        #endregion

        /// <summary>
        /// 检查配置文件是否加载
        /// </summary>
        /// <returns></returns>
        public static bool ManifestIsLoad()
        {
            if (ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (ConfigData.selfDen)
                {
                    if (!AssetBundleManager.IsInitDepend())
                        return false;
                }
                else
                {
                    if (UIManifest == null || OtherManifest == null || CarDataManifest == null || PicturesManifest == null)
                    {
                        return false;
                    }

                    if (GetResLoad_Type(LoadedAssetType.AssetType_Scene) == EResSource.Res_Ab)
                    {
                        if (ScenceManifest == null)
                        {
                            return false;
                        }
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// 获取安装包内路径
        /// </summary>
        /// <returns></returns>
        public static string GetStreamingAssetsRoot()
        {

            string basePath = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                basePath = "jar:File://" + Application.dataPath + "!/assets/";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                basePath = "File://" + Application.dataPath + "/Raw/";
            }
            else
            {
                basePath = "File:///" + Application.dataPath + "/StreamingAssets/";
            }

            return basePath;

        }

        /// <summary>
        /// 获取Assetbundle组件的路径
        /// </summary>
        ///<param name="assetType">资源类型</param>
        /// <returns></returns>
        public static string GetAssetBundleDirectory(LoadedAssetType assetType)
        {
            if (assetType >= LoadedAssetType.AssetType_UI_Begin && assetType < LoadedAssetType.AssetType_UI_End)
            {
                return GetAssetBundleRootDirectory() + "ui/";
            }
            else if (assetType >= LoadedAssetType.AssetType_Car_Begin && assetType < LoadedAssetType.AssetType_Car_End)
            {
                if (assetType == LoadedAssetType.AssetType_ConfigText)
                {
                    return GetAssetBundleRootDirectory() + "config/";
                }
                else
                {
                    return GetAssetBundleRootDirectory() + "cardata/";
                }

            }
            else if (assetType >= LoadedAssetType.AssetType_Scene_Begin && assetType < LoadedAssetType.AssetType_Scene_End)
            {
                if (assetType >= LoadedAssetType.AssetType_Scene_Part_Begin &&
                    assetType < LoadedAssetType.AssetType_Scene_Part_End)
                {

                    return GetAssetBundleRootDirectory() + "scenepart/";
                }
                else
                {
                    return GetAssetBundleRootDirectory() + "scenes/";
                }
            }
            else if (assetType >= LoadedAssetType.AssetType_Other_Begin && assetType < LoadedAssetType.AssetType_Other_End)
            {
                return GetAssetBundleRootDirectory() + "other/";
            }
            else if (assetType >= LoadedAssetType.AssetType_Picture_Begin && assetType < LoadedAssetType.AssetType_Picture_End)
            {
                return GetAssetBundleRootDirectory() + "picture/";
            }

            else
            {
                return GetAssetBundleRootDirectory() + "Error/";
            }
        }

        public static string GetAssetBundleRootDirectory()
        {
            string basePath = string.Empty;

            if (ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (ConfigData.dynamicLoad)
                {
                    basePath = "File:///" + FileUtils.LocalDataDir;
                }
                else
                {
                    basePath = GetStreamingAssetsRoot();
                }
            }
            else
            {
                basePath = GetStreamingAssetsRoot();
            }
            return basePath + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
        }

        /// <summary>
        /// Strips the URL prefix that GetLocalSwitchPlatformPath adds for the running platform,
        /// turning a URL into a file path. Replace is case-sensitive and removes every occurrence,
        /// not just a leading one.
        /// </summary>
        public static string GetPlatformSwitchLocalPath(string platformPath)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                platformPath = platformPath.Replace("jar:File://", string.Empty);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platformPath = platformPath.Replace("File://", string.Empty);
            }
            else
            {
                platformPath = platformPath.Replace("File:///", string.Empty);
            }

            return platformPath;
        }

        public static string GetLocalSwitchPlatformPath(string localPath)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                localPath = "jar:File://" + localPath;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                localPath = "File://" + localPath;
            }
            else
            {
                localPath = "File:///" + localPath;
            }

            return localPath;
        }


        /// <summary>
        /// 获取StreamingAssets下的资源文件内容
        /// </summary>
        /// <returns>资源文件内容</returns>
        /// <param name="fileAllPathName">资源文件完整路径</param>
        public static byte[] GetStreamingAssets_FileBytes(string fileAllPathName)
        {
            CAppLogPrint.InfoFormat("------------>  GetStreamingAssets_FileBytes   Path:{0}", fileAllPathName);
            bool bisLoad = false;
            bisLoad = Singleton<PlatformManager>.Instance.unitySDK.FileExist(fileAllPathName, false);
            CAppLogPrint.InfoFormat("------------>  GetStreamingAssets_FileBytes   Path:{0}, bisLoad:{1}", fileAllPathName, bisLoad);

            return Singleton<PlatformManager>.Instance.unitySDK.GetFileByte(fileAllPathName, false);
        }

        /// <summary>
        /// 判断平台下的AB包文件是否存在（传递是指定平台下的完整路径）
        /// </summary>
        /// <param name="abFileFullPath">指定平台下的AB包完整路径</param>
        /// <returns></returns>
        public static bool IsPlatformExistABFileFullPath(string abFileFullPath)
        {
            return Singleton<PlatformManager>.Instance.unitySDK.FileExist(abFileFullPath, true);
        }

        /// <summary>
        /// Returns the manifest of the category whose half-open range holds assetType, using the
        /// same ranges as GetAssetBundleDirectory. A type outside them gets null.
        /// </summary>
        public static AssetBundleManifest GetAssetBundleManifest(LoadedAssetType assetType)
        {

            if (assetType >= LoadedAssetType.AssetType_UI_Begin && assetType < LoadedAssetType.AssetType_UI_End)
            {

                return UIManifest;
            }
            else if (assetType >= LoadedAssetType.AssetType_Car_Begin && assetType < LoadedAssetType.AssetType_Car_End)
            {

                return CarDataManifest;
            }
            else if (assetType >= LoadedAssetType.AssetType_Scene_Begin && assetType < LoadedAssetType.AssetType_Scene_End)
            {

                return ScenceManifest;
            }
            else if (assetType >= LoadedAssetType.AssetType_Other_Begin && assetType < LoadedAssetType.AssetType_Other_End)
            {

                return OtherManifest;
            }
            else if (assetType >= LoadedAssetType.AssetType_Picture_Begin && assetType < LoadedAssetType.AssetType_Picture_End)
            {

                return PicturesManifest;
            }

            return null;
        }

        /// <summary>
        /// Unloads each manifest bundle still referenced, using the same name that was passed to
        /// Initialize, so a following Initialize loads a fresh copy.
        /// </summary>
        private static void ClearManifest()
        {
            if (UIManifest != null)
            {

                AssetBundleManager.UnloadAssetBundle("UI", false);

                UIManifest = null;
            }
            if (CarDataManifest != null)
            {
                AssetBundleManager.UnloadAssetBundle("CarData", false);
                CarDataManifest = null;
            }
            if (ScenceManifest != null)
            {
                AssetBundleManager.UnloadAssetBundle("Scenes", false);
                ScenceManifest = null;
            }
            if (OtherManifest != null)
            {
                AssetBundleManager.UnloadAssetBundle("Other", false);
                OtherManifest = null;
            }
            if (PicturesManifest != null)
            {
                AssetBundleManager.UnloadAssetBundle("Picture", false);

            }
        }

        /// <summary>
        /// 获取本地路径MD5加密后路径   
        /// </summary>
        /// <param name="strRelativePath">相对路径  例如： DynamicChildAssets/LoadingUI.prefab    CarDataNormal/Alpha14_Remastered</param>
        /// <param name="eType">资源类型</param>
        public static KeyValuePair<string, string> GetLocalResMD5Path(string strRelativePath, LoadedAssetType eType)
        {
            // 获取文件路径之前，先对路径进行修饰
            strRelativePath = FileUtils.TrimPath(strRelativePath);

            StringBuilder strPath = new StringBuilder();

            string strTemptKey = string.Empty;
            switch (eType)//按资源类型获取文件本地相对路径
            {
                case LoadedAssetType.AssetType_PublicUI:
                case LoadedAssetType.AssetType_SceneUI:
                case LoadedAssetType.AssetType_UILoading:
                    // UI prefab types choose between the two prefab folders by
                    // Language.useChinesResource. GetMultilingualPath may still change the result
                    // afterwards.
                    if (Language.useChinesResource)
                    {
                        strPath.AppendFormat("Assets/Resources/UI/Prefab/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    }
                    else
                    {
                        strPath.AppendFormat("Assets/Resources/UI/Prefab_English/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    }
                    break;

                case LoadedAssetType.AssetType_UIAtlas:
                    // Atlas prefabs live in a folder looked up per atlas name in
                    // TableInit.AtlasPath. That folder is part of the hashed path, so it decides
                    // the bundle name too.
                    strPath.AppendFormat("Assets/Resources/{0}/{1}{2}", TableInit.AtlasPath.GetAtlasUrl(strRelativePath), strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_UILoadingTexture:
                    strPath.AppendFormat("Assets/Resources/UI/Texture/Logo/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;

                case LoadedAssetType.AssetType_UITextureOther:
                    strPath.AppendFormat("Assets/Resources/UI/Texture/other/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;

                case LoadedAssetType.AssetType_UITextureTask:
                    strPath.AppendFormat("Assets/Resources/UI/Texture/task/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;
                case LoadedAssetType.AssetType_UIFx:
                    strPath.AppendFormat("Assets/Resources/UI/fx/prefab/{0}{1}", strRelativePath, Macros.Prefab_Suffix);

                    break;
                case LoadedAssetType.AssetType_CharacterTexture:
                    strPath.AppendFormat("Assets/Resources/UI/Texture/character/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;

                case LoadedAssetType.AssetType_Scene:
                    // Scene names containing "05_Scene" come from the LevelScenes subfolder; all
                    // others come from Assets/Scenes directly.
                    strTemptKey = "05_Scene";
                    if (strRelativePath.Contains(strTemptKey))
                    {
                        strPath.AppendFormat("Assets/Scenes/LevelScenes/{0}{1}", strRelativePath, Macros.Scene_Suffix);
                    }
                    else
                    {
                        strPath.AppendFormat("Assets/Scenes/{0}{1}", strRelativePath, Macros.Scene_Suffix);
                    }
                    break;
                case LoadedAssetType.AssetType_Font:
                    strPath.AppendFormat("Assets/Resources/UI/Font/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_Other:
                case LoadedAssetType.AssetType_CamPath:
                    strPath.AppendFormat("Assets/Resources/Other/Prefabs/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarFX:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/Fx/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_CommonCar:
                case LoadedAssetType.AssetType_CarCamPath:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AseetType_CommonCarShadow:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/CarShadow/{0}{1}", strRelativePath, Macros.Material_Suffix);
                    break;

                case LoadedAssetType.AssetType_UtilityCarShadow:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/UtilityCars/bus/Shadows/{0}{1}", strRelativePath, Macros.Material_Suffix);
                    break;

                case LoadedAssetType.AssetType_CommonCarFxTrail:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/Fx/materials/{0}{1}", strRelativePath, Macros.Material_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarMegaAtlas:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/MegaAtlas/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarAsset:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Asset_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarAnimator_Con:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Controller_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarAnimation:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Anim_Suffix);
                    break;


                case LoadedAssetType.AssetType_Cubemap:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Cubemap_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarText:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.Txt_Suffix);
                    break;

                case LoadedAssetType.AssetType_CarTexture:
                    strPath.AppendFormat("Assets/Resources/{0}{1}", strRelativePath, Macros.TGA_Suffix);
                    break;

                case LoadedAssetType.AssetType_PhysicsMaterial:
                    strPath.AppendFormat("Assets/Resources/PhysicsMat/{0}{1}", strRelativePath, Macros.PhyMaterial_Suffix);
                    break;
                case LoadedAssetType.AssetType_Picture_Picture:
                    // Picture_Picture appends no suffix: the caller's relative path is used as
                    // given, extension included if present. GetMultilingualPath splits that
                    // extension off to build language variants.
                    strPath.AppendFormat("Assets/Resources/{0}", strRelativePath);
                    break;
                case LoadedAssetType.AssetType_LoadPicture:
                    strPath.AppendFormat("Assets/Resources/Picture/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;
                case LoadedAssetType.AssetType_TextureMerge:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/AtlasMerge/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;
                case LoadedAssetType.AssetType_AtlasMaterial:
                    strPath.AppendFormat("Assets/Resources/CarData/Common/AtlasMerge/{0}{1}", strRelativePath, Macros.Material_Suffix);
                    break;
                case LoadedAssetType.AssetType_DynamicLoad:
                    strPath.AppendFormat("Assets/Resources/ScenePart/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;
                case LoadedAssetType.AssetType_LoadScenePart:
                    strPath.AppendFormat("Assets/Resources/ScenePart/{0}{1}", strRelativePath, Macros.Prefab_Suffix);
                    break;

                case LoadedAssetType.AssetType_ScenePartFX_T:
                    strPath.AppendFormat("Assets/Resources/ScenePart/{0}{1}", strRelativePath, Macros.Png_Suffix);
                    break;
                case LoadedAssetType.AssetType_ScenePartFX_Tga:
                    strPath.AppendFormat("Assets/Resources/ScenePart/{0}{1}", strRelativePath, Macros.TGA_Suffix);
                    break;
            }

            string nomalResFilePath = FileUtils.TrimPath(strPath.ToString());  //转成相对路径后的文件名(这个list表示是未经过语言转换的)

            string finalResFilePath = GetMultilingualPath(nomalResFilePath, eType);//转成相对路径后的文件名(这个list表示是经过语言转换之后的)

            // Hashing the language-resolved path gives each language variant its own bundle file.
            // For example, "Foo_English.prefab" and "Foo.prefab" produce different Values.
            string fianlMD5ABName = Utils.GetMd5Str(finalResFilePath) + Macros.AssetBundle_Suffix; //转MD5后的相对路径（只支持打包时候相对路径）

            // The Value is lowercased, which matches the lowercased hashed names
            // GetMultilingualPath probes for when deciding on a variant.
            return new KeyValuePair<string, string>(finalResFilePath, fianlMD5ABName.ToLower()); 
        }

        /// <summary>
        /// Stores finalPath as the resolved path of origPath for the current language. It creates
        /// the language's dictionary on first use and overwrites any earlier result.
        /// </summary>
        private static void SavaLanguageResource(string origPath, string finalPath)
        {
            string defaultLan = ConfigData.defaultLan.ToString();
            if (_LanguageResource.Count > 0 && _LanguageResource.ContainsKey(defaultLan))
            {
                if (_LanguageResource[defaultLan].ContainsKey(origPath))
                {
                    _LanguageResource[defaultLan][origPath] = finalPath;
                }
                else
                {
                    _LanguageResource[defaultLan].Add(origPath, finalPath);
                }
            }
            else
            {
                _LanguageResource.Add(defaultLan, new Dictionary<string, string>());
                _LanguageResource[defaultLan].Add(origPath, finalPath);
            }
        }

        /// <summary>
        /// Chooses which variant of an asset path to load for ConfigData.defaultLan. A path already
        /// ending in "_&lt;language&gt;&lt;extension&gt;" is kept if that file exists, otherwise
        /// stripped of "_&lt;language&gt;". Any other path is tried with "_&lt;language&gt;"
        /// inserted before the extension and falls back to itself. For bundle-sourced types,
        /// existence means the hashed bundle file in the category directory; otherwise it means the
        /// file under the project root.
        /// </summary>
        private static string GetMultilingualPath(string normalPath, LoadedAssetType eType)
        {
            if (!Language.MultilingualLanguage)  //不支持多语言返回原始路径
            {
                return normalPath;
            }

            if (_LanguageResource.Count > 0 && _LanguageResource.ContainsKey(ConfigData.defaultLan.ToString()) && _LanguageResource[ConfigData.defaultLan.ToString()].ContainsKey(normalPath))
            {
                // A saved result is returned without probing again, so a variant file that appears
                // later is not noticed while the entry stays.
                return Utils.GetValue(_LanguageResource[ConfigData.defaultLan.ToString()], normalPath);
            }

            // Picture_Picture assets do not sit in a fixed category directory, so their bundle
            // directory is rebuilt from the asset path below.
            if (eType == LoadedAssetType.AssetType_Picture_Picture)  //Picture格式根据图片后缀来区分
            {
                string tracklogoPath = normalPath;
                string suffix = string.Empty;
                string tracklogoPathWithoutSuffix = tracklogoPath;
                if (tracklogoPath.Contains("."))
                {
                    // The suffix is taken from the last dot and keeps the dot, such as ".png", so
                    // the language tag can be inserted right before it.
                    suffix = tracklogoPath.Substring(tracklogoPath.LastIndexOf("."));
                    tracklogoPathWithoutSuffix = tracklogoPath.Substring(0, tracklogoPath.LastIndexOf("."));
                }
                string[] tracklogoPathSplits = tracklogoPath.Split('/');
                if (tracklogoPathSplits.Length < 2)
                {
                    CAppLogPrint.ErrorFormat("路径有问题:{0}", tracklogoPath);
                    return tracklogoPath;
                }
                //判断是否以当前语言结尾
                if (tracklogoPath.EndsWith("_" + ConfigData.defaultLan + suffix.ToString()))  //判断是否文件结尾是否是当前语言
                {
                    if (GetResLoad_Type(eType) == EResSource.Res_Ab)
                    {
                        string newTracklogoPath = Utils.GetMd5Str(tracklogoPath) + Macros.AssetBundle_Suffix;
                        newTracklogoPath = newTracklogoPath.ToLower();
                        string abPath = GetAssetBundleDirectory(eType);
                        abPath = abPath.Substring(0, abPath.LastIndexOf("/"));
                        abPath = abPath.Substring(0, abPath.LastIndexOf("/"));
                        abPath = abPath + "/" + tracklogoPathSplits[2]+ "/";
                        string finalPath = abPath + newTracklogoPath;

                        if (!IsPlatformExistABFileFullPath(finalPath))
                        {
                            // Replace removes every "_<language>" in the path, not only the one
                            // before the extension. The stripped path is saved, so the probe is
                            // not repeated.
                            SavaLanguageResource(normalPath, tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty));
                            return tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty);  //将_**和文件后缀替换成文本，然后使用原始路径
                        }
                    }
                    else
                    {
                        // The data path cut after its last '/' is the project root, so
                        // "/proj/Assets" gives "/proj/". Adding an "Assets/..." path to it yields
                        // a full file path.
                        string assetFilePath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1);

                        string finalPath = assetFilePath + tracklogoPath;
                        // When the path has no extension, the probe appends Macros.Png_Suffix, but
                        // the returned path stays without it.
                        if (string.IsNullOrEmpty(suffix))
                        {
                            finalPath += Macros.Png_Suffix;
                        }
                        if (!IsPlatformExistABFileFullPath(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty));
                            return tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty);  //将_**和文件后缀替换成文本，然后使用原始路径
                        }
                    }


                    // The language file exists, so the path is returned unchanged. This outcome is
                    // not saved to _LanguageResource, so the probe runs again on the next call.
                    return tracklogoPath;
                }
                else  //判断是否拼成当前文件
                {
                    // Candidate with the language tag inserted before the extension. For English,
                    // "Assets/Resources/Foo/bar.png" becomes
                    // "Assets/Resources/Foo/bar_English.png".
                    string tracklogoPathInAppointLan = tracklogoPathWithoutSuffix + "_" + ConfigData.defaultLan + suffix;

                    if (GetResLoad_Type(eType) == EResSource.Res_Ab)
                    {
                        string newTracklogoPath = Utils.GetMd5Str(tracklogoPathInAppointLan) + Macros.AssetBundle_Suffix;
                        newTracklogoPath = newTracklogoPath.ToLower();
                        string abPath = GetAssetBundleDirectory(eType);
                        abPath = abPath.Substring(0, abPath.LastIndexOf("/"));
                        abPath = abPath.Substring(0, abPath.LastIndexOf("/"));
                        abPath = abPath + "/" + tracklogoPathSplits[2] + "/";
                        string finalPath = abPath + newTracklogoPath;
                        if (IsPlatformExistABFileFullPath(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPathInAppointLan);
                            return tracklogoPathInAppointLan;
                        }
                    }
                    else
                    {
                        string assetFilePath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1);

                        string finalPath = assetFilePath + tracklogoPathInAppointLan;
                        if (string.IsNullOrEmpty(suffix))
                        {
                            finalPath += Macros.Png_Suffix;
                        }
                        if (FileUtils.IsFileExist(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPathInAppointLan);
                            return tracklogoPathInAppointLan;
                        }
                    }

                    // No variant was found, so the original path is saved as the result and later
                    // calls skip the probes.
                    SavaLanguageResource(normalPath, tracklogoPath);
                    return tracklogoPath;
                }
            }
            else
            {
                // All other types are probed in the directory GetAssetBundleDirectory gives for
                // their category.
                string tracklogoPath = normalPath;
                string suffix = string.Empty;
                string tracklogoPathWithoutSuffix = tracklogoPath;
                if (tracklogoPath.Contains("."))
                {
                    suffix = tracklogoPath.Substring(tracklogoPath.LastIndexOf("."));
                    tracklogoPathWithoutSuffix = tracklogoPath.Substring(0, tracklogoPath.LastIndexOf("."));
                }
                else
                {
                    // Without an extension the suffix stays empty, so the language candidate is
                    // simply the path with "_<language>" appended.
                    CAppLogPrint.ErrorFormat("没有后缀的路径:{0}", tracklogoPath);
                }

                if (tracklogoPath.EndsWith("_" + ConfigData.defaultLan + suffix.ToString()))  //判断是否文件结尾是否是当前语言
                {
                    if (GetResLoad_Type(eType) == EResSource.Res_Ab)
                    {
                        // The bundle name is formed exactly as GetLocalResMD5Path forms it, hash
                        // plus suffix in lowercase, so the probe checks the same file a load would
                        // open.
                        string newTracklogoPath = Utils.GetMd5Str(tracklogoPath) + Macros.AssetBundle_Suffix;
                        newTracklogoPath = newTracklogoPath.ToLower();

                        string abPath = GetAssetBundleDirectory(eType);
                        string finalPath = abPath + newTracklogoPath;
                        if (!IsPlatformExistABFileFullPath(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty));
                            return tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty);  //将_**和文件后缀替换成文本，然后使用原始路径
                        }
                    }
                    else
                    {
                        string assetFilePath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1);

                        string finalPath = assetFilePath + tracklogoPath;
                        if (!IsPlatformExistABFileFullPath(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty));
                            return tracklogoPath.Replace("_" + ConfigData.defaultLan, string.Empty);  //将_**和文件后缀替换成文本，然后使用原始路径
                        }

                    }

                    // The language file exists, so the tagged path is kept and saved.
                    SavaLanguageResource(normalPath, tracklogoPath);
                    return tracklogoPath;
                }
                else if (ConfigData.defaultLan != SystemLanguage.Chinese || ConfigData.defaultLan != SystemLanguage.Unknown)
                {
                    // Candidate path with the language tag. It is probed as a bundle file or as a
                    // project file depending on the type's source, and a found candidate is saved
                    // and returned.
                    string tracklogoPathInAppointLan = tracklogoPathWithoutSuffix + "_" + ConfigData.defaultLan + suffix;

                    if (GetResLoad_Type(eType) == EResSource.Res_Ab)
                    {
                        string newTracklogoPath = Utils.GetMd5Str(tracklogoPathInAppointLan) + Macros.AssetBundle_Suffix;
                        newTracklogoPath = newTracklogoPath.ToLower();

                        string abPath = GetAssetBundleDirectory(eType);

                        string finalPath = abPath + newTracklogoPath;
                        
                        if (IsPlatformExistABFileFullPath(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPathInAppointLan);
                            return tracklogoPathInAppointLan;
                        }
                    }
                    else
                    {
                        string assetFilePath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1);

                        string finalPath = assetFilePath + tracklogoPathInAppointLan;

                        if (FileUtils.IsFileExist(finalPath))
                        {
                            SavaLanguageResource(normalPath, tracklogoPathInAppointLan);
                            return tracklogoPathInAppointLan;
                        }
                    }
                }
                // Neither probe succeeded, so the original path is saved and returned.
                SavaLanguageResource(normalPath, tracklogoPath);
                return tracklogoPath;
            }
             
        }

        /// <summary>
        /// 同步获取资源
        /// 策划用，挂在各处方便调试！
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="AssetType"></param>
        /// <returns></returns>
        public static T LoadResource<T>(string resourceName, LoadedAssetType AssetType) where T : Object
        {
            // Diagnostic logging only; it does not change the load.
            if (resourceName.Contains("playerHead"))
            {
                CAppLogPrint.InfoFormat("-------LoadResourceLoadResource {0}", resourceName);
            }
            var loadData = GetLocalResMD5Path(resourceName, AssetType);
            if (loadData.Value.Contains("853d768347e3289152ace4ac5bff2ce"))
            {
                CAppLogPrint.InfoFormat("-------LoadResourceLoadResource {0}", loadData.Value);
            }
            T returnRes = null;
            returnRes = GetHaveObj<T>(loadData.Value);//先看之前是否已经加载过
            if (returnRes != null)
            {
                // The stored type follows the latest request. ClearSceneRes and ClearRes read it
                // when deciding whether to destroy the object.
                _dicHaveObj[loadData.Value]._AssetType = AssetType;
                if (GetResLoad_Type(AssetType) == EResSource.Res_Ab)
                {
                    string error;
                    LoadedAssetBundle tempAssetBundle =
                        AssetBundleManager.GetLoadedAssetBundle(loadData.Value, out error);
                    if (tempAssetBundle != null)
                    {
                        tempAssetBundle.assetType = AssetType;
                    }
                }

                return returnRes;
            }

            /// 针对UILogo，LoginAnim_幕布特殊处理
            if ("UILogoPanel" == resourceName || "LoginAnim" == resourceName ||
                "fx_dengluyouxi-zi01" == resourceName)
            {
                // These names bypass cache and bundles. Example:
                // "Assets/Resources/UI/Prefab/UILogoPanel.prefab" gives folder "UI/Prefab/" and
                // name "UILogoPanel". Resources.Load then gets "UI/Prefab/UILogoPanel", a path
                // relative to Resources without extension.
                string nameres = loadData.Key;
                string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                string bundlerelativepath = loadData.Key.Substring(0, nameres.LastIndexOf('/') + 1);
                bundlerelativepath = bundlerelativepath.Replace("Assets/Resources/", string.Empty);
                returnRes = (T)Resources.Load(bundlerelativepath + fileName, typeof(T));
                return returnRes;
            }

            if (GetResLoad_Type(AssetType) == EResSource.Res_Ab)//从AB包中获取
            {
                CAppLogPrint.InfoFormat("Resource name  :{0},{1}", loadData.Key, loadData.Value);
                string error;
                LoadedAssetBundle tempAssetBundle = AssetBundleManager.GetLoadedAssetBundle(loadData.Value, out error);
                if (tempAssetBundle != null)//之前加载过路径的,这里只需要AB包已经加载，直接使用AssetBundle对象
                {
                    // Inside a bundle the asset is looked up by the last path segment with its
                    // extension, such as "LoadingUI.prefab".
                    string nameres = loadData.Key.Substring(loadData.Key.LastIndexOf('/') + 1);
                    tempAssetBundle.assetType = AssetType;
                    // This route takes the asset from a bundle that is already loaded and returns
                    // it without caching it or binding it to a scene.
                    returnRes = tempAssetBundle.m_AssetBundle.LoadAsset<T>(nameres);
                    if (returnRes == null)
                    {
                        string[] nameall = tempAssetBundle.m_AssetBundle.GetAllAssetNames();

                        CAppLogPrint.ErrorFormat("LoadResource is error file {0} ---- {1} --------namereal:{2}not find!!!", loadData.Key, loadData.Value, nameres);
                    }
                }
                else//没有加载过的，路径下的AB包没有加载过，需该路径下
                {
                    // stime and the later etime come from Utils.GetRealTimeSceneStartup and are
                    // only logged, to time the synchronous load.
                    float stime = Utils.GetRealTimeSceneStartup();
                    CAppLogPrint.InfoFormat("LoadAssetSync  Begintime:{0} {1}---{2}", stime, loadData.Key, loadData.Value);
                    string rootPath = GetAssetBundleDirectory(AssetType);
                    // The base URL is set to this type's category directory right before the
                    // synchronous bundle load that resolves against it.
                    AssetBundleManager.SetSourceAssetBundleURL(rootPath);
                    AssetBundle assetBundle = AssetBundleManager.LoadAssetSync(loadData.Value, loadData.Key, AssetType); //这里filename带后缀

                    if (assetBundle != null)
                    {
                        string nameres = loadData.Key.Substring(loadData.Key.LastIndexOf('/') + 1);
                        returnRes = assetBundle.LoadAsset<T>(nameres);
                        if (returnRes != null)
                        {
                            GameObject go = returnRes as GameObject;
                            if (go != null)
                            {
                                // A Trail whose material has lost its main texture gets that
                                // material reloaded by name from the common trail materials. This
                                // happens through a recursive LoadResource, which caches that
                                // material too, and the material's shader is then refreshed.
                                Trail trail = go.GetComponent<Trail>();
                                if (trail != null && trail.TrailData.TrailMaterial != null)
                                {
                                    if (trail.TrailData.TrailMaterial.mainTexture == null)
                                    {
                                        trail.TrailData.TrailMaterial =
                                            LoadResource<Material>(trail.TrailData.TrailMaterial.name,
                                                LoadedAssetType.AssetType_CommonCarFxTrail);
                                    }
                                    RefMaterialShader(trail.TrailData.TrailMaterial);
                                }
                                // RefAtlas and RefFont have empty bodies. Only RefShader changes
                                // the object, swapping each material's shader for the one
                                // Shader.Find returns by the same name.
                                RefAtlas(go);
                                RefShader(go);
                                RefFont(go);
                            }
                            // "BlackMask" is neither cached nor bound, so scene clears never
                            // release it. Since AddHaveObj is not called for it, its bundle is not
                            // unloaded there, and a later call can find the bundle already loaded.
                            if (resourceName != "BlackMask")
                            {
                                AddHaveObj(loadData, returnRes, AssetType);
                                // The asset is bound to the scene active at load time, so
                                // ClearSceneRes releases it once a different scene is the one
                                // kept.
                                SceneBindObj(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, loadData.Value);
                            }

                            float etime = Utils.GetRealTimeSceneStartup();
                            CAppLogPrint.InfoFormat("LoadAssetSync  Endtime:{0} dif:{1}  {2}---{3}", etime, etime - stime, loadData.Key, loadData.Value);
                        }
                    }
                    else
                    {
                        // The bundle could not be loaded, so the same asset is tried from
                        // Resources, with the path made relative to Resources and the extension
                        // removed.
                        string nameres = loadData.Key;
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                        string bundlerelativepath = loadData.Key.Substring(0, nameres.LastIndexOf('/') + 1);
                        bundlerelativepath = bundlerelativepath.Replace("Assets/Resources/", string.Empty);
                        returnRes = (T)Resources.Load(bundlerelativepath + fileName, typeof(T));
                    }
                }
            }
            else
            {
                returnRes = GetHaveObj<T>(loadData.Value);
                if (returnRes == null)
                {
                    string nameres = loadData.Key;
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                    string bundlerelativepath = loadData.Key.Substring(0, nameres.LastIndexOf('/') + 1);
                    bundlerelativepath = bundlerelativepath.Replace("Assets/Resources/", string.Empty);
                    returnRes = (T)Resources.Load(bundlerelativepath + fileName, typeof(T));
                }
            }
            return returnRes;
        }

        /// <summary>
        /// 加载纯文本配置资源
        /// </summary>
        /// <param name="abName"></param>
        /// <param name="resName"></param>
        /// <param name="assetType"></param>
        /// <returns></returns>
        public static string LoadConfigResource(string abName, string resName, LoadedAssetType assetType)
        {
            string Path = string.Empty;
            if (ConfigData.configUpdate)
            {
                Path = GetAssetBundleDirectory(assetType);
                Path = Path.Replace("File:///", string.Empty);
                var bundle = AssetBundle.LoadFromFile(Path + abName + Macros.AssetBundle_Suffix);
                if (bundle != null)
                {
                    var result = bundle.LoadAsset<TextAsset>(resName).text;
                    // The text is already a string, so unloading the bundle together with its
                    // loaded assets frees everything without affecting the result.
                    bundle.Unload(true);
                    return result;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                switch (abName)
                {
                    case "routeconfig":
                        Path = "Config/RouteConfig/";
                        break;
                    case "nitroconfig":
                        Path = "Config/NitroConfig/";
                        break;

                    default:
                        break;
                }
            }

            TextAsset tex = Resources.Load<TextAsset>(Path + resName);
            if (tex == null)
            {
                return string.Empty;
            }
            else
            {
                return tex.text;
            }
        }


        /// <summary>
        /// 资源异步加载实例化
        /// </summary>
        public static void AsyncLoadResourceInstantiate(string resName, LoadedAssetType resType, Action<GameObject> action)
        {
            CoroutineManager.StartCoroutine(AsyncLoadResource<GameObject>(resName, resType, (res) =>
            {
                var go = res == null ? null : Object.Instantiate(res);
                if (action != null && go != null)
                {
                    action.Invoke(go);
                }
            }));
        }

        /// <summary>
        /// 资源异步加载，根据类型
        /// </summary>
        public static IEnumerator AsyncLoadResource<T>(string resName, LoadedAssetType resType, Action<T> action) where T : Object
        {
            var name = GetLocalResMD5Path(resName, resType);
            var res = GetHaveObj<T>(name.Value);//先看之前是否已经加载过
            if (res != null)
            {
                _dicHaveObj[name.Value]._AssetType = resType;
                if (GetResLoad_Type(resType) == EResSource.Res_Ab)
                {
                    string error;
                    LoadedAssetBundle tempAssetBundle =
                        AssetBundleManager.GetLoadedAssetBundle(name.Value, out error);
                    if (tempAssetBundle != null)
                    {
                        tempAssetBundle.assetType = resType;
                    }
                }

                if (action != null)
                {
                    action.Invoke(res);
                }
                yield break;
            }

            if (GetResLoad_Type(resType) == EResSource.Res_Ab)//从AB包中获取
            {
                string error;
                LoadedAssetBundle loadAB = AssetBundleManager.GetLoadedAssetBundle(name.Value, out error);
                if (loadAB == null)
                {
                    string rootPath = GetAssetBundleDirectory(resType);
                    AssetBundleManager.SetSourceAssetBundleURL(rootPath);
                    // Scene bundles are loaded as a level named by the scene file name without
                    // extension; other types go through LoadAssetAsync with the requested type.
                    if (resType == LoadedAssetType.AssetType_Scene)
                    {
                        string path = System.IO.Path.GetFileNameWithoutExtension(resName);
                        yield return AssetBundleManager.LoadLevelAsync(name.Value, path, false); //这里filename带后缀
                    }
                    else
                    {
                        yield return AssetBundleManager.LoadAssetAsync(name.Value, resName, resType, typeof(T)); //这里filename带后缀
                    }

                    // The bundle is looked up again after the wait, because the lookup before the
                    // load returned null.
                    loadAB = AssetBundleManager.GetLoadedAssetBundle(name.Value, out error);
                }
                string fileName = System.IO.Path.GetFileNameWithoutExtension(name.Key);
                if (string.IsNullOrEmpty(error) && loadAB != null)
                {
                    loadAB.assetType = resType;
                    // Here the name is the file name without extension, such as "LoadingUI",
                    // unlike the full last segment that LoadResource passes.
                    res = loadAB.m_AssetBundle.LoadAsset<T>(fileName);//这个地方后缀名要剔除！

                    if (res != null)
                    {

                        GameObject go = res as GameObject;
                        if (go != null)
                        {
                            RefAtlas(go);
                            RefShader(go);
                            RefFont(go);
                        }
                        // The result is cached whatever its type, and AddHaveObj then handles
                        // the bundle unload.
                        AddHaveObj(name, res, resType);
                    }
                    if (action != null)
                    {
                        action.Invoke(res);
                    }
                }
                else
                {
                    // With no loaded bundle or an error, the asset is loaded from Resources
                    // instead, with the folder made relative to Resources. The result is not
                    // cached.
                    string pathtemp = name.Key.Substring(0, name.Key.LastIndexOf('/') + 1);
                    pathtemp = pathtemp.Replace("Assets/Resources/", string.Empty);
                    ResourceRequest request = Resources.LoadAsync<T>(pathtemp + fileName);
                    yield return request;

                    res = request.asset as T; 
                    if (action != null)
                    {
                        action.Invoke(res);
                    }
                }
            }
            else //从本地resources加载
            {
                // Local types are loaded from Resources asynchronously and are not cached on this
                // route.
                string nameres = name.Key;
                string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                string pathtemp = name.Key.Substring(0, nameres.LastIndexOf('/') + 1);
                pathtemp = pathtemp.Replace("Assets/Resources/", string.Empty);
                pathtemp += fileName;
                ResourceRequest request = Resources.LoadAsync<T>(pathtemp);
                yield return request;

                res = request.asset as T;
                if (action != null)
                {
                    action.Invoke(res);
                }
            }
        }


        /// <summary>
        /// 通过路径名生成gameobject
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="AssetType"></param>
        /// <returns></returns>
        public static GameObject InstantiateGameObjectFromResource(string resourceName, LoadedAssetType AssetType)
        {
            Object loadobj = LoadResource<Object>(resourceName, AssetType);
            GameObject go = loadobj == null ? null : Object.Instantiate(loadobj) as GameObject;
            if (go != null)
            {
                go.name = go.name.Replace("_" + ConfigData.defaultLan, string.Empty);
            }
            return go;
        }

        /// <summary>
        /// Same as the non-generic overload, but returns the component T of the new instance. The
        /// result is null when either the instance or the component is missing.
        /// </summary>
        public static T InstantiateGameObjectFromResource<T>(string resourceName, LoadedAssetType AssetType) where T : Component
        {
            GameObject go = InstantiateGameObjectFromResource(resourceName, AssetType);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>
        /// For bundle-sourced types, loads one bundle without taking an asset out: scenes as a
        /// level, car meshes as Mesh, car textures as Texture2D, everything else as GameObject.
        /// Extraction and caching are left to the caller, as in LoadAsyn's second pass. Local types
        /// load from Resources unless already cached, and are cached only when isCache is true;
        /// LoadAsyn leaves it false.
        /// </summary>
        public static IEnumerator RealLoadRes(KeyValuePair<string, string> nameValue, LoadedAssetType AssetType, bool isCache = false)
        {
            string res_name = nameValue.Value;
            string res_AssetName = nameValue.Key;
            if (GetResLoad_Type(AssetType) == EResSource.Res_Ab)//AB包中获取
            {
                List<string> filekk = new List<string>();
                string strTemp = "d4546975cf56c5c9167ff445f03e57fe.assetbundle";
                if (res_name.ToLower().CompareTo(strTemp.ToLower()) == 0)
                {
                    filekk.Add(res_AssetName);
                }
                // The category directory is set just before LoadAssetAsync or LoadLevelAsync,
                // because the shared base URL may have been changed by another load.
                string rootPath = GetAssetBundleDirectory(AssetType);
                AssetBundleManager.SetSourceAssetBundleURL(rootPath);
                System.Type loadType = typeof(GameObject);
                if (AssetType == LoadedAssetType.AssetType_CarAsset)
                {
                    loadType = typeof(Mesh);
                }
                else if (AssetType == LoadedAssetType.AssetType_CarTexture)
                {
                    loadType = typeof(Texture2D);
                }
                if (AssetType == LoadedAssetType.AssetType_Scene)
                {
                    string path = System.IO.Path.GetFileNameWithoutExtension(res_AssetName);
                    yield return AssetBundleManager.LoadLevelAsync(res_name, path, false); //这里filename带后缀

                }
                else
                {
                    yield return AssetBundleManager.LoadAssetAsync(res_name, res_AssetName, AssetType, loadType); //这里filename带后缀

                }

            }
            else
            {
                Object cachedObj = GetHaveObj<Object>(res_name);
                if (cachedObj == null)
                {
                    string nameres = res_AssetName;
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                    string pathtemp = res_AssetName.Substring(0, nameres.LastIndexOf('/') + 1);
                    pathtemp = pathtemp.Replace("Assets/Resources/", string.Empty);
                    ResourceRequest request = Resources.LoadAsync(pathtemp + fileName);
                    // Polling isDone each frame waits for the request just as yielding the request
                    // itself would.
                    while (!request.isDone)
                        yield return null;
                    if (request.asset == null)
                    {
                        CAppLogPrint.ErrorFormat("res_AssetName: {0} fileName: {1} pathtemp: {2}", res_name, fileName, pathtemp);
                    }

                    Object tempIn = null;
                    if (AssetType == LoadedAssetType.AssetType_CarTexture)
                    {
                        // For car textures, an asset that is not a Texture2D becomes null and is
                        // not cached.
                        tempIn = request.asset as Texture2D;
                    }
                    else
                    {


                        tempIn = request.asset;
                    }

                    if (tempIn != null && isCache)
                    {
                        AddHaveObj(nameValue, tempIn, AssetType);
                    }
                }
            }
        }


        /// <summary>
        /// Loads one asset into the cache with no callback, and does nothing when it is already
        /// cached. Bundle types load the bundle asynchronously, then take the asset out by its full
        /// asset path as Texture2D, Mesh or GameObject, depending on the type. The asset is cached
        /// through AddHaveObj. Local types load from Resources and are always cached when found.
        /// </summary>
        public static IEnumerator AsyncLoadRes(string res_AssetName, LoadedAssetType AssetType)
        {
            string res_name = string.Empty;
            var name = GetLocalResMD5Path(res_AssetName, AssetType);
            if (name.Value.Contains("36597bbf51aaee7489d0f0779b77e520"))
            {
                CAppLogPrint.InfoFormat("-------LoadResourceLoadResource {0}", name.Value);
            }
            res_name = name.Value;

            Object res = null;
            res = GetHaveObj<Object>(name.Value);//先看之前是否已经加载过
            if (res == null)
            {
                if (GetResLoad_Type(AssetType) == EResSource.Res_Ab)//AB包中获取
                {
                    List<string> filekk = new List<string>();
                    string strTemp = "d4546975cf56c5c9167ff445f03e57fe.assetbundle";
                    if (res_name.ToLower().CompareTo(strTemp.ToLower()) == 0)
                    {
                        filekk.Add(res_AssetName);
                    }
                    string rootPath = GetAssetBundleDirectory(AssetType);
                    AssetBundleManager.SetSourceAssetBundleURL(rootPath);
                    System.Type loadType = typeof(GameObject);
                    if (AssetType == LoadedAssetType.AssetType_CarAsset)
                    {
                        loadType = typeof(Mesh);
                    }
                    else if (AssetType == LoadedAssetType.AssetType_CarTexture)
                    {
                        loadType = typeof(Texture2D);
                    }
                    if (AssetType == LoadedAssetType.AssetType_Scene)
                    {
                        string path = System.IO.Path.GetFileNameWithoutExtension(res_AssetName);
                        yield return AssetBundleManager.LoadLevelAsync(res_name, path, false); //这里filename带后缀

                    }
                    else
                    {
                        // Unlike AsyncLoadResource, the full asset path name.Key is passed as the
                        // asset name.
                        yield return AssetBundleManager.LoadAssetAsync(res_name, name.Key, AssetType, loadType); //这里filename带后缀

                    }
                    string error;
                    // error comes from this lookup. Only a lookup with no error and a returned
                    // bundle leads to taking the asset out.
                    LoadedAssetBundle loadAB = AssetBundleManager.GetLoadedAssetBundle(name.Value, out error);
                    if (string.IsNullOrEmpty(error) && loadAB != null)
                    {
                        if (AssetType == LoadedAssetType.AssetType_CarTexture)
                        {
                            Texture2D tex = loadAB.m_AssetBundle.LoadAsset<Texture2D>(name.Key);
                            if (tex != null)
                            {

                                AddHaveObj(name, tex, AssetType);
                            }
                        }
                        else if (AssetType == LoadedAssetType.AssetType_CarAsset)
                        {
                            Mesh mesh = loadAB.m_AssetBundle.LoadAsset<Mesh>(name.Key);//这个地方后缀名要剔除！
                            if (mesh != null)
                            {
                                AddHaveObj(name, mesh, AssetType);
                            }
                        }
                        else
                        {
                            res = (GameObject)loadAB.m_AssetBundle.LoadAsset<GameObject>(name.Key);//这个地方后缀名要剔除！
                            GameObject go = res as GameObject;
                            if (go != null)
                            {
                                RefAtlas(go);
                                RefShader(go);
                                RefFont(go);
                                AddHaveObj(name, go, AssetType);
                            }
                        }
                    }
                }
                else //从本地resources加载
                {
                    if (GetHaveObj<Object>(res_name) == null)
                    {
                        string nameres = name.Key;
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(nameres);
                        string pathtemp = name.Key.Substring(0, nameres.LastIndexOf('/') + 1);
                        pathtemp = pathtemp.Replace("Assets/Resources/", string.Empty);
                        ResourceRequest request = Resources.LoadAsync(pathtemp + fileName);
                        while (!request.isDone)
                            yield return null;
                        if (request.asset == null)
                        {
                            CAppLogPrint.ErrorFormat("res_AssetName: {0} fileName: {1} pathtemp: {2}", res_name, fileName, pathtemp);
                        }

                        Object tempIn = null;
                        if (AssetType == LoadedAssetType.AssetType_CarTexture)
                        {
                            tempIn = request.asset as Texture2D;
                        }
                        else
                        {
                            tempIn = request.asset;
                        }

                        if (tempIn != null)
                        {
                            AddHaveObj(name, tempIn, AssetType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 批量异步加载AB包内资源
        /// </summary>
        /// <param name="loadData"></param>
        /// <returns></returns>
        public static IEnumerator LoadAsyn(List<LoadingAssetConfig> loadData, Action finish)
        {
            #region UnAsyn mode.

            float fStart = Utils.GetGameRunningTime();
            foreach (var config in loadData)
            {
                var name = GetLocalResMD5Path(config.AssetPath, config.AssetType);
                string err = string.Empty;
                var lAB = AssetBundleManager.GetLoadedAssetBundle(name.Value, out err);
                if (lAB != null)
                {
                    float fTime = Utils.GetGameRunningTime();
                    CAppLogPrint.InfoFormat("Load: {0} time:{1}", config.AssetName, fTime - fStart);
                    continue;
                }
                string res_name = name.Value;
                // Yielding the Coroutine returned by StartCoroutine makes the loop wait until
                // RealLoadRes finishes before the next config starts.
                yield return CoroutineManager.StartCoroutine(RealLoadRes(name, config.AssetType));
                CAppLogPrint.InfoFormat("All finish time:{0}", (Utils.GetGameRunningTime() - fStart));
            }

            #region Get Resource known as cache.

            if (ConfigData.eResSource == EResSource.Res_Ab)
            {
                foreach (var config in loadData)
                {
                    // Local types were loaded but not cached by RealLoadRes, and they are skipped
                    // here as well.
                    if (GetResLoad_Type(config.AssetType) == EResSource.Res_LocalRes)
                        continue;
                    var name = GetLocalResMD5Path(config.AssetPath, config.AssetType);
                    string err = string.Empty;
                    var lAB = AssetBundleManager.GetLoadedAssetBundle(name.Value, out err);
                    // A bundle that failed to load, or has already been unloaded, is skipped
                    // silently. finish still runs, with that asset missing from the cache.
                    if (lAB == null || lAB.m_AssetBundle == null)
                        continue;
                    string res_name = name.Key.Substring(name.Key.LastIndexOf('/') + 1);
                    CAppLogPrint.InfoFormat("Finish:{0}", res_name);
                    if (config.AssetType == LoadedAssetType.AssetType_CarTexture)
                    {
                        Texture2D tex = lAB.m_AssetBundle.LoadAsset<Texture2D>(res_name);
                        if (tex != null)
                            AddHaveObj(name, tex, config.AssetType);
                    }
                    else if (config.AssetType == LoadedAssetType.AssetType_CarAsset)
                    {
                        Mesh mesh = lAB.m_AssetBundle.LoadAsset<Mesh>(res_name);
                        if (mesh != null)
                            AddHaveObj(name, mesh, config.AssetType);
                    }
                    else
                    {
                        GameObject go = lAB.m_AssetBundle.LoadAsset<GameObject>(res_name);
                        if (go != null)
                        {
                            AddHaveObj(name, go, config.AssetType);

                            RefAtlas(go);
                            RefShader(go);
                            RefFont(go);
                        }
                    }
                }
            }
            #endregion

            if (finish != null)
            {
                finish();
            }
            #endregion
        }



        /// <summary>
        /// 获取UIatlas
        /// </summary>
        /// <param name="atlasName"></param>
        /// <returns></returns>
        public static UIAtlas GetUIAtlas(string atlasName)
        {
            GameObject tmpAtlas = LoadResource<GameObject>(atlasName, LoadedAssetType.AssetType_UIAtlas);
            if (tmpAtlas == null) return null;
            UIAtlas atlas = tmpAtlas.GetComponent<UIAtlas>();
            if (atlas == null)
            {
                CAppLogPrint.ErrorFormat("GetUIAtlas is null  atlsaName : {0}", atlasName);
            }
            return atlas;
        }

        /// <summary>
        /// 加载场景 异步
        /// </summary>
        /// <param name="sceneAssetBundle"></param>
        /// <param name="call"></param>
        /// <param name="basecount"></param>
        /// <param name="totalcount"></param>
        /// <returns></returns>
        public static AssetBundleLoadOperation LoadingLevel2(string sceneAssetBundle, string levelName, LoadingRes.LoadingProgressCallback call, int basecount, int totalcount)
        {
            string rootPath = GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene);
            AssetBundleManager.SetSourceAssetBundleURL(rootPath);
            AssetBundleManager.RegisterCall(call, basecount, totalcount);
            AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync2(sceneAssetBundle, levelName, false);
            return request;
        }

        /// <summary>
        /// 加载场景 
        /// </summary>
        /// <param name="sceneAssetBundle"></param>
        /// <param name="call"></param>
        /// <param name="basecount"></param>
        /// <param name="totalcount"></param>
        /// <returns></returns>
        public static IEnumerator LoadingLevel(string sceneAssetBundle, string levelName, LoadingRes.LoadingProgressCallback call, int basecount, int totalcount)
        {
            string rootPath = GetAssetBundleDirectory(LoadedAssetType.AssetType_Scene);
            AssetBundleManager.SetSourceAssetBundleURL(rootPath);
            AssetBundleManager.RegisterCall(call, basecount, totalcount);
            yield return AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, false);
            AssetBundleManager.RegisterCall(null, 0, 0);
        }

        /// <summary>
        /// 获取依赖包
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <returns></returns>
        private static List<string> LoadDependencies(string assetBundleName, AssetBundleManifest assBundleManifest)
        {
            List<string> tempList = new List<string>();

            if (assBundleManifest == null)
            {
                CAppLogPrint.ErrorFormat("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                return tempList;
            }

            // Get dependecies from the AssetBundleManifest object..
            string[] dependencies = assBundleManifest.GetAllDependencies(assetBundleName);

            tempList.AddRange(dependencies);
            return tempList;
        }

        /// <summary>
        /// Empty body; the GameObject load paths call it after each load, and those calls have no
        /// effect.
        /// </summary>
        public static void RefFont(GameObject go)
        {
        }

        /// <summary>
        /// Empty body like RefFont, so calls to it change nothing.
        /// </summary>
        public static void RefAtlas(GameObject go)
        {
        }

        /// <summary>
        /// 资源还原（UI,模型）
        /// </summary>
        /// <param name="go"></param>
        public static void RefShader(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            ///粒子系统
            ParticleSystem[] tmpPSs = go.GetComponentsInChildren<ParticleSystem>(true);
            if (tmpPSs != null)
            {

                foreach (ParticleSystem ps in tmpPSs)
                {
                    if (ps.GetComponent<Renderer>() != null)
                    {
                        Renderer tempRen = ps.GetComponent<Renderer>();
                        if (tempRen != null && tempRen.sharedMaterials != null)
                        {
                            foreach (Material mat in tempRen.sharedMaterials)
                            {

                                if (mat != null && Shader.Find(mat.shader.name) != null)
                                {
                                    mat.shader = Shader.Find(mat.shader.name);
                                }
                            }
                        }
                        
                    }
                }
            }

            ///网格渲染器
            Renderer[] rendererTempList = go.GetComponentsInChildren<MeshRenderer>(true);
            // The builder collects the names of renderers with missing materials, but RefShader
            // does not log it.
            StringBuilder strinfo = new StringBuilder(string.Empty);
            strinfo.AppendFormat("RefShader----GameObject Name is {0}", go.name);
            RefMeshRenderer(rendererTempList, strinfo);
        }

        /// <summary>
        /// Applies the same shader refresh to one material; a null material or a null shader is
        /// left as is.
        /// </summary>
        public static void RefMaterialShader(Material go)
        {
            if (go == null || go.shader == null)
            {
                return;
            }

            if (Shader.Find(go.shader.name) != null)
            {
                go.shader = Shader.Find(go.shader.name);
            }
        }

        /// <summary>
        /// Applies the shader refresh to every material of every renderer; a null array does
        /// nothing. A material slot that is null or has no shader is only noted in strInfo.
        /// </summary>
        public static void RefMeshRenderer(Renderer[] arr, StringBuilder strInfo)
        {
            if (arr != null)
            {
                foreach (Renderer rendererTemp in arr)
                {
                    foreach (Material mat in rendererTemp.sharedMaterials)
                    {

                        if (mat != null && mat.shader != null)
                        {

                            if (Shader.Find(mat.shader.name) != null)
                            {
                                mat.shader = Shader.Find(mat.shader.name);
                            }
                        }
                        else
                        {
                            strInfo.AppendFormat("it is null | {0}  ", rendererTemp.name);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 按照配置类型返回要求加载方式 EResSource
        /// </summary>
        /// <param name="assetType"></param>
        /// <returns></returns>
        public static EResSource GetResLoad_Type(LoadedAssetType assetType)
        {
            if (ConfigData.eResSource == EResSource.Res_LocalRes)
            {
                return EResSource.Res_LocalRes;
            }

            if (assetType >= LoadedAssetType.AssetType_UI_Begin && assetType < LoadedAssetType.AssetType_UI_End)
            {
                return EResSource.Res_Ab;
            }
            else if (assetType >= LoadedAssetType.AssetType_Car_Begin && assetType < LoadedAssetType.AssetType_Car_End)
            {
                return EResSource.Res_Ab;
            }
            else if (assetType >= LoadedAssetType.AssetType_Scene_Begin && assetType < LoadedAssetType.AssetType_Scene_End)
            {
                return EResSource.Res_Ab;
            }
            else if (assetType >= LoadedAssetType.AssetType_Other_Begin && assetType < LoadedAssetType.AssetType_Other_End)
            {
                return EResSource.Res_LocalRes;
            }
            else if (assetType >= LoadedAssetType.AssetType_Picture_Begin && assetType < LoadedAssetType.AssetType_Picture_End)
            {
                    return EResSource.Res_Ab;
            }
            return EResSource.Res_LocalRes;
        }
    }
}
