/*
 * Shows a map-choice popup. It has a grid of 40 reusable room items cloned from a hidden prefab,
 * and OnShow turns on one item per map group of the given PvP entry. A two-entry popup list sets
 * mapIndex. Picking an item closes the panel and passes that item's table id and mapIndex to the
 * caller's callback once. An arrow stays visible until the scroll view is near its far end, and
 * this is checked on show and after each drag. CreateComponent must run before OnShow and
 * ClearUIData, because both use the items and lists it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选择地图弹窗
/// </summary>
public class UIRoomMapPop : UITipBase
{
    private GameObject item_prefab;
    private UIScrollView scroll_view;
    private UIGrid uiGrid;
    private UIPopupList popList;
    private List<UIRoomItemBase> listItem;
    private int iTableId;
    private Table_PvpType pvpData;
    private System.Action<int, int> actionCall;
    private int mapIndex;
    private float fOriLength;
    private GameObject obj_arrow;
    private List<string> listItems;

    public override void ClearUIData()
    {
        base.ClearUIData();
        
        for (int i = 0, max = listItem.Count; i < max; i++)
        {
            listItem[i].ClearDataComponent();
            listItem[i] = null;
        }
        listItem = null;
        pvpData = null;
        actionCall = null;
        popList = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        listItem = new List<UIRoomItemBase>();
        item_prefab = UIUtils.FindGameObectByChild(transform, "adapter/center/item");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/center/scroll_view");
        uiGrid = UIUtils.FindComponentByChild<UIGrid>(transform, "adapter/center/scroll_view/grid");
        popList = UIUtils.FindComponentByChild<UIPopupList>(transform, "tab/right/select/list");

        initGrid();

        obj_arrow = UIUtils.FindGameObectByChild(transform, "adapter/center/arrowPanel/icon_arrow");

        // This is the scroll distance that counts as fully scrolled, and it is fixed from the 40
        // items built by initGrid. For example, a cellWidth of 200 gives 200 * 40 / 2 = 4000, and
        // subtracting a view width of 1000 leaves 3000.
        fOriLength = uiGrid.cellWidth * listItem.Count / 2f - scroll_view.panel.GetViewSize().x;
        scroll_view.onDragFinished = onDragFinish;

        UIUtils.SetActive(obj_arrow, false); 

        popList.onChange.Add(new EventDelegate(OnChangePopList));
        listItems = new List<string>() {
                Language.ValueForKey("room_sel_map_nitro"),
                Language.ValueForKey("room_sel_map_normal")
        };
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        
        UIUtils.SetActive(objBlackMask, true);

        pvpData = args[0] as Table_PvpType;
        iTableId = (int)args[1];
        actionCall = (Action<int, int>)args[2];
        mapIndex = GetArgs<int>(3);

        popList.items = listItems;
        // mapIndex is used as an index into the two-entry list, so args[3] must be 0 or 1.
        popList.value = listItems[mapIndex];

        // Every item is hidden first so that items left over from an earlier show with more map
        // groups do not stay visible.
        foreach (UIRoomItemBase item in listItem)
        {
            UIUtils.SetActive(item.gameObject, false);
        }
        // Items are reused by index, so the PvP entry can have at most 40 map groups.
        for (int i = 0, max = pvpData.listMapGroup.Count; i < max; i++)
        {
            UIUtils.SetActive(listItem[i].gameObject, true);
            listItem[i].Show(pvpData.listMapGroup[i], iTableId);
        }

        onDragFinish();
    }

    #region 功能函数

    /// <summary>
    /// 选择房间
    /// </summary>
    private void OnSelect(UIRoomItemBase itemBase)
    {
        // The panel is removed before the callback runs. The callback is then cleared so that a
        // second click cannot fire it again.
        Singleton<GUIManager>.Instance.RemovePanel<UIRoomMapPop>();

        if (actionCall != null)
        {
            actionCall(itemBase.iTableId, mapIndex);
            actionCall = null;
        }
    }

    private void OnChangePopList()
    {
        if (UIPopupList.current == null)
        {
            return;
        }
        // If the popup value matches neither entry, mapIndex keeps its previous value.
        for (int i = 0, max = listItems.Count; i < max; i++)
        {
            if (UIPopupList.current.value == listItems[i])
            {
                mapIndex = i;
                break;
            }
        }
    }
    #endregion

    #region 初始化
    private void initGrid()
    {
        GameObject itemObject = null;
        UIRoomItemBase item = null;
        UIUtils.SetActive(item_prefab, false);

        // The pool is fixed at 40 items, and OnShow only shows or hides them without creating new
        // ones.
        for (int i = 0; i < 40; i++)
        {
            itemObject = NGUITools.AddChild(uiGrid.gameObject, item_prefab);
            itemObject.name = "item_" + i.ToString("0");

            item = new UIRoomItemBase(itemObject.transform, 0.89f);
            item.SetAction(OnSelect);

            listItem.Add(item);
        }
    }
    #endregion

    private void onDragFinish()
    {
        // With fOriLength at 3000, a clip offset of 2850 gives 0.95, which hides the arrow; any
        // smaller offset shows it.
        float fDragLength = scroll_view.panel.clipOffset.x / fOriLength;
        if (fDragLength >= 0.95f)
        {
            UIUtils.SetActive(obj_arrow, false);
        }
        else
        {
            UIUtils.SetActive(obj_arrow, true);
        }
    }
}
