/*
 * Drives the new-player guide. It keeps two ids: a saved guide number in the player's base info,
 * and an in-memory wanted guide id. It loads the wanted row's group from TableInit.Guide into
 * _listGuide and walks iCurIndex through that list. checkOpenGuide positions the group, prepares
 * the car and UI for the row's extra mark, and shows UIGuidePanel. calNextTipGuideNo runs when a
 * step finishes: it saves progress, advances the index, and shows the next row or ends the group.
 * CalculateGuideNo seeds the wanted id, while the rollback, repeat and save callbacks rewrite both
 * ids after a race. All state is static and shared, so the order in which these methods are called
 * matters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuideStatic
{
    /// <summary>
    /// Cached on first use by GetGuideNo, SetGuideNo, IsNewPlayer or Clear. The saved guide number
    /// lives in its m_baseInfo._iGuideNo and is written through SetGuideNo or SetGuideNoDirect.
    /// </summary>
    private static PlayerAttriModel _playerModel;
    /// <summary>
    /// Position of the active row inside _listGuide. UpdateGuideGroup sets it, calNextTipGuideNo
    /// and both skip loops advance it, and EndGuide and ClearGuide reset it to 0.
    /// </summary>
    public static int iCurIndex = 0;
    /// <summary>
    /// Rows of the group being played, as returned by TableInit.Guide.GetGuideGroup. Clear sets it
    /// to null; EndGuide leaves it loaded.
    /// </summary>
    public static List<Table_Guide> _listGuide;

    /// <summary>
    /// While _bSkip is set, checkOpenGuide and calNextTipGuideNo step past rows whose iSkipType is
    /// 1 until they reach the row id held in _iSkipIndex, then clear both. CalculateGuideNo sets
    /// them when the saved row is not the first row of its group.
    /// </summary>
    public static bool _bSkip = false;
    public static int _iSkipIndex = 0;

    public static bool _bPlayCarAdvance = false;

    public static bool _bUnlockNotir = false;

    /// <summary>
    /// Guards SetWaitingRotationDevice so that only one rotation check starts until
    /// WaitingRotationDeviceCallback clears the flag.
    /// </summary>
    public static bool _isWaitingRotationDevice = false;

    /// <summary>
    /// AccGuide is compared against a row's iExtraMark in RollBackGuide and RepeatGuide.
    /// </summary>
    public const int AccNoUIGuide = 1;
    public const int AccGuide = 10;
    public const int WheelGuide = 100;

    /// <summary>
    /// Filled by Init from the QuickGuideList constant, split on '|'. It stays null when that
    /// constant is empty.
    /// </summary>
    private static List<int> listGuideQuick = null;

    /// <summary>
    /// Read by both steering checks: a drift tab step completes only while this is true and the
    /// steering value has passed its target.
    /// </summary>
    public static bool _bIsLeftTouching = false;

    static Action bInPlayerCtrl  = null;
    static Action bOutPlayerCtrl = null;

    static Action<bool> preDeviceLeft  = null;
    static Action<bool> preDeviceRight = null;

    /// <summary>
    /// A missing or empty QuickGuideList constant leaves listGuideQuick null rather than an empty
    /// list.
    /// </summary>
    public static void Init()
    {
        string strQuick = TableInit.ConstantData.GetStringConstantById(EConstant_ID.QuickGuideList);
        if (!string.IsNullOrEmpty(strQuick))
        {
            listGuideQuick = Utils.ToList<int>(strQuick, '|');
        }
       
    }


    /// <summary>
    /// Resets the in-memory guide: the group list is dropped, the wanted id becomes -1, and, when
    /// base info exists, the stored number is reset through SetGuideNoInit(-1).
    /// </summary>
    public static void Clear()
    {
        _listGuide = null;
        _iWantGuideIndex = -1;
        if(_playerModel == null)
        {
            _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        }
        if (_playerModel.m_baseInfo != null)
        {
            _playerModel.m_baseInfo.SetGuideNoInit(-1);
        }
    }


    /// <summary>
    /// A pending _eGuideError is reported once by ModifyGuideWrong, which then clears it and
    /// cancels the guide. _iGuideMaskColliderCount is compared there with the
    /// ShowGuide_ClickBlackCount constant. _iGuideCount only appears in a log line here.
    /// </summary>
    public static EGuideError _eGuideError = EGuideError.None;
    public static int _iGuideCount = 0;
    public static int _iGuideMaskColliderCount = 0;
    public static bool _bChaoShi = false;

   /// <summary>
   /// Start time compared with Utils.GetNowTime in ModifyGuideWrong. Any value of 1.0 or less
   /// disables the timeout test.
   /// </summary>
   public static float _fShowBeginTime = 0.0f;

    /// <summary>
    /// Watchdog for a stuck guide, in three cases. When nothing is guiding, it only releases the
    /// guide collider. A pending _eGuideError is logged, cleared and cancels the guide, with the
    /// game unpaused first outside the hall. In the hall, it raises _bChaoShi once the guide panel
    /// is initialized and ShowGuide_TimeOut has passed. The mask check at the end runs in every
    /// case, even after a cancel.
    /// </summary>
    public static void ModifyGuideWrong()
    {
        if (!IsGuiding())
        {
            Singleton<GUIManager>.Instance.SetGuideCollider(true);
        }
        else if(_eGuideError != EGuideError.None)
        {
            CAppLogPrint.ErrorFormat("引导错误---{0}", _eGuideError.ToString());
            _eGuideError = EGuideError.None;
            if (!Singleton<SceneManager>.Instance.InHallScene)
            {
                ControlManager.GetControl<InGamingControl>().CancelGamePause();
            }
            CancleGuide();
        }
        else if (Singleton<SceneManager>.Instance.InHallScene)
        {
            bool bGuideLoadurl = false;
            UIGuidePanel uiGuidePanel = Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>();
            if (uiGuidePanel != null)
            {
                bGuideLoadurl = uiGuidePanel.IsInitDont;
            }
            float CurTime = Utils.GetNowTime();
            int iTimeOut = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ShowGuide_TimeOut);

            // Example: begin time 100, now 131 and timeout 30 give 31 > 30, so the flag is raised.
            // A begin time of 0 never passes, because it must exceed 1.0.
            if (bGuideLoadurl && _fShowBeginTime > 1.0f && (CurTime - _fShowBeginTime) > iTimeOut)
            {
                CAppLogPrint.ErrorFormat("引导超时---current:{0}---want:{1} GuideCount:{2}",GetGuideNo(),GetWantNextGuide(),_iGuideCount);
                _bChaoShi = true;
            }

        }



        // Once the mask count reaches the constant, the guide is cancelled. The exception is a
        // wanted row with extra mark 30: the method then returns and the guide keeps running.
        int iBlackCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ShowGuide_ClickBlackCount);
        if(_iGuideMaskColliderCount >= iBlackCount)
        {
            Table_Guide guideWantInfo = TableInit.Guide[_iWantGuideIndex];
            if(guideWantInfo!= null && guideWantInfo.iExtraMark == 30)
            {
                return;
            }
            CAppLogPrint.ErrorFormat("引导只有遮罩存在点击次数多 移除掉---current:{0}---want:{1} GuideCount:{2}", GetGuideNo(), GetWantNextGuide(), _iGuideMaskColliderCount);
            CancleGuide();
            return;
        }
    }

    /// <summary>
    /// Drifting is blocked while the saved row belongs to the GetJiaoXue or GetJiaoXue02 group for
    /// the current operation mode. A missing row allows drifting.
    /// </summary>
    public static bool CanDrift()
    {
        int iCurrentGuideNo = GetGuideNo();
        Table_Guide guideCurrentInfo = TableInit.Guide[iCurrentGuideNo];
        if(guideCurrentInfo != null)
        {
            if(guideCurrentInfo.iGroupId == GetJiaoXue() || guideCurrentInfo.iGroupId == GetJiaoXue02())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Nitro is blocked only in the GetJiaoXue group. Unlike CanDrift, the GetJiaoXue02 group still
    /// allows it.
    /// </summary>
    public static bool CanN2O()
    {
        int iCurrentGuideNo = GetGuideNo();
        Table_Guide guideCurrentInfo = TableInit.Guide[iCurrentGuideNo];
        if(guideCurrentInfo != null && guideCurrentInfo.iGroupId == GetJiaoXue())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps the saved row's group to a course number. The GetJiaoXue group and group 1000 give 1;
    /// the GetJiaoXue02, 03 and 04 groups give 2, 3 and 4. Anything else, or a disabled guide,
    /// gives 0. The first case can also rewrite the saved number, so this is not a read-only query.
    /// </summary>
    public static int CheckCourse()
    {
        if( !ConfigData.bGuideOpen )
            return 0;


        int iCurrentGuideNo = GetGuideNo();
        Table_Guide guideCurrentInfo = TableInit.Guide[iCurrentGuideNo];
        if (guideCurrentInfo != null)
        {
            if (guideCurrentInfo.iGroupId == GetJiaoXue())
            {
                // Example in AutoAcceNoUI mode: a saved row in group 23000 whose id is not 23000
                // is reset to 23000, and the method still returns 1.
                if(iCurrentGuideNo != GetJiaoXue())
                {
                    SetGuideNo(GetJiaoXue(), "CheckCourse");
                }
                return 1;
            }
            else if(guideCurrentInfo.iGroupId == 1000)
            {
                return 1;
            }
            else if (guideCurrentInfo.iGroupId == GetJiaoXue02())
            {
                return 2;
            }
            else if (guideCurrentInfo.iGroupId == GetJiaoXue03())
            {
                return 3;
            }
            else if (guideCurrentInfo.iGroupId == GetJiaoXue04())
            {
                return 4;
            }
        }
        return 0;
    }

    /// <summary>
    /// Seeds the wanted id from the saved number. Returning players get -2 for both ids, written
    /// through the direct setters because SetGuideNo and SetWantNextGuide ignore players who are
    /// not new.
    /// </summary>
    public static void CalculateGuideNo()
    {
        if (!IsNewPlayer())
        {
            SetGuideNoDirect(-2, "CalculateGuideNo");
            SetWantNextIdDirect(-2, "CalculateGuideNo"); 
            return;
        }

        int iCurrentGuideNo = GetGuideNo();
        Table_Guide guideCurrentInfo = TableInit.Guide[iCurrentGuideNo];
        int iCurrentGuideGroup = -1;
        if (guideCurrentInfo != null)
        {
            iCurrentGuideGroup = guideCurrentInfo.iGroupId;
            // Ids up to 1003 are saved as 1000, but iCurrentGuideNo keeps the old id, so the
            // first-row comparison below still uses the old one.
            if(iCurrentGuideNo <= 1003)
            {
                SetGuideNo(1000, "CalculateGuideNo");
            }
            else
            {
                // When the next row opens a different group, progress moves to that row. The
                // lookup below then uses the new group instead of replaying the finished one.
                if (guideCurrentInfo.iNextId > 0)
                {
                    Table_Guide guideNextInfo = TableInit.Guide[guideCurrentInfo.iNextId];
                    if (guideNextInfo.iGroupId != iCurrentGuideGroup)
                    {
                        SetGuideNo(guideCurrentInfo.iNextId, "CalculateGuideNo");
                        iCurrentGuideNo = guideCurrentInfo.iNextId;
                        iCurrentGuideGroup = guideNextInfo.iGroupId;
                    }
                }
                // A negative iNextId on a TaskGuide row is saved as it is and also used as the
                // group id for the lookup below.
                if (guideCurrentInfo.iNextId < 0)
                {
                    if (guideCurrentInfo.iExtraMark == (int)EExtraMarkType.TaskGuide)
                    {
                        SetGuideNo(guideCurrentInfo.iNextId, "CalculateGuideNo");
                        iCurrentGuideNo = guideCurrentInfo.iNextId;
                        iCurrentGuideGroup = guideCurrentInfo.iNextId;
                    }
                }
            }
            
        }

        // The group lookup uses the possibly moved group, but the iSkipType test reads the
        // originally saved row.
        List<Table_Guide> guideGroupList = TableInit.Guide.GetGuideGroup(iCurrentGuideGroup);
        if (guideGroupList != null && guideGroupList.Count >= 1)
        {
            int iSumGuide = guideGroupList.Count;
            // Skip type 2 passes the whole group: the last row's iNextId becomes the saved number,
            // and the wanted id is read back through GetGuideNo. A 0, which SetGuideNo drops,
            // therefore leaves the old value in both.
            if (guideCurrentInfo.iSkipType == 2)
            {
                SetGuideNo(guideGroupList[iSumGuide - 1].iNextId, "CalculateGuideNo__Skip2");
                SetWantNextGuide(GetGuideNo());
                return;
            }

            // A save in the middle of a group restarts from the group's first row with _bSkip set,
            // so rows of skip type 1 are stepped over. Example: saved row 5003 in a group starting
            // at 5001 wants 5001 and then skips forward to 5003.
            if (guideGroupList[0].iTabeleId != iCurrentGuideNo)
            {
                _bSkip = true;
                _iSkipIndex = iCurrentGuideNo;
                SetWantNextGuide(guideGroupList[0].iTabeleId);
                return;
            }
        }
        // Otherwise the wanted id follows the saved number; this also covers an empty or missing
        // group.
        SetWantNextGuide(GetGuideNo());
    }

    /// <summary>
    /// Not a pure query: a wanted id of 0 or more that TableInit.Guide.IsInGuide rejects resets
    /// both ids to -1. Guiding is reported whenever either id is above -1, so a wanted -1 with a
    /// saved 0 still counts.
    /// </summary>
    public static bool IsGuiding()
    {
        if (!ConfigData.bGuideOpen)
        {
            return false;
        }
        if(_iWantGuideIndex >= 0 && !TableInit.Guide.IsInGuide(_iWantGuideIndex))
        {
            string sLog = "检测到引导id: " + _iWantGuideIndex + "不在引导中,置为-1";
            SetGuideNo(-1, sLog);
            SetWantNextGuide(-1);
            return false;
        }
        if (_iWantGuideIndex <= -1 && GetGuideNo() <= -1)
        {
            return false;
        }
        return true;
    }

    public static int _iWantGuideIndex = -1;
    /// <summary>
    /// Writes the wanted id without the new-player check. CalculateGuideNo uses it to store -2 for
    /// returning players, for whom SetWantNextGuide does nothing.
    /// </summary>
    public static void SetWantNextIdDirect(int iGuideNum,string strPath)
    {
        _iWantGuideIndex = iGuideNum;
        CAppLogPrint.InfoFormat("操作{0},直接设置引导号为 ---- wantsaveid:{1}", strPath, iGuideNum);
    }
    /// <summary>
    /// Ignored for returning players, so their wanted id changes only through SetWantNextIdDirect
    /// or Clear.
    /// </summary>
    public static void SetWantNextGuide(int iGuideNum)
    {
        if(!IsNewPlayer())
        {
            return;
        }

        _iWantGuideIndex = iGuideNum;
    }

    public static int GetWantNextGuide()
    {
        return _iWantGuideIndex;
    }

    /// <summary>
    /// Looks up the wanted id, which may be -1 or -2; every caller in this class tests the result
    /// for null.
    /// </summary>
    public static Table_Guide GetWantNextGuidInfo()
    {
        return TableInit.Guide[_iWantGuideIndex];
    }

    /// <summary>
    /// Saved progress from the player's base info, or -1 while base info is not loaded.
    /// </summary>
    public static int GetGuideNo()
    {
        if (_playerModel == null)
        {
            _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        }
        if (_playerModel.m_baseInfo == null)
        {
            return -1;
        }
        return _playerModel.m_baseInfo._iGuideNo;
    }
    /// <summary>
    /// 获取当前的UI引导的Id
    /// </summary>
    /// <returns></returns>
    public static int GetCurGuide()
    {
        // Returns 0 when no group is loaded or iCurIndex is past the end of the group.
        if(_listGuide == null || _listGuide.Count <= iCurIndex)
        {
            return 0;
        }
        Table_Guide guide = _listGuide[iCurIndex];
        return guide.iTabeleId;
    }

    /// <summary>
    /// Answers from this class while IsGuiding holds, otherwise from GuideTeachStatic. IsGuiding
    /// may reset both ids on the way.
    /// </summary>
    public static int GetGlobalCurGuide()
    {
        if (IsGuiding())
        {
            return GetCurGuide();
        }
        else
        {
            return GuideTeachStatic.GetCurGuide();
        }
    }

    /// <summary>
    /// 根据引导中mark判断进行后续操作
    /// </summary>
    /// <returns></returns>
    public static bool IsGuideMark(int mark)
    {
        // False when no group is loaded, the index is out of range, or the row is null.
        if(_listGuide == null || _listGuide.Count <= iCurIndex)
        {
            return false;
        }
        Table_Guide guide = _listGuide[iCurIndex];
        if(guide == null)
        {
            return false;
        }

        if(guide.iExtraMark == mark)
        {
            return true;
        }  

        return false;
    }

    /// <summary>
    /// Same split as GetGlobalCurGuide: this class while IsGuiding holds, GuideTeachStatic
    /// otherwise.
    /// </summary>
    public static bool IsGlobalGuideMark(int mark)
    {
        if (IsGuiding())
        {
            return IsGuideMark(mark);
        }
        return GuideTeachStatic.IsGuideMark(mark);

    }

    /// <summary>
    /// 保存本地相关引导信息
    /// </summary>
    /// <param name="guideNo"></param>
    public static void SetGuideNoDirect(int guideNo, string strPath)
    {
        // Skips both the IsNewPlayer test and the zero filter of SetGuideNo, which lets -2 be
        // stored for returning players. _playerModel must already be cached, because it is not
        // fetched here.
        CAppLogPrint.InfoFormat("操作{0},直接设置引导号为 ---- wantsaveid:{1}", strPath, guideNo);
        _playerModel.m_baseInfo.SetGuideNo(guideNo);
    }
    /// <summary>
    /// 保存本地相关引导信息
    /// </summary>
    /// <param name="guideNo"></param>
    public static void SetGuideNo(int guideNo, string strLogFrom)
    {
        // Returning players are ignored entirely, so every indirect save in this class is a no-op
        // for them.
        if (!IsNewPlayer())
        {
            return;
        }

        if (_playerModel == null)
        {
            _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        }
        CAppLogPrint.InfoFormat(" playerGuideid:{0} ------- wantsaveId:{1},原因：{2} ", _playerModel.m_baseInfo._iGuideNo, guideNo,strLogFrom);
        // This is the same as guideNo == 0: a save of 0 is logged and dropped, while negative values
        // such as -1 are stored.
        if (guideNo >= 0 && guideNo == 0)
        {
            CAppLogPrint.InfoFormat(" playerGuideid:{0}  >= wantsaveId:{1} ", _playerModel.m_baseInfo._iGuideNo, guideNo);
            return;
        }

        _playerModel.m_baseInfo.SetGuideNo(guideNo);
    }

    /// <summary>
    /// Called after a failed race. Returns -1 when no positive wanted id exists, -2 when its row is
    /// missing, and otherwise the row's extra mark so the caller can branch. AccGuide and UnTurn
    /// rows rewind the wanted id to iRollBack. CourseGuide rows do the same after saving iNextId if
    /// they are save point 1. Every rewind locks input with SetGuideCollider(false); other marks
    /// change nothing but are still returned.
    /// </summary>
    public static int RollBackGuide()
    {
        if (_iWantGuideIndex <= 0)
        {
            return -1;
        }
        Table_Guide guideInfo = TableInit.Guide[_iWantGuideIndex];
        if (guideInfo == null)
        {
            return -2;
        }

        if (guideInfo.iExtraMark == AccGuide || guideInfo.iExtraMark == (int)EExtraMarkType.UnTurn)
        {
            SetWantNextGuide(guideInfo.iRollBack);
            Singleton<GUIManager>.Instance.SetGuideCollider(false);
            CAppLogPrint.testGuideLog("锁屏 关卡失败  RollBackGuide");
        }
        else if (guideInfo.iExtraMark == (int)EExtraMarkType.CourseGuide)
        {
            if (guideInfo.iSavePoint == 1)
            {
                SetGuideNo(guideInfo.iNextId, "CallBackAfterSave===1");
            }
            SetWantNextGuide(guideInfo.iRollBack);
            Singleton<GUIManager>.Instance.SetGuideCollider(false);
            CAppLogPrint.testGuideLog("锁屏 关卡失败  RollBackGuide");
        }

        return guideInfo.iExtraMark;
    }

    /// <summary>
    /// Only AccGuide rows act: the saved number becomes the row's group id and the wanted id
    /// becomes iRollBack, so the group replays from the rollback row. The return codes match
    /// RollBackGuide.
    /// </summary>
    public static int RepeatGuide()
    {
        if (_iWantGuideIndex <= 0)
        {
            return -1;
        }
        Table_Guide guideInfo = TableInit.Guide[_iWantGuideIndex];
        if (guideInfo == null)
        {
            return -2;
        }

        if (guideInfo.iExtraMark == AccGuide)
        {
            SetGuideNo(guideInfo.iGroupId, string.Empty);
            SetWantNextGuide(guideInfo.iRollBack);
            Singleton<GUIManager>.Instance.SetGuideCollider(false);
            CAppLogPrint.testGuideLog("锁屏 关卡失败  RollBackGuide");
        }

        return guideInfo.iExtraMark;
    }

   /// <summary>
   /// Applies the wanted row's iSavePoint after a save. Returns -1, -2 or the extra mark, as
   /// RollBackGuide does.
   /// </summary>
   public static int CallBackAfterSave()
    {
        if(_iWantGuideIndex <= 0)
        {
            return -1;
        }
        Table_Guide guideInfo = TableInit.Guide[_iWantGuideIndex];
        if(guideInfo == null)
        {
            return -2;
        }

        // Save point 1 stores the next row. UnTurn and CourseGuide rows then want the row after
        // iRollBack; for example, iRollBack 3005 wants 3006.
        if(guideInfo.iSavePoint == 1)
        {
            SetGuideNo(guideInfo.iNextId, "CallBackAfterSave===1");
            if (guideInfo.iExtraMark == (int)EExtraMarkType.UnTurn || guideInfo.iExtraMark == (int)EExtraMarkType.CourseGuide)
            {
                SetWantNextGuide(guideInfo.iRollBack + 1);
            }
        }
        else if(guideInfo.iSavePoint == 2)
        {
            // Save point 2 saves two steps ahead but wants one step ahead. Row A with next B,
            // where B has next C, saves C and wants B; B's row must exist.
            Table_Guide nextInfo = TableInit.Guide[guideInfo.iNextId];

            SetGuideNo(nextInfo.iNextId, "CallBackAfterSave===2");
            SetWantNextGuide(guideInfo.iNextId);
        }
        else if (guideInfo.iSavePoint == 3)
        {
            // Save point 3 saves iNextId and rewinds to iRollBack, or to one row earlier for
            // TaskGuide rows.
            if(guideInfo.iExtraMark == (int)EExtraMarkType.TaskGuide)
            {
                SetGuideNo(guideInfo.iNextId, "CallBackAfterSave===3");
                SetWantNextGuide(guideInfo.iRollBack-1);
            }
            else
            {
                SetGuideNo(guideInfo.iNextId, "CallBackAfterSave===3");
                SetWantNextGuide(guideInfo.iRollBack);
            }
        }

        return guideInfo.iExtraMark;
    }

    /// <summary>
    /// A wanted ToGuide row rewinds to its iRollBack; every other row is left as it is.
    /// </summary>
    public static void PVPBackHandle()
    {
        Table_Guide guideInfo = TableInit.Guide[GetWantNextGuide()];
        if(guideInfo != null && guideInfo.iExtraMark == (int)EExtraMarkType.ToGuide)
        {
            SetWantNextGuide(guideInfo.iRollBack);
        }
    }

    /// <summary>
    /// 检查开启相关新手引导
    /// </summary>
    public static bool checkOpenGuide()
    {
        if(!ConfigData.bGuideOpen)
        {
            return false;
        }
        int iCurrentGuide = GetGuideNo();

        CAppLogPrint.testGuideLog(" checkOpenGuide ------------ CurrentGuide----{0}， wangtGuide----{1} ", iCurrentGuide,_iWantGuideIndex);
        // Stops when both ids are 0 or below and the index is at 0. The next test alone already
        // stops on any non-positive wanted id.
        if (iCurrentGuide <= 0 && _iWantGuideIndex <= 0 && iCurIndex == 0)
        {
            return false;
        }
        if(_iWantGuideIndex <= 0)
        {
            return false;
        }

        Table_Guide guideInfo = TableInit.Guide[_iWantGuideIndex];
        if(guideInfo == null)
        {
            return false;
        }

        // A row that is already current is not restarted, except BackJiaoLoadGuide rows, which may
        // open again.
        if(GetCurGuide() == guideInfo.iTabeleId && guideInfo.iExtraMark != (int)EExtraMarkType.BackJiaoLoadGuide)
        {
            CAppLogPrint.testGuideLog("引导的是同一个引导-不执行");
            return false;
        }
        // Rows above the player's grade wait: the wanted id is kept, so a later call can start
        // them.
        if (_playerModel.m_baseInfo._PlayerGrade < guideInfo.iLevel)
        {
            return false;
        }

        // Mark 9 in the main view moves both ids to iNextId before the group is loaded.
        // UpdateGuideGroup then positions on the next row, while guideInfo still holds the
        // original row for the checks below.
        if (guideInfo.iExtraMark == 9 && Singleton<GUIManager>.Instance.IsMainView())
        {
            SetGuideNo(guideInfo.iNextId, "InMainView");
            SetWantNextGuide(guideInfo.iNextId);
        }
        // Loads the group and sets iCurIndex; a missing row or group aborts before anything is
        // shown.
        if (!UpdateGuideGroup(_iWantGuideIndex))
        {
            return false;
        }

        // Hidden rows are flow-only steps. The collider is released, progress and rollback are
        // applied, and side panels are shown or removed according to the mark. calNextTipGuideNo
        // then completes the row at once, so this returns false even though the guide advanced.
        if (guideInfo.iHide == 1)
        {
            Singleton<GUIManager>.Instance.SetGuideCollider(true);
            CAppLogPrint.testGuideLog("解锁 checkOpenGuide iHide == 1 走流程用的 ");

            if (guideInfo.iSavePoint == 1)
            {
                SetGuideNo(guideInfo.iNextId, "checkOpenGuide");
                if(guideInfo.iRollBack > 0)
                {
                    SetWantNextGuide(guideInfo.iRollBack);
                }
            }
            if (guideInfo.iExtraMark == (int)EExtraMarkType.PreNext || guideInfo.iExtraMark == (int)EExtraMarkType.NextAfterSaveNoPreload || guideInfo.iExtraMark == (int)EExtraMarkType.SaveNoPre)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UINoticeMsg>(new object[] { NoticeMsgType.GuideNoticeMsg, guideInfo.iExtraMark });
            }
            if(guideInfo.iExtraMark == (int)EExtraMarkType.PopNickName)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
            }
            if (guideInfo.iExtraMark == (int)EExtraMarkType.PopPlayerInput)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIPopPlayerInput>(new object[] { EPopInput.NickName });
            }
            calNextTipGuideNo();
            
            return false;
        }
        // Resuming in the middle of a group: the loop stops at the first row that is not skip type
        // 1 or that is the saved row. Skip state clears only when the saved row is reached.
        if (_bSkip)
        {
            while (guideInfo.iSkipType == 1 && guideInfo.iTabeleId != _iSkipIndex)
            {
                iCurIndex++;
                guideInfo = _listGuide[iCurIndex];
            }
            if (guideInfo.iTabeleId == _iSkipIndex)
            {
                _bSkip = false;
                _iSkipIndex = 0;
            }
        }

        // Save point 1 stores and wants iNextId before the step is shown, so saved progress
        // already points past this row while it is on screen.
        if(guideInfo.iSavePoint == 1)
        {
            SetGuideNo(guideInfo.iNextId, "checkOpenGuide");
            SetWantNextGuide(guideInfo.iNextId);
        }

        // Nitro-teaching marks reopen boost. Key_N2O_Prefact_Next also opens turn, brake and
        // OpenNitro4; calNextTipGuideNo closes OpenNitro4 again when such a row ends with break
        // type 1.
        if (guideInfo.iExtraMark == (int)EExtraMarkType.Prefact_N2O
            || guideInfo.iExtraMark == (int)EExtraMarkType.KeepDriving
            || guideInfo.iExtraMark == (int)EExtraMarkType.Wheel_Prefact_N2O
            || guideInfo.iExtraMark == (int)EExtraMarkType.Key_N2O_Prefact_Next )
        {
            SetBoostLock(false);
            if(guideInfo.iExtraMark == (int)EExtraMarkType.Key_N2O_Prefact_Next)
            {
                GlobalUI.IsOpenTurn = true;
                GlobalUI.IsOpenBrake = true;
                GlobalUI.OpenNitro4 = true;

            }
        }

        // Tilt start rows unpause the game and slow the car through SetDecSpeed.
        if (guideInfo.iExtraMark == (int)EExtraMarkType.TiltBeginDriving || guideInfo.iExtraMark == (int)EExtraMarkType.WheelTiltBeginDriving)
        {
            SetDecSpeed();
        }

        // Drift tab rows allow drifting, slow the car, lock boost, and stop any running continuous
        // nitro before the steering check takes over.
        if(guideInfo.iExtraMark == (int)EExtraMarkType.RightDriftTab ||guideInfo.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
        {
            SetLockDrifting(false);
            SetDecSpeed();
            SetBoostLock(true);

            CarPhysics carPhysics = GetMeCarPhysics();
            if (carPhysics.GetContinousNitroStatus())
            {
                carPhysics.StopContinousNitro();
            }
        }

        if (guideInfo.iExtraMark == (int)EExtraMarkType.TiltBeginDriving 
            || guideInfo.iExtraMark == (int)EExtraMarkType.Prefact_N2O 
            || guideInfo.iExtraMark == (int)EExtraMarkType.RightDriftTab 
            || guideInfo.iExtraMark == (int)EExtraMarkType.KeepDriving
            || guideInfo.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
        {
            CloseNoticeMsgPanel();
        }

        // Every mark except MustPre locks input with SetGuideCollider(false) while the panel is
        // shown.
        if(guideInfo.iExtraMark != (int)EExtraMarkType.MustPre)
        {
            Singleton<GUIManager>.Instance.SetGuideCollider(false);
            CAppLogPrint.testGuideLog("锁屏 检测到有引导要进行 checkOpenGuide");
        }


        // StartGuide reads _listGuide[iCurIndex], so it must come after UpdateGuideGroup and the
        // skip loop.
        StartGuide();

        // The steering check is installed after the panel is requested. calNextTipGuideNo or
        // StopOperateGuide clears it again.
        if(guideInfo.iExtraMark == (int)EExtraMarkType.RightDriftTab)
        {
            CarPhysics carPhysics = GetMeCarPhysics();
            carPhysics._checkSteeringAction = SteeringCheckUpdate;
        }else if (guideInfo.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
        {
            CarPhysics carPhysics = GetMeCarPhysics();
            carPhysics._checkSteeringAction = SteeringCheckUpdateLeft;
        }

        return true;
    }

    /// <summary>
    /// Holds the car inside a steering band while a right drift tab is shown. Steering beyond
    /// ±(|target|+0.01) is set to ±(|target|+0.02) and the chassis speed is cut to 0.001. Inside
    /// the band, the car is slowed and driven at cur_GuideLimitSpeedValue along its heading.
    /// Example with target 0.5: 0.52 stops the car, while 0.505 drives on and, with the left side
    /// touched, closes the guide because 0.505 &gt; 0.5.
    /// </summary>
    public static void SteeringCheckUpdate()
    {
        CarPhysics carPhysics = GetMeCarPhysics();

        float fRight = ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideRightDriftingSteeringValue;
        if(carPhysics.SteeringValue > Mathf.Abs(fRight)+ 0.01f)
        {
            carPhysics.SteeringValue = Mathf.Abs(fRight) + 0.02f;
            carPhysics.m_Chassis.velocity = Vector3.ClampMagnitude(carPhysics.VelocityVector, 0.001f);
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++StopRight");
        }else if(carPhysics.SteeringValue < -Mathf.Abs(fRight) - 0.01f)
        {
            carPhysics.SteeringValue = -Mathf.Abs(fRight) - 0.02f;
            carPhysics.m_Chassis.velocity = Vector3.ClampMagnitude(carPhysics.VelocityVector, 0.001f);
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++StopLeft");
        }
        else
        {
            SetDecSpeed();
            carPhysics.m_Chassis.velocity = carPhysics.VelocityVector.normalized * ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideLimitSpeedValue;
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++Normal");
        }

        if (_bIsLeftTouching && carPhysics.SteeringValue > fRight)
        {
            Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>().OnPressCloseGuide();
            CAppLogPrint.testGuideLog("触屏并且转向值完成");

        }
    }

    /// <summary>
    /// Mirror of SteeringCheckUpdate for the left drift tab, using the left target. It finishes
    /// when steering drops below the negative target; for example, with target 0.4, a value of
    /// -0.405 finishes while touching.
    /// </summary>
    public static void SteeringCheckUpdateLeft()
    {
        CarPhysics carPhysics = GetMeCarPhysics();

        float fRight = ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideLeftDriftingSteeringValue;
        CAppLogPrint.DebugFormat("赛车的转向值---------{0}", carPhysics.SteeringValue);
        if (carPhysics.SteeringValue > Mathf.Abs(fRight) + 0.01f)
        {
            carPhysics.SteeringValue = Mathf.Abs(fRight) + 0.02f;
            carPhysics.m_Chassis.velocity = Vector3.ClampMagnitude(carPhysics.VelocityVector, 0.001f);
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++StopRight");
        }
        else if (carPhysics.SteeringValue < -Mathf.Abs(fRight) - 0.01f)
        {
            carPhysics.SteeringValue = -Mathf.Abs(fRight) - 0.02f;
            carPhysics.m_Chassis.velocity = Vector3.ClampMagnitude(carPhysics.VelocityVector, 0.001f);
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++StopLeft");
        }
        else
        {
            SetDecSpeed();
            carPhysics.m_Chassis.velocity = carPhysics.VelocityVector.normalized * ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideLimitSpeedValue;
            CAppLogPrint.testGuideLog("SteeringCheckUpdate+++++++Normal");
        }

        if (_bIsLeftTouching && carPhysics.SteeringValue < -fRight)
        {
            Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>().OnPressCloseGuide();
            CAppLogPrint.testGuideLog("触屏并且转向值完成");

        }
    }

    /// <summary>
    /// Shows the current row's panel either at once or after fDelayTime through vp_Timer, and keeps
    /// Cur2Collider off until the panel is shown. The delayed closure keeps the row it captured
    /// even if iCurIndex moves meanwhile. DCGuide records the start of the step.
    /// </summary>
    private static void StartGuide()
    {
        Table_Guide guide = _listGuide[iCurIndex];
        float fDelay = guide.fDelayTime;
        Singleton<GUIManager>.Instance.SetCur2Collider(false);
        if (fDelay <= 0.0f)
        {
            Singleton<GUIManager>.Instance.SetCur2Collider(true);
            Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(new object[] { guide.iTabeleId });
            DCGuide(guide.iTabeleId, false);
        }
        else
        {
            vp_Timer.In(fDelay, () =>
            {
                Singleton<GUIManager>.Instance.SetCur2Collider(true);
                Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(new object[] { guide.iTabeleId });
                DCGuide(guide.iTabeleId, false);
            });
        }
    }


    /// <summary>
    /// 引导中mark进行后续操作
    /// </summary>
    public static void calNextTipGuideNo()
    {
        // Runs when the current row finishes; with no group loaded there is nothing to advance.
        if(_listGuide == null)
        {
            return;
        }
        Table_Guide guide = _listGuide[iCurIndex];
        if (guide == null)
        {
            return;
        }
        // Completion is recorded before any branch, so rows that return early below are still
        // logged.
        DCGuide(guide.iTabeleId, true);
        // Ending a drift tab hands the car over to a real drift. The steering check is removed and
        // the pause and speed limit are lifted. Speed is set to GetGuideDriftSpeed along the
        // current heading, and steering to the start value for that side, negated for left. The
        // car is put into Drifting and boost is unlocked.
        if (guide.iExtraMark == (int)EExtraMarkType.RightDriftTab || guide.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
        {
            CarPhysics carPhysics = GetMeCarPhysics();
            carPhysics._checkSteeringAction = null;
            ControlManager.GetControl<InGamingControl>().CancelGamePause();
            UnLockGuideSpeedLimit();

            carPhysics.m_Chassis.velocity = carPhysics.m_Chassis.velocity.normalized * GetGuideDriftSpeed();
            carPhysics.SteeringValue = (guide.iExtraMark == (int)EExtraMarkType.RightDriftTab) ? ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_RightGuideStartDriftingSteeringValue : -ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_LeftGuideStartDriftingSteeringValue;
            carPhysics.SetDriveState(eDriveState.Drifting);
            SetBoostLock(false);
        }

       
        // Break type 1 ends the row without moving iCurIndex: the wanted id moves to iNextId, and
        // the next checkOpenGuide repositions the group. FinishCourseGuide rows chain into
        // checkOpenGuide at once.
        if (guide.iIsBreak == 1)
        {
            GuidePauseGame(_iWantGuideIndex, false);
            if (guide.iExtraMark == (int)EExtraMarkType.Rule || guide.iExtraMark == (int)EExtraMarkType.BeginDriving
                || guide.iExtraMark == (int)EExtraMarkType.Key_N2O_Prefact_Next || guide.iExtraMark == (int)EExtraMarkType.MustPre
                || guide.iExtraMark == (int)EExtraMarkType.Prefact_N2O || guide.iExtraMark == (int)EExtraMarkType.RightDriftTab
                || guide.iExtraMark == (int)EExtraMarkType.KeepDriving || guide.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
            {
                ControlManager.GetControl<InGamingControl>().CancelGamePause();
            }
            if(guide.iExtraMark == (int)EExtraMarkType.KeepDriving)
            {
                SetBoostLock(true);
                GlobalUI.IsOpenTurn = false;
                GlobalUI.IsOpenBrake = false;
            }
            if (guide.iExtraMark == (int)EExtraMarkType.Key_N2O_Prefact_Next)
            {
                GlobalUI.OpenNitro4 = false;
            }
            SetWantNextGuide(guide.iNextId);

            if (guide.iExtraMark == (int)EExtraMarkType.FinishCourseGuide)
            {
                checkOpenGuide();
            }
            // Teaching groups from CheckIsGuideGroup and KeepGroup rows release the collider so
            // the player can drive between rows.
            if (CheckIsGuideGroup(guide.iGroupId) || guide.iExtraMark == (int)EExtraMarkType.KeepGroup)
            {
                Singleton<GUIManager>.Instance.SetGuideCollider(true);
                CAppLogPrint.testGuideLog("解锁 iIsBreak==1");
            }
            return;
        }
        else if (guide.iIsBreak == 2)
        {  
            // Break type 2 also returns without advancing. TaskGuide rows want iRollBack; others
            // want the same row again, so a later checkOpenGuide can show it.
            if(guide.iExtraMark == (int)EExtraMarkType.TaskGuide)
            {
                SetWantNextGuide(guide.iRollBack);
            }
            else
            {
                SetWantNextGuide(guide.iTabeleId);
            }
            CAppLogPrint.testGuideLog("延迟回调 继续新手指引 iIsBreak==2");
            return;
        }


        // Save point 1 saves iNextId; save point 4 only sets the wanted id, without saving.
        if (guide.iSavePoint == 1)
        {
            SetGuideNo(guide.iNextId, "calNextTipGuideNo");
        }
        if (guide.iSavePoint == 4)
        {
            SetWantNextGuide(guide.iNextId);
        }


        // bOk records that the index was already placed, either by UpdateGuideGroup loading the
        // next group or by a fixed jump, so the default single step is skipped. A task panel open
        // in a state other than Main keeps bOk false, and the index falls back to one step.
        bool bOk = false;
        if (guide.iExtraMark == (int)EExtraMarkType.FinishCourse || guide.iExtraMark == (int)EExtraMarkType.PreNoteTaskGuideNoEdge || guide.iExtraMark == (int)EExtraMarkType.NoteTaskGuide)
        {
            if (Singleton<GUIManager>.Instance.IsMainView())
            {
                UITaskPanel uiPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
                if (uiPanel != null && uiPanel.IsInitDont)
                {
                    if (uiPanel.GetTaskPanelState() != ETaskPanelState.Main)
                    {
                        bOk = false;
                    }
                }
                else
                {
                    if (!UpdateGuideGroup(guide.iNextId))
                    {
                        CAppLogPrint.ErrorFormat("UpdateGuideGroup is failed!!!!!!!!!");
                    }
                    else
                    {
                        SetWantNextGuide(guide.iNextId);
                        bOk = true;
                    }
                }
            }
            else
            {
                if (guide.iExtraMark == (int)EExtraMarkType.NoteTaskGuide && Singleton<GUIManager>.Instance.GetCurView() is UIChapterPanel)
                {
                    // From the chapter view, NoteTaskGuide rows jump to the row after iNextId.
                    if (!UpdateGuideGroup(guide.iNextId + 1))
                    {
                        CAppLogPrint.ErrorFormat("UpdateGuideGroup is failed!!!!!!!!!");
                    }
                    else
                    {
                        SetWantNextGuide(guide.iNextId + 1);
                        bOk = true;
                    }
                }
                if (guide.iExtraMark == (int)EExtraMarkType.PreNoteTaskGuideNoEdge)
                {
                    UITaskPanel uiPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
                    if (uiPanel != null && uiPanel.IsInitDont)
                    {
                        if (uiPanel.GetTaskPanelState() != ETaskPanelState.Main)
                        {
                            bOk = false;
                        }
                    }
                    else if (Singleton<GUIManager>.Instance.GetCurView() is UIChapterPanel)
                    {
                        // From the chapter view, this skips two rows within the current group.
                        iCurIndex += 2;
                        bOk = true;
                    }
                }
            }
        }
        if (!bOk)
        {
            iCurIndex++;
        }


        // These jumps come on top of the default step. In the main view, AfterFinishCourseOnlyMain
        // moves two rows in all and PreNoteTaskGuide moves three; for example, index 1 becomes 3
        // or 4.
        if (guide.iExtraMark == (int)EExtraMarkType.AfterFinishCourseOnlyMain || guide.iExtraMark == (int)EExtraMarkType.PreNoteTaskGuide)
        {
            if (Singleton<GUIManager>.Instance.IsMainView())
            {
                if (guide.iExtraMark == (int)EExtraMarkType.AfterFinishCourseOnlyMain)
                {
                    iCurIndex += 1;
                }
                else
                {
                    iCurIndex += 2;
                }
            }
        }

        // 检测引导是否结束
        if (iCurIndex >= _listGuide.Count)
        {
            // Past the last row the group ends: index and skip state reset and the collider is
            // released. Break type 3 rows then chain straight into their iNextId.
            CAppLogPrint.testGuideLog(" 引导结束了一组 {0} ------ {1}", guide.iGroupId, guide.iTabeleId);
            EndGuide();
            Singleton<GUIManager>.Instance.SetGuideCollider(true);
            CAppLogPrint.testGuideLog("解锁 引导结束了一组 EndGuide");
            if (guide.iIsBreak == 3)
            {
                SetWantNextGuide(guide.iNextId);
                checkOpenGuide();
            }
            return;
        }
        // The next row gets the same skip handling as in checkOpenGuide and is shown the same way
        // as in StartGuide.
        guide = _listGuide[iCurIndex];

        if (_bSkip)
        {
            while (guide.iSkipType == 1 && guide.iTabeleId != _iSkipIndex)
            {
                iCurIndex++;
                guide = _listGuide[iCurIndex];
            }
            if (guide.iTabeleId == _iSkipIndex)
            {
                _bSkip = false;
                _iSkipIndex = 0;
            }
        }

        Singleton<GUIManager>.Instance.SetCur2Collider(false);
        float fDelay = guide.fDelayTime;
        if (fDelay <= 0.0f)
        {
            Singleton<GUIManager>.Instance.SetCur2Collider(true);
            Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(new object[] { guide.iTabeleId });
            DCGuide(guide.iTabeleId, false);
        }
        else
        {
            vp_Timer.In(fDelay, () =>
            {
                Singleton<GUIManager>.Instance.SetCur2Collider(true);
                Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(new object[] { guide.iTabeleId });
                DCGuide(guide.iTabeleId, false);
            });
        }
    }

    /// <summary>
    /// Starts one rotation check for tilt or begin-driving rows; the flag blocks a second start
    /// until the callback runs. WheelTiltBeginDriving waits for the positive right rotation value,
    /// TiltBeginDriving for the negated rotation value, and BeginDriving for the negated drifting
    /// value. Other marks do nothing.
    /// </summary>
    public static void SetWaitingRotationDevice(Table_Guide guide)
    {
        if (guide.iExtraMark == (int)EExtraMarkType.TiltBeginDriving || guide.iExtraMark == (int)EExtraMarkType.BeginDriving || guide.iExtraMark == (int)EExtraMarkType.WheelTiltBeginDriving)
        {
            if (!_isWaitingRotationDevice)
            {
                _isWaitingRotationDevice = true;

                CarPhysics carPhysics = GetMeCarPhysics();
                if (guide.iExtraMark == (int)EExtraMarkType.WheelTiltBeginDriving)
                {
                    float fRight = (guide.iExtraMark == (int)EExtraMarkType.WheelTiltBeginDriving) ? ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideRightRotationSteeringValue : ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideRightDriftingSteeringValue;
                    carPhysics.StartCheckRotationDevice(fRight, WaitingRotationDeviceCallback);
                }
                else
                {
                    float fLeft = (guide.iExtraMark == (int)EExtraMarkType.TiltBeginDriving) ? ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideRotationSteeringValue : ControlManager.GetControl<InGamingControl>()._OperatingParameter.cur_GuideDriftingSteeringValue;
                    carPhysics.StartCheckRotationDevice(-fLeft, WaitingRotationDeviceCallback);
                }
            }
        }
    }
    //NoticeMsgPanel

    private static void CloseNoticeMsgPanel()
    {
        // Acts only if the notice panel exists and is initialized; it is deactivated, not removed.
        UINoticeMsg noticeMsgPanel = Singleton<GUIManager>.Instance.GetPanel<UINoticeMsg>();
        if (noticeMsgPanel != null && noticeMsgPanel.IsInitDont)
        {
            UIUtils.SetActive(noticeMsgPanel,false);
        }
    }

    /// <summary>
    /// Resets position and skip state after a group. The wanted id is cleared only when the saved
    /// number is -1; otherwise it keeps the value calNextTipGuideNo set.
    /// </summary>
    private static void EndGuide()
    {
        iCurIndex = 0;
        _bSkip = false;
        _iSkipIndex = 0;

        if (GetGuideNo() == -1)
        {
            SetWantNextGuide(-1);
        }

    }

    /// <summary>
    /// 引导结束
    /// </summary>
    public static void ClearGuide(int guideId,string reason)
    {
        // Ends the current group and points both ids at guideId. For returning players the two id
        // writes are ignored, but the collider is still released.
        iCurIndex = 0;
        _bSkip = false;
        _iSkipIndex = 0;

        SetGuideNo(guideId, reason);
        SetWantNextGuide(guideId);
        Singleton<GUIManager>.Instance.SetGuideCollider(true);
    }

    //设置这次要进行的引导循环体
    private static bool UpdateGuideGroup(int iGuideIndex)
    {
        // Loads the whole group of the given row and places iCurIndex on that row. Returns false
        // when the row or its group is missing.
        Table_Guide guide = TableInit.Guide[iGuideIndex];
        if (guide == null)
        {
            return false;
        }
        _listGuide = TableInit.Guide.GetGuideGroup(guide.iGroupId);
        if(_listGuide == null)
        {
            return false;
        }

        //本次引导在哪一个循环开始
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

    public static void SetLockDrifting(bool isLock)
    {
        CarPhysics carPhysics = GetMeCarPhysics();
        carPhysics.DriftingIsLock = isLock;
    }

    /// <summary>
    /// The flag is inverted: locking sets IsOpenNitro to false.
    /// </summary>
    public static void SetBoostLock(bool isLock)
    {
        CAppLogPrint.testGuideLog("SetBoostLock++SetBoostLock {0}",isLock);
        GlobalUI.IsOpenNitro =  !isLock;
    }

    /// <summary>
    /// Used by every car helper in this class to reach the human racer's CarPhysics.
    /// </summary>
    private static CarPhysics GetMeCarPhysics()
    {
        return RacingManager.Instance.HumanRacerInstance.GetComponent<CarPhysics>();
    }

    /// <summary>
    /// Called by the rotation check or by StopOperateGuide. isAutoStep goes to the panel's
    /// RotationClose and is true when StopOperateGuide forces the step.
    /// </summary>
    public static void WaitingRotationDeviceCallback(bool isAutoStep)
    {
        _isWaitingRotationDevice = false;
        CarPhysics carPhysics = GetMeCarPhysics();
        carPhysics.StopCheckRotationDevice();

        UIGuidePanel panel = Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>();
        if (panel != null)
        {
            panel.RotationClose(isAutoStep);
        }
    }

    /// <summary>
    /// Forces the wanted row's interactive step to finish. Tilt rows go through the rotation
    /// callback as an automatic step; drift tab rows drop their steering check and close the guide
    /// panel.
    /// </summary>
    public static void StopOperateGuide()
    {
        Table_Guide guide = TableInit.Guide[_iWantGuideIndex];
        if(guide != null)
        {
            if (guide.iExtraMark == (int)EExtraMarkType.TiltBeginDriving || guide.iExtraMark == (int)EExtraMarkType.WheelTiltBeginDriving)
            {
                WaitingRotationDeviceCallback(true);
            }
            if(guide.iExtraMark == (int)EExtraMarkType.LeftDriftTab)
            {
                CarPhysics carPhysics = GetMeCarPhysics();
                carPhysics._checkSteeringAction = null;
                Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>().OnPressCloseGuide();
            }
            if(guide.iExtraMark == (int)EExtraMarkType.RightDriftTab)
            {
                CarPhysics carPhysics = GetMeCarPhysics();
                carPhysics._checkSteeringAction = null;
                Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>().OnPressCloseGuide();
            }
        }
    }

    /// <summary>
    /// Cancels any game pause before applying the guide slowdown.
    /// </summary>
    public static void SetDecSpeed()
    {
        ControlManager.GetControl<InGamingControl>().CancelGamePause();
        CarPhysics carPhysics = GetMeCarPhysics();
        carPhysics.DecForGuide();
    }

    public static void UnLockGuideSpeedLimit()
    {
        CarPhysics carPhysics = GetMeCarPhysics();
        carPhysics.UnLockDecForGuide();
    }

    /// <summary>
    /// Sets speed along the current heading to Teach_Speed, or to 10 when that constant is missing
    /// or not positive.
    /// </summary>
    public static void SetCarMaxSpeed()
    {
        CarPhysics carPhysics = GetMeCarPhysics();

        float fSpeed = 10.0f;
        if (TableInit.ConstantData.Exist(EConstant_ID.Teach_Speed))
        {
            float fTempSpeed = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.Teach_Speed);
            if(fTempSpeed > 0.0f)
            {
                fSpeed = fTempSpeed;
            }
        }

        carPhysics.m_Chassis.velocity = carPhysics.m_Chassis.velocity.normalized * fSpeed;
    }

    /// <summary>
    /// Falls back to 320 when GuideDriftSpeed is missing or not positive.
    /// </summary>
    public static float GetGuideDriftSpeed()
    {
        float fSpeed = 320.0f;
        if (TableInit.ConstantData.Exist(EConstant_ID.GuideDriftSpeed))
        {
            float fTempSpeed = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.GuideDriftSpeed);
            if (fTempSpeed > 0.0f)
            {
                fSpeed = fTempSpeed;
            }
        }
        return fSpeed;
    }

    /// <summary>
    /// The nine ids are the GetJiaoXue, GetJiaoXue02 and GetJiaoXue03 groups for all three
    /// operation modes. GetJiaoXue04 groups are not in the list.
    /// </summary>
    private static bool CheckIsGuideGroup(int iGuideGroup)
    {
         int[] GUIDEGROUPS = { 
            23000, //补多氮气
            7000, //普通氮气
            2000, //补多普通
            230000,
            70000, //备选
            20000,
            2300000,
            700000,
            200000
        };

        for (int i = 0; i < GUIDEGROUPS.Length; i++)
        {
            if (iGuideGroup == GUIDEGROUPS[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends guide analytics. A completion posts an SDK event first, even for id 0, and id 0 then
    /// stops there. A start logs the row and its group to JingfenMgr when the row exists. Both
    /// kinds report begin or complete to StatisticsAnalysisManager, with the id as the task name.
    /// </summary>
    public static void DCGuide(int iGuideId,bool bComplete)
    {
        if (bComplete)
        {
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add(EDoSDKParam.value.ToString(), "1");
            dicInfo.Add(EDoSDKParam.userstep_id.ToString(), iGuideId.ToString());
            DoSDKLog.Instance.Log_Custom(dicInfo, EDoModule.newuser_guide.ToString());
        }
        if (iGuideId == 0)
        {
            return;
        }
        if (!bComplete)
        {
            Table_Guide guideInfo = TableInit.Guide[iGuideId];
            if (guideInfo != null)
            {
                Singleton<JingfenMgr>.Instance.LogJingFen4Para2(EJingfenType.NewGuide, iGuideId.ToString(), guideInfo.iGroupId.ToString());
            }
        }
        if (bComplete)
        {
            StatisticsAnalysisManager.getInstance().TaskComplete(iGuideId.ToString());

            CAppLogPrint.DCInfoFormat("当前引导的模板idDCTasks.complete--{0}", iGuideId.ToString());
        }
        else
        {
            StatisticsAnalysisManager.getInstance().TaskBegin(iGuideId.ToString(), DCTaskType.DC_GuideLine);
            CAppLogPrint.DCInfoFormat("当前引导的模板idDCTasks.begin--{0}", iGuideId.ToString());
        }
    }

    /// <summary>
    /// 引导结束
    /// </summary>
    static void CancleGuide()
    {
        // Aborts the guide: the collider is released, the panel is removed if initialized, and
        // both ids are set to -1, which takes effect only for new players.
        CAppLogPrint.ErrorFormat("CancleGuide-------curID-{0}------  wantID{1}",GetCurGuide(), GetWantNextGuide());
        Singleton<GUIManager>.Instance.SetGuideCollider(true);
        var panel = Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>();
        if (panel != null && panel.IsInitDont)
        {
            Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        }
        SetGuideNo(-1, "Modify");
        SetWantNextGuide(-1);
    }

    /// <summary>
    /// Skips the rest of the current big group: both ids move to the big group of the current row's
    /// group. It needs a loaded group with a valid iCurIndex. Outside the hall it also unpauses the
    /// game and unlocks boost and drifting.
    /// </summary>
    public static void JumpGuide()
    {
        CAppLogPrint.ErrorFormat("JumpGuide-------curID-{0}------  wantID{1}",GetCurGuide(), GetWantNextGuide());

        Singleton<GUIManager>.Instance.SetGuideCollider(true);
        var panel = Singleton<GUIManager>.Instance.GetPanel<UIGuidePanel>();
        if (panel != null && panel.IsInitDont)
        {
            Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        }
        Table_Guide guideInfoCur = _listGuide[iCurIndex];
        int iBigGroup = TableInit.Guide.GetBigGroupByGroupId(guideInfoCur.iGroupId);

        SetGuideNo(iBigGroup, "JumpGuide");
        SetWantNextGuide(iBigGroup);

        ///>断线引导
        if (!Singleton<SceneManager>.Instance.InHallScene)
        {
            ControlManager.GetControl<InGamingControl>().CancelGamePause();
            SetBoostLock(false);
            SetLockDrifting(false);

        }
    }


    /// <summary>
    /// Only ESelectGuideType.Older makes this false; every other value counts as a new player.
    /// </summary>
    public static bool IsNewPlayer()
    {
        bool bNew = true;
        if (_playerModel == null)
        {
            _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        }
        switch (_playerModel.m_baseInfo._eGuideType)
        {
            case ESelectGuideType.Newer:
                bNew = true;
                break;

            case ESelectGuideType.Older:
                bNew = false;
                break;


        }

        return bNew;
    }


    /// <summary>
    /// Picks the group id for the operation mode saved in player prefs, read with a default of 0.
    /// AutoAcce gives ten times and Wheel a hundred times the AutoAcceNoUI id, and any other mode
    /// falls back to the AutoAcceNoUI id. The next three methods follow the same pattern.
    /// </summary>
    public static int GetJiaoXue()
    {

        EOperationMode eMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        switch (eMode)
        {
            case EOperationMode.AutoAcceNoUI:
                return 23000;
            case EOperationMode.AutoAcce:
                return 230000;
            case EOperationMode.Wheel:
                return 2300000;
        }

        return 23000;
    }

    public static int GetJiaoXue02()
    {

        EOperationMode eMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        switch (eMode)
        {
            case EOperationMode.AutoAcceNoUI:
                return 7000;
            case EOperationMode.AutoAcce:
                return 70000;
            case EOperationMode.Wheel:
                return 700000;
        }

        return 7000;
    }

    public static int GetJiaoXue03()
    {

        EOperationMode eMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        switch (eMode)
        {
            case EOperationMode.AutoAcceNoUI:
                return 2000;
            case EOperationMode.AutoAcce:
                return 20000;
            case EOperationMode.Wheel:
                return 200000;
        }

        return 2000;
    }

    public static int GetJiaoXue04()
    {

        EOperationMode eMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        switch (eMode)
        {
            case EOperationMode.AutoAcceNoUI:
                return 29000;
            case EOperationMode.AutoAcce:
                return 290000;
            case EOperationMode.Wheel:
                return 2900000;
        }

        return 29000;
    }

    /// <summary>
    /// 230000 and 70000 are the AutoAcce ids of the GetJiaoXue and GetJiaoXue02 groups. The row is
    /// read without a null check, so guideId must exist.
    /// </summary>
    public static bool IsOlderGuideGroup(int guideId)
    {
        Table_Guide guideInfo = TableInit.Guide[guideId];
        switch (guideInfo.iGroupId)
        {
            case 230000:
            case 70000:
                return true;
        }
        return false;
    }

    /// <summary>
    /// True exactly when the older-group test differs from IsNewPlayer: older groups run only for
    /// returning players, and all other groups only for new players.
    /// </summary>
    public static bool CanExcuteGuide(int guideId)
    {
        if(IsOlderGuideGroup(guideId))
        {
            if(!IsNewPlayer())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if(IsNewPlayer())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    //村子第一把引导
    public static bool IsQuickFirst()
    {
        // True when the wanted row is in group 2000; IsNeedCheckGuideInQuick below applies the
        // same test.
        Table_Guide guide = TableInit.Guide[_iWantGuideIndex];
        if (guide != null)
        {
            if (guide.iGroupId == 2000)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    public static bool IsNeedCheckGuideInQuick()
    {
        Table_Guide guide = TableInit.Guide[_iWantGuideIndex];
        if(guide!= null)
        {
            if(guide.iGroupId == 2000)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public static bool IsInJiaoXueGroup()
    {
        // Logs the wanted and saved ids, then tests the wanted row's group against the teaching
        // groups in CheckIsGuideGroup.
        Table_Guide guide = TableInit.Guide[_iWantGuideIndex];
        CAppLogPrint.InfoFormat("引导测试 - 引导id: " + _iWantGuideIndex + " 保存的组：" + GetGuideNo());
        if (guide != null)
        {
            CAppLogPrint.InfoFormat("引导测试 - 引导id: - 执行： " + guide.iTabeleId + " 引导组：" + guide.iGroupId);
            if(CheckIsGuideGroup(guide.iGroupId))
            {
                return true;
            }
        }
        return false;
    }

    public static void SetPlayCarAdvance(bool bCan)
    {
        _bPlayCarAdvance = bCan;
    }

    public static void SetUnlockNotir(bool bUnlock)
    {
        _bUnlockNotir = bUnlock;
    }

    public static bool _bFirstPvp = false;
    public static void SetFirstPvp(bool bState)
    {
        _bFirstPvp = bState;
    }

    public static void GuidePauseGame(int guideId,bool bPause)
    {
        // Only Text rows with one of the listed turn, drift or nitro marks touch the pause: bPause
        // pauses through GamePause(false), and otherwise the pause is cancelled. calNextTipGuideNo
        // calls this with false when a break type 1 row ends.
        Table_Guide guide = TableInit.Guide[guideId];
        if (guide != null)
        {
            if (guide.eType == EGuideType.Text)
            {
                switch ((EExtraMarkType)guide.iExtraMark)
                {
                    case EExtraMarkType.Turn:
                    case EExtraMarkType.Turn_Left:
                    case EExtraMarkType.Turn_Right:
                    case EExtraMarkType.Drift_Left:
                    case EExtraMarkType.Drift_Right:
                    case EExtraMarkType.N2O_Relese:
                    case EExtraMarkType.N2O_Prefact:
                    case EExtraMarkType.Key_Turn_Left:
                    case EExtraMarkType.Key_Turn_Right:
                    case EExtraMarkType.Key_Drift_Left:
                    case EExtraMarkType.Key_Drift_Right:
                    case EExtraMarkType.Key_N2O_Relese:
                    case EExtraMarkType.Key_N2O_Prefact:
                    case EExtraMarkType.Key_Turn:
                    case EExtraMarkType.Wheel_Turn:
                    case EExtraMarkType.Wheel_Turn_Left:
                    case EExtraMarkType.Wheel_Turn_Right:
                    case EExtraMarkType.Wheel_Drift_Left:
                    case EExtraMarkType.Wheel_Drift_Right:
                    case EExtraMarkType.Wheel_N2O_Relese:
                    case EExtraMarkType.Wheel_N2O_Prefact:
                        InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
                        if (inGamingControl != null)
                        {
                            if (bPause)
                            {
                                inGamingControl.GamePause(false);
                            }
                            else
                            {
                                inGamingControl.CancelGamePause();
                            }
                        }
                        break;
                }
            }
        }
    }

    public static void SetNextGroup(int guideId,string strSource)
    {
        // With a saved number of -1 or above, both ids move to guideId. A saved number below -1,
        // other than -10, is replaced only when it differs from the big group of guideId's group,
        // or of guideId itself when the row is missing. The second test reads the number again, so
        // a negative guideId stored by the first block can also reach it. All writes are ignored
        // for returning players.
        if (GetGuideNo() >= -1)
        {
            SetWantNextGuide(guideId);
            SetGuideNo(guideId,strSource);
        }
        if (GetGuideNo() < -1)
        {
            if(GetGuideNo() == -10)
            {
                return;
            }
            Table_Guide guide = TableInit.Guide[guideId];
            int iTempGuide = guideId;
            if (guide != null)
            {
                iTempGuide = guide.iGroupId;
            }
            if (GetGuideNo() != TableInit.Guide.GetBigGroupByGroupId(iTempGuide))
            {
                SetWantNextGuide(guideId);
                SetGuideNo(guideId,strSource);
            }
        }
    }

    public static TableAILevels GetGuideAiCar()
    {
        // Returns the GuideCar AI level while a course runs or while the wanted row is in group
        // 4000 with an id below 4006, and null otherwise. CheckCourse may rewrite the saved number
        // as a side effect.
        TableAILevels AILeveInfo = null;
        Table_Guide guide = GetWantNextGuidInfo();
        if (guide == null)
        {
            return null;
        }
        bool guideDrawGroup = guide.iGroupId == 4000 && guide.iTabeleId < 4006;
        if (CheckCourse() > 0 || guideDrawGroup)
        {
            int iAICarId = TableInit.ConstantData.GetIntConstantById(EConstant_ID.GuideCar);
            AILeveInfo = TableInit.AILevels[iAICarId];
        }
        return AILeveInfo;
    }

    public static bool IsDrawGroup()
    {
        // True for a wanted row in group 4000, whatever its id.
        Table_Guide guide = GetWantNextGuidInfo();
        if(guide == null)
        {
            return false;
        }
        if(guide.iGroupId == 4000)
        {
            return true;
        }
        return false;
    }

    public static bool IsTaskGroup()
    {
        // True for a wanted row in group 39000; a missing row gives false.
        Table_Guide guide = GetWantNextGuidInfo();
        if (guide == null)
        {
            return false;
        }
        if (guide.iGroupId == 39000)
        {
            return true;
        }
        return false;
    }


}
