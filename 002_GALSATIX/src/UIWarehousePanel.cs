/*
 * Main warehouse screen. Three tabs pick a category and a sort button flips the order, which is
 * saved in player prefs; both rebuild the item grid held by UIWarehouseCenterPack. Clicking a cell
 * reaches OnSelectItem, which maps the item's sort to sell, use or combine and opens
 * UIWarehouseLook with OnSendCall as the callback. The count chosen there, possibly through
 * UISellItem, comes back to OnSendCall, which sends the request through GameBagManagerControl. The
 * ItemMakeGameItem event carries the server result, and the grid refreshes on success. gameItem
 * and eItemAction hold the last selection between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 仓库界面
/// </summary>
public class UIWarehousePanel : UIPanelBase
{
    //3个多选框
    List<UICheckBoxObject> listCheckBox;
    //排序
    private UILabel label_sort;
    //Icon图片
    private Transform icon_arrow;

    //仓库背包道具
    private GameItem gameItem;
    //装备表格中心
    private UIWarehouseCenterPack centerPack;
    //道具行为
    private EItemAction eItemAction;
    //仓库类型
    private EWarehouseTypeUI eTypeUI;
    //排序类型
    private ESortType sortType;
    //背包管理类
    private GameBagManagerControl bagControl;

    public UIWarehousePanel() : base() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("warehouse");
        bagControl = ControlManager.GetControl<GameBagManagerControl>();
        centerPack = new UIWarehouseCenterPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/center/frame"));
        //3个多选框
        listCheckBox = new List<UICheckBoxObject>();
        UICheckBoxObject checkbox = null;
        for (int i = 0; i < 3; i++)
        {
            checkbox = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/lefttop/frame/Tab_{0}", i);
            checkbox.onStateChange = OnTab_Click;
            listCheckBox.Add(checkbox);
        }

        label_sort = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/righttop/frame/Btn_Sort/label");
        icon_arrow = UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/righttop/frame/Btn_Sort/icon_arrow");

        // Default category until a tab is clicked.
        eTypeUI = EWarehouseTypeUI.All;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow();
        //初始化装备操作
        eItemAction = EItemAction.None;
        // Sort order is restored from player prefs and defaults to UpToDown.
        sortType = (ESortType)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.WareHouseSortType, (int)ESortType.UpToDown);
        ResetLabel();
        int index = 0;
        if (args != null && args.Length > 0)
            index = (int)args[0];

        // An unchecked tab is checked, which reaches OnTab_Click through onStateChange. An already
        // checked tab gives no state change, so the grid is rebuilt here with the current
        // category. The index from args must be 0 to 2.
        if (!listCheckBox[index].isChecked)
            listCheckBox[index].isChecked = true;
        else
            centerPack.OnSet(eTypeUI, sortType);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (go.name == "Btn_Sort")
            OnSortLabelClick();
    }
    #region 事件接受
    protected override void OnEnable()
    {
        base.OnEnable();
        // Registration is paired with OnDisable, so these events arrive only while the panel is
        // enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    //播放关闭动画
    protected override void PlayCloseTween()
    {
        centerPack.CloseEffect();
        base.PlayCloseTween();
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        switch (evt)
        {
            // 物品制造返回事件
            case eEventDefine.EventType_ItemMakeGameItem:
                {
                    MarkItemParam param_Cast = param as MarkItemParam;

                    // A failure shows a combine-specific warning when the last action was Comb,
                    // and otherwise an OK dialog with the error code's name.
                    if (param_Cast.iRetCode != EErrorCode.ErrorCode_Success)
                    {
                        if (eItemAction == EItemAction.Comb)
                            UIPublicManager.OpenDialogWarnText("WarehouseLook_tip_failedCom");
                        else
                            UIPublicManager.OpenDialogOK(param_Cast.iRetCode.ToString());
                    }
                    else
                    {
                        // On success the grid redraws the selected cell and hides it if the stack
                        // ran out.
                        centerPack.Refresh();
                        if (eItemAction == EItemAction.Comb)
                            UIPublicManager.OpenDialogWarnText("WarehouseLook_tip_successCom");
                    }
                }
                break;
            case eEventDefine.EventType_FuncTip:
                FuncTipParam funcTipParam = param as FuncTipParam;
                if (funcTipParam == null)
                    return;
                break;
            default:
                break;
        }
    }
    #endregion

    public override void ClearUIData()
    {
        base.ClearUIData();
        for (int i = 0, Max = listCheckBox.Count; i < Max; i++)
            listCheckBox[i] = null;
        listCheckBox = null;
        centerPack.ClearDataComponent();
        centerPack = null;
    }
    #region function

    //选中道具
    public void OnSelectItem(GameItem gameItem)
    {
        this.gameItem = gameItem;
        if (gameItem == null)
            return;
        // ToItemAction decides what the popup's action does. A sort it does not cover yields None,
        // shows a warning and opens no popup.
        eItemAction = ToItemAction(gameItem.GetItemBaseData()._ItemSort);
        if (eItemAction == EItemAction.None)
        {
            UIPublicManager.OpenDialogWarnText("无效的动作事件");
            return;
        }
        // The arguments are table id, look type, 0 as the extra id, the callback and the action.
        // That is five in all, so UIWarehouseLook reads the last two.
        Singleton<GUIManager>.Instance.ShowPanel<UIWarehouseLook>(gameItem.GetItemTableId(), EItemLookType.WareHouse, 0, new System.Action<int>(OnSendCall), eItemAction);
    }

    //发送数据
    private void OnSendCall(int iSellCount)
    {
        switch (eItemAction)
        {
            case EItemAction.Sell:
                // Sell and Used send the chosen count for the selected item's unique id.
                bagControl.OnSell(gameItem.UniqueID, iSellCount);
                break;
            case EItemAction.Used:
                bagControl.OnUse(gameItem.UniqueID, iSellCount, "NetConnect_25");
                break;
            case EItemAction.Comb:
                DebrisItem debrisItem = gameItem as DebrisItem;
                if (debrisItem == null)
                    UIPublicManager.OpenDialogOK("该道具不能转换成碎片: " + gameItem.GetItemTableId());
                else
                    bagControl.OnUse(gameItem.UniqueID, debrisItem.DebrisDefineData._iNeedNum, "NetConnect_25");
                break;
        }
    }

    //切换分类标签
    private void OnTab_Click(bool state)
    {
        // Only a tab becoming checked rebuilds the grid; unchecks are ignored.
        if (!state)
            return;

        // Tab names map to categories, and an unknown name keeps the previous category.
        switch (UICheckBoxObject.current.name)
        {
            case "Tab_0":
                eTypeUI = EWarehouseTypeUI.All;
                break;
            case "Tab_1":
                eTypeUI = EWarehouseTypeUI.Material;
                break;
            case "Tab_2":
                eTypeUI = EWarehouseTypeUI.BluePrint;
                break;
        }

        centerPack.OnSet(eTypeUI, sortType);
    }
    
    //排序方式
    private void OnSortLabelClick()
    {
        // Any value other than DownToUp becomes DownToUp, so the order toggles between the two.
        if (sortType == ESortType.DownToUp)
            sortType = ESortType.UpToDown;
        else
            sortType = ESortType.DownToUp;
        ResetLabel();

        // Saved so that the next OnShow restores it.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.WareHouseSortType, (int)sortType);
        centerPack.OnSet(eTypeUI, sortType);
    }

    //重置标签
    private void ResetLabel()
    {
        switch (sortType)
        {
            case ESortType.UpToDown:
                UIUtils.SetText(label_sort, "warehouse_sort_up");
                // UpToDown turns the arrow 180 degrees about Z, while DownToUp leaves it
                // unrotated.
                icon_arrow.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case ESortType.DownToUp:
                UIUtils.SetText(label_sort, "warehouse_sort_down");
                icon_arrow.localEulerAngles = new Vector3(0, 0, 0);
                break;
        }
    }

    //key按钮行为
    EItemAction ToItemAction(EItem_Sort sort)
    {
        switch (sort)
        {
            case EItem_Sort.EItem_Sort_EquipmentDebris:
                return EItemAction.Comb;
            case EItem_Sort.EItem_Sort_EquipmentBlueprint:
                return EItemAction.Sell;
            case EItem_Sort.EItem_Sort_General:
            case EItem_Sort.EItem_Sort_Gold:
                return EItemAction.Sell;
            case EItem_Sort.EItem_Sort_AtrriUseItem:
            case EItem_Sort.EItem_Sort_Container_Ten:
                return EItemAction.Used;
        }
        return EItemAction.None;
    }
    #endregion
}
