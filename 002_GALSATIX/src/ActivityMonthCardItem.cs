/*
 * Drives one month-card entry in the activity panel. OnInit finds its buttons and labels under
 * "btn" and wires their clicks. Show then picks which of the buy, renew and exchange buttons are
 * visible from the activity status, and fills the time, description and price text. Buy and renew
 * both call ActivityControl.Buy with the activity's table id. Exchange sends a reward request only
 * when logicId is non-zero and the status is Open. Show must run before any click, because every
 * handler reads the dataBase it stores.
 */
using UnityEngine;
using System;

class ActivityMonthCardItem : ComponentBase
{
    private GameObject buyBtn;
    private UIButton exchangeBtn;
    private UILabel label_time;
    private UILabel label_unenable;

    private UILabel label_desc;
    private UILabel label_btn;
    private UIRichText label_money;
    private GameObject btn;
    private GameObject reNewBtn;

    private ActivityDataBase dataBase;

    private ActivityStyleBase styleBase;


    private ActivityControl activityControl;

    public ActivityMonthCardItem(Transform tranf) : base(tranf)
    {

    }

    /// <summary>
    /// After the base component clears its own data, this drops the ActivityControl reference that
    /// OnInit took.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        activityControl = null;
    }

    protected override void OnInit()
    {
        btn = UIUtils.FindGameObectByChild(transform, "btn");
        buyBtn = UIUtils.FindGameObectByChild(transform,"btn/buyBtn");
        reNewBtn = UIUtils.FindGameObectByChild(transform, "btn/reNewBtn");
        exchangeBtn = UIUtils.FindComponentByChild<UIButton>(transform, "btn/exchangeBtn");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "btn/label_time");
        label_unenable = UIUtils.FindComponentByChild<UILabel>(transform, "btn/label_unenable");
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "btn/label_desc");
        label_btn = UIUtils.FindComponentByChild<UILabel>(transform, "btn/exchangeBtn/label_reward");
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "btn/buyBtn/label_money");

        // Buy and renew share one handler, so both start the same purchase for the stored
        // activity.
        UIEventListener.Get(buyBtn).onClick = onBuy;
        UIEventListener.Get(reNewBtn).onClick = onBuy;
        UIEventListener.Get(exchangeBtn.gameObject).onClick = onPress;
        activityControl = ControlManager.GetControl<ActivityControl>();
    }

    /// <summary>
    /// label_time and the buy, renew and exchange buttons are all hidden first, so each status
    /// branch turns on only what it needs. For example, Open shows exchange (Normal state), renew
    /// and the time label. Finish shows the same with exchange Disabled. UnOpen or TimesOut shows
    /// only the buy button.
    /// </summary>
    public void Show(ActivityStyleBase style, ActivityDataBase data)
    {
        styleBase = style;
        dataBase = data;
        UIUtils.SetActive(label_time, false);
        UIUtils.SetText(label_unenable, "activity_113");
        UIUtils.SetActive(buyBtn, false);
        UIUtils.SetActive(reNewBtn, false);
        UIUtils.SetActive(exchangeBtn, false);
        // The first logic parameter of the activity's table row is the key into the recharge
        // table, which supplies the price shown below; the cast to int drops any fraction.
        int typeId = (int)dataBase.tableData.iLogicnum1[0];
        Table_RechargeData rechargeData = TableInit.Recharge[typeId];
        string btnStr = null;
        if (data.status == ActivityStatus.UnOpen || data.status ==ActivityStatus.TimesOut)
        {
            if (data.tableData.logicId == 0)
            {
                btnStr = "activity_84";
                UIUtils.SetText(label_btn, btnStr);
                UIUtils.SetData(exchangeBtn, false);
            }

            UIUtils.SetActive(buyBtn, true);
        }
        else if (data.status == ActivityStatus.Open)
        {
            UIUtils.SetActive(exchangeBtn, true);
            UIUtils.SetActive(reNewBtn, true);
            exchangeBtn.state = UIButtonColor.State.Normal;
            UIUtils.SetActive(label_time, true);
        }
        else if (data.status == ActivityStatus.Finish)
        {
            UIUtils.SetActive(exchangeBtn, true);
            UIUtils.SetActive(reNewBtn, true);
            exchangeBtn.state = UIButtonColor.State.Disabled;
            UIUtils.SetActive(label_time, true);
        }
        else if (data.status == ActivityStatus.TimesOut)
        {
            UIUtils.SetActive(buyBtn, true);
        }
      
        // The style's remaining time has its colour markup removed and its first five characters
        // dropped before it is formatted into "activity_114". The trimmed string must hold at
        // least five characters, or Substring throws.
        UIUtils.SetText(label_time, "activity_114", Utils.TrimColor(style.GetRewardRemainTime(data.iTableId)).Substring(5));
        // Each "&" in the localised description becomes a line break.
        UIUtils.SetData(label_desc, Language.ValueForKey(data.tableData.describe).Replace("&", "\n"));
        btnStr = Language.ValueForKey("activity_101");
        UIUtils.SetData(label_btn, btnStr);

        // The price from the recharge row is formatted with the RMB icon and colour before it is
        // written to the rich-text label.
        string price = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, rechargeData.GetPrice(), true);
        UIUtils.SetData(label_money, price);
    }

    /// <summary>
    /// Only the Open status allows a claim.
    /// </summary>
    bool canReward()
    {
        if (dataBase.status != ActivityStatus.Open)
            return false;
        return true;
    }

    void onBuy(GameObject target)
    {
        activityControl.Buy(dataBase.iTableId);
    }

    /// <summary>
    /// An entry with logicId 0 never sends a request. Any other entry sends one only while Open,
    /// and the reply goes to OnResult_Reward.
    /// </summary>
    void onPress(GameObject target)
    {
        if (dataBase.tableData.logicId == 0)
            return;
        if (canReward())
        {
            activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
        }
    }

    /// <summary>
    /// On failure, the error code name is shown in an OK dialog. On success nothing happens here,
    /// so this handler does not redraw the card.
    /// </summary>
    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
    }

    /// <summary>
    /// This can only hide. Each button stays visible only if it is already active in the hierarchy
    /// and state is true, so passing true never shows a button that Show left hidden.
    /// </summary>
    public void SetRenewBtnState(bool state)
    {
        UIUtils.SetActive(reNewBtn, reNewBtn.activeInHierarchy && state);
        UIUtils.SetActive(exchangeBtn, exchangeBtn.gameObject.activeInHierarchy && state);
    }
}
