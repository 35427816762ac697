/*
 * Fills the warehouse grid. OnSet gathers the bag items of one category, sorts them by quality and
 * table id, and sizes an NGUI UIWrapContent to ceil(count / 5) indices. Five UIHouseWrapItem rows
 * are built from one template and recycled by the wrap through OnInitItem, which hands each one a
 * row index. A cell click arrives in OnClick, which moves the selection and forwards the item to
 * UIWarehousePanel.OnSelectItem. Refresh then redraws that remembered cell or, when its stack is
 * used up, every row.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库界面
/// </summary>
public class UIWarehouseCenterPack : ComponentBase
{
    //scroll_view
    protected UIScrollView scroll_view;
    //uiwrap
    protected UIWrapContent uiwrap;
    //item
    protected List<UIHouseWrapItem> listHouse;
    //前一次操作
    protected UIWarehouseItemBase prevItemBase;

    public EWarehouseTypeUI eTypeUI;
    //背包数据
    protected List<GameItem> listGameItem;
    //排序类型
    private ESortType sortType;

    public UIWarehouseCenterPack(Transform tranf) : base(tranf) { }

	protected override void OnInit()
    {
        eTypeUI = EWarehouseTypeUI.None;
        listGameItem = new List<GameItem>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");
        addItemChild();

        scroll_view.onDragStarted = GlobalUI.PlayScrollViewDragSound;
	}

    #region function
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        for (int i = 0, Max = listHouse.Count; i < Max; i++)
        {
            listHouse[i].ClearDataComponent();
            listHouse[i] = null;
        }
        listHouse = null;
        prevItemBase = null;
        listGameItem.Clear();
    }

    public bool OnSet(EWarehouseTypeUI typeUI, ESortType typeSort)
    {
        this.eTypeUI = typeUI;
        this.sortType = typeSort;
        if (eTypeUI == EWarehouseTypeUI.None)
            return false;

        listGameItem.Clear();
        Dictionary<ulong, GameItem> dic = GetItemByType(typeUI);
        if (dic != null && dic.Count > 0)
        {
            foreach (var v in dic.Values)
                listGameItem.Add(v);
            listGameItem.Sort(new System.Comparison<GameItem>(SortGameItem));
            int count = listGameItem.Count;
            // Rounds up to whole groups of five: 12 items give 2 + 1 = 3, so the wrap spans
            // indices -2 to 0, while a single group still gets -1 to 0.
            int rowCount = count / 5;
            if (count % 5 > 0)
                rowCount += 1;
            uiwrap.maxIndex = 0;
            if (rowCount <= 1)
                uiwrap.minIndex = -1;
            else
                uiwrap.minIndex = 1 - rowCount;
        }

        uiwrap.SortAlphabetically();
        scroll_view.ResetPosition();
        return true;
    }

    public override void Refresh()
    {
        if (prevItemBase == null)
            return;
        // When the selected stack has run out, its cell is hidden and every row is redrawn;
        // otherwise only that cell is refreshed.
        if (prevItemBase.gameItem.OwnAmount <= 0)
        {
            prevItemBase.Hide();
            foreach (var v in listHouse)
                v.Refresh();
        }
        else
            prevItemBase.Refresh();
    }

    //选中触发
    public void OnClick(UIWarehouseItemBase itemBase)
    {
        //取当前UI界面
        if (prevItemBase != null)
            prevItemBase.OnSetState(false);
        prevItemBase = itemBase;

        UIWarehousePanel panel = Singleton<GUIManager>.Instance.GetPanel<UIWarehousePanel>();
        if (panel != null)
        {
            panel.OnSelectItem(itemBase.gameItem);
        }
    }

    //取仓库点击的对象
    public GameItem GetGameItemByIndex(int index)
    {
        // Items whose amount dropped to zero are removed on lookup, so the next item moves into
        // this index and is returned instead. An index past the end yields null.
        if (listGameItem.Count <= index)
            return null;
        GameItem gameItem = listGameItem[index];
        if (gameItem.OwnAmount <= 0)
            listGameItem.RemoveAt(index);
        if (listGameItem.Count <= index)
            return null;
        return listGameItem[index];
    }

    //关闭特效
    public void CloseEffect()
    {
        foreach (var v in listHouse)
        {
            v.CloseEffect();
        }
    }
    #endregion

    //排序
    int SortGameItem(GameItem t1, GameItem t2)
    {
        EItem_Quality q1 = t1.GetItemQuality();
        EItem_Quality q2 = t2.GetItemQuality();
        // DownToUp puts lower quality first and any other sort type puts higher quality first;
        // equal qualities fall back to the larger table id first in both cases.
        if (sortType == ESortType.DownToUp)
        {
            if (q1 == q2)
                return t2.GetItemTableId().CompareTo(t1.GetItemTableId());
            return q1.CompareTo(q2);
                
        }
        if (q1 == q2)
            return t2.GetItemTableId().CompareTo(t1.GetItemTableId());
        return q2.CompareTo(q1);
    }

    private Dictionary<ulong, GameItem> GetItemByType(EWarehouseTypeUI typeUI)
    {
        GameBagManagerModel model = ModelManager.GetModel<GameBagManagerModel>();
        if (model == null)
            return null;
        // The cast requires EWarehouseTypeUI values to match EGameBag_Category numerically.
        return model.GetItemWarpByBagCategory((EGameBag_Category)typeUI);
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (listHouse == null || listHouse.Count <= 0)
            UIUtils.SetActive(gameObject, false);
        UIUtils.SetActive(gameObject, true);
        // minIndex is negative, so realIndex counts down from 0; its absolute value is the row
        // number handed to the row.
        int index = Mathf.Abs(realIndex);
        listHouse[wrapIndex].Show(index);
    }

    //getChild
    private void addItemChild()
    {
        listHouse = new List<UIHouseWrapItem>();

        GameObject child = UIUtils.FindGameObectByChild(transform,"scroll_view/uiwrap/item_0/content");//child node
        GameObject parent = null;
        UIHouseWrapItem item = new UIHouseWrapItem(child.transform);
        item.SetItemAction(this);

        listHouse.Add(item);
        // Each of the slots item_1 to item_4 gets a copy of the previous content object, giving
        // five rows that are all wired back to this pack.
        for (int i = 1; i < 5; i++)
        {
            parent = UIUtils.FindGameObectByChild(transform,"scroll_view/uiwrap/item_" + i.ToString());
            child = NGUITools.AddChild(parent, child);
            item = new UIHouseWrapItem(child.transform);
            item.SetItemAction(this);
            listHouse.Add(item);
        }

        uiwrap.onInitializeItem = OnInitItem;
    }
}
