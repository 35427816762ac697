/*
 * Shows a turning hint while the game is paused. Show hides every hint object, then chooses one
 * from the saved operation mode and the guide's iExtraMark. In most modes it rotates a thumb
 * marker, places it on the scene object named by sObjUrl and posts a begin-turn event. It then
 * fills the notice label from the first dialog row and starts a one-second timer that passes the
 * guide to GuideStatic.SetWaitingRotationDevice. Clear hides the view and closes that timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Guide_TextAndTexture :ComponentBase {
	
	
    private UILabel _label_notice;
    private GameObject _obj_left;
    private GameObject _obj_right;
    private GameObject _obj_Key_left;
    private GameObject _obj_Key_right;
    private GameObject _obj_Key_Thrumb;
    private GameObject _obj_wheel_Thrumb_left;
    private GameObject _obj_wheel_Thrumb_right;
    private List<Table_Dialog> _listDialog;
    private Table_Guide _curGuide;

    /// <summary>
    /// Holds the timer started in Show so that Clear can close it.
    /// </summary>
    private vp_Timer.Handle _handel;

    public Guide_TextAndTexture(Transform tranf)
     : base(tranf)
    {

    }

    protected override void OnInit()
    {
		_label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "text/label_text");
		_obj_left = UIUtils.FindGameObectByChild(transform, "left");
		_obj_right = UIUtils.FindGameObectByChild(transform, "righta");
        _obj_Key_Thrumb = UIUtils.FindGameObectByChild(transform, "thrumb");
        _obj_wheel_Thrumb_left = UIUtils.FindGameObectByChild(transform, "wheel_thrumb/effect_1");
        _obj_wheel_Thrumb_right = UIUtils.FindGameObectByChild(transform, "wheel_thrumb/effect_2");
    }


    /// <summary>
    /// 销毁数据,所有引用置为空.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _label_notice = null;
        _obj_Key_Thrumb = null;
        _obj_wheel_Thrumb_left = null;
        _obj_wheel_Thrumb_right = null;
    }

    public void Show(Table_Guide guide)
    {
        _curGuide = guide;

        // Everything is hidden first, so at most one hint object is visible after Show.
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        UIUtils.SetActive(_obj_Key_Thrumb, false);
        UIUtils.SetActive(_obj_wheel_Thrumb_left, false);
        UIUtils.SetActive(_obj_wheel_Thrumb_right, false);

        // The mode is read from player prefs and falls back to 0 when no value is stored.
        EOperationMode emode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);

        // In AutoAcceNoUI mode only the left or right arrow object is shown. No thumb is placed
        // and no event is posted.
        if (emode == EOperationMode.AutoAcceNoUI)
        {
            if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Left)
            {
                UIUtils.SetActive(_obj_left, true);
            }
            else if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Right)
            {
                UIUtils.SetActive(_obj_right, true);
            }
        }
        else
        {
            // The key thumb is the default. Wheel mode swaps in the left or right wheel effect for
            // turn guides, and any other iExtraMark keeps the key thumb.
            GameObject thumb = _obj_Key_Thrumb;
            if (emode == EOperationMode.Wheel)
            {
                if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Left)
                {
                    thumb = _obj_wheel_Thrumb_left;
                }
                else if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Right)
                {
                    thumb = _obj_wheel_Thrumb_right;
                }
            }
            

            UIUtils.SetActive(thumb, true);

            Quaternion qua = new Quaternion();
            // The rotation is truncated to whole degrees around z. For example, 45.7 becomes 45.
            qua.eulerAngles = new Vector3(0, 0, (int)_curGuide.fThrumbRotation);
            thumb.transform.localRotation = qua;

            // An empty path and a missing object set different error codes. Both return before the
            // label text and the timer are set.
            if (string.IsNullOrEmpty(guide.sObjUrl))
            {
                GuideStatic._eGuideError = EGuideError.GuideThrumbTextTexture;
                return;
            }

            GameObject go = GameObject.Find(guide.sObjUrl);
            if (go == null)
            {
                GuideStatic._eGuideError = EGuideError.GuideThrumbAndText;
                return;
            }

            // Copies the world position, so the thumb sits over the target wherever the target is
            // in the hierarchy.
            thumb.transform.position = go.transform.position;

            if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Left)
            {
                // The begin-turn event is posted only for the two turn marks.
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginLeftTurn, null);
            }
            else if (_curGuide.iExtraMark == (int)EExtraMarkType.Pause_Turn_Right)
            {
                EventManager.PostEvent(eEventDefine.EventType_Guide_BeginRightTurn, null);
            }
        }

        _listDialog = TableInit.Dialog.GetListDialog(_curGuide.iTextId);
        if (_listDialog != null && _listDialog.Count > 0)
        {
            // Only the first dialog row is used, as the notice text.
            _label_notice.text = Language.ValueForKey(_listDialog[0].sDialogId);
        }

        // After 1 second, the guide stored in _curGuide at that moment is handed to
        // GuideStatic.SetWaitingRotationDevice.
        _handel = GlobalUI.OpenTimer(1.0f, () => { GuideStatic.SetWaitingRotationDevice(_curGuide); });
    }

    public void Clear()
    {
        UIUtils.SetActive(gameObject, false);
        _curGuide = null;
        _listDialog = null;
        // Closes the timer started in Show.
        GlobalUI.CloseTimer(_handel);
    }
}
