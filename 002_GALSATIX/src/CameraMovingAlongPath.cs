/*
 * Moves the pre-game camera along a child CameraPath using a looping CameraPathAnimator set to
 * face a target. Awake caches the path, the animator and the full animation time, and hooks the
 * animator's point-reached callbacks. Turning autoLoop on retargets to the car centre, repositions
 * the camera, seeks to the path point nearest the initial position and plays. While the component
 * is enabled, slot-switch events drive a move to that slot's control point, and reaching the
 * targeted point posts an index-change event. In auto loop, reaching a configured start index runs
 * a black-screen jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摄像机沿路径运动类
/// </summary>
public class CameraMovingAlongPath : MonoBehaviour, EventManager.EventProcessInterface
{
    private bool mAutoLoop;

    /// <summary>
    /// The setter has side effects. Assigning true reapplies cameraAutoMovingSpeed as pathSpeed and
    /// restarts from the initial position, even if the flag was already true; assigning false stops
    /// the animator.
    /// </summary>
    public bool autoLoop
    {
        get { return mAutoLoop; }
        set
        {
            mAutoLoop = value;
            if (null != mCamAni && mAutoLoop)
            {
                mCamAni.pathSpeed = cameraAutoMovingSpeed;
            }
            if (mAutoLoop)
            {
                ResetTarget();
                ResetCameraToInitIndex();
                ResetInitPosition();
                SetToNearestCtrlPoint();
                Play();
            }
            else
            {
                Stop();
            }
        }

    }

    [Range(0.1f, 100f)] public float cameraAutoMovingSpeed = 1f;

    public int HallInitIndex = 0;
    [Range(0.0f, 20.0f), SerializeField]
    public float MaxBlurValue = 0.2f;
    [Range(0, 8), SerializeField]
    public int MaxNoisyValue = 1;
    //镜头转场后显示的色块停留时间
    [SerializeField, Range(0.1f, 3.0f)]
    public float CameraAlphaTime = 0.5f;
    public eCPMovingStopIndexType CpMovingType = eCPMovingStopIndexType.MaxIndex;
    /// <summary>
    /// Black-screen jumps, checked on each reached index while autoLoop is on.
    /// </summary>
    public List<StepOverIndexItem> StepOverItemList = new List<StepOverIndexItem>();

    private CameraPath mCamPath;
    private CameraPathAnimator mCamAni;
    private Dictionary<string, CameraPathControlPoint> mCtrlPointsList = new Dictionary<string, CameraPathControlPoint>();
    private Transform targetTransform;
    private Camera mMainCam;
    /// <summary>
    /// Tracks whether the animator has been reversed, so StartMoveToCtrlPoint calls Reverse only
    /// when the wanted direction differs.
    /// </summary>
    private bool mIsReverse;
    //当前动画播满所需固有时间
    private float mTotalAniTime;
    //当前任务移动到指定控制点的动画时间
    private float mTaskAniTime;
    private float mCrtAniTime; 
    //要移动到的镜头位置
    private int mTargetIndex = 27;
    // 开始镜头跟随任务移动操作
    private bool mStartAni;
    //镜头初始化位置
    private Vector3 mInitPosition = Vector3.zero;

    #region MonoBehvaior Methods

    void Awake()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The slot-switch listener is registered here and removed in OnDisable, so slot events move
    /// the camera only while the component is enabled.
    /// </summary>
    public void OnEnable()
    {
        mStartAni = false;
        EventManager.RegisterEvent(eEventDefine.EventType_SlotSwitch, this);
    }

    public void OnDisable()
    {
        if (null != mCamAni)
        {
            mCamAni.Stop();
        }
        EventManager.UnRegisterEvent(eEventDefine.EventType_SlotSwitch, this);
    }
    #endregion

    /// <summary>
    /// Forces manual start, loop mode and target orientation on the animator, and caches
    /// animationTime as the length of a full lap for scaling move times.
    /// </summary>
    void Init()
    {
        mCamPath = GetComponentInChildren<CameraPath>();
        mCamAni = GetComponentInChildren<CameraPathAnimator>();
        mMainCam = SingletonManagers.BeforeInGameCame;

        if(null != mCamAni)
        {
            mTotalAniTime = mCamAni.animationTime;
            if(null != mMainCam)
            {
                mCamAni.animationObject = mMainCam.gameObject.transform;
            }
            mCamAni.playOnStart = false;
            mCamAni.animationMode = CameraPathAnimator.animationModes.loop;
            mCamAni.orientationMode = CameraPathAnimator.orientationModes.target;

            mCamAni.AnimationPointReachedWithNumberEvent += CameraAnimationReachedIndex;
            mCamAni.AnimationPointReachedEvent += ReachEvent;
        }
    }

    //重置镜头位置到 HallInitIndex
    public void ResetCameraToInitIndex()
    {
        if(null != mMainCam)
        {
            mMainCam.transform.position = mInitPosition;

            var pt = mCamPath.GetPoint(HallInitIndex);
            if(null != pt)
            {
                mInitPosition = pt.worldPosition;
            }
        }
    }

    // 重新设置目标车辆
    public void ResetTarget()
    {
        targetTransform = CarManager.Instance.GetCarCenterTransform();
        if(null != mCamAni)
        {
            mCamAni.orientationTarget = targetTransform;
        }
    }

    //重置镜头初始位置与镜头朝向 
    public void ResetInitPosition()
    {
        // In the autoLoop setter this runs after ResetTarget, so LookAt uses the freshly fetched
        // car centre.
        if(null != mMainCam)
        {
            mMainCam.transform.position = mInitPosition;
            mMainCam.transform.LookAt(targetTransform);
        }
    }
	
    //开始移动镜头到指定控制点
    public void StartMoveToPathIndex(int index)
    {
        if(null != mCamPath && index >= 0 && index < mCamPath.realNumberOfPoints)
        {
            var startPt = mCamPath.GetPoint(index);
            StartMoveToCtrlPoint(startPt);
        }
    }

    /// <summary>
    /// Ignored while the animator is playing, so a request made during a move is dropped rather
    /// than queued.
    /// </summary>
    public void StartMoveToCtrlPoint(CameraPathControlPoint pt)
    {
        if(null != mCamPath && null != mCamAni)
        {
            if (!mCamAni.isPlaying && null != pt)
            {
                // 记录要到达的动画索引
                mTargetIndex = pt.index;
                //当前镜头所在位置
                float srcPercentage = mCamPath.GetNearestPoint(mMainCam.transform.position);
                //目标控制点所在位置
                float targetPercentage = pt.percentage;
                //为了一致每次调用 Seek所需时间保持一致，这里去取得与 整条路线线性成比例的 到达指定控制点时间值
                mTaskAniTime = Mathf.Abs(targetPercentage - srcPercentage) * mTotalAniTime;
                if (Mathf.Abs(srcPercentage - targetPercentage)  > 0.001f)
                {
                    // 定位到当前镜头所在动画所在时间
                    mCamAni.Seek(srcPercentage);

                    // The shorter way round the loop is chosen. From 0.9 to 0.1 the raw direction
                    // is −1, but |delta| = 0.8 > 0.5 flips it to +1, wrapping forward through 1.0
                    // over 0.2 of the path.
                    int direction = (targetPercentage > srcPercentage) ? 1 : -1;
                    float delt = targetPercentage - srcPercentage;
                    if (Mathf.Abs(delt) > 0.5f)
                    {
                        direction *= -1;
                    }
                    bool isForward = direction > 0 ? true : false;
                    // When isForward equals mIsReverse, the animator currently runs the wrong way,
                    // so it is reversed and the flag toggled.
                    if (isForward == mIsReverse)
                    {
                        mCamAni.Reverse();
                        mIsReverse = !mIsReverse;
                    }

                    mCamAni.enabled = true;
                    mCamAni.Play();
                }
            }
        }
    }

    //插入槽位切换事件,用于响应换车任务中移动到指定控制点位置
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            case eEventDefine.EventType_SlotSwitch:
                {
                    // The cast goes through object, so a parameter of any other type yields null
                    // and is ignored. The dictionary key is the slot type's name as a string.
                    var p = (object)param as CarEquipSlotsClickListener;
                    CameraPathControlPoint ctrlPt;
                    if (null != p && !mCamAni.isPlaying)
                    {
                        if (mCtrlPointsList.TryGetValue(p.slotType.ToString(), out ctrlPt))
                        {
                            StartMoveToCtrlPoint(ctrlPt);
                        }
                    }
                }
                break;

            default:
                break;
        }
    }

    //动画到达指定控制点事件回调,指定控制点事件走 类 ProcessEvent
    private void ReachEvent()
    {

    }

    private void CameraAnimationReachedIndex(int index)
    {
        if (mAutoLoop)
        {
            StepOverIndexItem reachedIndex = IsInBlackScreenList(index);
            if (reachedIndex != null)
            {
                StartCoroutine(PlayBlackScreenEffect(reachedIndex.BlackScreenTime, reachedIndex.StepStartIndex, reachedIndex.StepEndIndex));
            }
        }

        // Matches the index stored by the last StartMoveToCtrlPoint, or the field's initial value
        // before any move. Outside autoLoop the animator pauses here, which ends the move.
        if (index == mTargetIndex)
        {
            CameraPathChangeParam p = new CameraPathChangeParam();
            p.CPMovingStopIndexTp = CpMovingType;
            p.ReachedIndex = index;
            EventManager.PostEvent(eEventDefine.EventType_CameraPathIndexChange, p);
            if (!autoLoop)
            {
                mCamAni.Pause();
            }

            mStartAni = false;
        }
    }

    /// <summary>
    /// Returns the first entry whose StepStartIndex equals index; an entry with StepStartIndex −1
    /// never matches.
    /// </summary>
    private StepOverIndexItem IsInBlackScreenList(int index)
    {
        if (Utils.IsListNullOrEmpty(StepOverItemList))
        {
            return null;
        }
        foreach (StepOverIndexItem item in StepOverItemList)
        {
            if (item.StepStartIndex != -1 && item.StepStartIndex == index)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The screen fades and the animator is parked at startIndex. The wait covers the fade plus the
    /// hold, then the camera re-aims, seeks to endIndex and fades back before playback resumes.
    /// Example: CameraAlphaTime 0.5 and time 2 hold for 2.5 s from the first fade, then fade back
    /// over 0.5 s, so movement restarts after 3 s.
    /// </summary>
    IEnumerator PlayBlackScreenEffect(float time,int startIndex,int endIndex)
    {
        //黑屏时关闭镜头光晕
        CarManager.Instance.SetFlareEnable(false);
        CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(0f, 1f, CameraAlphaTime,()=>{});
        if (null != mCamAni && startIndex >= 0 && startIndex < mCamPath.realNumberOfPoints)
        {
            float startPercentage = mCamPath.DeNormalisePercentage(mCamPath.GetPathPercentage(startIndex));
            // 定位到当前镜头所在动画所在时间
            mCamAni.Seek(startPercentage);
            mCamAni.Stop();
        }

        yield return new WaitForSeconds(CameraAlphaTime + time);

        if (null != mCamAni && endIndex >= 0 && endIndex < mCamPath.realNumberOfPoints)
        {
            if (null != mMainCam)
            {
                mMainCam.transform.LookAt(targetTransform);
            }
            float endPercentage = mCamPath.DeNormalisePercentage(mCamPath.GetPathPercentage(endIndex));
            mCamAni.Seek(endPercentage);
        }

        CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(1f, 0f, CameraAlphaTime, () => { });
        yield return new WaitForSeconds(CameraAlphaTime);
        if(null != mCamAni)
        {
            mCamAni.Play();
        }
        //黑屏关闭时，开启镜头光晕
        CameraSpecialEffectsManager.Instance.SetCameraAlphaEnble(false);
        CarManager.Instance.SetFlareEnable(true);
    }

    // 镜头沿路径运动
    public void Play()
    {
        // Does nothing unless autoLoop is on, so slot-driven moves start the animator themselves.
        if (mAutoLoop)
        {
            mCamAni.Play();
        }
    }

    //镜头沿路径运动停止
    public void Stop()
    {
        if (mCamAni.isPlaying)
        {
            mCamAni.Stop();
        }
    }

    //查找与初始位置最近的控制点
    public Vector3 GetNearestCtrlPoint()
    {
        // Returns the path position at the percentage closest to mInitPosition, which need not be
        // a control point; returns Vector3.zero when the path or the animator is missing.
        if (null != mCamAni && null != mCamPath)
        {
            float nerestPercentage = mCamPath.GetNearestPoint(mInitPosition);
            return mCamPath.GetPathPosition(nerestPercentage);
        }
        return Vector3.zero;
    }

    //镜头移动到最近控制点
    private void SetToNearestCtrlPoint()
    {
        if (null != mCamAni && null != mCamPath)
        {
            float nerestPercentage = mCamPath.GetNearestPoint(mInitPosition);
            // Seeks only for a percentage inside [0, 1]; otherwise the animator keeps its current
            // position.
            if (nerestPercentage != float.NaN && nerestPercentage >= 0 && nerestPercentage <= 1)
            {
                mCamAni.Seek(nerestPercentage);
            }
        }
    }

    //判断索引是否为槽位对应的控制点
    private bool IndexIsInSlotList(int index)
    {
        // True when any slot-mapped control point has this index; null entries are skipped.
        foreach (var item in mCtrlPointsList)
        {
            if (null != item.Value && item.Value.index == index)
            {
                return true;
            }
        }
        return false;
    }

}
