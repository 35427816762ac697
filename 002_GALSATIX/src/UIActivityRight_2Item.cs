/*
 * Shows one reward row of an activity list: the first prize item's icon, coloured name, quality
 * label and a formatted description, plus a claim button whose text and visibility follow the
 * activity status. OnInit finds the widgets and the activity control, so it has to run before
 * Show. Show stores the data and style, blanks the row through Hide, fills the item fields and
 * ends with Refresh. A click sends a reward request only when the data allows a claim, and a
 * successful reply runs Refresh again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIActivityRight_2Item : UIActivityRight_List_Item
{
    private UIEquipIconBase iconBase;
    private UIScrollText text_name;
    private UILabel label_qua;
    private UILabel label_des;
    private UILabel label_exchange;
    private UILabel label_count;
    private UIButton btn_exchange;
    private ActivityDataBase dataBase;
    private ActivityStyleBase styleBase;


    private ActivityControl activityControl;

    public UIActivityRight_2Item(Transform tranf) : base(tranf)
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
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item"));
        text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/scroll_name");
        label_qua = UIUtils.FindComponentByChild<UILabel>(transform, "center/label_qua");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "center/label_des");
        label_exchange = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_reward");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_count");
        btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "right/obj_Exchange");
        UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        base.Show(dataBase, styleBase);

        this.dataBase = dataBase;
        this.styleBase = styleBase;

        // Hide blanks the icon and name first, so a row reused for data whose prize table is empty
        // shows nothing rather than the previous item.
        Hide();

        ItemBaseData itemDb = null;
        // Only the first entry of prizeItem is shown; the break at the end of the body stops the
        // loop after one pass.
        foreach (KeyValuePair<int, int> item in dataBase.tableData.prizeItem)
        {
            int iItemId = item.Key;
            iconBase.ShowSmallIcon(item.Key, item.Value, 0, false);
            iconBase.SetShowDetails(true);

            itemDb = TableInit.ItemsInfo[iItemId];
            if (itemDb != null)
            {
                UIUtils.SetText(text_name, GlobalArtResName.GetEquipNameColorByItem(itemDb));
            }
            // The quality text is a key built from the numeric quality, so a quality of 3 gives
            // "ItemQuality_3".
            UIUtils.SetText(label_qua, "ItemQuality_" + (int)itemDb._Quality);

            // Each '&' in the localised description becomes a line break, and rewardCount fills
            // the {0} placeholder.
            UIUtils.SetText(label_des, string.Format(Language.ValueForKey(dataBase.tableData.describe).Replace("&", "\n"), dataBase.rewardCount));

            break;
        }

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        // A status that is not listed here leaves the label and the button as they were.
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(label_exchange, "activity_11");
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

        // Whether a claim is allowed is asked with the table id of the parent activity from the
        // style, not the id of this row.
        if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
        {
            return;
        }

        // The reply goes to OnResult_Reward, which shows the error code in a dialog or refreshes
        // the row.
        activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
    }

    public override void Hide()
    {
        iconBase.Hide();
        UIUtils.SetText(text_name, string.Empty);
    }

    void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        Refresh();
    }
}
