/*
 * Builds a level reward page from a header under scale/top, a nine-row list of
 * UIActivityRight_17Item and two buy buttons wired to buyClick. OnShow enables the single-buy
 * button and fills the header and the list. Each row shows its first prize icon and one of three
 * state panels chosen by status; while the row is not yet open, it compares the player's grade
 * with iLogicnum1[0]. Clicking a row claims its reward through ActivityControl, and the row
 * refreshes on a successful reply.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIActivityRight_17.cs
/// 提升数字增加页面
/// </summary>
public class UIActivityRight_17 : UIActivityRight_Base {
    protected UIActivityRight_Top top;
    protected UIActivityRight_List list;
    private LoadTextureUI bigIcon;
    private UILabel label_vip;
    private UIRichText label_btn;
    private GameObject buyBtn;
    private GameObject buy10Btn;
    private PlayerAttriModel playermodel = ModelManager.GetModel<PlayerAttriModel>();
    
    ActivityControl activityControl;
    protected ActivityModel activityModel;
    private ActivityDataBase buyActivity;
    List<UIActivityRight_List_Item> _items;

    public UIActivityRight_17(Transform tranf) : base(tranf) { }

    protected override void OnInit() {
        base.OnInit();
        top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "scale/top"));
        list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "scale/con/label_vip");
        label_btn = UIUtils.FindComponentByChild<UIRichText>(transform, "buyBtn/Label");
        buyBtn = UIUtils.FindGameObectByChild(transform, "buy1Btn");
        buy10Btn = UIUtils.FindGameObectByChild(transform, "buy10Btn");
        UIEventListener.Get(buy10Btn).onClick = this.buyClick;
        UIEventListener.Get(buyBtn).onClick = this.buyClick;
        bigIcon = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "scale/con/loadUI"));
        // Nine list rows, each a UIActivityRight_17Item.
        list.CreateItems(9, (t) => new UIActivityRight_17Item(t));
        activityControl = ControlManager.GetControl<ActivityControl>();
        activityModel = ModelManager.GetModel<ActivityModel>();
    }

    public override void Hide() {
        base.Hide();
        list.Hide();
    }
    public override void ClearDataComponent() {
        base.ClearDataComponent();
        if (top != null) {
            top.ClearDataComponent();
        }
        
        top=null;
        list.ClearDataComponent();
        list=null;

        activityControl=null;
        activityModel=null;
    }
    protected override void OnShow() {
        base.OnShow();
        string money = string.Empty;
        // Passes true to the single-buy button each time the page is shown.
        UIUtils.SetData(buyBtn.GetComponent<UIButton>(),true);
        if (top != null) {
            top.Show(styleBase);
        }
        list.Show(styleBase, true);
    }
    private void buyClick(GameObject target) {
    }
}

class UIActivityRight_17Item : UIActivityRight_List_Item {
    /// <summary>
    /// A single icon slot; Show fills it from the first prize entry only.
    /// </summary>
    UIEquipIconBase iconBase;
    UILabel state0_label_condition, state0_label_state, state1_label_condition,state1_label_state, state2_label_condition;
    UIButton state1_btn_exchange;
    ActivityDataBase dataBase;
    ActivityStyleBase styleBase;
    ActivityControl activityControl;
    /// <summary>
    /// Read by Refresh to get the player's grade for the UnOpen progress text.
    /// </summary>
    PlayerAttriModel playerModel;
    public UIActivityRight_17Item(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent() {
        base.ClearDataComponent();
        iconBase.ClearDataComponent();
        iconBase=null;
        dataBase = null;
        activityControl = null;
    }

    protected override void OnInit() {
        activityControl = ControlManager.GetControl<ActivityControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item"));

        state1_btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "state1/obj_Exchange");
        state2_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "state2/condLabel");
        state0_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "state0/condLabel");
        state1_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "state1/condLabel");
        state0_label_state = UIUtils.FindComponentByChild<UILabel>(transform, "state0/stateLabel");
        state1_label_state = UIUtils.FindComponentByChild<UILabel>(transform, "state1/stateLabel");

        UIEventListener.Get(state1_btn_exchange.gameObject).onClick = this.OnClick;
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase) {
        base.Show(dataBase, styleBase);
        this.dataBase = dataBase;
        this.styleBase = styleBase;

        // Calls this class's Hide, which hides only the icon before it is filled again below.
        Hide();


        //显示物品
        ItemBaseData itemData = null;
        // The loop breaks after the first entry, so at most one prize is shown; an empty prizeItem
        // leaves the icon as Hide left it.
        foreach (var pair in dataBase.tableData.prizeItem) {
            int itemId = pair.Key;

            iconBase.ShowSmallIcon(pair.Key, pair.Value, 0, true);
            iconBase.SetShowDetails(true);

            itemData = TableInit.ItemsInfo[itemId];

            break;
        }

        Refresh();
    }

    public override void Refresh() {
        base.Refresh();
        //默认不显示按钮
        UIUtils.SetActive(state0_label_condition.transform.parent, false);
        UIUtils.SetActive(state1_label_condition.transform.parent, false);
        UIUtils.SetActive(state2_label_condition.transform.parent, false);

        int level = this.playerModel.GetPlayerGrade();

        switch (dataBase.status) {
            case ActivityStatus.UnOpen:
                UIUtils.SetActive(state0_label_condition.transform.parent, true);
                // UnOpen formats describe with iLogicnum1[0] and builds a progress text from
                // activity_92; for example, grade 30 with a requirement of 40 passes 30 and 40.
                UIUtils.SetText(state0_label_condition, dataBase.tableData.describe, dataBase.tableData.iLogicnum1[0]);
                UIUtils.SetText(state0_label_state, "activity_92", level, dataBase.tableData.iLogicnum1[0]);
                break;
            case ActivityStatus.Open:
                UIUtils.SetActive(state1_label_condition.transform.parent, true);
                UIUtils.SetText(state1_label_condition, dataBase.tableData.describe, dataBase.tableData.iLogicnum1[0]);
                UIUtils.SetText(state1_label_state, "activity_89");
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetActive(state2_label_condition.transform.parent, true);
                UIUtils.SetText(state2_label_condition, "activity_53");
                break;
        }
    }



    public override void OnClick(GameObject go) {
        base.OnClick(go);
        

        // IsCanReward receives the parent activity's table id, while the claim uses this row's own
        // id; unlike the row on page 14, UnOpen does not open the pay panel.
        if (!dataBase.IsCanReward(styleBase.activityData.iTableId)) {
            return;
        }

        activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId);
    }

    /// <summary>
    /// Replaces the base Hide and hides only the icon.
    /// </summary>
    public override void Hide() {
        iconBase.Hide();
    }

    private void OnResult_Reward(ResponseBase response) {
        // A failed claim shows the error code name in an OK dialog and leaves the row as it was.
        if (response.errorCode != EErrorCode.ErrorCode_Success) {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        Refresh();
    }
}
