/*
 * Pops up for the car whose table id arrives in args[0]: if the player owns that car, the popup
 * offers an advance to the next quality, and otherwise it offers combining the car from debris.
 * OnShow asks for an advance preview when the owned car is below top level. refresh then works out
 * the target car data, the debris counts, the cost and the button states, and fills the bottom
 * component. The panel listens for item-make results in ProcessEvent: a preview result feeds the
 * attribute bonuses, while a finished advance or combine opens UICarAdvanced. The counts filled by
 * refreshView are what the click handlers check, and OnHide resets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICarComPoundPanelPop : UIPopBase
{
    /// <summary>
    /// Shows the debris item of curCarData together with the owned count.
    /// </summary>
    private UIEquipIconBase carDebirs;         //碎片
    private UIItemPutOnBottom putOnBottom;

    private UICarAttriInfo carAttriInfo;    //车辆属性信息

    private UILabel label_qua;
    private UILabel label_name;
    private UILabel label_des;

    private UIButton btn_comb;
    private UIButton btn_advance;

    private UIRichText rich_comb;
    private UIRichText rich_advance;

    /// <summary>
    /// Composite score of the car, read just before an advance request and passed to UICarAdvanced
    /// with the car when the advance result comes back.
    /// </summary>
    private int _iPreCarPref;
    private int iCurCarTableId;    //碎片tableId
    /// <summary>
    /// Owned debris count from the warehouse stack, compared with iNeedNum by the buttons and click
    /// handlers.
    /// </summary>
    private int iHasCount;    //已有碎片数量
    private int iNeedNum;    //碎片需求数量
    /// <summary>
    /// Id that the click handlers send: the owned car's unique id for an advance, or the debris
    /// stack's unique id for a combine.
    /// </summary>
    private ulong uCurCarId;
    /// <summary>
    /// ProcessEvent sets this to the operation that last finished, and OnHide resets it to None.
    /// </summary>
    private EState _eState = EState.None;

    /// <summary>
    /// Out parameter of TryGetPlayerByTableId in refreshView. It stays null when the car is not
    /// owned, and that null selects combine mode throughout the panel.
    /// </summary>
    private CarItem curCarItem;
    /// <summary>
    /// Car data that the debris, the attributes and the bottom component refer to. It is the
    /// next-quality car when advancing, and the car itself when the car is top level or not owned.
    /// </summary>
    private TableCarData curCarData;

    private PlayerAttriModel _playerModel;
    /// <summary>
    /// Cost row from TableInit.ItemAdvancedInfo. Its money type and amount set the advance price
    /// label and are checked again on click.
    /// </summary>
    private Table_ItemAdvancedData advanceData;
    GameBagManagerModel bagModel;
    GameBagManagerControl bagControl;

    public enum EState
    {
        None,
        Advanced,
        Comb,
    }

    public UICarComPoundPanelPop() { }

    /// <summary>
    /// Releases the icon and bottom components and drops the cached data and model references.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        carDebirs.ClearDataComponent();
        carDebirs = null;
        putOnBottom.ClearDataComponent();
        putOnBottom = null;

        curCarItem=null;
        curCarData = null;
        _playerModel = null;
        advanceData = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        bagControl = ControlManager.GetControl<GameBagManagerControl>();
        _playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_qua = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/top/label_quality");
        label_name = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/top/label_name");
        label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/top/label_des");

        btn_advance = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/center/top/Btn_advance");
        btn_comb = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/center/top/Btn_comb");

        rich_comb = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/center/top/Btn_comb/label_money");
        rich_advance = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/center/top/Btn_advance/label_money");

        carDebirs = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/top/item"));
        carAttriInfo = new UICarAttriInfo(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/top/attri"));
        putOnBottom = new UIItemPutOnBottom(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/bottom"));

        // Styles the icon with this popup's starting render queue and turns its effect off until
        // needed.
        carDebirs.SetStyle(EEquipStyle.Normal, uiPanel.startingRenderQueue, 1f, false);
        carDebirs.closeEffect();
    }

    protected override void OnShow(params object[] args)
    {
        // args[0] must be the car's table id as an int.
        iCurCarTableId = (int)args[0];

        CarItem  ownedCar=null;
        bagModel.TryGetPlayerByTableId(iCurCarTableId,out ownedCar);
        // Only an owned car below top level gets a preview request. The result arrives later as an
        // item-make event and reaches ProcessEvent.
        if (ownedCar != null && (!ownedCar.IsTopLevel))
        {
            AdvancedParam _param = new AdvancedParam();
            _param.bisAddRate = false;
            _param.bisOnlyDiamondOperation = false;
            bagControl.MakeGameItemPreview(TableRecipeData.Recipe_INSTALL_EquipAdvanced, ownedCar.UniqueID, _param);
        }

        // refresh runs before the event registration below. The registration lasts until
        // OnDisable.
        refresh();
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The guide check runs only on a first show, not on a reshow.
        if (!_bReShow)
        {
            GuideStatic.checkOpenGuide();
        }
    }

    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();
        carDebirs.closeEffect();
    }
		
	protected override void OnHide ()
	{
        base.OnHide();
        carDebirs.closeEffect();

        // Resets the counts, ids and state so that the next OnShow starts from zero.
        iCurCarTableId = 0;
        iHasCount = 0;
        iNeedNum = 0;
        uCurCarId = 0;
        _eState = EState.None;
        curCarData = null;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
        // Ends the event registration made in OnShow.
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
	}

	protected override void OnClicked (GameObject go)
	{
		base.OnClicked (go);
        switch(go.name)
        {
            case "Btn_comb":
            OnCompound_Click();
                break;

            case "Btn_advance":
                OnAdvanced_Click();
                break;
        }
	}
    /// <summary>
    /// Handles only item-make results, whether they come from the preview, from an advance or from
    /// a combine.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt != eEventDefine.EventType_ItemMakeGameItem)
        {
            return;
        }
        // Turns the current view's collider back on for every item-make result, success or
        // failure.
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        MarkItemParam sParam = param as MarkItemParam;
        // A failed result shows its error code as text in an OK dialog and changes nothing else.
        if (sParam.iRetCode != EErrorCode.ErrorCode_Success)
        {
            // 开启错误
            UIPublicManager.OpenDialogOK(sParam.iRetCode.ToString());
        }
        else
        {
            if (sParam.iRecipeTableid == TableRecipeData.Recipe_INSTALL_EquipAdvanced)                //进阶配方
            {
                // An advance result with iType 0 only supplies attribute changes for the bonus
                // display. Any other iType opens UICarAdvanced with the score saved before the
                // request.
                if (sParam.iType != 0)
                {
                    _eState = EState.Advanced;
                    Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(curCarItem,false,_iPreCarPref);
                }
                else
                {
                    SetAddValue(sParam);
                }
            }
            else if (sParam.iRecipeTableid == TableRecipeData.Recipe_INSTALL_UseItem)
            {
                _eState = EState.Comb;
                // A combine creates the car, so it is looked up again by table id. If found, it
                // becomes the player's current car and UICarAdvanced opens with true as its second
                // argument.
                if (bagModel.TryGetPlayerByTableId(iCurCarTableId, out curCarItem))
                {
                    ControlManager.GetControl<PlayerAttriControl>().SetCurrentCarUniqueID(curCarItem.UniqueID);
                    Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(curCarItem,true);
                }
            }
        }
    }

    /// <summary>
    /// refreshView has to run first, because it sets the curCarData that the bottom component
    /// reads.
    /// </summary>
    private void refresh()
    {
        refreshView();
        putOnBottom.Show(curCarData._iDebirsId, curCarData);
    }

    private void refreshView()
    {
        GameItem gItem=null;
        ItemBaseData data = null;
        // Both buttons start hidden, and exactly one of them is shown again below.
        UIUtils.SetActive(btn_comb, false);
        UIUtils.SetActive(btn_advance, false);
        // The out parameter writes curCarItem directly, so a failed lookup leaves it null and
        // combine mode follows.
        if (bagModel.TryGetPlayerByTableId(iCurCarTableId,out curCarItem))
        {
            data = curCarItem.GetItemBaseData();
            if (!curCarItem.IsTopLevel)
            {
                // The target is the same car one quality higher; an owned car of quality 3, for
                // example, looks up the quality 4 row for this table id.
                int  nextCarTableId = TableInit.CarDataInfo.GetTableIdByTableIdAndQulity(iCurCarTableId, (int)(curCarItem.GetItemBaseData()._Quality + 1));
                curCarData = TableInit.CarDataInfo[nextCarTableId];
            }
            else
            {
                curCarData = curCarItem.CarDefineData;
            }

            UIUtils.SetActive(btn_advance, true);
            btn_advance.isEnabled = true;
        }
        else
        {
            // Not owned: the combine button is shown, and both the item data and the car data come
            // from the car's own table id.
            UIUtils.SetActive(btn_comb, true);
            btn_comb.isEnabled = true;

            data = TableInit.ItemsInfo[iCurCarTableId];
            curCarData = TableInit.CarDataInfo[iCurCarTableId];
        }
        // Runs after the buttons are enabled so that its shortfall check can disable them again.
        // It also sets iNeedNum and iHasCount for the labels below.
        gItem = SetCarDebris(curCarData);

        SetAttriValue(curCarData, curCarItem);

        if (curCarItem != null)
        {
            // A top-level car has nothing left to advance to, so the advance button is hidden
            // again and a tip is shown instead.
            if (curCarItem.IsTopLevel)
            {
                UIUtils.SetActive(btn_advance, false);
                UIUtils.SetData(label_des, Language.ValueForKey("CarComPound_tip_topLevel"));
            }
            else
            {
                uCurCarId = curCarItem.UniqueID;
                if (data != null)
                {
                    // The cost row is keyed by the owned car's item id.
                    advanceData = TableInit.ItemAdvancedInfo[data._ItemId];
                }

                if (advanceData != null)
                {
                    //进阶货币
                    UIUtils.SetData(rich_advance, GlobalUI.MoneyIconAndColor(advanceData._eMoneyType, advanceData._iMoneyNum));

                    //判断货币是否足够
                    if (!_playerModel.CheckMoney(advanceData._eMoneyType, advanceData._iMoneyNum))
                        btn_advance.isEnabled=false;
                }
                // The tip text takes the needed debris count as its argument.
                UIUtils.SetData(label_des, Language.ValueForKey("CarComPound_tip_adcance",iNeedNum));
            }
        }
        else
        {

            if (gItem != null)
            {
                // In combine mode the id sent is the debris stack's unique id, which
                // OnCompound_Click passes to OnUse.
                uCurCarId = gItem.UniqueID;
            }

            if (data != null)
            {
                advanceData = TableInit.ItemAdvancedInfo[data._ItemId];
            }

            if (advanceData != null)
            {   
                // A combine has no money cost, so the price label shows the localized free text.
                UIUtils.SetData(rich_comb, Language.ValueForKey("CommonText_free"));
            }
            UIUtils.SetData(label_des, Language.ValueForKey("CarComPound_tip_combine",iNeedNum));

        }
    }

    /// <summary>
    /// 设置碎片信息
    /// </summary>
    /// <param name="carData"></param>
    private GameItem SetCarDebris(TableCarData carData)
    {
        // The needed count comes from the car data, and the owned count from the warehouse stack
        // of its debris item.
        iNeedNum = carData._iNeedDebirsCount;
        GameItem gItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
        if (gItem != null)
        {
            iHasCount = gItem.OwnAmount;
        }
        
        // The owned count is passed to the icon so that it is shown on the big debris icon.
        carDebirs.ShowBigBK(carData._iDebirsId,iHasCount);

        ItemBaseData _data = TableInit.ItemsInfo[carData._iDebirsId];
        if (_data != null)
        {
            // The debris name is localized and wrapped in color markup, and the quality label uses
            // a key built from the quality number.
            UIUtils.SetData(label_name, Language.ValueForKey("[c8dff8]{0}[-]", Language.ValueForKey(_data._NameKey)));
            UIUtils.SetData(label_qua, Language.ValueForKey("ItemQuality_" + (int)_data._Quality));
        }

        // A shortfall disables both buttons; with 30 owned of 50 needed, for example, neither can
        // be pressed.
        if (iHasCount < iNeedNum)
        {
            btn_comb.isEnabled = false;
            btn_advance.isEnabled = false;
        }

        return gItem;
    }

    /// <summary>
    /// 控制按钮显示
    /// </summary>
    /// <param name="bShowComb"></param>
    private void SetBtnState(bool bShowComb)
    {
        UIUtils.SetActive(btn_comb, bShowComb);
        UIUtils.SetActive(btn_advance, !bShowComb);
    }

    /// <summary>
    /// 进阶按钮
    /// </summary>
    private void OnAdvanced_Click()
    {
        // Checks run in order: top level, then the debris count, then money, and each failure
        // shows its own dialog.
        if (curCarItem!=null && curCarItem.IsTopLevel)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_CarIsTop");
            return;
        }

        if (iHasCount < iNeedNum)                   //碎片数量是否足够
        {
            UIPublicManager.OpenDialogWarnText("WarnText_AdMaterialsNotEnough");
            return;
        }
        
        if (!_playerModel.CheckMoney(advanceData._eMoneyType, advanceData._iMoneyNum))
        {                                       //货币是否足够
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_GoldCoin);
            return;
        }

        // The score is read before the request so that the result panel gets the value from before
        // the advance.
        _iPreCarPref = curCarItem.GetZHScorePoint();
        
        // Sends the advance recipe for uCurCarId, and the outcome comes back through ProcessEvent.
        ControlManager.GetControl<GameBagManagerControl>().MakeGameItem(TableRecipeData.Recipe_INSTALL_EquipAdvanced, uCurCarId, new AdvancedParam(),"NetConnect_02");
    }

    /// <summary>
    /// 合成按钮
    /// </summary>
    private void OnCompound_Click()
    {
        // A shortfall stops the combine. Otherwise the needed amount of the debris stack is used,
        // and the result arrives as an item-make event.
        if (iHasCount < iNeedNum)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_ComMaterialsNotEnough");
            return;
        }
        
        ControlManager.GetControl<GameBagManagerControl>().OnUse(uCurCarId,iNeedNum, "NetConnect_01");
    }

    /// <summary>
    /// 设置属性值
    /// </summary>
    /// <param name="carData"></param>
    /// <param name="carItem"></param>
    private void SetAttriValue(TableCarData carData, CarItem carItem)
    {
        // An unowned car shows the table attributes of carData. An owned car shows the item's own
        // attributes.
        if (carItem == null)
        {
            Dictionary<ECarAttributeType, float> attris = TableInit.CarDataInfo.GetCarAttriFloatValue(carData);
            
            carAttriInfo.Show(attris, carData);
        }
        else
        {
            carAttriInfo.Show(carItem);
        }
    }

    /// <summary>
    /// 设置属性加成
    /// </summary>
    /// <param name="mParam"></param>
    void SetAddValue(MarkItemParam mParam)
    {
        // An empty change set leaves the attribute display unchanged.
        if (mParam._ChangeValue.Count <= 0)
        {
            return;
        }
        Dictionary<int, float> attris = new Dictionary<int,float>();

        float totalValue = 0;
        float retValue = 0;
        //加成
        for (int i = 1; i < 5; i++)
        {
            totalValue = curCarItem.GetAttribute((ECarAttributeType)i) + mParam._ChangeValue[(ECarAttributeType)i];
            retValue = GlobalUI.GetCarAttrFloat(totalValue, (ECarAttributeType)i);
            attris.Add(i, retValue);
        }

        // Shows the bonus values keyed by attribute type number beside the current car's
        // attributes.
        carAttriInfo.ShowAddValue(attris, curCarItem);
    }
}
