/*
 * One row in the facade weapon list, showing a weapon's icon and name, a lock mark or a pref
 * value, and a selection mark. When clicked, it reports its weapon through the callback given to
 * Show. Show binds the row: entries with id 0 get fixed unequip visuals, and all others go through
 * Refresh. Refresh reads the car's facade attribute info and table data.
 */
using UnityEngine;
using System;

public class UIAppearBaptizeItem : ComponentBase
{
    private UISprite                        _icon_equip;
    private UILabel                         _label_name;
    private UILabel                         _label_pref;
    private GameObject                      _obj_selected;
    private GameObject                      _obj_lock;
    
    public FacadeWeapon                     _curWeapon;
    private CarItem                         _curCar;

    private Action<FacadeWeapon>           _selectAction;

    /// <summary>
    /// Mirrors the visibility of _obj_selected and makes OnClick ignore clicks on the row already
    /// chosen.
    /// </summary>
    private bool bSelect = false;

    public UIAppearBaptizeItem(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _icon_equip = UIUtils.FindComponentByChild<UISprite>(transform, "icon_equip");
        _label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_equipName");
        _label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "label_pref");

        _obj_selected = UIUtils.FindGameObectByChild(transform, "icon_selected");
        _obj_lock = UIUtils.FindGameObectByChild(transform, "icon_lock");
        UIEventListener.Get(gameObject).onClick = OnClick;
        gameObject.GetComponent<UIWidget>()._clickSoundName = SoundManager.sfx_menu_click;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _obj_selected = null;
        _label_name = null;
        _icon_equip = null;
        _curWeapon = null;
        _obj_lock = null;
    }

    public void Show(FacadeWeapon weapon, CarItem car, Action<FacadeWeapon> action)
    {
        _curWeapon = weapon;
        _selectAction = action;
        _curCar = car;
        // Hidden first so a recycled row drops the pref text of its earlier weapon; Refresh shows
        // it again only for weapons with no economic value.
        UIUtils.SetActive(_label_pref, false);
        if (weapon.iFacadeId == 0)
        {
            UIUtils.SetData(_icon_equip, "garage_modify_itemA00");
            UIUtils.SetText(_label_name, "EFacadeSlot_slot_UnEquip");
            UIUtils.SetActive(_obj_lock, false);
        }

        else
        {
            Refresh();
        }       
    }
    public void Refresh()
    {
        FacadeAttrInfo _info = _curCar.GetFacadeAttrInfo(_curWeapon.iFacadeId);

        TableFacadeEquipmentData _curData = _info.FacadeEquipmentDefineData;

        // Without table data the row logs and stops, so the icon and name from its earlier
        // contents stay.
        if (_curData == null)
        {
            CAppLogPrint.DebugFormat("UIAppearBaptizeItem facadeData is null!");
            return;
        }
        UIUtils.SetData(_icon_equip, _curData._strEquipIconID);
        UIUtils.SetText(_label_name, _curData._strNameKey);

        // Zero or negative iEconomicValue hides the lock and shows the pref value from
        // GetPr(true); a positive value shows the lock instead.
        if (_curWeapon.iEconomicValue <= 0)
        {
            UIUtils.SetActive(_obj_lock, false);
            UIUtils.SetText(_label_pref, Language.ValueForKey("EFacadeSlot_slot_pref", _info.GetPr(true)));
            UIUtils.SetActive(_label_pref, true);

        }
        else
        {
            UIUtils.SetActive(_obj_lock, true);
        }   
    }

    public void SetSelected(bool state)
    {
        bSelect = state;
        UIUtils.SetActive(_obj_selected, state);
    }


    private void OnClick(GameObject go)
    {
        if (bSelect)
            return;

        if (_selectAction != null)
        {
            // The row does not highlight itself here; the receiver of the weapon decides what gets
            // selected.
            _selectAction(_curWeapon);
        }
    }
}
