/*
 * Draws one purchasable shop entry: prize icon and name, quality, a description with the remaining
 * purchase limit, current and struck-through prices, an optional title badge with a texture, and a
 * finished overlay. Tapping the cell while the status is Open or None opens the buy view with the
 * prize info. When the buy view calls back OnBuyItem, the cell asks the control to sync this
 * activity's status. Only after that reply, in onSyncActivityStatus, does it pass the data to
 * onClick or show the unavailable dialog; the syncing and clicked flags carry the pending purchase
 * across that wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIActivityRight_5ItemCell : ComponentBase
{
    private UIEquipIconBase iconBase;

    private UIScrollText text_name;

    private UILabel label_qua;

    private UILabel label_des;

    private UILabel label_exchange;

    private UILabel label_money2;
    private UIRichText label_money;

    /// <summary>
    /// Purchase handler of the parent row, called with this cell's data once the synced status
    /// still allows buying.
    /// </summary>
    public Action<ActivityDataBase> onClick;

    private ActivityControl activityControl;

    private ActivityDataBase dataBase;

    private ActivityStyleBase styleBase;

    private GameObject finish;

    private LoadTextureUI icon;
    private UIScrollText iconTitle;

    /// <summary>
    /// Item id and count of the first prize, filled by Show and handed to the buy view.
    /// </summary>
    private stItemInfo info;
    private GameObject iconObj;

    private bool syncing = false;
    private bool clicked = false;

    public UIActivityRight_5ItemCell(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        iconBase.ClearDataComponent();
        iconBase = null;

        dataBase = null;
    }

    protected override void OnInit()
    {
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item"));
        text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/scroll_name");
        label_qua = UIUtils.FindComponentByChild<UILabel>(transform, "center/label_qua");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "center/label_des");
        label_money2 = UIUtils.FindComponentByChild<UILabel>(transform, "center/btn/label_money2");
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "center/btn/label_money");

        icon = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "center/icon/con"));
        iconTitle = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/icon/con/scroll_text");

        finish = UIUtils.FindGameObectByChild(transform, "finish");
        iconObj = UIUtils.FindGameObectByChild(transform, "center/icon");

        activityControl = ControlManager.GetControl<ActivityControl>();
        UIEventListener.Get(transform.gameObject).onClick = onClickHandler;
    }

    /// <summary>
    /// Taps are ignored unless the status is Open or None.
    /// </summary>
    void onClickHandler(GameObject target)
    {
        if (dataBase.status != ActivityStatus.Open && dataBase.status != ActivityStatus.None)
        {
            return;
        }

        EShowBtn_Type showType = EShowBtn_Type.Btn_Type_Activity;

        // OnBuyItem is the callback for the buy view; its three int arguments are not read.
        Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(info, showType, 0, new Action<int, int, int>(OnBuyItem), dataBase.tableData.iTableId);
    }

    /// <summary>
    /// Runs when the status sync returns; clicked tells whether a purchase is waiting. A waiting
    /// purchase becomes either the activity_90 dialog or a call to onClick, and the flag is cleared
    /// in both cases.
    /// </summary>
    void onSyncActivityStatus()
    {
        syncing = false;
        if (dataBase.status != ActivityStatus.Open && dataBase.status != ActivityStatus.None)
        {
            if (clicked)
            {
                clicked = false;
                UIPublicManager.OpenDialogOK(Language.ValueForKey("activity_90"));
            }
            return;
        }

        if (clicked)
        {
            clicked = false;
            if (onClick != null)
                onClick(dataBase);
        }


    }

    void OnBuyItem(int id, int iNum, int num)
    {
        // The status is checked before the sync as well as after it, so a purchase already known
        // to be closed fails at once.
        if (dataBase.status != ActivityStatus.Open && dataBase.status != ActivityStatus.None)
        {
            UIPublicManager.OpenDialogOK(Language.ValueForKey("activity_90"));
            return;
        }

        ControlManager.GetControl<ActivityControl>().SyncActivityStatus(dataBase.iTableId, onSyncActivityStatus);
        syncing = true;
        // The purchase is deferred: clicked is set so that onSyncActivityStatus forwards the data
        // to onClick once the fresh status arrives.
        if (syncing)
        {
            clicked = true;
            return;
        }

        if (onClick != null)
            onClick(dataBase);
        clicked = false;
    }

    public void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        // The purchase limit comes from iLogicnum1[0]; zero or less means no limit text is shown.
        int limitCounts = (int)dataBase.tableData.iLogicnum1[0];
        string limitDesc;
        if (limitCounts > 0)
        {
            int counts = dataBase.rewardCount;
            // A non-negative extIntParam replaces rewardCount as the number already bought.
            if (dataBase.extIntParam >= 0)
            {
                counts = dataBase.extIntParam;
            }
            // Remaining = limit minus bought, clamped at 0. A limit of 5 with 2 bought shows
            // "3/5". With 6 bought it shows 0 of 5, and the zero count gets a different colour tag
            // from other counts.
            counts = limitCounts - counts;
            if (counts < 0)
                counts = 0;

            if (counts < 1)
                limitDesc = string.Format("[ae434f]{0}[-]/{1}", counts, limitCounts);
            else
                limitDesc = string.Format("[96b1bf]{0}/{1}[-]", counts, limitCounts);
        }
        else
        {
            limitDesc = string.Empty;
        }
        UIUtils.SetText(label_des, string.Format("[9198a8]{0}[-] {1}", Language.ValueForKey(dataBase.tableData.describe), limitDesc));
        UIUtils.SetData(label_money, activityControl.getBuyLabelText(dataBase.iTableId));
        // The second price is wrapped in the NGUI [s] strikethrough tag.
        UIUtils.SetData(label_money2, string.Format("[s]{0}[/s]", dataBase.tableData.iLogicnum2[0]));

        ItemBaseData itemDb = null;
        // Only the first prize entry is used; the break stops after one pass.
        foreach (KeyValuePair<int, int> item in dataBase.tableData.prizeItem)
        {
            int iItemId = item.Key;
            iconBase.ShowSmallIcon(item.Key, item.Value, 0, false);

            itemDb = TableInit.ItemsInfo[iItemId];
            if (itemDb != null)
            {
                UIUtils.SetText(text_name, GlobalArtResName.GetEquipNameColorByItem(itemDb));
            }

            UIUtils.SetText(label_qua, "ItemQuality_" + (int)itemDb._Quality);

            info._iItemId = itemDb._ItemId;
            info._iItemNum = item.Value;

            break;
        }

        // The panel depths stack the parts: name 101, icon 102, title 104, finished overlay 110,
        // so the overlay draws over the rest.
        text_name.scroll_text.GetComponent<UIPanel>().depth = 101;
        iconObj.GetComponent<UIPanel>().depth = 102;

        UIUtils.SetActive(icon.transform, false);
        UIUtils.SetActive(iconTitle, false);
        // The localised sName is split on '|': the first part is the badge title and the second a
        // texture name for icon. "Hot|tex" shows the title "Hot" and loads "tex". An empty first
        // part hides the badge, but a second part is still passed to icon.Show.
        string[] sNameTitle = Language.ValueForKey(dataBase.tableData.sName).Split("|".ToCharArray());
        if (sNameTitle.Length > 0 && sNameTitle[0] != string.Empty)
        {
            UIUtils.SetActive(icon.transform, true);
            UIUtils.SetActive(iconTitle, true);

            UIUtils.SetData(iconTitle, sNameTitle[0]);
            iconTitle.scroll_text.GetComponent<UIPanel>().depth = 104;
        }
        if (sNameTitle.Length > 1)
        {
            icon.Show(sNameTitle[1], false,false);
        }

        finish.GetComponent<UIPanel>().depth = 110;
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        // The finished overlay is hidden by default and shown only for Finish, Delete and
        // TimesOut.
        UIUtils.SetActive(finish, false);
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(label_exchange, "activity_11");
                break;
            case ActivityStatus.Open:
                UIUtils.SetText(label_exchange, "activity_08");
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
            case ActivityStatus.TimesOut:
                UIUtils.SetActive(finish, true);
                UIUtils.SetText(label_exchange, "activity_09");
                break;
        }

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
