/*
 * Drives every scene change in the game (login, hall, battle, test match and balance) and prepares
 * what each change preloads. Each Enter method returns at once while IsLoading is set; otherwise
 * it sets the scene flags and fills a fresh SceneSwitchingItem with the scenes to load and two
 * asset lists. SwitchScene then keeps the in-game camera alive, builds the loading frame and calls
 * its BeginSceneSwitching. StartLoadResource, LoadAssetUI, ShowUIPanel and HideLoadingUI are
 * public steps that read the shared sceneParam, and the SwitchingSceneFinish event clears
 * IsLoading and sets the frame rate. Init and InitScene must run first, because most methods use
 * dicLoadRes and inControl.
 */
using UnityEngine;
using Resource;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using GALSATIX;
using AssetBundles;
using CodeStage.AdvancedFPSCounter;
using QuickLod;

/// <summary>
/// Implements EventManager.EventProcessInterface so that Init can register it for the scene-finish
/// and key-point-hint events handled in ProcessEvent.
/// </summary>
public class SceneManager : Singleton<SceneManager>, EventManager.EventProcessInterface
{
    /// <summary>
    /// The scene entered by the last Enter call. EnterHallScene and EnterBattleScene read it to
    /// decide whether to clear battle data or garage-only managers.
    /// </summary>
    public ESceneType _ePrevScene;
    /// <summary>
    /// Keeps its initial value until ShowUIPanel copies the UISceneName of the current switch into
    /// it.
    /// </summary>
    public string _CurrentUISceneName = "00_Test_GameInit";
    /// <summary>
    /// Built by CreateLoadingFrame for each switch. ShowUIPanel sets it back to null once the
    /// target UI is shown, so HideLoadingUI and OnBack check for null before using it.
    /// </summary>
    public UILoadingFrame mUILoadingFrame;
    /// <summary>
    /// Describes the switch in progress. Each Enter method replaces it with a new instance, so
    /// later steps (LoadAssetUI, ShowUIPanel, ClearMemory, EnterBalanceScene) always read the most
    /// recent request.
    /// </summary>
    SceneSwitchingItem sceneParam = new SceneSwitchingItem();
    /// <summary>
    /// Extra car effects preloaded before battle. AddLoadRes fills it once, and it stays empty on
    /// low quality.
    /// </summary>
    private Dictionary<string, LoadedAssetType> dicLoadRes = new Dictionary<string, LoadedAssetType>();
    /// <summary>
    /// True from the start of EnterHallScene until InitDefaultPanel opens the garage slot or
    /// strengthen panel.
    /// </summary>
    public bool isMainAnim
    {
        get;
        private set;
    }
    /// <summary>
    /// Guards every Enter method except EnterBalanceScene. The SwitchingSceneFinish event,
    /// InitLoginScene and OnBack clear it.
    /// </summary>
    public bool IsLoading
    {
        get;
        set;
    }

    /// <summary>
    /// True for battle and test-match switches. StartLoadResource reads it, together with
    /// InLoginScene, to decide whether the black mask is removed.
    /// </summary>
    public bool InGame
    {
        get;
        private set;
    }

    public bool InLoginScene
    {
        get;
        private set;
    }

    public bool InHallScene
    {
        get;
        private set;
    }

    public SceneSwitchingItem SwitchingParam
    {
        get
        {
            return sceneParam;
        }
    }

    /// <summary>
    /// Created by StartLoadResource for hall switches, toggled by SetGarageState, and destroyed
    /// when switching to battle or login.
    /// </summary>
    GameObject obj_blackMask;
    /// <summary>
    /// Cached result of the SceneRoot lookup in SetGarageState. ClearMemory resets it so that the
    /// next hall scene looks the root up again.
    /// </summary>
    GameObject root;
    /// <summary>
    /// Tells StartLoadResource to call ClearOnlyUsedInGarage. Login and test-match switches set it,
    /// a hall switch clears it, and a battle switch sets it only when coming from the hall.
    /// </summary>
    bool bClearCarM = false;

    /// <summary>
    /// Must run once per instance: AddLoadRes uses Dictionary.Add, which throws on a key that is
    /// already present. Setting isFirstLoginGame here makes the first EnterHallScene go through the
    /// resource check in CheckRes.
    /// </summary>
    public void Init()
    {
        AddLoadRes();
        GUIManager.Instance.Init();
        TriggerUIAminMgr.Instance.Init();

        EventManager.RegisterEvent(eEventDefine.EventType_SwitchingSceneFinish, this);
        EventManager.RegisterEvent(eEventDefine.EventType_KeyPointHint, this);

        UILogoPanel.InitLogoPanel(false);

        // The game starts in the login state, so StartLoadResource removes the black mask for the
        // first switch.
        InLoginScene = true;
        isFirstLoginGame = true;
    }

    InGamingControl inControl;
    /// <summary>
    /// Must be called before any Enter method, because they use inControl (EnterLoginScene calls
    /// ClearData on it and EnterBattleScene reads its match data).
    /// </summary>
    public void InitScene()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
    }

    public void EnterLoginScene()
    {
        if (IsLoading) return;

        // Flags are set before SwitchScene so that StartLoadResource sees the login state and the
        // garage-only managers are cleared.
        InGame = false;
        InLoginScene = true;
        bClearCarM = true;
        IsLoading = true;
        CAppLogPrint.InfoFormat("*******************  EnterLoginScene()");
        sceneParam = new SceneSwitchingItem();
        sceneParam.UISceneName = "02_Test_LoginScene";
        sceneParam.LoadSceneName = "02_Test_LoginScene";
        sceneParam.CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // GetUIResBySceneName returns a new list on each call, so AddRange on it cannot alter
        // shared data. For the "public" name it is always empty.
        sceneParam.UIAssetList = GetUIResBySceneName("public");
        sceneParam.UIAssetList.AddRange(GetUIResBySceneName(sceneParam.UISceneName));
        // The login scene preloads no extra assets, only its own persistent UI.
        sceneParam.PreAssetList = new List<LoadingAssetConfig>();
        SwitchScene(sceneParam);
        _ePrevScene = ESceneType.LoginScene;
        // Battle data is cleared whenever login is entered, whatever the previous scene was.
        inControl.ClearData();
    }
    /// <summary>
    /// The switch-finish log reports Time.realtimeSinceStartup minus this value as the time the
    /// switch took.
    /// </summary>
    public static float timeKey = 0;
    /// <summary>
    /// Holds the default panel name across the asynchronous resource check in the first hall entry,
    /// because the callback runs later and reads this field instead of the argument.
    /// </summary>
    private string tempDefaultUI;
    private bool isFirstLoginGame = false;
    public bool isFirstMain = false;

    /// <summary>
    /// args is stored on sceneParam and later passed to some default panels in InitDefaultPanel,
    /// such as UIWharfDetails, UITaskPanel and UICarAdvanced.
    /// </summary>
    public void EnterHallScene(string defaultPanelName, params object[] args)
    {
        if (IsLoading) return;
        bClearCarM = false;

        InHallScene = true;
        InLoginScene = false;
        IsLoading = true;
        isFirstMain = true;

        // The hall entry animation flag is raised here and lowered only when InitDefaultPanel
        // opens the garage slot or strengthen panel directly.
        isMainAnim = true;
        // Builds the hall request and starts the switch. On the first login it runs as the
        // callback of CheckRes.Initialize; the else branch below repeats the same steps inline but
        // takes the panel name straight from the argument and also clears RouteManager when
        // returning from battle.
        Action currentRunFun = () =>
        {
            // AddCarManager runs before GetPreloadHallList, which sets and reads
            // CarManager.Instance.
            SingletonManagers.Instance.AddCarManager();
            sceneParam = new SceneSwitchingItem();
            sceneParam.UISceneName = "03_Test_HallScene";
            sceneParam.LoadSceneName = "03_Test_HallScene";
            sceneParam.CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            sceneParam.UIAssetList = GetUIResBySceneName("public");
            sceneParam.UIAssetList.AddRange(GetUIResBySceneName(sceneParam.UISceneName));
            // Car icons and trophy and track pictures are added so the hall panels can show them
            // without loading them after the switch.
            sceneParam.UIAssetList.AddRange(GetCarPic());
            sceneParam.PreAssetList = GetPreloadHallList();
            sceneParam.UIDefaultName = tempDefaultUI;
            sceneParam.args = args;
            //计算是否在引导阶段
            if (GuideStatic.GetGuideNo() > 0)
            {
                LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
                tmpLAC.AssetName = "UIGuidePanel";
                tmpLAC.AssetPath = "UIGuidePanel";
                tmpLAC.LoadingContent = string.Empty;
                tmpLAC.AssetType = LoadedAssetType.AssetType_SceneUI;

                sceneParam.UIAssetList.Add(tmpLAC);
            }
            InGame = false;
            SwitchScene(sceneParam);
            if (_ePrevScene == ESceneType.GameScene)
            {
                _ePrevScene = ESceneType.HallScene;
                inControl.ClearData();
            }
            else
            {
                _ePrevScene = ESceneType.HallScene;
            }
        };

        // On the first hall entry after login the current car's data files are checked before
        // switching; later entries switch at once.
        if (isFirstLoginGame)
        {
            isFirstLoginGame = false;
            tempDefaultUI = defaultPanelName;
            var currentCarUniqueID = ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID();
            var currentCar = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(currentCarUniqueID) as CarItem;
            // Without a current car there is nothing to check, so the method logs the unique id
            // and shows a warning instead of switching.
            if (currentCar == null)
            {
                CAppLogPrint.ErrorFormat(" carItem CurrentCarUniqueID:{0} is null ", currentCarUniqueID);
                UIPublicManager.OpenDialogWarnText("当前车辆居然为空啦！");
                return;
            }
            var currentCarDefine = currentCar.CarDefineData;
            CheckRes checkRes = CheckRes.Instance;
            // Checks the car data file list named by _strHOMName and runs currentRunFun when
            // CheckRes calls it back.
            checkRes.Initialize(currentCarDefine._strHOMName, Enum_FileListType.FileList_CarData, currentRunFun);
        }
        else
        {
            SingletonManagers.Instance.AddCarManager();
            sceneParam = new SceneSwitchingItem();
            sceneParam.UISceneName = "03_Test_HallScene";
            sceneParam.LoadSceneName = "03_Test_HallScene";
            sceneParam.CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            sceneParam.UIAssetList = GetUIResBySceneName("public");
            sceneParam.UIAssetList.AddRange(GetUIResBySceneName(sceneParam.UISceneName));
            sceneParam.UIAssetList.AddRange(GetCarPic());
            sceneParam.PreAssetList = GetPreloadHallList();
            sceneParam.UIDefaultName = defaultPanelName;
            sceneParam.args = args;
            //计算是否在引导阶段
            if (GuideStatic.GetGuideNo() > 0)
            {
                LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
                tmpLAC.AssetName = "UIGuidePanel";
                tmpLAC.AssetPath = "UIGuidePanel";
                tmpLAC.LoadingContent = string.Empty;
                tmpLAC.AssetType = LoadedAssetType.AssetType_SceneUI;

                sceneParam.UIAssetList.Add(tmpLAC);
            }
            InGame = false;
            SwitchScene(sceneParam);
            if (_ePrevScene == ESceneType.GameScene)
            {
                _ePrevScene = ESceneType.HallScene;
                inControl.ClearData();
                RouteManager.Clear();
            }
            else
            {
                _ePrevScene = ESceneType.HallScene;
            }
        }
    }

    /// <summary>
    /// Expects InitBattleSceneData (or other code that fills inControl) to have run first, since
    /// the map comes from inControl's match data.
    /// </summary>
    public void EnterBattleScene()
    {
        if (IsLoading) return;
        InHallScene = false;
        InLoginScene = false;
        IsLoading = true;
        sceneParam = new SceneSwitchingItem();
        sceneParam.UISceneName = "05_Test_GameScene";
        // The map to load comes from the SceneData table row for the current scene id. If the id
        // is not positive or the row is missing, LoadSceneName stays unset on the fresh item.
        if (inControl._initMatch.GetCurSceneId() > 0)
        {
            Table_SceneData sceneInfo = TableInit.SceneData[inControl._initMatch.GetCurSceneId()];
            if(sceneInfo != null)
            {
                sceneParam.LoadSceneName = sceneInfo._sSceneName;
            }
        }             
        sceneParam.CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        sceneParam.UIAssetList = GetUIResBySceneName("public");
        sceneParam.UIAssetList.AddRange(GetUIResBySceneName(sceneParam.UISceneName));
        //添加新手UI panel
        if (inControl._iTablelId == CUrlManager.FirstLevel || inControl._iTablelId == CUrlManager.SecondLevel || inControl._iTablelId == CUrlManager.ThridLevel)
        {
            LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
            tmpLAC.AssetName = "UIGuidePanel";
            tmpLAC.AssetPath = "UIGuidePanel";
            tmpLAC.LoadingContent = string.Empty;
            tmpLAC.AssetType = LoadedAssetType.AssetType_SceneUI;

            sceneParam.UIAssetList.Add(tmpLAC);
        }
        sceneParam.PreAssetList = GetPreloadGameList();
        sceneParam.UIDefaultName = typeof(UIFightPanel).Name;
        InGame = true;
        // Garage-only managers are cleared only when battle is entered from the hall. Coming from
        // another battle keeps them.
        if (_ePrevScene == ESceneType.HallScene)
        {
            bClearCarM = true;
        }
        else
        {
            bClearCarM = false;
        }
        SwitchScene(sceneParam);
        _ePrevScene = ESceneType.GameScene;
    }

    /// <summary>
    /// Sets up inControl's match data for a table id. EnterBattleScene, GetPreloadGameList and
    /// LoadSceneDynamicObjects read that data later.
    /// </summary>
    public void InitBattleSceneData(int iTableId, EGameMatchType type = EGameMatchType.NormalPVE)
    {
        inControl.InitGamingData(iTableId, type);
    }
    /// <summary>
    /// Unlike the other entries this loads the balance scene at once with LoadScene and does not
    /// check or set IsLoading, so no loading frame or switch-finish event is involved.
    /// </summary>
    public void EnterBalanceScene()
    {
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_EnterBalanceScene_64, "进入结算场景打点", Utils.GetGameRunningTime());
        // Cars and routes are cleared and the camera is detached before the load, so the balance
        // scene still has a camera.
        GameCarManager.Clear();
        RouteManager.Clear();
        DealInGameCamera();
        UnityEngine.SceneManagement.SceneManager.LoadScene("06_Balance_Scene");
        // Frees the resources of the battle map named in the last switch request.
        // UnloadUnusedAssets and a forced GC then reclaim what is no longer referenced.
        ResourceManager.ClearSceneRes(sceneParam.LoadSceneName);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// Always loads the map whose id is Tags.scene_TestID, whatever iTableId is; iTableId and type
    /// only set up the match data.
    /// </summary>
    public void EnterTestMatchScene(int iTableId, EGameMatchType type = EGameMatchType.NormalPVE)
    {
        if (IsLoading) return;

        InHallScene = false;
        InLoginScene = false;
        IsLoading = true;
        SingletonManagers.Instance.ClearOnlyUsedInGarage();
        string mapName = string.Empty;
        Table_SceneData curSceneData = null;
        curSceneData = TableInit.SceneData[Tags.scene_TestID];
        // If the test scene row is missing the method logs and returns, but IsLoading has already
        // been set to true at this point.
        if (curSceneData == null)
        {
            CAppLogPrint.ErrorFormat(" SceneId is Error !!!!!!!!!!!!!  scene_TestID：{0}", Tags.scene_TestID);
            return;
        }
        mapName = curSceneData._sSceneName;
        inControl.InitGamingData(iTableId, type);
        // Tweens left over from the previous scene are cleared before the switch begins.
        iTweenManager.Instance.Clear();
        sceneParam = new SceneSwitchingItem();
        sceneParam.UISceneName = "05_Test_GameScene";
        sceneParam.LoadSceneName = mapName;
        sceneParam.CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        sceneParam.UIAssetList = GetUIResBySceneName("public");
        sceneParam.UIAssetList.AddRange(GetUIResBySceneName(sceneParam.UISceneName));
        sceneParam.PreAssetList = GetPreloadGameList();
        sceneParam.UIDefaultName = typeof(UIFightPanel).Name;
        InGame = true;
        bClearCarM = true;
        SwitchScene(sceneParam);
        _ePrevScene = ESceneType.GameScene;
    }

    /// <summary>
    /// Coroutine started by FirstShowNiceName. It waits frame by frame until the async load is
    /// done, then sets the pre-game camera, caps the frame rate at 30 and shows the guide selection
    /// dialog.
    /// </summary>
    IEnumerator loadLoadingEmptyScene()
    {
        AsyncOperation asyncLoading = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("01_Test_LoadingScene");
        while (!asyncLoading.isDone)
        {
            yield return null;
        }
        SingletonManagers.Instance.SetBeforeInGameCamera(true);
        Application.targetFrameRate = 30;
        AFPSCounter.Instance.ForcedFrameRate = 30;
        GUIManager.instance.ShowPanel<UIDialogSelectGuide>();
        yield break;
    }

    //显示加载图片
    public void FirstShowNiceName()
    {
        CoroutineManager.StartCoroutine(loadLoadingEmptyScene());
    }
    /// <summary>
    /// Builds the loading frame used by SwitchScene. Outside PVP it also loads a background picture
    /// (picture index 2 from GlobalUI) and hands it to the frame.
    /// </summary>
    public void CreateLoadingFrame()
    {
        // Clears the static atlas reference in UIEquipIconBase before the new scene loads.
        UIEquipIconBase.oldAtlas = null;
        Texture logoBg = null;
        if (inControl.pvpControl.IsPVPMode == false)
        {
            logoBg = GlobalUI.LoadUITexture("load/" + GlobalUI.GetLoadingPictiue(2), LoadedAssetType.AssetType_LoadPicture);
        }
        GameObject uiloadinFrame = ResourceManager.LoadResource<GameObject>("UILoadingFrame", LoadedAssetType.AssetType_UILoading);
        if (null != uiloadinFrame)
        {
            uiloadinFrame = GameObject.Instantiate(uiloadinFrame) as GameObject;
            Utils.AddChild(GUIManager.Instance.UIRoot, uiloadinFrame);
           
            mUILoadingFrame = Utils.AddComponent<UILoadingFrame>(uiloadinFrame);
            mUILoadingFrame.logoBg = logoBg;
            // Hides the platform SDK bar while loading.
            PlatformManager.Instance.platform.SDKHidebar();
            CAppLogPrint.InfoFormat("-------------------> SDK hidebar..");
        }
        else
        {
            CAppLogPrint.ErrorFormat("UILoadingFrame资源获取失败");
            return;
        }
        // The startup logo panel is destroyed only after the loading frame has been attached, so
        // some UI stays on screen throughout.
        if (UILogoPanel.Instance != null)
        {
            UIUtils.DestroyImmediate(UILogoPanel.Instance.gameObject);
        }
    }

    /// <summary>
    /// Resets the SceneRoot cache and frees cars, routes, the loading-picture bundle that matches
    /// the PVP mode, cached pictures and all views, then the current scene's resources. Unloading
    /// and GC come last so they can collect what the earlier steps released.
    /// </summary>
    public void ClearMemory()
    {
        root = null;
        GameCarManager.Clear();
        RouteManager.Clear();
        if (inControl.pvpControl.IsPVPMode == false)
        {
            AssetBundleManager.Clear("UILoading_0");
        }
        else
        {
            AssetBundleManager.Clear("UILoading_1");
        }
        Singleton<LoadABPictures>.Instance.CleanCacheDic();
        Singleton<GUIManager>.Instance.DestoryAllView();
        ResourceManager.ClearSceneRes(sceneParam.LoadSceneName);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Only acts while a scene whose name starts with "03_" is active, such as the hall scene
    /// "03_Test_HallScene". It shows or hides both SceneRoot and the black mask.
    /// </summary>
    public void SetGarageState(bool state)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("03_"))
        {
            if (root == null)
            {
                root = GameObject.Find("SceneRoot");
            }

            if (root != null)
            {
                UIUtils.SetActive(root, state);
                UIUtils.SetActive(obj_blackMask, state);
            }
        }
    }

    /// <summary>
    /// Keeps the in-game camera alive across the load, creates a new loading frame, then starts the
    /// switch. csParam is not read; the switch uses the sceneParam field.
    /// </summary>
    private void SwitchScene(SceneSwitchingItem csParam)
    {
        //程序中单例的引用的Obj
        DealInGameCamera();
        CreateLoadingFrame();
        mUILoadingFrame.BeginSceneSwitching();
    }
    /// <summary>
    /// For a hall switch (neither InGame nor InLoginScene) it creates the black mask once and
    /// anchors it to the UI root. For battle or login it destroys any existing mask.
    /// </summary>
    public void StartLoadResource(SceneSwitchingItem csParam)
    {
        // Clears the garage-only managers when the Enter method that started this switch asked for
        // it through bClearCarM.
        if (bClearCarM == true)
        {
            SingletonManagers.Instance.ClearOnlyUsedInGarage();
        }
        if (InGame == true || InLoginScene == true)
        {
            if (obj_blackMask != null)
            {
                UIUtils.DestroyImmediate(obj_blackMask);
                obj_blackMask = null;
            }
        }
        else
        {
            if (obj_blackMask == null)
            {
                GameObject tmpobj_blackMask = ResourceManager.LoadResource<GameObject>("BlackMask", LoadedAssetType.AssetType_SceneUI);
                obj_blackMask = NGUITools.AddChild(GUIManager.Instance.UIRoot, tmpobj_blackMask);
                UITexture uiTexture = obj_blackMask.GetComponent<UITexture>();
                uiTexture.SetAnchor(GUIManager.Instance.UIRoot.transform);
            }
        }
    }
    /// <summary>
    /// Hides the frame directly or in its normal way according to the argument, and resets the LOD
    /// distance multiplier to 1.
    /// </summary>
    public void HideLoadingUI(bool bisDirectHide)
    {
        if(mUILoadingFrame != null)
        {
            mUILoadingFrame.HideLoadingFrame(bisDirectHide);
        }

        if (LodManagerBase.Instance != null)
        {
            LodManagerBase.Instance.LodDistanceMultiplier = 1;
        }
    }

    /// <summary>
    /// Restores the hall state without a switch: it clears IsLoading and InGame and destroys the
    /// loading frame if one is still held.
    /// </summary>
    public void OnBack()
    {
        _ePrevScene = ESceneType.HallScene;
        IsLoading = false;
        InGame = false;
        InHallScene = true;
        if(mUILoadingFrame != null)
        {
            mUILoadingFrame.destory();
        }
    }

    /// <summary>
    /// Only the two events registered in Init are handled; any other event is ignored.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            case eEventDefine.EventType_SwitchingSceneFinish:
                // IsLoading is cleared first, so the next Enter call is accepted even if the work
                // below throws.
                IsLoading = false;
                SwitchingSceneParam sParam = param as SwitchingSceneParam;
                // A scene name containing "05" takes the in-game branch: frame rate 45, scene
                // objects spawned under SceneRoot, temporary camera destroyed. Every other scene
                // gets 30 fps and loses the stored in-game main camera.
                if (sParam.LoadSceneName.Contains("05"))
                {
                    SingletonManagers.Instance.SetBeforeInGameCamera(false);
                    AFPSCounter.Instance.ForcedFrameRate = 45;
                    Application.targetFrameRate = 45;
                    LoadSceneDynamicObjects();
                    DestroyTmpCamera();
                    CAppLogPrint.InfoFormat("切换:{0}花费的时间是{1}", sParam.LoadSceneName, Time.realtimeSinceStartup - timeKey);
                }
                else
                {
                    AFPSCounter.Instance.ForcedFrameRate = 30;
                    Application.targetFrameRate = 30;
                    DestroyTmpCamera();
                    SingletonManagers.InGameMainCamera = null;
                    //清掉飘字
                    ModelManager.GetModel<TaskManagerModel>().ClearFinish();
                }
                // The platform layer is told the switch is over, but only when a platform object
                // exists.
                if (PlatformManager.instance.platform != null)
                {
                    PlatformManager.instance.platform.SwitchingSceneFinish();
                }
                break;
            case eEventDefine.EventType_KeyPointHint://提示某个关键点的内容，内容信息存在Dialog表中
                // Hints are shown only when IsBackward is false and the Dialog table has a row for
                // the id. The text comes from Language by that row's dialog key.
                KeyPointHintParam tmpPM = param as KeyPointHintParam;
                if (tmpPM != null)
                {
                    if (tmpPM.IsBackward == false)
                    {
                        Table_Dialog tableInfo = TableInit.Dialog[tmpPM.KeyPointHintID];
                        if (tableInfo != null)
                        {
                            string content = Language.ValueForKey(tableInfo.sDialogId);
                            UIPublicManager.OpenDialogWarnText(NoticeMsgType.LevelNotice, content);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Loads each resource of the current UI scene that is marked _bDontDestory and adds it to the
    /// UI root under its name. It does nothing if the scene has no resource table.
    /// </summary>
    public void LoadAssetUI()
    {
        Dictionary<string, TableResConfig> dicResConfig = null;
        TableInit.ResConfig.GetResDicBySceneName(sceneParam.UISceneName, out dicResConfig);
        if (dicResConfig == null)
            return;
        GameObject uiPanelGo = null;
        foreach (var resConfig in dicResConfig.Values)
        {
            if (resConfig._bDontDestory == true)
            {
                uiPanelGo = ResourceManager.LoadResource<GameObject>(resConfig._strName, LoadedAssetType.AssetType_SceneUI);
                GUIManager.Instance.AddToUIRoot(resConfig._strName, uiPanelGo);
            }
        }
    }

    /// <summary>
    /// The login scene runs the callback and then resets all login state. Other scenes open their
    /// default panel through InitDefaultPanel, which passes the callback on. In both cases the
    /// loading frame reference is dropped.
    /// </summary>
    public void ShowUIPanel(Action action)
    {
        _CurrentUISceneName = SwitchingParam.UISceneName;
        if (SwitchingParam.UISceneName == "02_Test_LoginScene")
        {
            mUILoadingFrame = null;
            if (action != null)
            {
                action();
            }
            
            InitLoginScene();
        }
        else
        {
            //ui数据不为空
            if (!string.IsNullOrEmpty(SwitchingParam.UISceneName))
            {
                InitDefaultPanel(SwitchingParam.UIDefaultName, action);
            }
            mUILoadingFrame = null;
        }

    }

    /// <summary>
    /// Picks the parent views to add before opening the requested panel, chosen by comparing
    /// defaultPanelName with type names and EFuncOpen names. An empty name opens nothing and never
    /// calls action.
    /// </summary>
    void InitDefaultPanel(string defaultPanelName, Action action)
    {
        //ui数据不为空
        if (!string.IsNullOrEmpty(defaultPanelName))
        {
            CarItem carItem = null;
            // The garage slot case calls action before the camera tween and shows the slot panel
            // with the current car only when the "Defaut_Init" tween completes.
            if (defaultPanelName.Equals(typeof(UIAppearCarSlot).Name))
            {
                isMainAnim = false;
                carItem = ModelManager.GetModel<PlayerAttriModel>().GetCurCarItem();
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIGaragePanel>();
                GarageCameraAnim.Instance.Init();
                action();
                GarageCameraAnim.Instance.PlayiTween("Defaut_Init", false, delegate ()
                {
                    GUIManager.Instance.ShowPanel<UIAppearCarSlot>( carItem);
                });
            }
            else if (defaultPanelName.Equals(typeof(UIEquipStrengthenPanel).Name))
            {
                // The strengthen panel puts the car into Modify state and receives the car table
                // id returned by GetMinCarIdByTableId for the current car's item table id.
                isMainAnim = false;
                carItem = ModelManager.GetModel<PlayerAttriModel>().GetCurCarItem();
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIGaragePanel>();
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify);
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action, new object[] { TableInit.CarDataInfo.GetMinCarIdByTableId(carItem.GetItemTableId())._iCarTableId });
            }
            else if (defaultPanelName.Equals(typeof(UIRoomListPanel).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action);
            }

            
            else if (defaultPanelName.Equals(typeof(UIRoomPanel).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIRoomListPanel>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action);
            }
            else if (defaultPanelName.Equals(typeof(UITorphyDetails).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIChallengePanel>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action);
            }
            else if (defaultPanelName.Equals(typeof(UIRankedGamePanel).Name))
            {
                // Ranked mode is opened by RankedGameControl.EnterRanked, which receives the
                // callback instead of GUIManager.
                GUIManager.Instance.AddViewUI<UIMainView>();
                var rankControl = ControlManager.GetControl<RankedGameControl>();
                rankControl.EnterRanked(action);
            }
            else if (defaultPanelName.Equals(typeof(UIMapChallengeDetailPanel).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIChallengePanel>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action);
            }
            else if (defaultPanelName.Equals(typeof(UIWharfDetails).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.AddViewUI<UIWharfPanel>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action, sceneParam.args);
            }
            else if (EFuncOpen.HuanQiuSaiSi.ToString().Equals(defaultPanelName))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                UIChallengePanel.state = ChallengeState.track;
                GUIManager.Instance.ShowDefaultUIView(typeof(UIChallengePanel).Name, action);
            }
            else if (EFuncOpen.Torphy.ToString().Equals(defaultPanelName))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                UIChallengePanel.state = ChallengeState.torphy;
                GUIManager.Instance.ShowDefaultUIView(typeof(UIChallengePanel).Name, action);
            }
            else if (defaultPanelName.Equals(typeof(UITaskPanel).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action, sceneParam.args);
            }
            //如果配有参数
            else if (defaultPanelName.Equals(typeof(UICarAdvanced).Name))
            {
                GUIManager.Instance.AddViewUI<UIMainView>();
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action, sceneParam.args);
            }
            else
            {
                GUIManager.Instance.ShowDefaultUIView(defaultPanelName, action);
            }

        }
    }

    /// <summary>
    /// Runs after returning to login: it clears IsLoading, restores normal time scale, wipes model,
    /// control, guide and database data, destroys all views and shows the logo panel again.
    /// </summary>
    void InitLoginScene()
    {
        CAppLogPrint.InfoFormat("初始化重新登录界面");
        IsLoading = false;
        Time.timeScale = 1.0f;
        ModelManager.ClearModelData();
        ControlManager.InitDataInfo();
        GUIManager.Instance.DestoryAllView();
        UILogoPanel.InitLogoPanel(true);

        GuideStatic.Clear();
        DBManger.Instance.Clear();
        DBBase.Instance.Clear();
        WebManager.Instance.bExitGame = false;

        // The camera from SingletonManagers.BeforeInGameCame is enabled again only if it still
        // exists.
        if (SingletonManagers.BeforeInGameCame != null)
            SingletonManagers.BeforeInGameCame.enabled = true;
    }

    /// <summary>
    /// Returns a new list on every call. For "public" the list is always empty; for any other scene
    /// it holds only the table entries marked _bDontDestory, copying name, loading text and asset
    /// type.
    /// </summary>
    public static List<LoadingAssetConfig> GetUIResBySceneName(string sceneName)
    {
        List<LoadingAssetConfig> uiList = new List<LoadingAssetConfig>();
        if (sceneName.Equals("public"))
        {
            return uiList;
        }
        Dictionary<string, TableResConfig> dicResConfig = null;
        TableInit.ResConfig.GetResDicBySceneName(sceneName, out dicResConfig);
        if (dicResConfig == null)
            return uiList;
        foreach (var resConfig in dicResConfig.Values)
        {
            LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
            tmpLAC.AssetName = resConfig._strName;
            tmpLAC.AssetPath = resConfig._strName;
            tmpLAC.LoadingContent = resConfig._strLoadingContent;
            tmpLAC.AssetType = resConfig._EAssetType;
            if (resConfig._bDontDestory == true)
            {
                uiList.Add(tmpLAC);
            }
        }
        return uiList;
    }
    /// <summary>
    /// Collects picture assets for the hall: one icon per base car (icon id plus Macros.Png_Suffix,
    /// under Picture/caricon/), each trophy picture path as given, and each track picture under
    /// Picture/torphy/. Empty paths are skipped.
    /// </summary>
    public static List<LoadingAssetConfig> GetCarPic()
    {
        List<LoadingAssetConfig> uiList = new List<LoadingAssetConfig>();

        // 获取车辆缩略图
        List<int> needLoadCar = TableInit.CarDataInfo.getAllCar_BaseID();
        LoadingAssetConfig tmpLAC = null;
        foreach (int tempId in needLoadCar)
        {
            tmpLAC = new LoadingAssetConfig();
            tmpLAC.AssetName = TableInit.ItemsInfo[tempId]._strSmallIconID + Macros.Png_Suffix;
            tmpLAC.AssetPath = "Picture/caricon/" + TableInit.ItemsInfo[tempId]._strSmallIconID + Macros.Png_Suffix;
            tmpLAC.AssetType = LoadedAssetType.AssetType_Picture_Picture;
            uiList.Add(tmpLAC);
        }
        // 奖牌赛奖杯
        foreach (var path in TableInit.Torphy.GetPicture())
        {
            if (!string.IsNullOrEmpty(path))
            {
                tmpLAC = new LoadingAssetConfig();
                // Trophy and track entries get an empty AssetName and are identified only by their
                // path.
                tmpLAC.AssetName = string.Empty;
                tmpLAC.AssetPath = path;
                tmpLAC.AssetType = LoadedAssetType.AssetType_Picture_Picture;
                uiList.Add(tmpLAC);
            }
        }
        // 环球赛赛道图片
        foreach (var path in TableInit.track.GetPicture())
        {
            if (!string.IsNullOrEmpty(path))
            {
                tmpLAC = new LoadingAssetConfig();
                tmpLAC.AssetName = string.Empty;
                tmpLAC.AssetPath = "Picture/torphy/" + path;
                tmpLAC.AssetType = LoadedAssetType.AssetType_Picture_Picture;
                uiList.Add(tmpLAC);
            }
        }
        return uiList;
    }

    /// <summary>
    /// 获取游戏内的预加载路径
    /// </summary>
    /// <returns></returns>
    public List<LoadingAssetConfig> GetPreloadGameList()
    {
        // Uses a local InGamingControl fetched again from ControlManager rather than the inControl
        // field; if none is registered the list comes back empty.
        List<LoadingAssetConfig> uiList = new List<LoadingAssetConfig>();
        InGamingControl inControl = ControlManager.GetControl<InGamingControl>();
        if (inControl != null)
        {
            List<List<int>> needLoadCar = inControl.GetNeedLoadRes();
            int carNum = needLoadCar.Count;
            for (int i = 0; i < carNum; i++)
            {
                // Each inner list describes one car, with its car id at index 0. Dependencies are
                // added only when that id has a CarDataInfo row and are mapped Mesh to CarAsset,
                // Texture2d to CarTexture and everything else to CommonCar.
                if (TableInit.CarDataInfo[needLoadCar[i][0]] != null)
                {
                    Dictionary<string, eGameCarLoaderType> listRes = GameCarItem.GetAllDependices(needLoadCar[i], eGameCarPartModeType.CombineMode);
                    foreach (KeyValuePair<string, eGameCarLoaderType> it in listRes)
                    {
                        if (it.Value == eGameCarLoaderType.Mesh)
                        {
                            uiList.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CarAsset));
                        }
                        else if (it.Value == eGameCarLoaderType.Texture2d)
                        {
                            uiList.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CarTexture));
                        }
                        else
                        {
                            uiList.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CommonCar));
                        }
                    }
                }
                LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
                tmpLAC.AssetName = "1212";
                uiList.Add(tmpLAC);
            }
            //添加场景预加载
            if (inControl._initMatch.GetCurSceneId() > 0)
            {
                Table_SceneData sceneItem = TableInit.SceneData[inControl._initMatch.GetCurSceneId()];
                if (sceneItem != null)
                {
                    LoadingAssetConfig lac = null;
                    //【1】加载摄像机路径数据
                    if (Utils.IsListNullOrEmpty(sceneItem._listSceneryCamPath) == false)
                    {
                        foreach (CameraPathItem cameraPathItem in sceneItem._listSceneryCamPath)
                        {
                            string path = cameraPathItem.strCamPathPrefab;
                            lac = GetMemoryGoLAC(path, LoadedAssetType.AssetType_CamPath);
                            uiList.Add(lac);
                        }

                    }
                    if (Utils.IsListNullOrEmpty(sceneItem._listCountDownCamPathList) == false)
                    {
                        foreach (CameraPathItem cameraPathItem in sceneItem._listCountDownCamPathList)
                        {
                            string path = cameraPathItem.strCamPathPrefab;
                            lac = GetMemoryGoLAC(path, LoadedAssetType.AssetType_CamPath);
                            uiList.Add(lac);
                        }

                    }

                    //【2】加载动态资源数据
                    if (ConfigData.isLoadFxInLoading == true)
                    {
                        if (sceneItem != null && Utils.IsListNullOrEmpty(sceneItem._dynamicLoadList) == false)
                        {
                            foreach (string path in sceneItem._dynamicLoadList)
                            {
                                string dynamicPath = path;
                                // For languages other than Chinese, ChineseSimplified or Unknown,
                                // checkpoint paths use the english folder. For example
                                // "Scene/CheckPoint_A" becomes "Scene/english/CheckPoint_A".
                                // LoadSceneDynamicObjects applies the same rule, so the preloaded
                                // path matches the one spawned later.
                                if (ConfigData.defaultLan != SystemLanguage.Chinese
                                    && ConfigData.defaultLan != SystemLanguage.ChineseSimplified
                                    && ConfigData.defaultLan != SystemLanguage.Unknown
                                    && path.Contains("CheckPoint"))
                                {
                                    dynamicPath = path.Replace("CheckPoint", "english/CheckPoint");
                                }

                                lac = GetMemoryGoLAC(dynamicPath, LoadedAssetType.AssetType_DynamicLoad);
                                // isCache is set on dynamic objects and effects; camera paths and
                                // car dependencies leave it at its default.
                                lac.isCache = true;
                                uiList.Add(lac);
                            }
                        }
                        if (sceneItem != null && Utils.IsListNullOrEmpty(sceneItem._dynamicFxList) == false)
                        {
                            // On low quality the dynamic effect list and the scene effect list are
                            // skipped, matching LoadSceneDynamicObjects, which also skips the
                            // effect list on low quality.
                            if (QualityManager.bIsLow == false)
                            {
                                foreach (string path in sceneItem._dynamicFxList)
                                {
                                    lac = GetMemoryGoLAC(path, LoadedAssetType.AssetType_DynamicLoad);
                                    lac.isCache = true;
                                    uiList.Add(lac);
                                }
                            }
                        }

                        if (sceneItem._listEffectInfo != null)
                        {
                            if (QualityManager.bIsLow == false)
                            {
                                foreach (EffectInfo ef in sceneItem._listEffectInfo)
                                {
                                    lac = GetMemoryGoLAC(ef._strname, LoadedAssetType.AssetType_CarFX);
                                    lac.isCache = true;
                                    uiList.Add(lac);
                                }
                            }
                        }

                        if (dicLoadRes != null && dicLoadRes.Count > 0)
                        {
                            foreach (var item in dicLoadRes)
                            {
                                lac = GetMemoryGoLAC(item.Key, item.Value);
                                lac.isCache = true;
                                uiList.Add(lac);
                            }
                        }
                    }
                }
            }
        }
        return uiList;
    }
    /// <summary>
    /// 获取预加载大厅的List
    /// </summary>
    /// <returns></returns>
    public List<LoadingAssetConfig> GetPreloadHallList()
    {
        // Preloads the current car, the guide AI car if GetGuideAiCar returns one, and the two
        // common garage cameras for Main and Modify2Main.
        List<LoadingAssetConfig> listLoadAsset = new List<LoadingAssetConfig>();
        //先获取当前车辆的Unique
        CarManager.Instance.CurrentCarUniqueID = ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID();
        // An id of 0 means no current car: a warning is shown and an empty list is returned, so
        // nothing car-related is preloaded.
        if (CarManager.Instance.CurrentCarUniqueID == 0)
        {
            UIPublicManager.OpenDialogWarnText("Get current car id is error!");
            return listLoadAsset;
        }
        CarItem currCarItem = CarManager.Instance.GetCrtCarItem();
        //添加当前车辆预加载
        AddPreloadOneCar(currCarItem, null, listLoadAsset);
        //获取背包中的车辆
        Dictionary<ulong, GameItem> cItemList = ModelManager.GetModel<GameBagManagerModel>().GetItemWarpByBagCategory(EGameBag_Category.EGameBag_Car);
        int i = 0;
        foreach (KeyValuePair<ulong, GameItem> it in cItemList)
        {
            if (i >= 0)
            {
                break;
            }
            CarItem cItem = it.Value as CarItem;
            if (cItem != null && cItem.UniqueID != CarManager.Instance.CurrentCarUniqueID)
            {
                AddPreloadOneCar(cItem, null, listLoadAsset);
                i++;
            }
        }

        // 雇佣车
        TableAILevels guideAiCar = GuideStatic.GetGuideAiCar();
        if (guideAiCar != null)
        {
            TableCarData carData = TableInit.CarDataInfo[guideAiCar._CarDataID];
            AddPreloadOneCar(carData, listLoadAsset);
        }

        //默认相机加载
        listLoadAsset.Add(GetMemoryGoLAC(CarManager.GetCommonCameraPath(eCarSubStateInGarage.Main), LoadedAssetType.AssetType_CommonCar));
        listLoadAsset.Add(GetMemoryGoLAC(CarManager.GetCommonCameraPath(eCarSubStateInGarage.Modify2Main), LoadedAssetType.AssetType_CommonCar));
        return listLoadAsset;
    }
    /// <summary>
    /// Preloads a car known only by its table row: the Main garage camera plus the dependencies of
    /// its default parts. A null row adds nothing.
    /// </summary>
    public void AddPreloadOneCar(TableCarData cardataInfo, List<LoadingAssetConfig> list)
    {
        if (cardataInfo == null)
        {
            return;
        }
        LoadingAssetConfig cameraLoadAsset = GetMemoryGoLAC(CarManager.GetCarCameraPath(cardataInfo, eCarSubStateInGarage.Main), LoadedAssetType.AssetType_CommonCar);
        list.Add(cameraLoadAsset);

        List<int> partId = new List<int>();
        partId.AddRange(TableInit.CarDataInfo.GetAllPartIDDefault(cardataInfo));

        GetOneCarRes(partId, list);
    }
    /// <summary>
    /// Item-based overload: the item's own parts are used when cItem is given; otherwise the table
    /// row's default parts are used. When cardataInfo is null the car data comes from
    /// cItem.CarDefineData.
    /// </summary>
    public void AddPreloadOneCar(CarItem cItem, TableCarData cardataInfo, List<LoadingAssetConfig> list)
    {
        if (cItem == null && cardataInfo == null)
        {
            return;
        }
        TableCarData carData = cardataInfo;
        if (cardataInfo == null)
        {
            carData = cItem.CarDefineData;
        }
        LoadingAssetConfig cameraLoadAsset = GetMemoryGoLAC(CarManager.GetCarCameraPath(carData, eCarSubStateInGarage.Main), LoadedAssetType.AssetType_CommonCar);
        list.Add(cameraLoadAsset);

        List<int> partId = new List<int>();
        if (cItem == null)
        {
            partId.AddRange(TableInit.CarDataInfo.GetAllPartIDDefault(cardataInfo));
        }
        else
        {
            partId.AddRange(cItem.GetAllPartID(false));
        }

        GetOneCarRes(partId, list);
    }
    /// <summary>
    /// Resolves the part ids to dependencies in PrefabMode and maps Texture2d to CarTexture,
    /// CubeMap to Cubemap and anything else to CommonCar. An empty part list adds nothing.
    /// </summary>
    public void GetOneCarRes(List<int> partId, List<LoadingAssetConfig> list)
    {
        if (partId.Count > 0)
        {
            Dictionary<string, eGameCarLoaderType> listRes = GameCarItem.GetAllDependices(partId, eGameCarPartModeType.PrefabMode);
            foreach (KeyValuePair<string, eGameCarLoaderType> it in listRes)
            {
                if (it.Value == eGameCarLoaderType.Texture2d)
                {
                    list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CarTexture));
                }
                else if(it.Value == eGameCarLoaderType.CubeMap)
                {
                    list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_Cubemap));
                }
                else
                {
                    list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CommonCar));
                }
            }
        }
    }
    /// <summary>
    /// 增加车辆
    /// </summary>
    /// <param name="it"></param>
    /// <param name="list"></param>
    public void AddCarRes(KeyValuePair<string, eGameCarLoaderType> it, List<LoadingAssetConfig> list)
    {
        if (it.Value == eGameCarLoaderType.Texture2d)
        {
            list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CarTexture));
        }
        else if (it.Value == eGameCarLoaderType.CubeMap)
        {
            list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_Cubemap));
        }
        else if (it.Value == eGameCarLoaderType.ConfigTxt)
        {
            list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CarText));
        }
        else
        {
            list.Add(GetMemoryGoLAC(it.Key, LoadedAssetType.AssetType_CommonCar));
        }
    }

    /// <summary>
    /// AssetName is the part after the last '/'. For example "Car/Body/wheel_01" gives "wheel_01";
    /// a path without '/' gives LastIndexOf = -1, start 0, so the whole path is used.
    /// </summary>
    LoadingAssetConfig GetMemoryGoLAC(string path, LoadedAssetType assetType = LoadedAssetType.AssetType_CommonCar)
    {
        LoadingAssetConfig tmpLAC = new LoadingAssetConfig();
        tmpLAC.AssetPath = path;
        tmpLAC.AssetName = path.Substring(path.LastIndexOf('/') + 1);
        tmpLAC.AssetType = assetType;
        // Every entry built here carries the same loading text, whatever its asset type.
        tmpLAC.LoadingContent = "车辆部件";
        return tmpLAC;
    }

    #region 特殊考虑
    GameObject _camInGame;
    /// <summary>
    /// When a GALSATIXCamera exists, its object is renamed, untagged, detached and kept across
    /// loads, with its children and MonoBehaviours stripped and only the Camera left enabled.
    /// Without one, any kept camera is destroyed, unless the balance scene is active.
    /// </summary>
    public void DealInGameCamera()
    {
        if (null != GALSATIXCamera.Instance)
        {
            _camInGame = GALSATIXCamera.Instance.gameObject;
            _camInGame.name = "ref_cam";
            _camInGame.tag = "Untagged";
            _camInGame.transform.parent = null;
            /// 保证再次加载游戏内视角的时候怎么也有个camera
            GameObject.DontDestroyOnLoad(_camInGame);
            /// 将不必要的组件全部删除
            Transform[] cams = _camInGame.GetComponentsInChildren<Transform>();
            if (!Utils.IsArrayNullOrEmpty(cams))
            {
                foreach (Transform t in cams)
                {
                    // The root transform appears in GetComponentsInChildren, so it is skipped to
                    // avoid destroying the camera object itself.
                    if (null != t && t != _camInGame.transform)
                    {
                        Utils.SafeDestroyGameObject(t.gameObject);
                    }
                }
            }
            Utils.ClearComponent<MonoBehaviour>(_camInGame);
            /// 打开此时该有的相机的属性
            Camera camInGame = _camInGame.GetComponent<Camera>();
            if (null != camInGame)
            {
                camInGame.enabled = true;
            }
        }
        else if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("06_Balance_Scene"))
        {
            DestroyTmpCamera();
        }
    }

    /// <summary>
    /// Destroys the camera kept by DealInGameCamera. It is called after a switch finishes and when
    /// no GALSATIXCamera exists.
    /// </summary>
    private void DestroyTmpCamera()
    {
        /// 将相机上最后的东西全部删除
        Utils.SafeDestroyGameObject(_camInGame);
    }

    /// <summary>
    /// 动态加载“专门”设置在SceneRoot这个GameObject下的资源。
    /// </summary>
    void LoadSceneDynamicObjects()
    {
        // Runs after a scene whose name contains "05" finishes loading. It spawns the scene row's
        // dynamic objects, and outside low quality its dynamic effects, under SceneRoot, keeping
        // each prefab's name without the clone suffix.
        InGamingControl tmpInGaming = ControlManager.GetControl<InGamingControl>();
        if (tmpInGaming._initMatch.GetCurSceneId() > 0)
        {
            Table_SceneData sceneItem = TableInit.SceneData[tmpInGaming._initMatch.GetCurSceneId()];
            if (sceneItem != null && Utils.IsListNullOrEmpty(sceneItem._dynamicLoadList) == false)
            {
                // Any exception while spawning is reported with the scene id and stops only the
                // rest of that list; the effects list below still runs.
                try
                {
                    GameObject sceneRoot = GameObject.Find("SceneRoot");
                    foreach (string path in sceneItem._dynamicLoadList)
                    {
                        string dynamicPath = path;
                        if (ConfigData.defaultLan != SystemLanguage.Chinese
                            && ConfigData.defaultLan != SystemLanguage.ChineseSimplified 
                            && ConfigData.defaultLan != SystemLanguage.Unknown
                            && path.Contains("CheckPoint"))
                        {
                            dynamicPath = path.Replace("CheckPoint", "english/CheckPoint");
                        }

                        GameObject go = ResourceManager.LoadResource<GameObject>(dynamicPath, LoadedAssetType.AssetType_DynamicLoad);
                        if (null != go)
                        {
                            string goName = go.name;
                            // Instantiate names the copy after the prefab with a suffix, so the
                            // prefab name is saved first and restored after parenting.
                            go = GameObject.Instantiate(go) as GameObject;
                            go.transform.parent = sceneRoot.transform;
                            go.name = goName;
                        }
                    }


                }
                catch (Exception e)
                {
                    CAppLogPrint.logicAnomalyFormatToNet(e, "Load dynamic for scene id : {0} error!", sceneItem._iId);
                }

            }
            if (sceneItem != null && Utils.IsListNullOrEmpty(sceneItem._dynamicFxList) == false)
            {
                if (QualityManager.bIsLow == false)
                {
                    try
                    {
                        GameObject sceneRoot = GameObject.Find("SceneRoot");
                        foreach (string path in sceneItem._dynamicFxList)
                        {
                            GameObject go = ResourceManager.LoadResource<GameObject>(path, LoadedAssetType.AssetType_DynamicLoad);
                            if (null != go)
                            {
                                string goName = go.name;
                                go = GameObject.Instantiate(go) as GameObject;
                                go.transform.parent = sceneRoot.transform;
                                go.name = goName;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        CAppLogPrint.logicAnomalyFormatToNet(e, "Load dynamic for scene id : {0} error!", sceneItem._iId);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Fills dicLoadRes with the car effects that GetPreloadGameList preloads before battle. On low
    /// quality it logs and returns, leaving the dictionary empty, so none of them are preloaded.
    /// </summary>
    void AddLoadRes()
    {
        if(QualityManager.bIsLow)
        {
            CAppLogPrint.InfoFormat("特效不提前加载");
            return;
        }
        dicLoadRes.Add("fx_nitro_flame",LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_fire", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_nitro_ping", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_smoke", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_smokeDust", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_smokeGrass", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_smokeWood", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_carcrash", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_backfire", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_fireroll", LoadedAssetType.AssetType_CarFX);
        dicLoadRes.Add("fx_CarCollidefire", LoadedAssetType.AssetType_CarFX);

    }
    #endregion
}
