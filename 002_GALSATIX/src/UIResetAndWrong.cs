/*
 * Drives the start countdown, the wrong-way warning and the reset-car button for the viewed
 * character. OnCountDown shows a number sprite or "go", plays a tween group and turns on a
 * matching effect object. Update must be called every frame; it polls for a stalled car and shows
 * the reset button. When the button is shown, a reset is scheduled after a delay read from the
 * constants table. OpenWrongWay sets IsShowWarn, which stops that polling until CloseWrongWay
 * runs. The isReset flag makes sure a stall schedules only one reset, and Hide cancels a reset
 * that is pending.
 */
using UnityEngine;

public class UIResetAndWrong : ComponentBase {
    private GameObject _obj_WrongWay;
    private GameObject _obj_ResetCar;
    private GameObject _obj_timer;
    private UIPlayTween _playTween;
    private UISprite _icon_CountDown;
    private GameObject _obj_go;
    private bool IsShowWarn;
    private Character mySelf;
    private vp_Timer.Handle _handle;
    private InGamingControl _inControl;
    private GameObject _obj_daojishi_ef;
    private GameObject[] _arr_daojishi_ef;

    public UIResetAndWrong(Transform tranf):base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        Hide();
        mySelf = null;
        _inControl = null;
        _handle = null;
        for (int i = 0, length = _arr_daojishi_ef.Length; i < length; i++)
        {
            _arr_daojishi_ef[i] = null;
        }
        _arr_daojishi_ef = null;
    }

    protected override void OnInit()
    {
        _obj_WrongWay = UIUtils.FindGameObectByChild(transform, "WrongWay");
        _obj_ResetCar = UIUtils.FindGameObectByChild(transform, "Btn_ResetCar");
        _obj_timer = UIUtils.FindGameObectByChild(transform, "timer");
        _playTween = UIUtils.GetCustomComponent<UIPlayTween>(_obj_timer);
        _icon_CountDown = UIUtils.FindComponentByChild<UISprite>(transform, "timer/number/label_Timer");
        _obj_go = UIUtils.FindGameObectByChild(transform, "timer/go");
        _inControl = ControlManager.GetControl<InGamingControl>();
        // The viewed character is captured once here; later checks and resets all act on this
        // object.
        mySelf = _inControl.sceneModel.LookCharacter;

        _obj_go.SetActive(false);
        _obj_WrongWay.SetActive(false);
        _obj_ResetCar.SetActive(false);
        _icon_CountDown.spriteName = string.Empty;
        _obj_daojishi_ef = GlobalUI.LoadUIFX(gameObject, "fx_daojishi_ef");
        // Index 0 holds the "go" effect and indices 1 to 3 hold the numbered ones, so OnCountDown
        // can index this array directly by its count.
        _arr_daojishi_ef = new GameObject[4];
        _arr_daojishi_ef[0] = UIUtils.FindGameObectByChild(_obj_daojishi_ef.transform, "go");
        _arr_daojishi_ef[1] = UIUtils.FindGameObectByChild(_obj_daojishi_ef.transform, "1.");
        _arr_daojishi_ef[2] = UIUtils.FindGameObectByChild(_obj_daojishi_ef.transform, "2.");
        _arr_daojishi_ef[3] = UIUtils.FindGameObectByChild(_obj_daojishi_ef.transform, "3.");
        _obj_daojishi_ef.SetActive(true);
        for (int i = 0, length = _arr_daojishi_ef.Length; i < length; i++)
        {
            if (_arr_daojishi_ef[i] != null)
            {
                _arr_daojishi_ef[i].SetActive(false);
            }
        }
        // A delay of 0 or less makes a stall reset the car immediately instead of after a timer.
        fResetTime = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.CONSTANT_RESET_CAR);
        isReset = false;
    }
    public void HideCountDown()
    {
        UIUtils.SetActive(_obj_timer, false);
    }

    /// <summary>
    /// Expects num from 0 to 3. Positive values show a number sprite, so 3 becomes "start_num03",
    /// and play tween group 10. Zero shows the "go" object and plays group 11.
    /// </summary>
    public void OnCountDown(int num)
    {
        TweenUtils.Reset(_obj_timer.transform, -1);
        if (num > 0)
        {
            UIUtils.SetSprite(_icon_CountDown, "start_num" + num.ToString("00"), true);
            UIUtils.SetActive(_obj_timer, true);
            _playTween.Play(10, true);
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_countdown);
        }
        else
        {
            UIUtils.SetActive(_obj_go, true);
            _playTween.Play(11, true);
        }
        UIUtils.SetActive(_arr_daojishi_ef[num], true);
    }

    /// <summary>
    /// This component has no per-frame hook of its own; the stall check runs only when the owner
    /// calls this method.
    /// </summary>
    public void Update()
    {
        CheckCarUnmovingTime();
    }

    public override void Hide()
    {
        if (_handle != null)
            _handle.Cancel();
        isReset = false;
    }

    public void OpenWrongWay()
    {
        if (mySelf.InitRoleData.isObserver)
        {
            return;
        }
        // Unlike the other checks, this one casts the character to Character_Me. While the
        // character is in its horizontal roll state, any warning that is showing is closed instead
        // of shown.
        if ((mySelf as Character_Me)._bHorizontolRollState)
        {
            CloseWrongWay();
            return;
        }
        UIUtils.SetActive(_obj_ResetCar, false);
        UIUtils.SetActive(_obj_WrongWay, true);
        IsShowWarn = true;
    }

    /// <summary>
    /// Replaces the warning with the reset button and schedules the reset in the same way a stall
    /// does.
    /// </summary>
    public void WarnToReset()
    {
        UIUtils.SetActive(_obj_WrongWay, false);
        UIUtils.SetActive(_obj_ResetCar, true);
        OnResetCar();
    }
    public void CloseWrongWay()
    {
        IsShowWarn = false;
        UIUtils.SetActive(_obj_WrongWay, false);
        UIUtils.SetActive(_obj_ResetCar, false);
    }
    
    private void CheckCarUnmovingTime()
    {
        // While the wrong-way warning is up, the stall check is paused so it cannot hide or show
        // the reset button itself.
        if (IsShowWarn)
            return;
        if (GuideStatic.IsGuideMark(25) || GuideStatic.IsGuideMark(28))//25行李箱和28并车引导期间不显示此按钮
            return;
        if (mySelf.IsObserver())
        {
            return;
        }
        // Hiding the button here does not cancel a reset that is already scheduled; only Hide does
        // that.
        if (mySelf.GetCurSpeed() > 15)
        {
            UIUtils.SetActive(_obj_ResetCar, false);
            return;
        }

        // After more than 3 units of unmoving time, the check runs again on every frame, but the
        // isReset guard in OnResetCar means only one reset is scheduled.
        if (mySelf._carControl.GetRenderCar()._carPhysics.UnmovingTime > 3)
        {
            UIUtils.SetActive(_obj_ResetCar, true);
            OnResetCar();
        }
        else
        {
            UIUtils.SetActive(_obj_ResetCar, false);
        }
    }
    private void OnResetCar()
    {
        // A reset is already pending, so repeated calls from the per-frame check are ignored.
        if (isReset)
        {
            return;
        }
        isReset = true;
        if (fResetTime <= 0)
        {
            ResetCarTmp();
        }
        else {
            // The timer is started with a handle, so Hide can cancel it.
            if (_handle == null)
                _handle = new vp_Timer.Handle();
            vp_Timer.In(fResetTime, new vp_Timer.Callback(ResetCarTmp), _handle);
        }
       
    }

    private void ResetCarTmp()
    {
        // Hide clears isReset, so a timer that fires after Hide does nothing.
        if (!isReset)
        {
            return;
        }
        isReset = false;
        mySelf._carControl.OnResetCar();
        // Closing the warning clears IsShowWarn, so stall polling starts again after the reset.
        CloseWrongWay();
    }
    private float _fWrongWayTime;
    private bool isReset = false;
    private float fResetTime = 0;
}
