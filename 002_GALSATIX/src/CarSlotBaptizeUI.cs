/*
 * Shows one facade slot of a car as a clickable tile with the slot's localized name, its slot icon
 * and a title naming the fitted facade. Show stores the slot and a click callback, finds the
 * fitted weapon through GetCurWeapon, then fills the labels. A weapon with iFacadeId 0 stands for
 * an empty slot and gets the plain title key. A click passes this tile back through the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarSlotBaptizeUI : ComponentBase
{
    //图标
    private UISprite                    _icon;
    private UIScrollText                _text_name;      //kind名字

    private UIScrollText                label_title;

    public EEquipFacade_Slot            _eFacadeSlot;

    /// <summary>
    /// Set by Show and cleared by ClearDataComponent; OnClick does nothing while it is null.
    /// </summary>
    private Action<CarSlotBaptizeUI>    slotUI;

    private FacadeWeapon                _curWeapon;

    private TableFacadeEquipmentData    _curData;

    public CarSlotBaptizeUI(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _icon = UIUtils.FindComponentByChild<UISprite>(transform, "center/icon");
        _text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/scroll_text");
        label_title = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/label_title");
        UIEventListener.Get(gameObject).onClick = OnClick;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _icon = null;
        _text_name = null;
        slotUI = null;

        label_title = null;
    }

    public void Show(EEquipFacade_Slot slot, CarItem _curCarItem, Action<CarSlotBaptizeUI> action)
    {

        _eFacadeSlot = slot;
        slotUI = action;

        _curWeapon = GetCurWeapon(_curCarItem , slot);

        // The text key is built from the slot's enum value plus one, so slot value 0 reads
        // EFacadeSlot_slot_01 and value 2 reads EFacadeSlot_slot_03.
        UIUtils.SetData(_text_name, Language.ValueForKey("EFacadeSlot_slot_0" + ((int)slot + 1).ToString()));
        UIUtils.SetData(_icon, GlobalArtResName.GetCarSlotEquipIcon(_eFacadeSlot));

        if (_curWeapon.iFacadeId == 0)
        {
            UIUtils.SetText(label_title, "EFacadeSlot_slot_name");
             
        }
        else
        {
            _curData = TableInit.FacadeEquipments[_curWeapon.iFacadeId];

            // With no table row the method logs and stops, so label_title keeps the text it showed
            // before.
            if (_curData == null)
            {
                CAppLogPrint.DebugFormat("UIAppearBaptizeItem facadeData is null!");
                return;
            }

            UIUtils.SetText(label_title , Language.ValueForKey("EFacadeSlot_slot_nameTemplate" ,Language.ValueForKey(_curData._strNameKey)));
        }

    }

    public FacadeWeapon GetCurWeapon(CarItem _car, EEquipFacade_Slot slot)
    {
        // Stays 0 when the car has no entry for this slot, so the loop below can then only match a
        // weapon whose id is also 0.
        int iEquipID = 0;

        if (_car._dicCurrentCarFacadeEquipment.ContainsKey(slot))
        {
            iEquipID = _car.GetFacadeWeaponIDBySlot(slot);
        }


        List<FacadeWeapon> listWeapon = _car.GetFacadeEquipmentList(slot);

        foreach (FacadeWeapon facadeWeapon in listWeapon)
        {
            if (facadeWeapon.iFacadeId == iEquipID)
            {
                return facadeWeapon;
            }
        }

        // With no match, a fresh placeholder with id 0 is returned, and Show treats it as an empty
        // slot.
        return new FacadeWeapon { iFacadeId = 0, iEconomicValue = 0 };
    }


    private void OnClick(GameObject go)
    {
        if (slotUI == null)
            return;
        slotUI(this);
    }
}
