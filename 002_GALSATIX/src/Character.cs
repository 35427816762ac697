/*------------------------------------------------------------
 Class Name : Character
 Description: 角色(玩家，AI，敌人)抽象类
 --------------------------------------------*/
using UnityEngine;
using System;
using System.Collections.Generic;
using GALSATIX;
/// <summary>
/// Shared base for racing characters. Per-type behaviour depends on the virtual Get_ObjectType,
/// which IsMyself, IsAICar and IsNetPlayer compare against. The lifecycle methods are
/// InitRacingCar, BuildRacingCar, GameStart and GameEnd. GameEnd latches bEndGame, which then
/// blocks the lap sound, rank changes without finish, and perfect-lap counting.
/// </summary>
public class Character : ObjectBase
{
    // 比赛结果; an unfinished race counts as Finish_Lose, which adds no quick ratio
    public enum ECompetitionDataType
    {
        Finish_Lose = 0,
    }

    public enum ENUM_TEAM_COLOR
    {
        /// <summary>
        /// INVALID is the enum's zero value, so teamColor holds it until assigned. BuildRacingCar
        /// skips only NEUTRAL, so INVALID is built like team A or B.
        /// </summary>
        TEAM_COLOR_INVALID = 0,
        TEAM_COLOR_A,              // 对抗赛，A队
        TEAM_COLOR_B,              // 对抗赛，B队
        TEAM_COLOR_NEUTRAL,        // 中立，竞速赛和配置赛
    }
    #region Instance Fields

    /// <summary>
    /// Owned by this character and stepped in Update with the frame's delta time. EffectManager
    /// exposes it read-only.
    /// </summary>
    private CSkillEffectManager m_SkillEffectManager = new CSkillEffectManager();

	/// <summary>
	/// 当前CarControl连接的CarTableID配置表ID
	/// </summary>
	public int curCarTypeID = -1;
    /// <summary>
    /// Looked up once in the constructor. BuildRacingCar, GameEnd and CheckBestSingleLap read the
    /// current match through its _initMatch.
    /// </summary>
    protected InGamingControl _inControl;

    /// <summary>
    /// This field is public, so code can set it directly and bypass the one-way latch in
    /// LoadSceneOK.
    /// </summary>
    public bool bLoadSceneOK = false;  //加载场景成功标记位
    public Dictionary<int, int> dicReward;
    public Dictionary<int, int> taskReward;
    public GameCarItem mGameCarItem;
    /// <summary>
    /// Backing field for PassLength, which SetRank writes when its bPassLength flag is true.
    /// </summary>
    float _passLength = 0;

    public Action PasuseMovingAction;
    public Action ResumeMovingAction;
    
    //状态改变（触摸换成体感，体感换成触摸）
    public Action<bool, bool> SwitchingControlStyleAction;

    /// <summary>
    /// 记录每个区域的进出状态
    /// </summary>
    public Dictionary<EAreaType, EAreaState> eAreaState = new Dictionary<EAreaType, EAreaState>();

    #endregion //Instance Fields
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the Character class
    /// </summary>
    public Character()
        : base()
    {
        // The CharacterData constructor calls Get_ObjectType. C# sends that virtual call to the
        // subclass override even before the subclass constructor body runs, so player, network and
        // NPC subclasses get their matching Data_ record. A plain Character reports
        // Character_Type_Invalid and gets no record.
        _inControl = ControlManager.GetControl<InGamingControl>();
        _CharacterData = new CharacterData(this);
        _currentCharacterData = new CharacterCurrentData(this);
        // Always a plain CarControl here; derived classes can replace it through the protected
        // setter.
        _carControl = new CarControl(this); // 赛车的运动控制器
        initFinish = false;

    }

    public string GetCarDescribeInfo()
    {
        var info = new System.Text.StringBuilder();

        // The IsAi slot prints the ECharacterBaseType name from Get_ObjectType, not a true/false
        // flag.
        info.AppendFormat("---CarNum:{0} IsAi:{1}---", GetCarNum(), Get_ObjectType().ToString());

        return info.ToString();
    }

    #endregion


    #region Instance Properties

    public CSkillEffectManager EffectManager
    {
        get { return m_SkillEffectManager; }
    }

    /// <summary>
    /// 游戏运行时，点击游戏结束的时候记录，防止多个终点结束触发
    /// </summary>
    public bool bEndGame { get; protected set; }

    public PlayerInfoS InitRoleData{ get; protected set; }

    public CharacterData _CharacterData { get; protected set; }
    public CharacterCurrentData _currentCharacterData { get; protected set; }

    /// <summary>
    /// 角色控制
    /// </summary>
    public CarControl _carControl { get; protected set; }

    /// <summary>
    /// 赛车是否完成动画
    /// </summary>
    public bool bFinishGame { get; private set; }
    public bool initFinish { get; private set; }
    /// <summary>
    /// 游戏积分
    /// </summary>
    public int curScore { get; set; }

    public bool LoadSceneOK
    {
        get
        {
            return bLoadSceneOK;
        }
        set
        {
            // One-way latch: once the value is true, every later assignment, false included, is
            // ignored. While it is false, any value is accepted.
            if(bLoadSceneOK)
            {
                return;
            }                

            bLoadSceneOK = value;
        }
    }

    /// <summary>
    /// 多人对抗赛中的队伍，支持两队
    /// </summary>
    public ENUM_TEAM_COLOR teamColor { set; get; }

    #endregion

    public override ECharacterBaseType Get_ObjectType()
    {
        // The base type is Invalid, so on a plain Character IsMyself, IsAICar and IsNetPlayer all
        // return false.
        return ECharacterBaseType.Character_Type_Invalid;
    }

    #region Instance Methods
    public override void Update()
    {
        // Car control runs before the effect manager each frame, and effects are stepped by
        // Time.deltaTime.
        this._carControl.Update();

        this.EffectManager.OnSimulate(Time.deltaTime);
    }

    public virtual bool IsCanSelect()
    {
        return true;
    }

    public virtual void InitRacingCar(PlayerInfoS initData)
    {
        // GetCarRanking reads this record's spawnPoint before any rank is assigned, so this must
        // be set before ranking is queried.
        this.InitRoleData = initData;
    }

    /// <summary>
    /// 设置控制方式，然后会调用BulidControl的 CtrlInterface_OnAccelerate函数，开始前进跑动
    /// </summary>
    /// <param name="mode"></param>
    public void SetCarControlMode(CarControl.ENUM_CAR_CTRL_MODE mode)
    {
        _carControl.SetCtrlMode(mode);
    }

    /// <summary>
    /// 搭建完整的赛车
    /// + 造型等场景加载成功后，刷新车辆相关和背景模型相关的车辆光晕
    /// </summary>
    /// <returns></returns>
    public virtual bool BuildRacingCar()
    {
        // Neutral (observer) characters skip camera follow, control setup, wheel trace, shadows
        // and flares, yet the method still returns true.
        if (teamColor != ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL)
        {
            // GetRenderCar() must already return a car here, because camera follow is set on it
            // directly.
            _carControl.GetRenderCar().SetCameraFollow();
            _carControl.BulidControl();
            _carControl.BuildWheelTrace();
            // 观察者
            if (this.mGameCarItem != null && ConfigData.isOpenObserver )
            {
                // This branch runs for every car when observer mode is configured. The else-if
                // below covers only the local player's car, so other cars get realtime shadows
                // only in observer mode.
                this.mGameCarItem.UsingRealtimeShadow();
            }
            else if (this.mGameCarItem != null && IsMyself())
            {
                // 主角
                this.mGameCarItem.UsingRealtimeShadow();
            }
            // The level's day-time key is passed to the flare setup, which is initialised only
            // when the render car has one.
            int dayKey = _inControl._initMatch.levelInfoData._nDayTime;
            if (this.GetFlareSetup() != null)
            {
                this.GetFlareSetup().Init(dayKey);
            }
        }

        return true;
    }

    /// <summary>
    /// 获取车辆造型所有的资源
    /// </summary>
    /// <returns></returns>
    public virtual List<int> GetAllNeedResID(bool bisLoading)
    {
        List<int> resIDs = new List<int>();

        // Only the car table id is listed, and bisLoading is not consulted; overrides can add more
        // ids.
        resIDs.Add(this.GetCarTableId());
		
        return resIDs;
    }

    /// <summary>
    /// 开始游戏阶段，index本地为-1，后台传-1~n
    /// </summary>
    public virtual void GameStart(int index)
    {
        // index is not used here; the flag only marks that initialisation is complete.
        initFinish = true;
    }

    /// <summary>
    /// 游戏结束阶段
    /// </summary>
    /// <param name="totalTime"></param>
    public virtual void GameEnd(float totalTime, bool isFinish)
    {
        // AI存储Character中的时间
        if (bEndGame)
            return;
        // Latched on the first call, so later finish triggers return early and the first totalTime
        // is kept.
        bEndGame = true;

        _currentCharacterData._fTotal_FinishMathTime = totalTime;
        
        if (_currentCharacterData._racerData != null)
            _currentCharacterData._racerData.IsFinished = true;

        if (_carControl._effectManager != null)
            _carControl._effectManager.StopAllEffect();

        // Elimination matches mark every ending character as finished regardless of isFinish.
        // Other modes take isFinish as given.
        if (_inControl._initMatch.GetLevelMatchType() == EMatchType.Match_Elimination)
        {
            bFinishGame = true;
        }
        else
        {
            bFinishGame = isFinish;
        }
    }

    public bool IsMyself()
    {
        return Get_ObjectType() == ECharacterBaseType.Character_Type_Me;
    }

    public bool IsObserver()
    {
        // Observer status comes from the team colour, not from the object type.
        return teamColor == ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL;
    }
    
	public bool IsAICar()
    {
        return (ECharacterBaseType.Character_Type_Npc == Get_ObjectType());
    }

    public bool IsNetPlayer()
    {
        return Get_ObjectType() == ECharacterBaseType.Character_Type_Other;
    }

    /// <summary>
    /// 设置车辆是否可以点击
    /// + 显示/隐藏 
    /// </summary>
    /// <param name="state"></param>
    public void SetEnable(bool state)
    {
        // Shows or hides the car by toggling the handle object returned by GetTransform.
        UIUtils.SetActive(GetTransform(), state);
    }

    protected virtual void OnLapFinishEvent()
    {
        
    }

    public void SetPosition(Transform trans)
    {
        // Unlike GetPosition, this has no null checks, so the render car and its handle must
        // exist. The position is recorded in the current data and also applied to the handle.
        _currentCharacterData._fvPosition = trans.position;
        _carControl.GetRenderCar()._carHandle.transform.position = trans.position;
    }

    public Vector3 GetPosition()
    {
        // Returns Vector3.zero when any link is missing, so a car at the world origin and a car
        // not yet built look the same to callers.
        if (_carControl != null && _carControl.GetRenderCar() != null && _carControl.GetRenderCar()._carHandle != null)
            return _carControl.GetRenderCar()._carHandle.transform.position;
        else
            return Vector3.zero;
    }

    public void SetRotation(Transform trans)
    {
        _currentCharacterData._fQuaRotation = trans.rotation;
        _carControl.GetRenderCar()._carHandle.transform.rotation = trans.rotation;
    }

    public void DestroySelf()
    {
        // Only deactivates the handle's object; Clear is the path that destroys it.
        _carControl.GetRenderCar()._carHandle.transform.gameObject.SetActive(false); // use for node
    }

    virtual public void Clear()
    {
        // Event registrations are dropped before the transform checks, so they are removed even
        // when there is no object to destroy. Unity's Destroy then removes the object at the end
        // of the frame.
        EventManager.UnRegisterEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, _carControl);
        EventManager.UnRegisterEvent(eEventDefine.EventType_PreAccelerate, _carControl);
        Transform _trans = GetTransform();
        if (_trans == null)
        {
            return;
        }
        if (_trans.gameObject == null)
        {
            return;
        }
        UnityEngine.Object.Destroy(_trans.gameObject);
    }

    public int GetCarTableId()
    {
        // CharacterData.InitBase sets this to 0, and it stays 0 until the real table id is
        // assigned.
        return _CharacterData._DataRef._iCarTableId;
    }

    public TableCarData GetCarTable()
    {
        return TableInit.CarDataInfo[this.GetCarTableId()];
    }

    public int GetCarNum()
    {
        return _currentCharacterData._iCarNum;
    }

    public string GetCarEngineSoundName(int carTableID = -1)
    {
        // -1 means this character's own car: a call with no argument reads the entry for
        // GetCarTableId(), while a call with 7 reads entry 7.
        if (carTableID == -1)
            return _GetCarEngineSoundName(GetCarTableId());
        else
            return _GetCarEngineSoundName(carTableID);
    }

    private string _GetCarEngineSoundName(int carTableID)
    {
        return TableInit.CarDataInfo[carTableID]._strEngineSound;
    }

    /// <summary>
    /// 设置角色号
    /// </summary>
    /// <param name="iCarNum"></param>
    public void SetCarNum(int iCarNum)
    {
        _currentCharacterData._iCarNum = iCarNum;
    }

    /// <summary>
    /// 获取访问器
    /// </summary>
    public float PassLength
    {
        get
        {
            return _passLength;
        }
        set
        {
            _passLength = value;
        }
    }


    public int GetLapIndex()
    {
        return _currentCharacterData._iCurLapIndex;
    }

    /// <summary>
    /// 设置角色所在的圈数
    /// </summary>
    /// <param name="iIndex"></param>
	public void SetLapIndex(int iIndex)
    {
        // Work happens only when the lap changes. The top-bar lap display is refreshed only for
        // the local player and only if the fight panel exists. CharacterCurrentData.InitData
        // starts the lap at 1.
        if (_currentCharacterData._iCurLapIndex != iIndex)
        {
            _currentCharacterData._iCurLapIndex = iIndex;

            UIFightPanel fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
			
			if (IsMyself() && fightPanel != null)
            {
                fightPanel._topPack.UpdateLap();
            }
        }
    }

    public float GetCurSpeed()
    {
		// Returns 0 until both the render car and its physics exist; after that it returns the
		// physics ShowSpeed.
		if (_carControl.GetRenderCar() == null || _carControl.GetRenderCar()._carPhysics == null)
            return 0;
			
        return _carControl.GetRenderCar()._carPhysics.ShowSpeed;
    }

    /// <summary>
    /// 设置单人比赛中主角的速度
    /// + 加载比赛场景，执行逻辑之时
    /// </summary>
    /// <param name="fSpeed"></param>
    public void SetCurSpeed(float fSpeed)
    {
        float maxspeed = _CharacterData._DataRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_MaxSpeed);
        
        // Only the upper bound is enforced: with a max speed of 200, a request of 250 becomes 200,
        // while -10 passes through. The max comes from _DataRef, and InitNpc seeds it with 0, so
        // until it is filled any positive request becomes 0.
        if (fSpeed > maxspeed)
        {
            fSpeed = maxspeed;
        }

        _carControl.GetRenderCar()._carPhysics.m_Speed = fSpeed;
    }

	public void SetOneLapFinish()
    {
        // AI cars never play the lap sound, and it does not play after the race ends. The lap
        // voice cue is further limited to the local player.
        if (!IsAICar() && !bEndGame)
        {
            //背景音乐，完成一圈通知
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_lap_count);

            if (IsMyself() && !bEndGame)
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("完成一圈", 5, true));
            }
        }

        // The virtual hook runs before the statistics. After the race ends, the best-lap check
        // still runs, but CheckPefectSingleLap returns early.
        this.OnLapFinishEvent();

        // 计算最佳单圈圈速
        CheckBestSingleLap(_currentCharacterData._racerData.LastLapTime);
        // 陆地之王成就 检查完美单圈，需要在 计算最佳单圈圈速 之后使用
        CheckPefectSingleLap();
    }

    public int CalHitTotalTimes()
    {
        // Adds up four race totals. CheckPefectSingleLap treats any sum above 0 as a spoiled lap,
        // so unless these counters are reset between laps, one wall hit spoils every later lap.
        int totalTimes = 0;

        //时间点特殊处理
        totalTimes += _currentCharacterData._iTotal_TrafficControl;             //交通管制
        totalTimes += _currentCharacterData._iTotal_TrafficParalysis;           //交通瘫痪
        totalTimes += _currentCharacterData._iTotal_HitWall;                    //撞墙
        totalTimes += _currentCharacterData.hitBrake;                           //无采用喷气走刹车

        return totalTimes;
    }

    public void SetCarRanking(int iCarRank, bool finish = false)
    {
        // After the race ends, only a call with finish true can change the rank, and an unchanged
        // rank skips all work. The PVP ranking is rechecked for every character, but the top-bar
        // rank is refreshed only for the local player.
        if (bEndGame && !finish)
            return;
        if (_currentCharacterData._iCarRanking != iCarRank)
        {
            _currentCharacterData._iCarRanking = iCarRank;

            UIFightPanel fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();

            if (fightPanel == null)
                return;

            fightPanel.pvpRank.checkPVPRank();

            if(IsMyself())
                fightPanel._topPack.Update_Rank();
        }
    }

    public void SetNitro(bool isBlue)
    {
        if (isBlue)
        {
            // Blue and yellow counts are kept separately; CharacterCurrentData.GetValue type 38
            // returns their sum.
            _currentCharacterData.nitroBlue++;
        }
        else
        {
            _currentCharacterData.nitroYellow++;
        }
    }

    /// <summary>
    /// 设置角色排名
    /// </summary>
    /// <param name="irank"></param>
    /// <param name="time"></param>
    /// <param name="bPassLength"></param>
    public void SetRank(int irank, float time, bool bPassLength)
    {
        // Writes the rank directly, without SetCarRanking's end-of-race guard or UI refresh. A
        // positive time marks the car finished, and bPassLength picks where the time goes.
        // SetRank(2, 95.3f, false) stores 95.3 as the finish time and sets bFinishGame. SetRank(5,
        // 0, true) stores 0 in PassLength and leaves bFinishGame as it was.
        _currentCharacterData._iCarRanking = irank;
        if (time > 0)
        {
            // 玩家计时
            bFinishGame = true;
        }
        if (!bPassLength)
        {
            _currentCharacterData._fTotal_FinishMathTime = time;
        }
        else
        {
            PassLength = time;
        }
    }

    /// <summary>
    /// 获取排名位置
    /// </summary>
    public int GetCarRanking()
    {
        // A rank of 0 or less, the InitData value, falls back to the starting slot: spawnPoint 0
        // gives rank 1. InitRoleData must be set by then.
        if (_currentCharacterData._iCarRanking <= 0)
        {
            return InitRoleData.spawnPoint + 1;
        }
        return _currentCharacterData._iCarRanking;
    }

    virtual public float GetMaxAttributeValue(ECarAttributeType eCarType)
    {
        return _CharacterData._DataRef.GetMaxAttributeValue(eCarType);
    }

    public float GetCurrentN2O()
    {
        return _carControl.GetRenderCar()._carPhysics.NitrogenCurrent;
    }

    public void SetLocked(bool bisValue)
    {
        _carControl.GetRenderCar()._carPhysics.IsLocked = bisValue;
    }
    public void HitBrake()
    {
        _currentCharacterData.hitBrake++;
    }

    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    public float GetN2OPercentage()
    {
        // Current nitrogen divided by GetMaxNitrogen: 30 in a capacity of 100 gives 0.3.
        return GetCurrentN2O() / GetMaxNitrogen();
    }

    /// <summary>
    /// 获取比赛结束时间
    /// </summary>
    public float GetGamenEndTime()
    {
        return _currentCharacterData._fTotal_FinishMathTime;
    }

    public float GetMaxBestLap()
    {
        return _currentCharacterData._racerData.BestLapTime;
    }


    #region 氮气ATTR

    /// <summary>
    ///  初始最大氮气上限,根据阶段衰减
    /// </summary>
    public float GetMaxNitrogen()
    {
        // The car table's MaxN2O is used when present; the default nitrogen constant is used only
        // when no table entry is returned.
        if (GetCarTable() != null)
        {
            return GetCarTable().MaxN2O;
        }
        else
        {
            return TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_DefaultNitrogenMax);
        }
    }
    #endregion

    /// <summary>
    /// 计算最佳单圈圈速
    /// </summary>
    /// <param name="fTime"></param>
    protected void CheckBestSingleLap(float fTime)
    {
        // Only the local player's laps are compared with the match record. OnBestSingleCricle runs
        // only when the match reports a new best.
        if (!IsMyself())
            return;

        bool bIsNewRecord = _inControl._initMatch.CheckBestSingleLap(fTime);

        if (bIsNewRecord)
        {
            _carControl.OnBestSingleCricle();
        }
    }

    /// <summary>
    /// 陆地之王成就 完美单圈统计
    /// </summary>
    protected void CheckPefectSingleLap()
    {
        if (bEndGame)
            return;

        // A lap counts as perfect only when CalHitTotalTimes returns 0.
        bool isPefect = CalHitTotalTimes() <= 0;

        if (isPefect)
        {
            _currentCharacterData._iTotal_PefectSingleCricle++;
        }
    }
    public bool GetBool(int type)
    {
        // Only type 39 is answered; every other type returns false.
        switch (type)
        {
            case 39: // 是否完成比赛
                return bFinishGame;
        }
        return false;
    }
    public float GetValue(int param, int type)
    {
        // Achievement-condition queries get 1 or 0 through GetBool, so type 39 gives 1 once
        // bFinishGame is set. Any other param reads the counter for that type from
        // CharacterCurrentData: for example, 28 returns the finish time, and unknown types log an
        // error and return 0.
        if (param == (int)EParamType.AchieveConditionType)
        {
            if (this.GetBool(type))
                return 1;
            else
                return 0;
        }
        return _currentCharacterData.GetValue(type);
    }

    /// <summary>
    /// 获取玩家与某个关卡区域关系  0 区域外 1 区域内
    /// </summary>
    public EAreaState GetAreaState(EAreaType state)
    {
        // A type that was never set reads as Area_Out, the same as an explicit exit.
        if (this.eAreaState.ContainsKey(state))
        {
            return this.eAreaState[state];
        }
        return EAreaState.Area_Out;
    }

    /// <summary>
    /// 设置玩家与某个关卡区域关系  0 区域外 1 区域内
    /// </summary>
    public void SetAreaState(EAreaType type, EAreaState state)
    {
        // Adds the entry the first time and overwrites it after that, so each area holds one
        // state.
        if (this.eAreaState.ContainsKey(type))
        {
            this.eAreaState[type] = state;
        }
        else
        {
            this.eAreaState.Add(type, state);
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public void ClearAreaState()
    {
        // After clearing, GetAreaState reports Area_Out for every area.
        this.eAreaState.Clear();
    }

    // 获取角色transform
    public Transform GetTransform()
    {
        RenderCar rc = _carControl.GetRenderCar();
        // Returns null when either the render car or its handle is missing; Clear checks for that.
        if (rc == null)
            return null;
        GameObject carHand = _carControl.GetRenderCar()._carHandle;
        if (carHand == null)
            return null;

        return carHand.transform;
    }

    public Transform GetTargetTransf()
    {
        // Needs a transform that has a RankPanel child. Each call also resets that child's local
        // position to 1.6 above the car's origin.
        var tf = GetTransform().Find("RankPanel");
        tf.localPosition = new Vector3(0,1.6f,0);
        return tf;
    }

    public Transform GetCenterTransform()
    {
        // Reads _renderCar directly rather than through GetRenderCar, with no null checks.
        return _carControl._renderCar.mcCar.CarCenterTransform;
    }
    
    public Transform GetCombineCarRefTransform()
    {
        return _carControl._renderCar.mcCar.CarRfxCenterTransform;
    }
    
    // 获取物理属性的transform
    public CarPhysics GetCarPhysics()
    {
        return _carControl.GetRenderCar()._carPhysics;
    }
    
    public RenderCar GetRenderCar()
    {
        return _carControl.GetRenderCar();
    }

    public FlareSetup GetFlareSetup()
    {
        return _carControl.GetRenderCar()._FlareSetup;
    }
    public TableCarData GetTableCar()
    {
        // Same lookup as GetCarTable, using the table id from _DataRef.
        return TableInit.CarDataInfo[this._CharacterData._DataRef._iCarTableId];
    }
    #endregion //Instance Methods

}
