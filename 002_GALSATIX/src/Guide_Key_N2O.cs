/*
 * Keyboard nitro prompt: Show hides both nitro hints, then shows N2o for the Warn mark or
 * N2o_perfact for Warn1, and stores the step and callback.
 */
using System;
using UnityEngine;

public class Guide_Key_N2O : ComponentBase
{
    private GameObject _obj_N2o;
    private GameObject _obj_N2oPerfect;

    private Table_Guide _guide;
    private Action<GameObject, bool> _action;

    public Guide_Key_N2O(Transform tranf)
        : base(tranf)
    {

    }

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

        // Both hints are hidden first, so a mark other than Warn or Warn1 leaves neither one
        // visible.
        UIUtils.SetActive(_obj_N2o, false);
        UIUtils.SetActive(_obj_N2oPerfect, false);

        if(guide.iExtraMark == (int)eGuideMark.Warn)
        {
            UIUtils.SetActive(_obj_N2o, true);
        }
        else if(guide.iExtraMark == (int)eGuideMark.Warn1)
        {
            UIUtils.SetActive(_obj_N2oPerfect, true);
        }
    }
}
