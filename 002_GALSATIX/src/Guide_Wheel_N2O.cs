/*
 * Shows one of two nitro hints for a wheel-mode guide step. Show hides both, then enables N2o for
 * Wheel_N2O_Relese or N2o_perfact for Wheel_N2O_Prefact, and stores the guide and callback. Any
 * other iExtraMark leaves both hidden, and OnInit must have run so the two objects are resolved.
 */
using UnityEngine;
using System;

public class Guide_Wheel_N2O : ComponentBase
{
    public Guide_Wheel_N2O(Transform tranf)
		: base(tranf)
    {
    }

    private GameObject _obj_N2o = null;
    private GameObject _obj_N2oPerfect = null;
    private Table_Guide _guide = null;
    private Action<GameObject, bool> _action = null;
    protected override void OnInit()
    {
        _obj_N2o = UIUtils.FindGameObectByChild(transform, "N2o");
        _obj_N2oPerfect = UIUtils.FindGameObectByChild(transform, "N2o_perfact");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _action = null;
        _guide = null;
        _obj_N2o = null;
        _obj_N2oPerfect = null;
    }

    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {  
        _guide = guide;
        _action = action;
        UIUtils.SetActive(_obj_N2o, false);
        UIUtils.SetActive(_obj_N2oPerfect, false);
        if (guide.iExtraMark == (int)EExtraMarkType.Wheel_N2O_Relese)
        {
            UIUtils.SetActive(_obj_N2o, true);
        }
        else if (guide.iExtraMark == (int)EExtraMarkType.Wheel_N2O_Prefact)
        {
            UIUtils.SetActive(_obj_N2oPerfect, true);
        }
    }
}
