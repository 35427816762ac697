/*
 * One attribute row of the tuning panel, pairing the current value in attri_0 with the rolled
 * value in attri_1. Clicking the current item toggles a lock, reported with the row index to the
 * owner's callback, except on row 0. ShowNew compares the rolled attribute's Pr with the stored
 * current one to pick a rise, fall or neutral look.
 */
using System;
using UnityEngine;
public class UICarAdjustWrap : ComponentBase
{
    UICarAdjustItem _old;
    UICarAdjustItem _new;
    Action<int, bool> action;
    int _index;


    UIPlayTween uiPlayTween;
    const int EffectTweenGroup = 6;

    /// <summary>
    /// Current attribute of attri_0; HideOld clears it, so ShowNew then treats the next rolled
    /// value as a rise.
    /// </summary>
    private Table_FacadeEquipmentsAttribute _curAttr;
    private UICarAdjustWrap(Transform tranf)
        : base(tranf)
    {

    }

    public UICarAdjustWrap(Transform tranf,int index)
    {
        // Set before Init, because OnInit reads it to decide whether the row is lockable.
        _index = index;
        Init(tranf);

    }


	public override void ClearDataComponent()
	{
        base.ClearDataComponent();
		_old = null;
		_new = null;
		action = null;
		_curAttr = null;
        uiPlayTween = null;
	}

    protected override void OnInit()
    {
        uiPlayTween = UIUtils.GetCustomComponent<UIPlayTween>(transform);
        _old = new UICarAdjustItem(UIUtils.FindComponentByChild<Transform>(transform, "attri_0"));
        _new = new UICarAdjustItem(UIUtils.FindComponentByChild<Transform>(transform, "attri_1"));
        _new.SetAction(null);
        if (_index != 0)
        {
            _old.SetAction(SetSelected);
        }
        else
        {
           
            _old.SetAction(null);
        }
        _old.Hide();
        _new.Hide();
    }

    public void ShowOld(Table_FacadeEquipmentsAttribute attr,bool bequiped)
    {
        _curAttr = attr;
        float value = GlobalUI.GetEquipAttrFloat(attr._fAttributeValue,attr._eAttributeType);
        float max =  GlobalUI.GetEquipAttrFloat(attr._fAttriMax, attr._eAttributeType);
        // Attribute type values start at 1, so type 1 uses style 0.
        _old.SetStyle((int)attr._eAttributeType - 1, true);
        if (!bequiped || _index == 0)
        {
            _old.HideLock();
        }
        else
        {
            _old.ShowLock();
        }
        _old.Show(value, max);
    }

    public void ShowNew(Table_FacadeEquipmentsAttribute newAttr)
    {
        _new.SetStyle((int)newAttr._eAttributeType - 1, false);
        float value = GlobalUI.GetEquipAttrFloat(newAttr._fAttributeValue, newAttr._eAttributeType);
        //如果之前没有属性
        int compare = 0;
        // No current attribute counts as a rise; a different attribute type gives 0 whatever the
        // Pr values are.
        if (_curAttr == null)
        {
            compare = 1;
        }
        else
        {
            compare = newAttr._iPr.CompareTo(_curAttr._iPr);
            if (newAttr._eAttributeType != _curAttr._eAttributeType)
            {
                compare = 0;
            }
        }
        _new.Show(value,compare); 
        // While a rolled value is shown the lock toggle is hidden, and effect tween group 6 plays.
        _old.HideLock();
        uiPlayTween.Play(EffectTweenGroup, true);
    }

    public void SetAction(Action<int, bool> action)
    {
        this.action = action;
    }

    void SetSelected(bool state)
    {
        if (action != null)
        {
            action(_index, state);
        }
    }

    public void HideNew()
    {
        _new.Hide();
    }
    public void HideOld()
    {
        _old.Hide();
        _curAttr = null;
    }

    public void ResetLock()
    {
        _old.ShowLock(false);
    }
}
