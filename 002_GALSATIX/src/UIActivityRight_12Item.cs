/*
 * Row for a purchasable activity offer: description, price text from ActivityControl, prize icon,
 * a name split into two labels, a quality background, an optional tip, and either a
 * remaining-count label or a finished mark depending on status. Show fills in the parts that come
 * from the table and then calls Refresh for the parts that depend on status. Clicking the exchange
 * button calls Buy while the status is Open or UnOpen.
 */
using System.Collections.Generic;
using UnityEngine;
internal class UIActivityRight_12Item : UIActivityRight_List_Item
{
    private UILabel label_des;
    private UILabel label_name;
    private UIScrollText label_name1;
    private UIRichText label_price;
    private UILabel label_count;
    private UIButton btn_exchange;
    private Transform finishObj;
    private UIEquipIconBase iconBase;
    private Transform qbg;
    private GameObject obj_tip;
    private UILabel label_tip;
    private UISprite label_bg;
    private ActivityDataBase dataBase;
    private ActivityStyleBase styleBase;
    private ActivityControl activityControl;
    public UIActivityRight_12Item(Transform tranf) : base(tranf)
    {
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.dataBase = null;
        this.activityControl = null;
    }
    protected override void OnInit()
    {
        this.activityControl = ControlManager.GetControl<ActivityControl>();
        this.label_des = UIUtils.FindComponentByChild<UILabel>(base.transform, "con/label_des");
        this.label_name = UIUtils.FindComponentByChild<UILabel>(base.transform, "con/label_name");
        this.label_name1 = UIUtils.FindComponentByChild<UIScrollText>(base.transform, "con/scroll_name");
        this.label_price = UIUtils.FindComponentByChild<UIRichText>(base.transform, "con/right/label_price");
        this.label_count = UIUtils.FindComponentByChild<UILabel>(base.transform, "con/right/label_count");
        this.btn_exchange = UIUtils.FindComponentByChild<UIButton>(base.transform, "con/right/obj_Exchange");
        this.finishObj = UIUtils.FindComponentByChild<Transform>(base.transform, "con/finish");
        this.qbg = UIUtils.FindComponentByChild<Transform>(base.transform, "con/bg");
        this.label_tip = UIUtils.FindComponentByChild<UILabel>(base.transform, "con/tip/label_tip");
        this.label_bg = UIUtils.FindComponentByChild<UISprite>(base.transform, "con/tip/bg");
        this.obj_tip = UIUtils.FindGameObectByChild(base.transform, "con/tip");
        this.iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(base.transform, "con/item"));
        this.iconBase.SetStyle(EEquipStyle.Normal, 0x1770, 1f, false);
        UIEventListener.Get(this.btn_exchange.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick);
    }

    public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {
        string[] strArray;
        ItemBaseData data;
        // Both the name and activityPic are split on '|'.
        char[] separator = new char[] { '|' };
        base.Show(dataBase, styleBase);
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        IEnumerator<KeyValuePair<int, int>> iterator = dataBase.tableData.prizeItem.GetEnumerator();
        // The description is set only when there is at least one prize entry; otherwise label_des
        // keeps its previous text.
        if (iterator.MoveNext())
        {
            int itemID = iterator.Current.Key;
            data = TableInit.ItemsInfo[itemID];
            UIUtils.SetText(this.label_des, Language.ValueForKey(dataBase.tableData.describe).Replace("&", "\n"));
        }
        // The price text comes from ActivityControl by table id rather than from the prize data.
        UIUtils.SetData(this.label_price, this.activityControl.getBuyLabelText(dataBase.tableData.iTableId));
        int key = 0;
        int prizeCount = 0;
        // This loop leaves key and prizeCount set to the last prize entry, unlike the description that
        // uses the first one; with no entries both stay 0.
        using (IEnumerator<KeyValuePair<int, int>> prizeIterator = dataBase.tableData.prizeItem.GetEnumerator())
        {
            while (prizeIterator.MoveNext())
            {
                key = prizeIterator.Current.Key;
                prizeCount = prizeIterator.Current.Value;
            }
        }
        this.iconBase.ShowSmallIcon(key, prizeCount, 0x10, false);
        this.iconBase.SetShowDetails(true);
        string strName = Language.ValueForKey(dataBase.tableData.sName);
        // A name such as "Pack|Gold" puts "Pack" in label_name and "Gold" in label_name1; without
        // '|', label_name is emptied and the whole name goes to label_name1. Parts after the
        // second are ignored.
        strArray = strName.Split(separator);
        if (strArray.Length > 1)
        {
            UIUtils.SetData(this.label_name, strArray[0]);
            UIUtils.SetData(this.label_name1, strArray[1]);
        }
        else
        {
            UIUtils.SetData(this.label_name, string.Empty);
            UIUtils.SetData(this.label_name1, strName);
        }
        ItemBaseData prizeItemData = TableInit.ItemsInfo[key];
        string qualityName = string.Empty;
        if (prizeItemData != null)
        {
            // The background child to show is named from the quality number, so quality 4 selects
            // the child "q (4)"; a null item leaves the name empty.
            qualityName = string.Format("q ({0})", (int) prizeItemData._Quality);
        }
        int childCount = this.qbg.childCount;
        // Walks the children from last to first and activates only the one whose name matches,
        // hiding all others.
        while (childCount-- > 0)
        {
            Transform child = this.qbg.GetChild(childCount);
            UIUtils.SetActive(child.gameObject, child.name == qualityName);
        }
        strArray = dataBase.tableData.activityPic.Split(separator);
        // activityPic doubles as the tip source: "0" hides the tip, and otherwise the tip shows
        // the text after the first '|', e.g. "x|Hot" shows "Hot", or empty text when there is no
        // '|'.
        if ((strArray.Length == 0) || (dataBase.tableData.activityPic == "0"))
        {
            UIUtils.SetActive(this.obj_tip, false);
        }
        else
        {
            UIUtils.SetActive(this.obj_tip, true);
            if (strArray.Length > 1)
            {
                UIUtils.SetData(this.label_tip, strArray[1]);
            }
            else
            {
                UIUtils.SetData(this.label_tip, string.Empty);
            }
        }
        this.Refresh();
    }
    public override void Refresh()
    {
        base.Refresh();
        // Both status widgets start hidden so a reused row does not keep the previous state.
        UIUtils.SetActive(this.label_count, false);
        UIUtils.SetActive(this.finishObj, false);
        switch (this.dataBase.status)
        {
            case ActivityStatus.UnOpen:
            case ActivityStatus.Open:
            {
                int prizeTimes = this.dataBase.tableData.prizeTimes;
                if (prizeTimes > 0)
                {
                    UIUtils.SetActive(this.label_count, true);
                    // Shows remaining over total, so prizeTimes 5 and rewardCount 2 display
                    // "(3/5)"; a prizeTimes of 0 or less keeps the label hidden.
                    int timesLeft = prizeTimes - this.dataBase.rewardCount;
                    UIUtils.SetText(this.label_count, "({0}/{1})", timesLeft, prizeTimes);
                }
                return;
            }
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
            // Finish, Delete and TimesOut show the finished mark instead of a count.
            case ActivityStatus.TimesOut:
                UIUtils.SetActive(this.finishObj, true);
                return;
        }
    }

    /// <summary>
    /// Declared without override, so it hides the base member; the button still reaches it because
    /// OnInit binds this.OnClick directly, but calls through a base-typed reference run the base
    /// version.
    /// </summary>
    public void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Other statuses ignore the click.
        if ((this.dataBase.status == ActivityStatus.Open) || (this.dataBase.status == ActivityStatus.UnOpen))
        {
            this.activityControl.Buy(this.dataBase.iTableId);
        }
    }
}
