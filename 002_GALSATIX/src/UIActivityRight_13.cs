/*
 * Activity page with a selectable list of UIActivityRight_13Item rows and a top detail panel for
 * the selected row: its picture, title, progress, and its prize contents in a wrapped list of six
 * reusable rows. Selecting a row runs onSelectItem, which rebuilds two parallel id and count lists
 * by expanding gift ids into the items they contain, sizes the wrapped list to that count, and
 * sets the exchange button for the row's status. The wrapped list then calls onItemUpdate for each
 * row it shows, passing an index into those lists. The exchange button acts on the selected row's
 * data, so it needs a selection first.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIActivityRight_13 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;
    protected UIActivityRight_List list;
    protected UIActivityWrapList itemList;
    private UILabel label_exchange;
    private UIButton btn_exchange;
    public UILabel label_title;
    public UILabel label_value;
    public UILabel label_des;
    /// <summary>
    /// Null until a row is selected; OnBtnClick reads its status without a check.
    /// </summary>
    private ActivityDataBase dataBase;
    /// <summary>
    /// itemIdList and itemcountList are parallel: the same index gives an item id and its count,
    /// and both are rebuilt only in onSelectItem.
    /// </summary>
    private List<int> itemIdList = new List<int>();
    private List<int> itemcountList = new List<int>();
    public UIActivityRight_13(Transform tranf) : base(tranf)
    {
    }
    protected override void OnInit()
    {
        base.OnInit();
        this.label_exchange = UIUtils.FindComponentByChild<UILabel>(base.transform, "top/con/right/label_reward");
        this.label_value = UIUtils.FindComponentByChild<UILabel>(base.transform, "top/con/label_value");
        this.label_des = UIUtils.FindComponentByChild<UILabel>(base.transform, "top/con/label_des");
        this.label_title = UIUtils.FindComponentByChild<UILabel>(base.transform, "top/con/label_title");
        this.btn_exchange = UIUtils.FindComponentByChild<UIButton>(base.transform, "top/con/right/obj_Exchange");
        UIEventListener.Get(this.btn_exchange.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
        this.list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(base.transform, "center"));
        this.list.autoResetPosition = false;
        this.itemList = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(base.transform, "top/con/right"), 100);
        this.top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(base.transform, "top/con"));
        this.list.CreateItems(9, delegate (Transform t) {
            // Each row reports a selection through onSelectItem, which drives the top panel.
            return new UIActivityRight_13Item(t) { onSelect=onSelectItem };
        });
        this.itemList.CreateItems(6, delegate (Transform t) {
            return new UIActivityRight_13RightItem(t);
        });
        // The wrapped list asks this page to fill each row it displays.
        this.itemList.onItemUpdate = new System.Action<UIActivityRight_List_Item>(this.onItemUpdate);
    }

    public override void Hide()
    {
        base.Hide();
        this.list.Hide();
        this.itemList.Hide();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.list.ClearDataComponent();
        this.list = null;
        // Resets the static selection index shared by all UIActivityRight_13Item rows to -1 when
        // the page is torn down.
        UIActivityRight_13Item.select = -1;
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.top.Show(this.styleBase);
        this.list.Show(this.styleBase, false);
        // Reads the last child id, so listChildId must not be empty.
        int key = this.styleBase.listChildId[this.styleBase.listChildId.Count - 1];
        ActivityDataBase lastChildActivity = this.afy.GetData(key);
        // accuDes is localized, each '&' becomes a line break, and extendValue fills {0}.
        UIUtils.SetText(this.label_des, string.Format(Language.ValueForKey(this.styleBase.activityData.accuDes).Replace("&", "\n"), this.styleBase.extendValue));
    }

    private void onSelectItem(UIActivityRight_13Item item)
    {
        this.dataBase = item.dataBase;
        this.top.loadUI.Show(this.dataBase.tableData.activityPic, true, false);
        this.itemIdList.Clear();
        this.itemcountList.Clear();
        // activityNameDes is formatted directly with the row's first logic number, e.g. "Reach
        // {0}" with 100 gives "Reach 100".
        UIUtils.SetText(this.label_title, string.Format(this.styleBase.activityData.activityNameDes, this.dataBase.tableData.iLogicnum1[0]));
        // Progress shows as extendValue over the target, e.g. "40/100".
        UIUtils.SetText(this.label_value, "{0}/{1}", this.styleBase.extendValue, this.dataBase.tableData.iLogicnum1[0]);
        IEnumerator<KeyValuePair<int, int>> iterator = this.dataBase.tableData.prizeItem.GetEnumerator();
        while (iterator.MoveNext())
        {
            Table_ItemGift gift;
            int key = iterator.Current.Key;
            // A prize key is tried first as a gift, whose items are all added with their own
            // counts while the entry's count is ignored, so a gift of three items adds three rows.
            // If the key is not a gift, it is tried as a plain item with the entry's count; a key
            // found in neither table is logged and skipped.
            if ((gift = TableInit.Gift[key]) != null)
            {
                int count = gift.listItem.Count;
                for (int i = 0; i < count; i++)
                {
                    this.itemIdList.Add(gift.listItem[i]._iItemId);
                    this.itemcountList.Add(gift.listItem[i]._iItemNum);
                }
                continue;
            }
            if (TableInit.ItemsInfo[key] != null)
            {
                this.itemIdList.Add(key);
                this.itemcountList.Add(iterator.Current.Value);
                continue;
            }
            CAppLogPrint.ErrorFormat("道具表内不存在该ID:" + key);
        }
        // Sizes the wrapped list to the expanded item count.
        this.itemList.Config(this.itemIdList.Count, true, 0);
        UIUtils.SetActive(this.label_des, true);
        // The button label is chosen here, while OnBtnClick decides what a click does for the same
        // statuses.
        switch (this.dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetText(this.label_exchange, "activity_82");
                UIUtils.SetActive(this.btn_exchange, true);
                return;

            case ActivityStatus.Open:
                UIUtils.SetText(this.label_exchange, "activity_08");
                UIUtils.SetActive(this.btn_exchange, true);
                return;

            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetText(this.label_exchange, string.Empty);
                UIUtils.SetActive(this.btn_exchange, false);
                return;
        }
    }

    private void onItemUpdate(UIActivityRight_List_Item item)
    {
        // The row's id is used as the index into both parallel lists, so it must stay below
        // itemIdList.Count.
        int index = item.id;
        UIActivityRight_13RightItem rightItem = item as UIActivityRight_13RightItem;
        rightItem.Show(this.itemIdList[index], this.itemcountList[index]);
    }

    /// <summary>
    /// UnOpen opens the pay panel, and Open sends a reward request with no callback, so this page
    /// is not redrawn when the request returns; Finish and Delete do nothing.
    /// </summary>
    private void OnBtnClick(GameObject target)
    {
        switch (this.dataBase.status)
        {
            case ActivityStatus.UnOpen:
                Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>(new object[0]);
                break;

            case ActivityStatus.Open:
                if (this.dataBase.IsCanReward(this.styleBase.activityData.iTableId))
                {
                    ControlManager.GetControl<ActivityControl>().Send_RewardItem(null, this.dataBase.iTableId, true);
                }
                break;

            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                break;
        }
    }
}

/// <summary>
/// Row of the wrapped prize list that shows one item's icon with its count and the item's coloured
/// name.
/// </summary>
internal class UIActivityRight_13RightItem : UIActivityRight_List_Item
{
    private UIEquipIconBase iconBase;
    private UIScrollText text_name;
    private UILabel label_qua;
    private UILabel label_des;
    public UIActivityRight_13RightItem(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        this.iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(base.transform, "left/item"));
        this.text_name = UIUtils.FindComponentByChild<UIScrollText>(base.transform, "left/scroll_name");
        this.label_qua = UIUtils.FindComponentByChild<UILabel>(base.transform, "left/label_qua");
        this.label_des = UIUtils.FindComponentByChild<UILabel>(base.transform, "left/label_des");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.iconBase.ClearDataComponent();
        this.iconBase = null;
    }

    public void Show(int item, int count)
    {
        this.iconBase.ShowSmallIcon(item, count, 0, false);
        this.iconBase.SetShowDetails(true);
        int itemID = item;
        ItemBaseData data = TableInit.ItemsInfo[itemID];
        // When the lookup yields null, the name label keeps its previous text.
        if (data != null)
        {
            UIUtils.SetText(this.text_name, GlobalArtResName.GetEquipNameColorByItem(data));
        }
    }
}
