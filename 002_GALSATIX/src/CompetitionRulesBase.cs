/*
 * Runs one race: it sets up from the level data, moves the match through its states each frame,
 * decides when racers and the local player are finished, and ranks the results. Init must run
 * first because it fills the controller, model and player references that every later call uses.
 * After that, GameStart starts the real-time clock, and Logic is called once per frame and sends
 * each state to a virtual hook that subclasses override. Ending goes through SetCharacterScore or
 * FinishGame, then IsGameEnd, and finally GameEnd, which stops the clock through isGameFinish.
 * Elapsed time is measured with the real-time clock minus paused spans, so OS suspensions on
 * phones are not counted.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GALSATIX;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for the rules of each match type; subclasses supply GetEnumGameMode and override the
/// Match* hooks and the virtual checks.
/// </summary>
public abstract class CompetitionRulesBase
{
    //启动时间
    protected ObscuredFloat m_fPrepareTime_Start;
    //游戏时间
    protected ObscuredFloat m_fGamePassedTime;
    //游戏总时间
    protected ObscuredFloat m_fGameAllTime;
    //游戏过程中的状态
    protected EMatchState_Type _eGameState;
    //总圈数
    protected int m_iMaxLapNum;
    //是否已经播放过开始摄像机动画
    public bool m_bPlayStartMovingAni;
    //是否开始倒计时
    protected bool bIsOpenTimer = false;
    //几秒后结束
    protected int _iEndTimer;

    protected CompetitionRulesBase()
    {

    }
    /// <summary>
    /// Tells the caller which match mode these rules implement.
    /// </summary>
    public abstract EMatchType GetEnumGameMode();
    public EMatchState_Type GameState
    {
        get
        {
            return _eGameState;
        }
        set
        {
            _eGameState = value;
        }
    }
    public int GetMaxLapNum()
    {
        return m_iMaxLapNum;
    }

    public ObscuredFloat GetPrepareTime()
    {
        return m_fPrepareTime_Start;
    }

    #region 属性

    /// <summary>
    /// These references are filled only by Init, so calling other members before Init finds them
    /// null.
    /// </summary>
    public InGamingControl inControl { get; private set; }
    public Character_Me mySelf { get; private set; }
    public SceneObjManagerModel sceneModel { get; private set; }
    public PVPManagerControl pvpControl { get; private set; }
    /// <summary>
    /// allPlayerCount is the racer count at Init; curPlayerCount counts down as racers get a score,
    /// and SetCharacterScore keeps it from going below zero.
    /// </summary>
    public int allPlayerCount { get; private set; }
    public int curPlayerCount { get; private set; }
    public ObscuredFloat fEndTimer { get; protected set; }
    protected UIFightPanel fightPanel { get; private set; }
    //由于手机会概率性暂停游戏，故使用真实时间
    private ObscuredFloat realGameStartTime;
    /// <summary>
    /// Total real seconds spent paused; GameUnPause adds to it and GamePassedTime subtracts it.
    /// </summary>
    private ObscuredFloat realGamePauseTotalTime;
    /// <summary>
    /// Zero means no pause is open; GameUnPause depends on that to ignore an unpause that has no
    /// matching pause.
    /// </summary>
    private ObscuredFloat realGamePauseStartTime;
    private ObscuredFloat realGameEndTime;

    /// <summary> 游戏经过时间 </summary>
    public ObscuredFloat GamePassedTime
    {
        // Before the end it uses the current real time and afterwards the stored end time, so the
        // value stops growing once GameEnd runs. Example: start 10, now 70, paused 5 gives 55
        // seconds.
        get
        {
            if (isGameFinish)
                return realGameEndTime - realGameStartTime - realGamePauseTotalTime;
            else
                return Time.realtimeSinceStartup - realGameStartTime - realGamePauseTotalTime;
        }
    }

    /// <summary>
    /// Resets the per-race state and reads the lap count, start animation time and time limit from
    /// the level data. It always returns 0.
    /// </summary>
    public virtual int Init()
    {
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        mySelf = sceneModel._MySelf;
        _eGameState = EMatchState_Type.MatchState_Waiting;
        m_fGamePassedTime = 0f;
        m_bPlayStartMovingAni = false;
        allPlayerCount = inControl.GetCharacterCount();
        curPlayerCount = allPlayerCount;
        m_iMaxLapNum = inControl._initMatch.levelInfoData._iCircleNum;
        m_fPrepareTime_Start = inControl._initMatch.levelInfoData.fGameStartAnimTime;
        m_fGameAllTime = inControl._initMatch.levelInfoData.fMaxGameTime;
        // The PVP scene-viewing limit is read as an int constant and compared with prepareTime in
        // PrepareGame.
        maxPrepareTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.PVPWait_MaxPrepareTime);
        bEnterScene = false;
        prepareTime = 0;

        isGameFinish = false;
        return 0;
    }

    /// <summary>
    /// 游戏正式开始
    /// </summary>
    public void GameStart()
    {
        _eGameState = EMatchState_Type.MatchState_Playing;
        // The real-time clock starts here, not in Init, so the preparation phase is not counted in
        // GamePassedTime.
        realGameStartTime = Time.realtimeSinceStartup;
        fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        foreach (Character petRole in inControl.sceneModel.GetAllCharacter())
        {
            // Observers are skipped so they get no lap index and stay as they are.
            if (petRole.IsObserver())
                continue;
            petRole.SetLapIndex(1);
            petRole.SetLocked(false);
            petRole.SetCurSpeed(0);
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameEnd()
    {
        // This must be set before anything reads GamePassedTime, because it switches that value to
        // the frozen end time.
        isGameFinish = true;
        realGameEndTime = Time.realtimeSinceStartup;
        _eGameState = EMatchState_Type.MatchState_End;
        // Outside PVP, racers who have not finished get a finish time made up by CalGameEndTime.
        if (!pvpControl.IsPVPMode)
            CalGameEndTime();

        // The panel is released so OverTimeError can no longer reach it.
        fightPanel = null;
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void GamePause()
    {
        realGamePauseStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 解除游戏暂停
    /// </summary>
    public void GameUnPause()
    {
        if (realGamePauseStartTime <= 0) //暂停时间未初始化
            return;

        // Example: pause at 100, unpause at 112 adds 12 seconds. The start is then reset to 0 so a
        // second unpause adds nothing.
        realGamePauseTotalTime += (Time.realtimeSinceStartup - realGamePauseStartTime);
        realGamePauseStartTime = 0;
    }

    public virtual int GetAllCar()
    {
        return allPlayerCount;
    }

    #endregion

    #region 游戏状态切换方法

    /// <summary>
    /// 倒计时结束
    /// </summary>
    public void CountDownFinish()
    {
        // The countdown is over, so the prepare time is zeroed before the start hook and the
        // controller's own GameStart run.
        m_fPrepareTime_Start = 0f;
        OnMatachStart();
        inControl.GameStart();
        CAppLogPrint.DebugFormat("game_starttttttt");
    }

    //PVP用
    private float prepareTime = 0;
    private float maxPrepareTime = 0;
    private bool bEnterScene;
    /// <summary>
    /// Runs every frame while preparing. In PVP, once the time spent viewing the scene exceeds
    /// maxPrepareTime, it shows a warning and leaves the room one second later. bEnterScene makes
    /// this happen only once.
    /// </summary>
    public void PrepareGame()
    {
        prepareTime += Time.deltaTime;

        if (pvpControl.IsPVPMode
            && !bEnterScene
            && prepareTime > maxPrepareTime)
        {
            bEnterScene = true;
            CAppLogPrint.ErrorFormat("场景浏览超过的限制时间");
            UIPublicManager.OpenDialogWarnText("WarnText_PVP_LongLook");
            vp_Timer.In(1, () =>
            {
                pvpControl.OnExitHall();
            });        //1s后直接退出房间
        }
    }

    #region 游戏逻辑主循环

    /// <summary>
    /// Per-frame state machine; it does nothing after End or Quit and always returns 0.
    /// </summary>
    public int Logic()
    {
        // 游戏结束不接受消息
        if (IsGameOver())
            return 0;

        float fDelta = Time.deltaTime;

        switch (GameState)
        {
            case EMatchState_Type.MatchState_Prepare:
                // The flag makes the camera switch and the pre-race animation run only on the
                // first Prepare frame.
                if (!m_bPlayStartMovingAni)
                {
                    SingletonManagers.InGameMainCamera.enabled = true;
                    m_bPlayStartMovingAni = true;
                    inControl.PlayBeforeAnimation();
                }
                PrepareGame();
                break;
            case EMatchState_Type.MatchState_Playing:
                {
                    // This counter adds up scaled frame deltas and is separate from the real-time
                    // GamePassedTime. CalGameEndTime and FinishGame use this counter.
                    m_fGamePassedTime += fDelta;
                    float curSpeed = mySelf.GetCurSpeed();
                    // Keeps the highest speed the local player reached during the race.
                    if (curSpeed > mySelf._currentCharacterData._fMaxSpeed)
                    {
                        mySelf._currentCharacterData._fMaxSpeed = curSpeed;
                    }
                    OnMatchPlaying();
                }
                break;

            case EMatchState_Type.MatchState_Pause:
                OnMatchPause();
                break;

            case EMatchState_Type.MatchState_End:
                OnMatchEnd();
                break;
        }

        return 0;
    }

    /// <summary>
    /// 设置角色的成绩
    /// </summary>
    /// <param name="character"></param>
    /// <param name="time"></param>
    public void SetCharacterScore(Character character, float time)
    {
        // The counter drops only on a racer's first score, so scoring the same racer twice does
        // not count twice.
        if (!character.bEndGame)
        {
            curPlayerCount--;
            if (curPlayerCount <= 0)
                curPlayerCount = 0;
        }

        character.GameEnd(time, true);
        // Checks after every score whether the local player's end should end the game.
        IsGameEnd();
    }

    /// <summary> 玩家突然掉线了 </summary>
    public virtual void NetDisConnect(Character character)
    {

    }

    /// <summary>
    /// 游戏是否已经结束或退出
    /// </summary>
    /// <returns></returns>
    public bool IsGameOver()
    {
        if (_eGameState == EMatchState_Type.MatchState_End || _eGameState == EMatchState_Type.Quit)
            return true;
        return false;
    }

    /// <summary>
    /// 玩家是否正常离开游戏的
    /// </summary>
    /// <returns></returns>
    public bool IsQuit()
    {
        if (_eGameState == EMatchState_Type.Quit)
            return true;
        return false;
    }

    /// <summary>
    /// 游戏超时处理，这个函数必须被调用
    /// 这个调用使主控制角色完成自动比赛的标志量
    /// </summary>
    protected virtual void OverTimeError()
    {
        // 打开的状态，不检测游戏状态
        if (GlobalUI.checkIsHidePause(inControl))
            return;

        // 如果已经完成了比赛，直接返回
        if (inControl.IsGameEnd())
            return;

        // 游戏已经结束了，就直接返回
        if (IsGameOver())
            return;

        //最大比赛结束
        if (GamePassedTime >= m_fGameAllTime)
        {
            //到达比赛最大上线时间，直接pass掉
            inControl.GameEnd(EGameEndState.OverTimeEnd);
        }

        // When fewer than _iEndTimer seconds remain, the warning timer shows them rounded up.
        // Example: 4.2 left shows 5.
        float fleftTime = m_fGameAllTime - GamePassedTime;
        if (fleftTime < _iEndTimer)
        {
            string desc = Language.ValueForKey("FightPanel_tip_outTime");
            fightPanel.EndGameTimer.OpenTimerNotTimer(WarnType.OverTime, Mathf.CeilToInt(fleftTime), desc, Color.red);
        }
    }

    /// <summary>
    /// 只是检测是不是需要完成比赛
    /// 如果发现，不是继续比赛就完成了比赛

    /// </summary>
    protected virtual void CheckFinishMatch()
    {
        List<Character> listAllCharacter = inControl.sceneModel.GetAllCharacter();

        for (int i = 0, count = listAllCharacter.Count; i < count; i++)
        {
            if (listAllCharacter[i].bEndGame)
                continue;

            if (listAllCharacter[i].GetLapIndex() > GetMaxLapNum())
            {
                SetCharacterScore(listAllCharacter[i], GamePassedTime);
            }
        }
        return;
    }

    /// <summary>
    /// 计算比赛结束时间
    /// </summary>
    protected void CalGameEndTime()
    {
        // Each unfinished racer, in rank order, gets the frame-counted time plus an extra that
        // grows by 0.01 to 6 random seconds per racer. Later-ranked racers therefore always get
        // later times. Example: extras 2.0 then 3.5 give +2.0 and +5.5.
        List<GALSATIXRacerData> list = inControl.GetAllCarRank(false);

        float extraTime = 0f;
        for (int i=0,count = list.Count; i < count; i++)
        {
            if (list[i].CharacterRef.bEndGame)
                continue;

            float angle = Random.Range(0.01f, 6);
            extraTime += angle;
            list[i].CharacterRef.GameEnd(m_fGamePassedTime + extraTime, false);
        }
    }

    #region 断线重连

    private ObscuredBool isGameFinish;

    #endregion

    /// <summary>
    /// 判断游戏是否结束了
    /// </summary>
    protected void IsGameEnd()
    {
        // In PVP, the end timer is sent to the other players each time this runs.
        if (pvpControl.IsPVPMode)
            pvpControl.SendGameEndTimer();

        // 是0的话，游戏直接完成，结束状态
        if (mySelf.bEndGame)
            inControl.GameEnd(EGameEndState.SuccessEnd);
    }

    /// <summary> 强制完成比赛 </summary>
    public virtual void ForeFinishGame()
    {
        FinishGame(false);
    }

    /// <summary>
    /// 过关判定
    /// </summary>
    /// <returns></returns>
    public virtual bool IsGameSuccess()
    {
        //是否完成比赛
        if (!mySelf.bFinishGame)
            return false;


        //通关时必须拿到前三名
        if (!pvpControl.IsPVPMode && mySelf.GetCarRanking() > 3)
            return false;

        //判断是不是不存在比自己速度还慢的人，而且还真的完成了游戏，比如加速过来的人
        if (mySelf.GetCarRanking() == sceneModel.GetAllCharacter().Count)
            return false;

        return true;
    }

    /// <summary>
    /// 比赛完成了没有
    /// </summary>
    /// <returns></returns>
    public virtual bool IsFinishGame()
    {
        // Disconnected racers are ignored. Any other racer not yet ended gives false, and an empty
        // list gives true.
        List<GALSATIXRacerData> list = inControl.GetAllCarRank(false);

        for (int i=0,count = list.Count; i < count; i++)
        {
            if (list[i].CharacterRef.InitRoleData.bNetdisConnect)
                continue;

            if (!list[i].CharacterRef.bEndGame)
                return false;
        }

        return true;
    }
    #endregion

    #endregion

    public virtual float GetPVPWaitTime()
    {
        // The table stores an int; it is returned as seconds in a float.
        return TableInit.ConstantData.GetIntConstantById(EConstant_ID.PVPWaitEndTime);
    }

    /// <summary>
    /// 如果PVP比赛中有一个玩家结束了，广播开始倒计时
    /// </summary>
    public virtual bool IsBroadTimer()
    {
        // The base rules always broadcast; subclasses can override this.
        return true;
    }

    #region 比赛规则 ( 获取其他开状态下的赛车)
    /// <summary>
    /// 根据大家比赛的结果，排序
    /// </summary>
    public virtual List<Character> Sort(List<Character> listCharacter)
    {
        // Finished racers come first, ordered by end time; unfinished racers follow, ordered by
        // their current ranking. Ranks are then rewritten 1..n in that order. Example: finished at
        // 80s and 75s plus one unfinished racer ranked 2 gives ranks 75s→1, 80s→2, unfinished→3.
        List<Character> listUnfinished = new List<Character>();
        List<Character> listfinish = new List<Character>();
        foreach (Character petRole in listCharacter)
        {
            if (!petRole.bFinishGame)
                listUnfinished.Add(petRole);
            else
                listfinish.Add(petRole);
        }

        listfinish.Sort((t1, t2) => t1.GetGamenEndTime().CompareTo(t2.GetGamenEndTime()));

        if (listUnfinished.Count > 0)
        {
            listUnfinished.Sort((t1, t2) => t1.GetCarRanking().CompareTo(t2.GetCarRanking()));
            listfinish.AddRange(listUnfinished);
        }

        for (int i = 0, count = listfinish.Count; i < count; i++)
        {
            listfinish[i].SetCarRanking(i + 1, true);
        }

        return listfinish;
    }

    public List<Character> SortByRank()
    {
        // Sorts the returned list in place by current ranking and returns that same list. A null
        // list or one with a single entry is returned as is.
        List<Character> list = sceneModel.GetAllCharacter();
        if (null == list || list.Count <= 1)
            return list;
        list.Sort((t1, t2) => t1.GetCarRanking().CompareTo(t2.GetCarRanking()));
        return list;
    }

    #endregion

    #region 特效逻辑

    /// <summary>
    /// 强制完成比赛
    /// </summary>
    public void FinishGame(bool isFinish)
    {
        // Ends every racer not yet settled at the frame-counted time, with isFinish marking them
        // as finished or not, then runs the end check.
        List<GALSATIXRacerData> list = inControl.GetAllCarRank(false);

        for (int i = 0, count = list.Count; i < count; i++)
        {
            //角色已经结算了
            if (list[i].CharacterRef.bEndGame)
                continue;

            list[i].CharacterRef.GameEnd(m_fGamePassedTime, isFinish);
        }

        IsGameEnd();
    }
    #endregion

    #region 过程状态（无任何逻辑），具体由子类实现
    //比赛开启
    protected virtual void MatchStart()
    { }

    //比赛进行状态（每帧刷新）
    protected virtual void MatchPlaying()
    { }

    //比赛暂停
    protected virtual void MatchPause()
    { }

    //比赛结束
    protected virtual void MatchEnd()
    { }
    #endregion

    #region 外部调用

    /// <summary>
    /// Private wrappers let Logic call the hooks in one place; the Playing one skips the hook when
    /// there is no local player.
    /// </summary>
    private void OnMatachStart()
    {
        MatchStart();
    }

    private void OnMatchPlaying()
    {
        if (mySelf == null)
            return;
        MatchPlaying();
    }

    private void OnMatchPause()
    {
        MatchPause();
    }

    private void OnMatchEnd()
    {
        MatchEnd();
    }
    #endregion
}
