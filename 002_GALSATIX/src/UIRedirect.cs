/*
 * Turns a task or feature id into navigation: it opens the matching UI panel, enters a level, or
 * shows a dialog. OnRedirect chooses the route from task data. A player below the task's required
 * level gets the low-grade prompt, main tasks route by condition type, and other tasks by go type.
 * The FunctionOpen go type hands its id to OnRedirectByEFuncOpen and passes the remaining
 * arguments through the static funcOpenParam, which is set only for that nested call. Most
 * branches first check GlobalUI.CheckIsFuncOpen and do nothing when the function is closed.
 */
using System.Collections.Generic;
using System;

public static class UIRedirect
{
    /// <summary>
    /// Shared hand-off between the FunctionOpen go type and OnRedirectByEFuncOpen. It holds the
    /// task arguments left after the function id and is read only by the Friend case. It is set
    /// just before the nested call and reset to null right after it, so direct callers of
    /// OnRedirectByEFuncOpen leave it null and the Friend panel gets an empty argument array.
    /// </summary>
    static List<object> funcOpenParam = null;

    /// <summary>
    /// Routes a main-task condition to where it can be progressed. Account level goes to the
    /// low-grade prompt, and level conditions enter the best normal or non-normal level. Car-count
    /// conditions go to the car draw path, and the two main PVP conditions open the quick PVP panel
    /// when that function is open. Any other condition does nothing.
    /// </summary>
    public static void OnRedirectByETaskConditionType(ETaskConditionType type)
    {
        switch (type)
        {
            case ETaskConditionType.AccountLevel:
                OnLowGrade();
                break;
            case ETaskConditionType.PassTheLevel:
                OnPassTheLevel(true);
                break;
            case ETaskConditionType.PassTheAlamLevel:
                OnPassTheLevel(false);
                break;
            // Only the T1 count passes true; T2 through T7 share the false call below.
            case ETaskConditionType.T1CarNum:
                OnOwnCarNum(true);
                break;
            case ETaskConditionType.T2CarNum:
            case ETaskConditionType.T3CarNum:
            case ETaskConditionType.T4CarNum:
            case ETaskConditionType.T5CarNum:
            case ETaskConditionType.T6CarNum:
            case ETaskConditionType.T7CarNum:
                OnOwnCarNum(false);
                break;
            case ETaskConditionType.MainPVPJoinTimes:
            case ETaskConditionType.MainPVPGetFirst:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>("UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/item_0");
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Normalises the variable arguments into one list, then opens the screen for the go type.
    /// GetGas, Task_Jizhuangxiang, Shop_Gaojizhuangxiang and FunctionOpen skip the function check
    /// here, and ActivityView still opens its default panel when its function is closed.
    /// </summary>
    public static void OnRedirectByETaskGoType(ETaskGoType type,params object[] paramList)
    {
        List<object> list = new List<object>();
        if (paramList != null && paramList.Length > 0)
        {
            // If the first argument is a list or array, its elements become the parameters and any
            // further arguments are dropped. For example, a single int[] { 5, 7 } gives param { 5,
            // 7 }, and passing 5 and 7 separately gives the same result through the else branch.
            if(paramList[0] is System.Collections.IList) // 是数组对象
            {
                System.Collections.IList tmp = paramList[0] as System.Collections.IList;
                int count = tmp.Count;
                for (int i = 0; i < count; i++)
                {
                    list.Add(tmp[i]);
                }
            }
            else
            {
                int count = paramList.Length;
                for(int i=0;i<count;i++)
                {
                    list.Add(paramList.GetValue(i));
                }
            }            
        }

        // param is a separate array built from list, so the RemoveAt in the FunctionOpen case
        // changes list but not param.
        object[] param = list.ToArray();
        LevelManagerModel levelMgrModel = ModelManager.GetModel<LevelManagerModel>();
        switch (type)
        {
            // LastLevel and AlamLevel both call EnterBestLevel, with true and false respectively,
            // each behind its own function gate.
            case ETaskGoType.LastLevel: // 定义，自动打最近的章节
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                {
                    levelMgrModel.EnterBestLevel(true);
                }
                break;
            case ETaskGoType.BestBossLevel:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                {
                    levelMgrModel.EnterBestBossLevel(true);
                }
                break;
            case ETaskGoType.TorphyLevel:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Torphy))
                {
                    if ((param != null) && (param.Length > 0))
                    {
                        // param[0] must be a boxed int here; the cast unboxes it and throws
                        // InvalidCastException for any other type, including a numeric string.
                        int id = (int)param[0];
                        GameCup cup = ModelManager.GetModel<CupMatchModel>().GetCupById(id);
                        // A cup in Process state opens its detail panel, and the break leaves the
                        // switch. Any other state, or a call with no id, opens the challenge panel
                        // on the torphy tab by setting the static UIChallengePanel.state before
                        // showing it.
                        if (cup.eCupState == ECupState.Process)
                        {
                            Singleton<GUIManager>.Instance.ShowPanel<UITorphyDetails>(new object[] { cup });
                            break;
                        }
                        else
                        {
                            UIChallengePanel.state = ChallengeState.torphy;
                            Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                        }
                    }
                    else
                    {
                        UIChallengePanel.state = ChallengeState.torphy;
                        Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                    }                    
                }
                break;
            case ETaskGoType.WharfView:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Drow))
                {
                    // WharfView and NormalShop both open UIWharfPanel with an empty argument array
                    // but are gated by different functions.
                    Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>(new object[] { });
                }
                break;
            case ETaskGoType.NormalShop:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalShop))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>(new object[] { });
                }
                break;
            case ETaskGoType.CarStrengthen:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen))
                {
                    // The garage panel is shown with a button path first, then the car is switched
                    // to the Modify sub state; the feature-open cases below repeat the same pair
                    // of calls.
                    Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf, "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
                    CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
                }
                break;
            case ETaskGoType.GoldHand:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyGold))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIAddGoldView>(new object[] { });
                }
                break;
            case ETaskGoType.JoinPVP:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>("UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/item_0");
                }
                break;
            case ETaskGoType.SaiDaoSaiSi:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.SaiDaoSaiSi))
                {
                    if ((param != null) && (param.Length > 0))
                    {
                        int id = (int)param[0];
                        TrackData data = ModelManager.GetModel<TrackModel>().GetById(id);
                        // A missing track, or one in neither Gaming nor Open state, falls back to
                        // the challenge panel on the track tab, as does a call with no id.
                        if ((data != null) && (data.state == ETrackState.Gaming || data.state == ETrackState.Open))
                        {
                            ControlManager.GetControl<TrackControl>().SendOpenView(data);
                            break;
                        }
                        else
                        {
                            UIChallengePanel.state = ChallengeState.track;
                            Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                        }
                    }
                    else
                    {
                        UIChallengePanel.state = ChallengeState.track;
                        Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                    }                    
                }
                break;
            case ETaskGoType.AlamLevel: // 定义，自动打最近的章节
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.AlamLevel))
                {
                    levelMgrModel.EnterBestLevel(false);
                }
                break;
            case ETaskGoType.GetGas:
                // GetGas has no function check; it opens the activity panel with Normal style, a
                // null second value and 10 as the third argument.
                Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[] { ViewStyle.Normal, null, 10 });
                break;
            case ETaskGoType.Garage:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalChange))
                {
                    // The garage type defaults to 0 when no parameter is given; a supplied one
                    // must be a boxed int.
                    int garageType = 0;
                    if ((param != null) && (param.Length > 0))
                    {
                        garageType = (int)param[0];
                    }
                    Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(new object[] { ECarType.MySelf, null, garageType });
                    CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
                }
                break;
            case ETaskGoType.Recharge:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>(new object[] { });
                }
                break;
            case ETaskGoType.Chapter:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                {
                    if ((param != null) && (param.Length > 0))
                    {
                        // Chapter expects its level id as a string. The (string) cast throws if a
                        // boxed int is passed, and int.Parse throws on text that is not a whole
                        // number. With no parameter the case does nothing.
                        int levelID = int.Parse((string)param[0]);
                        // Ids whose truncated quotient by 10000000 equals 1 count as normal
                        // levels, and all others as non-normal. For example, 10000005 gives
                        // 1.0000005, truncated to 1, so levelType is 0. 20000001 gives 2 and
                        // 9999999 gives 0, so both give levelType 1.
                        int levelType = (((int)(levelID / 10000000f))==1)?0:1;
                        if (levelType == 0)
                        {
                            levelMgrModel.SetIsNormalLevel(true);
                        }
                        else if (levelType == 1)
                        {
                            levelMgrModel.SetIsNormalLevel(false);
                        }
                        // The normal flag is already set before this check. An open level becomes
                        // the chapter panel's focus. A closed one redirects recursively to
                        // LastLevel or AlamLevel with no parameters, and that call enters the best
                        // level of the same kind under its own gate.
                        if (levelMgrModel.CheckIsOpenByLevelId(levelID))
                        {
                            levelMgrModel.SetFocusLevelId(levelID);
                            Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>();
                        }
                        else
                        {
                            if (levelType == 0)
                            {
                                OnRedirectByETaskGoType(ETaskGoType.LastLevel);
                            }
                            else
                            {
                                OnRedirectByETaskGoType(ETaskGoType.AlamLevel);
                            }
                        }
                    }
                }
                break;
            case ETaskGoType.ActivityView:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity))
                {
                    // An int parameter is treated as an activity id and a ViewStyle as a style.
                    // Each success path removes any open activity panel before showing a new one,
                    // then returns and skips the default below.
                    if ((param != null) && (param.Length > 0))
                    {
                        object activityParam = param[0];
                        if (activityParam is int)
                        {
                            int activityId = (int)param[0];
                            // The table entry's viewStyle decides how the panel opens; a null
                            // entry falls through to the default panel.
                            var limitOpen = TableInit.activityLimitOpen[activityId];
                            if (limitOpen != null)
                            {
                                ViewStyle viewStyle = limitOpen.viewStyle;
                                Singleton<GUIManager>.Instance.RemovePanel<UIActivityPanel>();
                                Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[] { viewStyle, null, activityId });
                                return;
                            }
                        }
                        else if (activityParam is ViewStyle)
                        {
                            ViewStyle viewStyle = (ViewStyle)activityParam;
                            Singleton<GUIManager>.Instance.RemovePanel<UIActivityPanel>();
                            Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[] { viewStyle });
                            return;
                        }
                    }
                }

                // The default is reached when the activity function is closed, when there is no
                // parameter, when the parameter is neither int nor ViewStyle, or when the table
                // entry is null. Unlike the paths above, it does not remove an existing activity
                // panel first.
                Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[] { ViewStyle.Normal});

                break;
            case ETaskGoType.FunctionOpen:
                if ((param != null) && (param.Length > 0))
                {
                    object paramObj = param[0];
                    // The id is read through ToString, so both a boxed int and a numeric string
                    // are accepted.
                    int funcOpenId = Utils.ToInt32(paramObj.ToString());
                    EFuncOpen eFuncId = (EFuncOpen)funcOpenId;
                    // list, not param, is handed over, and dropping its first element leaves only
                    // the arguments after the id. For example, list { 12, 99 } becomes { 99 }
                    // before the nested call. The field is cleared straight after that call.
                    funcOpenParam = list;
                    funcOpenParam.RemoveAt(0);
                    OnRedirectByEFuncOpen(eFuncId);
                    funcOpenParam = null;
                }
                break;
            case ETaskGoType.Task_Jizhuangxiang:
                // Task_Jizhuangxiang and Shop_Gaojizhuangxiang open their panels without any
                // function check.
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Reward });
                break;
            case ETaskGoType.Shop_Gaojizhuangxiang:
                // The marker string is assigned before ShowPanel, the same pattern as the
                // BuyCarPaint and BuyCarEquip feature cases.
                UIShowHand.currentType = "UIWharfPanel.1";
                Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>(new object[] { });
                break;
            // Tries three targets in order. First the daily task tab, when daily tasks are not all
            // received and that function is open. Next the best normal level, when it is open and
            // gas is above 5. Last, quick PVP. For example, with daily tasks all received and
            // exactly 5 gas, only the PVP branch can run.
            case ETaskGoType.GetExp:
                //如果有日常任务就去做日常
                if (!ModelManager.GetModel<TaskManagerModel>().GetDailyTaskHasFinishAll(ENUM_TaskStatus.Received) && GlobalUI.CheckIsFuncOpen(EFuncOpen.DailyTask, false))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Day });
                }
                else if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel) && ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Gas)>5 )
                {
                    levelMgrModel.EnterBestLevel(true);
                }
                else if(GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>("UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/item_0");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles a task's go action. The player level check comes first and overrides the task type,
    /// so a task requiring level 20 always shows the low-grade prompt to a grade-15 player.
    /// Otherwise main tasks route by condition type and all other task types by go type, with no
    /// extra parameters.
    /// </summary>
    public static void OnRedirect(Table_TaskData curTaskData)
    {
        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        if (curTaskData._iPlayerLevel > playerAttriModel.GetPlayerGrade())
        {            
            OnLowGrade();
            return;
        }
        if (curTaskData._ETaskType == ETaskType.Main)
        {
            OnRedirectByETaskConditionType(curTaskData._eTaskCondition);
        }
        else
        {
            OnRedirectByETaskGoType(curTaskData._eGoType);
        }
    }

    /// <summary>
    /// Returns a code, not an amount: -1 when the random draw is below 30, otherwise 1 when
    /// diamonds are at least 300, 2 when gold is at least 10000, and 0 when neither holds. Diamonds
    /// are checked first, so 500 diamonds and 20000 gold give 1, while 100 diamonds and 10000 gold
    /// give 2.
    /// </summary>
    static int CheckMoney()
    {
        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        int isRandomError = Utils.Random(0, 100);
        if (isRandomError < 30)
        {
            return -1;       
        }
        int remainDiamond = playerAttriModel.GetMoney(EEconomic_Type.EconomicType_Diamond);
        int remainGold = playerAttriModel.GetMoney(EEconomic_Type.EconomicType_GoldCoin);
        if (remainDiamond >= 300)
        {
            return 1;
        }
        else if (remainGold >= 10000)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Sends the player toward more cars based on CheckMoney. Code -1 opens the shop frame, 0 shows
    /// a not-enough-money dialog, and 1 or 2 open the draw detail for one draw id.
    /// </summary>
    static void OnOwnCarNum(bool isT1)
    {
        ChouJiangModel chouJiangModel = ModelManager.GetModel<ChouJiangModel>();
        int money = CheckMoney();
        switch (money)
        {
            case -1:
                Singleton<GUIManager>.Instance.ShowPanel<UIShopFrame>();
                return;
            case 0://金钱不足提示
				// The OK action picks one of three destinations by a random draw: the activity
				// panel, the best normal level when it is open, or the shop frame. Cancel has no
				// action.
				UIPublicManager.OpenDialogOKAndCancel (() => {
					switch (Utils.Random (0, 3)) {
					case 0:
						Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel> (new object[]{ViewStyle.Normal});
						break;
					case 1:
						if (GlobalUI.CheckIsFuncOpen (EFuncOpen.TotalLevel)) {
							ModelManager.GetModel<LevelManagerModel> ().EnterBestLevel (true);
						}
						break;
					case 2:
						Singleton<GUIManager>.Instance.ShowPanel<UIShopFrame>();
						break;
					default:
						break;
					}
                    return;
				}, null, EDialog2.Normal, Language.ValueForKey ("Tips"), Language.ValueForKey ("Task_tips_MoneyNotEnough"), null, Language.ValueForKey ("Task_btn_goto"), Language.ValueForKey ("Task_bth_cancel"));

                return;
            // The money code is reused as a list index: code 1, enough diamonds, selects arr[1],
            // and code 2, enough gold, selects arr[0].
            case 1:
                money = 1;
                break;
            case 2:
                money = 0;
                break;
        }
        // An empty or null draw list, or an index past its end, returns without opening anything.
        // With a single draw id, the diamond code 1 is out of range.
        var arr = chouJiangModel.GetAllChouJiangId();
        if ((arr == null) || (arr.Count<=0))
        {
            return;
        }
        else if (money >= arr.Count)
        {
            return;
        }
        Singleton<GUIManager>.Instance.ShowPanel<UIWharfDetails>(new object[] { arr[money] });//这里根据传入判断哪一个商店的东西
    }

    /// <summary>
    /// Handles a player below a task's required level. When the task at index 0 is in Reset status
    /// it sends the player straight on; otherwise it asks through a dialog.
    /// </summary>
    static void OnLowGrade()
    {
        TaskManagerModel taskModel = ModelManager.GetModel<TaskManagerModel>();
        LevelManagerModel levelMgrModel = ModelManager.GetModel<LevelManagerModel>();
        if (taskModel.GetGameTask(taskModel.GetTaskDataByIndex(0, false)._iTaskId)._eStatus == ENUM_TaskStatus.Reset)
        {
            // A draw of 0 enters the best normal level, and any other draw opens quick PVP, each
            // only if its function is open.
            if (Utils.Random(0, 2) == 0)
            {
                if(GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                {
                    levelMgrModel.EnterBestLevel(true);
                }
                
            }
            else
            {
                if(GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>();
                }
            }
            return;
        }
        // OK enters the best normal level. Cancel opens the daily task tab, switching the current
        // task panel in place when one is on screen instead of showing another.
        UIPublicManager.OpenDialogOKAndCancel(() =>
                                                   {
                                                       if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                                                       {
                                                           levelMgrModel.EnterBestLevel(true);
                                                       }
                                                       return;
                                                   }, () =>
                                                   {
                                                       if (GlobalUI.CheckIsFuncOpen(EFuncOpen.DailyTask))
                                                       {
                                                           UITaskPanel taskPanel = Singleton<GUIManager>.Instance.GetCurPanel() as UITaskPanel;
                                                           if (taskPanel != null)
                                                           {
                                                               taskPanel.SetTaskPanelState(ETaskPanelState.Day);
                                                           }
                                                           else
                                                           {
                                                               Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Day });
                                                           }
                                                       }
                                                   }, EDialog2.Normal, string.Empty,Language.ValueForKey("Task_tip_lowGrade"),
                                                   new UnityEngine.Vector3(-330f, 38f, 0f), Language.ValueForKey("Task_btn_gotoLevel"), Language.ValueForKey("Task_btn_gotoDaily"));
    }

    /// <summary>
    /// Enters the best level of the requested kind, falling back when that level is not open.
    /// </summary>
    static void OnPassTheLevel(bool bIsNormal)
    {
        LevelManagerModel levelMgrModel = ModelManager.GetModel<LevelManagerModel>();
        int id = levelMgrModel.GetBestLevelId(bIsNormal);
        GameLevel level = levelMgrModel.GetGameLevelByTableId(id);
        if (bIsNormal)
        {
            // A closed best normal level leads to the low-grade prompt; an open one is entered if
            // the level function is open.
            if (!levelMgrModel.CheckIsOpenByLevelId(id))
            {
                OnLowGrade();
            }
            else if(GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
            {
                levelMgrModel.EnterBestLevel(true);
            }
        }
        else
        {
            // When the best non-normal level is closed, the best normal level is checked instead.
            // If that is closed too, the low-grade prompt runs; if it is open, a dialog offers it
            // and OK enters it.
            if (!levelMgrModel.CheckIsOpenByLevelId(id))
            {
                id = levelMgrModel.GetBestLevelId(true);
                level = levelMgrModel.GetGameLevelByTableId(id);
                if (!levelMgrModel.CheckIsOpenByLevelId(id))
                {
                    OnLowGrade();
                }
                else
                {
                    UIPublicManager.OpenDialogOKAndCancel(() =>
                                                               {
                                                                   if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                                                                   {
                                                                       levelMgrModel.EnterBestLevel(true);
                                                                   }
                                                                   
                                                                   return;
                                                               }, null, EDialog2.Normal, string.Empty,
                        Language.ValueForKey("Task_tips_eliteNotOpen"), null, Language.ValueForKey("Task_btn_gotoLevel"), Language.ValueForKey("Task_bth_cancel"));
                }

            }
            else
            {
                if(GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel))
                {
                    levelMgrModel.EnterBestLevel(false);
                }
            }
        }
    }

    /// <summary>
    /// Numeric overload; the id is cast straight to EFuncOpen, so a value with no matching case
    /// reaches the default branch if it passes the gates.
    /// </summary>
    public static void OnRedirectByEFuncOpen(int id)
    {
        EFuncOpen eFuncOpen = (EFuncOpen)id;
        OnRedirectByEFuncOpen(eFuncOpen);
    }

    /// <summary>
    /// 功能开启跳转引导
    /// </summary>
    /// <param name="e"></param>
    public static void OnRedirectByEFuncOpen(EFuncOpen e)
    {
        InGamingControl control = ControlManager.GetControl<InGamingControl>();
        // Three gates run in order. Outside the hall scene nothing happens. During a guide the
        // main view is shown first, but the call continues. A closed function then stops it.
        if (!Singleton<SceneManager>.Instance.InHallScene)
        {
            return;
        }
        if (GuideStatic.IsGuiding())
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIMainView>(new object[] { });
        }
        if (!GlobalUI.CheckIsFuncOpen(e)) 
        {
            return;
        }
        switch (e)
        {
            // Cases whose body is only break, such as None, navigate nowhere once the gates have
            // passed, though the guide's main view may already have been shown.
            case EFuncOpen.None:
                break;
            case EFuncOpen.EquipStrengthen:
                // The garage cases differ only in the button path passed with the panel:
                // Btn_peijian for strengthen and both advance cases, Btn_gaiZhuang for slot
                // equipment and facade adjust, and Btn_tiaoShi for Baptize. Each then switches the
                // car to the Modify sub state.
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf,
                                "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
                break;
            case EFuncOpen.CarAdvanced:
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf,
                                "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);                
                break;
            case EFuncOpen.Drow:
                Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>(new object[] { });
                break;
            case EFuncOpen.AssetLevel:
                break;
            case EFuncOpen.EquipAdvanced:
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf,
                                "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);                
                break;
            case EFuncOpen.NormalShop:
                // The shop frame opens only when the model returns a normal shop.
                GameShop shop = ModelManager.GetModel<ShopManagerModel>().GetShop(EShopType.Normal);
                if (shop != null)
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIShopFrame>();
                }
                break;
            case EFuncOpen.HangUp:
                break;
            case EFuncOpen.Achievement:
                break;
            case EFuncOpen.FacadeEquipments:
                Singleton<GUIManager>.Instance.ShowPanel<UIAppearancePanel>();    
                break;
            case EFuncOpen.VipShop:
                Singleton<GUIManager>.Instance.ShowPanel<UIVIPFrame>(new object[] { 1 });    
                break;
            case EFuncOpen.DayLevel1:
                break;
            case EFuncOpen.PvpLevel:
                break;
            case EFuncOpen.MedalShop:
                break;
            case EFuncOpen.MedalDrow:
                break;
            case EFuncOpen.Torphy:
                // The torphy tab is passed as a panel argument here, while the Challenge and track
                // cases set the static UIChallengePanel.state instead.
                Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>(new object[]{ChallengeState.torphy});
                break;
            case EFuncOpen.BlackShop:
                break;
            case EFuncOpen.Team:
                break;
            case EFuncOpen.TeamMap:
                break;
            case EFuncOpen.TeamShop:
                break;
            case EFuncOpen.DayLevel2:
                break;
            case EFuncOpen.DayLevel3:
                break;
            case EFuncOpen.DayLevel4:
                break;
            case EFuncOpen.DayLevel5:
                break;
            case EFuncOpen.FristActivity:
                break;
            case EFuncOpen.Email:
                break;
            case EFuncOpen.Friend:
                // Receives the arguments left after the function id when reached through the
                // FunctionOpen go type, otherwise an empty array.
                Singleton<GUIManager>.Instance.ShowPanel<UIFriendPanel>(funcOpenParam != null ? funcOpenParam.ToArray() : new object[0]);
                break;
            case EFuncOpen.ChatModel:
                // 当前界面不是 Main界面
                if (!Singleton<GUIManager>.Instance.IsMainView())
                {
                    Singleton<GUIManager>.Instance.LoadUIFinish = (UIBase ui) =>
                    {
                        if (ui is UIMainView)
                        {
                            vp_Timer.Handle timer = new vp_Timer.Handle();
                            vp_Timer.In(0.2f, () =>
                            {
                                Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>();
                            }, timer);
                        }
                    };
                    Singleton<GUIManager>.Instance.ShowPanel<UIMainView>(new object[] { });
                }
                else 
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>();
                }
                break;
            case EFuncOpen.NormalDrow:
                break;
            case EFuncOpen.DiamondDrow:
                break;
            case EFuncOpen.Playerinfo:
                break;
            case EFuncOpen.VIP:
                Singleton<GUIManager>.Instance.ShowPanel<UIVIPFrame>();
                break;
            case EFuncOpen.BuyGold:
                Singleton<GUIManager>.Instance.ShowPanel<UIAddGoldView>();
                break;
            case EFuncOpen.BuyDiamond:
                Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                break;
            case EFuncOpen.BuyGas:
                GlobalUI.BuyGas();
                break;
            case EFuncOpen.BuyTicket:
                GlobalUI.BuyTicket();
                break;
            case EFuncOpen.LevelManaga:
                break;
            case EFuncOpen.Storage:
                break;
            case EFuncOpen.Task:
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Main });
                break;
            case EFuncOpen.DailyTask:
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Day });
                // The daily tab also calls SetCurViewCollider(true) after showing the panel; the
                // Task case opens the Main tab without it.
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
                break;
            case EFuncOpen.Set:
                Singleton<GUIManager>.Instance.ShowPanel<UISetFrame>();
                break;
            case EFuncOpen.Challenge:
                UIChallengePanel.state = ChallengeState.normal;
                Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                break;
            case EFuncOpen.Series:
                break;
            case EFuncOpen.Ranking_list:
                Singleton<GUIManager>.Instance.ShowPanel<UIRankPanel>(new object[] { });
                break;
            case EFuncOpen.Sports:
                break;
            case EFuncOpen.TotalActivity:// 活动总入口
                break;
            case EFuncOpen.TotalShop:// 商城总入口
                Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
                break;
            case EFuncOpen.TotalDrow:// 抽奖总入口
                Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
                break;
            case EFuncOpen.TotalChange:
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>();
                break;
            case EFuncOpen.TotalChallenge:
                UIChallengePanel.state = ChallengeState.normal;
                Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                break;
            case EFuncOpen.TotalLevel:
                Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>(new object[] { });
                break;
            case EFuncOpen.ChapterBox:
                break;
            case EFuncOpen.KuaiSuPVP:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>("UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/item_0");
                }
                break;
            case EFuncOpen.BuyCarPaint:
                // BuyCarPaint and BuyCarEquip open the same appearance panel and differ only in
                // the UIShowHand marker set first.
                UIShowHand.currentType = "UIAppearancePanel.1";
                Singleton<GUIManager>.Instance.ShowPanel<UIAppearancePanel>();
                break;
            case EFuncOpen.BuyCarEquip:
                UIShowHand.currentType = "UIAppearancePanel.2";
                Singleton<GUIManager>.Instance.ShowPanel<UIAppearancePanel>();
                break;
            case EFuncOpen.BuySlotEquip:
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf,
                                "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_gaiZhuang");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
                break;
            case EFuncOpen.Baptize:
				Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf,
                                "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_tiaoShi");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
                break;
            case EFuncOpen.FacadeAdjust:
                Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf, "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_gaiZhuang");
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);                
                break;
            case EFuncOpen.AlamLevel:
                Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>(new object[] { });
                break;
            case EFuncOpen.CustomMode:
                Singleton<GUIManager>.Instance.ShowPanel<UIRoomListPanel>();
                break;
            case EFuncOpen.TotalTask:
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Reward });
                break;
            case EFuncOpen.ContainerReward:
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[] { ETaskPanelState.Reward });
                break;
            case EFuncOpen.HuanQiuSaiSi:
                UIChallengePanel.state = ChallengeState.track;
                Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                break;
            case EFuncOpen.SaiDaoSaiSi:
                UIChallengePanel.state = ChallengeState.track;
                Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
                break;
            case EFuncOpen.RankedGame:
                // Ranked play starts through its control with a null argument rather than by
                // opening a panel.
                ControlManager.GetControl<RankedGameControl>().EnterRanked(null);
                break;
            case EFuncOpen.NormalActivity:
                Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[] { });
                break;
            case EFuncOpen.NewPlayer7Day:
                break;
            case EFuncOpen.RequestMsg:
                break;
            case EFuncOpen.HuiGuiActivity:
                break;
            case EFuncOpen.Day2Activity:
                break;
            case EFuncOpen.Day3Activity:
                break;
            case EFuncOpen.NormalLevel:
                break;
            case EFuncOpen.MainMenu:
                break;
            case EFuncOpen.BuyMedal:
                break;
            case EFuncOpen.BuyFacadePoint:
                break;
            default:
                break;
        }
    }
}
