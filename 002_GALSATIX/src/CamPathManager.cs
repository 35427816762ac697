/*
 * Keeps the camera-path objects for race scenes and the car garage, and drives their
 * CameraPathAnimator components. InitCamPath instantiates the scene's scenery and countdown path
 * prefabs as inactive children keyed by resource path. PlayCameraMovingList hands a random subset
 * of a scene's path list to a CamPathCtrlItem, which the Stop methods halt and release.
 * PlaySimpleCameraAnimation caches one animator per path name, plays it on the BeforeInGameCame
 * transform and reports completion through ReachEvent. Clear destroys every cached object and
 * empties all three dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CamPathManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reachable here.
    /// </summary>
    public static CamPathManager Instance;
    //场景内的镜头轨迹
    public Dictionary<string, GameObject> CameraPathInGameScene = new Dictionary<string, GameObject>();
    //车辆库的镜头轨迹
    public Dictionary<string, CameraMovingAlongPath> CarGarageCameraPathDic = new Dictionary<string, CameraMovingAlongPath>();
    //全局的镜头轨迹
    private string RunningPathName = string.Empty;
    /// <summary>
    /// Keyed by the path name passed to PlaySimpleCameraAnimation; a name whose prefab held no
    /// animator is still stored, with a null value.
    /// </summary>
    public Dictionary<string, CameraPathAnimator> SimplePathDic = new Dictionary<string, CameraPathAnimator>();
    //场景镜头轨迹控制块和倒计时镜头轨迹控制块
    private CamPathCtrlItem _sceneCtrlItem;
    private CamPathCtrlItem _countDownCtrlItem;
    private const int SceneCameraRandomCount = 3; //CameraPathActive最多显示3个场景镜头
    private const int CountdownCameraRandomCount = 3; //CameraPathActive最多显示3个倒计时镜头 
    private const int CarGarageCameraRandomCount = 3;
    /// <summary>
    /// Only one completion callback is held, and each PlaySimpleCameraAnimation call replaces it.
    /// </summary>
    private Action FinishAction;
    public static int CountDownCount = 3;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fetches the CameraPathAnimator on the object and forwards to the overload, which applies
    /// pathSpeed to the animator.
    /// </summary>
    public static void StartCamAnimator(GameObject go, float pathSpeed)
    {
        CameraPathAnimator camAni = Utils.GetComponent<CameraPathAnimator>(go);
        StartCamAnimator(camAni, pathSpeed);
    }

    public static void StopCamAnimator(GameObject go, bool setUnabled = false)
    {
        CameraPathAnimator camAni = Utils.GetComponent<CameraPathAnimator>(go);
        StopCamAnimator(camAni, setUnabled);
    }

    /// <summary>
    /// Rewinds to the start before setting the speed and playing, so every call replays the path
    /// from its beginning; a null animator is ignored.
    /// </summary>
    public static void StartCamAnimator(CameraPathAnimator camAni, float pathSpeed)
    {
        if (null == camAni)
        {
            return;
        }
        camAni.Seek(0);
        camAni.pathSpeed = pathSpeed;
        camAni.enabled = true;
        camAni.Play();
    }

    //停止动画，并可能重置镜头动画组件
    public static void StopCamAnimator(CameraPathAnimator camAni, bool setUnabled = false)
    {
        if (null == camAni)
        {
            return;
        }
        // The flag is written straight to enabled: the default false disables the animator, and
        // true leaves it enabled after stopping.
        camAni.enabled = setUnabled;
        camAni.Stop();
    }

    public static void SetCamAnimatorInitData(bool openTransforming, CameraPathAnimator camAni, Transform aniTransform,  bool playOnStart, CameraPathAnimator.animationModes mode, CameraPathAnimator.orientationModes orientationMode)
    {
        if (null == camAni)
        {
            return;
        }
        camAni.Seek(0);

        // openTransforming picks what the path moves: RealAnimatedTransform when true,
        // animationObject otherwise.
        if (openTransforming)
        {
            camAni.RealAnimatedTransform = aniTransform;
        }
        else
        {
            camAni.animationObject = aniTransform;
        }
		camAni.playOnStart = playOnStart;
        camAni.animationMode = mode;
        camAni.orientationMode = orientationMode;
    }    

    /// <summary>
    /// 场景切换在InGameFilterMgr处理无法加载资源
    /// </summary>
    public void InitCamPath()
    {
        //加载起点镜头轨迹和倒计时镜头轨迹预制
        InGamingControl commonCtrl = ControlManager.GetControl<InGamingControl>(); 
        // The current scene id from the match control selects the table row whose scenery and
        // countdown path lists are instantiated.
        int mapID = commonCtrl._initMatch.GetCurSceneId();
        Table_SceneData sceneData = TableInit.SceneData[mapID];
        if (sceneData != null)
        {
            if (!Utils.IsListNullOrEmpty<CameraPathItem>(sceneData._listSceneryCamPath))
            {
                foreach(var item in sceneData._listSceneryCamPath)
                {
                    InstantiateOneCameraPathItem(item.strCamPathPrefab);
                }
            }
            if (!Utils.IsListNullOrEmpty<CameraPathItem>(sceneData._listCountDownCamPathList))
            {
                foreach (var item in sceneData._listCountDownCamPathList)
                {
                    InstantiateOneCameraPathItem(item.strCamPathPrefab);
                }
            }
        }
    }

    private void InstantiateOneCameraPathItem(string path)
    {
        GameObject go = Resource.ResourceManager.LoadResource<GameObject>(path, LoadedAssetType.AssetType_CamPath);
        if (null != go)
        {
            // Instances start inactive with their animator disabled, so nothing plays until a
            // caller enables it; each object is named after its resource path.
            GameObject tempGameOj = GameObject.Instantiate(go) as GameObject;
            tempGameOj.transform.parent = this.transform;
            Utils.SetGameObjectActive(tempGameOj, false);
            tempGameOj.name = path;

            CameraPathAnimator mCameraPathAnimator = Utils.GetComponent<CameraPathAnimator>(tempGameOj);
            Utils.SetComponentEnable(mCameraPathAnimator, false);
            // Keyed by resource path; for a repeated path the first instance stays in the
            // dictionary.
            if (!CameraPathInGameScene.ContainsKey(path))
            {
                CameraPathInGameScene.Add(path, tempGameOj);
            }
        }
        else
        {
            CAppLogPrint.ErrorFormat("InstantiateOneCameraPathItem  path {0}  is null ", path);
        }
    }
                     
    /// <summary>
    /// 根据不同的镜头轨迹列表播放不同的镜头
    /// </summary>
    /// <param name="camPathType"></param>
    /// <param name="sceneData"></param>
    /// <param name="finishAction"></param>
    public void PlayCameraMovingList(eCamPathType camPathType, Table_SceneData sceneData, CameraPathAnimator.orientationModes oriMode, Transform lookAtTarget = null, Action finishAction = null)
    {
        // With no scene data the finish callback runs at once, so callers waiting on it still go
        // on.
        if (sceneData == null)
        {
            if (finishAction != null)
            {
                finishAction();
            }
            return;
        }
        if (camPathType == eCamPathType.SceneryCamPath)
        {
            // The scenery control item receives at most SceneCameraRandomCount paths, picked at
            // random from the scene list.
            List<CameraPathItem> randomList = MathsUtils.Random<CameraPathItem>(sceneData._listSceneryCamPath, SceneCameraRandomCount);           
            _sceneCtrlItem = new CamPathCtrlItem(camPathType, randomList, oriMode);
            _sceneCtrlItem.Play(() =>
            {
                if (finishAction != null)
                {
                    finishAction();
                }
            });
        }
        else if (camPathType == eCamPathType.CountDownCamPath)
        {
            // Works like the scenery branch, but the countdown item also gets the look-at target;
            // any other path type does nothing and never invokes the callback.
            List<CameraPathItem> randomList = MathsUtils.Random<CameraPathItem>(sceneData._listCountDownCamPathList, CountdownCameraRandomCount);
            _countDownCtrlItem = new CamPathCtrlItem(camPathType, randomList, oriMode);
            _countDownCtrlItem.LookAtTarget = lookAtTarget;
            _countDownCtrlItem.Play(() =>
            {
                if (finishAction != null)
                {
                    finishAction();
                }
            });
        }
    }

    /// <summary>
    /// 停止播放镜头轨迹，比如大奖赛快捷键跳过剧情
    /// </summary>
    /// <param name="camPathType"></param>
    public void StopCameraMovingList(eCamPathType camPathType)
    {
        switch (camPathType)
        {
            case eCamPathType.SceneryCamPath:
                StopStartSceneryMovingAnimator();
                break;
            case eCamPathType.CountDownCamPath:
                StopCountDownMovingAnimator();
                break;
        }
    }

    /// <summary>
    /// 停止镜头移动
    /// </summary>
    public void StopStartSceneryMovingAnimator()
    {
        // Stopping clears the field, so a second stop, or a stop before any play, does nothing.
        if (_sceneCtrlItem == null)
        {
            return;
        }
        _sceneCtrlItem.Stop();
        _sceneCtrlItem = null;
    }

    public void StopCountDownMovingAnimator()
    {
        if (_countDownCtrlItem == null)
        {
            return;
        }
        _countDownCtrlItem.Stop();
        _countDownCtrlItem = null;
    }

    public void TryCheckMaxCount()
    { 
        // Example: with 5 garage paths, 5 - 3 = 2 entries are destroyed and removed, taken from
        // the front of the key snapshot in the dictionary's enumeration order.
        if (CarGarageCameraPathDic.Count > CarGarageCameraRandomCount)
            {
                // Keys are copied first because removing entries while enumerating the dictionary
                // itself is not allowed.
                List<string> CarGarageCameraPathKeys = CarGarageCameraPathDic.Keys.ToList();
            int removeCount = CarGarageCameraPathDic.Count - CarGarageCameraRandomCount;
            for (int i = 0; i < removeCount; i++)
                {
                    string key = CarGarageCameraPathKeys[i];
                    Utils.SafeDestroyGameObject(CarGarageCameraPathDic[key].gameObject);
                CarGarageCameraPathDic.Remove(key);
                }
            }
    }

    public void Clear()
    { 
        if (CarGarageCameraPathDic.Count > 0)
        { 
            List<string> keys = CarGarageCameraPathDic.Keys.ToList();
            // Garage objects are destroyed here, but their entries are only removed by the Clear
            // calls at the end.
            for (int i = 0; i < CarGarageCameraPathDic.Count; i++)
            { 
                string key = keys[i];
                Utils.SafeDestroyGameObject(CarGarageCameraPathDic[key].gameObject);
            }
        }

        var scenePathEnumerator = CameraPathInGameScene.GetEnumerator();
        while (scenePathEnumerator.MoveNext())
        {
            GameObject go = scenePathEnumerator.Current.Value;
            Utils.SafeDestroyGameObject(go);
        }
        var simplePathEnumerator = SimplePathDic.GetEnumerator();
        while (simplePathEnumerator.MoveNext())
        {
            CameraPathAnimator cpa = simplePathEnumerator.Current.Value;
            Utils.SafeDestroyGameObject(cpa.gameObject);
        }

        // The dictionaries are emptied only after all loops, because clearing them during
        // enumeration would invalidate the enumerators.
        SimplePathDic.Clear();
        CarGarageCameraPathDic.Clear();
        CameraPathInGameScene.Clear();
    }


    public void PlaySimpleCameraAnimation(string pathName, float pathSpeed, CameraPathAnimator.animationModes aniMode, CameraPathAnimator.orientationModes oriMode, Action completeAction)
    {
        CameraPathAnimator camAni =  null;
        // A cached animator is reused and its object reactivated, because ReachEvent deactivates
        // it after each run.
        if (SimplePathDic.ContainsKey(pathName))
        {
            camAni = SimplePathDic[pathName];
            camAni.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Resource.ResourceManager.LoadResource<GameObject>(pathName, LoadedAssetType.AssetType_CarCamPath);
            GameObject itemGo = Utils.InstantiateGameObjectToParentNode(go, this.transform);
            // The animator may sit on a child of the instantiated prefab rather than on its root.
            camAni = itemGo.GetComponentInChildren<CameraPathAnimator>();
            if (camAni == null)
            {
                CAppLogPrint.ErrorFormat("pathName : ----{0}, cAni == null ",pathName);
            }
            SimplePathDic.Add(pathName, camAni);
        }        
        if (null != camAni)
        {

            RunningPathName = pathName;
            camAni.Seek(0);
            // Simple animations move the BeforeInGameCame transform, and playOnStart is cleared so
            // the path starts only through the Play call below.
            camAni.animationObject = SingletonManagers.BeforeInGameCame.transform;
            camAni.pathSpeed = pathSpeed;
            camAni.playOnStart = false;
            camAni.animationMode = aniMode;
            camAni.orientationMode = oriMode;

            this.FinishAction = completeAction;
            // Removing before adding keeps a single ReachEvent subscription on a reused animator,
            // so the callback fires once per finish.
            camAni.AnimationFinishedEvent -= ReachEvent;
            camAni.AnimationFinishedEvent += ReachEvent;
       
            camAni.Play();
        }
    }


    /// <summary>
    /// Runs the stored callback, then deactivates the object named by RunningPathName, which is the
    /// most recently started simple path.
    /// </summary>
    void ReachEvent()
    {
        if (FinishAction != null)
        {
            FinishAction();
        }
        if (SimplePathDic.ContainsKey(RunningPathName))
        {
            SimplePathDic[RunningPathName].gameObject.SetActive(false);
        }
    }
}
