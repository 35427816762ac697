/*
 * Controls the local player's car. `InitRacingCar` fills `Data_Me` from the current car item, or
 * from the AI level table for the guide car. It also sets observer mode and loads skills. Each
 * `Update` feeds operation-control input into `_carControl`, expires timed states and resets a car
 * that has fallen below the track. `AddStateWait` and `CheckStateFinish` form a timed state queue:
 * an entry lives 2 seconds past its latest add and posts begin and end events outside PVP.
 * `InitRacingCar` must run before `BuildRacingCar` and `GetAllNeedResID`, because they read
 * `teamColor` and `carItem_me` that it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 自己类型数据
/// </summary>
public class Character_Me : Character
{
    // 是否开始时间缩放
    private bool bStartTimeScale = false;

    //状态等待器
    private Dictionary<ECarControlType, StateWaitInfo> dicStateWait = new Dictionary<ECarControlType, StateWaitInfo>();

    // 临时集合
    private List<ECarControlType> listTmpDel;

    // 高速转弯的横滚状态
    public bool _bHorizontolRollState { get; private set; }

    /// <summary>
    /// Created only by `BuildRacingCar` when the team is not neutral, so it stays null for
    /// observers, and every use checks for null.
    /// </summary>
    public CameraBlurEffect _cameraBlurEffect { get; private set; }

	/// <summary>
	/// Fetched once in the constructor; `UpdateControl` tolerates null, but `InitRacingCar`,
	/// `GameEnd` and `CheckIsShowBevEff` dereference it directly.
	/// </summary>
	private InGamingControl inControl;

	/// <summary>
	/// Assigned only on the non-guide path of `InitRacingCar`; the non-guide branch of
	/// `GetAllNeedResID` enumerates it.
	/// </summary>
	private CarItem carItem_me;

	/// <summary>
	/// Lazily filled by `UpdateControl` on the first frame that input is applied.
	/// </summary>
	public FlareSetup flare { get; private set;}

    private CSkillManager m_SkillManager = new CSkillManager();
    /// <summary>
    /// Returns null after `Clear`, because `Clear` drops the manager.
    /// </summary>
    public CSkillManager SkillManager
    {
        get { return m_SkillManager; }
    }

	// Use this for initialization
	public Character_Me()
	{
		inControl = ControlManager.GetControl<InGamingControl> ();
	}

    /// <summary>
    /// Releases the blur effect before nulling it, so the effect is disposed once and later
    /// `GameEnd` calls skip it.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        if (_cameraBlurEffect != null)
            _cameraBlurEffect.Release();
        _cameraBlurEffect = null;
        m_SkillManager = null;
    }

    public override ECharacterBaseType Get_ObjectType()
    {
        return ECharacterBaseType.Character_Type_Me;
    }

    /// <summary>
    /// Input is applied before expired states are finished, and the fall check runs last.
    /// </summary>
    public override void Update()
    {
        base.Update();
		UpdateControl();

		// 状态结束检测(计时类)
		CheckStateFinish ();

        CheckCarIsFall();
    }

    public override bool IsCanSelect()
    {
        return false;
    }

    /// <summary>
    /// 初始化染色车
    /// </summary>
    /// <param name="initData"></param>
    public override void InitRacingCar(PlayerInfoS initData)
    {
        // base
        base.InitRacingCar(initData);

        // me
        Data_Me pdata = _CharacterData._DataRef as Data_Me;
        // Stored before the branch because the guide path indexes `AILevels` with this id.
        pdata._AiTableId = initData.iAiTableId;
        if (!IsGuideCar())
        {
            carItem_me = ModelManager.GetModel<PlayerAttriModel>().GetCurCarItem();
            pdata.uRelateCarItemId = carItem_me.UniqueID;
            pdata._iCarTableId = carItem_me.GetItemTableId();
            pdata._dicCarAttribute = initData.dicAttr;
        }
        else
        {
            // 新手引导车信息
            pdata._iCarTableId = TableInit.AILevels[pdata._AiTableId]._CarDataID;
            pdata._dicCarAttribute = TableInit.AILevels[pdata._AiTableId]._dicAttributeValue;
            pdata.uRelateCarItemId = 0;
        }

        //OB 模式
        ConfigData.bMySelfIsOB = false;
        // Observer mode sets the team to neutral. That makes `UpdateControl` ignore input and
        // makes `BuildRacingCar` skip the base build and blur setup.
        if (InitRoleData.isObserver)
        {
            teamColor = ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL;
            _carControl.SetCtrlMode(CarControl.ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_OBSERVER);
            Shader.SetGlobalFloat("shadowLerpValue", 1);
            ConfigData.bMySelfIsOB = true;
        }

        // Owner is set before any `AddSkill` call, so added skills already have their owner.
        SkillManager.Owner = this;

        if (!Utils.IsListNullOrEmpty<int>(initData.listCarSkills))
        {
            foreach (int nSkill in initData.listCarSkills)
            {
                SkillManager.AddSkill(nSkill);
            }
        }

        // Level skills are added after the car's own skills; both lists are skipped when null or
        // empty.
        List<int> licLevelSkillIDs = inControl._initMatch.levelInfoData.listLevelSkill;
        if (!Utils.IsListNullOrEmpty<int>(licLevelSkillIDs))
        {
            foreach (int nSkillID in licLevelSkillIDs)
            {
                SkillManager.AddSkill(nSkillID);
            }
        }
    }

    public override bool BuildRacingCar()
    {
        // Called for every team; the result is null-checked only in the neutral branch.
        Transform camerafollow = _carControl.GetRenderCar().SetCameraFollow();
        if (teamColor != ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL)
        {
            base.BuildRacingCar();
            _cameraBlurEffect = new CameraBlurEffect();
            _cameraBlurEffect.Init(camerafollow);
        }
		else
		{
			// For a neutral (observer) car, both screen effects on the follow camera are turned
			// off instead of creating the blur effect.
			if(camerafollow)
				camerafollow.GetComponent<CarMotionBlur>().enabled = false;
			if(camerafollow)
				camerafollow.GetComponent<CarBrokenScreenEffect>().enabled = false;
		}
		return true;
    }

    public override List<int> GetAllNeedResID(bool bisLoading)
    {
        // Adds this car's cosmetic resource ids to the base list, keeping only positive ids. For
        // the guide car, every slot from BodyKit up to, but excluding, Max must exist in the AI
        // table dictionaries, or the indexer throws.
        List<int> listResId = base.GetAllNeedResID(bisLoading);
        if (IsGuideCar())
        {
            Data_Me pdata = _CharacterData._DataRef as Data_Me;
            TableAILevels ailevel = TableInit.AILevels[pdata._AiTableId];
            for (EEquipFacade_Slot i = EEquipFacade_Slot.EFacadeSlot_BodyKit; i < EEquipFacade_Slot.EFacadeSlot_Max; ++i)
            {
                if (ailevel._dicEquipFacadeData[i] > 0)
                {
                    listResId.Add(ailevel._dicEquipFacadeData[i]);
                }
            }
            for (EApplique_PosType i = EApplique_PosType.EApplique_CarAll; i < EApplique_PosType.EApplique_Max; ++i)
            {
                if (ailevel._dicAppliqueCurrent[i] > 0)
                {
                    listResId.Add(ailevel._dicAppliqueCurrent[i]);
                }
            }
            // The paint color id is added only outside loading; both branches follow this rule.
            if (!bisLoading)
            {
                listResId.Add(ailevel._iCurrentColorID);
            }
        }
        else
        {
            Data_Me pdata = _CharacterData._DataRef as Data_Me;
            foreach (var data in carItem_me.DicFacadeEquipSlot)
            {
                if (data.Value > 0)
                {
                    listResId.Add(data.Value);
                }
            }

            foreach (var data in carItem_me.DicCurrentAppliqueID)
            {
                if (data.Value > 0)
                {
                    listResId.Add(data.Value);
                }
            }

            if (!bisLoading)
            {
                listResId.Add(carItem_me.CurrentColorIndex);
            }
        }
        return listResId;
    }

    /// <summary>
    /// 游戏结束状态
    /// </summary>
    /// <param name="totalTime">总共时间</param>
    public override void GameEnd(float totalTime, bool isFinish)
    {
        base.GameEnd(totalTime, isFinish);
        // Outside PVP the physics is locked, and `UpdateControl` then returns before applying
        // input. In PVP the control-style callback is invoked with (true, true) if one is
        // registered.
        if(!inControl.pvpControl.IsPVPMode)
        {
            _carControl.GetRenderCar()._carPhysics.IsLocked = true;
        }
        else
        {
            if (SwitchingControlStyleAction != null)
            {
                SwitchingControlStyleAction(true , true);
            }
        }

        if (_cameraBlurEffect != null)
        {
            _cameraBlurEffect.StopPefectNitrogen(); // 结束氮气
            _cameraBlurEffect.StopHighSpeedBlur(); // 结束疾行
        }
    }

	private bool IsGuideCar()
	{
		return InitRoleData.bGuideCar;
	}

    public void setHorizontalState(bool state)
    {
        _bHorizontolRollState = state;
    }

    /// <summary>
    /// 和AI的碰撞的TimeScale特效需求
    /// </summary>
    /// <param name="other"></param>
    public void OnCollisionEnter(Collision other)
    {
        // Only collisions with a `CarPhysics` flagged as AI raise the flag; anything else,
        // including objects without `CarPhysics`, is ignored.
        CarPhysics cp = other.gameObject.GetComponent<CarPhysics>();
        if (cp == null || !cp.IsAI)
        {
            return;
        }
        bStartTimeScale = true;
    }
    public void OnCollisionExit(Collision other)
    {
        if (!bStartTimeScale)
        {
            return;
        }
        bStartTimeScale = false;
    }

    /// <summary>
    /// 更新时间缩放
    /// </summary>
    /// <param name="timeScale"></param>
    /// <param name="delay"></param>
    public void UpdateTimeScale(float timeScale, float delay)
    {
        // Changes the global `Time.timeScale`. Overlapping calls each schedule their own reset to
        // 1, so the first reset to fire ends every slowdown.
        Time.timeScale = timeScale;
        vp_Timer.In(delay, delegate()
        {
            Time.timeScale = 1;
        }, null);
    }

    /// <summary>
    /// 新增状态
    /// </summary>
    /// <param name="type"></param>
    /// <param name="curValue"></param>
    /// <param name="bClear"></param>
    public void AddStateWait(ECarControlType type, float curValue, bool bClear = false)
    {
        // For an existing entry, the value accumulates and the end time moves to now plus 2.
        // Example: add 3 at t=10, then 2 at t=11, gives a value of 5 ending at 13. With `bClear`,
        // the value restarts from the new amount. Only a new entry posts the begin event.
        StateWaitInfo info = null;
        // 如果已经有同类型的情况，刷新次数及时间
        if (dicStateWait.ContainsKey(type))
        {
            info = dicStateWait[type];
            info.fLateTime = Time.time;
            if (bClear == true)
            {
                info.fCurValue = 0;
            }
            info.fCurValue += curValue;
            info.fEndTime = info.fLateTime + 2;
        }
        else
        {
            info = new StateWaitInfo();
            info.fLateTime = Time.time;
            info.fCurValue += curValue;
            info.fEndTime = info.fLateTime + 2;
            info.eControlType = type;
            dicStateWait.Add(type, info);

            UpdateStateBegin(info);
        }
    }

    /// <summary>
    /// 获得状态值
    /// </summary>
    public float GetStateValue(ECarControlType type)
    {
        // Returns -1 when no entry of that type is pending, so callers can tell absence from a
        // zero value.
        if (!dicStateWait.ContainsKey(type))
        {
            return -1;
        }
        return dicStateWait[type].fCurValue;
    }

    #region Private Method
    /// <summary>
    /// 状态结束检测
    /// </summary>
    private void CheckStateFinish()
    {
        if (dicStateWait.Count <= 0)
        {
            return;
        }
        // Expired types are collected first and removed afterwards, because removing from the
        // dictionary while enumerating `Values` would throw.
        listTmpDel = new List<ECarControlType>();
        foreach (StateWaitInfo info in dicStateWait.Values)
        {
            if (Time.time > info.fEndTime)
            {
                // The end event is posted before removal, one per expired entry.
                UpdateStateFinish(info);
                listTmpDel.Add(info.eControlType);
            }
        }

        foreach (var iter in listTmpDel)
        {
            dicStateWait.Remove(iter);
        }
        listTmpDel.Clear();
    }

    /// <summary>
    /// 横向失控后续状态
    /// </summary>
    private void UpdateStateBegin(StateWaitInfo info)
    {
        // In PVP no begin event is posted, but the entry is still tracked and expires normally.
        if (!CheckIsShowBevEff())
        {
            return;
        }

        CarControlParam param = new CarControlParam();
        param._eType = info.eControlType;
        param._bActionBegin = true;
        param._bActionEnd = false;
        EventManager.PostEvent(eEventDefine.EventType_CarRacing, param);
    }

    private void UpdateStateFinish(StateWaitInfo info)
    {
        if (!CheckIsShowBevEff())
        {
            return;
        }

        CarControlParam param = new CarControlParam();
        param._eType = info.eControlType;
        param._bActionBegin = false;
        param._bActionEnd = true;
        EventManager.PostEvent(eEventDefine.EventType_CarRacing, param);
    }

    /// <summary>
    /// 检测是否显示效果(目前3V3暂不需要)
    /// </summary>
    private bool CheckIsShowBevEff()
    {
        if (inControl.pvpControl.IsPVPMode)
        {
            return false;
        }
        return true;
    }

	private void UpdateControl()
	{
        // Input is ignored until init finishes, for neutral (observer) cars, and when no operation
        // control is present.
        if (inControl == null || inControl.mOperationControl == null || !initFinish || teamColor == ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL)
            return;

        if(_carControl.GetRenderCar()._carPhysics.IsLocked)
        {
            return;
        }

        // Steering is applied every frame, before throttle and nitro.
        _carControl.SetSteering(inControl.mOperationControl.GetOperationMode(), inControl.mOperationControl.GetHorizontalValue());
            
        if(flare == null)
            flare = this.GetFlareSetup();


        //设置油门
        if(inControl.mOperationControl.GetBrakeValue() > 0)
            _carControl.SetAccelectionValue(-1f);
        else if (inControl.mOperationControl.GetGasValue() > 0 )
			_carControl.SetAccelectionValue(1f);
		else
			_carControl.SetAccelectionValue(0f); 

		//设置氮气
		_carControl.SetIsNitro(inControl.mOperationControl.GetNitrogenValue());
	}

    // 车子飞出去之后，处理恢复
    private void CheckCarIsFall()
    {
        // Runs every frame; a car below y = -100 gets the warning dialog and `OnResetCar`.
        GameObject objcar = _carControl.GetRenderCar()._carHandle;
        if (objcar == null)
        {
            return;
        }
        if (objcar.transform.position.y < -100)
        {
            UIPublicManager.OpenDialogWarnText("FightPanel_tip_CarPoHuai");
            _carControl.OnResetCar();
        }
    }

    /// <summary>
    /// 通过各自的ID读取属性
    /// </summary>
    private bool CalculateAttribute(int iCarTableId, int iAiTable)
    {
        // Looks up the car table entry, so an unknown car id throws. Each attribute from MaxSpeed
        // up to, but excluding, Max is copied from the AI table, defaulting to 0 when absent. The
        // method returns false in every case.
        TableCarData cdata = TableInit.CarDataInfo[iCarTableId];
        TableAILevels ainpc = TableInit.AILevels[iAiTable];
        // 进行属性计算 （需要衡量）
        for (ECarAttributeType i = ECarAttributeType.EAttribute_MaxSpeed; i < ECarAttributeType.EAttribute_Max; ++i)
        {
            float fValue = 0;
            ainpc._dicAttributeValue.TryGetValue(i, out fValue);
            (_CharacterData._DataRef as Data_Me)._dicCarAttribute[i] = fValue;
        }

        return false;
    }
    #endregion
}

/// <summary>
/// `fLateTime` is the time of the latest add, and `fEndTime` is that time plus 2 seconds;
/// `CheckStateFinish` compares `Time.time` against `fEndTime`.
/// </summary>
public class StateWaitInfo
{
    public float fLateTime;
    public float fCurValue;
    public float fEndTime;
    public bool bEndFlag = false;
    public ECarControlType eControlType;
}
