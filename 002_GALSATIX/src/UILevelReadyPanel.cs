/*
 * Prepares a level before a race. OnShow loads the level picture and name. RefreshView then
 * recomputes the gas cost, car limits, star tasks, drops, remaining entries and attribute decay,
 * and enables the start button only when the checks pass. The checks share isLevelLimit,
 * isTimeNoteEnough, sWarnText and errorCode: RefreshView resets the flag and the error code, each
 * check may clear or overwrite them, and OnClick_Start later reads them to choose which dialog
 * explains a disabled button. An enabled start first verifies car resources through CheckRes, and
 * the battle scene is built only in its callback.
 */
using UnityEngine;

public class UILevelReadyPanel : UILevelPopBase
{
    #region private member

    private LoadTextureUI loadUI;
    private UILabel label_name = null;

    private UILevelSelectCarItem carItemBase = null;
    private System.Collections.Generic.List<UIEquipIconBase> listEquipIcon = null;
    private UIRichText[] arrlabel_rich = null;
    private UISprite[] arrToggle = null;
    private UIRichText label_rich = null;

    /// <summary>
    /// Two slots for limit text; when two limits exist, a quality limit ends up in slot 1.
    /// </summary>
    private UILabel[] arr_level_limit_text = null;
    private UISprite icon_car_logo = null;
    private GameObject obj_star = null;
    /// <summary>
    /// Seven star sprites under obj_star; setLevelLimit lights stars 0 through the quality limit
    /// value.
    /// </summary>
    private UISprite[] arr_level_limit_star = null;
    private UILabel label_level_exp = null;
    private UILabel label_level_pref = null;
    private GameObject obj_hangUp = null;
    private GameObject obj_ord = null;

    private UILabel label_equip_des = null;
    private GameObject obj_grid = null;
    private UIButton btn_guide_start = null;

    //衰减
    protected UILabel label_control;
    protected UILabel label_acc;
    protected UILabel label_n2o;
    protected UILabel label_speed;

    private UISprite icon_line;
    #endregion

    /// <summary>
    /// Set when the level has no entries left; OnClick_Start passes it to CheckOpenBuyCountDialog.
    /// </summary>
    private bool isTimeNoteEnough = false;

    private string sWarnText;//不能开始游戏提示语
    private EErrorCode errorCode;//不能开始游戏错误代码

    private int iCanEnterTimes;//关卡剩余次数
    private InGamingControl inControl;

    #region override function

    /// <summary>
    /// Lets the car item release its own data, then drops the references to child widgets; the
    /// equip list slots are nulled before the list itself.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        if (carItemBase != null)
        {
            carItemBase.ClearDataComponent();
        }
        carItemBase = null;

        arrlabel_rich = null;
        label_rich = null;
        if (listEquipIcon != null)
        {
            for (int i = 0, count = listEquipIcon.Count; i < count; i++)
            {
                listEquipIcon[i] = null;
            }
            listEquipIcon = null;
        }
        arrToggle = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        // Array sizes follow the prefab: two limit labels, seven limit stars, three task rows and,
        // below, eight drop icons; the {0} in each path is filled with the loop index.
        arr_level_limit_text = new UILabel[2];
        arr_level_limit_star = new UISprite[7];
        listEquipIcon = new System.Collections.Generic.List<UIEquipIconBase>();

        inControl = ControlManager.GetControl<InGamingControl>();

        arrlabel_rich = new UIRichText[3];
        arrToggle = new UISprite[3];
        for (int i = 0; i < arrlabel_rich.Length; i++)
        {
            arrlabel_rich[i] = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/target/star{0}/label_rich", i);
        }
        for (int i = 0; i < arrToggle.Length; i++)
        {
            arrToggle[i] = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/content/target/star{0}/toggle", i);
        }
        label_rich = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/star/label_rich");
        //关卡名字
        loadUI = new LoadTextureUI(mTransform.Find("adapter/frame/content"));
        label_name = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/frame/content/label_name");

        icon_car_logo = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/content/icon_carlogo");
        obj_star = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/level_star");
        for (int i = 0; i < 2; i++)
        {
            arr_level_limit_text[i] = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/label_limit_{0}", i);
        }

        //车辆等级
        for (int i = 0; i < 7; i++)
        {
            arr_level_limit_star[i] = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/content/level_star/star{0}", i);
        }

        //当前车辆信息
        carItemBase = new UILevelSelectCarItem(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/content/Btn_selectcar"));

        //物品
        for (int i = 0; i < 8; i++)
        {
            listEquipIcon.Add(new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/content/equip/grid/item_{0}", i)));
        }

        obj_hangUp = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/ord/hangUp");
        label_level_exp = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/label_exp");
        label_level_pref = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/label_pref");
        obj_ord = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/ord");

        label_equip_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/equip/label_equip_des");
        obj_grid = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/equip/grid");

        btn_guide_start = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/ord/Btn_open");

        // Labels are matched to decay children by index: control is attr_0, speed attr_1, N2O
        // attr_2 and acceleration attr_3.
        label_control = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/decay/attr_0/label_attr");
        label_acc = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/decay/attr_3/label_attr");
        label_n2o = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/decay/attr_2/label_attr");
        label_speed = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/decay/attr_1/label_attr");
        icon_line = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/content/target/star0/icon_line");
        // Gives the start button the race-start sound as its click sound.
        btn_Open._clickSoundName = SoundManager.sfx_StartRace;
    }

    protected override void OnShow(params object[] args)
    {
        // The warning text is cleared only on show; the checks inside RefreshView write it when a
        // limit fails.
        sWarnText = string.Empty;

        base.OnShow(args);
        // In quick mode the test scene replaces the level's own scene. Without Chinese resources
        // the picture path gets the _English suffix, while the name label gets the bare icon path
        // either way.
        if (ConfigData.bisQuik)
        {
            loadUI.Show("Picture/levelMap/" + TableInit.SceneData[Tags.scene_TestID]._sIconPath + (Language.useChinesResource ? "" : "_English"), true, false);
            UIUtils.SetText(label_name, TableInit.SceneData[Tags.scene_TestID]._sIconPath);
        }
        else
        {
            loadUI.Show("Picture/levelMap/" + TableInit.SceneData[levelData._SceneID]._sIconPath + (Language.useChinesResource ? "" : "_English"), true, false);
            UIUtils.SetText(label_name, TableInit.SceneData[levelData._SceneID]._sIconPath);
        }
        // resetDecay runs here and again inside RefreshView through refreshCarInfo.
        resetDecay();
        RefreshView();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_rule":
                Singleton<GUIManager>.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[1].dicRule);
                break;
            case "Btn_hangUp_ten":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.HangUp, true))
                    OnClick_10_HangUp();
                break;
            case "Btn_hangUp_one":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.HangUp, true))
                    OnClick_1_HangUp();
                break;
            case "Btn_open":
                // The flag below is set after the start attempt even when OnClick_Start returns
                // without starting.
                OnClick_Start();
                if (GlobalUI.CheckMaterialNotice()) //有系统推荐材料强化通知，需要记录开始比赛按钮点击信息
                {
                    GlobalUI.isAutoBack = true;
                }
                break;

            case "Btn_Empty":
                // A tap on the empty area normally goes back; with a pending material notice it
                // goes to equipment strengthening instead.
                if (GlobalUI.CheckMaterialNotice()) //有系统推荐材料强化通知 ，需要记录点击空白处标记信息
                {
                    GlobalUI.AutoBackToEquipStrength();
                }
                else
                {
                    Singleton<GUIManager>.Instance.OnBack();
                }
                break;
        }
    }
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The guide check waits until the opening animation has ended.
        GuideStatic.checkOpenGuide();
    }
    protected override void Refresh(CarItem carItem)
    {
        // Reselecting the car already shown skips the redraw; only a different UniqueID refreshes
        // the base data and the view.
        if (this.carItem.UniqueID == carItem.UniqueID)
        {
            return;
        }
        base.Refresh(carItem);
        RefreshView();
    }
    #endregion

    public override void RefreshView()
    {
        base.RefreshView();
        // Limit visuals are cleared first because calLevelLimit only turns on the parts the
        // current limits need.
        ClearCache();

        // isLevelLimit starts true and errorCode starts at success. Later checks in this pass can
        // only clear the flag or set an error, so the last failing check decides sWarnText.
        isLevelLimit = true;
        errorCode = EErrorCode.ErrorCode_Success;
        // The gas cost must be present in the level's cost dictionary. When the player lacks it,
        // the amount is shown in red markup and errorCode becomes GasNotEnough, which
        // OnClick_Start shows first.
        int need_gas = levelData._dicCostEconomic[EEconomic_Type.EconomicType_Gas];
        bool isGasEnough = playerModel.CheckMoney(EEconomic_Type.EconomicType_Gas, need_gas);
        if (isGasEnough)
        {
            UIUtils.SetText(label_Open_money, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Gas, need_gas, false));
        }
        else
        {
            errorCode = EErrorCode.ErrorCode_GasNotEnough;
            UIUtils.SetText(label_Open_money, "#gas00#[ff0000]{0}[-]", need_gas);
        }

        // Normal levels hide the ord group and skip entry counts and hang-up buttons. Other types
        // show them, and refreshEnterTimes runs after calLevelLimit, so its warning text wins.
        if (levelData._eLevelType == ELevelType.Level_Normal)
        {
            UIUtils.SetActive(obj_ord, false);
            refreshNormal();
            calStarShow();
        }
        else
        {
            UIUtils.SetActive(obj_ord, true);
            refreshNormal();
            calStarShow();
            refreshEnterTimes();
            RefreshHangUpButton();
        }

        // Starting needs all limits met and enough gas; OnClick_Start reads isEnabled to choose an
        // explanation instead of starting.
        if (isLevelLimit && isGasEnough)
        {
            UIUtils.SetEnable(btn_Open, true);
        }
        else
        {
            UIUtils.SetEnable(btn_Open, false);
        }

        // Levels up to CUrlManager.FourLevel swap the start button for the guide start button and
        // hide rewards and counters.
        if (gameLevel._iLevelTableId <= CUrlManager.FourLevel)
        {
            OnGuideLevel(false);
        }
        else
        {
            OnGuideLevel(true);
        }
    }

    /// <summary>
    /// 关卡引导防止出现异常
    /// </summary>
    private void OnGuideLevel(bool state)
    {
        // The hang-up group and the buy icon are only ever hidden here; on other levels they keep
        // the state refreshEnterTimes gave them.
        if (!state)
        {
            UIUtils.SetActive(obj_hangUp, state);
            UIUtils.SetActive(icon_buy_count, state);
        }

        UIUtils.SetActive(label_equip_des, state);
        UIUtils.SetActive(obj_grid, state);
        UIUtils.SetActive(label_level_exp, state);
        UIUtils.SetActive(label_enter_times, state);
        UIUtils.SetActive(btn_Open, state);
        UIUtils.SetActive(btn_guide_start, !state);
    }

    private void refreshNormal()
    {
        UIUtils.SetChapterName(label_chapterName, label_levelName, levelData);
        UIUtils.SetText(label_level_exp, "LevelReady_tip_getExp", gameLevel._tableLevelReward._iEXP);
        CalTitlePos();

        // refreshCarInfo also runs calLevelLimit, so the limit flags and warnings are set during
        // this call.
        refreshCarInfo();
        onRefreshDrop();
    }

    private void calStarShow()
    {
        int count = 0;
        // Tasks are shown only when the level has at least three star entries and at least one
        // task; otherwise every row is hidden.
        if (gameLevel.listStar == null || gameLevel.listStar.Count < 3 || gameLevel._tableLevelData.listTask == null || gameLevel._tableLevelData.listTask.Count < 1)
        {
            count = 0;
        }
        else
        {
            count = gameLevel._tableLevelData.listTask.Count;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        Table_LevelTask task = null;
        // Only three rows exist, so tasks past the third are not shown; rows from count onward are
        // hidden through their parent.
        for (int i = 0; i < arrlabel_rich.Length; i++)
        {
            if (i >= count)
            {
                UIUtils.SetActive(arrlabel_rich[i].transform.parent, false);
            }
            else
            {
                sb.Length = 0;
                // With several tasks, each row gets a filled or empty star, depending on whether
                // listStar at that index is above zero, plus its task text. A single task has no
                // star state: its text is wrapped in level_ready_des56 and it uses the same frame
                // as an unearned star.
                if (count > 1)
                {
                    if (gameLevel.listStar[i] <= 0)
                    {
                        sb.Append("#ui-zanting-xingxing02# ");
                        arrToggle[i].spriteName = "ui-zanting-kuang01";
                    }
                    else
                    {
                        sb.Append("#ui-zanting-xingxing01# ");
                        arrToggle[i].spriteName = "ui-zanting-kuang02";
                    }

                    task = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    if (task != null)
                    {
                        sb.Append(Language.ValueForKey(task.name, task.reach));
                    }
                }
                else
                {
                    task = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    if (task != null)
                    {
                        sb.Append(Language.ValueForKey("level_ready_des56", Language.ValueForKey(task.name, task.reach)));
                    }
                    arrToggle[i].spriteName = "ui-zanting-kuang01";
                }
                UIUtils.SetText(arrlabel_rich[i], sb.ToString());
                UIUtils.SetActive(arrlabel_rich[i].transform.parent, true);
            }
        }

        // The divider line appears only when several tasks are listed.
        if (count > 1)
        {
            UIUtils.SetActive(icon_line, true);
        }
        else
        {
            UIUtils.SetActive(icon_line, false);
        }
    }

    private void calLevelLimit()
    {
        foreach (UILabel temp in arr_level_limit_text)
        {
            UIUtils.SetText(temp, string.Empty);
        }

        // One limit fills slot 0. With two or more, only the first two are used, and a quality
        // limit listed first moves to slot 1. For example, Quality then Country puts Country in
        // slot 0 and Quality in slot 1, with its stars at x -222.
        var list = TableInit.LevelData.CheckLevelLimit(gameLevel._tableLevelData._dicLimit, carItem);
        if (list == null || list.Count < 1)
        {
        }
        else if (list.Count == 1)
        {
            setLevelLimit(0, list[0]);
        }
        else if (list.Count >= 2)
        {
            if (list[0].type == ELevelLimitType.QulityLimit)
            {
                setLevelLimit(1, list[0]);
                setLevelLimit(0, list[1]);
            }
            else
            {
                setLevelLimit(0, list[0]);
                setLevelLimit(1, list[1]);
            }
        }
        // The performance label uses a different text key when the car's score is below the level
        // requirement; this does not affect isLevelLimit.
        if (carItem.GetZHScorePoint() >= levelData._iPerformancePoints)
        {
            UIUtils.SetText(label_level_pref, "LevelReady_tip_carPre", levelData._iPerformancePoints);
        }
        else
        {
            UIUtils.SetText(label_level_pref, "LevelReady_tip_carPre_2", levelData._iPerformancePoints);
        }

        // An exhausted entry count blocks the start for every level type.
        if (!gameLevel.CheckIsCanEnter())
        {
            isLevelLimit = false;
            isTimeNoteEnough = true;
            sWarnText = Language.ValueForKey("WarnText_LevelTimesNotEnough");
        }
        else
        {
            isTimeNoteEnough = false;
        }
    }

    /// <summary>
    /// 显示关卡剩余次数
    /// </summary>
    private void refreshEnterTimes()
    {
        // Places the count label 16 units right of the level name's right edge, using the name
        // label's width.
        float x = label_levelName.transform.localPosition.x;
        x = x + label_levelName.width + 16f;
        label_enter_times.transform.localPosition = new Vector3(x, label_enter_times.transform.localPosition.y, label_enter_times.transform.localPosition.z);
        //剩余次数
        iCanEnterTimes = gameLevel._tableLevelData._iEnterCountLimit - gameLevel._iEnterTimes;

        // Remaining entries are clamped to 0..limit. A limit of 3 with 5 entries gives -2, shown
        // as 0/3, while 1 entry gives 2/3.
        iCanEnterTimes = Mathf.Clamp(iCanEnterTimes, 0, gameLevel._tableLevelData._iEnterCountLimit);

        // With no entries left, the start is blocked, the times warning is set, and the buy icon
        // is placed 30 units after the count label.
        if (iCanEnterTimes <= 0)
        {
            isLevelLimit = false;
            isTimeNoteEnough = true;
            sWarnText = Language.ValueForKey("WarnText_LevelTimesNotEnough");
            UIUtils.SetText(label_enter_times, "LevelReady_tip_times44", 0, gameLevel._tableLevelData._iEnterCountLimit);
            x = x + label_enter_times.width + 30f;
            icon_buy_count.transform.localPosition = new Vector3(x, icon_buy_count.transform.localPosition.y, icon_buy_count.transform.localPosition.z);
            UIUtils.SetActive(icon_buy_count, true);
        }
        else
        {
            isTimeNoteEnough = false;
            UIUtils.SetActive(icon_buy_count, false);
            UIUtils.SetText(label_enter_times, "LevelReady_tip_times43", iCanEnterTimes, gameLevel._tableLevelData._iEnterCountLimit);
        }

        // Hang-up buttons appear only once the level has full stars.
        if (gameLevel.CheckIsFullStar())
        {
            UIUtils.SetActive(obj_hangUp, true);
        }
        else
        {
            UIUtils.SetActive(obj_hangUp, false);
        }
    }

    private void refreshCarInfo()
    {
        // When a guide AI car is present, its table id and score replace those shown on the car
        // item; the limit check and the decay still use the player's carItem.
        int tableID = carItem.GetCarMinTableId();
        int iPerformancePoints = carItem.GetZHScorePoint();
        var ai = GuideStatic.GetGuideAiCar();
        if(ai!=null)
        {
            tableID = ai._CarDataID;
            iPerformancePoints = ai._iPrefpoints;
        }
        carItemBase.Show(tableID, iPerformancePoints, ECarType.MySelf,gameLevel._tableLevelData._dicLimit);
        calLevelLimit();
        resetDecay();
    }

    /// <summary>
    /// 计算衰减
    /// </summary>
    protected void resetDecay()
    {
        // Each label passes the scene parameters, the car score, max speed and max N2O to the
        // matching pvpScene formula; the acceleration value is negated before display.
        UIUtils.SetText(label_control, TableInit.pvpScene.GetMaxControl(gameLevel.sceneParam, carItem.GetZHScorePoint(), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_MaxSpeed), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_N2O)));
        UIUtils.SetText(label_acc, -TableInit.pvpScene.GetMaxACC(gameLevel.sceneParam, carItem.GetZHScorePoint(), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_MaxSpeed), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_N2O)));
        UIUtils.SetText(label_n2o, TableInit.pvpScene.GetMaxN2O(gameLevel.sceneParam, carItem.GetZHScorePoint(), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_MaxSpeed), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_N2O)));
        UIUtils.SetText(label_speed, TableInit.pvpScene.GetMaxSpeedDecay(gameLevel.sceneParam, carItem.GetZHScorePoint(), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_MaxSpeed), carItem.GetMaxAttribute(ECarAttributeType.EAttribute_N2O)));
    }

    private void OnClick_Start()
    {
        // A hung-up car cannot race even when the button is enabled.
        if (carItem._eCarState == ECarState_Type.ECarState_HangUp)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_HangUpCarCantUse");
            return;
        }
        if (!btn_Open.isEnabled)
        {
            // For a disabled button the explanation is tried in order: the errorCode dialog, then
            // the buy-count dialog, then sWarnText. Each later one runs only when the previous
            // call returned false.
            if (!UIPublicManager.OpenDialogOK(errorCode))
            {
                if (!CheckOpenBuyCountDialog(isTimeNoteEnough))
                {
                    UIPublicManager.OpenDialogWarnText(sWarnText);
                }
            }
            return;
        }
        // The resources to verify are the AI car names for this level plus the player's car; the
        // battle starts only in the checkResAfter callback.
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        list.AddRange(inControl.GetAICarName(gameLevel._iLevelTableId));
        list.Add(carItem.CarDefineData._strHOMName);
        Singleton<CheckRes>.Instance.Initialize(list, Enum_FileListType.FileList_CarData, checkResAfter);
    }

    private void setLevelLimit(int index, LevelLimit levelLimit)
    {
        // A met limit shows its type name plainly. A failed one clears isLevelLimit, sets the
        // quality warning for a quality limit or the country warning for any other type, and shows
        // the name in colour markup.
        if (levelLimit.bCan)
        {
            UIUtils.SetText(arr_level_limit_text[index], levelLimit.type.ToString());
        }
        else
        {
            isLevelLimit = false;
            if (levelLimit.type == ELevelLimitType.QulityLimit)
            {
                sWarnText = Language.ValueForKey("WarnText_CarQualityNotEnough");
            }
            else
            {
                sWarnText = Language.ValueForKey("WarnText_CarCountryNotEnough");
            }

            UIUtils.SetText(arr_level_limit_text[index], "[fb7e9e]{0}[-]", levelLimit.type.ToString());

        }
        // Then draws the limit's icon for the same slot.
        setLevelLimit(index, levelLimit.type, levelLimit.iValue);
    }

    private void setLevelLimit(int index, ELevelLimitType eType, int iValue)
    {
        // A quality limit moves the star row to x -345 for slot 0 or -222 for slot 1, then lights
        // stars 0 through iValue, so iValue 2 lights three stars and iValue must stay below 7. Any
        // other type shows the car firm logo keyed by iValue.
        if (eType == ELevelLimitType.QulityLimit)
        {
            if (index == 0)
            {
                obj_star.transform.localPosition = new Vector3(-345, -16, 0);
            }
            else
            {
                obj_star.transform.localPosition = new Vector3(-222, -16, 0);
            }
            UIUtils.SetActive(obj_star, true);
            for (int i = 0; i <= iValue; i++)
            {
                UIUtils.SetActive(arr_level_limit_star[i], true);
            }
        }
        else
        {
            TableCarFirmData carData = TableInit.CarFirmInfo[iValue];
            UIUtils.SetData(icon_car_logo, carData._strCarFirmIcon);
            UIUtils.SetActive(icon_car_logo, true);
        }

    }
    private void checkResAfter()
    {

        // Builds the normal PvE battle for this level, then clears the material hint data unless
        // this is the material level.
        Singleton<SceneManager>.Instance.InitBattleSceneData(gameLevel._iLevelTableId, EGameMatchType.NormalPVE);
        CheckClearItemSource();
    }



    /// <summary>
    /// Resets the limit text, the logo, the star row and all seven stars.
    /// </summary>
    private void ClearCache()
    {
        for (int i = 0; i < arr_level_limit_text.Length; i++)
        {
            UIUtils.SetText(arr_level_limit_text[i], string.Empty);
        }
        UIUtils.SetActive(icon_car_logo, false);
        UIUtils.SetActive(obj_star, false);
        for (int i = 0; i < arr_level_limit_star.Length; i++)
        {
            UIUtils.SetActive(arr_level_limit_star[i], false);
        }
    }

    /// <summary>
    /// 一键强化材料提示使用  在不是提升素材关卡时，清除强化提示默认信息
    /// </summary>
    private void CheckClearItemSource()
    {
        if (bagModel.GetMaterialLevelId() != gameLevel._iLevelTableId)
        {
            GlobalUI.ClearItemSourceInfo();
        }
    }

    private bool onRefreshDrop()
    {
        // All eight icons are hidden first; only the first five drop entries can be shown.
        foreach (UIEquipIconBase temp in listEquipIcon)
        {
            UIUtils.SetActive(temp.gameObject, false);
        }

        // Drop ids come from the drop group of the level's reward entry; the keys are item ids.
        System.Collections.Generic.Dictionary<int, int> dic = TableInit.DropGroup.GetAllDropItemID(TableInit.LevelRewardData[levelData._iRewardId]._iDropId);
        if (dic != null)
        {
            int index = 0;
            foreach (var item in dic)
            {
                ItemBaseData baseData = TableInit.ItemsInfo[item.Key];
                // index advances for every entry, so an entry without item data keeps its slot
                // hidden and still counts toward the five.
                if (index < 5 && baseData != null)
                {
                    UIUtils.SetActive(listEquipIcon[index].gameObject, true);
                    listEquipIcon[index].ShowSmallIcon(item.Key, 0);
                    // The red dot marks items that bagModel reports as usable.
                    listEquipIcon[index].ShowRedDot(bagModel.CheckItemIsCanApply(item.Key));
                    listEquipIcon[index].SetShowDetails(true);
                }
                index++;
            }
        }


        return true;
    }
}
