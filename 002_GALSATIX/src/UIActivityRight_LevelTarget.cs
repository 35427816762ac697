/*
 * Shows a level-target activity as a recycled list of reward rows plus a diamond buy button.
 * OnInit builds six LevelTargetItem rows, and the wrap content's callback binds each visible row
 * to a child activity. OnShow chooses between the buy button and the accumulated description by
 * counting the children still UnOpen. Each row shows its first prize item with name, quality and
 * description, and its claim button follows the child's status. A click sends a reward request,
 * and a successful reply refreshes only that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_LevelTarget : UIActivityRight_Mulite
{
    private List<LevelTargetItem> listItemUI;
    protected UIRichText label_money;

    private GameObject buyBtn;
    private PlayerAttriModel playerModel;
    private PlayerAttriControl playerAttriControl;

    public UIActivityRight_LevelTarget(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        foreach (var itemUI in listItemUI)
        {
            itemUI.ClearDataComponent();
        }
        listItemUI.Clear();
        listItemUI = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
        // The base label_des starts hidden; OnShow shows it once any child has left UnOpen.
        UIUtils.SetActive(label_des, false);
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "icon/buyBtn/label_money");
        listItemUI = new List<LevelTargetItem>();
        for (var i = 0; i < 6; i++)
        {
            // Six rows for item_0 to item_5; OnInitItem indexes this list by wrapIndex.
            listItemUI.Add(new LevelTargetItem(UIUtils.FindComponentByChild<Transform>(transform, "center/scroll_view/uiwrap/item_{0}", i)));
        }
        wrapContent.onInitializeItem = OnInitItem;

        buyBtn = UIUtils.FindGameObectByChild(transform, "icon/buyBtn");
        UIEventListener.Get(buyBtn).onClick = onBuy;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The price text formats extendValue as a diamond amount through
        // GlobalUI.MoneyIconAndColor.
        string strdiamond = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, (object)styleBase.extendValue));
        UIUtils.SetData(label_money, (object)strdiamond);
        int iLen = styleBase.listChildId.Count;
        int unOpenCount = 0;
        // Walks the child ids from last to first, counting the UnOpen ones; the direction does not
        // change the count.
        while (iLen-- > 0)
        {
            int childId = styleBase.listChildId[iLen];
            ActivityDataBase dataBase = afy.GetData(childId);
            if (dataBase.status == ActivityStatus.UnOpen)
            {
                unOpenCount++;
            }
        }
        // When every child is UnOpen the buy button shows, and this includes an empty child list,
        // where 0 equals 0. Otherwise accuDes shows instead; with 4 children and 1 opened, the
        // count is 3, not 4, so the description shows.
        if (unOpenCount == styleBase.listChildId.Count)
        {
            UIUtils.SetActive(buyBtn, true);
            UIUtils.SetActive(label_des, false);
        }
        else
        {
            UIUtils.SetActive(buyBtn, false);
            UIUtils.SetActive(label_des, true);
            UIUtils.SetData(label_des, (object)styleBase.activityData.accuDes);

        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // The absolute value of realIndex picks the child, and positions past the last child id
        // hide their row.
        var index = Mathf.Abs(realIndex);
        if (index >= styleBase.listChildId.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        var childId = styleBase.listChildId[index];
        var activityDataBase = afy.GetData(childId);
        listItemUI[wrapIndex].Show(activityDataBase, styleBase);
    }

    private void onBuy(GameObject target)
    {
        // Below VIP level 2 an OK dialog opens whose callback, openVip, opens the pay frame;
        // CheckMoney is then called with extendValue truncated to int whether or not the dialog
        // opened.
        if (playerModel.GetPlayerVipLevel() < 2)
        {
            UIPublicManager.OpenDialogOK(openVip,EDialogOK.Normal,"VIP等级不足","你的vip等级不足，是否前往提升?");
        }
        playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, (int)styleBase.extendValue);
    }

    void openVip()
    {
        GUIManager.Instance.ShowPanel<UIPayFrame>();
    }
}

/// <summary>
/// One reward row; unlike ExchangeItemUI it handles its own reward reply.
/// </summary>
class LevelTargetItem : ComponentBase
{
    private UIEquipIconBase iconBase;
    private UIScrollText text_name;
    private UILabel label_qua;
    private UILabel label_des;
    private UILabel label_exchange;
    private UIButton btn_exchange;

    private ActivityDataBase dataBase = null;
    private ActivityStyleBase styleBase = null;
    private ActivityControl activityControl;

    public LevelTargetItem(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        iconBase.ClearDataComponent();
        iconBase = null;
        dataBase = null;
        activityControl = null;
    }

    protected override void OnInit()
    {
        activityControl = ControlManager.GetControl<ActivityControl>();
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "item"));
        text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "scroll_name");
        label_qua = UIUtils.FindComponentByChild<UILabel>(transform, "label_qua");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        label_exchange = UIUtils.FindComponentByChild<UILabel>(transform, "label_reward");
        btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "obj_Exchange");
        UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;
    }

    public void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        Hide();
        ItemBaseData itemInfo = null;
        // Only the first prize entry is shown, because the break leaves after one pass; an empty
        // prizeItem leaves the icon and name as Hide cleared them.
        foreach (var pair in dataBase.tableData.prizeItem)
        {
            var tableId = pair.Key;
            iconBase.ShowSmallIcon(pair.Key, pair.Value);
            iconBase.SetShowDetails(true);
            itemInfo = TableInit.ItemsInfo[tableId];
            if (itemInfo != null)
            {
                // Table ids above 100 pass _NameKey to SetText as is; ids up to 100 pass it
                // through Language.ValueForKey with the amount as argument, so id 5 with amount
                // 200 formats the key with 200.
                if (pair.Key > 100)
                {
                    UIUtils.SetText(text_name, itemInfo._NameKey);
                }
                else
                {
                    UIUtils.SetText(text_name, Language.ValueForKey(itemInfo._NameKey, pair.Value));
                }
                // The quality key is ItemQuality_ followed by the enum's integer value, so quality
                // 3 gives ItemQuality_3.
                UIUtils.SetText(label_qua, "ItemQuality_" + (int)itemInfo._Quality);
            }
            UIUtils.SetText(label_des, dataBase.tableData.describe);
            break;
        }
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Statuses not listed leave the button and label unchanged; Finish and Delete hide the
        // button without changing isEnabled.
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(label_exchange, "activity_12");
                btn_exchange.isEnabled = false;
                UIUtils.SetActive(btn_exchange, false);
                break;
            case ActivityStatus.Open:
                UIUtils.SetText(label_exchange, "activity_08");
                btn_exchange.isEnabled = true;
                UIUtils.SetActive(btn_exchange, true);
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetText(label_exchange, "activity_09");
                UIUtils.SetActive(btn_exchange, false);
                break;
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
        {
            return;
        }
        // 兑换物品消耗
        activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
    }

    /// <summary>
    /// Clears only the icon and the name and does not call base.Hide; label_qua and label_des are
    /// rewritten by Show only when a prize entry exists.
    /// </summary>
    public override void Hide()
    {
        iconBase.Hide();
        UIUtils.SetText(text_name, string.Empty);
    }

    /// <summary>
    /// A success refreshes only this row; a failure shows the error code name in an OK dialog.
    /// </summary>
    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        Refresh();
    }
}
