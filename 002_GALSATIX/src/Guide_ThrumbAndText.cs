/*
 * Shows a nitrogen-boost hint. Show resets the hint objects and fills the info label from the
 * first dialog row. It then finds the target named by sObjUrl, rotates the thumb, and places it on
 * the target or on the white press area depending on the operation mode. Finally it reveals the
 * N2o or perfect-N2o marker according to iExtraMark. Presses on the white area go to
 * OnNitrogenPress, which forwards the target and the press state to the callback and drops the
 * callback on release.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Guide_ThrumbAndText : ComponentBase
{
    private UILabel _label_info;
    private Transform _thrumbPos;
    private GameObject _obj_white;
    private GameObject _obj_target;
    private GameObject _obj_tap;
    private GameObject _obj_N2o;
    private GameObject _obj_N2oPerfect;

    private Table_Guide _guide;
    private List<Table_Dialog> _listDialog;
    /// <summary>
    /// Receives the target and the press state. It is set to null after the first release.
    /// </summary>
    private Action<GameObject, bool> _action;

    public Guide_ThrumbAndText(Transform tranf)
        : base(tranf)
    {

    }

    /// <summary>
    /// 销毁数据,所有引用置为空.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _listDialog = null;
        _guide = null;
        _action = null;
        _obj_tap = null;
        _label_info = null;
        _thrumbPos = null;
        _obj_white = null;
        _obj_target = null;
        _obj_N2oPerfect = null;
        _obj_N2o = null;
    }

    protected override void OnInit()
    {
        _label_info = UIUtils.FindComponentByChild<UILabel>(transform, "text/label_text");

        _thrumbPos = UIUtils.FindComponentByChild<Transform>(transform, "thrumb");
        _obj_white = UIUtils.FindGameObectByChild(transform, "white_rec");
        _obj_tap = UIUtils.FindGameObectByChild(transform, "tap");
        _obj_N2o = UIUtils.FindGameObectByChild(transform, "N2o");
        _obj_N2oPerfect = UIUtils.FindGameObectByChild(transform, "N2o_perfact");
        // Hooked up once in OnInit. Each Show only replaces _action, which is what the handler
        // calls.
        UIEventListener.Get(_obj_white.gameObject).onPress = OnNitrogenPress;
    }

    public void Show(Table_Guide guide,Action<GameObject, bool> action)
    {
        // The white area and thumb are shown, and the tap and N2o markers are hidden, at the start
        // of each Show.
        UIUtils.SetActive(_obj_white, true);
        UIUtils.SetActive(_thrumbPos, true);
        UIUtils.SetActive(_obj_tap, false);
        UIUtils.SetActive(_obj_N2o, false);
        UIUtils.SetActive(_obj_N2oPerfect, false);

        _guide = guide;
        _action = action;

        _listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);
        if (_listDialog != null && _listDialog.Count > 0)
        {
            // Set before the path checks, so the text still appears when the target lookup fails.
            UIUtils.SetData(_label_info, Language.ValueForKey(_listDialog[0].sDialogId));
        }

        // On these returns the thumb keeps its previous rotation and position, and no N2o marker
        // is shown.
        if (string.IsNullOrEmpty(_guide.sObjUrl))
        {
            GuideStatic._eGuideError = EGuideError.GuideThrumbAndText;
            return;
        }

        _obj_target = GameObject.Find(_guide.sObjUrl);
        if (_obj_target == null)
        {
            GuideStatic._eGuideError = EGuideError.GuideThrumbAndText;
            return;
        }

        Quaternion qua = new Quaternion();
        qua.eulerAngles = new Vector3(0, 0, (int)guide.fThrumbRotation);
        _thrumbPos.transform.localRotation = qua;
        EOperationMode mode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
        // AutoAcce and Wheel both put the thumb on the target. Every other mode puts it on the
        // white press area.
        if (mode == EOperationMode.AutoAcce)
        {
            _thrumbPos.position = _obj_target.transform.position;
        }
        else if (mode == EOperationMode.Wheel)
        {
            _thrumbPos.position = _obj_target.transform.position;
        }
        else
        {
            _thrumbPos.position = _obj_white.transform.position;
        }

        // Only the N2O release and perfect marks show a marker. Any other mark leaves both hidden.
        if (guide.iExtraMark == (int)EExtraMarkType.Pause_N2O_Release)
        {
            UIUtils.SetActive(_obj_N2o, true);
        }
        else if (guide.iExtraMark == (int)EExtraMarkType.Pause_N2O_Prefact)
        {
            UIUtils.SetActive(_obj_N2oPerfect, true);
        }
    }

    public void Clear()
    {
        UIUtils.SetActive(gameObject, false);
        _guide = null;
        _listDialog = null;
    }

    private void OnNitrogenPress(GameObject go, bool state)
    {
        // A press forwards true. A release forwards false and then drops the callback, so later
        // presses do nothing until the next Show.
        if (_action != null)
        {
            if (state)
            {
                _action(_obj_target, state);
            }
            else
            {
                _action(_obj_target, state);
                _action = null;
            }
        }
    }
}
