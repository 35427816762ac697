/*
 * Shows one guide step that points a hand sprite at a target control and shows a dialog line. The
 * layout is picked from the player's stored operation mode: key buttons, steering wheel, or a
 * fallback press area. OnInit must run first, because it resolves every child object and wires the
 * white_rec press area. After Show, presses on white_rec go to the caller's callback together with
 * the resolved target. Clear sends a release for any press still held, then hides the component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Guide_ThrumbTextAndTex : ComponentBase
{
    public Guide_ThrumbTextAndTex(Transform tranf)
		: base(tranf)
    {
    }

    private UILabel _label_notice = null;
    private GameObject _obj_white = null;
    private GameObject _obj_target = null;
    private GameObject _obj_one_left = null;
    private GameObject _obj_one_right = null;
    private GameObject _obj_key_thrumb = null;
    private GameObject _obj_stop = null;
    private GameObject _obj_thrumb = null;
    private GameObject _obj_wheel_thrumb_left = null;
    private GameObject _obj_wheel_thrumb_right = null;
    private Table_Guide _guide = null;
    private List< Table_Dialog> _listDialog = null;
    private Action<GameObject, bool> _action = null;
    /// <summary>
    /// True while white_rec is held down. It is only updated when a callback is set. Clear reads it
    /// so it can send one release if the guide closes mid-press.
    /// </summary>
    private bool state = false;
    private GameObject _obj_left = null;
    private GameObject _obj_right = null;
    private GameObject _obj_txt = null;
    /// <summary>
    /// Fills every field that Show and Clear use. white_rec is the only piece given an input
    /// handler, so presses elsewhere in this component reach no callback.
    /// </summary>
    protected override void OnInit()
    {
        //--插入的底图
        _obj_txt = UIUtils.FindGameObectByChild(transform, "text");
        _label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "text/label_text");
        
        //--长按版
        _obj_white = UIUtils.FindGameObectByChild(transform, "white_rec");
        _obj_left = UIUtils.FindGameObectByChild(transform, "stop/lefta");
        _obj_right = UIUtils.FindGameObectByChild(transform, "stop/righta");
        _obj_stop = UIUtils.FindGameObectByChild(transform, "stop");
        _obj_thrumb = UIUtils.FindGameObectByChild(transform, "thrumb");

        //--单点版
        _obj_one_left = UIUtils.FindGameObectByChild(transform, "operate/left");
        _obj_one_right = UIUtils.FindGameObectByChild(transform, "operate/right");
        _obj_key_thrumb = UIUtils.FindGameObectByChild(transform, "thrumb_key");


        //--方向盘版
        _obj_wheel_thrumb_left = UIUtils.FindGameObectByChild(transform, "wheel_thrumb/effect_2");
        _obj_wheel_thrumb_right = UIUtils.FindGameObectByChild(transform, "wheel_thrumb/effect_1");

        // white_rec starts visible here. Show hides it again in every layout except the fallback
        // one.
        UIUtils.SetActive(_obj_white, true);
        UIEventListener.Get(_obj_white.gameObject).onPress = OnBreakPress;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _action = null;
        _label_notice = null;
        _obj_target = null;
        _obj_key_thrumb = null;
        _obj_one_right = null;
        _obj_one_left = null;
        _obj_stop = null;
        _obj_thrumb = null;
        _obj_wheel_thrumb_left = null;
        _obj_wheel_thrumb_right = null;
        _obj_txt = null;
    }

    /// <summary>
    /// Show first hides every piece and shows the text panel. It then resolves the target and lays
    /// out one variant by mode. If the target or a needed button is missing, it sets the error flag
    /// and returns before the dialog text is filled, and the pieces enabled so far stay as they
    /// are.
    /// </summary>
    public void Show(Table_Guide guide, Action<GameObject, bool> action)
    {
        _guide = guide;
        _action = action;

        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        UIUtils.SetActive(_obj_one_left, false);
        UIUtils.SetActive(_obj_one_right, false);
        UIUtils.SetActive(_obj_thrumb, false);
        UIUtils.SetActive(_obj_white, false);
        UIUtils.SetActive(_obj_key_thrumb, false);
        UIUtils.SetActive(_obj_wheel_thrumb_left, false);
        UIUtils.SetActive(_obj_wheel_thrumb_right, false);
        UIUtils.SetActive(_obj_txt, true);

        // sObjUrl is a full hierarchy path. GameObject.Find returns only active objects, so a
        // hidden target counts as missing.
        _obj_target = GameObject.Find(_guide.sObjUrl);
        if (_obj_target == null)
        {
            GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
            return;
        }
        // Read from player prefs with 0 as the fallback, so a player who never chose a mode is
        // handled as mode value 0.
        EOperationMode OperateMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        // The hand sits on the target and a second hand marks the Mode_2 left or right button. The
        // drift-begin event is posted only after that button is found.
        if (OperateMode == EOperationMode.AutoAcce)//兼容玩家使用旧操作方式时的引导
        {
            UIUtils.SetActive(_obj_thrumb, true);
            UIUtils.SetActive(_obj_white, false);
            UIUtils.SetActive(_obj_key_thrumb, true);
            _obj_thrumb.transform.position = _obj_target.transform.position;
            Quaternion _quaternion = new Quaternion();
            // The configured rotation is cut to whole degrees around Z, so 45.7 becomes 45.
            _quaternion.eulerAngles = new Vector3(0f, 0f, (int)guide.fThrumbRotation);
            _obj_thrumb.transform.localRotation = _quaternion;
            if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
            {
                GameObject goLeftKey = GameObject.Find("UI Root/UIFightPanel/bottom/mode/Mode_2/Left/Left/Btn_Left");
                if (goLeftKey == null)
                {
                    GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
                    return;
                }
                _obj_key_thrumb.transform.position = goLeftKey.transform.position;
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginLeftDrift);
            }
            else if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right)
            {
                GameObject goRightKey = GameObject.Find("UI Root/UIFightPanel/bottom/mode/Mode_2/Left/Left/Btn_Right");
                if (goRightKey == null)
                {
                    GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
                    return;
                }
                _obj_key_thrumb.transform.position = goRightKey.transform.position;
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginRightDrift);
            }
        }
        else if (OperateMode == EOperationMode.Wheel)
        {
            UIUtils.SetActive(_obj_thrumb, true);
            UIUtils.SetActive(_obj_white, false);
            _obj_thrumb.transform.position = _obj_target.transform.position;
            Quaternion _quaternion = new Quaternion();
            _quaternion.eulerAngles = new Vector3(0f, 0f, (int)guide.fThrumbRotation);
            _obj_thrumb.transform.localRotation = _quaternion;
            if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
            {
                UIUtils.SetActive(_obj_wheel_thrumb_left, true);
                GameObject goLeftKey = GameObject.Find("UI Root/UIFightPanel/bottom/mode/Mode_3/Left/Left/Steer");
                if (goLeftKey == null)
                {
                    GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
                    return;
                }
                _obj_wheel_thrumb_left.transform.position = goLeftKey.transform.position;
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginLeftDrift);
            }
            else if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right)
            {
                UIUtils.SetActive(_obj_wheel_thrumb_right, true);
                GameObject goRightKey = GameObject.Find("UI Root/UIFightPanel/bottom/mode/Mode_3/Left/Left/Steer");
                if (goRightKey == null)
                {
                    GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
                    return;
                }
                _obj_wheel_thrumb_right.transform.position = goRightKey.transform.position;
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginRightDrift);
            }
        }
        else
        {
            UIUtils.SetActive(_obj_thrumb, true);
            UIUtils.SetActive(_obj_white, true);
            _obj_white.transform.localPosition = new Vector3(-282f, 0f, 0f);
            _obj_thrumb.transform.position = _obj_white.transform.position;
            Quaternion _quaternion = new Quaternion();
            _quaternion.eulerAngles = new Vector3(0f, 0f, (int)guide.fThrumbRotation);
            _obj_thrumb.transform.localRotation = _quaternion;
            if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Left)
            {
                UIUtils.SetActive(_obj_one_left, true);
            }
            else if (_guide.iExtraMark == (int)EExtraMarkType.Pause_Drift_Right)
            {
                UIUtils.SetActive(_obj_one_right, true);
            }
        }

        // Only the first dialog entry is shown, localized and wrapped in an NGUI colour tag. An
        // empty list leaves the label's earlier text.
        _listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);
        if (_listDialog.Count > 0)
        {
            UIUtils.SetText(_label_notice, string.Format("[bed4de]{0}[-]", Language.ValueForKey(_listDialog[0].sDialogId)));
        }

        if (string.IsNullOrEmpty(_guide.sObjUrl))
        {
            GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
            return;
        }
    }

    /// <summary>
    /// Forwards the white_rec press and release to the caller, passing the resolved target rather
    /// than the pressed object. Both branches call the callback the same way; only the stored state
    /// differs.
    /// </summary>
    private void OnBreakPress(GameObject go, bool state)
    {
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

    public void Clear()
    {
        // If a press is still held, one release is sent first so the caller is not left in its
        // pressed state. This release passes _obj_white as the object, not the target.
        if (state)
        {
            state = false;
            _action(_obj_white, false);
        }
        // The whole component is hidden and its guide data dropped, so Show must be called again
        // before reuse.
        UIUtils.SetActive(gameObject, false);

        _guide = null;
        _listDialog = null;
    }
}
