/*
 * Runs a buttonless driving mode reported as EOperationMode.AutoAcceNoUI. Each frame OnUpdate
 * keeps the throttle at 1, calls SetHorizontalOperationByAcceler, then moves the brake and nitro
 * icons. Brake and nitro are invisible collider areas: a press records the NGUI touch id and shows
 * the icon, and UpdateButtonPosition keeps that icon under the finger while it is held. An icon's
 * sprite is hidden when the finger crosses the screen midline. The nitro icon also appears at
 * nitroPos as a hint once the tank is 75% full, until the first nitro press.
 */
using UnityEngine;

public class UIAutoAcceNotUIMode : UIOperationBase
{
    private GameObject mObj_Brake;
    private GameObject mObj_Nitrogen;
    private GameObject mObj_BrakeCollider;
    private GameObject mObj_NitrogenCollider;

    private UISprite _sprite_Brake;
    private UISprite _sprite_Nitrogen;

    /// <summary>
    /// Touch ids of the finger holding brake and nitro; -1 means no finger is held.
    /// </summary>
    private int LeftTouchId  = -1;
    private int RightTouchId = -1;

    /// <summary>
    /// Holds half the screen width, used as the midline in UpdateButtonPosition.
    /// </summary>
    private float ScreenWidth;

    private Camera uiCamera;

    private Vector2 btnPos;

    private Vector3 localBtnPos;

    private GameObject obj_nitro_press;

    /// <summary>
    /// Local position where the nitro icon is placed while the fill hint is shown.
    /// </summary>
    public Vector3 nitroPos;

    private PlayerAttriModel  playerModel;
    /// <summary>
    /// 我的角色
    /// </summary>
    private Character mySelf;
    private InGamingControl inControl;
    private float fMaxNitrogen;
    private float fVal;
    private bool bClickNitro;

    public int N2oTipGuideId;

    #region 重写方法

    public override void OnInit()
    {
        ScreenWidth = NGUITools.screenSize.x / 2;
        // Camera of this panel's layer, used to turn touch screen positions into world positions
        // for the icons.
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        mObj_Brake          = UIUtils.FindGameObectByChild(transform, "Brake");
        mObj_Nitrogen       = UIUtils.FindGameObectByChild(transform, "Nitrogen");
        mObj_BrakeCollider  = UIUtils.FindGameObectByChild(transform, "BrakeCollider");
        mObj_NitrogenCollider=UIUtils.FindGameObectByChild(transform, "NitrogenCollider");

        _sprite_Brake       = UIUtils.FindComponentByChild<UISprite>(transform, "Brake");
        _sprite_Nitrogen    = UIUtils.FindComponentByChild<UISprite>(transform, "Nitrogen");

        obj_nitro_press = UIUtils.FindGameObectByChild(transform, "Nitrogen/icon_press");
        UIEventListener.Get(mObj_BrakeCollider).onPress = OnBrake_Press;
        UIEventListener.Get(mObj_NitrogenCollider).onPress = OnNitrogen_Press;

        GlobalUI.LoadUIFX(obj_nitro_press, "fx_danqianxia01_ef");

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        mySelf = inControl.sceneModel.LookCharacter;
        fMaxNitrogen = mySelf.GetMaxNitrogen();

        bClickNitro = false;

        base.OnInit();
    }

    public override void ClearData_()
    {
        uiCamera = null;
        mObj_Brake = null;
        mObj_Nitrogen = null;
        mObj_BrakeCollider = null;
        mObj_NitrogenCollider = null;

        _sprite_Brake = null;
        _sprite_Nitrogen = null;

        obj_nitro_press = null;

        playerModel = null;
        mySelf = null;
        inControl = null;
    }

    public override void OnShow()
    {
        base.OnShow();

        // Both icons start hidden; they appear only while pressed or while the nitro hint is
        // active.
        UIUtils.SetActive(mObj_Brake, false);
        UIUtils.SetActive(mObj_Nitrogen, false);
        UIUtils.SetActive(obj_nitro_press, false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        SetGas(1);
        SetHorizontalOperationByAcceler();
        UpdateButtonPosition();

        if (bClickNitro == false )
        {
            // Third level always, second level only during a tutorial step at or past
            // N2oTipGuideId; e.g. 45 of 60 N2O gives 0.75 and shows the icon and highlight.
            if (inControl._iTablelId == CUrlManager.ThridLevel || (GuideStatic.IsGuiding() && inControl._iTablelId == CUrlManager.SecondLevel && GuideStatic.GetCurGuide() >= N2oTipGuideId))
            {
                fVal = Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen);

                if (fVal >= 0.75)
                {
                    UIUtils.SetActive(mObj_Nitrogen, true);
                    UIUtils.SetActive(obj_nitro_press, true);

                    // Set every frame while the hint holds; UpdateButtonPosition moves the icon
                    // only while RightTouchId is set.
                    mObj_Nitrogen.transform.localPosition = nitroPos;
                }
            }
        }
    }

    public override EOperationMode GetOperationMode()
    {
        return EOperationMode.AutoAcceNoUI;
    }

    /// <summary>
    /// 面板开始显示时调用
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Releases the brake so it is not left applied when the panel is disabled mid-press.
        SetBrake(0);
    }
    #endregion
    #region Private
    /// <summary>
    /// 刹车下压
    /// </summary>
    private void OnBrake_Press(GameObject go, bool state)
    {
		if( isShowUIL==false )
            return;

        if (GlobalUI.IsOpenBrake == false)
        {
            return;
        }

        if (state)
        {
            GuideStatic._bIsLeftTouching = true;
            // Keeps the pressing finger's id so UpdateButtonPosition can follow that touch.
            LeftTouchId = UICamera.currentTouchID;
            mObj_Brake.SetActive(true);
            // Under guide mark 25 or 28 the icon still appears, but no brake is applied.
            if (GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_25) || GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_28))
            {
            }
            else
            {
                SetBrake(1);
            }
        }
        else
        {
            GuideStatic._bIsLeftTouching = false;
            LeftTouchId = -1;
            mObj_Brake.SetActive(false);
            SetBrake(0);
        }
    }
    #endregion
    #region Private
    /// <summary>
    /// 氮气下压
    /// </summary>
    private void OnNitrogen_Press(GameObject go, bool state)
    {
		if( isShowUIL==false )
            return;

        if (GlobalUI.IsOpenNitro == false)
        {
            return;
        }

        UIUtils.SetActive(obj_nitro_press, state);

        if (state)
        {
            RightTouchId = UICamera.currentTouchID;
            mObj_Nitrogen.SetActive(true);
            SetNitrogen(state);
            // Set only on press; it ends the hint checks in OnUpdate.
            bClickNitro = true;
        }
        else
        {
            RightTouchId = -1;
            mObj_Nitrogen.SetActive(false);
            SetNitrogen(state);
        }
    }
    #endregion
    /// <summary>
    /// 跟随手指的位置
    /// </summary>
    private void UpdateButtonPosition()
    {
		if( isShowUIL==false )
            return;

        // The brake icon is active only between press and release, so LeftTouchId holds the
        // pressing finger here.
        if (mObj_Brake.activeSelf)
        {
            btnPos = UICamera.GetTouch.Invoke(LeftTouchId, true).pos;
            localBtnPos = uiCamera.ScreenToWorldPoint(btnPos);
            mObj_Brake.transform.position = localBtnPos;
            // With a half width of 960, a brake finger at x 1000 hides the brake sprite; the nitro
            // sprite is hidden instead on the left half.
            if (btnPos.x >= ScreenWidth)
            {
                _sprite_Brake.enabled = false;
            }
            else
            {
                _sprite_Brake.enabled = true;
            }
        }

        // The nitro icon can be active from the hint with no finger held, so RightTouchId must be
        // set before tracking.
        if (mObj_Nitrogen.activeSelf && RightTouchId != -1)
        {
            btnPos = UICamera.GetTouch.Invoke(RightTouchId, true).pos;
            localBtnPos = uiCamera.ScreenToWorldPoint(btnPos);
            mObj_Nitrogen.transform.position = localBtnPos;
            if (btnPos.x <= ScreenWidth)
            {
                _sprite_Nitrogen.enabled = false;
            }
            else
            {
                _sprite_Nitrogen.enabled = true;
            }
        }
    }
}
