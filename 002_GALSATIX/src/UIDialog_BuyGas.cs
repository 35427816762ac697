/*
 * Purchase dialog for one currency. OnShow fills the price, count, bought and VIP labels from the
 * nested array at argument index 5. When that array carries a currency type in its fifth slot,
 * OnShow also reads whether the currency is full and how many seconds remain until it is. OnUpdate
 * then adds frame time and shows the remaining recovery time. It stops and clears the text when
 * the time runs out or when the model reports the currency full.
 */
using UnityEngine;

public class UIDialog_BuyGas : DialogBase
{
    UIRichText label_money;
    UIRichText label_count;
    UILabel label_buy;
    UILabel label_vip;
    UILabel label_desc;

    EEconomic_Type moneyType;
    bool isFull;

    PlayerAttriModel playerModel;

    float totalTime;
    float pressTime;

    int temp;

    public UIDialog_BuyGas(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();

        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "label_diamond");
        label_count = UIUtils.FindComponentByChild<UIRichText>(transform, "label_count");
        label_buy = UIUtils.FindComponentByChild<UILabel>(transform, "label_yi_buy");
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "label_vip_buy");
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_desc");

        // Start value until a show supplies a type. OnUpdate only counts for types whose integer
        // value is 0 through 10.
        moneyType = EEconomic_Type.EconomicType_Start;

        UIUtils.SetActive(UIUtils.FindGameObectByChild(transform, "Btn_Friend"), false);
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Reset on every show, so a show without a currency type leaves the countdown off.
        isFull = true;

        if (args.Length > 5)
        {
            UIUtils.SetText(label_money, "[59c2ff]{0}[-]", GetArgs(5, 0));
            UIUtils.SetText(label_count, "[ffae00]{0}[-]", GetArgs(5, 1));
            UIUtils.SetText(label_buy, GetArgs(5, 2));
            UIUtils.SetText(label_vip, GetArgs(5, 3));
            UIUtils.SetText(label_desc, string.Empty);

            // Elapsed time restarts for each show that passes the nested array.
            pressTime = 0;
            object tempMoneyType =GetArgs(5, 4);
            if (tempMoneyType != null)
            {
                moneyType = ((EEconomic_Type)tempMoneyType);
                isFull = playerModel.IsFull(moneyType);
                // Seconds until full, taken from the model. Each frame subtracts pressTime from
                // this value.
                totalTime = playerModel.GetFullTime(moneyType);
            }
        }
    }

    /// <summary>
    /// 计时器
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        if ((int)moneyType > -1 && (int)moneyType < 11 && !isFull)
        {
            pressTime += Time.deltaTime;

            //向上取整
            temp = Mathf.CeilToInt(totalTime / 60f - pressTime / 60f);

            // Remaining whole minutes, rounded up. With totalTime 150 and pressTime 31, 2.5 -
            // 0.517 rounds up to 2. Once pressTime reaches totalTime the value is 0, and the
            // countdown ends here.
            if (temp <= 0)
            {
                UIUtils.SetText(label_desc, string.Empty);
                isFull = true;

                return;
            }

            switch (moneyType)
            {
                case EEconomic_Type.EconomicType_Gas:
                    // Gas shows the seconds left, rounded up and passed through FormatTime. For
                    // example, 119.2 seconds becomes 120, shown as 2 minutes. Ticket shows whole
                    // minutes, rounded up.
                    UIUtils.SetText(label_desc, "dialog2_RecoverGasTime", FormatTime(Mathf.CeilToInt(totalTime - pressTime)));
                    break;
                case EEconomic_Type.EconomicType_Ticket:
                    UIUtils.SetText(label_desc, "dialog2_RecoverTicketTime", Mathf.CeilToInt(totalTime / 60f - pressTime / 60f));
                    break;
            }

            // Checked on every frame, so the text also clears if the model reports full before the
            // timer runs out.
            if (playerModel.IsFull(moneyType))
            {
                UIUtils.SetText(label_desc, string.Empty);
                isFull = true;
            }
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);

        switch (go.name)
        {
            case "Btn_Friend":
                break;
        }

    }
}
