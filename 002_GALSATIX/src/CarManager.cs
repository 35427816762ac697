/*
 * Keeps one car model on show in the garage hall, loads and swaps it, and moves the hall camera
 * between views of it. A switch request either reuses the shown car or a cached one, or asks
 * CheckRes to check the car's files. After that check, checkResAfter loads the prefab at once
 * through LoadCar and JointCar, waits in a coroutine until m_bIsCreatingCar clears, and passes the
 * car object to the stored callback. JointCar builds a GameCarItem, frees the dependencies the
 * previous car used that the new car does not, and adds extra nodes a step at a time. Anchors
 * gathered by InitInGarageScene drive the camera moves and the new-car display, which swaps
 * cameras, fog and environments until ShowNormalGarage restores them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Reached through the static Instance that Awake assigns; FirstInitCarManager is the entry that
/// sets the scene state and loads the first car.
/// </summary>
public class CarManager : MonoBehaviour, EventManager.EventProcessInterface
{
	/// <summary>
	/// Assigned in Awake and read by FirstInitCarManager and SwitchingCarSubStateInGarage; with
	/// several instances, the last one to wake wins.
	/// </summary>
	public static CarManager Instance = null;

	#region Type define
	/// <summary>
	/// Picks where car items are read from: eST_Self reads the player's bag through
	/// GameBagManagerModel, and eST_Other reads OtherDataModel.
	/// </summary>
	public enum EShowType
	{
		eST_Self = 0,
		eST_Other = 1,
		eST_Max,
	}

	#endregion

	#region Exit value
	// Variables the CarManager need know
	private const string ParentEnvTransformName = "GarageDisplayManager";
    /// <summary>
    /// Keys into AnchorPointsDic. InitInGarageScene maps most of them to separate scene paths; only
    /// CarGoDataListAnchorPoint is also the path handed to Utils.FindTransform.
    /// </summary>
    private const string GarageEnvParName = "GarageEnvParName";
    private const string HallCarAnchorPoint = "HallCarAnchorPoint";
	private const string RotationAnchorPoint = "RotationAnchorPoint";
	public const string ModifyAnchorPoint = "ModifyAnchorPoint";
	private const string CarGoDataListAnchorPoint = "CarGoDataList";
	private const string DisplayAnchorPoint = "DisplayAnchorPoint";
	private const string DisplayCameraAnchorPoint = "DisplayCameraAnchorPoint";
	/// <summary>
	/// Resources path of the prefab that LoadBillboradCameraData instantiates for TakeSnapShot.
	/// </summary>
	private const string strCarPhotoCamera = "CarData/CarPhotoCamera/CarPhotoCamera";

	/// <summary>
	/// Chooses the prefab suffix in GetCarPath; FirstInitCarManager sets it to InGarageScene, and
	/// SwitchingCarSubStateInGarage refuses to run in any other state.
	/// </summary>
	public eCarStateInScene CarStateInScene;
	/// <summary>
	/// The current camera view, set by SwitchingCarSubStateInGarage before its scene check, so it
	/// changes even when that method returns early.
	/// </summary>
	public eCarSubStateInGarage CarSubStateInGarage;
	public eCarSubStateInGarage OldCarSubStateInGarage;

    /// <summary>
    /// Filled one key at a time by InitInGarageScene. Whether CarGoDataListAnchorPoint or
    /// GarageEnvParName is present is the test several methods use for a loaded hall scene.
    /// OnDestroy destroys every mapped object.
    /// </summary>
    public Dictionary<string, Transform> AnchorPointsDic = new Dictionary<string, Transform>();

	/// <summary>
	/// Both camera components are added by InitInGarageScene and left disabled; each view in
	/// SwitchingCarSubStateInGarage turns them on or off as it needs.
	/// </summary>
	private CameraOrbit mCamOrbit = null;
    private LerpMoving mLerpMoving = null;

	/// <summary>
	/// The car's own FlareSetup, found only after DelayAddCarAppendNode adds the flare node; until
	/// then SetFlareEnable does nothing.
	/// </summary>
	private FlareSetup _flareSetUp = null;

	#endregion
	//================================================
	#region Prizev value
	// Variables for Car Only
	

	private GameObject m_LastCarGo = null;
    /// <summary>
    /// Previous owned car, kept alive when a template car by table ID replaces it, so that
    /// switching back can reuse the object instead of reloading it. _GarageCarItem is its wrapper.
    /// </summary>
    private GameObject m_GarageCar = null;
	/// <summary>
	/// Set by LoadCar and checkResAfter. Cleared by JointCar on success or by LoadCarData on
	/// failure; SwitchingCarWithULongIDInternal waits on it.
	/// </summary>
	private bool m_bIsCreatingCar = false;
    /// <summary>
    /// Dependencies of the car on show. JointCar and the reuse path compare it against
    /// _crtCarLoadItems and add entries the new car lacks to _releaseList, which is passed to
    /// ResourceManager.ClearRes and then emptied.
    /// </summary>
    private Dictionary<string, eGameCarLoaderType> _lastCarLoadItems = new Dictionary<string, eGameCarLoaderType>();
    private Dictionary<string, eGameCarLoaderType> _crtCarLoadItems = new Dictionary<string, eGameCarLoaderType>();
    private List<LoadingAssetConfig> _releaseList = new List<LoadingAssetConfig>();

	/// <summary>
	/// The hall camera, taken from SingletonManagers.BeforeInGameCame in InitInGarageScene; the
	/// camera components, the hall pose and the flare setup all hang on it.
	/// </summary>
	private Camera m_Camera = null;
    /// <summary>
    /// FlareSetup child of the hall camera; the new-car display moves it under the display camera
    /// and ResetState restores it from the saved property.
    /// </summary>
    public GameObject _camFlareSetUp = null;

    private GameObject _normalEnv;
    private GameObject _displayEnv;
    /// <summary>
    /// Found lazily by InitDisplay; a non-null value means InitDisplay has already run and it
    /// returns at once.
    /// </summary>
    private Animator _displayAnimator;
    /// <summary>
    /// Counts finished car builds across instances; DelayAddCarAppendNode calls
    /// Client.ClearMem_impl on every fifth one and resets it, and FirstInitCarManager resets it on
    /// entry.
    /// </summary>
    private static int LoadCarCount = 0;

	/// <summary>
    /// carmanager拿到的URL为不带md5码的URL
    /// </summary>
    private string m_sCarURL = string.Empty;
	/// <summary>
	/// Main camera path most recently loaded by LoadCameraPath; it is also the key registered in
	/// CamPathManager.
	/// </summary>
	private string m_sCameraURL = string.Empty;

	#endregion

	#region Properties

	/// <summary>
	/// Created once by LoadBillboradCameraData and kept disabled, so it draws only when
	/// TakeSnapShot calls Render.
	/// </summary>
	private Camera m_BillBoardCamera = null;
    private GameObject BillBoardCameraGO = null;


    /// <summary>
    /// Defaults to eST_Self, value 0, until a caller sets ShowType.
    /// </summary>
    private CarManager.EShowType _eShowType;
	public CarManager.EShowType ShowType{
		get{
			return _eShowType;
		}
		set{
			_eShowType = value;
		}
	}

	#region Deal Car Switch
	/// <summary>
	/// Unique ID of the owned car on show. Zero means a template car named by miCarTplId is shown,
	/// and GetCarTplData then falls through to the table.
	/// </summary>
	private ulong mCurrentCarUniqueID = 0;
	public ulong CurrentCarUniqueID
	{
		get
		{
			return mCurrentCarUniqueID;
		}
		set
		{
			mCurrentCarUniqueID = value;
		}
	}

	/// <summary>
	/// Unique ID before the latest switch; JointCar keeps the old car as a garage cache only when
	/// this is nonzero and the new car is a template.
	/// </summary>
	private ulong mLastCarUniqueID = 0;
	public ulong LastCarUniqueID
	{
		get
		{
			return mLastCarUniqueID;
		}
		set
		{
			mLastCarUniqueID = value;
		}
	}

	/// <summary>
	/// Table ID of a car shown without owning it. Nonzero makes JointCar use the table's default
	/// parts and makes checkResAfter zero CurrentCarUniqueID.
	/// </summary>
	private int miCarTplId = 0;

	private int miLastCarTplId = 0;

	#endregion

    /// <summary>
    /// Wrapper of the car on show; source of the center, root and body objects, and the target of
    /// the delayed node additions.
    /// </summary>
    private GameCarItem _carItem;
    private GameCarItem _GarageCarItem;
    /// <summary>
    /// 0 while JointCar builds the car and 1 once it is placed; DelayAddCarAppendNode checks it
    /// before each of its steps.
    /// </summary>
    private int GameCarItemStatus = 0;
    /// <summary>
    /// Pending request kept across the CheckRes step: checkResAfter reads _afteruniqueID, and the
    /// callback runs once, after which it is set to null.
    /// </summary>
    private ulong _afteruniqueID;
    private Action<GameObject> _afterAction;
    /// <summary>
    /// Selects ARGB32 over RGB24 for the texture in TakeSnapShot.
    /// </summary>
    private bool isTransparent;
    public GameCarItem SimpleCarItem { get { return _carItem; } }
    /// <summary>
    /// Folder for screenshots; when it is empty, ScreenShotName uses
    /// Application.persistentDataPath.
    /// </summary>
    private string path = string.Empty;
    public string lastScreenshot = string.Empty;
	#endregion
	//===========================================================
	#region Cycle methods
	void Awake()
	{
        Instance = this;

        // Registration is paired with UnRegisterEvent in OnDestroy on the same event type.
        EventManager.RegisterEvent(eEventDefine.EventType_CarOutOfCone, this);
	}

	void OnDestroy()
	{
		EventManager.UnRegisterEvent(eEventDefine.EventType_CarOutOfCone, this);
        // Stopping coroutines first keeps DelayAddCarAppendNode and the load wait from touching
        // the objects destroyed below.
        StopAllCoroutines();
        Utils.SafeDestroyGameObject(m_LastCarGo);
        if (null != _carItem) _carItem.Dispose();
        _carItem = null;
        _GarageCarItem = null;

        mCamOrbit = null;
        mLerpMoving = null;
        _flareSetUp = null;


        m_LastCarGo = null;
        m_GarageCar = null;

        if (AnchorPointsDic != null)
        {
            // The anchors are scene objects found by path, so destroying the manager also destroys
            // them, and the dictionary is emptied afterwards.
            foreach(KeyValuePair<string,Transform> kvp in AnchorPointsDic)
            {
                if (null != kvp.Value) Utils.SafeDestroyGameObject(kvp.Value.gameObject);
            }
            AnchorPointsDic.Clear();
        }
		
		m_Camera = null;
        _camFlareSetUp = null;

        _normalEnv = null;
        _displayEnv = null;
        _displayAnimator = null;

        m_BillBoardCamera = null;
        BillBoardCameraGO = null;
    }
	#endregion

	//=========================================================
	#region implementd methods of EventManager.EventProcessInterface

	public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
	}

	#endregion

	#region Init Cars
    /// <summary>
    /// Must run before any anchor or camera lookup, as most later methods index AnchorPointsDic
    /// directly. Keys are added only when absent, so repeated calls keep the first transforms
    /// found. It then restores saved fog, shows the garage, hides the display environment, adds the
    /// camera components and caches the flare batch. GameObject.Find must succeed, because
    /// .transform is taken from its result; FirstInitCarManager checks this first.
    /// </summary>
    public void InitInGarageScene()
    {
		m_Camera = SingletonManagers.BeforeInGameCame;
        Transform garageManagerTrans = GameObject.Find(ParentEnvTransformName).transform;
        if (!AnchorPointsDic.ContainsKey(GarageEnvParName)) AnchorPointsDic.Add(GarageEnvParName, Utils.FindTransform("GarageEnvironments"));
        if (!AnchorPointsDic.ContainsKey(DisplayAnchorPoint)) AnchorPointsDic.Add(DisplayAnchorPoint, Utils.FindTransform("NewCarDisplayEnv"));
        if (!AnchorPointsDic.ContainsKey(DisplayCameraAnchorPoint)) AnchorPointsDic.Add(DisplayCameraAnchorPoint, Utils.FindTransform("NewCarDisplayEnv/Car_update/Camera"));
        if (!AnchorPointsDic.ContainsKey(HallCarAnchorPoint)) AnchorPointsDic.Add(HallCarAnchorPoint, Utils.FindTransform("ConfigParNode/AnchorPoints/HallCarAnchorPoint"));
        if (!AnchorPointsDic.ContainsKey(RotationAnchorPoint)) AnchorPointsDic.Add(RotationAnchorPoint, Utils.FindTransform("ConfigParNode/AnchorPoints/RotationCarAnchorPoint"));
        if (!AnchorPointsDic.ContainsKey(ModifyAnchorPoint)) AnchorPointsDic.Add(ModifyAnchorPoint, Utils.FindTransform("ConfigParNode/AnchorPoints/ModifyAnchorPoint"));
        if (!AnchorPointsDic.ContainsKey(CarGoDataListAnchorPoint)) AnchorPointsDic.Add(CarGoDataListAnchorPoint, Utils.FindTransform(CarGoDataListAnchorPoint));

        // Restores fog only if a display has saved it earlier; on the first entry this changes
        // nothing.
        SetLightingPrefrence(false);

        Utils.SetGameObjectActive(AnchorPointsDic[GarageEnvParName].gameObject, true);
        Utils.SetGameObjectActive(AnchorPointsDic[DisplayAnchorPoint].gameObject, false);

        AddCamPathCtrlToMainCamera();
        AddLerpMovingToMainCamera();

        // Transform.Find looks for a direct child named FlareSetup; without one, the flare fields
        // stay as they were.
        Transform camFlareTrans = m_Camera.transform.Find("FlareSetup");
        if(null != camFlareTrans)
        {
            _camFlareSetUp = camFlareTrans.gameObject;
            _flareBatch = _camFlareSetUp.GetComponentInChildren<ProFlareBatch>();
            // Saved under the key FlareSetup so that ResetState can put the transform back after
            // the display sequence has reparented it.
            PropertiesSwitch.SaveProperty("FlareSetup", _camFlareSetUp.transform, false);
        }
    }

    /// <summary>
    /// Snaps the camera to the hall anchor's position and angles; the Main and Modify2Main views
    /// finish with it.
    /// </summary>
    private void InitMainCamera()
	{
		m_Camera.transform.position =  AnchorPointsDic[HallCarAnchorPoint].transform.position;
		m_Camera.transform.eulerAngles =  AnchorPointsDic[HallCarAnchorPoint].transform.eulerAngles;
	}
	
	#endregion

	#region Switch Cars

	#region Load Car And Dependence

    // Even though switch Car Data is not started, CarUniqueID may be set to be NextCarUniqueID
    public void SwitchingCarWithULongID(ulong uniqueID, int iCarTplId, Action<GameObject> action)
	{
        // The garage's anchors are objects of the hall scene: with no such scene loaded there is
        // no car to show, and the switch only records the car and registers its camera paths.
        if (!AnchorPointsDic.ContainsKey(CarGoDataListAnchorPoint))
        {
            // The IDs are still recorded and the Part camera paths registered, here with no
            // parent, so later calls see the requested car.
            CurrentCarUniqueID = uniqueID;
            miCarTplId = iCarTplId;
            iTweenManager.Instance.AddiTweenPathesFromPrefab(GetCarCameraPath(GetCarTplData(), eCarSubStateInGarage.Part));
            if (action != null)
            {
                action(null);
            }
            return;
        }
        // If Not change, Then no need to switching, it will save Memory
        if((CurrentCarUniqueID==uniqueID && uniqueID != 0) || (iCarTplId == miCarTplId && iCarTplId!=0))
		{
            // With no object to reuse it logs and returns without calling action.
            if (m_LastCarGo == null)
            {
                CAppLogPrint.ErrorFormat("SwitchingCarWithULongID is Error !!!!!!");
                return;
            }

            if (!m_LastCarGo.activeSelf)
            {
                m_LastCarGo.SetActive(true);
            }

            if (action != null)
            {
                action(m_LastCarGo);
            }
            
            return;
		}

        // Template request: the callback and previous IDs are stored, and miCarTplId is set only
        // when the table row has a HOM name. checkResAfter then carries on after CheckRes. A
        // missing row or empty name returns without calling action.
        if (iCarTplId != 0)
        {
            _afterAction = action;
            LastCarUniqueID = CurrentCarUniqueID;
            miLastCarTplId = miCarTplId;

            string sCarHomName = string.Empty;
            if(TableInit.CarDataInfo[iCarTplId] != null)
            {
                sCarHomName = TableInit.CarDataInfo[iCarTplId]._strHOMName;
            }
            
            if (!string.IsNullOrEmpty(sCarHomName))
            {
                miCarTplId = iCarTplId;
                Singleton<CheckRes>.Instance.Initialize(sCarHomName, Enum_FileListType.FileList_CarData, checkResAfter);
            }
            return;
        }

        GameItem gameItem = null;
        CarItem afterCarItem = null;
		if(ShowType == EShowType.eST_Self)
		{
            // Owned car: an ID missing from the bag calls action with null and stops.
            Dictionary<ulong, GameItem> dictCarItemList = ModelManager.GetModel<GameBagManagerModel>().GetItemWarpByBagCategory(EGameBag_Category.EGameBag_Car);
            if (!dictCarItemList.TryGetValue(uniqueID, out gameItem))
            {
                if (action != null)
                {
                    action(null);
                }
                return;
            }
            afterCarItem = gameItem as CarItem;
		}
		else if(ShowType == EShowType.eST_Other)
		{
			// Another player's car; a null result reaches the end of the method without loading
			// anything or calling action.
			afterCarItem = ModelManager.GetModel<OtherDataModel>().GetCarItemList(uniqueID);
		}

        // Going from a template preview back to an owned car of the same table ID: the shown
        // object stays, the unique ID is adopted and the template ID cleared, so later lookups go
        // through the bag.
        if(ShowType==EShowType.eST_Self && afterCarItem != null && afterCarItem.GetItemTableId() == miCarTplId && miCarTplId != 0)
        {
            CurrentCarUniqueID = uniqueID;
            miCarTplId = 0;

            //If Not change, Then no need to switching, it will save Memory
            if (m_LastCarGo == null)
            {
                CAppLogPrint.ErrorFormat("SwitchingCarWithULongID is Error !!!!!!");
                return;
            }
            if (!m_LastCarGo.activeSelf)
            {
                m_LastCarGo.SetActive(true);
            }

            if (action != null)
            {
                action(m_LastCarGo);
            }

            return;
        }

        // From here on the request is for an owned or other-player car: miCarTplId becomes 0 so
        // that GetCarTplData and JointCar read the car item rather than the table.
        _afteruniqueID = uniqueID;
        _afterAction = action;
        LastCarUniqueID = CurrentCarUniqueID;
        miLastCarTplId = miCarTplId;
        miCarTplId = 0;

        if (afterCarItem != null)
        {
            // A full reload happens when no garage car is cached, or
            // when the cached car and the requested car differ in their minimum table ID. Cars
            // sharing the lowest table ID of a family can reuse the cached object.
            bool needsReload = false;
            if (null == m_GarageCar)
            {
                needsReload = true;
            }
            else
            {
                // Both IDs go through GetMinCarIdByTableId. Example: requested table ID 102 and
                // cached 101 both map to minimum 100, so the cached object is reused.
                int requestedMinId = TableInit.CarDataInfo.GetMinCarIdByTableId(afterCarItem.CarDefineData._iCarTableId)._iCarTableId;
                int cachedMinId = TableInit.CarDataInfo.GetMinCarIdByTableId(_GarageCarItem.CarTableID)._iCarTableId;
                if(requestedMinId != cachedMinId)
                {
                    needsReload = true;
                }
            }

            if(needsReload)
            {
                Singleton<CheckRes>.Instance.Initialize(afterCarItem.CarDefineData._strHOMName, Enum_FileListType.FileList_CarData, checkResAfter);
            }
            else
            {
                // Reuse path: the cached car's dependencies become current, and any dependency of
                // the car on show that the cached car lacks is released right away.
                _crtCarLoadItems = _GarageCarItem.GetCurrentDependices();
                foreach (KeyValuePair<string, eGameCarLoaderType> kvp in _lastCarLoadItems)
                {
                    if (!_crtCarLoadItems.ContainsKey(kvp.Key))
                    {
                        Singleton<SceneManager>.Instance.AddCarRes(kvp, _releaseList);
                    }
                }

                if(_releaseList.Count > 0)
                {
                    Resource.ResourceManager.ClearRes(_releaseList);
                    _releaseList.Clear();
                }

                // Keeps a reference to the same dictionary the cached item returned, not a copy.
                _lastCarLoadItems = _crtCarLoadItems;

                CurrentCarUniqueID = _afteruniqueID;
                // The template object is destroyed, the cached car takes its place, and the cache
                // fields are cleared so that it can't be promoted twice.
                Utils.SafeDestroyGameObject(m_LastCarGo);
                _carItem = _GarageCarItem;
                m_LastCarGo = m_GarageCar;
                m_GarageCar = null;
                _GarageCarItem = null;

                if (!m_LastCarGo.activeSelf)
                {
                    m_LastCarGo.SetActive(true);
                }

                if (action != null)
                {
                    action(m_LastCarGo);
                }
            }
        }
    }

    /// <summary>
    /// Runs after CheckRes has checked the car's files. It picks the ID that GetCarTplData will
    /// read, loads the car at once through LoadCar, frees what JointCar queued, then waits in a
    /// coroutine and passes the result to _afterAction.
    /// </summary>
    public void checkResAfter()
    {
        //真正发起下车Request的地方

        UIPublicManager.OpenDialogLoading("LoadingCar");

        // A template load needs CurrentCarUniqueID at 0, otherwise GetCarTplData would still
        // return the previous owned car's data.
        if(miCarTplId != 0)
        {
            CurrentCarUniqueID = 0;
        }
        else
        {
            CurrentCarUniqueID = _afteruniqueID;
		}

        m_bIsCreatingCar = true;
        float loadStartTime = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("LoadCar  LoadCar Begintime:{0} ", loadStartTime);
        LoadCar();
        // JointCar filled _releaseList during LoadCar, so the old car's unused resources are freed
        // only after the new car exists.
        if (_releaseList.Count > 0)
        {
            Resource.ResourceManager.ClearRes(_releaseList);
            _releaseList.Clear();
        }
        float loadEndTime = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("LoadCar  LoadCar Endtime:{0}  dif:{1}", loadEndTime, (loadEndTime - loadStartTime));

        // The loading dialog opened above closes here, after the build has ended, whether it
        // succeeded or failed.
        StartCoroutine(SwitchingCarWithULongIDInternal(go =>
        {
            UIPublicManager.CloseDialogLoading();

            if (_afterAction != null)
            {
                _afterAction(go);
                _afterAction = null;
            }
        }));

    }

	public void HideCurCar(){
        UIUtils.SetActive(m_LastCarGo,false);
	}


    /// <summary>
    /// Waits until JointCar clears m_bIsCreatingCar. If the load failed, LoadCarData clears the
    /// flag instead.
    /// </summary>
    private IEnumerator SwitchingCarWithULongIDInternal(Action<GameObject> action)
    {
        // Yields one frame per check while the flag stays set; after a failed load the flag is
        // also cleared, so the wait can't hang on a missing prefab.
        while (m_bIsCreatingCar)
        {
            yield return null;
        }

        // 其实是为了等待Effect动画创建等处理完毕，不知道为什么玄学可以这样等
        yield return new WaitForSeconds(0.001f);

        if (action != null)
        {
            // Hands over m_LastCarGo, which after a failed load is still the previous car or null.
            action(m_LastCarGo);
        }
    }

    /// <summary>
    /// Entry for the hall: it resets the build counter and scene state, sets up the anchors, then
    /// shows either the car at CurrentCarUniqueID or the guide's AI car as a template. The guide
    /// car goes through SwitchingCarWithULongID with unique ID 0.
    /// </summary>
    public void FirstInitCarManager()
    {
        LoadCarCount = 0;

        Instance.CarStateInScene = eCarStateInScene.InGarageScene;
        Instance.CarSubStateInGarage = eCarSubStateInGarage.Main;

        // The garage and its anchors are objects of the hall scene: with no such scene loaded
        // there is no car to show, and the hall goes on without it.
        if (GameObject.Find(ParentEnvTransformName) == null)
        {
            CAppLogPrint.WarnFormat("CarManager: no {0} in the scene", ParentEnvTransformName);
            return;
        }
        Instance.InitInGarageScene();
        TableAILevels table = GuideStatic.GetGuideAiCar();
        if (null == table)
            Instance.LoadCar();
        else
            Instance.SwitchingCarWithULongID(0, table._CarDataID, null);
    }

    /// <summary>
    /// Blocks touches with layer 1000 for the whole synchronous load, and removes that same layer
    /// ID afterwards; the car comes first, then its camera paths.
    /// </summary>
    public void LoadCar()
    {
        m_bIsCreatingCar = true;

        PauseTouchResponse();
        LoadCarData();
        LoadCameraPath();
        ResumeTouchResponse();
    }

    public void LoadCarData()
    {
        // Example: HOM name X in the garage gives CarData/X/X_Garage, which is also the value
        // getCar_impl compares asset paths against.
        m_sCarURL = GetCarPath(GetCarTplData()._strHOMName, CarStateInScene);

        KeyValuePair<string, string> keyvalue = Resource.ResourceManager.GetLocalResMD5Path(m_sCarURL, LoadedAssetType.AssetType_CommonCar);
        GameObject carGo = Resource.ResourceManager.LoadResource<GameObject>(m_sCarURL, LoadedAssetType.AssetType_CommonCar);
        // Success hands a fresh instance to JointCar, which clears the flag; failure clears it
        // here so that waiters resume.
        if (null != carGo)
        {
            JointCar(Utils.InstantiateGameObject(carGo));
        }
        else
        {
            CAppLogPrint.ErrorFormat("EEEEEEEEEERRRRRRRRRRRR -------------------  {0} ", m_sCarURL);
            m_bIsCreatingCar = false;
        }
    }

    /// <summary>
    /// Runs getCar_impl on CoroutineManager and returns its handle, while the loads inside it start
    /// on this component.
    /// </summary>
    Coroutine getCar(List<LoadingAssetConfig> listAsset, CoroutineParam param)
    {
        return CoroutineManager.StartCoroutine(getCar_impl(listAsset, param));
    }
    /// <summary>
    /// Loads each asset in list order and waits for each real load. When the path equals m_sCarURL,
    /// that asset is instantiated, shown and passed to JointCar. An empty list ends at once.
    /// </summary>
    IEnumerator getCar_impl(List<LoadingAssetConfig> listAsset, CoroutineParam param)
    {
        if (listAsset.Count <= 0)
        {
            yield break;
        }

        foreach (LoadingAssetConfig config in listAsset)
        {
            KeyValuePair<string, string> keyvalue = Resource.ResourceManager.GetLocalResMD5Path(config.AssetPath, config.AssetType);
            yield return StartCoroutine(Resource.ResourceManager.RealLoadRes(keyvalue, config.AssetType));
            if (config.AssetPath == this.m_sCarURL)
            {
                GameObject carGo = Resource.ResourceManager.LoadResource<GameObject>(m_sCarURL, LoadedAssetType.AssetType_CommonCar);
                if (null != carGo)
                {
                    GameObject carObj = Utils.InstantiateGameObject(carGo);
                    Utils.SetGameObjectActive(carObj, true);
                    if (null != carObj)
                    {
                        JointCar(carObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The Part paths are registered under the car list anchor on every call. The Main path is
    /// loaded only once per path name: CamPathManager keeps the instance in CarGarageCameraPathDic,
    /// inactive until PlayLoopPathAnimation turns it on.
    /// </summary>
    public void LoadCameraPath()
    {
        string cpPath_To_D = GetCarCameraPath(GetCarTplData(), eCarSubStateInGarage.Part);
		iTweenManager.Instance.AddiTweenPathesFromPrefab(cpPath_To_D, AnchorPointsDic[CarGoDataListAnchorPoint]);
		
		string cpPathMain = GetCarCameraPath(GetCarTplData(), eCarSubStateInGarage.Main);
		if(CamPathManager.Instance.CarGarageCameraPathDic.ContainsKey(cpPathMain))
		{
			return;
		}
		m_sCameraURL = cpPathMain;
		GameObject go = Resource.ResourceManager.LoadResource<GameObject>(m_sCameraURL, LoadedAssetType.AssetType_CarCamPath);
        if (null == go)
        {
            CAppLogPrint.ErrorFormat("LoadCameraPath  fun name-----{0} is get is null  ", m_sCameraURL);
        }
        else
        {
            GameObject goTemp = Utils.InstantiateGameObject(go);
            Utils.SetGameObjectActive(goTemp, true);
            CameraMovingAlongPath campath = goTemp.GetComponent<CameraMovingAlongPath>();
            // Without the path component or the manager, the instance stays active and is neither
            // reparented nor registered.
            if(null != campath && null != CamPathManager.Instance)
            {
                goTemp.transform.parent = CamPathManager.Instance.transform;
                if (!CamPathManager.Instance.CarGarageCameraPathDic.ContainsKey(m_sCameraURL))
                    CamPathManager.Instance.CarGarageCameraPathDic.Add(m_sCameraURL, campath);
                CamPathManager.Instance.TryCheckMaxCount();
                goTemp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Creates the photo camera only once, disabled so that it draws only on an explicit Render,
    /// and puts it at a fixed pose.
    /// </summary>
    public void LoadBillboradCameraData()
    {
        if (m_BillBoardCamera == null)
        {
            BillBoardCameraGO = GameObject.Instantiate(Resources.Load<GameObject>(strCarPhotoCamera)) as GameObject;
            if (BillBoardCameraGO == null)
            {
                Debug.LogError("can not get CarPhotoCamera!!!");
                return;
            }

            m_BillBoardCamera = BillBoardCameraGO.GetComponent<Camera>();
            m_BillBoardCamera.enabled = false;
            m_BillBoardCamera.transform.position = new Vector3(-2.98f, 1.42f, -1.49f);
            m_BillBoardCamera.transform.rotation = Quaternion.Euler(25.6f, 43.1f, 0);
        }

    }

    //截取屏幕大小图
    public void TakeSnapShot()
    {
        // Renders the photo camera into a screen-sized RenderTexture with a 24-bit depth buffer
        // and copies the pixels into a Texture2D. It then writes a PNG to the name from
        // ScreenShotName and opens that file.
        LoadBillboradCameraData();
        int resWidth = Screen.width;
        int resHeight = Screen.height;
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);

        m_BillBoardCamera.targetTexture = rt;

        TextureFormat tFormat;
        if (isTransparent == true)
        {
            tFormat = TextureFormat.ARGB32;
        }
        else
        {
            tFormat = TextureFormat.RGB24;
        }
        Texture2D screenShot = new Texture2D(resWidth, resHeight, tFormat, false);
        m_BillBoardCamera.Render();

        // ReadPixels copies from the active RenderTexture, so rt has to be made active first;
        // active and targetTexture are reset afterwards, so the camera doesn't keep drawing into
        // rt.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

        m_BillBoardCamera.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = ScreenShotName(resWidth, resHeight);
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));

        Application.OpenURL(filename);
    }

    /// <summary>
    /// Example: 1280 by 720 with an empty path gives persistentDataPath/screen_1280x720_ followed
    /// by the local time and .png; the name is also stored in lastScreenshot.
    /// </summary>
    public string ScreenShotName(int width, int height)
    {
        string screenShotFilename = string.Empty;
        screenShotFilename = string.Format("{0}/screen_{1}x{2}_{3}.png",
                     string.IsNullOrEmpty(path) ? Application.persistentDataPath : path,
                         width, height,
                         System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        lastScreenshot = screenShotFilename;
        return screenShotFilename;
    }

    /// <summary>
    /// Takes a fresh car instance and makes it the car on show. Parts come from the table defaults
    /// for a template, or from the owned item otherwise. The previous car is destroyed, or kept as
    /// the garage cache when an owned car gives way to a template. Dependencies the new car doesn't
    /// need are queued for release, the car is placed at the table's garage pose, and the delayed
    /// node additions start.
    /// </summary>
    void JointCar(GameObject carTreeGo)
    {
        GameCarItemStatus = 0;

        // Only the root object gets the cars layer here; children keep their own layers.
        carTreeGo.layer = LayerMask.NameToLayer("cars");

        bool notUseInGameDBData = false;
        TableCarData carTableData = GetCarTplData();
        List<int> allpartid = new List<int>();
        if (miCarTplId != 0)
        {
            notUseInGameDBData = true;
            allpartid.AddRange(TableInit.CarDataInfo.GetAllPartIDDefault(carTableData));
        }
        else
        {
            CarItem curCarItem = GetCrtCarItem();
            allpartid.AddRange(curCarItem.GetAllPartID(false));
        }

        bool destroyCarGo = true;
        // Example: owned car 7 on show and template 105 requested gives LastCarUniqueID 7 and a
        // template load, so car 7 is kept as the cache rather than destroyed.
        if (LastCarUniqueID != 0 && notUseInGameDBData)
        {
            destroyCarGo = false;
        }

        if (destroyCarGo) Utils.SafeDestroyGameObject(m_LastCarGo);
        else
        {
            // A different, older cache is destroyed before the object on show replaces it, so at
            // most one cached car exists.
            if (m_GarageCar != null && m_GarageCar != m_LastCarGo) Utils.SafeDestroyGameObject(m_GarageCar);
            m_GarageCar = m_LastCarGo;
            _GarageCarItem = _carItem;
            if (!notUseInGameDBData)
            {
                m_GarageCar = null;
                _GarageCarItem = null;
            }
        }
        _carItem = new GameCarItem(eGameCarPartModeType.PrefabMode, carTreeGo, carTableData._iCarTableId, allpartid);
        _crtCarLoadItems = _carItem.GetCurrentDependices();
        // Releases are queued only when the old car was destroyed; a cached car keeps its
        // dependencies loaded.
        if (destroyCarGo)
        {
            foreach (KeyValuePair<string, eGameCarLoaderType> kvp in _lastCarLoadItems)
            {
                if (!_crtCarLoadItems.ContainsKey(kvp.Key))
                {
                    Singleton<SceneManager>.Instance.AddCarRes(kvp, _releaseList);
                }
            }
        }

        // 更新当前车的依赖列表
        _lastCarLoadItems = _crtCarLoadItems;
        Utils.SetGameObjectActive(carTreeGo, true);

        // The local angles and position are set after parenting, so the table values are relative
        // to the car list anchor.
        carTreeGo.transform.parent = AnchorPointsDic[CarGoDataListAnchorPoint];
        carTreeGo.transform.localEulerAngles = carTableData._vGarageInitEularAngle;
        carTreeGo.transform.localPosition = carTableData._vGarageInitPosition;

        m_LastCarGo = carTreeGo;
        // Clearing the flag here is what lets SwitchingCarWithULongIDInternal go on.
        m_bIsCreatingCar = false;

        GameCarItemStatus = 1;
        StartCoroutine(DelayAddCarAppendNode());
    }

    //把需要延时刷的东西延时刷了
    IEnumerator DelayAddCarAppendNode()
    {
        // yield return true pauses for one frame and the routine goes on; after each 0.1 s wait,
        // the check on GameCarItemStatus decides whether that step runs.
        if (GameCarItemStatus == 0 || _carItem == null) yield return true;

        // Additions come 0.1 s apart: shadow, flare, reflection glass, then the four brake disks,
        // so about half a second passes before the memory step.
        yield return new WaitForSeconds(0.1f);
        if (GameCarItemStatus != 0)
        {
            GameObject shadowGo = _carItem.AddAppendingNode(eGameCarAppendNodeType.Shadow);
            if (shadowGo != null)
            {
                LostPolygon.SwiftShadows.SwiftShadow swiftShadow = shadowGo.GetComponent<LostPolygon.SwiftShadows.SwiftShadow>();
                // The shadow's material shader is passed to RefMaterialShader once the node
                // exists.
                if (swiftShadow != null) Resource.ResourceManager.RefMaterialShader(swiftShadow.Material);
            }
        }

        if (GameCarItemStatus == 0 || _carItem == null) yield return true;

        yield return new WaitForSeconds(0.1f);
        if (GameCarItemStatus != 0)
        {
            _carItem.AddAppendingNode(eGameCarAppendNodeType.Flare);
            // The car's FlareSetup is cached for SetFlareEnable only after the flare node has been
            // added.
            _flareSetUp = m_LastCarGo.GetComponentInChildren<FlareSetup>();
        }

        if (GameCarItemStatus == 0 || _carItem == null) yield return true;

        yield return new WaitForSeconds(0.1f);
        if (GameCarItemStatus != 0)
        {
            _carItem.AddAppendingNode(eGameCarAppendNodeType.ReflectionGlass);
        }

        if (GameCarItemStatus == 0 || _carItem == null) yield return true;

        yield return new WaitForSeconds(0.1f);
        if (GameCarItemStatus != 0)
        {
            _carItem.AddAppendingNode(eGameCarAppendNodeType.BrakeDisk_FL);
            _carItem.AddAppendingNode(eGameCarAppendNodeType.BrakeDisk_FR);
            _carItem.AddAppendingNode(eGameCarAppendNodeType.BrakeDisk_BL);
            _carItem.AddAppendingNode(eGameCarAppendNodeType.BrakeDisk_BR);
        }

        yield return new WaitForSeconds(0.1f);
        // Every finished run sets Client.ClearMem; the fifth run in a row also calls ClearMem_impl
        // and resets the count, as do the tenth and so on.
        LoadCarCount++;
        Client.ClearMem = true;
        if (LoadCarCount >= 5)
        {
            LoadCarCount = 0;
            Client.ClearMem_impl();
        }

        // flare打断合批，重新加载合批
        if (_flareBatch != null) _flareBatch.ForceRefresh();
    }

    public void SetFlareEnable(bool isEnable)
    {
        if (null != _flareSetUp) _flareSetUp.gameObject.SetActive(isEnable);
    }

    /// <summary>
    /// The owned car is checked first, then the template. Example: unique ID 0 and template 105
    /// returns table row 105; both 0 returns null. An owned ID that can't be found throws from
    /// GetCrtCarItemByID.
    /// </summary>
    public TableCarData GetCarTplData()
	{
		if(CurrentCarUniqueID != 0)
        {
            return GetCrtCarItemByID(CurrentCarUniqueID).CarDefineData;
        }
        if(miCarTplId != 0)
        {
             return TableInit.CarDataInfo[miCarTplId];
        }

        return null;
    }

    public CarItem GetCrtCarItem()
    {
        return GetCrtCarItemByID(CurrentCarUniqueID);
    }

	/// <summary>
	/// Looks in the bag for eST_Self or in OtherDataModel for eST_Other and throws when nothing is
	/// found; any other ShowType returns null.
	/// </summary>
	public CarItem GetCrtCarItemByID(ulong nCurCarID)
	{
		CarItem curCarItem = null;
		if(ShowType == EShowType.eST_Self)
		{
			curCarItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(nCurCarID) as CarItem;
			if(curCarItem == null)
            {
                throw new Exception("Car With Unique ID :" + CurrentCarUniqueID.ToString() + " is not existed!");
            }
		}
		else if(ShowType == EShowType.eST_Other)
		{
			curCarItem = ModelManager.GetModel<OtherDataModel>().GetCarItemList(nCurCarID);
            if (curCarItem == null)
            {
                throw new Exception("OtherDataModel:" + CurrentCarUniqueID.ToString() + " is not existed!");
            }
		}

		return curCarItem;
	}

    /// <summary>
    /// The accessors below return null when no car is built; GetCarCenterPosition gives
    /// Vector3.zero instead, and the camera moves use that as their target.
    /// </summary>
    public Transform GetCarCenterTransform()
    {
        return _carItem != null ? _carItem.CarCenterTransform : null;
    }

    public Vector3 GetCarCenterPosition()
    {
        return null != GetCarCenterTransform() ? GetCarCenterTransform().position : Vector3.zero;
    }

    public GameObject GetFullCarGameObject()
    {
        return _carItem != null ? _carItem.CarRoot.gameObject : null;
    }

    public GameObject GetCarBodyGameObject()
    {
        return _carItem != null ? _carItem.CarBody.gameObject : null;
    }
    #endregion
    #endregion

    /// <summary>
    /// The stop layer is added with ID 1000 and removed in ResumeTouchResponse with the same ID, so
    /// the two calls have to stay paired.
    /// </summary>
    private void PauseTouchResponse(){
		UIStopTouchLayer.AddStopTouchLayer(1000);
	}
    
	private void ResumeTouchResponse(){
		UIStopTouchLayer.RemoveStopTouchLayer(1000);
	}

	/// <summary>
	/// Needs mLerpMoving, which InitInGarageScene adds.
	/// </summary>
	public  void StopToRotationTargetPos()
	{
		mLerpMoving.FinishAhead();
	}

    /// <summary>
    /// Adds the orbit component once, disabled. A missing camera is reported through
    /// ThrowExceptionFormat before m_Camera.gameObject is read.
    /// </summary>
    private void AddCamPathCtrlToMainCamera()
    {
        if (null == mCamOrbit)
        {
			if (null == m_Camera)
			{
				CAppLogPrint.ThrowExceptionFormat("Main Camera is empty!");
			}
            mCamOrbit = Utils.AddCompomentToGameObjectAndGetIt<CameraOrbit>(m_Camera.gameObject);
            Utils.SetComponentEnable(mCamOrbit, false);
        }
    }

    private void AddLerpMovingToMainCamera()
    {
        if(null == mLerpMoving)
        {
			if (null == m_Camera)
			{
				CAppLogPrint.ThrowExceptionFormat("Main Camera is empty!");
			}
            mLerpMoving = Utils.AddCompomentToGameObjectAndGetIt<LerpMoving>(m_Camera.gameObject);
            Utils.SetComponentEnable(mLerpMoving, false);
        }
    }
    
    

    /// <summary>
    /// 从存储数据切换
    /// </summary>
    public void SwitchingWithSavedData(Vector3 pos, Vector3 angle, Action action = null)
    {
        // mLerpMoving sits on the hall camera, so setting its transform moves the camera itself;
        // no lerp is started here.
        Utils.SetComponentEnable(mCamOrbit, false);
        Utils.SetComponentEnable(mLerpMoving, true);
        PauseTouchResponse();
        mLerpMoving.transform.position = pos;
        mLerpMoving.transform.localEulerAngles = angle;
        ResumeTouchResponse();

        if(null != action) action();
    }

    /// <summary>
    /// 从当前主界面 切换到指定主界面
    /// </summary>
    /// <param name="carSubStateInGarage"></param>
    public void SwitchingCarSubStateInGarage(eCarSubStateInGarage carSubStateInGarage, Action action = null)
    {
        // The previous view is kept before the checks below, so callers see the new view even when
        // the method returns early.
        OldCarSubStateInGarage = CarSubStateInGarage;
        CarSubStateInGarage = carSubStateInGarage;

        if (CarStateInScene != eCarStateInScene.InGarageScene)
        {
            CAppLogPrint.WarnFormat("In state :{0} ,it must not SwitchingCarSubStateInGarage!", CarStateInScene);
            return;
        }
        // Without the hall scene's anchors there is no camera to move: the move is done at once.
        if (!AnchorPointsDic.ContainsKey(CarGoDataListAnchorPoint))
        {
            if (action != null) action();
            return;
        }

        string cpPath = string.Empty;

        // Target for the Decal and Part tweens; with no car built it is the origin.
        Vector3 targetPos = Instance.GetCarCenterPosition();
        Vector3 startPos = Vector3.zero;
        GameObject commonCarCamera = SingletonManagers.BeforeInGameCame.gameObject;

        switch (CarSubStateInGarage)
        {
            // Plays the common hall path. The end callback runs action, snaps the camera to the
            // hall anchor and restores touch.
            case eCarSubStateInGarage.Main:
                Utils.SetComponentEnable(mCamOrbit, false);
                Utils.SetComponentEnable(mLerpMoving, false);
                PauseTouchResponse();
                cpPath = GetCommonCameraPath(eCarSubStateInGarage.Main);
                CamPathManager.Instance.PlaySimpleCameraAnimation(cpPath, 5, CameraPathAnimator.animationModes.once, CameraPathAnimator.orientationModes.custom, () =>
                    {
                        if (action != null) { action(); action = null; }
                        InitMainCamera();
                        ResumeTouchResponse();
                    });


                break;
            // Done at once with no path: action, then a hall snap.
            case eCarSubStateInGarage.Modify2Main:
                Utils.SetComponentEnable(mCamOrbit, false);
                Utils.SetComponentEnable(mLerpMoving, false);
                PauseTouchResponse();
                if (action != null) { action(); action = null; }
                InitMainCamera();
                ResumeTouchResponse();
                break;
            // Registers the car's Decal paths under the car list anchor and moves the camera from
            // the start of Init_Prefab along decal_cp. Only completion of the tween with that ID
            // runs action and restores touch. GetCrtCarItem throws when a template car is shown.
            case eCarSubStateInGarage.Decal:
                Utils.SetComponentEnable(mCamOrbit, false);
                PauseTouchResponse();

                cpPath = GetCarCameraPath(GetCrtCarItem().CarDefineData, eCarSubStateInGarage.Decal);
                iTweenManager.Instance.AddiTweenPathesFromPrefab(cpPath, AnchorPointsDic[CarGoDataListAnchorPoint]);
                startPos = iTweenManager.Instance.GetStartPosition("Init_Prefab");
                iTweenManager.Instance.MoveToPosition(commonCarCamera, "decal_cp", startPos, 1f, iTween.EaseType.linear, targetPos, "none", true,
                    (id) =>
                    {
                        if (id == "decal_cp")
                        {
                            if (action != null) { action(); action = null; }
                            ResumeTouchResponse();
                        }
                    });
                break;
            // Places the camera at the modify anchor through the lerp component's transform, calls
            // action, then disables the lerp again.
            case eCarSubStateInGarage.Other2Modify:
                Utils.SetComponentEnable(mCamOrbit, false);
                Utils.SetComponentEnable(mLerpMoving, true);
                mCamOrbit.ResetTarget();
                PauseTouchResponse();
                mLerpMoving.transform.position = AnchorPointsDic[ModifyAnchorPoint].position;
                mLerpMoving.transform.localEulerAngles = AnchorPointsDic[ModifyAnchorPoint].localEulerAngles;
                ResumeTouchResponse();
                if (action != null)
                {
                    action();
                    action = null;
                }
                Utils.SetComponentEnable(mLerpMoving, false);
                break;
            // Same flow as Decal, with the Part paths, the Init_Surrounding start and the tween ID
            // part_cp; it also needs an owned car.
            case eCarSubStateInGarage.Part:
                Utils.SetComponentEnable(mCamOrbit, false);
                Utils.SetComponentEnable(mLerpMoving, false);
                PauseTouchResponse();

                cpPath = GetCarCameraPath(GetCrtCarItem().CarDefineData, eCarSubStateInGarage.Part);
                iTweenManager.Instance.AddiTweenPathesFromPrefab(cpPath, AnchorPointsDic[CarGoDataListAnchorPoint]);
                startPos = iTweenManager.Instance.GetStartPosition("Init_Surrounding");
                iTweenManager.Instance.MoveToPosition( commonCarCamera, "part_cp",startPos, 0.75f, iTween.EaseType.linear, targetPos, "none", true,
                    (id) =>
                    {
                        if (id == "part_cp")
                        { 
                            if (action != null) { action(); action = null; }
                            ResumeTouchResponse();
                        }
                    });
                break;
            // Turns orbit and lerp on and lerps to the rotation anchor while looking at the
            // table's garage position. The end callback restores touch, runs action and turns the
            // lerp and lookAt off. GetCarTplData is used here, so a template car also works.
            case eCarSubStateInGarage.Display:
                Utils.SetComponentEnable(mCamOrbit, true);
                Utils.SetComponentEnable(mLerpMoving, true);
                mCamOrbit.ResetTarget();
                PauseTouchResponse();
                mLerpMoving.SpeedFactor = 5;
                mLerpMoving._lookAt = true;
                mLerpMoving.StartLerpMoving(AnchorPointsDic[RotationAnchorPoint].position,GetCarTplData()._vGarageInitPosition, AnchorPointsDic[RotationAnchorPoint].localEulerAngles, () =>
                 {
                          ResumeTouchResponse();
                     if (action != null)
                     {
                         action();
                         action = null;
                     }
                     Utils.SetComponentEnable(mLerpMoving, false);
                     mLerpMoving._lookAt = false;
                 });
                break;
            // Like Display but towards the modify anchor without lookAt. It reads the owned car,
            // so a template car throws.
            case eCarSubStateInGarage.Modify:
                Utils.SetComponentEnable(mCamOrbit, false);
                Utils.SetComponentEnable(mLerpMoving, true);
                mCamOrbit.ResetTarget();
                PauseTouchResponse();
                mLerpMoving.SpeedFactor = 5;
                mLerpMoving.StartLerpMoving(AnchorPointsDic[ModifyAnchorPoint].position, GetCrtCarItem().CarDefineData._vGarageInitPosition, AnchorPointsDic[ModifyAnchorPoint].localEulerAngles, () =>
                {
                    ResumeTouchResponse();
                    if (action != null)
                    {
                        action();
                        action = null;
                    }
                    Utils.SetComponentEnable(mLerpMoving, false);
                });
                break;
        }
    }

    /// <summary>
    /// 保证动画播放时 轨迹不会切车后，残留。
    /// </summary>
    public void StopLoopPathAnimation()
    {
        // Stops and hides the current car's loaded Main path, if one exists; no path is loaded
        // here.
        string cpPath = GetCarCameraPath(GetCarTplData(), eCarSubStateInGarage.Main);
        if (CamPathManager.Instance.CarGarageCameraPathDic.ContainsKey(cpPath))
        {
            CameraMovingAlongPath movingPath = CamPathManager.Instance.CarGarageCameraPathDic[cpPath];
            movingPath.Stop();
            movingPath.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 播放摄像头移动所循环的路径
    /// </summary>
    public void PlayLoopPathAnimation()
    {
        // Reactivates the cached Main path with autoLoop on. Otherwise it loads the path at once,
        // parents it under CamPathManager and registers it; that instance is left active.
        string cpPath = GetCarCameraPath(GetCarTplData(), eCarSubStateInGarage.Main);
        if (CamPathManager.Instance.CarGarageCameraPathDic.ContainsKey(cpPath))
        {
            CameraMovingAlongPath movingPath = CamPathManager.Instance.CarGarageCameraPathDic[cpPath];
            movingPath.gameObject.SetActive(true);
            movingPath.autoLoop = true;
        }
        else
        {
            CAppLogPrint.WarnFormat("Block load camera path = " + this.name);

            GameObject go = Resource.ResourceManager.LoadResource<GameObject>(cpPath, LoadedAssetType.AssetType_CarCamPath);
            if (null == go)
            {
                CAppLogPrint.ThrowExceptionFormat("Block load camera path error:{0} ", cpPath);
            }

            GameObject goTemp = Utils.InstantiateGameObjectToParentNode(go, CamPathManager.Instance.transform);
            CameraMovingAlongPath campath = goTemp.GetComponent<CameraMovingAlongPath>();
            if (!CamPathManager.Instance.CarGarageCameraPathDic.ContainsKey(cpPath))
                CamPathManager.Instance.CarGarageCameraPathDic.Add(cpPath, campath);
            campath.autoLoop = true;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException before InitInGarageScene has added the hall anchor.
    /// </summary>
    public Transform GetHallAnchorPointTransform()
    {
        return AnchorPointsDic[HallCarAnchorPoint];
    }

    /// <summary>
    /// Example: HOM name X and InGame gives CarData/X/X_InGame; any other state throws.
    /// </summary>
    public static string GetCarPath(string carHOM, eCarStateInScene carStateInScene)
    {
        switch (carStateInScene)
        {
            case eCarStateInScene.InGarageScene:
                return "CarData/" + carHOM + "/" + carHOM + "_Garage";
            case eCarStateInScene.InGame:
                return "CarData/" + carHOM + "/" + carHOM + "_InGame";
            default:
                throw new Exception("eCarStateInScene is error!");
        }
    }

    /// <summary>
    /// Only Main and Modify2Main have common paths; every other view gets an empty string.
    /// </summary>
    public static string GetCommonCameraPath(eCarSubStateInGarage carSubStateInGarage)
    {
        switch (carSubStateInGarage)
        {
            case eCarSubStateInGarage.Main:
                return "CarData/Common/CarCameraPaths/Hall_CP";
            case eCarSubStateInGarage.Modify2Main:
                return "CarData/Common/CarCameraPaths/Modify2Main_CP";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The table row holds a path name for each of Main, Part and Decal; other views get an empty
    /// string without touching carData. A null carData throws for those three views.
    /// </summary>
    public static string GetCarCameraPath(TableCarData carData, eCarSubStateInGarage carSubStateInGarage)
    {
        switch (carSubStateInGarage)
        {
            case eCarSubStateInGarage.Main:
				return "CarData/Common/CarCameraPaths/" + carData._sCameraPathCtrlNameInHall;
            case eCarSubStateInGarage.Part:
				return "CarData/Common/CarCameraPaths/" + carData._sCameraPathCtrlNameInComponent;
            case eCarSubStateInGarage.Decal:
				return "CarData/Common/CarCameraPaths/" + carData._sCameraPathCtrlNameInDecal;
            default:
                return string.Empty;
        }
    }


    #region 展示升级及新车动画
    /// <summary>
    /// Blocks a second ShowNewCar until ShowNormalGarage clears it.
    /// </summary>
    private bool _isShowingNewCar = false;
    /// <summary>
    /// Run by DisplayNewCarFinish, either from the end of a display clip or from Finish.
    /// </summary>
    private Action _newCarShowAction;
    /// <summary>
    /// The camera alpha effect points at the main camera in the garage and at the display camera
    /// during the show; KeepState and ResetState swap them.
    /// </summary>
    private CameraAlpha _mainGameCameraAlpha;
    private CameraAlpha _displayGameCameraAlpha;
    private ProFlareBatch _flareBatch = null;
    private Camera _displayCamera;

    /// <summary>
    /// Runs its setup once. It hooks an event at the end of clips update_01 and update_03 that
    /// reaches DisplayNewCarFinish through CarDisplayEventRecv, and caches the display camera, both
    /// alpha components and the flare batch. Any exception in the block is caught and reported
    /// through logicAnomalyFormatToNet.
    /// </summary>
    private void InitDisplay()
    {
        try
        {
            if (null != _displayAnimator) return;

            _displayAnimator = AnchorPointsDic[DisplayAnchorPoint].gameObject.GetComponentInChildren<Animator>();

            if (null == _displayAnimator || null == _displayAnimator.runtimeAnimatorController)
            {
                CAppLogPrint.ThrowExceptionFormat("Animator for showing new car or its runtimeAnimatorController is null!");
                return;
            }
            CarDisplayEventRecv dispEventRecv = Utils.AddComponentIfNotExist<CarDisplayEventRecv>(_displayAnimator.gameObject);
            dispEventRecv.PlayingShowEffectFinishAction = DisplayNewCarFinish;

            AnimationClip[] allClips = _displayAnimator.runtimeAnimatorController.animationClips;
            foreach (AnimationClip clip in allClips)
            {
                if (clip.name == "update_01")
                {
                    AnimationEvent evt = new AnimationEvent();
                    // An event at the clip's full length fires when the clip ends; only the first
                    // clip with each name gets one.
                    evt.time = clip.length;
                    evt.stringParameter = clip.name;
                    evt.functionName = "ShowEffectFinishEvent";
                    clip.AddEvent(evt);
                    break;
                }
            }
            foreach (AnimationClip clip in allClips)
            {
                if (clip.name == "update_03")
                {
                    AnimationEvent evt = new AnimationEvent();
                    evt.time = clip.length;
                    evt.stringParameter = clip.name;
                    evt.functionName = "ShowEffectFinishEvent";
                    clip.AddEvent(evt);
                    break;
                }
            }

            _displayCamera = AnchorPointsDic[DisplayCameraAnchorPoint].GetComponent<Camera>();
            _mainGameCameraAlpha = m_Camera.GetComponent<CameraAlpha>();

            _displayGameCameraAlpha = AnchorPointsDic[DisplayCameraAnchorPoint].GetComponent<CameraAlpha>();

            CameraSpecialEffectsManager.Instance.CamAlpha = _mainGameCameraAlpha;

            Transform camFlareTrans = m_Camera.transform.Find("FlareSetup");
            if (null != camFlareTrans)
            {
                _camFlareSetUp = camFlareTrans.gameObject;
                _flareBatch = _camFlareSetUp.GetComponentInChildren<ProFlareBatch>();
                PropertiesSwitch.SaveProperty("FlareSetup", _camFlareSetUp.transform, false);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyFormatToNet(e, "InitDisplay error!");
        }
    }

    public void ShowNewCar(GameObject carObj, bool destroyAfterUsed, Action finishAction)
    {
        // While a show is running, a second call is ignored.
        if (_isShowingNewCar) return;
        // Finish sets _stepOut, so callbacks still pending from a stopped show leave the scene
        // alone.
        _stepOut = false;

        InitDisplay();

        _destroyedAfterUsed = destroyAfterUsed;
        _isShowingNewCar = true;
        _displayGameObject = carObj;
        _newCarShowAction = finishAction;

        Utils.SetGameObjectActive(_camFlareSetUp, false);

        // With the guide flag, the display scene is set up at once with animator action 1 and one
        // alpha animation. Otherwise one alpha animation runs on the hall camera first, then the
        // scene switches with action 0 and a second one runs. Both paths end in
        // SwitchCameraControl.
        if (GuideStatic._bPlayCarAdvance)
        {
            KeepState(carObj);
            _displayAnimator.SetInteger("action", 1);
            CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(1f, 0f, 1f, () =>
                {
                    SwitchCameraControl();
                });

        }
        else
        {
            CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(0f, 1f, 1f, () =>
            {
                KeepState(carObj);
                _displayAnimator.SetInteger("action", 0);
                CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(1f, 0f, 1f, () =>
                {
                    SwitchCameraControl();

                });
            });
        }


        Singleton<SoundManager>.Instance.StopAndReleaseUIMusic();
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_newcar);
    }

    /// <summary>
    /// Turns off the hall camera and saves the car's transform under DisplayCar for ResetState. It
    /// swaps environments, hides the car list, detaches the car to the scene root and clears its
    /// transform. It then moves the alpha effect to the display camera at alpha 0 and applies the
    /// display fog.
    /// </summary>
    private void KeepState(GameObject carObj)
    {
        if (_stepOut) return;
        m_Camera.enabled = false;
        PropertiesSwitch.SaveProperty("DisplayCar", carObj.transform, true);
        Utils.SetGameObjectActive(AnchorPointsDic[GarageEnvParName].gameObject, false);
        Utils.SetGameObjectActive(AnchorPointsDic[DisplayAnchorPoint].gameObject, true);
        Utils.SetGameObjectActive(AnchorPointsDic[CarGoDataListAnchorPoint].gameObject, false);

        carObj.transform.parent = null;
        Utils.ClearTransform(carObj.transform, true);

        CameraSpecialEffectsManager.Instance.SetCameraAlphaEnble(false);
        CameraSpecialEffectsManager.Instance.CamAlpha = _displayGameCameraAlpha;

        CameraSpecialEffectsManager.Instance.CamAlpha.Alpha = 0f;
        SetLightingPrefrence(true);

    }

    /// <summary>
    /// Starts the display animator, moves the flare setup under the display camera, points the
    /// flare batch at that camera and turns the hall camera's object off.
    /// </summary>
    private void SwitchCameraControl()
    {
        if (_stepOut) return;
        _displayAnimator.enabled = true;
        Utils.SetTransformToParent(_camFlareSetUp.transform, AnchorPointsDic[DisplayCameraAnchorPoint]);

        _flareBatch.GameCamera = AnchorPointsDic[DisplayCameraAnchorPoint].GetComponent<Camera>();
        _flareBatch.GameCameraTrans = AnchorPointsDic[DisplayCameraAnchorPoint];
        _flareBatch.UpdateFlares();
        Utils.SetGameObjectActive(_camFlareSetUp, true);
        Utils.SetGameObjectActive(m_Camera.gameObject, false);
    }

    /// <summary>
    /// Lets a caller end the show early: it marks the show stopped, runs the finish action and
    /// restores the garage.
    /// </summary>
    public void Finish()
    {
        _stepOut = true;
        DisplayNewCarFinish();
        ShowNormalGarage();
    }

    private bool _destroyedAfterUsed;
    private GameObject _displayGameObject;
    private bool _stepOut;

    /// <summary>
    /// Undoes KeepState and SwitchCameraControl: it restores the car and flare transforms from
    /// their saved properties, turns the environments and the hall camera back on and points the
    /// flares back at the hall camera.
    /// </summary>
    private void ResetState()
    {
        // Without the hall scene's garage there is no display to leave: the garage goes on as it is.
        if (!AnchorPointsDic.ContainsKey(GarageEnvParName))
        {
            return;
        }
        PropertiesSwitch.ResetProperty("DisplayCar");
        Utils.SetGameObjectActive(AnchorPointsDic[GarageEnvParName].gameObject, true);
        Utils.SetGameObjectActive(AnchorPointsDic[DisplayAnchorPoint].gameObject, false);
        Utils.SetGameObjectActive(AnchorPointsDic[CarGoDataListAnchorPoint].gameObject, true);
        CameraSpecialEffectsManager.Instance.CamAlpha = _mainGameCameraAlpha;
        Utils.SetGameObjectActive(m_Camera.gameObject, true);
        m_Camera.enabled = true;

        Utils.SetGameObjectActive(_camFlareSetUp, true);
        PropertiesSwitch.ResetProperty("FlareSetup");
        _flareBatch.GameCamera = m_Camera;
        _flareBatch.GameCameraTrans = m_Camera.transform;
        _flareBatch.UpdateFlares();
    }

    /// <summary>
    /// Scene fog saved the first time the display fog is applied; bSaveScenefogValid then stays
    /// true, so later displays keep the values from that first save.
    /// </summary>
    private Color SceneSavefogColor;
    private FogMode SceneSavefogMode;
    private float SceneSavefogStartDistance;
    private float SceneSavefogEndDistance;
    private bool bSaveScenefogValid = false;

    /// <summary>
    /// The string parameter matches the animation event's signature; the clip name itself is not
    /// read.
    /// </summary>
    public void DisplayNewCarFinish(string clipName = "")
    {
        if (_newCarShowAction != null)
            _newCarShowAction();
    }

    /// <summary>
    /// Ends a show: restores the garage and the scene fog, destroys the shown car when ShowNewCar
    /// asked for that, stops the new-car sound and starts the UI music again.
    /// </summary>
    public void ShowNormalGarage()
    {
        ResetState();

        _isShowingNewCar = false;
        SetLightingPrefrence(false);
        if (_destroyedAfterUsed) Utils.SafeDestroyGameObject(_displayGameObject);

        if (Singleton<SoundManager>.Instance.IsPlaying(SoundManager.sfx_menu_newcar))
            Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_menu_newcar);
        Singleton<SoundManager>.Instance.LoadUIMusic();
        Singleton<SoundManager>.Instance.PlayUIBGMMusic(1);
    }

    /// <summary>
    /// On true it saves the scene fog once, then sets black linear fog from distance 0 to 8. On
    /// false it restores the saved fog, if any was saved.
    /// </summary>
    private void SetLightingPrefrence(bool isDisplay)
    {
        if (isDisplay == false)
        {
            if (bSaveScenefogValid)
            {
                RenderSettings.fogColor = SceneSavefogColor;
                RenderSettings.fogMode = SceneSavefogMode;
                RenderSettings.fogStartDistance = SceneSavefogStartDistance;
                RenderSettings.fogEndDistance = SceneSavefogEndDistance;
            }
        }
        else
        {
            if (bSaveScenefogValid == false)
            {
                SceneSavefogColor = RenderSettings.fogColor;
                SceneSavefogMode = RenderSettings.fogMode;
                SceneSavefogStartDistance = RenderSettings.fogStartDistance;
                SceneSavefogEndDistance = RenderSettings.fogEndDistance;
                bSaveScenefogValid = true;
            }
            Color color = new Color32(0, 0, 0, 255);
            RenderSettings.fogColor = color;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = 0;
            RenderSettings.fogEndDistance = 8;
        }
    }
    #endregion
}
