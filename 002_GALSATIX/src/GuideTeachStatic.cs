/*
 * Runs the in-race teaching guide as static state. InitGuideList picks a group id from the level
 * and the saved operation mode. SetNextWantId queues the table row that should fire next.
 * CheckTeachGuide checks that row against the group, loads the row's group into _listGuide through
 * UpdateGuideGroup, applies car and UI side effects, and shows the panel after a delay through
 * StartGuide. calNextTipGuideNo undoes a step's pause effects and, for breaking steps, queues the
 * row's iNextId. All methods share the four static fields, so Clear or InitGuideList has to run
 * before a new level.
 */
using System.Collections.Generic;
using System.Linq;

public class GuideTeachStatic
{
    /// <summary>
    /// Table id of the step wanted next; 0 means nothing is queued, and CheckTeachGuide rejects any
    /// value of 0 or below.
    /// </summary>
    static int guideId;
    /// <summary>
    /// Group id for the current level and operation mode; 0 means this level has no guide.
    /// </summary>
    static int groupId;

    /// <summary>
    /// Position of the current step inside _listGuide, set by UpdateGuideGroup.
    /// </summary>
    public static int iCurIndex;
    /// <summary>
    /// Rows of the current group as returned by the table; null until UpdateGuideGroup first
    /// succeeds.
    /// </summary>
    public static List<Table_Guide> _listGuide;

    public GuideTeachStatic()
    {
    }

    /// <summary>
    /// After this, GetCurGuide returns 0 and CheckTeachGuide returns false until a positive id is
    /// queued.
    /// </summary>
    public static void Clear()
    {
        _listGuide = null;
        groupId = 0;
        guideId = 0;
        iCurIndex = 0;
    }

    public static void InitGuideList(int levelId)
    {
        // Clearing first keeps the previous level's group from surviving when this level is not
        // one of the three guided ones.
        Clear();
        bool isOpenGuide = false;

        if(levelId == CUrlManager.FirstLevel)
        {
            isOpenGuide = true;
            groupId = 6000;
        }
        else if(levelId == CUrlManager.SecondLevel)
        {
            isOpenGuide = true;
            groupId = 6100;
        }
        else if(levelId == CUrlManager.ThridLevel)
        {
            isOpenGuide = true;
            groupId = 6200;
        }

        // Any other level leaves groupId at 0, so CheckTeachGuide never fires there.
        if (!isOpenGuide)
            return;

        // Scales the base group by the control scheme. For example, the second level gives 6100
        // under AutoAcceNoUI, 61000 under AutoAcce and 610000 under Wheel; modes not listed keep
        // the base value.
        switch ((EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode))
        {
            case EOperationMode.AutoAcceNoUI:
                groupId = groupId;
                break;
            case EOperationMode.AutoAcce:
                groupId = groupId * 10;
                break;
            case EOperationMode.Wheel:
                groupId = groupId * 100;
                break;
        }
    }

    /// <summary>
    /// 检测是否触发引导
    /// </summary>
    /// <returns></returns>
    public static bool CheckTeachGuide()
    {
        // The checks run in order: global switch, a queued id and a group, the row exists and
        // belongs to this group, and the row is not already the current step, which stops one step
        // from being shown twice.
        if (!ConfigData.bGuideOpen)
            return false;

        if (guideId <= 0 || groupId <= 0)
            return false;

        Table_Guide curGuide = TableInit.Guide[guideId];
        if (curGuide == null)
            return false;
        if (curGuide.iGroupId != groupId)
            return false;

        // GetCurGuide returns 0 while no group is loaded, so the first step passes this check.
        if (GetCurGuide() == curGuide.iTabeleId)
            return false;

        // This must come before the side effects below, because they and StartGuide read
        // _listGuide[iCurIndex].
        if (!UpdateGuideGroup(guideId))
            return false;

        CAppLogPrint.InfoFormat("checkOpenGuide ------------ CurrentGuide----{0}", guideId);

        //隐藏当前引导
        if (curGuide.iHide == 1)
        {
            if (curGuide.iExtraMark == (int)EExtraMarkType.Close_Panel)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
            }
            calNextTipGuideNo();
            return false;
        }

        // Marks 24, 29, 6 and 20 unlock boost. The N2O-perfect step also turns on turn, brake and
        // nitro UI; calNextTipGuideNo turns these off again for mark 29 and for N2O-perfect.
        if (curGuide.iExtraMark == 24 || curGuide.iExtraMark == 29
            || curGuide.iExtraMark == 6 || curGuide.iExtraMark == 20)
        {
            GuideStatic.SetBoostLock(false);
            if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_N2O_Prefact)
            {
                GlobalUI.IsOpenTurn = true;
                GlobalUI.IsOpenBrake = true;
                GlobalUI.OpenNitro4 = true;
            }
        }
        if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Left || curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Right)
        {
            GuideStatic.SetDecSpeed();
        }
        // Drift steps unlock drifting, slow the car, lock boost and stop continuous nitro, so the
        // drift starts from a controlled state; calNextTipGuideNo reverses these.
        if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right || curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
        {
            GuideStatic.SetLockDrifting(false);
            GuideStatic.SetDecSpeed();
            GuideStatic.SetBoostLock(true);
            var car = GetMeCarPhysics();

            if (car.GetContinousNitroStatus())
            {
                car.StopContinousNitro();
            }
        }
        // The panel appears after the row's delay, but the steering hook below is installed right
        // away.
        StartGuide();
        // Installs a steering check for the drift direction on the player's car; calNextTipGuideNo
        // removes it.
        if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right)
        {
            CarPhysics carP = GetMeCarPhysics();
            carP._checkSteeringAction = GuideStatic.SteeringCheckUpdate;
        }
        else if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
        {
            CarPhysics carP = GetMeCarPhysics();
            carP._checkSteeringAction = GuideStatic.SteeringCheckUpdateLeft;
        }
        return true;
    }

    /// <summary>
    /// Completes the step at _listGuide[iCurIndex], so _listGuide must be loaded and iCurIndex must
    /// be in range.
    /// </summary>
    public static void calNextTipGuideNo()
    {
        Table_Guide curGuide = _listGuide[iCurIndex];
        // For drift steps it removes the steering hook, ends the pause and lifts the speed limit.
        // It sets speed to the guide drift speed while keeping the direction, then forces the
        // drifting state with a preset steering value (positive for right, negated for left), so
        // the drift carries on once play resumes.
        if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right || curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
        {
            CarPhysics carP = GetMeCarPhysics();
            carP._checkSteeringAction = null;
            ControlManager.GetControl<InGamingControl>().CancelGamePause();
            GuideStatic.UnLockGuideSpeedLimit();
            carP.m_Chassis.velocity = carP.m_Chassis.velocity.normalized * GuideStatic.GetGuideDriftSpeed();
            carP.SteeringValue = curGuide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right
                    ? ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_RightGuideStartDriftingSteeringValue
                    : -ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_LeftGuideStartDriftingSteeringValue;
            carP.SetDriveState(eDriveState.Drifting);
            GuideStatic.SetBoostLock(false);
        }

        // Only steps with iIsBreak 1 unpause and advance; for other steps guideId stays as it is.
        if (curGuide.iIsBreak == 1)
        {
            GuideStatic.GuidePauseGame(guideId, false);
            if (curGuide.iExtraMark == 4 || curGuide.iExtraMark == 18 || curGuide.iExtraMark == 20
            || curGuide.iExtraMark == 21 || curGuide.iExtraMark == 24 || curGuide.iExtraMark == 25
            || curGuide.iExtraMark == 29 || curGuide.iExtraMark == 28)
            {
                ControlManager.GetControl<InGamingControl>().CancelGamePause();
            }

            if (curGuide.iExtraMark == 29)
            {
                GuideStatic.SetBoostLock(true);
                GlobalUI.IsOpenTurn = false;
                GlobalUI.IsOpenBrake = false;
            }
            if (curGuide.iExtraMark == (int)EExtraMarkType.Pause_N2O_Prefact)
            {
                GlobalUI.OpenNitro4 = false;
            }

            // The next CheckTeachGuide call picks up this queued row.
            SetNextWantId(curGuide.iNextId);
            return;
        }
    }

    /// <summary>
    /// The collider is disabled during the row's fDelayTime and re-enabled just before the panel
    /// shows. The row is captured now, so the delayed callback shows this step even if iCurIndex
    /// changes meanwhile.
    /// </summary>
    static void StartGuide()
    {
        Table_Guide guide = _listGuide[iCurIndex];
        float timer = guide.fDelayTime;
        Singleton<GUIManager>.Instance.SetCur2Collider(false);
        vp_Timer.In(timer, delegate
        {
            Singleton<GUIManager>.Instance.SetCur2Collider(true);
            Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(guide.iTabeleId, TeachType.Teach);
        });
    }

    /// <summary>
    /// Only stores the id; nothing is shown until CheckTeachGuide runs.
    /// </summary>
    public static void SetNextWantId(int guidId)
    {
        guideId = guidId;
    }

    public static int GetWantNextGuide()
    {
        return guideId;
    }

    /// <summary>
    /// Returns the current step's table id, or 0 when no group is loaded or iCurIndex is past the
    /// end.
    /// </summary>
    public static int GetCurGuide()
    {
        if (_listGuide == null || _listGuide.Count <= iCurIndex)
            return 0;
        Table_Guide curGuide = _listGuide[iCurIndex];
        return curGuide.iTabeleId;
    }

    /// <summary>
    /// Loads the whole group of the given row and sets iCurIndex to the row's position. If the id
    /// is not in the list, iCurIndex keeps its old value and the method still returns true.
    /// </summary>
    private static bool UpdateGuideGroup(int iGuideIndex)
    {
        Table_Guide curGuide = TableInit.Guide[iGuideIndex];
        if (curGuide == null)
            return false;

        _listGuide = TableInit.Guide.GetGuideGroup(curGuide.iGroupId);
        if (_listGuide == null)
            return false;

        for (int i = 0; i < _listGuide.Count; i++)
        {
            if (_listGuide[i].iTabeleId == iGuideIndex)
            {
                iCurIndex = i;
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// True only when a current step exists and its iExtraMark equals mark.
    /// </summary>
    public static bool IsGuideMark(int mark)
    {
        if (_listGuide == null || _listGuide.Count <= iCurIndex)
            return false;

        Table_Guide cGuide = _listGuide[iCurIndex];
        if (cGuide == null)
            return false;

        if (cGuide.iExtraMark == mark)
            return true;

        return false;
    }

    /// <summary>
    /// Reads CarPhysics from the human racer, so a human racer has to exist when the drift steps
    /// run.
    /// </summary>
    private static CarPhysics GetMeCarPhysics()
    {
        return RacingManager.Instance.HumanRacerInstance.GetComponent<CarPhysics>();
    }
}
