/*
 * List row that shows an activity's first prize icon together with one of three state panels
 * (state0, state1, state2) chosen by the activity status. For UnOpen and Open, the condition text
 * is formatted from the activity's first logic number. Show stores the data, clears and refills
 * the icon, then calls Refresh. The only click target is the state1 exchange button: a click sends
 * a reward request when IsCanReward allows it, and the response either shows the error or redraws
 * the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal class UIActivityRight_11Item : UIActivityRight_List_Item
{
    private UIEquipIconBase iconBase;
    private UILabel state0_label_condition;
    private UILabel state0_label_state;
    private UILabel state1_label_condition;
    private UILabel state1_label_state;
    private UIButton state1_btn_exchange;
    private UILabel state2_label_condition;
    private ActivityDataBase dataBase;
    private ActivityStyleBase styleBase;
    private ActivityControl activityControl;
    /// <summary>
    /// Supplies the player grade shown in the UnOpen state.
    /// </summary>
    private PlayerAttriModel playerModel;
    public UIActivityRight_11Item(Transform tranf) : base(tranf)
    {
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.iconBase.ClearDataComponent();
        this.iconBase = null;
        this.dataBase = null;
        this.activityControl = null;
    }
    protected override void OnInit()
    {
        this.activityControl = ControlManager.GetControl<ActivityControl>();
        this.playerModel = ModelManager.GetModel<PlayerAttriModel>();
        this.iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(base.transform, "left/item"));
        this.state1_btn_exchange = UIUtils.FindComponentByChild<UIButton>(base.transform, "state1/obj_Exchange");
        this.state2_label_condition = UIUtils.FindComponentByChild<UILabel>(base.transform, "state2/condLabel");
        this.state0_label_condition = UIUtils.FindComponentByChild<UILabel>(base.transform, "state0/condLabel");
        this.state1_label_condition = UIUtils.FindComponentByChild<UILabel>(base.transform, "state1/condLabel");
        this.state0_label_state = UIUtils.FindComponentByChild<UILabel>(base.transform, "state0/stateLabel");
        this.state1_label_state = UIUtils.FindComponentByChild<UILabel>(base.transform, "state1/select/icon_line/stateLabel");
        // Only the state1 exchange button is wired; the other panels have no click target.
        UIEventListener.Get(this.state1_btn_exchange.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick);
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        base.Show(dataBase, styleBase);
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        // Clears the icon so a reused row does not keep the previous prize when this activity has
        // none.
        this.Hide();
        IEnumerator<KeyValuePair<int, int>> iterator = dataBase.tableData.prizeItem.GetEnumerator();
        // Only the first prize entry is shown.
        if (iterator.MoveNext())
        {
            int id = iterator.Current.Key;
            this.iconBase.ShowSmallIcon(iterator.Current.Key, iterator.Current.Value, 0, false);
            this.iconBase.SetShowDetails(true);
            ItemBaseData item = TableInit.ItemsInfo[id];
        }
        this.Refresh();
    }
    public override void Refresh()
    {
        base.Refresh();
        // Each state panel is reached as the parent of its condition label; all three are hidden,
        // then at most one is shown, and a status outside the cases below leaves all hidden.
        UIUtils.SetActive(this.state0_label_condition.transform.parent, false);
        UIUtils.SetActive(this.state1_label_condition.transform.parent, false);
        UIUtils.SetActive(this.state2_label_condition.transform.parent, false);
        int playerGrade = this.playerModel.GetPlayerGrade();
        switch (this.dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetActive(this.state0_label_condition.transform.parent, true);
                // describe is used as a format key with iLogicnum1[0] as its argument, so UnOpen
                // and Open need iLogicnum1 to have at least one entry.
                UIUtils.SetText(this.state0_label_condition, this.dataBase.tableData.describe, this.dataBase.tableData.iLogicnum1[0]);
                // Passes the current grade and the required value, e.g. grade 25 against a
                // requirement of 30 passes (25, 30) to "activity_92".
                UIUtils.SetText(this.state0_label_state, "activity_92", playerGrade, this.dataBase.tableData.iLogicnum1[0]);
                return;

            case ActivityStatus.Open:
                UIUtils.SetActive(this.state1_label_condition.transform.parent, true);
                UIUtils.SetText(this.state1_label_condition, this.dataBase.tableData.describe, this.dataBase.tableData.iLogicnum1[0]);
                UIUtils.SetText(this.state1_label_state, "activity_89", new object[0]);
                return;

            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetActive(this.state2_label_condition.transform.parent, true);
                UIUtils.SetText(this.state2_label_condition, "activity_53", new object[0]);
                return;
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // The request uses this row's own table id with OnResult_Reward as its callback; when the
        // check fails nothing is sent.
        if (this.dataBase.IsCanReward(this.styleBase.activityData.iTableId))
        {
            this.activityControl.Send_RewardItem(new Action<ResponseBase>(this.OnResult_Reward), this.dataBase.iTableId, true);
        }
    }

    public override void Hide()
    {
        this.iconBase.Hide();
    }

    /// <summary>
    /// On failure the error code's enum name is shown in an OK dialog; on success Refresh picks the
    /// panel again from the current status.
    /// </summary>
    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            this.Refresh();
        }
    }
}
