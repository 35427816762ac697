/*
 * Touch nitro guide: OnInit finds the children and starts with tap shown and the white rectangle
 * and thumb hidden; Show hides all of these and both nitro prompts, then reveals N2o for the N2O
 * mark or N2o_perfact for N2OPerfact, and stores the step and callback.
 */
using System;
using UnityEngine;

public class Guide_N2O : ComponentBase
{
    private GameObject _obj_tap;
    private GameObject _obj_white;
    private GameObject _thrumbPos;
    private GameObject _obj_N2o;
    private GameObject _obj_N2oPrefact;

    private Table_Guide _guide;
    private Action<GameObject,bool> _action;

    public Guide_N2O(Transform tranf)
        : base(tranf)
    {

    }

    protected override void OnInit()
    {
        _obj_tap = UIUtils.FindGameObectByChild(transform, "tap");
        _obj_white = UIUtils.FindGameObectByChild(transform, "white_rec");
        _thrumbPos = UIUtils.FindGameObectByChild(transform, "thrumb");

        _obj_N2o = UIUtils.FindGameObectByChild(transform, "N2o");
        _obj_N2oPrefact = UIUtils.FindGameObectByChild(transform, "N2o_perfact");

        // Tap starts visible after init, but every Show call hides it again.
        UIUtils.SetActive(_obj_tap, true);
        UIUtils.SetActive(_obj_white, false);
        UIUtils.SetActive(_thrumbPos, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _action = null;
        _obj_tap = null;
        _obj_white = null;
        _guide = null;
        _obj_N2o = null;
        _obj_N2oPrefact = null;
    }

    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {
        _guide = guide;
        _action = action;

        // Each Show begins with every child hidden, so only the one prompt that matches the mark
        // ends up visible.
        UIUtils.SetActive(_obj_tap, false);
        UIUtils.SetActive(_obj_white, false);
        UIUtils.SetActive(_thrumbPos, false);

        UIUtils.SetActive(_obj_N2o, false);
        UIUtils.SetActive(_obj_N2oPrefact, false);

        if(guide.iExtraMark == (int)eGuideMark.N2O)
        {
            UIUtils.SetActive(_obj_N2o, true);
        }
        else if(guide.iExtraMark == (int)eGuideMark.N2OPerfact)
        {
            UIUtils.SetActive(_obj_N2oPrefact, true);
        }
    }
}
