/*
 * Shows one exchange row: up to two cost materials with owned and required counts, the prize, and
 * a button whose state follows the activity status. Refresh checks the data state again, resets
 * isCanExchange and redraws the icons through InitItem, where SetCount compares warehouse stock
 * against each cost. OnClick then refuses with a warning while any material is short. The reward
 * reply goes to the public action delegate, so the owner of the row decides what happens after a
 * claim.
 */
using System;
using UnityEngine;

public class UIActivityRight_3Item : UIActivityRight_List_Item
{
    private UIEquipIconBase icon1;

    private UIEquipIconBase icon2;

    private UIEquipIconBase icon3;

    private GameObject label_add;

    private GameObject label_eq;

    private GameObject obj_arrow;

    private UILabel label_exchange;

    private UIButton btn_exchange;

    private UILabel label_count;

    /// <summary>
    /// Cleared by SetCount whenever an owned amount falls short of the cost. It is reset to true in
    /// Refresh, before the owned materials are checked again.
    /// </summary>
    private bool isCanExchange;

    private ActivityDataBase dataBase;

    private ActivityStyleBase styleBase;

    private ActivityControl activityControl;
    private GameBagManagerModel bagModel;

    /// <summary>
    /// Set by the owner of the row; OnClick passes it to Send_RewardItem as the reply callback.
    /// </summary>
    public Action<ResponseBase> action;

    public UIActivityRight_3Item(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        icon1.ClearDataComponent();
        icon1 = null;
        icon2.ClearDataComponent();
        icon2 = null;
        icon3.ClearDataComponent();
        icon3 = null;

        dataBase = null;

        activityControl = null;
    }

    protected override void OnInit()
    {
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();
        icon1 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "items/item0"));
        icon2 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "items/item1"));
        icon3 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "items/item2"));
        label_add = UIUtils.FindGameObectByChild(transform, "items/icon2");
        label_eq = UIUtils.FindGameObectByChild(transform, "items/icon3");
        obj_arrow = UIUtils.FindGameObectByChild(transform, "items/icon1");
        label_exchange = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_reward");

        btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "right/obj_Exchange");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_count");
        UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        base.Show(dataBase, styleBase);

        this.dataBase = dataBase;
        this.styleBase = styleBase;

        // The count, all three icons and the arrow are cleared before Refresh, so nothing from an
        // earlier data set stays visible when the row is reused.
        UIUtils.SetData(label_count, string.Empty);
        icon1.Hide();
        icon2.Hide();
        icon3.Hide();

        UIUtils.SetActive(obj_arrow, false);

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        if (dataBase == null)
        {
            return;
        }

        // CheckState runs before status is read in the switch below.
        dataBase.CheckState();

        // The flag has to be set before InitItem, because SetCount can only clear it.
        isCanExchange = true;
        InitItem();

        int maxCount = dataBase.tableData.prizeTimes;

        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetActive(btn_exchange, false);
                btn_exchange.isEnabled = false;
                UIUtils.SetData(label_count, string.Empty);
                UIUtils.SetData(label_exchange, "activity_17", true);
                break;
            case ActivityStatus.Open:
                UIUtils.SetActive(btn_exchange, true);
                btn_exchange.isEnabled = true;
                // The remaining claims come first: with prizeTimes 5 and rewardCount 2,
                // activity_43 gets 3 and 5.
                UIUtils.SetData(label_count, Language.ValueForKey("activity_43", maxCount - dataBase.rewardCount, maxCount));
                UIUtils.SetData(label_exchange, "activity_100", true);
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetData(label_count, string.Empty);
                UIUtils.SetData(label_exchange, "activity_16", true);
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
        if (!isCanExchange)
        {
            UIPublicManager.OpenDialogWarnText("activity_exchange_not_full");
            return;
        }
        activityControl.Send_RewardItem(action, dataBase.iTableId, true);
    }

    void InitItem()
    {
        // nCount counts the cost entries; only the first two get icons, and any further entries
        // are counted but not drawn.
        int nCount = 0;
        foreach (var item in dataBase.tableData.deductType)
        {
            nCount++;
            if (nCount == 1)
            {
                icon1.ShowSmallIcon(item.Key, item.Value, 0, false);
                SetCount(icon1, item.Key, item.Value);
                icon1.SetShowDetails(true);
            }
            if (nCount == 2)
            {
                icon2.ShowSmallIcon(item.Key, item.Value, 0, false);
                SetCount(icon2, item.Key, item.Value);
                icon2.SetShowDetails(true);
            }
        }
        // With no cost entries the plus and equals signs are hidden.
        if (nCount < 1)
        {
            UIUtils.SetActive(label_add, false);
            UIUtils.SetActive(label_eq, false);
        }

        // Only the first prize is placed, and where it goes depends on the cost count. With one
        // cost the prize goes in icon2 behind the arrow (A → B). With two or more it goes in icon3
        // with plus and equals signs (A + B = C). With no cost entries the prize is not drawn.
        foreach (var item in dataBase.tableData.prizeItem)
        {
            if (nCount == 1)
            {
                UIUtils.SetActive(obj_arrow, true);
                UIUtils.SetActive(label_add, false);
                UIUtils.SetActive(label_eq, false);
                icon2.ShowSmallIcon(item.Key, item.Value, 0, false);
                icon2.SetShowDetails(true);
            }

            if (nCount >= 2)
            {
                UIUtils.SetActive(obj_arrow, false);
                UIUtils.SetActive(label_add, true);
                UIUtils.SetActive(label_eq, true);
                icon3.ShowSmallIcon(item.Key, item.Value, 0, false);
                icon3.SetShowDetails(true);
            }
            break;
        }
        // icon2 sits at left offset 0 when it holds the second cost, and is moved to offset 100
        // when it holds the prize.
        if (nCount >= 2)
        {
            icon2.gameObject.GetComponent<UIWidget>().leftAnchor.absolute = 0;
        }
        else
        {
            icon2.gameObject.GetComponent<UIWidget>().leftAnchor.absolute = 100;
        }
    }

    /// <summary>
    /// Writes owned/required under the icon and clears isCanExchange when stock is short. Owning 3
    /// of a required 5 shows "3/5" and clears the flag. An item not found in the warehouse shows
    /// "0/5".
    /// </summary>
    void SetCount(UIEquipIconBase iconBase, int iTableId, int max)
    {
        GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iTableId);
        if (item != null)
        {
            if (item.OwnAmount < max)
            {
                isCanExchange = false;
            }
            iconBase.SetCount(item.OwnAmount + "/" + max);
        }
        else
        {
            isCanExchange = false;
            iconBase.SetCount("0/" + max);
        }
    }
}
