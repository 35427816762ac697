/*
 * Base popup for running a level in hang-up mode, with shared widgets, count rules and requests
 * for derived popups. CreateComponent fetches the models, the LevelManagerControl and the widgets,
 * and OnShow needs args[0] as a level table id to load the table row, the current car and the
 * GameLevel. The one-run and ten-run buttons work out a run count from the remaining entries and
 * from gas, and OnClick_HangUp checks that count before sending the request. OnResponse then
 * either updates rewards inside UILevelHangUpResult or opens that panel. RefreshView,
 * RefreshReward and Refresh are hooks for derived classes, and gas attribute changes call
 * RefreshView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡关卡挂机弹出框
/// </summary>
public class UILevelPopBase : UIFixedPop
{
    #region Field

    protected UISprite icon_matchType;
    protected UILabel label_chapterName;
    protected UILabel label_levelName;
    protected UILabel label_enter_times;
    //购买次数
    protected UISprite icon_buy_count;
    protected UIButton btn_hangUp_ten;
    protected UILabel label_hangUp_ten;
    protected UIRichText label_hangUp_ten_gas;
    protected UIButton btn_hangUp_one;
    protected UIRichText label_hangUp_one_gas;
    protected UIButton btn_Open;
    protected UIRichText label_Open_money;


    /// <summary>
    /// Set in OnShow from args[0]; it supplies the entry limit, the gas cost, the reward id and the
    /// car limits.
    /// </summary>
    protected Table_LevelData levelData;
    /// <summary>
    /// Starts as the player's current car and is replaced through the Refresh callback of the car
    /// selection panel; its UniqueID goes into the hang-up request.
    /// </summary>
    protected CarItem carItem;

    protected PlayerAttriModel playerModel;
    protected LevelManagerModel levelModel;
    protected GameBagManagerModel bagModel;

    protected LevelManagerControl levelControl;

    /// <summary>
    /// Not assigned in this class; it is false by default, and OnClick_HangUp sends nothing while
    /// it is false.
    /// </summary>
    protected bool isLevelLimit;

    /// <summary>
    /// Runtime state of the level, giving the entry count and the table id used for buying counts
    /// and for requests.
    /// </summary>
    protected GameLevel gameLevel;

    #endregion

    #region Main Logic

    public UILevelPopBase() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        levelControl = ControlManager.GetControl<LevelManagerControl>();

        icon_matchType = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/title/icon_title");
        label_chapterName = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/title/label_chapter");
        label_levelName = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/title/label_level");
        label_enter_times = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/ord/label_enter_times");
        icon_buy_count = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/content/ord/Btn_buyCount");
        btn_hangUp_ten = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/ord/hangUp/Btn_hangUp_ten");
        label_hangUp_ten = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/ord/hangUp/Btn_hangUp_ten/label");
        label_hangUp_ten_gas = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/ord/hangUp/Btn_hangUp_ten/label_gas");
        btn_hangUp_one = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/ord/hangUp/Btn_hangUp_one");
        label_hangUp_one_gas = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/ord/hangUp/Btn_hangUp_one/label_gas");
        btn_Open = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/Btn_open");
        label_Open_money = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/Btn_open/label_gas");

    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // args[0] must be a boxed int; any other type throws on the cast.
        int levelId = (int)args[0];
        levelData = TableInit.LevelData[levelId];

        carItem = playerModel.GetCurCarItem();

        gameLevel = levelModel.GetGameLevelByTableId(levelId);

        UIUtils.SetData(icon_matchType, GlobalArtResName.GetLevelMatch(levelData._eMatchType));
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_buyCount":
                // After counts are bought, RefreshView redraws the derived view.
                GlobalUI.OpenBuyCountDialog(gameLevel._iLevelTableId, RefreshView);
                break;
            case "Btn_rule_2":
                // Lists up to five possible drop items, taken from GetDropItemList.
                UIPublicManager.OpenDialogItem(null, EDialogOK.ItemLook, Language.ValueForKey("11069"), GetDropItemList(), Language.ValueForKey("11070"));
                break;
            case "Btn_selectcar":
                // The selection panel gets the level's car limits and calls Refresh with the
                // chosen car.
                GUIManager.Instance.ShowPanel<UILevelSelectCar>(new object[] { levelData._dicLimit, (Action<CarItem>)Refresh });
                break;
            case "Btn_Empty":
                break;

        }
    }

    /// <summary>
    ///  打开选择车辆面板回调
    /// </summary>
    /// <param name="carItem"></param>
    protected virtual void Refresh(CarItem carItem)
    {
        this.carItem = carItem;
    }
    /// <summary>
    /// 刷新界面，派生类界面实现
    /// </summary>
    public virtual void RefreshView()
    {

    }
    /// <summary>
    /// 直接开始派生类实现
    /// </summary>
    /// <param name="result"></param>
    protected virtual void RefreshReward(HangUpResult result)
    {

    }

    /// <summary>
    /// 挂机1次
    /// </summary>
    protected void OnClick_1_HangUp()
    {
        // Remaining entries equal the limit minus the entries used. For example, limit 5 and 5
        // used gives 0, which opens the buy prompt. Any positive value becomes 1, since the clamp
        // branch only runs when count is already 1.
        int count = levelData._iEnterCountLimit - gameLevel._iEnterTimes;
        if (count <= 0)
        {
            CheckOpenBuyCountDialog(true);
            return;
        }
        if (count > 1)
        {
            count = 1;
        }
        else
        {
            count = Mathf.Clamp(count, 0, 10);
        }
        OnClick_HangUp(count);
    }
    /// <summary>
    /// 挂机10次
    /// </summary>
    protected void OnClick_10_HangUp()
    {
        int count = levelData._iEnterCountLimit - gameLevel._iEnterTimes;
        if (count <= 0)
        {
            CheckOpenBuyCountDialog(true);
            return;
        }
        // Remaining entries are capped at ten runs.
        count = Mathf.Clamp(count, 0, 10);
        // 挂机消耗
        int playerHas = playerModel.GetMoney(EEconomic_Type.EconomicType_Gas);
        int need = levelData._dicCostEconomic[EEconomic_Type.EconomicType_Gas];
        // Capped by affordable runs: with 10 remaining, 35 gas and a cost of 10, 35/10 = 3 runs.
        // If even one run is unaffordable, count stays 1, so OnClick_HangUp shows the gas dialog.
        if (playerHas / need < count)
        {
            count = playerHas / need;
            if (count <= 0)
            {
                count = 1;
            }
        }

        OnClick_HangUp(count);
    }

    /// <summary>
    /// 调用挂机接口
    /// </summary>
    protected void OnClick_HangUp(int totalCount)
    {
        // Checks run in order: level limit, gas for totalCount runs, then at least one run.
        if (!isLevelLimit)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_LevelLimitNotEnough");
            return;
        }

        int need = levelData._dicCostEconomic[EEconomic_Type.EconomicType_Gas] * totalCount;
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Gas, need))
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Gas);
            return;
        }
        // Only a count below 1 reaches this and opens the buy-count dialog.
        if (totalCount < 1)
        {
            GlobalUI.OpenBuyCountDialog(gameLevel._iLevelTableId, RefreshView);
            return;
        }
        // The reply goes to OnResponse.
        levelControl.Send_HangUp(gameLevel._iLevelTableId, totalCount, carItem.UniqueID, OnResponse);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_PlayerAttributeChange)
        {
            ChangeAttributeParam pParam = param as ChangeAttributeParam;
            // RefreshView runs once for each gas index in the changed-attribute list; other
            // attributes are ignored.
            for (int i = 0, imax = pParam._listIndex.Count; i < imax; ++i)
            {
                EPlayerAttributeIndex tEPlayerAttributeIndex = pParam._listIndex[i];
                if (tEPlayerAttributeIndex != EPlayerAttributeIndex.eAttribute_Gas)
                {
                    continue;
                }
                RefreshView();
            }
        }
    }

    /// <summary>
    /// 挂机数据响应回调
    /// </summary>
    /// <param name="response"></param>
    private void OnResponse(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // On failure, the error code name is shown and no hook event or result follows.
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        //判断是否达成日常目标(这一部分只能写在代码里)
        EventManager.PostEvent(eEventDefine.EventType_Hook, new TaskItemParam() { iAddParam = 1 });

        HangUpResult result = response as HangUpResult;
        // Inside the result panel itself, only the rewards refresh; otherwise the result panel
        // opens with the table id and the result.
        if (this is UILevelHangUpResult)
        {
            RefreshReward(result);
        }
        else
        {
            GUIManager.Instance.ShowPanel<UILevelHangUpResult>(new object[] { result.tableId, result });
        }
    }

    /// <summary>
    /// 可掉落道具
    /// </summary>
    /// <returns></returns>
    protected List<AddItemInfo> GetDropItemList()
    {
        List<AddItemInfo> dropItems = new List<AddItemInfo>();

        // Returns an empty list when the drop group has no items; otherwise it takes the first
        // five item ids in dictionary order, each with _iNum 0.
        Table_LevelRewardData levelRewardData = TableInit.LevelRewardData[levelData._iRewardId];
        Dictionary<int, int> dicFinish;
        dicFinish = TableInit.DropGroup.GetAllDropItemID(levelRewardData._iDropId);
        if (null == dicFinish)
        {
            return dropItems;
        }
        int iIndex = 0;
        foreach (KeyValuePair<int, int> kvp in dicFinish)
        {
            AddItemInfo addItem = new AddItemInfo();
            addItem._iItemTableId = kvp.Key;
            addItem._iNum = 0;
            dropItems.Add(addItem);
            iIndex++;
            if (iIndex >= 5)
                break;
        }
        return dropItems;
    }

    protected void RefreshHangUpButton()
    {
        int count = levelData._iEnterCountLimit - gameLevel._iEnterTimes;
        int gas_need = levelData._dicCostEconomic[EEconomic_Type.EconomicType_Gas];
        // The one-run cost label turns red when gas cannot cover a single run.
        bool enough = playerModel.CheckMoney(EEconomic_Type.EconomicType_Gas, gas_need);
        if (!enough)
        {
            UIUtils.SetData(label_hangUp_one_gas, Language.ValueForKey("#gas00#[ff0000] {0}[-]", gas_need));
        }
        else
        {
            UIUtils.SetData(label_hangUp_one_gas, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Gas, gas_need, false));
        }

        // The ten-run cost uses min(entry limit, 10), not the remaining entries. For example,
        // limit 6 and cost 8 give 48 gas.
        int total = levelData._iEnterCountLimit <= 10 ? levelData._iEnterCountLimit : 10;
        gas_need = total * levelData._dicCostEconomic[EEconomic_Type.EconomicType_Gas];

        enough = playerModel.CheckMoney(EEconomic_Type.EconomicType_Gas, gas_need);
        if (!enough)
        {
            UIUtils.SetData(label_hangUp_ten_gas, Language.ValueForKey("#gas00#[ff0000] {0}[-]", gas_need));
        }
        else
        {
            UIUtils.SetData(label_hangUp_ten_gas, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Gas, gas_need, false));
        }

        UIUtils.SetData(label_hangUp_ten, Language.ValueForKey("[bed4de]{0}[-]", Language.ValueForKey("levelReady_10_race", total)));
    }

    /// <summary>
    /// 计算标题各部分位置
    /// </summary>
    protected void CalTitlePos()
    {
        Vector3 label_chapterPos = label_chapterName.transform.localPosition;
        // The level name sits 5 units to the right of the chapter name, and the entry-count label
        // sits after the level name's width and 248 units higher.
        Vector3 label_levelPos = label_chapterPos + new Vector3(label_chapterName.width + 5, 0, 0);
        label_levelName.transform.localPosition = label_levelPos;
        Vector3 title_enterPos = label_levelPos + new Vector3(label_levelName.width, 248, 0);
        label_enter_times.transform.localPosition = title_enterPos;
    }

    protected bool CheckOpenBuyCountDialog(bool bTimeEnough)
    {
        // The confirm dialog appears only when bTimeEnough is true, and its OK opens the buy-count
        // dialog; the return value says whether the dialog was shown.
        if (bTimeEnough)
        {
            UIPublicManager.OpenDialogOK(() =>
            {
                GlobalUI.OpenBuyCountDialog(gameLevel._iLevelTableId, RefreshView);
            }, EDialogOK.Normal,
             "Dialog_normalOk_addChapterTimeTitle",
             "Dialog_normalOk_addChapterTimeContent");
            return true;
        }
        return false;
    }
    #endregion
}
