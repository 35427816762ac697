/*
 * Shows one claimable reward card: a description split over two labels, a title, the amount read
 * from prizeItem[3], and a button whose text and disabled overlay follow the status. Show fills
 * the text and calls Refresh. A click needs data and a positive IsCanReward before the reward is
 * requested. A successful reply calls the optional action delegate.
 */
using System;
using UnityEngine;

class UIActivityRight_4Item : UIActivityRight_List_Item
{
    /// <summary>
    /// Called with no arguments after a successful reward reply, when it has been set.
    /// </summary>
    public Action action;

    private UILabel label_des;

    private UILabel label_des1;

    private UILabel label_title;

    private UILabel label_value;

    private UILabel label_count;

    private GameObject btn_disable;

    private UIButton btn_exchange;

    private ActivityDataBase dataBase;

    private ActivityStyleBase styleBase;

    private ActivityControl activityControl;

    private UIWidget self;

    public UIActivityRight_4Item(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        dataBase = null;

        activityControl = null;
    }

    protected override void OnInit()
    {
        activityControl = ControlManager.GetControl<ActivityControl>();
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_desc");
        label_des1 = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_desc1");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "left/time/label_title");

        label_value = UIUtils.FindComponentByChild<UILabel>(transform, "btn/label_value");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "left/icon/label_count");
        btn_disable = UIUtils.FindGameObectByChild(transform, "btn/disabled");
        btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "btn");
        UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;

        self = transform.GetComponent<UIWidget>();
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        base.Show(dataBase, styleBase);

        this.dataBase = dataBase;
        this.styleBase = styleBase;

        // The second line is cleared first, so a description with no '|' does not keep old text
        // there.
        UIUtils.SetText(label_des1, string.Empty);

        // A description such as "first|second" fills both labels; text without '|' fills only
        // label_des.
        string[] desArr = Language.ValueForKey(dataBase.tableData.describe).Split('|');

        UIUtils.SetText(label_des, desArr[0]);
        if (desArr.Length > 1)
        {
            UIUtils.SetText(label_des1, desArr[1]);
        }


        UIUtils.SetText(label_title, dataBase.tableData.sName);
        UIUtils.SetText(label_count, string.Format("X{0}", dataBase.tableData.prizeItem[3]));

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        // The disabled overlay is shown by default and removed only for Open, so every other
        // status, including ones not listed, leaves the button looking disabled.
        UIUtils.SetActive(btn_disable, true);
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(label_value, "activity_11");
                break;
            case ActivityStatus.Open:
                UIUtils.SetText(label_value, "activity_85");
                UIUtils.SetActive(btn_disable, false);
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetText(label_value, "activity_86");
                break;

            case ActivityStatus.TimesOut:
                UIUtils.SetData(label_value, "activity_87", true);
                break;
        }
    }

    public void OnClick(GameObject go)
    {
        if (dataBase == null)
        {
            UIPublicManager.OpenDialogWarnText("ErrorCode_DataIsNull");
            return;
        }
        if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
        {
            return;
        }
        // The control is fetched again here instead of using the activityControl field.
        ControlManager.GetControl<ActivityControl>().Send_RewardItem(OnAction, dataBase.iTableId, true);
    }

    /// <summary>
    /// A failed reply shows the error code in a dialog and skips the action.
    /// </summary>
    private void OnAction(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        if (action != null)
            action();
    }
}
