/*
 * Drives one racing car for its Character: it builds the RenderCar and EffectManager, runs a
 * per-frame state machine (normal, wrecked, recover), and turns gameplay callbacks such as drift,
 * flight, wrecks, nitro and collisions into effects, sounds, statistics on the character data,
 * nitro rewards and EventManager posts. For cars in NET mode, AddSyncPosMsg decodes received
 * packets into the sync manager, and UpdateSyncData copies the message for the current network
 * time into CarPhysics. A local MANUAL car, or an AI car the host has enabled, sends packets the
 * other way through Simulate_SendRevisePosMsg. The constructor registers two events, and
 * BulidControl must run before Update because it creates the EffectManager and moves the state
 * from invalid to normal. Many hook methods only forward to public Action fields that other code
 * assigns.
 */
using System;
using GALSATIX;
using UnityEngine;
using System.Collections.Generic;
using FMOD.Studio;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Implements EventManager.EventProcessInterface so that ProcessEvent receives the finish-point and
/// pre-accelerate events registered in the constructor.
/// </summary>
public class CarControl : EventManager.EventProcessInterface
{
    /// <summary>
    /// Says who drives the car. The sync code only sends packets in MANUAL mode or for AI cars the
    /// host has enabled. NET cars are fed from received packets. SetReplaying switches between
    /// REPLAYING and MANUAL. Update also ticks the time manager for OBSERVER cars in PVP.
    /// </summary>
    public enum ENUM_CAR_CTRL_MODE
    {
        CAR_CTRL_MODE_MANUAL = 0,
        CAR_CTRL_MODE_REPLAYING = 1,
        CAR_CTRL_MODE_NET = 2,
        CAR_CTRL_MODE_AI = 3,
        CAR_CTRL_MODE_OBSERVER = 4
    };

    public Character _ObjCharacterRef;              //CarControl寄存的Character对象

    public RenderCar _renderCar;                    //CarControl的画面表示

    #region 动作处理） 
    /// <summary>
    /// These per-frame callbacks run in HandleCarNormal, but only while the car is in the normal
    /// state. Drift and flight add their accumulators here when they begin.
    /// </summary>
    List<Action> _listAction;
    /// <summary>
    /// Holds callbacks waiting to be removed from _listAction. They are removed at the start of the
    /// next HandleCarNormal, not at once, so a callback such as BrakeEffect can queue itself for
    /// removal during the foreach over _listAction. Removal uses delegate equality, so a new
    /// method-group delegate for the same method matches. Each queued entry removes one occurrence,
    /// so every begin needs a matching finish.
    /// </summary>
    List<Action> _listCacheAction;
    #endregion

    #region 状态信息
    /// <summary>
    /// Updated each frame in Update from GetIsWrongWay, but only for the own car or an AI car.
    /// </summary>
    public State_WrongWay wrongWay { get; private set; }
    /// <summary>
    /// Null until BulidControl creates it on the built car handle. Nearly every effect call in this
    /// class needs it.
    /// </summary>
    public EffectManager _effectManager { get; private set; }

    NitrogenClickInfo _nitrogenInfo;
    /// <summary>
    /// Holds the nitro button state. fLateTime is the realtimeSinceStartup of the press that
    /// started a release. iNitrogenLevel is the current stage: 0 is off, 1 to 3 are the regular
    /// stages and 4 is perfect. bStartReleaseNitrogen marks that a release sequence has begun.
    /// bBtnState marks that the button is being held. pefrctNitroTime is when level 4 began.
    /// </summary>
    public class NitrogenClickInfo
    {
        public float fLateTime { get; set; }
        public int iNitrogenLevel { get; private set; }                 // 0, 1, 2, 3, 4
        public bool bStartReleaseNitrogen { get; set; }
        public bool bBtnState { get; set; }

        public float pefrctNitroTime;
        public void SetLevel(int level)
        {
            this.iNitrogenLevel = level;
        }
    }

    /// <summary>
    /// Accumulator for CheckPefectDrive. It stores the seconds spent at or above the speed
    /// threshold with no new hit, and the hit total when it was last reset.
    /// </summary>
    public struct PefectDriveInfo
    {
        public float fLateTime;
        public int iLateHitTimes; 
    }
    PefectDriveInfo _pefectDriveInfo;
    #endregion

    #region 赛车运行状态 与 特效表现
    /// <summary>
    /// These values are cast to and from a byte in sync packets (SendRevisePosMsg and
    /// UpdateFillSyncStatus), so the numbers must be the same on every client.
    /// </summary>
    public enum eCarState
    {
        invalid = 0,                // 无效状态，结构创建但还未初始化
        normal = 1,                // 无碰撞
        wrecked = 2,               // 碰撞（被撞毁）
        recover = 3,               // 恢复期间
    }
    public eCarState _eCarState { get; private set; }
    /// <summary>
    /// Seconds the wreck effect runs in OnWreckedUpdate before OnWreckedEnd is called. It is also
    /// the divisor for the wreck progress.
    /// </summary>
    float _EffectTotalTime = 2.0f;
    /// <summary>
    /// Countdown for the blink in UpdateRecoverTime. ShowRecoverTime(true) sets it back to 2
    /// seconds each time.
    /// </summary>
    float _RecoverTotalTime = 1.0f;
    #endregion

    /// <summary>
    /// True from OnRiseSkyBegin until OnRiseSkyFinish. SetIsNitro ignores all input while it is
    /// set.
    /// </summary>
    public bool bRiseSky
    {
        get { return _bRiseSky; }
    }

    bool bStartBrake = false;
    bool _bRiseSky = false;
    /// <summary>
    /// Seconds left of the wreck effect. OnWreckedBegin sets it to _EffectTotalTime and
    /// OnWreckedEnd sets it to -1.
    /// </summary>
    float fCurrentEffectTime;
    /// <summary>
    /// While this is true, UpdateRecoverTime keeps blinking the car and HandleCarRecover keeps the
    /// state at recover.
    /// </summary>
    bool bShowRecoverTime;
    const float fTimeLowValue = 1f;
    const float fTimeHighValue = 1f;
    const float fBiasValue = 0.5f;

    /// <summary>
    /// If CharObj is null, _ObjCharacterRef and _renderCar stay null. BulidControl, Update and most
    /// of the handlers need both.
    /// </summary>
    public CarControl(Character CharObj)
    {
        if (CharObj != null)
        {
            _ObjCharacterRef = CharObj;
            _renderCar = new RenderCar(CharObj);
        }

        wrongWay = new State_WrongWay(this);

        _listAction = new List<Action>();
        _listCacheAction = new List<Action>();
        _nitrogenInfo = new NitrogenClickInfo();
        _pefectDriveInfo = new PefectDriveInfo();
        // The controllers are looked up once here, so the instance keeps whichever ones
        // ControlManager holds at construction time.
        inControl = ControlManager.GetControl<InGamingControl>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        // The state stays invalid, and Update does nothing in the state machine, until
        // BulidControl sets it to normal.
        _eCarState = eCarState.invalid;

        EventManager.RegisterEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, this);
        EventManager.RegisterEvent(eEventDefine.EventType_PreAccelerate, this);
    }

    /// <summary>
    /// Events are unregistered when the character is cleared (Character.Clear), which lets the
    /// event manager drop this object; the finalizer unregisters them again.
    /// </summary>
    ~CarControl()
    {
        // StopNitroSound takes no car argument, so this stops the nitro sound through the shared
        // SoundManager, not just this car's sound.
        Singleton<SoundManager>.Instance.StopNitroSound();

        EventManager.UnRegisterEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_PreAccelerate, this);
    }

    public bool IsReplaying()
    {
        return m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_REPLAYING;
    }

    /// <summary>
    /// Turning replay off always goes back to MANUAL, whatever mode was active before replay.
    /// </summary>
    public void SetReplaying(bool bSet)
    {
        if (bSet)
        {
            m_eCarCtrlMode = ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_REPLAYING;
        }
        else
        {
            m_eCarCtrlMode = ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_MANUAL;
        }
    }

    public bool IsNetCtrl()
    {
        return m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_NET;
    }

    /// <summary>
    /// Selects packet-driven control. PostInital and UpdateSyncData only do work in this mode.
    /// </summary>
    public void SetNetCtrl()
    {
        m_eCarCtrlMode = ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_NET;
    }

    public void SetCtrlMode(ENUM_CAR_CTRL_MODE eMode)
    {
        m_eCarCtrlMode = eMode;
    }

    public ENUM_CAR_CTRL_MODE GetCtrlMode()
    {
        return m_eCarCtrlMode;
    }

    /// <summary>
    /// Call this after the constructor and before the first Update. It builds the physical car,
    /// creates the EffectManager on the car handle, sets the engine sound key, and switches the
    /// state from invalid to normal so HandleCarNormal starts running.
    /// </summary>
    public void BulidControl()
    {
        _renderCar.BulidCar();

        _effectManager = new EffectManager(_renderCar._carHandle, this);

        // soundName is the key that HandleRPM passes to GetCarEngineSfxParam for this car's engine
        // sound.
        soundName = string.Format("CarEngine/", _ObjCharacterRef.GetCarEngineSoundName());

        _eCarState = eCarState.normal;
    }

    public void Build3DUI()
    {
        _renderCar.BuildCar3DUI();
    }

    public void BuildWheelTrace()
    {
        _renderCar.BuildWheelTrace();
    }
    public RenderCar GetRenderCar()
    {
        return _renderCar;
    }

    /// <summary>
    /// Every damage message goes to OnCarWrecked. That method returns early unless the car is
    /// normal or recovering, so damage during a wreck does not restart it.
    /// </summary>
    public void DealDamageMsg(int nDamage)
    {
        OnCarWrecked();
    }

    /// <summary>
    /// Pushes this car's chassis directly away from the other car; the velocity arguments play no
    /// part. Example: this car at (10,0,0) and the other at (0,0,0) gives a direction of (1,0,0),
    /// and the chassis gains 1 unit per second on x.
    /// </summary>
    public void DealCarCollider(float fDstCarPosX, float fDstCarPosY, float fDstCarPosZ, float fDstCarVelX, float fDstCarVelY, float fDstCarVelZ)
    {
        if (_renderCar._carPhysics == null)
        {
            return;
        }

        Vector3 vDstCarPos = new Vector3(fDstCarPosX, fDstCarPosY, fDstCarPosZ);
        Vector3 vCarPos = _renderCar._carPhysics.transform.position;
        Vector3 v = vCarPos - vDstCarPos;
        // The vector is normalized again when it is passed to AddForce, so the change is one unit
        // per second along the separation line. If the two positions coincide, normalized gives
        // the zero vector and nothing is added.
        v = v.normalized * 100f;
        _renderCar._carPhysics.m_Chassis.AddForce(v.normalized, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Only state 1 has an effect. It starts the 2-second blink and invulnerability in
    /// UpdateRecoverTime; other values are ignored.
    /// </summary>
    public void DealCarState(int nState)
    {
        if (nState == 1)
        {
            ShowRecoverTime(true);
        }
    }

    public void DealCarToolBoxsItem(int nItem)
    {
    }
    public void AddTest(int nIndex, int nPCSender, int nServerReciver, int nServerSend)
    {
    }

    /// <summary>
    /// Decodes one received movement packet into a CarSyncMsg and queues it in the sync manager.
    /// UpdateSyncData later reads these messages back by network time. The packed fields mirror the
    /// encoding in SendRevisePosMsg, so any range change must be made on both sides.
    /// </summary>
    public void AddSyncPosMsg(int nTimeStamp, float fMsgTime, float fPosX, float fPosY, float fPosZ, float fVelocityX, float fVelocityY, float fVelocityZ, ushort uRX, ushort uRY, ushort uRZ, float fAccX, float fAccY, float fAccZ, ushort uAngX, ushort uAngY, ushort uAngZ
        , byte fThrottle, byte nBreak, byte fSteer, byte bN2O, int nCarTypeTableID, float fCarRPM, byte m_byteCarState, int drift)
    {
        // The sender's drift total, which the sender truncates to an int, overwrites this
        // character's local statistic.
        _ObjCharacterRef._currentCharacterData._fTotal_DriftDistance = drift;

        CarMovingSync.CarDynamicStatus pStatus = new CarMovingSync.CarDynamicStatus();

        pStatus.m_vPos.x = fPosX;
        pStatus.m_vPos.y = fPosY;
        pStatus.m_vPos.z = fPosZ;
        // One FloatCompress is re-initialised for each value range, so every Init call must stay
        // directly before the CalcValue calls that use its range. Rotations map back to 0..360
        // degrees.
        TempReceivFloatCompress.InitToUShort(0.0f, 360.0f);
        float rx = TempReceivFloatCompress.CalcValueUShort(uRX);
        float ry = TempReceivFloatCompress.CalcValueUShort(uRY);
        float rz = TempReceivFloatCompress.CalcValueUShort(uRZ);
        pStatus.m_qRot = Quaternion.Euler(rx, ry, rz);
        pStatus.m_vLinearVelocity.x = fVelocityX;
        pStatus.m_vLinearVelocity.y = fVelocityY;
        pStatus.m_vLinearVelocity.z = fVelocityZ;
        // Angular velocities use the range -6.283..6.283, the same range SendRevisePosMsg packs
        // them into.
        TempReceivFloatCompress.InitToUShort(-6.283f, 6.283f);
        float angx = TempReceivFloatCompress.CalcValueUShort(uAngX);
        float angy = TempReceivFloatCompress.CalcValueUShort(uAngY);
        float angz = TempReceivFloatCompress.CalcValueUShort(uAngZ);
        pStatus.m_vAngularVelocity.x = angx;
        pStatus.m_vAngularVelocity.y = angy;
        pStatus.m_vAngularVelocity.z = angz;
        // The arrival time is the local Time.time, not the sender's time, which travels separately
        // in fMsgTime.
        pStatus.needPredicte = false;
        pStatus.receiveMsgTime = Time.time;
        pStatus.carRPM = fCarRPM;

        // Throttle and steer bytes map back to -1..1.
        TempReceivFloatCompress.InitToByte(-1.0f, 1.0f);
        CarMovingSync.CarControlStatus pControlStatus;

        pControlStatus.m_fThrottle = TempReceivFloatCompress.CalcValue(fThrottle);  //accelValue
        // Any nonzero brake byte counts as braking. UpdateFillSyncStatus later applies this flag
        // as isSkidding.
        pControlStatus.m_bBreak = (nBreak > 0) ? true : false;
        pControlStatus.m_fSteer = TempReceivFloatCompress.CalcValue(fSteer);
        // The nitro byte is the sender's nitro level, 0 to 4. UpdateFillSyncStatus later applies
        // it through SetNitrogenLevel.
        pControlStatus.m_bN2O = bN2O;
        pControlStatus.m_byteCarState = m_byteCarState;

        CarMovingSync.CarSyncMsg pMsg = new CarMovingSync.CarSyncMsg();
        pMsg.m_nTimeStamp = nTimeStamp;
        pMsg.m_fMsgStamp = fMsgTime;
        pMsg.m_carStatusFrame.m_DynamicStatus = pStatus;
        pMsg.m_carStatusFrame.m_ControlStatus = pControlStatus;

        mCCarMoveStateSyncManager.AddMsg(pMsg);
        // Only the first received message sets the shared base time. While the base is 0,
        // whichever comes first, this or SendRevisePosMsg, sets it.
        if (m_dwReviseStartTime == 0)
        {
            m_dwReviseStartTime = mCCarMoveStateSyncManager.GetStartTime();
        }

        // Marks that at least one packet has arrived for this car.
        m_bHaveFirstCCMsg = true;
    }

    /// <summary>
    /// Enables the observer time sync in Update. The call is ignored until the car's physics
    /// component exists and is active. Nothing in this class clears the flag again.
    /// </summary>
    public void SetReqOtherCarRealTime()
    {
        if (_renderCar == null || _renderCar._carPhysics == null || !_renderCar._carPhysics.isActiveAndEnabled)
        {
            return;
        }
        bCanRequestMsg = true;
    }

    public void AcceptCarRealTime(ulong ulPlayerID, float fNetTime)
    {
        // mMyTimeManager is created lazily in Update, so a call that arrives before that has no
        // manager to sync.
        mMyTimeManager.Synchronize(ulPlayerID, fNetTime);
    }

    /// <summary>
    /// For NET cars, moves the physics transform to the position stored on the character. As the
    /// comment below notes, this must run after the car is initialised, or the car jumps.
    /// </summary>
    public void PostInital()
    {
        if (m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_NET)
        {
            // 放在初始化赛车之前会导致位置发生突变，放在后面解决此问题
            if (_renderCar == null && _renderCar._carPhysics == null && !_renderCar._carPhysics.isActiveAndEnabled)
            {
                return;
            }

            _renderCar._carPhysics.transform.position = _ObjCharacterRef.GetPosition();
        }
    }
   

    public void UpdateDrData()
    {

    }

    /// <summary>
    /// Per-frame path for NET cars. It feeds a predicted speed and position back into the sync
    /// manager, fetches the message for this player's current network time, and stores its control
    /// and dynamic parts. After the character finishes initialising, it copies them into CarPhysics
    /// and lets the physics apply them.
    /// </summary>
    public void UpdateSyncData()
    {
        if (_renderCar == null && _renderCar._carPhysics == null && !_renderCar._carPhysics.isActiveAndEnabled)
        {
            return;
        }

        if (m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_NET)
        {
            // Without a TimeManager instance there is no network clock to look up, so the frame is
            // skipped.
            if (TimeManager.Instance == null)
            {
                return;
            }

            // The prediction runs before the lookup so that the manager has the latest predicted
            // position and direction when it chooses the revise message.
            Vector3 vPredictSpeed = mCCarMoveStateSyncManager.PredictSpeed();
            Vector3 vPredictPos = _renderCar._carPhysics.GetPredictedPos(vPredictSpeed);
            mCCarMoveStateSyncManager.UpdatePredictedPosAndDir(vPredictPos, vPredictSpeed);
            //得到当前服务器时间
            float fTime = TimeManager.Instance.GetNetworkTime(_ObjCharacterRef.InitRoleData.ulPlayerId);
            // The Value reads below require the manager to return a message for this time.
            CarMovingSync.CarSyncMsg? revisePos = mCCarMoveStateSyncManager.GetCurrentSyncRevisePos(fTime);

            FillControlStatus(revisePos.Value.m_carStatusFrame.m_ControlStatus);
            FillDynamicStatus(revisePos.Value.m_carStatusFrame.m_DynamicStatus);

            // Before initialisation finishes, the status is still stored, so the first frame that
            // is applied uses the newest message.
            if (_ObjCharacterRef.initFinish)
            {
                UpdateFillSyncStatus();
                _renderCar._carPhysics.UpdateSyncData();
            }
        }
    }

    /// <summary>
    /// Runs every frame and dispatches this frame's work on what kind of car this is.
    /// </summary>
    public void Update()
    {
        // Always runs, for every car and in every state, before the state machine.
        HandleCommon();

        // The state machine, the wrong-way check and the local RPM model run only for this
        // client's own car when it is not an observer, or for an AI car. Other cars only get
        // engine sound, and only while the camera watches them.
        if ((_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.IsObserver()) || _ObjCharacterRef.IsAICar())
        {
            switch (_eCarState)
            {
                case eCarState.invalid:
                    HandleCarInvalid();
                    break;
                case eCarState.normal:
                    HandleCarNormal();
                    break;
                case eCarState.wrecked:
                    HandleCarWrecked();
                    break;
                case eCarState.recover:
                    HandleCarRecover();
                    break;
                default:
                    break;
            }

            wrongWay.Update(GetIsWrongWay());

            // AI cars get no engine-sound update; the RPM model only serves the player's own car.
            if (!_ObjCharacterRef.IsAICar())
            {
                HandleRPM(false);
            }
        }
        else
        {
            // A remote car makes engine sound only while it is the car being watched, so at most
            // the watched car plays this remote sound.
            if (inControl.sceneModel.LookCharacter == _ObjCharacterRef)
            {
                HandleRPM(true);
            }

        }

        // The TimeManager is created lazily and ticked for MANUAL cars. Observer cars use it only
        // in PVP mode, and only after SetReqOtherCarRealTime has set bCanRequestMsg.
        if (m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_MANUAL
            || (m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_OBSERVER
            && bCanRequestMsg && inControl.pvpControl != null
            && inControl.pvpControl.IsPVPMode))
        {
            // The manager is made once and kept; AcceptCarRealTime relies on it existing.
            if (mMyTimeManager == null)
            {
                mMyTimeManager = new TimeManager();
                mMyTimeManager.Init();
            }

            mMyTimeManager.Update();
        }

        // isUseNitro is set by OnUseN2O and cleared by OnUseN2OFinish. While it is set, the frame
        // time adds up into nitroUseTime.
        if (isUseNitro)
        {
            _ObjCharacterRef._currentCharacterData.nitroUseTime += Time.deltaTime;
        }
    }

    public void OnUseN2O()
    {
        // 其他玩家使用氮气
        if (!_ObjCharacterRef.IsMyself())
        {
            // Another player's car only plays the effect, plays sound if it is being watched, and
            // starts the nitro timer. It posts no events and changes no counters.
            _effectManager.PlayNitrogen();
            if (inControl.sceneModel.LookCharacter == _ObjCharacterRef)
            {
                Singleton<SoundManager>.Instance.PlayNitroSound(1);
            }
            isUseNitro = true;

        }
        else
        {
            // For the own car before the game ends, this posts both a CarControlParam begin and a
            // CarEventParam begin on EventType_CarRacing, and shows the UI tween.
            if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
            {
                isUseNitro = true;

                CarControlParam p = new CarControlParam();
                p._icarNum = _ObjCharacterRef.GetCarNum();
                p._eType = ECarControlType.eCarControl_UseN2O;
                p._bActionBegin = true;
                p._bActionEnd = false;
                EventManager.PostEvent(eEventDefine.EventType_CarRacing, p);
                _effectManager.PlayNitrogen();
                Singleton<SoundManager>.Instance.PlayNitroSound(1);
                Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>()._topPack.PlayTween((int)PopState.KongQiDanYes);
                
                // 事件通知
                CarEventParam eventParam = new CarEventParam();
                eventParam.once = false;
                eventParam._eType = ECarControlType.eCarControl_UseN2O;
                eventParam.begin = true;
                EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            }

            // nitroSpeedCount only counts uses by the own car. It counts even if the block above
            // was skipped, as long as the game has not ended.
            if (!_ObjCharacterRef.bEndGame)
            {
                _ObjCharacterRef._currentCharacterData.nitroSpeedCount++;    
            }
        }
    }

    /// <summary>
    /// Clears useNitroSuccess and stops the nitro sound. The next SetNitrogenLevel call that passes
    /// its guards sets the flag back to true.
    /// </summary>
    public void OnUseFailed()
    {
        useNitroSuccess = false;
        Singleton<SoundManager>.Instance.StopNitroSound();
    }

    /// <summary>
    /// SetNitrogenLevel is called first to drop the level to 0. For other cars, OnNitroEnd then
    /// fires. For the own car before the game ends, the matching finish events are posted and then
    /// OnNitroEnd fires. The CarEventParam keeps the type UseN2O, with begin set to false.
    /// </summary>
    public void OnUseN2OFinish()
    {
        // This call can return early when the game has ended or the boost is locked.
        SetNitrogenLevel(0);

        if (!_ObjCharacterRef.IsMyself())
        {
            // Because SetNitrogenLevel may have returned without changing anything, the level of
            // another car is forced to 0 directly here.
            _nitrogenInfo.SetLevel(0);
            OnNitroEnd();
            isUseNitro = false;

        }
        else
        {
            // The nitro timer stops for the own car even after the game has ended, when the events
            // below are skipped.
            isUseNitro = false;
            if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
            {
                CarControlParam p = new CarControlParam();
                p._icarNum = _ObjCharacterRef.GetCarNum();
                p._eType = ECarControlType.eCarControl_UseN2OFinish;
                p._bActionBegin = false;
                p._bActionEnd = true;
                EventManager.PostEvent(eEventDefine.EventType_CarRacing, p);

                // 事件通知
                CarEventParam eventParam = new CarEventParam();
                eventParam.once = false;
                eventParam._eType = ECarControlType.eCarControl_UseN2O;
                eventParam.begin = false;
                EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);

                Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>()._topPack.PlayTween((int)PopState.KongQiDanNo);
                OnNitroEnd();
            }
        }
    }

    /// <summary>
    /// Turns nitro button presses into levels. The first press starts level 1. A second press 1 to
    /// 2 seconds later, while the car is still at level 1, jumps to perfect level 4. Other presses
    /// step up by one, capped at 3. Level 4 is final until the level is reset to 0.
    /// </summary>
    public void SetIsNitro(bool state)
    {
        // The flag that blocks input here is set by OnRiseSkyBegin and cleared by OnRiseSkyFinish.
        if (_bRiseSky)
        {
            // 升空中不能使用
            return;
        }

        // Input is also ignored when the camera or its FSM is missing, or while the FSM is in
        // LockState.
        if (GALSATIXCamera.Instance == null) return; 
        if (GALSATIXCamera.Instance.CameraFMS == null) return;
        if (GALSATIXCamera.Instance.CameraFMS.CurrentStateID == GALSATIX.CameraFMS.eCameraFMSStateID.LockState)
        {
            return;
        }

        // 松手后氮气枪释放
        if (!state)
        {
            // Releasing the button clears the held flag so the next press can act. It also clears
            // useNitro, so the next low-nitro press can warn again.
            _nitrogenInfo.bBtnState = false;
            useNitro = false;
            return;
        }

        // GetCurrentN2O must be below 0 to block, so a reading of exactly 0 does not block. The
        // speed must be at least 1. useNitro latches so that a held press warns only once.
        if (_ObjCharacterRef.GetCurrentN2O() < 0f || (float)_renderCar._carPhysics.SpeedCurrent < 1f)
        {
            if (useNitro == false)
            {
                if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
                {
                    EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("氮气不足", 20, true));
                }
                useNitro = true;
            }
        }

        //把gas按钮传过来的参数再转化下
        if (_ObjCharacterRef.GetCurrentN2O() < 0f || (float)_renderCar._carPhysics.SpeedCurrent < 1f || _nitrogenInfo.bBtnState)
        {
            return;
        }

        // Getting here means nitro is available, the car is moving, and the button was not already
        // held. Marking it held makes further true calls during the same press do nothing.
        _nitrogenInfo.bBtnState = true;

        // The first press of a sequence stores its start time and begins at level 1.
        if (!_nitrogenInfo.bStartReleaseNitrogen)
        {
            _nitrogenInfo.fLateTime = Time.realtimeSinceStartup;
            _nitrogenInfo.bStartReleaseNitrogen = true;
            SetNitrogenLevel(1);

            return;
        }

        // Level 4 stays until something sets the level back to 0.
        if (_nitrogenInfo.iNitrogenLevel == 4)
        {
            return;
        }

        // While the GlobalUI.OpenNitro4 flag is set, any press after the first goes straight to
        // perfect nitro.
        if (GlobalUI.OpenNitro4)
        {
            SetNitrogenLevel(4);
            // 氮气加速结果框      
            CloseNitroTag();
            return;
        }

        // Example: first press at t = 10, so level 1. A press at t = 11.5 gives 1.5 seconds, which
        // is in the window, so level 4. A press at t = 10.5 instead gives level 2. After that the
        // window check can no longer pass, because it requires level 1.
        float time = Time.realtimeSinceStartup - _nitrogenInfo.fLateTime;
        if ((time >= 1f && time <= 2f) && _nitrogenInfo.iNitrogenLevel == 1)
        {
            SetNitrogenLevel(4);

            // 氮气加速结果框      
            CloseNitroTag();
            return;
        }

        // Outside the window the level goes up by one each press: 1 then 2 then 3, and a fourth
        // press stays at 3 because of the Clamp.
        CloseNitroTag();
        int iLevel = _nitrogenInfo.iNitrogenLevel + 1;
        iLevel = Mathf.Clamp(iLevel, 1, 3);
        SetNitrogenLevel(iLevel);
    }

    /// <summary>
    /// Reads the default amount from the constants table, casts it from int to float, and lets the
    /// physics fill the car's nitro with it.
    /// </summary>
    public void FillFullNitro()
    {
        float def = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_DefaultNitrogen);
        _renderCar._carPhysics.FillFullNitro(def);
    }

    /// <summary>
    /// Sets another car's level without the guards, statistics or sounds of SetNitrogenLevel. A
    /// repeat of the same level returns at once. Level 0 stops the effect, 1 to 3 change the
    /// colour, and 4 also plays the fire roll.
    /// </summary>
    public void SetNPCNitroLevel(int level)
    {
        if (_nitrogenInfo.iNitrogenLevel == level)
        {
            return;
        }

        _nitrogenInfo.SetLevel(level);
        // The physics reads NitroState, and SendRevisePosMsg sends the same value as the nitro
        // byte.
        _renderCar._carPhysics.NitroState = (ObscuredInt)_nitrogenInfo.iNitrogenLevel;
        if (level == 0)
        {
            _effectManager.StopNitrogen();
        }
        else
        {
            _effectManager.SetNitrogenColor(level);
            if (level == 4)
            {
                _effectManager.PlayFireRoll();
            }
        }
    }

    /// <summary>
    /// Only works for the local Character_Me; for other characters the cast gives null and nothing
    /// plays.
    /// </summary>
    public void PlayPerfectNitroEffect()
    {
        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null)
        {
            Singleton<SoundManager>.Instance.PlayNitroSound(4);
            _effectManager.SetNitrogenColor(4);
            _effectManager.PlayPefectNitrogen();
            // 相机广角模糊全屏
            me_character._cameraBlurEffect.PlayPefectNitrogen();
        }
    }

    /// <summary>
    /// Turns off the blur for the own car. It then stops the effect and sound directly, even if
    /// SetNitrogenLevel returns early.
    /// </summary>
    public void StopPerfectNitroEffect()
    {
        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null)
        {
            me_character._cameraBlurEffect.StopPefectNitrogen();
        }

        // Can be skipped by the guards in SetNitrogenLevel (game ended, same level or boost
        // locked). That is why the two stop calls below do not depend on it.
        SetNitrogenLevel(0);
        _effectManager.StopNitrogen();
        Singleton<SoundManager>.Instance.StopNitroSound();
    }

    /// <summary>
    /// Applies all nitro level changes. Leaving level 4 adds the time spent there to
    /// pefectNitroTime. Level 0 resets the press state and stops the effects. Levels 1 to 4 set the
    /// effect colour and play sounds for the own car.
    /// </summary>
    private void SetNitrogenLevel(int level, bool close = true)
    {
        // PS: 上层调用所有逻辑，这层只有特效表现+氮气枪自动减少（后面应该也要放到上层）
        if (_ObjCharacterRef.bEndGame)
        {
            return;
        }

        // If the level is already the requested one, or the boost is locked, nothing changes,
        // including statistics and sounds.
        if (_nitrogenInfo.iNitrogenLevel == level || _renderCar._carPhysics.BoostIsLock)
        {
            return;
        }

        Character_Me me_character = _ObjCharacterRef as Character_Me;
        // Example: level 4 reached at t = 20 and dropped at t = 23 adds 3 seconds. pefrctNitroTime
        // is set below when the own car reaches level 4.
        if (level <= 0 && _nitrogenInfo.iNitrogenLevel == 4)
        {
            _ObjCharacterRef._currentCharacterData.pefectNitroTime += Time.realtimeSinceStartup - _nitrogenInfo.pefrctNitroTime;
        }

        // IsPlayingPerfectNitro is only set for the own car and is cleared in the level-0 branch
        // below.
        if (me_character != null && level == 4)
        {
            IsPlayingPerfectNitro = true;
        }

        // Set before the branch below, so the else-if that checks it sees true on every call that
        // gets this far.
        useNitroSuccess = true;
        _nitrogenInfo.SetLevel(level);
        // Writes the level into the physics as an ObscuredInt. SendRevisePosMsg reads the same
        // value back as the nitro byte it sends.
        _renderCar._carPhysics.NitroState = (ObscuredInt)_nitrogenInfo.iNitrogenLevel;
        // A level of 0 or below resets both press flags, so the next press of the button starts a
        // new sequence at level 1.
        if (level <= 0)// 停止
        {
            _nitrogenInfo.bBtnState = false;
            _nitrogenInfo.bStartReleaseNitrogen = false;
            _effectManager.StopNitrogen();
            // OnWreckedBegin passes close = false, so a wreck adds nothing to nirtroSpeedTime and
            // skips the own-car stop branch. In that case the sound stops only if the camera is
            // watching this car. Example: first press at t = 5 and a normal stop at t = 9 adds 4
            // seconds.
            if (close)
            {
                _ObjCharacterRef._currentCharacterData.nirtroSpeedTime += Time.realtimeSinceStartup - _nitrogenInfo.fLateTime;
            }

            // With close false, the own car also takes the else branch, so its blur is left for
            // OnWreckedEnd to close.
            if (me_character != null && close)
            {
                me_character._cameraBlurEffect.StopPefectNitrogen();
                Singleton<SoundManager>.Instance.StopNitroSound();
                IsPlayingPerfectNitro = false;
            }
            else
                if (inControl.sceneModel.LookCharacter == _ObjCharacterRef)
            {
                Singleton<SoundManager>.Instance.StopNitroSound();
            }

        }
        else if (useNitroSuccess)
        {
            // 设置氮气颜色
            _effectManager.SetNitrogenColor(level);
            // Level 4 plays the fire roll for every car. Only the own car also counts a perfect
            // nitro, stores its start time, and starts the blur, effect and sound.
            if (level == 4)
            {
                _effectManager.PlayFireRoll();

                if (me_character != null)
                {
                    OnPefectNitrogen();
                    _nitrogenInfo.pefrctNitroTime = Time.realtimeSinceStartup;
                    me_character._cameraBlurEffect.PlayPefectNitrogen();
                    _effectManager.PlayPefectNitrogen();
                    Singleton<SoundManager>.Instance.PlayNitroSound(4);
                }
            }
            else
            {
                if (me_character != null)
                {
                    Singleton<SoundManager>.Instance.PlayNitroSound(level);
                }
            }
        }

    }

    /// <summary>
    /// If the stored amount has gone below 0, this resets the level and both press flags, so the
    /// next press starts over.
    /// </summary>
    private void ReleaseNitrogen()
    {
        float current = _ObjCharacterRef.GetCurrentN2O();
        if (current < 0f)
        {
            SetNitrogenLevel(0);
            _nitrogenInfo.bStartReleaseNitrogen = false;
            _nitrogenInfo.bBtnState = false;
            return;
        }
    }


    /// <summary>
    /// The lookup is null-checked, so this does nothing when the fight panel or its top pack does
    /// not exist.
    /// </summary>
    private void CloseNitroTag()
    {
        UIFightPanel _uiFightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (_uiFightPanel != null && _uiFightPanel._topPack != null)
        {
            _uiFightPanel._topPack.CloseRedMask();
        }
    }

    /// <summary>
    /// Starts a drift: adds the distance accumulator to the per-frame list, starts wheel smoke and
    /// the back light, and for the own car sets the drift flag and opens a drift entry with 0. Then
    /// it posts the begin event and calls the drift hook.
    /// </summary>
    public void OnDriftingBegin()
    {
        // Each begin adds one more entry. OnDriftingFinish queues exactly one removal.
        _listAction.Add(OnCalDriftDistance);
        PlayCarWheelSmoke();
        _effectManager.backLight.Begin();

        // isCarDrift keeps the brake light from being switched off in SetAccelectionValue while
        // drifting.
        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null)
        {
            isCarDrift = true;
            me_character.AddStateWait(ECarControlType.eCarControl_Drifting, 0f, true);
        }

        // 事件通知
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = false;
            eventParam._eType = ECarControlType.eCarControl_Drifting;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }

        // The hook is called for every car, even after the game has ended.
        OnDriftingStart();
    }

    /// <summary>
    /// Ends the drift. The accumulator is only queued for removal, so it still runs until the next
    /// HandleCarNormal removes it. The brake light is turned on when the drift ends.
    /// </summary>
    public void OnDriftingFinish()
    {
        _listCacheAction.Add(OnCalDriftDistance);
        StopCarWheelSmoke();
        _effectManager.backLight.End();


        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null)
        {
            isCarDrift = false;
            if (me_character.flare != null)
            {
                me_character.flare.OpenLight();
            }
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = false;
            eventParam._eType = ECarControlType.eCarControl_Drifting;
            eventParam.begin = false;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }

        OnDriftingEnd();
    }

    /// <summary>
    /// Runs every frame while drifting and the car is in the normal state. It adds distance to the
    /// statistic and, for the own car, to the state entry, and grants nitro in proportion to time.
    /// </summary>
    void OnCalDriftDistance()
    {
        // Example: a speed of 108 with a frame time of 0.02 gives 0.02 × 108 ÷ 3.6 = 0.6 for this
        // frame.
        float deltaDis = Time.deltaTime * _ObjCharacterRef.GetCurSpeed() / 3.6f;
        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null && !_ObjCharacterRef.bEndGame)
        {
            me_character.AddStateWait(ECarControlType.eCarControl_Drifting, deltaDis, false);
            if (_ObjCharacterRef.GetCarTable() != null)
            {
                // Nitro gained per frame is the max nitro × addNitro_Drift × frame time. Example:
                // max 100, addNitro_Drift 0.05 and frame time 0.02 gives 0.1.
                float nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * _ObjCharacterRef.GetCarTable().addNitro_Drift * Time.deltaTime;
                AddNitrogen(nitroAdd);
            }
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._fTotal_DriftDistance += deltaDis;
        }
    }

    /// <summary>
    /// Starts a flight. The own car gets the time accumulator, a state entry and the fire roll
    /// stopped. skyCount counts every car's flights, and the rise flag is set even after the game
    /// has ended.
    /// </summary>
    public void OnRiseSkyBegin()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            _listAction.Add(OnCalRiseSkyTime);
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_RiseSky, 0f, true);
            _effectManager.StopFireRoll();
        }
        
        // Counted for every car, not just the own one.
        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData.skyCount++;
        }

        // While set, SetIsNitro ignores all presses.
        _bRiseSky = true;
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = false;
            eventParam._eType = ECarControlType.eCarControl_RiseSky;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车飞行", 33, true));   
        }
    }

    /// <summary>
    /// The flight accumulator is only queued for removal, so it runs until the next
    /// HandleCarNormal. The rise flag clears at once, and the landing sound plays only for the own
    /// car.
    /// </summary>
    public void OnRiseSkyFinish()
    {
        _listCacheAction.Add(OnCalRiseSkyTime);

        _bRiseSky = false;
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = false;
            eventParam._eType = ECarControlType.eCarControl_RiseSky;
            eventParam.begin = false;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);

            if (_ObjCharacterRef.IsMyself())
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车落地", 36, true));
            }
        }
    }
    
    /// <summary>
    /// Runs every frame of a flight. It adds the frame time to the flight statistic and, for the
    /// own car, to the state entry. It also adds max nitro × addNitro_Fly × frame time.
    /// </summary>
    void OnCalRiseSkyTime()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_RiseSky, Time.deltaTime, false);
            if (_ObjCharacterRef.GetCarTable() != null)
            {
                float nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * _ObjCharacterRef.GetCarTable().addNitro_Fly * Time.deltaTime;
                AddNitrogen(nitroAdd);
            }
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._fTotal_RiseSkyTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Rewards destroying the city. The own car gets a state entry and nitro equal to max nitro × a
    /// table constant ÷ 100. The statistic counts for every car, and the own car posts a once
    /// event.
    /// </summary>
    public void OnCityDestroy()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_CityDestroy, 1.0f, false);
            // The constant is read as a percentage. Example: 20 with a max of 100 gives 20 nitro.
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenChengShiPoHuai) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }

        // Counts for every car before the game ends, own or not.
        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_CityDestroy++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_CityDestroy;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);

        }
    }

    /// <summary>
    /// Same pattern as OnCityDestroy, for knocking down an opponent. It uses its own constant and
    /// statistic, and also posts a sound trigger.
    /// </summary>
    public void OnCastDown()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_CastDown, 1.0f, false);
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenZhuangHuaiDuiShou) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }
        
        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_CastDown++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_CastDown;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("AI车撞毁", 31, true));   
        }
    }

    /// <summary>
    /// Records a perfect nitro: a state entry for the own car, the counter for any car, and a once
    /// event for the own car. It gives no nitro. SetNitrogenLevel calls it when the own car reaches
    /// level 4.
    /// </summary>
    public void OnPefectNitrogen()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_PefectNitrogen, 1.0f, false);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
           _ObjCharacterRef._currentCharacterData._iTotal_PefectNitrogen++; 
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_PefectNitrogen;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }
    }

    /// <summary>
    /// For the own car, each carId rewards only once, because listFreeHit is never cleared in this
    /// class. A repeated id returns before the counter, so for the own car repeats are not counted.
    /// Other cars count every call. The nitro amount comes from the caller, not from a table.
    /// </summary>
    public void OnFreeHit(float addNitroValue, uint carId)
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            if (listFreeHit.Contains(carId))
            {
                return;
            }

            listFreeHit.Add(carId);
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_FreeHit, 1.0f, false);
            if (_ObjCharacterRef.IsMyself())
            {
                AddNitrogen(addNitroValue);
            }
        }

        // Reached by every non-own car on each call, and by the own car only for a new id.
        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_FreeHit++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_FreeHit;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车躲避路人车", 37, true));   
        }
    }
    /// <summary>
    /// Same pattern as OnCityDestroy, with its own constant and counter. It adds no sound trigger.
    /// </summary>
    public void OnTrafficControl()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_TrafficControl, 1.0f, false);
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenJiaoTongGuanZhi) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_TrafficControl++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_TrafficControl;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }
    }
    /// <summary>
    /// Like OnFreeHit, each carId rewards the own car only once for the life of this object.
    /// Repeats return before the counter. The nitro amount is a table percentage of the max nitro.
    /// </summary>
    public void OnTrafficParalysis(uint carId)
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            if (listTrafficCarId.Contains(carId))
            {
                return;
            }

            listTrafficCarId.Add(carId);
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_TrafficParalysis, 1.0f, false);
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenJiaoTongTanHuan) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_TrafficParalysis++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_TrafficParalysis;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("路人车被毁", 32, true));   
        }
    }

    /// <summary>
    /// Called by CheckPefectDrive after a long clean run at speed. It grants a table percentage of
    /// the max nitro to the own car and counts the statistic for any car.
    /// </summary>
    public void OnPefectDrive()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_PefectDrive, 1.0f, false);
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenWanMeiJiaShi) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_PefectDrive++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_PefectDrive;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }
    }

    /// <summary>
    /// The reward overload with no arguments; OnBarrelRoll(eActionProgress) is the hook overload
    /// further down. The nitro is a table percentage of the max, plus a sound trigger for the own
    /// car.
    /// </summary>
    public void OnBarrelRoll()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.BarrelRoll, 1.0f, false);
            float nitroAdd = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NitrogenGunTong) / 100.0f;
            nitroAdd = _ObjCharacterRef.GetMaxNitrogen() * nitroAdd;
            AddNitrogen(nitroAdd);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_BarrelRoll++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.BarrelRoll;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车通滚", 34, true));   
        }
    }

    public void OnHorizontalRoll()
    {
    }

    /// <summary>
    /// Records a best lap: a state entry and a once event for the own car, and the counter for any
    /// car. It gives no nitro.
    /// </summary>
    public void OnBestSingleCricle()
    {
        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            Character_Me me_character = _ObjCharacterRef as Character_Me;
            me_character.AddStateWait(ECarControlType.eCarControl_BestSingleCricle, 1.0f, false);
        }

        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_BestSingleCricle++;
        }

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            // 事件通知
            CarEventParam eventParam = new CarEventParam();
            eventParam.once = true;
            eventParam._eType = ECarControlType.eCarControl_BestSingleCricle;
            eventParam.begin = true;
            EventManager.PostEvent(eEventDefine.EventType_CarRacing, eventParam);
        }
    }

    /// <summary>
    /// Counts every wall hit before the game ends. The grind sound plays only when this is the car
    /// being watched.
    /// </summary>
    public void OnHitWallBegin()
    {
        if (!_ObjCharacterRef.bEndGame)
        {
            _ObjCharacterRef._currentCharacterData._iTotal_HitWall++;
        }

        if (inControl.sceneModel.LookCharacter == _ObjCharacterRef)
        {
            Singleton<SoundManager>.Instance.PlayGrindSFX();
        }

    }

    public void OnHitWallEnd()
    {

    }

    /// <summary>
    /// Starts a wreck only from the normal or recover state. A wreck message while already wrecked,
    /// or before BulidControl, is logged and ignored. A recovering car can be wrecked again.
    /// </summary>
    public void OnCarWrecked()
    {
        // Listing recover here means the blink after a wreck does not protect against a new wreck
        // message. Only the physics Unbreakable flag does that.
        if (_eCarState != eCarState.normal && _eCarState != eCarState.recover)
        {
            CAppLogPrint.InfoFormat("OnCarWrecked  _eCarState != eCarState.normal-----{0}---{1}", _eCarState.ToString(), _ObjCharacterRef.GetCarDescribeInfo());
            return;
        }

        OnWreckedBegin();
    }

    void HandleCarInvalid()
    {
        return;
    }

    void HandleCarWrecked()
    {
        OnWreckedUpdate();
    }

    /// <summary>
    /// Passing true restarts the blink at 2 seconds. Passing false only clears the flag, which
    /// stops the blink and lets HandleCarRecover return to normal.
    /// </summary>
    public void ShowRecoverTime(bool bShow)
    {
        if (bShow)
        {
            _RecoverTotalTime = 2.0f;
        }
        bShowRecoverTime = bShow;
    }
    /// <summary>
    /// Blinks the car by flipping its visibility each frame while the countdown is positive, and
    /// keeps the physics unbreakable during that time. When the countdown drops below 0, the car is
    /// shown, Unbreakable is cleared and the blink ends.
    /// </summary>
    public void UpdateRecoverTime()
    {
        if (!bShowRecoverTime || _RecoverTotalTime <= 0.0f)
        {
            return;
        }

        // 退出游戏时不控制出现问题（Nullpoint exception）
        InGamingControl inGaming = ControlManager.GetControl<InGamingControl>();
        // The countdown freezes while the game is paused or over.
        if (inGaming.bGamePause || inGaming.IsGameEnd())
        {
            return;
        }
        if (_renderCar == null)
        {
            return;
        }

        // Example: 2 seconds at a frame time of 0.0167 gives about 120 visibility flips before the
        // end branch runs.
        if (_RecoverTotalTime > 0)
        {
            _RecoverTotalTime -= Time.deltaTime;
            // Only a strictly negative result ends the blink. The end branch forces the car
            // visible, because an odd number of flips would leave it hidden.
            if (_RecoverTotalTime < 0)
            {
                _renderCar.SetVisible(true);        // 保持显示状态
                if (_renderCar._carPhysics != null)
                {
                    _renderCar._carPhysics.Unbreakable = false;
                }
                bShowRecoverTime = false;
            }
            else
            {
                if (_renderCar._carPhysics != null)
                {
                    _renderCar._carPhysics.Unbreakable = true;
                }
                // Toggling uses the current visibility, so each frame reverses whatever the
                // previous frame set.
                _renderCar.SetVisible(!_renderCar.IsVisible());
            }
        }
    }

    /// <summary>
    /// The car stays in recover until UpdateRecoverTime clears the flag, then returns to normal so
    /// that HandleCarNormal runs again.
    /// </summary>
    void HandleCarRecover()
    {
        if (!bShowRecoverTime)
        {
            _eCarState = eCarState.normal;
        }
    }

    /// <summary>
    /// Starts a wreck. Nitro drops to 0 with close false. The state becomes wrecked, and the effect
    /// timer and the 2-second blink both start now, so the blink overlaps the wreck. The own car
    /// also gets screen effects, hidden UI and sounds, while other cars play a 3D crash sound at
    /// their position.
    /// </summary>
    void OnWreckedBegin()
    {
        // The simple box colliders on the wheels stay on until OnWreckedEnd turns them off.
        if (null != _renderCar._carPhysics)
        {
            _renderCar._carPhysics.ToggleWheelsSimpleBoxCollider(true);
        }

        // 撞毁氮气枪清零（已有）
        SetNitrogenLevel(0, false);
        // 撞毁透明化（已有）
        _renderCar.MakeCarWrecked(true);
        // 撞毁状态（已有）
        _eCarState = eCarState.wrecked;
        // 撞毁画面效果
        fCurrentEffectTime = _EffectTotalTime;
        // The effect started here is stopped in OnWreckedEnd.
        _effectManager.PlayWrecked();

        // Starting the blink here means it is already running, or has ended, by the time
        // OnWreckedEnd moves the state to recover.
        ShowRecoverTime(true);
        //绿巨人
        Character_NPC npchar = _ObjCharacterRef as Character_NPC;
        if (npchar != null)
        {
            npchar.SetHeadUIState(false);
        }

        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (me_character != null)
        {
            if (!inControl.IsGameEnd())
            {
                me_character._cameraBlurEffect.PlayBrokenColorEffect();
                Singleton<GUIManager>.Instance.OnHideNotShow(false);
                me_character._cameraBlurEffect.PlayCarBrokenGlassEffect();
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车撞毁", 30, true));
            }
            // Enables the time-scale step in OnWreckedUpdate. OnDestroyed also sets it when an AI
            // car wrecks a non-AI car.
            m_bShowWreckTimeScale = true;
            Singleton<SoundManager>.Instance.StopSfx(SoundManager.nSFXType.eCar_SFX);
            Singleton<SoundManager>.Instance.PlayWreckSFX();
        }
        else
        {
            // Other cars play a one-shot crash sound at their own position, not the wreck sound
            // effect of the own car.
            Singleton<SoundManager>.Instance.PlayOneShot(SoundManager.carCrash3D, _ObjCharacterRef.GetPosition());
        }


        if (!_ObjCharacterRef.bEndGame)
        {
            // Counts each wreck that starts before the game ends as one revive.
            _ObjCharacterRef._currentCharacterData._iTotal_ReLive++;

        }

        // The shadow is hidden during the wreck and shown again at the end of OnWreckedEnd.
        _renderCar.ShowShadow(false);
    }

    /// <summary>
    /// Returns x raised to an exponent computed from biasAmt. The exponent is kept in the static
    /// lastExponent, which all CarControl instances share. Example: biasAmt 0.5 gives log(0.5) ×
    /// -1.4427 ≈ 1.0, so x comes back unchanged.
    /// </summary>
    float Bias(float x, float biasAmt)
    {
        // The exponent is only recomputed when biasAmt differs from lastAmt.
        if (lastAmt != biasAmt)
        {
            lastExponent = Mathf.Log(biasAmt) * -1.4427f;
        }
        return Mathf.Pow(x, lastExponent);
    }

    /// <summary>
    /// Outside PVP, the wreck lasts _EffectTotalTime seconds before OnWreckedEnd runs. In PVP, or
    /// when either controller is missing, the wreck ends on its first update.
    /// </summary>
    void OnWreckedUpdate()
    {
        // A null pvpControl also makes this condition false, so it leads to the immediate end.
        if (inControl != null && inControl.pvpControl != null && !inControl.pvpControl.IsPVPMode)
        {
            if (fCurrentEffectTime > 0f)
            {
                fCurrentEffectTime -= Time.deltaTime;
                if (fCurrentEffectTime > 0f)
                {
                    if (m_bShowWreckTimeScale)
                    {
                        // percent goes from 0 when the wreck starts to 1 at its end. Example: 0.5
                        // seconds left of 2 gives 0.75.
                        float percent = fCurrentEffectTime / _EffectTotalTime;
                        percent = 1.0f - percent;
                        float t = Bias(percent, 0.5f);
                        float timeScale = Mathf.Lerp(1.0f, 1f, t);
                        //使用时间缩放模式来缩减时间，这样不会对角色产生影响。
                        _ObjCharacterRef.SetTimeScale(timeScale);
                    }
                }
                else
                {
                    // The frame on which the timer crosses 0 ends the wreck at once.
                    OnWreckedEnd();
                }
            }
        }
        else
        {
            // In PVP the wreck ends on its first HandleCarWrecked frame.
            OnWreckedEnd();
        }
    }

    /// <summary>
    /// Undoes the wreck: colliders back on, steering zeroed, the wreck look and effect removed,
    /// time scale reset to 1, head UI and camera restored, shadow shown. It sets the state to
    /// recover rather than normal, so the car becomes normal only when the blink ends.
    /// </summary>
    void OnWreckedEnd()
    {
        Character_Me me_character = _ObjCharacterRef as Character_Me;
        if (null != _renderCar._carPhysics)
        {
            _renderCar._carPhysics.ToggleWheelsSimpleBoxCollider(false);
            _renderCar._carPhysics.SteeringValue = 0f;
        }

        // -1 keeps the countdown in OnWreckedUpdate idle until the next wreck sets it again.
        fCurrentEffectTime = -1.0f;
        // HandleCarRecover moves the state from recover to normal once bShowRecoverTime is false.
        _eCarState = eCarState.recover;
        _renderCar.MakeCarWrecked(false);

        _effectManager.StopWrecked();

        m_bShowWreckTimeScale = false;
        if (me_character != null && !inControl.IsGameEnd())
        {
            me_character._cameraBlurEffect.CloseBrokenColorEffect();
            me_character._cameraBlurEffect.CloseCarBrokenGlassEffect();
         
            Singleton<GUIManager>.Instance.ShowPanel<UIFightPanel>(); 
        }

        // Reset for every car, because the wreck time scale may have been applied to this
        // character.
        _ObjCharacterRef.SetTimeScale(1f);

        // 绿巨人
        Character_NPC npchar = _ObjCharacterRef as Character_NPC;
        if (npchar != null)
        {
            npchar.SetHeadUIState(true);
        }

        // Resets the camera and posts a not-destroyed collision event, the counterpart of the
        // destroyed event in OnDestroyed.
        ResumeCameraMode();
        _renderCar.ShowShadow(true);
    }

    // 崩溃避免卡死 预留
    public void ForceStopWreck()
    {
        // Ends the wreck directly and forces the car visible, because a blink may have left it
        // hidden.
        OnWreckedEnd();
        _renderCar.SetVisible(true);
    }

    /// <summary>
    /// Runs in the normal state. It first removes the queued callbacks, then runs the remaining
    /// per-frame callbacks, then checks for perfect driving.
    /// </summary>
    void HandleCarNormal()
    {
        if (_listAction != null)
        {
            // Removal happens before the loop, so a callback that queues itself during the loop is
            // removed on the next frame, not this one.
            foreach (var item in _listCacheAction)
            {
                _listAction.Remove(item);
            }
            _listCacheAction.Clear();
            foreach (var item in _listAction)
            {
                item.Invoke();
            }
        }

        // The perfect-drive check is skipped while the hidden pause is active and for network
        // players.
        if (!GlobalUI.checkIsHidePause(inControl))
        {
            if (!_ObjCharacterRef.IsNetPlayer())
            {
                CheckPefectDrive();
            }
        }
    }

    /// <summary>
    /// Runs every frame for every car, in any state.
    /// </summary>
    void HandleCommon()
    {
        _renderCar.Update();

        if (!_ObjCharacterRef.IsAICar())
        {
            CheckEarthType();
        }

        UpdateRecoverTime();
        // At a speed of 15 or less, both side-spark effects are stopped.
        if (_ObjCharacterRef != null && _ObjCharacterRef.GetCurSpeed() <= 15 && _effectManager != null)
        {
            _effectManager.Stop(ECarEffect.Car_HuoHua_L);
            _effectManager.Stop(ECarEffect.Car_HuoHua_R);
        }
    }

    void ResetCheckTime()
    {
        fCurrCheckEarthTypeTime = fCheckEarthTypeTime;
    }

    /// <summary>
    /// Chooses the smoke effect from the prefix of the surface material name. Empty, rock or
    /// asphalt plays plain smoke. dirt or sand plays dust, grass plays grass smoke, and wood plays
    /// wood smoke. Any other name plays nothing but still counts as playing.
    /// </summary>
    void PlayCarWheelSmoke()
    {
        // Calling this every frame costs little: it returns unless the surface changed or smoke is
        // off. On a change, the old effect stops before the new one starts.
        if (strLatestEarthName == strCurrEarthName && bPlayingCarWheelSmoke)
        {
            return;
        }

        strLatestEarthName = strCurrEarthName;
        StopCarWheelSmoke();
        bPlayingCarWheelSmoke = true;

        // An empty name, which CheckEarthType sets when its ray hits nothing, gets plain smoke.
        if (string.IsNullOrEmpty(strCurrEarthName) || strCurrEarthName.StartsWith("rock") || strCurrEarthName.StartsWith("asphalt"))
        {
            _effectManager.Play(ECarEffect.CarWheel_Smoke);
        }
        else if (strCurrEarthName.StartsWith("dirt") || strCurrEarthName.StartsWith("sand"))
        {
            _effectManager.Play(ECarEffect.CarWheel_DustSmoke);
        }
        else if (strCurrEarthName.StartsWith("grass"))
        {
            _effectManager.Play(ECarEffect.CarWheel_GrassSmoke);
        }
        else if (strCurrEarthName.StartsWith("wood"))
        {
            _effectManager.Play(ECarEffect.CarWheel_WoodSmoke);
        }
    }
    /// <summary>
    /// Stops all four smoke types, because the one that started depends on the surface at the time.
    /// </summary>
    void StopCarWheelSmoke()
    {
        if (!bPlayingCarWheelSmoke)
        {
            return;
        }

        bPlayingCarWheelSmoke = false;
        _effectManager.Stop(ECarEffect.CarWheel_Smoke);
        _effectManager.Stop(ECarEffect.CarWheel_DustSmoke);
        _effectManager.Stop(ECarEffect.CarWheel_GrassSmoke);
        _effectManager.Stop(ECarEffect.CarWheel_WoodSmoke);
    }

    public void PlayCarCollide(Vector3 vPos)
    {
        _effectManager.Play(ECarEffect.Car_Collide, vPos);
    }

    public void StopCarCollide()
    {
        _effectManager.Stop(ECarEffect.Car_Collide);
    }

    /// <summary>
    /// Once per fCheckEarthTypeTime seconds, casts a ray downward along the car's local axis and
    /// reads the name and bounciness of the physic material it hits. Only the matRoadType layer is
    /// tested.
    /// </summary>
    void CheckEarthType()
    {
        // 判定间隔
        if (fCurrCheckEarthTypeTime > 0)
        {
            // The check only runs on the frame the countdown drops below 0. The countdown is then
            // reset, so checks repeat about once a second.
            fCurrCheckEarthTypeTime -= Time.deltaTime;
            if (fCurrCheckEarthTypeTime < 0)
            {
                // 重置检测时间
                ResetCheckTime();
                RaycastHit hit;
                // Only colliders on the matRoadType layer are tested, so other geometry under the
                // car is ignored.
                LayerMask layerMask = 1 << LayerMask.NameToLayer("matRoadType");
                Vector3 vStartPos = _ObjCharacterRef.GetPosition();
                Vector3 vDir = (_ObjCharacterRef.GetTransform() == null) ? Vector3.up : _ObjCharacterRef.GetTransform().up;
                // The ray starts one unit above the car along its local up axis and reaches 10
                // units, so it still finds the road if the car has sunk a little or is tilted.
                // Without a transform, world up is used.
                vStartPos = vStartPos + vDir;
                Vector3 vDown = -vDir;
                if (Physics.Raycast(vStartPos, vDown, out hit, 10f, layerMask))
                {
                    if (hit.collider.material != null)
                    {
                        fCurrentEarthTypeFactor = hit.collider.material.bounciness;
                        strCurrEarthName = hit.collider.material.name;
                    }
                    else
                    {
                        // No material and no hit both give an empty name and a factor of 0, which
                        // PlayCarWheelSmoke treats like asphalt.
                        fCurrentEarthTypeFactor = 0f;
                        strCurrEarthName = string.Empty;
                    }
                }
                else
                {
                    fCurrentEarthTypeFactor = 0f;
                    strCurrEarthName = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Static, so every car uses the same check interval.
    /// </summary>
    static float fCheckEarthTypeTime = 1;
    /// <summary>
    /// Static and shared between cars, like lastExponent.
    /// </summary>
    static float lastAmt = -1;

    /// <summary>
    /// The name of the surface material from the last ground check. It decides the smoke type in
    /// PlayCarWheelSmoke.
    /// </summary>
    public string strCurrEarthName;
    string strLatestEarthName;
    /// <summary>
    /// Bounciness of the last surface hit, or 0 when nothing was hit.
    /// </summary>
    public float fCurrentEarthTypeFactor;
    bool bPlayingCarWheelSmoke;
    /// <summary>
    /// Each car starts with a full interval, so its first ground check comes about one second after
    /// it appears.
    /// </summary>
    float fCurrCheckEarthTypeTime = fCheckEarthTypeTime;

    //携带的是保留数据
    float m_sndStartRPM = 500f;
    //当前速度的保留值，用来变速时不会发生突变
    float m_sndCurrSpeed = 0f;
    //当前转速
    float m_sndCurrRPM = 500f;
    /// <summary>
    /// The RPM sent to the sound on the previous frame.
    /// </summary>
    float m_sndLastCurrRPM = 500f;
    /// <summary>
    /// The gear used by the sound model. It changes only through MakeShift.
    /// </summary>
    int m_CurrentGear = 1;
    /// <summary>
    /// Target gear for a shift; this class only ever sets its initial value.
    /// </summary>
    int m_GearToChange = 1;
    int m_carShift = 0;
    /// <summary>
    /// Seconds left of the current shift lockout.
    /// </summary>
    float m_fShiftTime = 0;
    /// <summary>
    /// While true, HandleRPM does not start another shift.
    /// </summary>
    bool m_bIsShiftTime = false;
    float m_rpmScale = 0.05f;               // 转速系数 =》 速度选取比例
    float m_NitroRPMScale = 0.2f;

    /// <summary>
    /// Enables the time-scale step in OnWreckedUpdate. OnWreckedBegin sets it for the own car,
    /// OnDestroyed for a non-AI car wrecked by an AI car, and OnWreckedEnd clears it.
    /// </summary>
    bool m_bShowWreckTimeScale = false;

    /// <summary>
    /// Static cache for Bias. It holds the exponent for the last biasAmt and is shared by all
    /// instances.
    /// </summary>
    static float lastExponent;

    /// <summary>
    /// Counts down the one-second shift lockout and reloads it to 1 when it runs out.
    /// </summary>
    void UpdateShiftTime()
    {
        if (m_bIsShiftTime == true)
        {
            m_fShiftTime = m_fShiftTime - Time.deltaTime;
            if (m_fShiftTime <= 0)
            {
                m_bIsShiftTime = false;
                m_fShiftTime = 1f;
            }
        }

    }

    /// <summary>
    /// Changes the gear only when no shift is in progress, and starts the one-second lockout.
    /// Requests made during the lockout are ignored.
    /// </summary>
    void MakeShift(int nShiftUpDown, int nNextGear)
    {
        if (m_bIsShiftTime == false)
        {
            m_bIsShiftTime = true;
            m_fShiftTime = 1f;
            m_CurrentGear = nNextGear;
        }
    }

    /// <summary>
    /// Updates the engine and skid sounds. For other cars it plays the RPM that arrived in sync
    /// packets. For the own car it first derives a gear and an RPM from speed and throttle.
    /// </summary>
    void HandleRPM(bool bOtherCar)
    {
        if (_renderCar == null || _renderCar._carPhysics == null)
        {
            return;
        }

        int tableId = inControl._iTablelId;
        //sound: Return if player is in Lounge section as the lounge has test ground.
        if (tableId == 10010000)
        {
            return;
        }

        // For another car, m_sndCurrRPM comes from UpdateFillSyncStatus, so no gear or RPM is
        // computed here.
        if (bOtherCar)
        {
            //更新该car 的音效
            SoundInfo soundInfo = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(soundName);
            if (soundInfo != null)
            {
                // The engine sound only updates in the normal or recover state. Otherwise the skid
                // sound is stopped.
                if (_eCarState == eCarState.normal || _eCarState == eCarState.recover)
                {
                    soundInfo.Play();
                    soundInfo.SetEngineRPM(m_sndCurrRPM);
                    float deltaRPM = m_sndCurrRPM - m_sndLastCurrRPM;
                    float rpmSpeed = deltaRPM / Time.deltaTime;
                    soundInfo.SetEngineLoad(0f);
                    m_sndLastCurrRPM = m_sndCurrRPM;
                    
                }
                else
                {
                    Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carSkid, false);
                }
            }

            // skidding 需要处理
            if (_renderCar._carPhysics.isSkidding)
            {
                // The skid factor rises by the frame time each frame and is clamped to 1, so it
                // reaches full after about one second of skidding. It is never lowered here; the
                // sound just stops when skidding ends.
                SoundInfo si = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(SoundManager.carSkid);
                if (si != null && si.sndSkidFactor != null)
                {
                    if (!Singleton<SoundManager>.Instance.IsPlaying(SoundManager.carSkid))
                    {
                        si.Play();
                    }

                    float factor = 0;
                    si.sndSkidFactor.getValue(out factor); //get skid factor
                    factor = factor + Time.deltaTime;
                    factor = Mathf.Clamp01(factor);
                    si.sndSkidFactor.setValue(factor); //set skid factor between 0 to 1
                }
            }
            else
            {
                SoundInfo si = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(SoundManager.carSkid);
                if (si != null && si.sndSkidFactor != null && Singleton<SoundManager>.Instance.IsPlaying(SoundManager.carSkid))
                {
                    si.Stop();
                }
            }
        }
        else
        {
            // Own car: the speed range is split evenly into gears, and the gear comes from a
            // smoothed speed. The RPM then moves toward a target that depends on that gear.
            int m_NumGears = _renderCar._carPhysics.m_NumGears;
            float m_MaxSpeed = (float)_renderCar._carPhysics.m_MaxSpeed;
            float m_Speed = (float)_renderCar._carPhysics.m_Speed;        //real time car speed
            float m_TopRPM = (float)_renderCar._carPhysics.m_TopRPM;
            float m_Nitro_RPM_Add = m_MaxSpeed * 0.2f;        //fixed

            // Example: a max speed of 300 with 6 gears gives 50 per gear.
            float m_GearSpeed = m_MaxSpeed / m_NumGears;
            // With the smoothed speed at 120, the gear is (int)(120 / 50) = 2. Above the max speed
            // the gear is capped at NumGears - 1.
            int nextGear = m_sndCurrSpeed > m_MaxSpeed ? (m_NumGears - 1) : (int)(m_sndCurrSpeed / m_GearSpeed);
            // A new gear is taken only when no shift is locked out, so the gear changes at most
            // once per second.
            if (m_CurrentGear != nextGear && !m_bIsShiftTime)
            {
                if (m_CurrentGear > nextGear)
                    m_carShift = -1;
                else
                    m_carShift = 1;

                MakeShift(m_carShift, nextGear);

            }
            //在地面上才更新转速
            if (_renderCar._carPhysics.IsGrounded)
            {
                // RPM only changes while the car is grounded, so a car in the air keeps its last
                // RPM. With no throttle and a speed below 1, the RPM snaps to idle at 500.
                if (_renderCar._carPhysics.m_AccelerationValue <= 0 && m_Speed < 1)   
                {
                    m_sndCurrRPM = m_sndStartRPM;
                }
                else if (_renderCar._carPhysics.m_AccelerationValue <= 0 && m_Speed > 5)
                {
                    // Coasting above a speed of 5: the smoothed speed closes half the gap each
                    // frame, and the RPM drifts 1% of the way toward idle.
                    m_sndCurrSpeed = Mathf.Lerp(m_sndCurrSpeed, _renderCar._carPhysics.m_Speed, 0.5f);
                    m_sndCurrRPM = Mathf.Lerp(m_sndCurrRPM, m_sndStartRPM, 0.01f);
                }
                else if (_renderCar._carPhysics.IsReversing)
                {
                    // When reversing, the target runs from 3000 up to the top RPM as the speed
                    // rises toward 20% of the max speed.
                    float m_sndReverseRPM = Mathf.Lerp(3000, m_TopRPM, m_Speed / m_Nitro_RPM_Add);
                    m_sndCurrRPM = Mathf.Lerp(m_sndCurrRPM, m_sndReverseRPM, 0.01f);
                }
                else
                {
                    // When driving, the smoothed speed closes 0.1 × frame time of the gap. At a
                    // frame time of 0.02 that is 0.2% per frame.
                    m_sndCurrSpeed = Mathf.Lerp(m_sndCurrSpeed, m_Speed, 0.1f * Time.deltaTime);
                    float gearNum = m_sndCurrSpeed / m_GearSpeed - m_CurrentGear;
                    // Example: gear 2 of 6 with a smoothed speed of 120 gives gearNum = 120 / 50 -
                    // 2 = 0.4. The inner Lerp gives 500 + 3500 × (2/6) ≈ 1667, and the outer Lerp
                    // gives 1667 + (4000 - 1667) × 0.4 ≈ 2600.
                    float setrpm = Mathf.Lerp(Mathf.Lerp(m_sndStartRPM, 4000, ((float)m_CurrentGear / (float)m_NumGears)), 4000, gearNum);
                    // The current RPM moves halfway to that target each frame. Mathf.Lerp clamps t
                    // to 0..1, so targets stay between 500 and 4000.
                    m_sndCurrRPM = Mathf.Lerp(m_sndCurrRPM, setrpm, 0.5f);
                }
            }
            // The shift lockout counts down even while the car is in the air.
            UpdateShiftTime();

            //更新主角音效
            SoundInfo soundInfo = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(soundName);
            if (soundInfo != null)
            {
                if (_eCarState == eCarState.normal || _eCarState == eCarState.recover)
                {
                    // The own car's engine sound is only started when it is not already playing.
                    // The remote branch calls Play every frame.
                    if (!Singleton<SoundManager>.Instance.IsPlaying(soundInfo._SFXEvent))
                    {
                        soundInfo.Play();
                    }
                    soundInfo.SetEngineRPM(m_sndCurrRPM);
                    float deltaRPM = m_sndCurrRPM - m_sndLastCurrRPM;
                    float rpmSpeed = deltaRPM / Time.deltaTime;

                    soundInfo.SetEngineLoad(0f);
                    m_sndLastCurrRPM = m_sndCurrRPM;
                    
                }
                else
                {
                    Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carSkid, false);
                }
            }
            // skidding 需要处理
            if (_renderCar._carPhysics.isSkidding)
            {
                SoundInfo si = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(SoundManager.carSkid);
                if (si != null && si.sndSkidFactor != null)
                {
                    if (!si.IsPlaying())
                    {
                        si.Play(false);
                    }

                    // The own car uses the same skid factor ramp as the remote branch.
                    float factor = 0;
                    si.sndSkidFactor.getValue(out factor); //get skid factor
                    factor = factor + Time.deltaTime;
                    factor = Mathf.Clamp01(factor);
                    si.sndSkidFactor.setValue(factor); //set skid factor between 0 to 1
                }
            }
            else
            {
                SoundInfo si = Singleton<SoundManager>.Instance.GetCarEngineSfxParam(SoundManager.carSkid);
                if (si != null && si.sndSkidFactor != null && Singleton<SoundManager>.Instance.IsPlaying(SoundManager.carSkid))
                {
                    si.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Called from ProcessEvent when the finish point reports this car's handle. It advances the
    /// lap index by one and marks a lap as finished.
    /// </summary>
    public void OnCompleteOneLoop()
    {
        _ObjCharacterRef.SetLapIndex(_ObjCharacterRef.GetLapIndex() + 1);
        _ObjCharacterRef.SetOneLapFinish();
    }

    /// <summary>
    /// Only the own car forwards collisions, to Character_Me.
    /// </summary>
    public void OnCollisionEnter(Collision other)
    {
        if (_ObjCharacterRef.IsMyself())
        {
            (_ObjCharacterRef as Character_Me).OnCollisionEnter(other);
        }
    }
    public void OnCollisionStay(Collision other)
    {
        return;
    }

    public void OnCollisionExit(Collision other)
    {
        if (_ObjCharacterRef.IsMyself())
        {
            (_ObjCharacterRef as Character_Me).OnCollisionExit(other);
        }
    }

    /// <summary>
    /// The side-spark effect playing now, or Car_None after OnCloseHuoHua.
    /// </summary>
    ECarEffect _eCarEffect;
    /// <summary>
    /// Plays side sparks: iSide 2 plays Car_HuoHua_L and iSide 1 plays Car_HuoHua_R. Any other
    /// value closes both. Switching sides stops the previous effect first, while repeating the same
    /// side replays it without stopping. The own car posts a scrape sound trigger each time.
    /// </summary>
    public void OnStartHuoHua(int iSide)
    {
        if (iSide == 2) // 右侧
        {
            if (_eCarEffect != ECarEffect.Car_HuoHua_L)
            {
                _effectManager.Stop(_eCarEffect);
            }

            _eCarEffect = ECarEffect.Car_HuoHua_L;
            _effectManager.Play(_eCarEffect);

            if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车侧面剐蹭", 21, true));
            }
        }
        else if (iSide == 1) // 左侧
        {
            if (_eCarEffect != ECarEffect.Car_HuoHua_R)
            {
                _effectManager.Stop(_eCarEffect);
            }

            _eCarEffect = ECarEffect.Car_HuoHua_R;
            _effectManager.Play(_eCarEffect);
            if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车侧面剐蹭", 21, true));
            }
        }
        else
        {
            // Any side value other than 1 or 2, including 0, closes the sparks.
            OnCloseHuoHua();
        }
    }

    /// <summary>
    /// Stops both spark effects and, for the own car, posts the scrape sound with false to end it.
    /// </summary>
    public void OnCloseHuoHua()
    {
        _effectManager.Stop(ECarEffect.Car_HuoHua_L);
        _effectManager.Stop(ECarEffect.Car_HuoHua_R);

        _eCarEffect = ECarEffect.Car_None;

        if (_ObjCharacterRef.IsMyself() && !_ObjCharacterRef.bEndGame)
        {
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("赛车侧面剐蹭", 21, false));
        }
    }

    /// <summary>
    /// True while a nitro use is active. Update adds the frame time to nitroUseTime while it is
    /// set.
    /// </summary>
    bool isUseNitro = false;

    /// <summary>
    /// Only posts a CarControlParam with the value on EventType_CarRacing. The nitro of this car is
    /// not changed.
    /// </summary>
    public void AddN2OValueChange(float fValue)
    {
        CarControlParam p = new CarControlParam();
        p._icarNum = _ObjCharacterRef.GetCarNum();
        p._eType = ECarControlType.eCarControl_AddN2OValue;
        p._bActionBegin = false;
        p._bActionEnd = true;
        p._fValue = fValue;
        EventManager.PostEvent(eEventDefine.EventType_CarRacing, p);
    }

    /// <summary>
    /// All nitro rewards in this class go through here into the physics. It returns true every
    /// time.
    /// </summary>
    public bool AddNitrogen(float value)
    {
        _renderCar._carPhysics.AppendNitro(value);
        return true;
    }

    /// <summary>
    /// Resets the physics and returns true every time.
    /// </summary>
    public bool OnResetCar()
    {
        _renderCar._carPhysics.Reset();
        return true;
    }

    /// <summary>
    /// Returns false when there is no physics, so Update never warns before the car is built.
    /// </summary>
    public bool GetIsWrongWay()
    {
        if (_renderCar == null || _renderCar._carPhysics == null)
        {
            return false;
        }

        return _renderCar._carPhysics.IsWrongWay;
    }

    /// <summary>
    /// Sends the value to the steering input that matches the operation mode. Modes not listed do
    /// nothing.
    /// </summary>
    public void SetSteering(EOperationMode mode, float value)
    {
        if (_renderCar == null || _renderCar._carPhysics == null)
        {
            return;
        }

        switch (mode)
        {
            case EOperationMode.AutoAcceNoUI:
            case EOperationMode.HandAcce:
                {
                    _renderCar._carPhysics.SetSteeringBySensor(value);
                }
                break;
            case EOperationMode.Wheel:
                {
                    _renderCar._carPhysics.SetSteeringByWheel(value);
                    break;
                }
            case EOperationMode.AutoAcce:
            case EOperationMode.AutoAcceScreenTouch:
                {
                    // Touch modes truncate the value toward zero to an int, so 0.9 becomes 0 and
                    // -1.2 becomes -1.
                    _renderCar._carPhysics.SetSteeringByTouch((int)value);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the throttle in the physics. A negative value counts as braking, which turns on the
    /// brake light, adds the frame time to brakeTime and plays smoke.
    /// </summary>
    public void SetAccelectionValue(float value)
    {
        if (_renderCar == null || _renderCar._carPhysics == null)
        {
            return;
        }

        _renderCar._carPhysics.AccelectionValue = value;

        Character_Me me_character = _ObjCharacterRef as Character_Me;

        // For the own car, brakeTime grows by the frame time on each call with a negative value.
        // It only counts frames in which this method is called.
        if (value < 0f)
        {
            if (me_character != null && me_character.flare != null)
            {
                me_character.flare.OpenLight();
                me_character._currentCharacterData.brakeTime += Time.deltaTime;
            }

            PlayCarWheelSmoke();
        }
        else
        {
            // The brake light stays on while drifting, because OnDriftingFinish turns it on and
            // isCarDrift blocks it from being switched off.
            if (me_character != null && me_character.flare != null && !isCarDrift)
            {
                me_character.flare.CloseLight();
            }

            // When not braking, the smoke follows the physics skid flag.
            if (_renderCar._carPhysics.isSkidding)
            {
                PlayCarWheelSmoke();
            }
            else
            {
                StopCarWheelSmoke();
            }
        }
    }
    /// <summary>
    /// Meant to run from _listAction. While the drift accumulator is in the list, it queues itself
    /// for removal and does nothing else. Above a speed of 60 it plays smoke; otherwise it stops
    /// the smoke and queues itself for removal.
    /// </summary>
    void BrakeEffect()
    {
        if (_listAction.Contains(OnCalDriftDistance))
        {
            _listCacheAction.Add(BrakeEffect);
            return;
        }

        // The speed is compared after a cast from SpeedCurrent to float.
        if ((float)GetRenderCar()._carPhysics.SpeedCurrent > 60f)
        {
            PlayCarWheelSmoke();
        }
        else
        {
            StopCarWheelSmoke();
            _listCacheAction.Add(BrakeEffect);
        }
    }

    /// <summary>
    /// Rewards a long clean run. The car must stay at or above a threshold speed with no new hits,
    /// and more than 20 seconds of that calls OnPefectDrive.
    /// </summary>
    void CheckPefectDrive()
    {
        // The threshold is the max-speed attribute × a table constant. Example: 300 × 0.8 = 240.
        float pefectSpeed = _ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_MaxSpeed) * TableInit.ConstantData.GetFloatConstantById(EConstant_ID.WanMeiDanQiSuduXianZhi);
        int totalHitTimes = _ObjCharacterRef.CalHitTotalTimes();
        // Dropping below the threshold restarts the timer and takes the current hit total as the
        // new base.
        if (_ObjCharacterRef.GetCurSpeed() < pefectSpeed)
        {
            _pefectDriveInfo.fLateTime = 0f;
            _pefectDriveInfo.iLateHitTimes = totalHitTimes;
            return;
        }

        // Example: at or above 240 with a frame time of 0.02, about 1000 hit-free frames pass 20
        // seconds. Then the reward fires and counting starts again from 0.
        _pefectDriveInfo.fLateTime += Time.deltaTime;

        // 进行过布局调整重置时间
        if (totalHitTimes > _pefectDriveInfo.iLateHitTimes)
        {
            // Any new hit restarts the timer.
            _pefectDriveInfo.fLateTime = 0f;
            _pefectDriveInfo.iLateHitTimes = totalHitTimes;
            return;
        }

        // The test is strictly more than 20, so the reward fires on the first frame after 20
        // seconds.
        if (_pefectDriveInfo.fLateTime > 20)// 20s
        {
            //重置
            _pefectDriveInfo.fLateTime = 0f;
            _pefectDriveInfo.iLateHitTimes = totalHitTimes;
            OnPefectDrive();
        }
    }

    #region 事件处理
    /// <summary>
    /// Handles the events registered in the constructor. A finish-point event counts a lap only
    /// when its racer object is this car's handle. The pre-accelerate event only acts for the own
    /// car.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            #region 赛车线——开始
            case eEventDefine.EventType_OneRacerReachingFinishPoint:
                {
                    GALSATIX.RacerReachingFinishPointParam pR = param as GALSATIX.RacerReachingFinishPointParam;
                    if (null != pR && pR.RacerGameObject == _renderCar._carHandle)
                    {
                        OnCompleteOneLoop();
                    }
                }
                break;
            #endregion
            #region 赛车结束
            // The constructor does not register this event, so this case is reached only if other
            // code registers it.
            case eEventDefine.EventType_RacingGameFinish:
                break;
            #endregion
            #region 加速
            // Pre-acceleration starts only for the own car and only with a typed payload.
            case eEventDefine.EventType_PreAccelerate:
                {
                    if (_ObjCharacterRef != null && _ObjCharacterRef.IsMyself())
                    {
                        GALSATIXPreAccelerateEvent pR = param as GALSATIXPreAccelerateEvent;
                        if (null != pR)
                        {
                            PreAcc(pR.lastingTime, pR.preAccType);
                        }
                    }
                }
                break;
            #endregion
            default:
                break;
        }
    }

    #endregion

    /// <summary>
    /// 锁车
    /// </summary>
    public void OnLock()
    {
        // Like the other hook methods below, this only calls the matching public Action when
        // something has assigned it. Otherwise the call does nothing.
        if (OnLockAction != null)
        {
            OnLockAction();
        }
    }

    public System.Action OnLockAction;

    /// <summary>
    /// 通常开始行驶时
    /// </summary>
    public void OnNormalDrivingStart()
    {
        if (OnNormalDrivingStartAction != null)
        {
            OnNormalDrivingStartAction();
        }
    }

    public System.Action OnNormalDrivingStartAction;

    /// <summary>
    /// 赛车飞行时
    /// </summary>
    /// <param name="pos">飞行开始时的位置</param>
    public void OnFlyStart(Vector3 pos)
    {
        if (OnFlyStartAction != null)
        {
            OnFlyStartAction(pos);
        }
    }

    public System.Action<Vector3> OnFlyStartAction;

    /// <summary>
    /// 赛车飞行后开始下落时
    /// </summary>
    /// <param name="pos">飞行下落开始时的位置</param>
    public void OnFlyDroppingStart(Vector3 pos)
    {
        if (OnFlyDroppingStartAction != null)
        {
            OnFlyDroppingStartAction(pos);
        }
    }

    public System.Action<Vector3> OnFlyDroppingStartAction;

    /// <summary>
    /// 赛车飞行后到达地面时
    /// </summary>
    /// <param name="pos">飞行落地时的位置</param>
    public void OnFlyDroppingToFloor(Vector3 pos)
    {
        if (OnFlyDroppingToFloorAction != null)
        {
            OnFlyDroppingToFloorAction(pos);
        }

        // The landing sound plays for every landing, even with no hook assigned.
        Singleton<SoundManager>.Instance.PlayLandingSFX();
    }

    public System.Action<Vector3> OnFlyDroppingToFloorAction;



    /// <summary>
    /// 碰撞以后未被破毁时
    /// </summary>
    /// <param name="collisionInfo">碰撞信息</param>
    public void OnCollisionNotDestroyed(Collision collisionInfo)
    {
        // 碰到墙壁
        if (collisionInfo.collider.CompareTag("Wall"))
        {
            // Only wall hits reach this hook; the Wall tag is checked on the collider itself. AI
            // and UtilityCar hits are matched by the tag on the collider's root object, and they
            // play an impact sound instead.
            if (OnCollisionNotDestroyedAction != null)
            {
                OnCollisionNotDestroyedAction();
            }
        }
        // 碰撞到NPC或者玩家的赛车
        else if (collisionInfo.collider.transform.root.gameObject.CompareTag("AI"))
        {
            // An AI hit also posts a SlightCollision passive-skill event for the racing manager's
            // player character, but only when this is the own car.
            Singleton<SoundManager>.Instance.PlayImpactCar();
            // 触发被动技能
            if (_ObjCharacterRef.IsMyself())
            {
                GALSATIXPassiveSkillEvent experiencedEvent = new GALSATIXPassiveSkillEvent(ePassiveSkillKeyEvent.SlightCollision, RacingManager.Instance.PlayerCharacter);
                EventManager.PostEvent(eEventDefine.EventType_PassiiveSkillKey, experiencedEvent);
            }
        }
        else if (collisionInfo.collider.transform.root.gameObject.CompareTag("UtilityCar"))
        {
            // Utility cars only play the impact sound.
            Singleton<SoundManager>.Instance.PlayImpactCar();
        }
    }

    public System.Action OnCollisionNotDestroyedAction;

    /// <summary>
    /// 赛车被破毁时
    /// </summary>
    /// <param name="destroyedCar">被碰毁的赛车</param>
    /// <param name="colliderPos">碰撞位置</param>
    /// <param name="destroyingCar">撞毁他人的赛车</param>
    public void OnDestroyed(CarPhysics destroyedCar, Vector3 colliderPos, CarPhysics destroyingCar)
    {
        // Moves the DestroyedAnchorPoint to the collision point. The transform is found once, on
        // the first destroyed car seen, and reused after that.
        if (null != destroyedCar)
        {
            // The first lookup caches the Transform, so later calls skip the Find.
            if (null == _destroyedAnchorPoint)
            {
                // 获取被碰毁赛车碰撞锚点
                _destroyedAnchorPoint = destroyedCar.transform.Find("DestroyedAnchorPoint");
            }

            // 移动被碰撞赛车碰撞锚点位置
            _destroyedAnchorPoint.transform.position = colliderPos;
        }

        // If the camera's active car was destroyed, OnDestroyedAction gets the car and the anchor.
        // If the active car destroyed a different car, the camera turns toward the victim and an
        // NPCCarCollision event with IsDestroyed true is posted.
        if (null != GALSATIXCamera.Instance)
        {
            if (destroyedCar == GALSATIXCamera.Instance.ActiveCarPhysics)
            {
                if (OnDestroyedAction != null)
                {
                    // 只通知玩家所在赛车被撞
                    OnDestroyedAction(destroyedCar, _destroyedAnchorPoint);
                }
            }
            else if (destroyingCar == GALSATIXCamera.Instance.ActiveCarPhysics
                && destroyedCar != destroyingCar)
            {
                // 更改相机视野为玩家被撞角度（非撞毁情况，因为当前视野已经是最佳视野）
                if (null != GALSATIXCamera.Instance.CameraFMS && null != destroyingCar)
                {
                    GALSATIXCamera.Instance.CameraFMS.OnDestroyed(destroyedCar, destroyingCar.transform);
                }

                // 界面播放血量不停晃动特效
                PRKNPCCarCollisionParam param = new PRKNPCCarCollisionParam();
                param.IsDestroyed = true;
                param.NPCCarTransform = destroyedCar.transform;
                EventManager.PostEvent(eEventDefine.EventType_NPCCarCollision, param);
            }
        }

        // When an AI car wrecks a non-AI car, the wreck time-scale is enabled. For the own car, a
        // Destroyed passive-skill event is also posted.
        if (destroyedCar != null && destroyingCar != null && destroyingCar.IsAI && !destroyedCar.IsAI)
        {
            m_bShowWreckTimeScale = true;
            // 触发被动技能
            if (_ObjCharacterRef.IsMyself())
            {
                GALSATIXPassiveSkillEvent experiencedEvent = new GALSATIXPassiveSkillEvent(ePassiveSkillKeyEvent.Destroyed, RacingManager.Instance.PlayerCharacter);
                EventManager.PostEvent(eEventDefine.EventType_PassiiveSkillKey, experiencedEvent);
            }
        }

        // Any destruction reported to the own car clears the horizontal state, the same one
        // OnFlatSpin sets.
        if (_ObjCharacterRef.IsMyself())
        {
            Character_Me characterMe = _ObjCharacterRef as Character_Me;
            if (characterMe != null)
            {
                characterMe.setHorizontalState(false);
            }

        }
    }

    public System.Action<CarPhysics,Transform> OnDestroyedAction;

    /// <summary>
    /// Cached anchor from the first destroyed car that OnDestroyed saw.
    /// </summary>
    Transform _destroyedAnchorPoint;

    /// <summary>
    /// drift（漂移）开始
    /// </summary>
    public void OnDriftingStart()
    {
        // Called at the end of OnDriftingBegin for every car.
        if (OnDriftingStartAction != null)
        {
            OnDriftingStartAction();
        }
    }

    public System.Action OnDriftingStartAction;

    /// <summary>
    /// drift（漂移）结束
    /// </summary>
    public void OnDriftingEnd()
    {
        // 漂移结束
        if (OnDriftingEndAction != null)
        {
            // Called at the end of OnDriftingFinish for every car.
            OnDriftingEndAction();
        }
    }

    public System.Action OnDriftingEndAction;

    #region 氮气

    /// <summary>
    /// 使用氮气
    /// nitroState = 0 关闭氮气 | 氮气呢枪没有数量限制，等于0无氮气
    /// nitroState = 1 氮气1档 | 氮气吸气
    /// nitroState = 2 氮气2档 | 氮气吸气
    /// nitroState = 3 氮气3档 | 氮气正常氮气
    /// nitroState = 4 氮气4档 | 完美氮气
    /// </summary>
    /// <param name="nitroState">nitroState = 0 关闭氮气 | 1 氮气1档 | 2 氮气2档 | 3 氮气3档 | 4 完美氮气</param>
    public void OnNitroStart(int nitroState)
    {
        // Forwards the level 0 to 4, described in the doc comment above, to the hook.
        if (OnNitroStartAction != null)
        {
            OnNitroStartAction(nitroState);
        }
    }

    public void OnPerfectNitroStart(int nitroState) 
    {
        if (OnPerfectNitroStartAction != null) {
            OnPerfectNitroStartAction(nitroState);
        }
    }

    public System.Action<int> OnPerfectNitroStartAction;

    /// <summary>
    /// 在使用氮气时氮气档转换中（1档、2档）
    /// </summary>
    /// <param name="nitroState">nitroState = 0 关闭氮气 | 1 氮气1档 | 2 氮气2档 | 3 氮气3档 | 4 完美氮气</param>
    public void OnNitroStateSwitching(int nitroState)
    {
        // Forwards a level change during a nitro use to the hook, if one is set.
        if (OnNitroStateSwitchingAction != null)
        {
            OnNitroStateSwitchingAction(nitroState);
        }
    }

    public System.Action<int> OnNitroStartAction;

    public System.Action<int> OnNitroStateSwitchingAction;

    /// <summary>
    /// 完成使用氮气
    /// </summary>
    public void OnNitroEnd()
    {
        // OnUseN2OFinish calls this for other cars, and for the own car before the game ends.
        if (OnNitroEndAction != null)
        {
            OnNitroEndAction();
        }
    }

    public System.Action OnNitroEndAction;

    /// <summary>
    /// 开始R档
    /// </summary>
    public void OnStartReversing()
    {
        // Forwards the start of reversing to the hook.
        if (OnStartReversingAction != null)
        {
            OnStartReversingAction();
        }
    }

    public System.Action OnStartReversingAction;

    /// <summary>
    /// 从R档结中转到D档
    /// </summary>
    public void OnStartForwardFromReversing()
    {
        // Forwards the change from reverse to forward to the hook.
        if (OnStartForwardFromReversingAction != null)
        {
            OnStartForwardFromReversingAction();
        }
    }

    public System.Action OnStartForwardFromReversingAction;

    #endregion

    #region 扩展技

    /// <summary>
    /// 平行旋转
    /// </summary>
    /// <param name="actProgress">正在旋转=1，刚开始=0，已经完成=2</param>
    public void OnFlatSpin(eActionProgress actProgress)
    {
        // The hook gets every progress value. For the own car, the horizontal state is set to true
        // at Start and false at Finish; values in between only reach the hook.
        if (OnFlatSpinAction != null)
        {
            OnFlatSpinAction(actProgress);
        }

        Character_Me characterMe = _ObjCharacterRef as Character_Me;
        if (actProgress == eActionProgress.Start)
        {
            if (characterMe != null)
            {
                characterMe.setHorizontalState(true);
            }
        }

        if (actProgress == eActionProgress.Finish)
        {
            if (characterMe != null)
            {
                characterMe.setHorizontalState(false);
            }

        }
    }

    public System.Action<eActionProgress> OnFlatSpinAction;

    /// <summary>
    /// 360度旋转
    /// </summary>
    /// <param name="actProgress">正在旋转=1，刚开始=0，已经完成=2</param>
    public void OnBarrelRoll(eActionProgress actProgress)
    {
        // This is the hook overload, separate from the reward method OnBarrelRoll() above. The
        // shadow is hidden from Start to Finish.
        if (OnBarrelRollAction != null)
        {
            OnBarrelRollAction(actProgress);
        }

        if (actProgress == eActionProgress.Start)
        {
            _renderCar.ShowShadow(false);
        }

        if (actProgress == eActionProgress.Finish)
        {
            _renderCar.ShowShadow(true);
        }
    }


    public System.Action<eActionProgress> OnBarrelRollAction;

    #endregion

    #region resume
    /// <summary>
    /// Resets the camera onto this car's physics and posts an NPCCarCollision event with
    /// IsDestroyed false. Called at the end of OnWreckedEnd.
    /// </summary>
    void ResumeCameraMode()
    {
        if (null != GALSATIXCamera.Instance)
        {
            GALSATIXCamera.Instance.TryResetCamera(_renderCar._carPhysics);
        }

        PRKNPCCarCollisionParam param = new PRKNPCCarCollisionParam();
        param.IsDestroyed = false;
        param.NPCCarTransform = _renderCar._carPhysics.transform;
        EventManager.PostEvent(eEventDefine.EventType_NPCCarCollision, param);
    }

    /// <summary>
    /// Asks the camera for a quick reset onto this car, if a camera exists.
    /// </summary>
    public void ResumeFromQuickReset()
    {
        if (null != GALSATIXCamera.Instance)
        {
            GALSATIXCamera.Instance.QuickReset(_renderCar._carPhysics);
        }
    }

    #endregion

    /// <summary>
    /// Starts continuous nitro for lTime seconds. The perfect flag is true only for the Perfect
    /// type. A time of 0 or less is ignored.
    /// </summary>
    void PreAcc(float lTime, ePreAccelerateType preAccType)
    {
        if (_renderCar != null && null != _renderCar._carPhysics && lTime > 0)
        {
            _renderCar._carPhysics.StartContinousNitro(preAccType == ePreAccelerateType.Perfect, lTime, true);
        }
    }

    // 帧同步相关
    public void FillControlStatus(CarMovingSync.CarControlStatus pStatus)
    {
        // Stores the control status only. UpdateFillSyncStatus applies it once the character has
        // finished initialising.
        m_ControlStatus = pStatus;
    }

    /// <summary>
    /// Stores the dynamic status only, like FillControlStatus.
    /// </summary>
    public void FillDynamicStatus(CarMovingSync.CarDynamicStatus pStatus)
    {
        m_DynamicStatus = pStatus;
    }

    /// <summary>
    /// Copies the stored packet state into the physics and mirrors the sender's state on this car.
    /// This covers the car state, the RPM, the brake flag (applied as skidding, which also drives
    /// smoke) and the nitro level.
    /// </summary>
    private void UpdateFillSyncStatus()
    {
        _renderCar._carPhysics.m_DynamicStatus = m_DynamicStatus;
        _renderCar._carPhysics.m_ControlStatus = m_ControlStatus;
        _renderCar._carPhysics.bUpdateCarControlStatus = true;
        _renderCar._carPhysics.isSkidding = m_ControlStatus.m_bBreak;
        // The state is assigned directly. A remote wreck therefore becomes wrecked here without
        // the effects of OnWreckedBegin, and the state machine does not run for network cars.
        _eCarState = (CarControl.eCarState)m_ControlStatus.m_byteCarState;
        // The remote RPM drives the remote branch of HandleRPM when the camera watches this car.
        m_sndCurrRPM = m_DynamicStatus.carRPM;
        if (_renderCar._carPhysics.isSkidding)
        {
            PlayCarWheelSmoke();
        }
        else
        {
            StopCarWheelSmoke();
        }

        // The nitro byte goes through SetNitrogenLevel with its usual guards. A repeated level
        // does nothing, and no change is made after the game ends or while the boost is locked.
        SetNitrogenLevel(m_ControlStatus.m_bN2O);
    }

    /// <summary>
    /// Acts only when the value changes. When sending is turned on and this client is the host
    /// master, it also enables sending for every AI car listed in the PVP match, so the host sends
    /// their movement too. Turning sending off only affects this car.
    /// </summary>
    public void EnableSendSyncMsg(bool bEnable)
    {
        if (bEnableSendSyncMsg != bEnable)
        {
            bEnableSendSyncMsg = bEnable;

            // This branch needs bEnableSendSyncMsg to be true, so AI flags are only ever set to
            // true here.
            if (pvpControl.mbHostMaster == true && bEnableSendSyncMsg == true)
            {
                //机器人启动
                PVPLogicBase pvpLogic = inControl._initMatch as PVPLogicBase;
                if (pvpLogic != null && pvpLogic.listAICar != null)
                {
                    Character robotCharacter = null;
                    foreach (ulong playerID in pvpLogic.listAICar)
                    {
                        robotCharacter = inControl.sceneModel.GetCharacter(playerID);
                        if (robotCharacter != null)
                        {
                            robotCharacter._carControl.AIEnableSendSuyncMsg = bEnable;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Sends a movement packet once per call. A MANUAL car needs sending enabled and initialisation
    /// finished; an AI car needs its host flag. A wrecked car sends nothing.
    /// </summary>
    public void Simulate_SendRevisePosMsg()
    {
        // Wrecked cars send nothing. Their receivers keep the last state, which includes the
        // wrecked byte.
        if (_eCarState == eCarState.wrecked)
        {
            return;
        }

        if ((m_eCarCtrlMode == ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_MANUAL && bEnableSendSyncMsg == true
            && _ObjCharacterRef.initFinish == true)
            || AIEnableSendSuyncMsg == true)
        {
            SendRevisePosMsg();
        }
    }

    /// <summary>
    /// Builds and sends one movement packet. The encoding mirrors AddSyncPosMsg, so a range changed
    /// on one side must be changed on the other.
    /// </summary>
    private void SendRevisePosMsg()
    {
        if (m_eCarCtrlMode != ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_MANUAL && AIEnableSendSuyncMsg == false)
        {
            return;
        }

        // The timestamp is in milliseconds since the shared base time, and the first send sets the
        // base and sends 0. Example: base 5000 and now 5250 gives 250.
        int syncTS = -1;
        if (m_dwReviseStartTime == 0)
        {
            m_dwReviseStartTime = (int)Utils.GetTimeNowInMS();
            syncTS = 0;
        }
        else
        {
            syncTS = (int)Utils.GetTimeNowInMS() - m_dwReviseStartTime;
        }

        //current's player do not need to send sync packet.
        if (pvpControl.isProxyQuit == true)
        {
            // As the comment above says, no packet is sent once the proxy has quit. The base time
            // may already have been set on this call.
            return;
        }
        CPackets.CC_CarMovingSyncData pPacket = new CPackets.CC_CarMovingSyncData();
        pPacket.m_nTimeStamp = syncTS;
        pPacket.m_fMsgTime = Time.time;
        pPacket.fPosX = _renderCar._carPhysics.transform.position.x;
        pPacket.fPosY = _renderCar._carPhysics.transform.position.y;
        pPacket.fPosZ = _renderCar._carPhysics.transform.position.z;
        pPacket.fVecX = _renderCar._carPhysics.m_Chassis.velocity.x;
        pPacket.fVecY = _renderCar._carPhysics.m_Chassis.velocity.y;
        pPacket.fVecZ = _renderCar._carPhysics.m_Chassis.velocity.z;
        // Each range is set on the send compressor just before the values packed with it, in the
        // same order that AddSyncPosMsg decodes them.
        tempSendFloatCompre.InitToUShort(0.0f, 360.0f);
        pPacket.uRotX = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.transform.rotation.eulerAngles.x);
        pPacket.uRotY = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.transform.rotation.eulerAngles.y);
        pPacket.uRotZ = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.transform.rotation.eulerAngles.z);
        // Angular velocity uses -6.283..6.283, matching the receiver.
        tempSendFloatCompre.InitToUShort(-6.283f, 6.283f);
        pPacket.uAngX = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.m_Chassis.angularVelocity.x);
        pPacket.uAngY = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.m_Chassis.angularVelocity.y);
        pPacket.uAngZ = tempSendFloatCompre.CalcDataToUShort(_renderCar._carPhysics.m_Chassis.angularVelocity.z);
        // Steer and throttle pack into a byte over -1..1.
        tempSendFloatCompre.InitToByte(-1.0f, 1.0f);
        pPacket.m_byteSteer = tempSendFloatCompre.CalcData( _renderCar._carPhysics.SteeringValue);
        pPacket.m_byteThrottle = tempSendFloatCompre.CalcData(_renderCar._carPhysics.AccelectionValue);
        // The brake byte is the skid flag, which UpdateFillSyncStatus writes back as isSkidding on
        // the receiving side.
        pPacket.m_byteBreak = _renderCar._carPhysics.isSkidding ? (byte)1 : (byte)0;
        // The level written by SetNitrogenLevel or SetNPCNitroLevel, sent as 0 to 4.
        pPacket.m_byteN2O = (byte)(int)_renderCar._carPhysics.NitroState;
        pPacket.playerId = _ObjCharacterRef.InitRoleData.ulPlayerId;
        pPacket.m_fCarRPM = m_sndCurrRPM;
        pPacket.m_byteCarState = (byte)_eCarState;
        // The drift total is truncated to an int. AddSyncPosMsg overwrites the receiver's
        // statistic with it.
        pPacket.drift = (int)_ObjCharacterRef._currentCharacterData._fTotal_DriftDistance;
        Singleton<ClientNetManager>.Instance.SendPacket(pPacket);
    }


    /// <summary>
    /// Starts as MANUAL (0) until a setter changes it.
    /// </summary>
    ENUM_CAR_CTRL_MODE m_eCarCtrlMode;
    CarMovingSync.CarControlStatus m_ControlStatus;
    CarMovingSync.CarDynamicStatus m_DynamicStatus;
    /// <summary>
    /// Created lazily in Update for MANUAL cars, or for observer cars in PVP.
    /// </summary>
    TimeManager mMyTimeManager;
    /// <summary>
    /// Base time in milliseconds, shared by sending and receiving. 0 means it has not been set yet.
    /// </summary>
    int m_dwReviseStartTime;
    /// <summary>
    /// Set by AddSyncPosMsg on the first received packet.
    /// </summary>
    public bool m_bHaveFirstCCMsg;
    CarMovingSync.CarSyncMsg m_preSyncRevisePosMsg;
    InGamingControl inControl;
    PVPManagerControl pvpControl;
    int nOldPCSender;
    int nOldPCReciver;
    int nOldServerReciver;
    int nOldServerSend;
    /// <summary>
    /// Set by SetReqOtherCarRealTime and never cleared here. It gates the observer time sync in
    /// Update.
    /// </summary>
    bool bCanRequestMsg;
    /// <summary>
    /// Latch for the low-nitro warning. It is set on a blocked press and cleared when the button is
    /// released.
    /// </summary>
    bool useNitro;
    /// <summary>
    /// True from the start of a drift to its finish, for the own car only.
    /// </summary>
    bool isCarDrift;
    /// <summary>
    /// The engine sound key set in BulidControl.
    /// </summary>
    string soundName;
    /// <summary>
    /// Set when the own car reaches level 4 and cleared on a closing drop to level 0.
    /// </summary>
    public bool IsPlayingPerfectNitro;
    int nTempcount;
    int nDeltaTempCount;
    /// <summary>
    /// Enables sending for MANUAL cars. It changes only through EnableSendSyncMsg.
    /// </summary>
    bool bEnableSendSyncMsg;
    float fLastSendtime;
    float fLastSendtime2;
    /// <summary>
    /// Set on AI cars by the host's EnableSendSyncMsg. It lets an AI car send even though its mode
    /// is not MANUAL.
    /// </summary>
    bool AIEnableSendSuyncMsg;
    int iPacketIdx;
    /// <summary>
    /// Queues received messages and predicts motion for NET cars. Each car has its own instance.
    /// </summary>
    CarMovingSync.CCarMoveStateSyncManager mCCarMoveStateSyncManager = new CarMovingSync.CCarMoveStateSyncManager();
    /// <summary>
    /// The send and receive compressors are separate objects, so sending and receiving in the same
    /// frame cannot leave one with the other's range.
    /// </summary>
    FloatCompress tempSendFloatCompre = new FloatCompress();
    FloatCompress TempReceivFloatCompress = new FloatCompress();

    /// <summary>
    /// Cleared by OnUseFailed and set again by each SetNitrogenLevel call that passes its guards.
    /// </summary>
    bool useNitroSuccess = true;
    /// <summary>
    /// Ids of cars already rewarded, one list for free hits and one for traffic paralysis. They
    /// only grow over the life of this object.
    /// </summary>
    List<uint> listFreeHit = new List<uint>();
    List<uint> listTrafficCarId = new List<uint>();
}
