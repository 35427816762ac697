/*
 * Drives the scrolling list of facade weapons that can be picked for one car slot. OnInit binds
 * six pooled rows from the scene and hooks the wrap content. Show builds the choice list, sizes
 * the scroll range and returns the weapon to preview, and the wrap content then calls OnInitItem
 * to bind each visible row to listWeapon. iTableId holds the id to highlight and is shared by
 * Show, SetSelectedState and OnInitItem, while uiCurItem tracks the row that shows it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class UIAppearBaptizeBottomPack : UIGarageBottomBase
{
    private List<UIAppearBaptizeItem>   listItem;

    //记录当前打开的配件属性
    private CarItem                     carItem;
    private EEquipFacade_Slot           eFacade_Slot;
    private int                         iTableId;

    //选取对应类型的武器
    private Action<FacadeWeapon>       selectAction;
    private List<FacadeWeapon>          listWeapon;


    //当前正在Show的Item
    public UIAppearBaptizeItem           uiCurItem;


    public UIAppearBaptizeBottomPack(Transform tranf) : base(tranf)
    {
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        foreach (UIAppearBaptizeItem item in listItem)
        {
            item.ClearDataComponent();
        }

        listItem.Clear();
    }

    protected override void OnInit()
    {
        base.OnInit();

        listItem = new List<UIAppearBaptizeItem>();

        //目前最多6个
        for (int i = 0; i < 6; i++)
        {
            // Rows are looked up as item_0 to item_5 under the wrap content; OnInitItem picks from
            // this list by wrapIndex.
            listItem.Add(new UIAppearBaptizeItem(UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent/item_{0}", i)));
        }

        wrapcontent.onInitializeItem = OnInitItem;
    }


    public FacadeWeapon Show(CarItem _curCarItem , EEquipFacade_Slot eSlot , Action<FacadeWeapon> action)
    {
        carItem = _curCarItem;
        eFacade_Slot = eSlot;
        selectAction = action;

        // Runs after carItem is set above, because GetSlotEquipByType reads that field.
        listWeapon = GetSlotEquipByType(eFacade_Slot);
        iTableId = 0;

        if (_curCarItem._dicCurrentCarFacadeEquipment.ContainsKey(eFacade_Slot))
        {
            iTableId = _curCarItem.GetFacadeWeaponIDBySlot(eFacade_Slot);
        }

        wrapcontent.minIndex = 0;
        // The list always starts with the unequip entry, so a car with three weapons in this slot
        // gives four entries and a maxIndex of 3.
        wrapcontent.maxIndex = listWeapon.Count <= 0 ? 1 : listWeapon.Count - 1;
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();

        foreach (FacadeWeapon w in listWeapon)
        {
            if (w.iFacadeId == iTableId)
            {
                return w;
            }
        }


        // Reached when the equipped id is not in the list; index 0 is the unequip entry added by
        // GetSlotEquipByType, so it always exists.
        return listWeapon[0];
    }

    public void SetSelectedState(FacadeWeapon weapon)
    {
        iTableId = weapon.iFacadeId;
        for (int i = 0; i < listItem.Count; i++)
        {
            // Rows the wrap content has not bound yet have no weapon and are skipped.
            if (listItem[i]._curWeapon == null)
                continue;

            if (listItem[i]._curWeapon.iFacadeId == iTableId)
            {
                listItem[i].SetSelected(true);
                uiCurItem = listItem[i];
            }
            else
            {
                listItem[i].SetSelected(false);
            }
        }
    }

    /// <summary>
    /// 刷新，比如金币显示等等内容
    /// </summary>
    public override void Refresh()
    {
        foreach (UIAppearBaptizeItem item in listItem)
        {
            if (item.gameObject.activeSelf)
            {
                item.Refresh();
            }
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex can arrive negative; its absolute value is the list position, so -2 binds
        // entry 2.
        int realTotalIndex = Math.Abs(realIndex);

        if (realTotalIndex >= listWeapon.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }


        FacadeWeapon weapon = listWeapon[realTotalIndex];
        if (weapon == null)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);

        // wrapIndex picks the pooled row being recycled, while realTotalIndex picks the data it
        // should now show.
        UIAppearBaptizeItem item = listItem[wrapIndex];
        item.Show(weapon, carItem, selectAction);
        if (weapon.iFacadeId == iTableId)
        {
            uiCurItem = item;
            item.SetSelected(true);
        }
        else
        {
            item.SetSelected(false);
        }

    }

    private List<FacadeWeapon> GetSlotEquipByType(EEquipFacade_Slot slot)
    {
        // Index 0 is always a placeholder with id 0 and no value, which rows display as the
        // unequip choice.
        List<FacadeWeapon> _list = new List<FacadeWeapon>();
        FacadeWeapon _unequipEntry = new FacadeWeapon();
        _unequipEntry.iFacadeId = 0;
        _unequipEntry.iEconomicValue = 0;
        _list.Add(_unequipEntry);

        List<FacadeWeapon> _facadeEquipmentList = carItem.GetFacadeEquipmentList(slot) ;
        if (_facadeEquipmentList != null)
        {
            _list.AddRange(_facadeEquipmentList);
        }
        return _list;
    }
}
