/*
 * Drives a scene switch: it unloads the current scene, shows a loading scene, preloads a list of
 * assets while reporting progress, loads the target scene and then sets up camera and audio for
 * it. SetSceneSwitchingItem starts the chain, which runs as coroutines through loadLoadingScene,
 * StartLoadSceneAsset_impl, StartLoadingScene, SceneLoading and SceneLoadComplete, normally in
 * that order. When bisFirstScence is set, the target scene loads before the assets. Progress goes
 * to the callback given to RegisterCallBack, and every set of the state property goes to the
 * change callback, so RegisterCallBack must run before any switch starts. Phase timings are logged
 * and, when an InGamingControl exists, stored on it in milliseconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Resource;
using AssetBundles;

public class LoadingRes
{
    public enum Enum_LoadingState
    {
        Loading_None = 0,

        Loading_Begin,
        Loading_Ing,
        Loading_End,

        Loading_SceneBegin,
        Loading_SceneIng,
        Loading_SceneEnd,

        Loading_Close,

        
    }

    /// <summary>
    /// Progress callback arguments are the phase, loaded/total as a fraction, a description and an
    /// error text (SetProgressInfo passes both as empty), the total count and the loaded count.
    /// </summary>
    public delegate void LoadingProgressCallback(Enum_LoadingState loadingState, float fProgress, string strDes,int iallcount,int ihavecount, string strError);

    public delegate void LoadingProgressChangeCallback(Enum_LoadingState eState);

    public LoadingRes()
    {
        _mTmpLoadList = new List<LoadingAssetConfig>();
    }

    /// <summary>
    /// Assets to preload for the current switch, UI assets first and then pre-assets; each
    /// SetSceneSwitchingItem call rebuilds the list.
    /// </summary>
    private List<LoadingAssetConfig> _mTmpLoadList;

    /// <summary>
    /// Number of assets handled so far in the current switch, including skipped ones and ones that
    /// were already loaded; it is reset to zero when a switch starts.
    /// </summary>
    private int assetLoadYet = 0;

    /// <summary>
    /// Start time of the asset phase, which SceneLoading uses to compute the total switch time; it
    /// only updates when StartLoadSceneAsset_impl runs with bisScence false.
    /// </summary>
    private float fAllBegin = 0f;

    private SceneSwitchingItem _mSceneSwitchingItem;
    private bool _isBeginLoadScene = false;
    private AssetBundleLoadOperation requestScene;

    private AsyncOperation _mLoadSceneAsyn;
    private LoadingProgressCallback callBack;
    private LoadingProgressChangeCallback changeCallBack;

    Enum_LoadingState _state;

    /// <summary>
    /// IsTankEmpty reports full after this many calls.
    /// </summary>
    private int _iSceneFixRate = 50;
    private int _iSceneRate;
    /// <summary>
    /// Set when the target scene loads from an asset bundle and its dependencies have been counted
    /// into _total.
    /// </summary>
    private bool _sceneLoadByAb = false;

    /// <summary>
    /// Denominator of asset progress: the asset count plus, for bundle-loaded "05" scenes, the
    /// scene bundle's dependency count.
    /// </summary>
    private int _total;

    public void RegisterCallBack(LoadingProgressCallback call, LoadingProgressChangeCallback changecall)
    {
        callBack = call;
        changeCallBack = changecall;
    }

    public Enum_LoadingState state
    {
        get { return _state; }
        // The setter calls changeCallBack with no null check, so any state change before
        // RegisterCallBack throws NullReferenceException.
        set {  _state = value; changeCallBack(_state); }
    }

    /// <summary>
    /// Starts a switch: the state goes to Loading_Begin, the start event is posted, the preload
    /// list is rebuilt and the loading-scene coroutine is launched. The method returns before any
    /// loading happens.
    /// </summary>
    public void SetSceneSwitchingItem(SceneSwitchingItem csParam)
    {
        state = Enum_LoadingState.Loading_Begin;
        _mTmpLoadList.Clear();
        
        assetLoadYet = 0;
        _mSceneSwitchingItem = csParam;
        PostSceneSwitchingEvent(true);
        
        if (!Utils.IsListNullOrEmpty(csParam.UIAssetList))
        {
            _mTmpLoadList.AddRange(csParam.UIAssetList);
        }
  
        if (!Utils.IsListNullOrEmpty(csParam.PreAssetList))
        {
            _mTmpLoadList.AddRange(csParam.PreAssetList);
        }
        
        //加载可视化界面
        CoroutineManager.StartCoroutine(loadLoadingScene());
    }

    IEnumerator loadLoadingScene()
    {
        //切换场景开始 elveRix_Start_SwitchSceneStart_58
        string strInfo = "切换场景开始打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName
             + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneStart_58, strInfo, Utils.GetGameRunningTime());

        //关闭当前场景
        string curScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        AsyncOperation unloadScene = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(curScene);
        yield return unloadScene;
        AsyncOperation asyncLoading = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("01_Test_LoadingScene");
    
        yield return asyncLoading;

        // Memory is cleared and the resource load started only after the loading scene is up, and
        // then the flow branches. With bisFirstScence, the target scene loads first. Otherwise a
        // non-empty preload list is loaded and StartLoadSceneAsset_impl itself calls
        // StartLoadingScene, while an empty list goes straight to StartLoadingScene.
        Singleton<SceneManager>.Instance.ClearMemory();
        Singleton<SceneManager>.Instance.StartLoadResource(_mSceneSwitchingItem);
        if(bisFirstScence)
            StartLoadingScene();
        else if (_mTmpLoadList != null && _mTmpLoadList.Count > 0)
        {
            //切换场景加载资源开始 elveRix_Start_SwitchSceneLoadResourceStart_59
            string strInfo1 = "切换场景加载场景资源开始打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName
                 + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneLoadResourceStart_59, strInfo1, Utils.GetGameRunningTime());

            yield return CoroutineManager.StartCoroutine(StartLoadSceneAsset_impl(_mTmpLoadList, false));
        }
        else
        {
            StartLoadingScene();
        }
    }
    private bool bisFirstScence = false;
    /// <summary>
    /// Each call adds one to _iSceneRate and reports it against _iSceneFixRate; with the fixed 50,
    /// the 50th call reports 50/50 = 1.0 and returns true. Every later call also returns true,
    /// since the counter is only ever incremented.
    /// </summary>
    public bool IsTankEmpty()
    {
        _iSceneRate++;
        SetProgressInfo(_iSceneRate, _iSceneFixRate, Enum_LoadingState.Loading_SceneIng);
        if (_iSceneRate >= _iSceneFixRate)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Reports loaded/total as a float fraction, so 3 of 12 gives 0.25; nothing is reported when no
    /// callback is registered.
    /// </summary>
    void SetProgressInfo(int loaded, int total, Enum_LoadingState state)
    {
        if (callBack != null)
            callBack(state, (float)loaded / total, string.Empty, total, loaded, string.Empty);
    }
    /// <summary>
    /// Loads each preload asset and then, in bundle mode, pulls the actual objects out of the
    /// loaded bundles and registers them with ResourceManager. bisScence false marks the main
    /// preload of a switch: it restarts the total timer, binds loaded objects to the target scene
    /// and ends by calling StartLoadingScene.
    /// </summary>
    IEnumerator StartLoadSceneAsset_impl(List<LoadingAssetConfig> loadData, bool bisScence)
    {
        if (!bisScence)
        {
            fAllBegin = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("SceneSwitchingSceneSwitchingSceneSwitching__AllBegin time:{0}  loadCount:{1}", fAllBegin, loadData.Count);
        }
        _total = loadData.Count;

        float fStart = 0f;

        float loadCarStartTime = Utils.GetGameRunningTime();

        //判断资源加载方式
        _sceneLoadByAb = false;
        // Only scene names containing "05" can load from a bundle, and their bundle dependencies
        // are added to _total so that progress also covers the scene load. For example, 10 assets
        // and a scene bundle with 6 dependencies give a _total of 16, so the asset phase ends at
        // 10/16.
        if (_mSceneSwitchingItem.LoadSceneName.Contains("05"))
        {
            if (ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_Scene) == EResSource.Res_Ab)
            {
                _sceneLoadByAb = true;
                KeyValuePair<string, string> picDicName = ResourceManager.GetLocalResMD5Path(_mSceneSwitchingItem.LoadSceneName, LoadedAssetType.AssetType_Scene);
                _total += AssetBundleManager.GetDependCountByName(picDicName.Value);

            }           
        }
        foreach (LoadingAssetConfig config in loadData)
        {
            float fBeginScene = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("LoadSceneAssetLoadSceneAssetLoadSceneAsset__Begin time:{0}  loadName:{1}", fBeginScene, config.AssetName);

            // Entries whose name contains "1212" are not loaded here; they only count as handled
            // and add a car through GameCarManager, without a progress report.
            if (!config.AssetName.Contains("1212"))
            {
                KeyValuePair<string, string> resname = ResourceManager.GetLocalResMD5Path(config.AssetPath, config.AssetType);

                string err = string.Empty;

                LoadedAssetBundle lAB = AssetBundleManager.GetLoadedAssetBundle(resname.Value, out err);

                // A bundle that is already loaded counts as done at once, so repeated switches
                // skip loading it again.
                if (lAB != null)
                {
                    float fEndScene1 = Utils.GetGameRunningTime();
                    CAppLogPrint.InfoFormat("LoadSceneAssetLoadSceneAssetLoadSceneAsset__End33 time:{0} dif:{1} loadName:{2}", fEndScene1, fEndScene1 - fBeginScene, config.AssetName);
                    assetLoadYet++;
                    SetProgressInfo(assetLoadYet, _total, Enum_LoadingState.Loading_Ing);
                    continue;
                }
                // Scene UI assets load as GameObjects and are attached to the UI root under the
                // asset name when the load returns one. All other types go through RealLoadRes
                // with the config's cache flag.
                if (config.AssetType == LoadedAssetType.AssetType_SceneUI)
                    yield return CoroutineManager.StartCoroutine(ResourceManager.AsyncLoadResource<GameObject>(config.AssetName, LoadedAssetType.AssetType_SceneUI,
                       (GameObject obj) =>
                       {
                           if (obj != null)
                           {
                               Singleton<GUIManager>.Instance.AddToUIRoot(config.AssetName, obj);
                           }
                           float fEndScene1 = Utils.GetGameRunningTime();
                           CAppLogPrint.InfoFormat("LoadSceneAssetLoadSceneAssetLoadSceneAsset__End11 time:{0} dif:{1} loadName:{2}", fEndScene1, fEndScene1 - fBeginScene, config.AssetName);
                       }));
                else
                {
                    yield return CoroutineManager.StartCoroutine(ResourceManager.RealLoadRes(resname, config.AssetType, config.isCache));

                    float fEndScene = Utils.GetGameRunningTime();
                    CAppLogPrint.InfoFormat("LoadSceneAssetLoadSceneAssetLoadSceneAsset__End11 time:{0} dif:{1} loadName:{2}", fEndScene, fEndScene - fBeginScene, config.AssetName);

                }

                assetLoadYet++;
                SetProgressInfo(assetLoadYet, _total, Enum_LoadingState.Loading_Ing);
            }
            else
            {
                assetLoadYet++;
                GameCarManager.AddCar();
            }

            float fEnd = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("StartLoadSceneAsset_impl  LoadAsset endtime:{0} dif{1}", fStart, fEnd - fStart);
        }

        // Second pass, bundle mode only: for each asset whose bundle is now loaded, the object is
        // loaded from the bundle and registered with ResourceManager. Types served without bundles
        // are skipped, as are entries whose bundle is missing.
        if (ConfigData.eResSource == EResSource.Res_Ab)
        {
            fStart = Utils.GetGameRunningTime();

            CAppLogPrint.InfoFormat("StartLoadSceneAsset_impl  LoadAsset Begintime:{0} ", fStart);
            foreach (LoadingAssetConfig config in loadData)
            {
                if (ResourceManager.GetResLoad_Type(config.AssetType) == EResSource.Res_NoAB)                
                    continue;
                
                KeyValuePair<string, string> picDicName = ResourceManager.GetLocalResMD5Path(config.AssetPath, config.AssetType);
                string err = string.Empty;
                LoadedAssetBundle lAB = AssetBundleManager.GetLoadedAssetBundle(picDicName.Value, out err);

                if (lAB == null || lAB.m_AssetBundle == null)
                    continue;


                // The asset name inside the bundle is the key's last path segment, so
                // "ui/car/red.png" gives "red.png". A key without '/' is used whole, since
                // LastIndexOf returns -1 and the substring starts at 0.
                string assetName = picDicName.Key.Substring(picDicName.Key.LastIndexOf('/') + 1);
                // Car textures load as Texture2D and car assets as Mesh. Anything else loads as a
                // GameObject whose atlas, shader and font references are set up before it is
                // registered.
                if (config.AssetType == LoadedAssetType.AssetType_CarTexture)
                {
                    Texture2D tCar = lAB.m_AssetBundle.LoadAsset<Texture2D>(assetName);
                    if (tCar != null)
                        ResourceManager.AddHaveObj(picDicName, tCar, config.AssetType);

                }
                else if (config.AssetType == LoadedAssetType.AssetType_CarAsset)
                {
                    Mesh mCar = lAB.m_AssetBundle.LoadAsset<Mesh>(assetName);

                    if (mCar != null)
                        ResourceManager.AddHaveObj(picDicName, mCar, config.AssetType);
                }
                else
                {
                    GameObject go = lAB.m_AssetBundle.LoadAsset<GameObject>(assetName);
                    if (go != null)
                    {
                        ResourceManager.RefAtlas(go);
                        ResourceManager.RefShader(go);
                        ResourceManager.RefFont(go);
                        ResourceManager.AddHaveObj(picDicName, go, config.AssetType);
                    }

                }
          
                // Only the main preload ties loaded objects to the target scene, through
                // SceneBindObj with the bundle path.
                if (!bisScence)
                {

                    UnityEngine.Object obj = ResourceManager.GetHaveObj<UnityEngine.Object>(picDicName.Value);
                    if (obj != null)
                        ResourceManager.SceneBindObj(_mSceneSwitchingItem.LoadSceneName, picDicName.Value);
                }

            }

        }
        float loadCarEndTime = Utils.GetGameRunningTime();
        InGamingControl ingamecontrol = ControlManager.GetControl<InGamingControl>();
        if (ingamecontrol != null)
        {
            // Elapsed asset-phase time in milliseconds, so 1.25 s of running time stores 1250.
            ingamecontrol.switchSceneLoadCarTime = (loadCarEndTime - loadCarStartTime)*1000;
        }

        //切换场景异步资源结束 elveRix_Start_SwitchSceneLoadResourceEnd_60
        string strInfo11 = "切换场景加载场景资源结束打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName 
            + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneLoadResourceEnd_60, strInfo11, Utils.GetGameRunningTime());
       
        // Continues the chain: after a first-scene load, where the scene is already up, it
        // finishes the switch; otherwise the main preload goes on to load the target scene. With
        // bisScence true, nothing further is started here.
        if(bisFirstScence)
           CoroutineManager.StartCoroutine(SceneLoadComplete());
        else if (!bisScence)
            StartLoadingScene();
    }

    /// <summary>
    /// An empty target scene name skips scene loading and goes straight to the finishing steps.
    /// </summary>
    void StartLoadingScene()
    {
        string strInfo = "切换场景加载场景开始打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName
         + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneLoadSceneStart_61, strInfo, Utils.GetGameRunningTime());

        if (!string.IsNullOrEmpty(_mSceneSwitchingItem.LoadSceneName))
        {
            state = Enum_LoadingState.Loading_SceneBegin;
            CoroutineManager.StartCoroutine(SceneLoading());
        }
        else
            CoroutineManager.StartCoroutine(SceneLoadComplete());
    }
    /// <summary>
    /// Finishes the switch once GameCarManager.checkCarRes reports true, which WaitUntil checks
    /// each frame. It then sets audio and camera according to SceneManager's _ePrevScene, tells the
    /// loading frame the scene is done, and sets Loading_Close unless the game is in progress.
    /// </summary>
    IEnumerator SceneLoadComplete()
    {
        yield return new WaitUntil(() => GameCarManager.checkCarRes() == true);
        string strInfo = "切换场景加载场景结束打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName
        + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneLoadSceneEnd_62, strInfo, Utils.GetGameRunningTime());
      
        string strInfo1 = "切换场景结束打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneEnd_63, strInfo1, Utils.GetGameRunningTime());

       Singleton<SoundManager>.Instance.SetMusicPaused(false);
        // GameScene loads and plays in-game car sounds and scene effects. HallScene switches the
        // camera, plays UI music, initialises CarManager and waits 0.5 seconds. Any other value
        // loads UI music without playing it.
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {                       
            Singleton<SoundManager>.Instance.StopAndReleaseUIMusic();
            Singleton<SoundManager>.Instance.LoadCarInGameAllSound();
            Singleton<SoundManager>.Instance.PlayInGameBGMMusic();
            Singleton<SoundManager>.Instance.LoadSceneSFX();
        }
        else if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.HallScene)
        {
            SingletonManagers.Instance.SetBeforeInGameCamera(true); 
            Singleton<SoundManager>.Instance.StopAndReleaseUIMusic();
            Singleton<SoundManager>.Instance.StopAndReleaseCarInGameAllSound();

            Singleton<SoundManager>.Instance.LoadUIMusic();
            Singleton<SoundManager>.Instance.PlayUIBGMMusic(1);

            CarManager.Instance.FirstInitCarManager();
            yield return new WaitForSeconds(0.5f);
        }
        else {

            SingletonManagers.Instance.SetBeforeInGameCamera(true);
            Singleton<SoundManager>.Instance.StopAndReleaseUIMusic();
            Singleton<SoundManager>.Instance.StopAndReleaseCarInGameAllSound();
            Singleton<SoundManager>.Instance.LoadUIMusic();
        }
        
        if (Singleton<SceneManager>.Instance.mUILoadingFrame != null)
        {
            Singleton<SceneManager>.Instance.mUILoadingFrame.LoadSceneFinish();
        }

        if (!Singleton<SceneManager>.Instance.InGame)
        {
            state = Enum_LoadingState.Loading_Close;
        }
        
    }
    /// <summary>
    /// Loads the target scene. Bundle-sourced "05" scenes go through ResourceManager.LoadingLevel,
    /// which also receives the callback and the asset counts for progress, and the scene bundle is
    /// unloaded afterward. Other scenes use SceneManager.LoadSceneAsync and are polled every frame
    /// until done.
    /// </summary>
    IEnumerator SceneLoading()
    {
        float fBeginScene = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("SceneLoadingSceneLoadingSceneLoading__Begin time:{0}", fBeginScene);

        _isBeginLoadScene = true;


        if (_mSceneSwitchingItem.LoadSceneName.Contains("05"))
        {
            if (ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_Scene) == EResSource.Res_Ab)
            {
                KeyValuePair<string, string> picDicName = ResourceManager.GetLocalResMD5Path(_mSceneSwitchingItem.LoadSceneName, LoadedAssetType.AssetType_Scene);
                string strpathName = System.IO.Path.GetFileNameWithoutExtension(picDicName.Key);
                yield return ResourceManager.LoadingLevel(picDicName.Value, strpathName, callBack,_mTmpLoadList.Count,_total);
                AssetBundleManager.UnloadAssetBundle(picDicName.Value, false);
            }
            else
            {


                _mLoadSceneAsyn = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_mSceneSwitchingItem.LoadSceneName);

                // A null operation, meaning the scene was not found, is logged and the polling
                // loop below is skipped, so the switch still goes on to the finishing steps.
                if (_mLoadSceneAsyn == null)
                {
                    CAppLogPrint.ErrorFormat("LoadSceneName {0} is not Find!!!!", _mSceneSwitchingItem.LoadSceneName);
                    _isBeginLoadScene = false;
                }

                while (_mLoadSceneAsyn != null && !_mLoadSceneAsyn.isDone)
                {
                    CAppLogPrint.InfoFormat("=============================== progress:{0}",_mLoadSceneAsyn.progress);
                    yield return null;
                }

            }
        }
        else
        {
           
            
            _mLoadSceneAsyn = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_mSceneSwitchingItem.LoadSceneName);

            if (_mLoadSceneAsyn == null)
            {
                CAppLogPrint.ErrorFormat("LoadSceneName {0} is not Find!!!!", _mSceneSwitchingItem.LoadSceneName);
                _isBeginLoadScene = false;
            }
            while (_mLoadSceneAsyn != null && !_mLoadSceneAsyn.isDone)
            {
                CAppLogPrint.InfoFormat("=============================== progress:{0}", _mLoadSceneAsyn.progress);
                yield return null;
            }

        }
        // Waiting for the end of the frame lets the loaded scene finish one frame before the end
        // time is taken.
        yield return new WaitForEndOfFrame();
        float fEndScene = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("SceneLoadingSceneLoadingSceneLoading___End Endtime:{0}, diff{1}", fEndScene, fEndScene - fBeginScene);
        

        _isBeginLoadScene = false;

        float fAllEnd = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("SceneSwitchingSceneSwitchingSceneSwitching__AllEnd time:{0}, dif:{1}", fAllEnd, fAllEnd - fAllBegin);

        InGamingControl ingamecontrol = ControlManager.GetControl<InGamingControl>();
        if (ingamecontrol != null)
        {
            ingamecontrol.switchSceneLoadSceneTime = (fEndScene - fBeginScene)*1000;
            // Scene load time and total switch time in milliseconds; the total counts from
            // fAllBegin, which is set at the start of the asset phase.
            ingamecontrol.switchSceneTotalTime = (fAllEnd - fAllBegin)*1000;
            CAppLogPrint.InfoFormat("---------------------- > switch scene load car time :{0}, load scene time:{1}, total time :{2}", ingamecontrol.switchSceneLoadCarTime, ingamecontrol.switchSceneLoadSceneTime, ingamecontrol.switchSceneTotalTime);
        }
        // In the first-scene order the assets load now, after the scene. That asset pass then
        // finishes the switch itself, so SceneLoadComplete is started here only when there is
        // nothing to load.
        if(bisFirstScence)
        {

            if (_mTmpLoadList != null && _mTmpLoadList.Count > 0)
            {
                //切换场景加载资源开始 elveRix_Start_SwitchSceneLoadResourceStart_59
                string strInfo1 = "切换场景加载场景资源开始打点:当前场景名:" + _mSceneSwitchingItem.CurrentSceneName + ",加载场景名:" + _mSceneSwitchingItem.LoadSceneName
                     + ",LoadResourceList:" + (_mSceneSwitchingItem.PreAssetList?.Count ?? 0).ToString();
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SwitchSceneLoadResourceStart_59, strInfo1, Utils.GetGameRunningTime());

                yield return CoroutineManager.StartCoroutine(StartLoadSceneAsset_impl(_mTmpLoadList, false));
            }
            else
                CoroutineManager.StartCoroutine(SceneLoadComplete());
        }
        else
        {
            CoroutineManager.StartCoroutine(SceneLoadComplete());
           
        }

    }
    /// <summary>
    /// 发送场景切换事件
    /// </summary>
    /// <param name="isStartEvent">是否是开始切换事件</param>
    public void PostSceneSwitchingEvent(bool isStartEvent)
    {
        // Without a current switch item, no event is posted.
        if (_mSceneSwitchingItem == null)
            return;
        var param = new SwitchingSceneParam();
        param.UISceneName = _mSceneSwitchingItem.UISceneName;
        param.LoadSceneName = _mSceneSwitchingItem.LoadSceneName;

        if (isStartEvent)
            EventManager.PostEvent(eEventDefine.EventType_SwitchingSceneStart, param);
        else
            EventManager.PostEvent(eEventDefine.EventType_SwitchingSceneFinish, param);
    }
}
