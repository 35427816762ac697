/*
 * Keyboard drift overlay: Show reveals one of two arrows by iExtraMark, stores a callback and
 * finds the scene object named by sObjUrl, and OnBreakPress passes press state and that object to
 * the callback.
 */
using UnityEngine;
using System;

public class Guide_Key_Drift : ComponentBase
{
    private GameObject _obj_left;
    private GameObject _obj_right;
    private GameObject _obj_target;

    private Table_Guide _guide;
    private Action<GameObject, bool> _action;

    private bool state;

    public Guide_Key_Drift(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _guide = null;
        _action = null;
        _obj_left = null;
        _obj_right = null;
        _obj_target = null;
    }

    protected override void OnInit()
    {
        // Only the two arrows are looked up; Show touches no other children.
        _obj_right = UIUtils.FindGameObectByChild(transform, "stop/righta");
        _obj_left = UIUtils.FindGameObectByChild(transform, "stop/lefta");
    }

    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {
        _guide = guide;
        _action = action;

        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        // Uses the ReverseLeft and ReverseRight marks, not the Operate marks that Guide_Drift
        // uses; other marks hide both arrows.
        if (_guide.iExtraMark == (int)eGuideMark.ReverseLeft)
        {
            UIUtils.SetActive(_obj_left, true);
        }
        else if (_guide.iExtraMark == (int)eGuideMark.ReverseRight)
        {
            UIUtils.SetActive(_obj_right, true);
        }

        // A name that matches no object leaves the target null, and presses are then ignored.
        _obj_target = GameObject.Find(_guide.sObjUrl);
    }

    /// <summary>
    /// Needs both a target and a callback; press and release make the same call.
    /// </summary>
    private void OnBreakPress(GameObject go, bool state)
    {
        if (_obj_target == null)
            return;

        if (_action != null)
        {
            this.state = state;
            if (state)
                _action(_obj_target, state);
            else
            {
                _action(_obj_target, state);
            }
        }
    }
}
