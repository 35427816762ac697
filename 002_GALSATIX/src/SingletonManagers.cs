/*
 * Builds one persistent GameObject that hosts game-wide manager components and owns the pre-game
 * camera. Init records Camera.main and creates the object. Awake then publishes Instance, keeps
 * the object across scene loads, reparents that camera under it and attaches the managers. Each
 * Add* method creates its component only while its field is null. The Destroy* and Clear* methods
 * tear down garage-only state so it can be rebuilt later.
 */
using UnityEngine;
using AltaRix;
using GALSATIX;

public class SingletonManagers : MonoBehaviour {

    public static Camera BeforeInGameCame;
    public static Camera InGameMainCamera;
    public static Camera FlareCamera;

	//if open the game...hasn't set currentcar... don't in garage...
	public static bool IsJustBackFromGameScene = false;

    public CamPathManager CamPathMgr;
    public CarManager CarMgr;
    public iTweenManager iTm;
    public CutScenesManager CutScenesMgr;
    public GALSATIXCurveManager CurveManager;
    public AndroidCallbackManager androidCallbackMgr;
    public MiLinkManager miLinkMgr;

    public static SingletonManagers Instance = null;

    /// <summary>
    /// BeforeInGameCame is assigned before the component is created because Awake reparents it, so
    /// a main camera must exist when this runs.
    /// </summary>
    public static void Init()
    {
        BeforeInGameCame = Camera.main;
        GameObject obj = new GameObject("SingletonManagers");
        Instance = UIUtils.GetCustomComponent<SingletonManagers>(obj);
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // As a child of this DontDestroyOnLoad object, the camera is carried across scene loads as
        // well.
        BeforeInGameCame.transform.parent = transform;
        // The curve manager is not added here; AddCurveManager creates it on demand.
        AddCamPathManager();
        AddCarManager();
        AddTweenManager();
        AddCutSceneManager();
        AddAppChannelManager();
        AddMiLinkManager();

        GameObject iostest = new GameObject();
        iostest.name = "IOSTestCenter";
        iostest.AddComponent<IOSTestCenter>();
        iostest.transform.parent = transform;
    }

    public void AddAppChannelManager()
    {
        // The callback manager is attached only outside the Unity editor.
        if (false == Application.isEditor)
        {
            if (null == androidCallbackMgr)
            {
                androidCallbackMgr = UIUtils.GetCustomComponent<AndroidCallbackManager>(gameObject);
            }
        }
    }

    public void AddMiLinkManager()
    {
        if (null == miLinkMgr)
        {
            miLinkMgr = UIUtils.GetCustomComponent<MiLinkManager>(gameObject);
        }
    }

    public void AddCamPathManager()
    {
        if (null == CamPathMgr)
        {
            CamPathMgr = UIUtils.GetCustomComponent<CamPathManager>(gameObject);
        }
    }

    public void AddCarManager()
    {
        if (null == CarMgr)
        {
            CarMgr = UIUtils.GetCustomComponent<CarManager>(gameObject);
        }
    }

    public void AddTweenManager()
    {
        if (null == iTm)
        {
            iTm = UIUtils.GetCustomComponent<iTweenManager>(gameObject);
        }
    }

    public void CleariTweenManager()
    {
        if (null != iTm)
        {
            iTm.Clear();
        }
    }

    public void AddCutSceneManager()
    {
        if (null == CutScenesMgr)
        {
            CutScenesMgr = UIUtils.GetCustomComponent<CutScenesManager>(gameObject);
        }
    }

    public void AddCurveManager()
    {
        if (null == CurveManager)
        {
            CurveManager = UIUtils.GetCustomComponent<GALSATIXCurveManager>(gameObject);
        }
    }

    /// <summary>
    /// Activating the camera loads its dynamic effects and deactivating clears them; in both cases
    /// any camera effect animation is closed.
    /// </summary>
    public void SetBeforeInGameCamera(bool isActive)
    {
        if (null != BeforeInGameCame)
        {
            Utils.SetGameObjectActive(BeforeInGameCame.gameObject, isActive);

            DynamicSpecialEffectLoader dynamicSpEffLd = BeforeInGameCame.GetComponent<DynamicSpecialEffectLoader>();
            if (null != dynamicSpEffLd)
            {
                if (isActive)
                    dynamicSpEffLd.Load();
                else
                    dynamicSpEffLd.Clear();
            }

            CameraSpecialEffectsManager cameraSpEffMg = BeforeInGameCame.GetComponent<CameraSpecialEffectsManager>();
            if (cameraSpEffMg != null)
            {
                cameraSpEffMg.CloseAnim();
            }
        }
    }

    /// <summary>
    /// The field is cleared even when there was nothing to destroy, so AddCarManager creates a
    /// fresh manager next time.
    /// </summary>
    public void DestroyCarManager()
    {
        if (null != CarMgr)
        {
            Utils.SafeDestroyGameObject(CarMgr);
        }
        CarMgr = null;
    }

    /// <summary>
    /// Destroys only the component, whereas DestroyCarManager goes through
    /// Utils.SafeDestroyGameObject.
    /// </summary>
    public void DestroyCutScenesManager()
    {
        if (null != CutScenesMgr)
        {
            Destroy(CutScenesMgr);
        }
        CutScenesMgr = null;
    }

    /// <summary>
    /// Resets garage-only state: clears camera paths, destroys the car manager and clears tweens,
    /// while the cut-scene and other managers stay.
    /// </summary>
    public void ClearOnlyUsedInGarage()
    {
        if (null != CamPathMgr)
        {
            CamPathMgr.Clear();
        }

        DestroyCarManager();

        CleariTweenManager();
    }
}
