/*
 * Shows a limited-purchase dialog. When more than five args are passed, OnShow fills the price,
 * count, bought and VIP labels from GetArgs(5, 0..3). It then reads a fifth value: the number 100
 * selects a track-recovery hint, and any other non-null value is taken as a currency type. For a
 * currency that is not full, OnUpdate rewrites the recovery countdown every frame. It stops when
 * the player model reports the currency full.
 */
using System;
using UnityEngine;

/// <summary>
/// 限量购弹框
/// </summary>
public class UIDialog_BuyCount : DialogBase {
    private UIRichText label_money;
    private UIRichText label_count;

    private UILabel label_buy;
    private UILabel label_vip;

    private UILabel label_desc;

    private EEconomic_Type moneyType;
    private bool isFull;

    private PlayerAttriModel playerModel;

    public UIDialog_BuyCount(Transform tranf) : base(tranf) { }

    #region
    protected override void OnInit() {
        base.OnInit();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "label_diamond");
        label_count = UIUtils.FindComponentByChild<UIRichText>(transform, "label_count");
        label_buy = UIUtils.FindComponentByChild<UILabel>(transform, "label_yi_buy");
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "label_vip_buy");
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_desc");
        // Set only here, at init. EconomicType_Start lies outside the range that OnUpdate accepts,
        // so the countdown stays idle until a currency is passed.
        moneyType = EEconomic_Type.EconomicType_Start;
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);
        // Reset on every show so that OnUpdate does nothing unless this show passes a currency
        // that is not full.
        isFull = true;
        if (args.Length > 5) {
            UIUtils.SetText(label_money, "[59c2ff]{0}[-]", GetArgs(5, 0));
            UIUtils.SetText(label_count, "[ffae00]{0}[-]", GetArgs(5, 1));
            UIUtils.SetText(label_buy, GetArgs(5, 2));
            UIUtils.SetText(label_vip, GetArgs(5, 3));
            UIUtils.SetText(label_desc, string.Empty);
            object obj = GetArgs(5, 4);
            if (obj != null) {
                // 如果是征程对应的车表ID
                if (obj.Equals(100)) {
                    if (!ModelManager.GetModel<TrackModel>().IsFull()) {
                        UIUtils.SetText(label_desc, "dialog2_RecoverTrackTime");
                    }
                } else {
                    moneyType = (EEconomic_Type)obj;
                    isFull = playerModel.IsFull(moneyType);
                    if (!isFull) {
                        // Only Gas and Ticket move the description label. Other types keep its
                        // current position.
                        switch (moneyType) {
                            case EEconomic_Type.EconomicType_Gas:
                                label_desc.transform.localPosition = new Vector3(-57, 127, 0);
                                break;
                            case EEconomic_Type.EconomicType_Ticket:
                                label_desc.transform.localPosition = new Vector3(-80, 127, 0);
                                break;
                        }
                    }
                }
            }
        }
    }

    protected override void OnUpdate() {
        base.OnUpdate();
        if (moneyType > EEconomic_Type.EconomicType_Start && moneyType < EEconomic_Type.EconomicType_End && !isFull) {
            switch (moneyType) {
                case EEconomic_Type.EconomicType_Gas:
                    UIUtils.SetText(label_desc, "dialog2_RecoverGasTime", FormatTime(playerModel.GetFullTime(moneyType)));
                    break;
                case EEconomic_Type.EconomicType_Ticket:
                    // Ticket time is shown in whole minutes, rounded up: 61 seconds gives
                    // CeilToInt(1.017) = 2.
                    UIUtils.SetText(label_desc, "dialog2_RecoverTicketTime", Mathf.CeilToInt(playerModel.GetFullTime(moneyType) / 60f));
                    break;
            }
            // Once the currency refills, the text is cleared and isFull stops any further updates.
            if (playerModel.IsFull(moneyType)) {
                UIUtils.SetText(label_desc, string.Empty); isFull = true;
            }
        }
    }
    #endregion
}
