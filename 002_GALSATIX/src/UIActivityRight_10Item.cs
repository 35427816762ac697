/*
 * One row of an activity list that shows the activity's first prize item (icon, coloured name,
 * quality text and description) together with an exchange button whose label and visibility follow
 * the activity status. Show stores the activity and style data, clears the row through Hide, fills
 * in the prize fields and then calls Refresh, which sets the button for the current status.
 * Clicking the button does nothing unless the activity reports that a reward can be claimed; if it
 * can, a confirm dialog opens, and its confirm path opens the pay panel when the diamond-purchase
 * function is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal class UIActivityRight_10Item : UIActivityRight_List_Item
{
    private UIEquipIconBase iconBase;
    private UIScrollText text_name;
    private UILabel label_qua;
    private UILabel label_des;
    private UILabel label_exchange;
    private UILabel label_count;
    private UIButton btn_exchange;
    /// <summary>
    /// Set by Show and read by Refresh and OnClick, so Refresh or a click before the first Show
    /// would dereference null.
    /// </summary>
    private ActivityDataBase dataBase;
    private ActivityStyleBase styleBase;
    private ActivityControl activityControl;
    public UIActivityRight_10Item(Transform tranf) : base(tranf)
    {
    }
    /// <summary>
    /// Releases the icon wrapper and drops the data references; Show, Refresh or Hide after this
    /// would dereference the nulled iconBase or dataBase.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.iconBase.ClearDataComponent();
        this.iconBase = null;
        this.dataBase = null;
        this.activityControl = null;
    }
    /// <summary>
    /// Child lookups use paths relative to this row's transform, so they must match the row
    /// prefab's hierarchy; the exchange button is bound to OnClick here once.
    /// </summary>
    protected override void OnInit()
    {
        this.activityControl = ControlManager.GetControl<ActivityControl>();
        this.iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(base.transform, "left/item"));
        this.text_name = UIUtils.FindComponentByChild<UIScrollText>(base.transform, "center/scroll_name");
        this.label_qua = UIUtils.FindComponentByChild<UILabel>(base.transform, "center/label_qua");
        this.label_des = UIUtils.FindComponentByChild<UILabel>(base.transform, "center/label_des");
        this.label_exchange = UIUtils.FindComponentByChild<UILabel>(base.transform, "right/label_reward");
        this.label_count = UIUtils.FindComponentByChild<UILabel>(base.transform, "right/label_count");
        this.btn_exchange = UIUtils.FindComponentByChild<UIButton>(base.transform, "right/obj_Exchange");
        UIEventListener.Get(this.btn_exchange.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick);
    }
    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        base.Show(dataBase, styleBase);
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        // Clearing the icon and name first stops a reused row from keeping the previous activity's
        // item when the new prize table has no entries.
        this.Hide();
        IEnumerator<KeyValuePair<int, int>> iterator = dataBase.tableData.prizeItem.GetEnumerator();
        // Only the first prize entry is shown; with no entries the icon and name stay cleared,
        // while the quality and description labels keep whatever they held before.
        if (iterator.MoveNext())
        {
            int itemID = iterator.Current.Key;
            this.iconBase.ShowSmallIcon(iterator.Current.Key, iterator.Current.Value, 0, false);
            this.iconBase.SetShowDetails(true);
            ItemBaseData item = TableInit.ItemsInfo[itemID];
            // When the item lookup yields null, the name and quality labels are left unchanged.
            if (item != null)
            {
                UIUtils.SetText(this.text_name, GlobalArtResName.GetEquipNameColorByItem(item));
                // The quality text is a key built from the quality's integer value, so a quality
                // of 3 gives "ItemQuality_3".
                UIUtils.SetText(this.label_qua, "ItemQuality_" + (int) item._Quality);
            }
            // Each '&' in the localized description becomes a line break, so "A&B" shows on two
            // lines.
            UIUtils.SetText(this.label_des, Language.ValueForKey(dataBase.tableData.describe).Replace("&", "\n"));
        }
        this.Refresh();
    }
    public override void Refresh()
    {
        base.Refresh();
        // The count label is hidden first and only the Open case turns it back on; a status not
        // listed below leaves the button as it was.
        UIUtils.SetActive(this.label_count, false);
        switch (this.dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(this.label_exchange, "activity_11");
                // UnOpen both disables and hides the button.
                this.btn_exchange.isEnabled = false;
                UIUtils.SetActive(this.btn_exchange, false);
                break;

            case ActivityStatus.Open:
            {
                UIUtils.SetText(this.label_exchange, "activity_15");
                this.btn_exchange.isEnabled = true;
                UIUtils.SetActive(this.btn_exchange, true);
                UIUtils.SetActive(this.label_count, true);
                UIUtils.SetData(this.label_count, "[cb285a]12[-][051A22]/99[-]");
                break;
            }
            // Finish and Delete only hide the button; isEnabled keeps the value set under the
            // previous status.
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetText(this.label_exchange, "activity_09");
                UIUtils.SetActive(this.btn_exchange, false);
                break;
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // The check uses the style's activity table id; when it fails the click ends silently.
        if (!this.dataBase.IsCanReward(this.styleBase.activityData.iTableId))
        {
            return;
        }
        // No reward request is sent from here; both outcomes of the dialog go to the two local
        // callbacks.
        Action continueCallback = new Action(this.openPayUI);
        Action cancelCallback = new Action(this.openPayCancel);
        UIPublicManager.OpenDialogOKAndCancel(continueCallback, cancelCallback, EDialog2.Normal, Language.ValueForKey("activity_68"), Language.ValueForKey("activity_69"), new object[0]);
    }

    private void openPayUI()
    {
        // The pay panel opens only when the diamond-purchase function check passes.
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond, true))
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>(new object[0]);
        }
    }

    private void openPayCancel()
    {
    }

    public override void Hide()
    {
        this.iconBase.Hide();
        UIUtils.SetText(this.text_name, string.Empty);
    }

    /// <summary>
    /// On failure the error code's enum name is shown in an OK dialog; on success the row is
    /// redrawn from the current status.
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
