/*
 * Drives one row of warehouse slots. OnInit creates one UIWarehouseItemBase for each child
 * transform. Show(index) turns the row index into a run of item indices and fetches those items
 * from the center pack. SetItemAction must be called before Show, because Refresh reads centerPack
 * for both the items and the click handler. The row's parent object is hidden whenever the first
 * slot ends up inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHouseWrapItem : ComponentBase
{
    private int index;
    private int ichildCount;
    private UIWarehouseCenterPack centerPack;
    private List<UIWarehouseItemBase> listPack;

    public UIHouseWrapItem(Transform tranf)
        : base(tranf)
    {

    }
    protected override void OnInit()
    {
        Transform childTrans = null;
        listPack = new List<UIWarehouseItemBase>();

        ichildCount = transform.childCount;
        UIWarehouseItemBase item = null;
        for (int i = 0; i < ichildCount; ++i)
        {
            childTrans = transform.GetChild(i);

            item = new UIWarehouseItemBase(childTrans);
            listPack.Add(item);
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        for (int i = 0, max = listPack.Count; i < max; ++i)
        {
            listPack[i].ClearDataComponent();
            listPack[i] = null;
        }
        listPack.Clear();

        centerPack = null;
    }

    public void SetItemAction(UIWarehouseCenterPack centerPack)
    {
        this.centerPack = centerPack;
    }

    public void Show(int index)
    {
        // listPack is only built in OnInit, so Show does nothing before initialization.
        if (listPack == null)
            return;

        this.index = index;
        Refresh();
    }

    public void Refresh()
    {
        int itemIndex = 0;
        GameItem item = null;
        for (int i = 0, max = listPack.Count; i < max; ++i)
        {
            // Rows are laid out back to back: with 5 child slots, row 2 slot 3 maps to item 2 * 5
            // + 3 = 13.
            itemIndex = index * ichildCount + i;

            item = centerPack.GetGameItemByIndex(itemIndex);

            listPack[i].OnSetCall(centerPack.OnClick);
            listPack[i].Show(item);
            // Every slot is reset to the unselected state after each refresh.
            listPack[i].OnSetState(false);
        }

        // The first slot's active state after Show(item) decides whether the whole parent row
        // stays visible.
        if (!listPack[0].gameObject.activeSelf)
        {
            UIUtils.SetActive(transform.parent, false);
        }
        else
        {
            UIUtils.SetActive(transform.parent, true);
        }
    }
    public void CloseEffect() 
    {
        foreach (var item in listPack)
        {
            item.CloseEffect();
        }
    }
}
