/*
 * Drives the touch drift overlay. OnInit finds child objects by path once and hides the white
 * rectangle and the thumb key. Show stores the step and a callback, resets visibility so only the
 * stop and operate groups show, reveals the left or right arrow by iExtraMark, and finds the scene
 * object named by sObjUrl. OnBreakPress passes the press state and that object to the stored
 * callback.
 */
using UnityEngine;
using System;
public class Guide_Drift : ComponentBase
{
    private GameObject _obj_white;
    private GameObject _obj_left;
    private GameObject _obj_right;
    private GameObject _obj_target;
    private GameObject _obj_key_left;
    private GameObject _obj_key_right;
    private GameObject _obj_stop;
    private GameObject _obj_thrumb;

    private GameObject _obk_key_thrumb;
    private GameObject _obj_operate;
    private GameObject _obj_txt;

    /// <summary>
    /// Step being shown, set by Show.
    /// </summary>
    private Table_Guide _guide;
    /// <summary>
    /// Callback that receives the target object and whether it is pressed.
    /// </summary>
    private Action<GameObject, bool> _action;

    /// <summary>
    /// Last press state passed through OnBreakPress.
    /// </summary>
    private bool state;

    public Guide_Drift(Transform tranf)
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
        _obj_white = null;
        _obj_target = null;
        _obj_key_left = null;
        _obj_key_right = null;

        _obj_stop = null;
        _obj_thrumb = null;
        _obk_key_thrumb = null;
        _obj_operate = null;
        _obj_txt = null;
    }

    /// <summary>
    /// Paths are relative to this component's transform and are looked up once, so Show depends on
    /// OnInit having run.
    /// </summary>
    protected override void OnInit()
    {
        _obj_white = UIUtils.FindGameObectByChild(transform, "white_rec");

        _obj_right = UIUtils.FindGameObectByChild(transform, "stop/righta");
        _obj_left = UIUtils.FindGameObectByChild(transform, "stop/lefta");

        _obj_stop = UIUtils.FindGameObectByChild(transform, "stop");
        _obj_thrumb = UIUtils.FindGameObectByChild(transform, "thrumb");

        _obj_operate = UIUtils.FindGameObectByChild(transform, "operate");
        _obj_key_left = UIUtils.FindGameObectByChild(transform, "operate/left");
        _obj_key_right = UIUtils.FindGameObectByChild(transform, "operate/right");

        _obk_key_thrumb = UIUtils.FindGameObectByChild(transform, "thrumb_key");
        _obj_txt = UIUtils.FindGameObectByChild(transform, "text");

        UIUtils.SetActive(_obj_white, false);
        UIUtils.SetActive(_obk_key_thrumb, false);
    }

    /// <summary>
    /// Everything is reset before the arrows are revealed, so an arrow from an earlier step does
    /// not stay visible.
    /// </summary>
    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {
        _guide = guide;
        _action = action;
        UIUtils.SetActive(_obj_white, false);
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        UIUtils.SetActive(_obj_key_left, false);
        UIUtils.SetActive(_obj_key_right, false);
        UIUtils.SetActive(_obj_stop, true);
        UIUtils.SetActive(_obj_thrumb, false);
        UIUtils.SetActive(_obj_operate, true);
        UIUtils.SetActive(_obj_txt, false);
        // OperateLeft shows stop/lefta and OperateRight shows stop/righta; any other mark shows
        // neither.
        if (_guide.iExtraMark == (int)eGuideMark.OperateLeft)
        {
            UIUtils.SetActive(_obj_left, true);
        }
        else if (_guide.iExtraMark == (int)eGuideMark.OperateRight)
        {
            UIUtils.SetActive(_obj_right, true);
        }

        // If no object has this name, _obj_target is null and OnBreakPress ignores every press.
        _obj_target = GameObject.Find(_guide.sObjUrl);
    }

    /// <summary>
    /// Does nothing without a target or a callback; otherwise it records the state and makes the
    /// same call for press and release.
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
