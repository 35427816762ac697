/*
 * Builds the limited-time gift purchase page: a header, a six-row reward list, a large icon, a
 * price label and a buy button. OnShow sorts the style's activities, fills the header and the
 * list, then takes the first activity returned for logic id 107 and stores it in buyActivity.
 * buyClick depends on that stored activity and sends Buy only when its status is neither Open nor
 * Finish and the player's VIP level meets the table requirement. The price comes from a recharge
 * table entry when iLogicnum1 names one, and from deductType otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 创建限时购买礼包页面
/// </summary>
public class UIActivityRight_14 : UIActivityRight_Base {
    protected UIActivityRight_Top top;
    protected UIActivityRight_List list;
    private LoadTextureUI bigIcon;
    private UIRichText label_money;
    private GameObject buyBtn;
    private UILabel stateLabel;
    private UIButton vipBtn;
    private UILabel label_reward;
    private PlayerAttriModel playermodel = ModelManager.GetModel<PlayerAttriModel>();

    ActivityControl activityControl;
    protected ActivityModel activityModel;
    /// <summary>
    /// Activity that buyClick purchases; OnShow sets it from the logic id 107 lookup and leaves it
    /// unchanged when that lookup returns nothing.
    /// </summary>
    private ActivityDataBase buyActivity;
    List<UIActivityRight_List_Item> _items;

    public UIActivityRight_14(Transform tranf) : base(tranf) { }

    protected override void OnInit() {
        base.OnInit();
        top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
        list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "left/con/label_money");
        buyBtn = UIUtils.FindGameObectByChild(transform, "left/con/buyBtn");
        stateLabel = UIUtils.FindComponentByChild<UILabel>(transform, "left/con/buyBtn/Label");
        label_reward = UIUtils.FindComponentByChild<UILabel>(transform, "obj_Exchange/label_reward");
        vipBtn = UIUtils.FindComponentByChild<UIButton>(transform, "obj_Exchange");
        UIEventListener.Get(buyBtn).onClick = this.buyClick;
        UIEventListener.Get(vipBtn.gameObject).onClick = this.vipClick;
        bigIcon = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "left/con/loadUI"));
        // Six list rows, each a UIActivityRight_14Item.
        list.CreateItems(6, (t) => new UIActivityRight_14Item(t));
        activityControl = ControlManager.GetControl<ActivityControl>();
        activityModel = ModelManager.GetModel<ActivityModel>();
    }

    public override void Hide() {
        base.Hide();
        list.Hide();
    }

    public override void ClearDataComponent() {
        base.ClearDataComponent();
        top.ClearDataComponent();
        top=null;
        list.ClearDataComponent();
        list=null;

        activityControl=null;
        activityModel=null;
    }

    protected override void OnShow() {
        base.OnShow();
        string money = string.Empty;
        styleBase.SortByStatus();
        top.Show(styleBase);
        list.Show(styleBase, true);
        bigIcon.Show(styleBase.activityData.sNameIcon, false, false);
        List<ActivityDataBase> activitys = activityModel.GetActivityByLogicId(107);
        // Default texts are set before the early return below, so they appear even when no
        // activity is found.
        UIUtils.SetText(stateLabel, "activity_76");
        UIUtils.SetText(label_reward, "activity_102");
        PlayerBaseInfo info = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo;
        // Any recharge today switches the reward label from activity_102 to activity_103.
        if (info.RechargeNumToday > 0) {
            UIUtils.SetText(label_reward, "activity_103");
        }
        if (activitys.Count < 1) { return; }
        ActivityDataBase activity = activitys[0];
        buyActivity=activity;
        // Open or Finish switches the button text to activity_77; buyClick refuses to buy in these
        // same two states.
        if (activity.status==ActivityStatus.Open || activity.status==ActivityStatus.Finish) {
            UIUtils.SetText(stateLabel, "activity_77");
        }
        Table_ActivityTimeLimitData data = TableInit.activityTimeLimit[activity.iTableId];
        if (data!=null) {
            // A nonzero first iLogicnum1 value is used as a recharge table id and priced in RMB
            // from its mRMB; otherwise the price comes from deductType.
            if (data.iLogicnum1.Count > 0 && data.iLogicnum1[0] != 0) {
                Table_RechargeData rechargeData = TableInit.Recharge[(int)data.iLogicnum1[0]];
                money = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, rechargeData.mRMB);
            } else {
                // When deductType holds several entries, only the last one iterated ends up in
                // money.
                foreach (var pair in data.deductType) {
                    money = GlobalUI.MoneyIconAndColor((EEconomic_Type)pair.Key, pair.Value);
                }
            }
            UIUtils.SetData(label_money, money);
        }

    }
    private void buyClick(GameObject target) {
        if (buyActivity == null) {
            return;
        }
        if (buyActivity.status==ActivityStatus.Open || buyActivity.status==ActivityStatus.Finish) {
            return;
        }
        Table_ActivityTimeLimitData data = TableInit.activityTimeLimit[buyActivity.iTableId];
        // iLogicnum2[0], when present, is the required VIP level. For example, a requirement of 5
        // with the player at 3 opens an OK/Cancel dialog whose OK shows UIPayFrame, and nothing is
        // bought.
        if (data.iLogicnum2.Count > 0) {
            //VIP等级不够则打开充值界面
            int vip = (int)data.iLogicnum2[0];
            if (playermodel.GetPlayerVipLevel() < vip) {
                UIPublicManager.OpenDialogOKAndCancel(() => {
                    Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                }, null, EDialog2.Normal, Language.ValueForKey("VIP_tip_curLevelNotEnough"),Language.ValueForKey("activity_72"));
                return;
            }
        }
        // Sends the purchase by table id; this method does not update the page itself.
        activityControl.Buy(buyActivity.iTableId);
    }
    /// <summary>
    /// Opens the pay panel without any status or level check.
    /// </summary>
    private void vipClick(GameObject target) {
        Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
    }
}
