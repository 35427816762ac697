/*
 * Shows a drift arrow for a wheel-mode guide step and keeps the step's target and callback. Show
 * hides both arrows, enables one based on iExtraMark, then resolves the target by scene path.
 * OnBreakPress forwards a press state to the callback with that target and does nothing while the
 * target is null.
 */
using UnityEngine;
using System;

public class Guide_Wheel_Drift : ComponentBase
{

    public Guide_Wheel_Drift(Transform tranf)
		: base(tranf)
    {
    }
    private GameObject _obj_left = null;
    private GameObject _obj_right = null;
    private GameObject _obj_target = null;
    private Table_Guide _guide = null;
    private Action<GameObject, bool> _action = null;
    private bool state = false;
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
        _obj_right = UIUtils.FindGameObectByChild(transform, "stop/righta");
        _obj_left = UIUtils.FindGameObectByChild(transform, "stop/lefta");
    }

    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {
        _guide = guide;
        _action = action;

        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);

        // A raw mark of 55 enables the right arrow and 56 the left; any other value shows neither.
        if (_guide.iExtraMark == 55)
        {
            UIUtils.SetActive(_obj_right, true);
        }
        else if (_guide.iExtraMark == 56)
        {
            UIUtils.SetActive(_obj_left, true);
        }
        // The target is looked up after the arrows are set. A missing target still shows the arrow
        // but leaves _obj_target null, which makes OnBreakPress return early.
        _obj_target = GameObject.Find(_guide.sObjUrl);
    }

    private void OnBreakPress(GameObject go, bool state)
    {
        if (_obj_target == null)
            return;

        if (_action != null)
        {
            this.state = state;
            if (state)
            {
                _action(_obj_target, state);
            }
            else
            {
                _action(_obj_target, state);
            }
        }
    }

}
