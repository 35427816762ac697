/*
 * Activity page that shows a header, a nine-row list of UIActivityRight_11Item rows, and a
 * separate purchase block tied to the first activity with logic id 0x6b. OnShow sorts the style's
 * activities by status, fills the header and list, and then sets up the purchase block:
 * description, picture, and either a state button (when that activity is Open or Finish) or a buy
 * button priced from the recharge table or the deduct-type table. Both buttons go to buyClick,
 * which acts only while the purchase activity is neither Open nor Finish, checks a VIP level, then
 * calls CanBuy before sending the buy request. buyActivity is the state that links OnShow to
 * buyClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIActivityRight_11 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;
    protected UIActivityRight_List list;
    private LoadTextureUI bigIcon;
    private UILabel label_vip;
    private UIRichText label_btn;
    private UILabel label_state;
    private GameObject buyBtn;
    private GameObject stateBtn;
    private ActivityControl activityControl;
    /// <summary>
    /// Fetched when the object is constructed, before OnInit runs.
    /// </summary>
    private PlayerAttriModel playermodel = ModelManager.GetModel<PlayerAttriModel>();
    protected ActivityModel activityModel;
    /// <summary>
    /// Set in OnShow only when a logic-id 0x6b activity exists; it stays null until then, and
    /// buyClick does nothing while it is null.
    /// </summary>
    private ActivityDataBase buyActivity;
    private List<UIActivityRight_List_Item> _items;
    public UIActivityRight_11(Transform tranf) : base(tranf)
    {
    }
    protected override void OnInit()
    {
        base.OnInit();
        this.top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(base.transform, "scale/top"));
        this.list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(base.transform, "center"));
        this.label_vip = UIUtils.FindComponentByChild<UILabel>(base.transform, "scale/con/label_vip");
        this.label_btn = UIUtils.FindComponentByChild<UIRichText>(base.transform, "buyBtn/Label");
        this.label_state = UIUtils.FindComponentByChild<UILabel>(base.transform, "stateBtn/Label");
        this.buyBtn = UIUtils.FindGameObectByChild(base.transform, "buyBtn");
        this.stateBtn = UIUtils.FindGameObectByChild(base.transform, "stateBtn");
        UIEventListener.Get(this.buyBtn).onClick = new UIEventListener.VoidDelegate(this.buyClick);
        // Both buttons share one handler; the status check inside buyClick decides whether a click
        // does anything.
        UIEventListener.Get(this.stateBtn).onClick = new UIEventListener.VoidDelegate(this.buyClick);
        this.bigIcon = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(base.transform, "scale/con/loadUI"));
        // Nine reusable rows are created once here; list.Show fills them from the style data.
        this.list.CreateItems(9, delegate (Transform t) {
            return new UIActivityRight_11Item(t);
        });
        this.activityControl = ControlManager.GetControl<ActivityControl>();
        this.activityModel = ModelManager.GetModel<ActivityModel>();
    }

    public override void Hide()
    {
        base.Hide();
        this.list.Hide();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // top is null-checked here and in OnShow, while list is used without a check.
        if (this.top != null)
        {
            this.top.ClearDataComponent();
        }
        this.top = null;
        this.list.ClearDataComponent();
        this.list = null;
        this.activityControl = null;
        this.activityModel = null;
    }

    protected override void OnShow()
    {
        // A single-slot argument array, filled only for the VIP message below.
        object[] param = new object[] { null };
        base.OnShow();
        string text = string.Empty;
        // Both buttons start hidden and at most one is turned back on below; with no matching
        // activity, or no time-limit row when the status is not Open or Finish, neither is shown.
        UIUtils.SetActive(this.buyBtn, false);
        UIUtils.SetActive(this.stateBtn, false);
        // Sorting comes before top and list are shown, so both see the status order.
        this.styleBase.SortByStatus();
        if (this.top != null)
        {
            this.top.Show(this.styleBase);
        }
        this.list.Show(this.styleBase, true);
        List<ActivityDataBase> activityByLogicId = this.activityModel.GetActivityByLogicId(0x6b);
        // The default button text is set first and is replaced by the price only when the buy
        // button is shown.
        UIUtils.SetData(this.label_btn, "dialog2_buyGas_get");
        // Only the first activity returned for the logic id is used.
        if (activityByLogicId.Count >= 1)
        {
            ActivityDataBase base3 = activityByLogicId[0];
            UIUtils.SetText(this.label_vip, base3.tableData.describe);
            this.bigIcon.Show(base3.tableData.activityPic, false, false);
            this.buyActivity = base3;
            bool flag = false;
            // Open or Finish shows the state button with "activity_77" and sets flag so the VIP
            // and buy branch below is skipped.
            if ((base3.status == ActivityStatus.Open) || (base3.status == ActivityStatus.Finish))
            {
                UIUtils.SetText(this.label_state, "activity_77");
                UIUtils.SetActive(this.stateBtn, true);
                flag = true;
            }
            Table_ActivityTimeLimitData data2 = TableInit.activityTimeLimit[base3.iTableId];
            if (data2 != null)
            {
                // A non-zero first iLogicnum1 entry is read as a recharge table id and its RMB
                // price is shown; otherwise the price comes from deductType.
                if ((data2.iLogicnum1.Count > 0) && (data2.iLogicnum1[0] != 0L))
                {
                    // Narrowed from long to int before the recharge table lookup.
                    int iTableId = (int)data2.iLogicnum1[0];
                    Table_RechargeData data3 = TableInit.Recharge[iTableId];
                    text = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, data3.mRMB, true);
                }
                else
                {
                    using (Dictionary<int, int>.Enumerator enumerator = data2.deductType.GetEnumerator())
                    {
                        // Each pass overwrites text, so only the last deductType entry's currency
                        // and amount remain; an empty dictionary leaves text empty.
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<int, int> pair = enumerator.Current;
                            text = GlobalUI.MoneyIconAndColor((EEconomic_Type) pair.Key, pair.Value, true);
                        }
                    }
                }
                if (!flag)
                {
                    // The required level is taken as 0, whatever the table's value.
                    int num2 = 0;
                    if (this.playermodel.GetPlayerVipLevel() < num2)
                    {
                        param[0] = num2;
                        UIUtils.SetActive(this.stateBtn, true);
                        UIUtils.SetText(this.label_state, Language.ValueForKey("activity_91", param));
                    }
                    else
                    {
                        // The buy button shows the price text worked out above.
                        UIUtils.SetActive(this.buyBtn, true);
                        UIUtils.SetData(this.label_btn, text);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only when buyActivity is set and its status is neither Open nor Finish. The VIP
    /// requirement here is read from iLogicnum2[0]; if the player's VIP level is lower, a dialog
    /// offers the pay panel and the purchase stops. Otherwise CanBuy must succeed before the buy
    /// request is sent.
    /// </summary>
    private void buyClick(GameObject target)
    {
        if (this.buyActivity != null)
        {
            if ((this.buyActivity.status != ActivityStatus.Open) && (this.buyActivity.status != ActivityStatus.Finish))
            {
                Table_ActivityTimeLimitData data = TableInit.activityTimeLimit[this.buyActivity.iTableId];
                if (data.iLogicnum2.Count > 0)
                {
                    int num = (int) data.iLogicnum2[0];
                    if (this.playermodel.GetPlayerVipLevel() < num)
                    {
                        Action continueCallback = delegate () {
                            Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>(new object[0]);
                        };
                        // Cancel has no callback, so declining just closes the dialog.
                        UIPublicManager.OpenDialogOKAndCancel(continueCallback, null, EDialog2.Normal, Language.ValueForKey("activity_98"), Language.ValueForKey("activity_72"), new object[0]);
                        return;
                    }
                }
                if (this.activityControl.CanBuy(this.buyActivity.iTableId, true).success)
                {
                    ControlManager.GetControl<PlayerAttriControl>().SendBuyActivity(this.buyActivity.iTableId);
                }
            }
        }
    }
}
