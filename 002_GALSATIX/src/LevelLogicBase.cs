/*
 * Runs one race match's lifecycle and is the base that concrete level types extend. Init clears
 * any previous match state, fetches the controller and models, and shuffles AI names and avatars.
 * It enters at once only when there is no load delay or a guide is running. LoadScene then builds
 * levelInfoData from the subclass-supplied sceneData, registers and creates every character, and
 * picks a rule class. LoadSceneFinish builds and post-initialises all cars before leaving the
 * loading screen. CalCarDecayAttr adjusts a car's attributes against the per-scene limits in
 * sceneParam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class LevelLogicBase
{
    /// <summary>
    /// LoadScene passes this to InitRuleInfo to choose the rule class, and any value without its
    /// own case falls back to Rule_JingSu.
    /// </summary>
    public abstract EMatchType GetLevelMatchType();

    public abstract int GetCurSceneId();

    public abstract string GetLevelName();

    public abstract string GetDefaultUI();

    /// <summary>
    /// 比赛的配置ID
    /// </summary>
    protected int iTableId { get; private set; }

    /// <summary>
    /// IN GAMING CONTROL
    /// </summary>
    protected InGamingControl inControl { get; private set; }

    /// <summary>
    /// 赛车属性
    /// </summary>
    protected PlayerAttriModel playerModel { get; private set; }

    /// <summary>
    /// 赛车数据管理
    /// </summary>
    protected SceneObjManagerModel sceneModel { get; private set; }

    /// <summary>
    /// talbe_sceneData
    /// </summary>
    protected Table_SceneData sceneData { get; set; }

    /// <summary>
    /// talbe_PvpSceneParam
    /// </summary>
    protected Table_PvpSceneParam sceneParam { get; set; }

    /// <summary>
    /// Competition Rule Class
    /// </summary>
    protected CompetitionRulesBase rulesBase { get; private set; }

    /// <summary>
    /// Player Info
    /// </summary>
    public LevelDetailInfo levelInfoData { get; protected set; }

    public ILevelResponse response { get; protected set; }
    /// <summary>
    /// iPrevEXP and iPrevLevel are a snapshot of the player's EXP and grade taken at the start of
    /// LoadScene. CheckPlayerLevelUp compares the current grade against this snapshot.
    /// </summary>
    public int iPrevEXP { get; private set; }
    public int iPrevLevel { get; private set; }

    /// <summary>
    /// Read once, in InitPlayerInfo, as the local player's spawn point. A subclass can set it in
    /// OnInitOtherPlayerInfo, which runs just before that read, and UnInit resets it to 0.
    /// </summary>
    protected int mySpwanPoint { get; set; }

    protected EGameMatchType eGameType { get; private set; }
    /// <summary>
    /// Delay in seconds, computed once by InitDelay in the constructor. UnInit does not reset it,
    /// so it stays the same across repeated Init calls on one instance.
    /// </summary>
    public float delayTime { get; private set; }


    public PlayerRankInfo mySelfRankInfo { get; protected set; }

    public List<StuntInfoUI> listStuntInfo { get; protected set; }

    /// <summary>
    /// 所有玩家信息
    /// </summary>
    public List<PlayerRankInfo> listAllCharacter { get; protected set; }

    public LevelLogicBase(EGameMatchType eType)
    {
        eGameType = eType;
        InitDelay();
    }

    /// <summary>
    /// 比赛流程初始化
    /// </summary>
    public void Init(int iTableId)
    {
        // Resetting first lets one instance be reused for another match without stale models,
        // rules or results leaking into it.
        UnInit();

        this.iTableId = iTableId;
        inControl = ControlManager.GetControl<InGamingControl>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        // Names and avatars are shuffled before OnInit and before any character is created. The AI
        // name pool is cleared again in LoadScene once NPCs exist.
        TableInit.AiName.RandomAIName();
        TableInit.Avatar.RandomAvtar();
        OnInit();

        // With a positive delay and no guide running, Enter is skipped here and must be called
        // later by the owner. For example, a configured 1500 ms gives 1.5 s, so entry is deferred.
        if (delayTime <= 0 || GuideStatic.IsGuiding())
        {
            Enter();
        }
    }

    /// <summary>
    /// 进入
    /// </summary>
    public void Enter()
    {
        OnEnter();
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    public void LoadScene()
    {
        // The snapshot is taken before any match result changes the player model, so the later
        // level-up check has a baseline to compare against.
        iPrevLevel = playerModel.m_baseInfo._PlayerGrade;
        iPrevEXP = playerModel.m_baseInfo._iPlayerEXP;
        // Needs sceneData assigned by a subclass beforehand; otherwise it logs an error and
        // levelInfoData stays null.
        InitSceneInfo();
        // Adds the local player's info to the scene model, so the loop below also creates the
        // local character alongside NPCs and other players.
        InitPlayerInfo();

        // Creates one character per registered player info according to its type; any type without
        // a case here is ignored.
        foreach (KeyValuePair<UInt64, PlayerInfoS> kvPairs in sceneModel.GetAllPlayerInfo())
        {
            switch (kvPairs.Value.eCharacterType)
            {
                case ECharacterBaseType.Character_Type_Me:
                    AddPlayerSelf(kvPairs.Value);
                    break;
                case ECharacterBaseType.Character_Type_Npc:
                    AddNPCPlayer(kvPairs.Value);
                    break;
                case ECharacterBaseType.Character_Type_Other:
                    AddOtherPlayer(kvPairs.Value);
                    break;
                default:
                    break;
            }
        }
        TableInit.AiName.ClearAIName();
        // The rule is chosen only after every character exists, and rules.Init runs before the
        // rule is handed to the in-game control.
        InitRuleInfo(GetLevelMatchType());

        sceneModel.LookCharacter = sceneModel._MySelf;
        OnLoadScene();
    }

    /// <summary>
    /// 场景加载完成
    /// </summary>
    public void LoadSceneFinish()
    {
        OnLoadSceneFinish();
        // Car numbers are the list indices, so the first character in GetAllCharacter gets 0.
        List<Character> characterList = sceneModel.GetAllCharacter();
        for (int index = 0, count = characterList.Count; index < count; index++)
        {
            characterList[index].SetCarNum(index);
            characterList[index].BuildRacingCar();
        }

        if (sceneModel.Observer != null)
        {
            sceneModel.Observer.BuildRacingCar();
        }
        // The racing manager receives the list only after every car, including the observer's, is
        // built, and PostInital runs only after that. This gives a two-pass order: build
        // everything, register it, then post-initialise.
        RacingManager.Instance.FillCharacterList(characterList);

        for (int index = 0, count = characterList.Count; index < count; index++)
        {
            characterList[index]._carControl.PostInital();
        }

        if (sceneModel.Observer != null)
        {
            sceneModel.Observer._carControl.PostInital();
        }

        // The loading UI is hidden and the prepare state is set last, once every car is fully
        // initialised.
        Singleton<SceneManager>.Instance.HideLoadingUI(true);
        inControl.SetPrePareGameState();
    }

    /// <summary>
    /// 异常退出(在没开始加载,或还未接收到结算数据时退出游戏)
    /// </summary>
    public void ExceptionExit()
    {
        // rulesBase exists only after LoadScene has run InitRuleInfo, so it may still be null here.
        if (rulesBase != null)
        {
            rulesBase.GameEnd();
        }
        OnExceptionExit();
    }

    /// <summary>
    /// 比赛结束
    /// </summary>
    public void GameEnd()
    {
        // Car and countdown sounds are stopped before the subclass hook runs its own end-of-game
        // logic.
        StopSound();
        OnGameEnd();
    }

    public void DriftAnimFinish()
    {
        OnDriftAnimFinish();
    }
    #region virtual function

    protected virtual void OnUnInit()
    { }

    protected virtual void OnInit()
    { }

    protected virtual void OnEnter()
    { }

    protected virtual void OnInitSceneInfo()
    { }

    protected virtual void OnInitOtherPlayerInfo()
    { }

    protected virtual void OnLoadScene()
    { }

    protected virtual void OnLoadSceneFinish()
    { }

    protected virtual void OnExceptionExit()
    { }

    protected virtual void OnGameEnd()
    { }

    protected virtual void OnDriftAnimFinish()
    { }

    #endregion

    /// <summary>
    /// Default ranking conversion; subclasses can override it to build rank entries differently.
    /// </summary>
    protected virtual PlayerRankInfo ToPlayerRank(Character character)
    {
        return GlobalUI.GetPlayerRank(character);
    }

    #region private function

    /// <summary>
    /// Clears every per-match field except delayTime and eGameType, which belong to the instance
    /// rather than to a match, then lets the subclass clear its own state.
    /// </summary>
    private void UnInit()
    {
        iTableId = 0;
        inControl = null;
        sceneModel = null;
        playerModel = null;
        rulesBase = null;
        sceneParam = null;
        sceneData = null;

        levelInfoData = null;
        listAllCharacter = null;

        mySelfRankInfo = null;
        listStuntInfo = null;
        response = null;

        iPrevLevel = 0;
        iPrevEXP = 0;

        mySpwanPoint = 0;

        OnUnInit();
    }

    private void InitSceneInfo()
    {
        if (sceneData == null)
        {
            CAppLogPrint.ErrorFormat("场景信息为空");
            return;
        }

        // A fresh LevelDetailInfo is built on each LoadScene; the constant-table values come
        // first, then per-scene values copied from sceneData.
        levelInfoData = new LevelDetailInfo();
        // [Match]{#0}
        levelInfoData.fGameStartAnimTime = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantID_Match_GameStartAnimTime);
        // [Match]{#1}
        levelInfoData.fMaxGameTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Match_MaxGameTime);
        // [Match]{#5}
        levelInfoData.fElimination_Delay = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Match_Elimination_Delay);
        // [Match]{#6}
        levelInfoData.fElimination_Loop = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Match_Elimination_Loop);
        // [Match]{#16}
        levelInfoData.iGameEndFrontWarnTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Match_JingSuEndFrontTime);

        levelInfoData._strSpwanPoints = sceneData._strSpwanPoints;
        levelInfoData._ePathDirection = sceneData._ePathDirection;
        levelInfoData._strStartWayPointName = sceneData._strStartWayPointName;
        levelInfoData._strEndWayPointName = sceneData._strEndWayPointName;
        levelInfoData._strRouteName = sceneData._sRouteName;
        levelInfoData._strNitroDataName = sceneData._sNitroDataName;
        // Clearing before AddRange makes the effect list match sceneData exactly instead of
        // accumulating entries.
        levelInfoData._listEffectInfo.Clear();
        levelInfoData._listEffectInfo.AddRange(sceneData._listEffectInfo);

        levelInfoData._strCarEnvTexture = sceneData._strCarEnvTexture;
        levelInfoData._nDayTime = sceneData._nDayTime;
        levelInfoData._strMiniMapName = sceneData._strMiniMapName;
        levelInfoData._strEndingCameraAnchorPoint = sceneData._strEndingCameraAnchorPoint;
        levelInfoData._strEndingDriftingAnchorPoint = sceneData._strEndingDriftingAnchorPoint;
        levelInfoData._nCheckPointFXIndex = sceneData._nCheckPointFXIndex;
        levelInfoData._strSceneAmbientSFX = sceneData._strSceneAmbientSFX;
        levelInfoData.listLevelSkill = sceneData._sceneSkillList;
        OnInitSceneInfo();
    }

    private void InitPlayerInfo()
    {
        // The subclass hook runs before the local player's info is built, so it can register other
        // players or set mySpwanPoint first.
        OnInitOtherPlayerInfo();
        PlayerInfoS playerSelf = new PlayerInfoS();
        playerSelf.InitDataMe(iTableId, mySpwanPoint);
        playerSelf.SetCharacterType(ECharacterBaseType.Character_Type_Me);
        sceneModel.AddPlayerInfo(playerSelf);
    }

    private void InitRuleInfo(EMatchType matchType)
    {
        switch (matchType)
        {
            case EMatchType.Match_Racing: rulesBase = new Rule_JingSu(); break;
            case EMatchType.Match_Elimination: rulesBase = new Rule_Elimination(); break;
            case EMatchType.Match_Quick: rulesBase = new QuickRule(); break;
            case EMatchType.Match_Timer: rulesBase = new Timer_Rule(); break;
            default: rulesBase = new Rule_JingSu(); break;
        }

        rulesBase.Init();

        // A null area check is still passed to SetAreaCheck, and only a non-null one registers its
        // events.
        IAreaCheck areaCheck = AreaCheckManager.GetAreaCheckControl(iTableId);
        if (areaCheck != null)
        {
            areaCheck.RegisterEvent();
        }

        inControl.SetAreaCheck(areaCheck);
        inControl._CompetitionRule = rulesBase;
    }

    public virtual bool CheckShowStar()
    {
        return false;
    }

    public virtual bool CheckIsShowEXP()
    {
        return false;
    }

    public virtual List<AddItemInfo> GetRewardItem()
    {
        // Returns null when there is no response or the reward list is missing or empty; otherwise
        // GlobalUI converts the rewards for display.
        if (response == null || response.listRewardItem == null || response.listRewardItem.Count < 1)
        {
            return null;
        }

        return GlobalUI.GetRewardItem(response.listRewardItem);
    }

    public virtual bool CheckBestSingleLap(float fTime)
    {
        return false;
    }

    #endregion

    public void GameStart()
    {

    }

    public virtual bool CheckGetReward()
    {
        if (response.listRewardItem != null && response.listRewardItem.Count > 0)
        {
            return true;
        }

        return false;
    }

    public bool CheckPlayerLevelUp()
    {
        // True only for a strictly higher grade than the snapshot taken in LoadScene, so an
        // unchanged grade gives false.
        if (playerModel.m_baseInfo._PlayerGrade > iPrevLevel)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 玩家数据按照点数排序
    /// </summary>
    /// <returns></returns>
    public List<PlayerRankInfo> GetAll()
    {
        return listAllCharacter;
    }

    /// <summary>
    /// 资源加载完对比数据
    /// </summary>
    /// <returns></returns>
    public List<PlayerRankInfo> InitLoadShow()
    {
        // Builds a rank entry for every character and sorts by iPrefPonints, highest first. For
        // example, points 1200, 900 and 1500 come out as 1500, 1200, 900.
        List<PlayerRankInfo> rankList = new List<PlayerRankInfo>();
        PlayerRankInfo rankInfo = null;
        for (int index = 0, count = sceneModel.GetAllCharacter().Count; index < count; index++)
        {
            rankInfo = GlobalUI.GetPlayerRank(sceneModel.GetAllCharacter()[index]);
            rankList.Add(rankInfo);
        }

        rankList.Sort((PlayerRankInfo t1, PlayerRankInfo t2) => { return t2.iPrefPonints.CompareTo(t1.iPrefPonints); });
        return rankList;
    }

    private void StopSound()
    {
        // Releases all car sound effects, then stops each of the two elimination countdown sounds
        // only if it is currently playing.
        Singleton<SoundManager>.Instance.StopAndReleaseAllCarSFX();
        if (Singleton<SoundManager>.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation_3210))
        {
            Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_countdown_elimanation_3210, false);
        }
        if (Singleton<SoundManager>.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation))
        {
            Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_countdown_elimanation, false);
        }

    }

    private void InitDelay()
    {
        // The constant string is parsed into a map from game type to a delay in milliseconds,
        // which is divided by 1000 to get seconds. For example, an entry of 2000 gives 2.0 s, and
        // a game type with no entry gives 0, so Init enters immediately.
        Dictionary<int, int> dataList = Utils.ToDicII(TableInit.ConstantData.GetStringConstantById(EConstant_ID.LoadDelayTime));
        int type = (int)eGameType;
        if (dataList.ContainsKey(type))
        {
            delayTime = dataList[type] / 1000.0f;
        }
        else
        {
            delayTime = 0;
        }
    }

    private void AddPlayerSelf(PlayerInfoS infoS)
    {
        // The local character is created only once; if it already exists, this infoS is ignored.
        Character_Me playMe = sceneModel._MySelf;
        if (playMe == null)
        {
            playMe = sceneModel.NewPlayerMe(infoS.ulPlayerId);
            // Ranking is the spawn point plus one, so spawn point 0 starts at rank 1.
            playMe.SetCarRanking(infoS.spawnPoint + 1);
            playMe.InitRacingCar(infoS);
        }
    }

    private void AddOtherPlayer(PlayerInfoS infoS)
    {
        Character_Other other = sceneModel.NewPlayerOther(infoS.ulPlayerId);
        other.SetCarControlMode(CarControl.ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_NET);
        other.InitRacingCar(infoS);
        // A disconnected remote player is marked as loaded right away, as NPCs always are.
        if (infoS.bNetdisConnect)
        {
            other.bLoadSceneOK = true;
        }
        other.SetCarRanking(infoS.spawnPoint + 1);
    }

    private void AddNPCPlayer(PlayerInfoS infoS)
    {
        Character_NPC npc = sceneModel.NewPlayerNPC(infoS.ulPlayerId);
        npc.InitRacingCar(infoS);
        npc.bLoadSceneOK = true;
        npc.SetCarRanking(infoS.spawnPoint + 1);
        npc.SetCarControlMode(CarControl.ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_AI);
    }

    /// <summary>
    /// Only the max speed, acceleration, controllability and N2O entries are carried into the
    /// result; other keys are dropped. The N2O entry reads temp's max speed entry, so a map with
    /// N2O but no max speed throws KeyNotFoundException.
    /// </summary>
    public Dictionary<ECarAttributeType, float> CalCarDecayAttr(Dictionary<ECarAttributeType, float> temp, PlayerInfoS infoS)
    {
        Dictionary<ECarAttributeType, float> dicDecay = new Dictionary<ECarAttributeType, float>();
        foreach (KeyValuePair<ECarAttributeType, float> kv in temp)
        {
            if (kv.Key == ECarAttributeType.EAttribute_MaxSpeed)
            {
                dicDecay.Add(kv.Key, GetMaxSpeed(kv.Value, infoS));
            }
            else if (kv.Key == ECarAttributeType.EAttribute_ACC)
            {
                dicDecay.Add(kv.Key, GetMaxACC(kv.Value, infoS));
            }
            else if (kv.Key == ECarAttributeType.EAttribute_Controllability)
            {
                dicDecay.Add(kv.Key, GetMaxControl(kv.Value, infoS));
            }
            else if (kv.Key == ECarAttributeType.EAttribute_N2O)
            {
                dicDecay.Add(kv.Key, GetMaxN2O(kv.Value, temp[ECarAttributeType.EAttribute_MaxSpeed], infoS));
            }
        }

        return dicDecay;
    }

#region 赛车基础

    /// <summary>
    /// Returns the input unchanged when sceneParam is null. Otherwise it adds a table offset and
    /// compresses any overshoot past the scene limits with a power curve. For example, sceneMax
    /// 200, input 190 and offset 26 give 216; with an exponent of 0.5 the result is 200 + 16^0.5 =
    /// 204.
    /// </summary>
    private float GetMaxSpeed(float playerMax, PlayerInfoS infoS)
    {
        if (sceneParam == null)
        {
            return playerMax;
        }
        float minMaxSpeedAlpha = TableInit.ConstantData.GetFloatConstantById((EConstant_ID)206);
        float maxSpeedAlpha = TableInit.ConstantData.GetFloatConstantById((EConstant_ID)207);

        //最大速度
        float maxSpeed = TableInit.pvpScene.GetMaxSpeedDecay(sceneParam, infoS.iPrefPoints, infoS.dicAttr[ECarAttributeType.EAttribute_MaxSpeed], infoS.dicAttr[ECarAttributeType.EAttribute_N2O]);
        float sceneMax = sceneParam.sceneMaxSpeed;
        float sceneMin = sceneParam.sceneMinSpeed;
        playerMax = playerMax + maxSpeed;

        //限制后的数
        if (playerMax > sceneMax)
        {
            playerMax = sceneMax + Mathf.Pow((playerMax - sceneMax), maxSpeedAlpha);
        }
        else if (playerMax < sceneMin)
        {
            // Below the minimum the shortfall is compressed the same way; for example, sceneMin
            // 100, a value of 91 and an exponent of 0.5 give 100 − 3 = 97.
            playerMax = sceneMin - Mathf.Pow((sceneMin - playerMax), minMaxSpeedAlpha);
        }
        return playerMax;
    }

    private float GetMaxACC(float acc1, PlayerInfoS infoS)
    {
        // The offset comes from the PVP scene table using this player's points and their max speed
        // and N2O attributes, like the other attribute adjustments.
        float acc = TableInit.pvpScene.GetMaxACC(sceneParam, infoS.iPrefPoints, infoS.dicAttr[ECarAttributeType.EAttribute_MaxSpeed], infoS.dicAttr[ECarAttributeType.EAttribute_N2O]);
        float sceneMax = sceneParam.sceneMaxAcc;
        float sceneMin = sceneParam.sceneMinAcc;
        float result = acc1 + acc;
        if (result <= sceneMax)
        {
            result = sceneMax;
        }
        else if (result >= sceneMin)
        {
            result = sceneMin;
        }
        return result;
    }

    /// <summary>
    /// Controllability gets the table offset added with no limit applied.
    /// </summary>
    private float GetMaxControl(float control, PlayerInfoS infoS)
    {
        float value = TableInit.pvpScene.GetMaxControl(sceneParam, infoS.iPrefPoints, infoS.dicAttr[ECarAttributeType.EAttribute_MaxSpeed], infoS.dicAttr[ECarAttributeType.EAttribute_N2O]);
        return control + value;
    }

    /// <summary>
    /// Returns the N2O speed bonus relative to the adjusted top speed rather than an absolute
    /// speed. playerMax is the raw max speed, which is run through GetMaxSpeed so the base matches
    /// the max speed entry.
    /// </summary>
    private float GetMaxN2O(float n2oSpeed, float playerMax, PlayerInfoS infoS)
    {
        float n2oAlpha = TableInit.ConstantData.GetFloatConstantById((EConstant_ID)208);

        float sceneMax = sceneParam.sceneN2OSpeed;
        float n2oDecay = TableInit.pvpScene.GetMaxN2O(sceneParam, infoS.iPrefPoints, infoS.dicAttr[ECarAttributeType.EAttribute_MaxSpeed], infoS.dicAttr[ECarAttributeType.EAttribute_N2O]);
        float init = GetMaxSpeed(playerMax, infoS);
        float currentSpeed = init + n2oSpeed + n2oDecay;
        if (currentSpeed <= sceneMax)
        {
            return n2oSpeed + n2oDecay;
        }

        // Past sceneN2OSpeed the excess is compressed, and the bonus is the capped total minus the
        // base. For example, a base of 204, N2O 30 and offset 6 give 240; with sceneMax 230 and an
        // exponent of 0.5 this is about 233.16, a bonus of about 29.16.
        currentSpeed = sceneMax + Mathf.Pow((currentSpeed - sceneMax), n2oAlpha);

        return currentSpeed - init;
    }
    #endregion
}
