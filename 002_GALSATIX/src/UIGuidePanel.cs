/*
 * Shows one tutorial step, read from the guide table, on top of gameplay and then finishes it when
 * the player acts. OnShow takes a table id and an optional TeachType, looks up the row, hides
 * every widget and turns on the widget for the row's guide type. Text and GuideAnim steps also
 * show an extra control hint chosen by the row's extra mark. Completion comes back through
 * OnNextTip for tap steps or OnGuidePress for press-and-release steps; both remove the panel,
 * clear the widget and advance either GuideStatic or GuideTeachStatic, depending on teachType.
 * _curGuide is shared state that nearly every method reads, so OnShow must have set it before any
 * callback or close method runs.
 */
using UnityEngine;
public class UIGuidePanel : UITipBase
{
    /// <summary>
    /// Widget wrappers for the main guide types, one per EGuideType handled in OnShow and
    /// ClearLastGuide, each built in CreateComponent around a child of "frame".
    /// </summary>
    Guide_Thrumb _operateGuide;
    Guide_Text _dialogGuide;
    Guide_TextAndTexture _rotateGuide;
    Guide_ThrumbTextAndTex _breakGuide;
    Guide_ThrumbAndText _nitrogenGuide;
    Guide_SimpleText talkGuide;

    /// <summary>
    /// Table id from OnShow's first argument, used to look up _curGuide and passed to
    /// GuidePauseGame for Text steps.
    /// </summary>
    int _iCurTableId;
    /// <summary>
    /// Guide row for the step on screen; stays null when the id is missing from the table, and
    /// GuideStatic._eGuideError is then set.
    /// </summary>
    Table_Guide _curGuide;

    /// <summary>
    /// Touch-screen hints picked by the extra mark; _turnGuide, _driftGuide and _n2oGuide wrap the
    /// same children as _rotateGuide, _breakGuide and _nitrogenGuide, so showing or hiding one also
    /// shows or hides the other.
    /// </summary>
    Guide_Turn _turnGuide;
    Guide_Drift _driftGuide;
    Guide_N2O _n2oGuide;
    /// <summary>
    /// Plain object with no wrapper: it is only switched on or off.
    /// </summary>
    GameObject _douTurn;

    /// <summary>
    /// Keyboard versions of the control hints, chosen by the Key_* extra marks.
    /// </summary>
    Guide_Key_Turn _keyturnGuide;
    Guide_Key_Drift _keydriftGuide;
    Guide_Key_N2O _keyn2oGuide;
    GameObject _keyDouTurn;

    /// <summary>
    /// Wheel versions of the control hints, chosen by the Wheel_* extra marks.
    /// </summary>
    Guide_Wheel_Turn _wheelturnGuide;
    Guide_Wheel_Drift _wheeldriftGuide;
    Guide_Wheel_N2O _wheeln2oGuide;
    GameObject _wheelDouTurn;

    /// <summary>
    /// Full-screen tap catcher; it is searched from this.transform rather than mTransform, and it
    /// is shown only for Text and Operate steps so taps reach OnClicked.
    /// </summary>
    GameObject obj_empty;

    /// <summary>
    /// Decides whether a finished step advances GuideStatic (Guide) or GuideTeachStatic (Teach).
    /// </summary>
    TeachType teachType;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        // The window collider is off; touch blocking is switched through
        // GUIManager.SetGuideCollider in this class instead.
        eColliderMode = UIWindowColliderMode.None;

        _operateGuide = new Guide_Thrumb(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate"));
        _dialogGuide = new Guide_Text(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/text"));
        _rotateGuide = new Guide_TextAndTexture(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate02"));
        _breakGuide = new Guide_ThrumbTextAndTex(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate03"));
        _nitrogenGuide = new Guide_ThrumbAndText(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate04"));
        talkGuide = new Guide_SimpleText(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate05"));

        // These three reuse the operate02/03/04 children that are already wrapped above, so each
        // of those children has two wrappers.
        _turnGuide = new Guide_Turn(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate02"));
        _driftGuide = new Guide_Drift(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate03"));
        _n2oGuide = new Guide_N2O(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate04"));
        _douTurn = UIUtils.FindGameObectByChild(mTransform, "frame/dou_turn");

        _keyturnGuide = new Guide_Key_Turn(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/key_operate02"));
        _keydriftGuide = new Guide_Key_Drift(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/key_operate03"));
        _keyn2oGuide = new Guide_Key_N2O(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/key_operate04"));
        _keyDouTurn = UIUtils.FindGameObectByChild(mTransform, "frame/key_dou_turn");

        _wheelturnGuide = new Guide_Wheel_Turn(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/wheel_operate02"));
        _wheeldriftGuide = new Guide_Wheel_Drift(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/wheel_operate03"));
        _wheeln2oGuide = new Guide_Wheel_N2O(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/wheel_operate04"));
        _wheelDouTurn = UIUtils.FindGameObectByChild(mTransform, "frame/wheel_dou_turn");

        obj_empty = UIUtils.FindGameObectByChild(this.transform, "Btn_Empty");
        // Every widget starts hidden; OnShow turns on only the one the step needs.
        CloseOperate();
    }

    /// <summary>
    /// Only hides the widgets; their data stays until ClearLastGuide or ClearUIData.
    /// </summary>
    public void CloseOperate()
    {
        UIUtils.SetActive(_breakGuide.gameObject, false);
        UIUtils.SetActive(_dialogGuide.gameObject, false);
        UIUtils.SetActive(_operateGuide.gameObject, false);
        UIUtils.SetActive(_nitrogenGuide.gameObject, false);
        UIUtils.SetActive(_rotateGuide.gameObject, false);
        UIUtils.SetActive(talkGuide.gameObject, false);

        UIUtils.SetActive(_turnGuide.gameObject, false);
        UIUtils.SetActive(_driftGuide.gameObject, false);
        UIUtils.SetActive(_n2oGuide.gameObject, false);

        UIUtils.SetActive(_keyturnGuide.gameObject, false);
        UIUtils.SetActive(_keydriftGuide.gameObject, false);
        UIUtils.SetActive(_keyn2oGuide.gameObject, false);
        UIUtils.SetActive(_keyDouTurn, false);
        UIUtils.SetActive(_douTurn, false);

        UIUtils.SetActive(_wheelturnGuide.gameObject, false);
        UIUtils.SetActive(_wheeldriftGuide.gameObject, false);
        UIUtils.SetActive(_wheeln2oGuide.gameObject, false);
        UIUtils.SetActive(_wheelDouTurn, false);
    }

    /// <summary>
    /// Every wrapper is cleared and then nulled, so CloseOperate, OnShow and the Show methods would
    /// hit null references afterwards; call this only when the panel is torn down.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        _curGuide = null;

        _breakGuide.ClearDataComponent();
        _breakGuide = null;
        _dialogGuide.ClearDataComponent();
        _dialogGuide = null;
        _operateGuide.ClearDataComponent();
        _operateGuide = null;
        _nitrogenGuide.ClearDataComponent();
        _nitrogenGuide = null;
        _rotateGuide.ClearDataComponent();
        _rotateGuide = null;
        talkGuide.ClearDataComponent();
        talkGuide = null;

        _turnGuide.ClearDataComponent();
        _turnGuide = null;
        _driftGuide.ClearDataComponent();
        _driftGuide = null;
        _n2oGuide.ClearDataComponent();
        _n2oGuide = null;
        _douTurn = null;

        _keyturnGuide.ClearDataComponent();
        _keyturnGuide = null;
        _keydriftGuide.ClearDataComponent();
        _keydriftGuide = null;
        _keyn2oGuide.ClearDataComponent();
        _keyn2oGuide = null;
        _keyDouTurn = null;

        _wheelturnGuide.ClearDataComponent();
        _wheelturnGuide = null;
        _wheeldriftGuide.ClearDataComponent();
        _wheeldriftGuide = null;
        _wheeln2oGuide.ClearDataComponent();
        _wheeln2oGuide = null;
        _wheelDouTurn = null;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // In NGUI a higher depth draws over panels with a lower depth in the same order, so depth
        // 400 keeps the guide over panels below that.
        uiPanel.depth = 400;

    
        // Resets the timeout click bookkeeping that OnClicked uses and stamps the time this step
        // appeared.
        GuideStatic._iGuideCount = 0;
        GuideStatic._bChaoShi = false;
        GuideStatic._fShowBeginTime = (float)Utils.GetNowTime();
        // args[0] must be a boxed int, or the cast throws; args[1] is optional, so OnShow(12) runs
        // as Guide and OnShow(12, TeachType.Teach) runs as Teach.
        _iCurTableId = (int)args[0];
        teachType = TeachType.Guide;
        if (args.Length >= 2)
        {
            teachType = (TeachType)args[1];
        }

        _curGuide = TableInit.Guide[_iCurTableId];
        // On a missing row the error flag is set and nothing is shown; the next OnClicked sees
        // _eGuideError and goes to ModifyGuideWrong before it touches the null _curGuide.
        if (_curGuide == null)
        {
            GuideStatic._eGuideError = EGuideError.GuidePanel;
            CAppLogPrint.ErrorFormat("当前引导号在引导表中不存在--{0}", _iCurTableId);
            return;
        }
        // For these extra-mark values the game control gets GamePause(false) before the step is
        // drawn.
        if (_curGuide.iExtraMark == 6 || 
            _curGuide.iExtraMark == 18 ||
            _curGuide.iExtraMark == 20 ||
            _curGuide.iExtraMark == 24 ||
            _curGuide.iExtraMark == 21 ||
            _curGuide.iExtraMark == 29)
        {
            ControlManager.GetControl<InGamingControl>().GamePause(false);
        }

        // The panel can be shown again for the next step, so the previous step's widgets and tap
        // catcher are hidden first.
        CloseOperate();
        UIUtils.SetActive(obj_empty, false);
        // A guide type not listed here shows no widget at all.
        switch (_curGuide.eType)
        {
            case EGuideType.Text:
                // Only Text steps call GuidePauseGame for this id before the dialog appears.
                GuideStatic.GuidePauseGame(_iCurTableId, true);
                ShowDialogGuide();
                UIUtils.SetActive(obj_empty, true);
                break;
            case EGuideType.Operate:
                ShowOperateGuide();
                UIUtils.SetActive(obj_empty, true);
                break;
            case EGuideType.TextAndTexture:
                ShowRotateGuide();
                break;
            case EGuideType.ThrumbTextAndTex:
                ShowBreakGuide();
                break;
            case EGuideType.ThrumbAndText:
                ShowNitrogenGuide();
                break;
            case EGuideType.GuideAnim:
                ShowAnimGuide();
                break;
        }

    }

    /// <summary>
    /// Clears the same timeout bookkeeping as OnShow, with a zero start time, so a later step does
    /// not inherit the click count.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        GuideStatic._iGuideCount = 0;
        GuideStatic._bChaoShi = false;
        GuideStatic._fShowBeginTime = 0;
    }

    /// <summary>
    /// The error check comes first because _curGuide may be null after a failed lookup.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        if (GuideStatic._eGuideError > 0)
        {
            GuideStatic.ModifyGuideWrong();
            return;
        }
        if (go.name == "Btn_Skip")
        {
            //回合引导不显示跳过，清剧情跳过
            if (_curGuide.eType == EGuideType.Text || _curGuide.eType == EGuideType.Operate)
            {
                UIPublicManager.OpenDialogOKAndCancel(() =>
                {
                    GuideStatic.JumpGuide();
                }, null, EDialog2.NewGuide, "Dialog_normalOk_JumpGuideTitle", "Dialog_normalOk_JumpGuideContent");
                return;
            }
        }
        else if (go.name == "Btn_Empty")
        {
            // On a Text step a tap on Btn_Empty moves the dialog to its next line.
            if (_curGuide.eType == EGuideType.Text)
            {
                _dialogGuide.OnNextTalk();
            }
            else if (_curGuide.eType == EGuideType.GuideAnim)
            {
            }
        }

        // Once GuideStatic has flagged a timeout, every click counts; with
        // ShowGuide_ClickCountMore = 3, the third click after the timeout sets
        // TimeOut_ClickCountMax and runs ModifyGuideWrong.
        if (GuideStatic._bChaoShi == true)
        {
            GuideStatic._iGuideCount++;
            int count = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ShowGuide_ClickCountMore);
            if (GuideStatic._iGuideCount >= count)
            {
                GuideStatic._eGuideError = EGuideError.TimeOut_ClickCountMax;
                GuideStatic.ModifyGuideWrong();
            }
        }
    }

    /// <summary>
    /// Plays tween group 9 forward and switches the guide collider on as the panel opens;
    /// OnGuideClick, OnTeachClick and the close methods switch it off again.
    /// </summary>
    protected override void PlayOpenTween()
    {
        base.PlayOpenTween();
        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        tween.Play(9, true);
        Singleton<GUIManager>.Instance.SetGuideCollider(true);
        CAppLogPrint.testGuideLog("解锁 UIGuidePanel  OnOpenAnimFinish");
    }
    /// <summary>
    /// Unlike the other Show methods, this does not call SetActive itself; the wrapper's Show is
    /// left to handle visibility.
    /// </summary>
    void ShowOperateGuide()
    {
        _operateGuide.Show(_curGuide, OnNextTip);
    }
    /// <summary>
    /// The extra hint is placed before the dialog widget is shown and filled.
    /// </summary>
    void ShowDialogGuide()
    {
        ShowAddtionUIByExtraMark();
        UIUtils.SetActive(_dialogGuide.gameObject, true);
        _dialogGuide.Show(_curGuide, OnNextTip);
    }

    void ShowRotateGuide()
    {
        UIUtils.SetActive(_rotateGuide.gameObject, true);
        _rotateGuide.Show(_curGuide);
    }
    void ShowBreakGuide()
    {
        UIUtils.SetActive(_breakGuide.gameObject, true);
        _breakGuide.Show(_curGuide, OnGuidePress);
    }
    void ShowNitrogenGuide()
    {
        UIUtils.SetActive(_nitrogenGuide.gameObject, true);
        _nitrogenGuide.Show(_curGuide, OnGuidePress);
    }
    void ShowAnimGuide()
    {
        UIUtils.SetActive(talkGuide.gameObject, true);
        talkGuide.Show(_curGuide);
        ShowAddtionUIByExtraMark();

    }

    void ShowTurnGuide()
    {
        UIUtils.SetActive(_turnGuide.gameObject, true); 
        _turnGuide.Show(_curGuide);
    }
    void ShowDouTurnGuide()
    {
        UIUtils.SetActive(_douTurn, true);
    }

    /// <summary>
    /// After the hint is up, the drift lock is released so the player can perform the drift being
    /// taught; the Key and Wheel versions do the same.
    /// </summary>
    void ShowDriftGuide()
    {
        UIUtils.SetActive(_driftGuide.gameObject, true);
        _driftGuide.Show(_curGuide,OnGuidePress);
        GuideStatic.SetLockDrifting(false);
    }
    /// <summary>
    /// OnGuidePress is not passed here, so a release on this hint does not close the step through
    /// OnGuidePress; the boost lock is released and SetUnlockNotir(true) is called.
    /// </summary>
    void ShowN2oGuide()
    {
        UIUtils.SetActive(_n2oGuide.gameObject, true);
        _n2oGuide.Show(_curGuide, null);
        GuideStatic.SetBoostLock(false);
        GuideStatic.SetUnlockNotir(true);
    }
    /// <summary>
    /// Same widget as ShowN2oGuide, but release closes the step through OnGuidePress and
    /// SetUnlockNotir is not called.
    /// </summary>
    void ShowPrefactN2oGuide()
    {
        UIUtils.SetActive(_n2oGuide.gameObject, true);
        _n2oGuide.Show(_curGuide,OnGuidePress);
        GuideStatic.SetBoostLock(false);
    }
    void ShowKeyTurnGuide()
    {
        UIUtils.SetActive(_keyturnGuide.gameObject, true);
        _keyturnGuide.Show(_curGuide);
    }
    void ShowKeyDriftGuide()
    {
        UIUtils.SetActive(_keydriftGuide.gameObject, true);
        _keydriftGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetLockDrifting(false);
    }
    /// <summary>
    /// Unlike ShowN2oGuide, the keyboard and wheel release hints pass OnGuidePress.
    /// </summary>
    void ShowKeyN2oGuide()
    {
        UIUtils.SetActive(_keyn2oGuide.gameObject, true); 
        _keyn2oGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetBoostLock(false);
        GuideStatic.SetUnlockNotir(true);
    }
    void ShowKeyPrefactN2oGuide()
    {
        UIUtils.SetActive(_keyn2oGuide.gameObject, true);
        _keyn2oGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetBoostLock(false);
    }
    void ShowKeyDouTurnGuide()
    {
        UIUtils.SetActive(_keyDouTurn, true);
    }
    void ShowWheelTurnGuide()
    {
        UIUtils.SetActive(_wheelturnGuide.gameObject, true);
        _wheelturnGuide.Show(_curGuide);
    }
    void ShowWheelDriftGuide()
    {
        UIUtils.SetActive(_wheeldriftGuide.gameObject, true);
        _wheeldriftGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetLockDrifting(false);
    }
    void ShowWheelN2oGuide()
    {
        UIUtils.SetActive(_wheeln2oGuide.gameObject, true);
        _wheeln2oGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetBoostLock(false);
        GuideStatic.SetUnlockNotir(true);
    }
    void ShowWheelPrefactN2oGuide()
    {
        UIUtils.SetActive(_wheeln2oGuide.gameObject, true);
        _wheeln2oGuide.Show(_curGuide, OnGuidePress);
        GuideStatic.SetBoostLock(false);
    }
    /// <summary>
    /// The only extra-hint method that also posts an event, EventType_Guide_Turn_Amin, when it
    /// shows.
    /// </summary>
    void ShowWheelDouTurnGuide()
    {
        UIUtils.SetActive(_wheelDouTurn, true);
        EventManager.PostEvent(eEventDefine.EventType_Guide_Turn_Amin, null); 
    }
    void ShowAddtionUIByExtraMark()
    {
        // The stored int is cast to EExtraMarkType; a value with no case here adds no hint.
        switch ((EExtraMarkType)_curGuide.iExtraMark)
        {
            case EExtraMarkType.Turn:
                ShowDouTurnGuide();
                break;
            case EExtraMarkType.Turn_Left:
            case EExtraMarkType.Turn_Right:
                ShowTurnGuide();
                break;
            case EExtraMarkType.Drift_Left:
            case EExtraMarkType.Drift_Right:
                ShowDriftGuide();
                break;
            case EExtraMarkType.N2O_Relese:
                ShowN2oGuide();
                break;
            case EExtraMarkType.N2O_Prefact:
                ShowPrefactN2oGuide();
                break;

            case EExtraMarkType.Key_Turn_Left:
            case EExtraMarkType.Key_Turn_Right:
                ShowKeyTurnGuide();
                break;
            case EExtraMarkType.Key_Drift_Left:
            case EExtraMarkType.Key_Drift_Right:
                ShowKeyDriftGuide();
                break;
            case EExtraMarkType.Key_N2O_Relese:
                ShowKeyN2oGuide();
                break;
            case EExtraMarkType.Key_N2O_Prefact:
                ShowKeyPrefactN2oGuide();
                break;
            case EExtraMarkType.Key_Turn:
                ShowKeyDouTurnGuide();
                break;
            case EExtraMarkType.Wheel_Turn_Left:
            case EExtraMarkType.Wheel_Turn_Right:
                ShowWheelTurnGuide();
                break;
            case EExtraMarkType.Wheel_Drift_Left:
            case EExtraMarkType.Wheel_Drift_Right:
                ShowWheelDriftGuide();
                break;
            case EExtraMarkType.Wheel_N2O_Relese:
                ShowWheelN2oGuide();
                break;
            case EExtraMarkType.Wheel_N2O_Prefact:
                ShowWheelPrefactN2oGuide();
                break;
            case EExtraMarkType.Wheel_Turn:
                ShowWheelDouTurnGuide();
                break;
        }
    }
    /// <summary>
    /// A teachType other than Guide or Teach leaves the tap unhandled and the panel open.
    /// </summary>
    void OnNextTip(GameObject go)
    {
        if (teachType == TeachType.Guide)
        {
            OnGuideClick(go);
        }
        else if (teachType == TeachType.Teach)
        {
            OnTeachClick(go);
        }
    }

    /// <summary>
    /// Closes this step before it forwards the tap: collider off, widget cleared, panel removed,
    /// GuideStatic moved to the next step number.
    /// </summary>
    public void OnGuideClick(GameObject go)
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 OnNextTip");
        ClearLastGuide();
        Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        GuideStatic.calNextTipGuideNo();

        // Replays the tap on the real target so the UI under the guide reacts: a toggle is set on;
        // failing that, a UICheckBoxObject is checked; failing that, the UIEventListener's onClick
        // runs.
        if (go != null)
        {
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle)
            {
                toggle.value = true;
            }
            else
            {
                UICheckBoxObject script = go.GetComponent<UICheckBoxObject>();
                if (script != null)
                {
                    script.isChecked = true;
                }
                else
                {
                    UIEventListener listener = go.GetComponent<UIEventListener>();
                    if (listener != null)
                    {
                        listener.onClick(go);
                    }
                }
            }
        }

        // Runs after the forwarded tap, so GuideStatic.IsGuiding reflects any state the tap
        // changed.
        CheckCancelGuideCollider();

        // For control-hint marks and ImmediaCall, the next step is opened at once instead of
        // waiting for another trigger.
        switch ((EExtraMarkType)_curGuide.iExtraMark)
        {
            case EExtraMarkType.Turn_Left:
            case EExtraMarkType.Turn_Right:
            case EExtraMarkType.Drift_Left:
            case EExtraMarkType.Drift_Right:
            case EExtraMarkType.N2O_Relese:
            case EExtraMarkType.N2O_Prefact:
            case EExtraMarkType.Key_Turn_Left:
            case EExtraMarkType.Key_Turn_Right:
            case EExtraMarkType.Key_Drift_Left:
            case EExtraMarkType.Key_Drift_Right:
            case EExtraMarkType.Key_N2O_Relese:
            case EExtraMarkType.Key_N2O_Prefact:
            case EExtraMarkType.Wheel_Turn_Left:
            case EExtraMarkType.Wheel_Turn_Right:
            case EExtraMarkType.Wheel_Drift_Left:
            case EExtraMarkType.Wheel_Drift_Right:
            case EExtraMarkType.Wheel_N2O_Relese:
            case EExtraMarkType.Wheel_N2O_Prefact:
            case EExtraMarkType.ImmediaCall:
                GuideStatic.checkOpenGuide();
                break;
        }
    }

    /// <summary>
    /// Same sequence as OnGuideClick, but it advances GuideTeachStatic instead of GuideStatic.
    /// </summary>
    public void OnTeachClick(GameObject go)
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 OnNextTip");
        ClearLastGuide();
        Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        GuideTeachStatic.calNextTipGuideNo();

        if (go != null)
        {
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle)
            {
                toggle.value = true;
            }
            else
            {
                // The listener is checked before the checkbox here, the reverse of OnGuideClick,
                // so an object with both gets onClick in Teach mode but isChecked in Guide mode.
                UIEventListener listener = go.GetComponent<UIEventListener>();
                if (listener != null)
                {
                    listener.onClick(go);
                }
                else
                {
                    UICheckBoxObject script = go.GetComponent<UICheckBoxObject>();
                    if (script != null)
                    {
                        script.isChecked = true;
                    }
                }
            }
        }

        CheckCancelGuideCollider();

        // Same marks as OnGuideClick except ImmediaCall; here the next step comes from
        // CheckTeachGuide.
        switch ((EExtraMarkType)_curGuide.iExtraMark)
        {
            case EExtraMarkType.Turn_Left:
            case EExtraMarkType.Turn_Right:
            case EExtraMarkType.Drift_Left:
            case EExtraMarkType.Drift_Right:
            case EExtraMarkType.N2O_Relese:
            case EExtraMarkType.N2O_Prefact:
            case EExtraMarkType.Key_Turn_Left:
            case EExtraMarkType.Key_Turn_Right:
            case EExtraMarkType.Key_Drift_Left:
            case EExtraMarkType.Key_Drift_Right:
            case EExtraMarkType.Key_N2O_Relese:
            case EExtraMarkType.Key_N2O_Prefact:
            case EExtraMarkType.Wheel_Turn_Left:
            case EExtraMarkType.Wheel_Turn_Right:
            case EExtraMarkType.Wheel_Drift_Left:
            case EExtraMarkType.Wheel_Drift_Right:
            case EExtraMarkType.Wheel_N2O_Relese:
            case EExtraMarkType.Wheel_N2O_Prefact:
                GuideTeachStatic.CheckTeachGuide();
                break;
        }
    }

    /// <summary>
    /// Switches the guide collider back on only for an Operate step when GuideStatic reports no
    /// guide running.
    /// </summary>
    void CheckCancelGuideCollider()
    {
        if (_curGuide.eType == EGuideType.Operate && !GuideStatic.IsGuiding())
        {
            Singleton<GUIManager>.Instance.SetGuideCollider(true);
        }
    }
    /// <summary>
    /// Passes both press and release to the target's UIEventListener.onPress, so the game sees the
    /// held input while the hint is up.
    /// </summary>
    void OnGuidePress(GameObject go, bool state)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (state)
        {
            if (listener != null)
            {
                listener.onPress(go, state);
            }
        }
        else
        {
            // The step can end only on release, and only when the target has a listener.
            if (listener != null)
            {
                listener.onPress(go, state);
                // Marks 25 and 28 stay open after release; RotationClose is the method here that
                // closes those marks.
                if (_curGuide.iExtraMark != 25 && 
                    _curGuide.iExtraMark != 28)
                {
                    OnPressCloseGuide();
                }
            }
        }
    }
    /// <summary>
    /// Public, so it can close marks 25 and 28 from elsewhere; only for those marks does it post
    /// the right or left drift event.
    /// </summary>
    public void OnPressCloseGuide()
    {
        if (_curGuide.iExtraMark == 25)
        {
            EventManager.PostEvent(eEventDefine.EventType_Guide_RightDrifOK, null);
        }
        if (_curGuide.iExtraMark == 28)
        {
            EventManager.PostEvent(eEventDefine.EventType_Guide_LeftDrifOK, null);
        }
        // Except for mark 29, a guide notice is shown one second after the close through AddTimer.
        if (_curGuide.iExtraMark != 29)
        {
            AddTimer(1.0f, () =>
            {
                Singleton<GUIManager>.Instance.ShowPanel<UINoticeMsg>(NoticeMsgType.GuideMsg);
            });
        }
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 OnGuidePress");
        Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        ClearLastGuide();
        // Advances whichever step counter matches teachType, then clears the left-touch flag that
        // a held press may have left set.
        if (teachType == TeachType.Guide)
        {
            GuideStatic.calNextTipGuideNo();
        }
        else if (teachType == TeachType.Teach)
        {
            GuideTeachStatic.calNextTipGuideNo();
        }
        GuideStatic._bIsLeftTouching = false;
    }

    /// <summary>
    /// Always advances GuideStatic, whatever teachType is.
    /// </summary>
    public void CloseGuide()
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 OnNextTip");
        Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        ClearLastGuide();
        GuideStatic.calNextTipGuideNo();
    }
    /// <summary>
    /// Does not advance the step counter; it calls SetWantNextGuide(0) instead.
    /// </summary>
    public void StepCloseGuide()
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 StepCloseGuide");
        Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        ClearLastGuide();
        GuideStatic.SetWantNextGuide(0);
    }

    /// <summary>
    /// Clears only the main widget for the step's type; extra hint widgets are just hidden by
    /// CloseOperate on the next show.
    /// </summary>
    public void ClearLastGuide()
    {
        switch (_curGuide.eType)
        {
            case EGuideType.Text:
                _dialogGuide.Clear();
                break;
            case EGuideType.Operate:
                _operateGuide.Clear();
                break;
            case EGuideType.TextAndTexture:
                _rotateGuide.Clear();
                break;
            case EGuideType.ThrumbTextAndTex:
                _breakGuide.Clear();
                break;
            case EGuideType.ThrumbAndText:
                _nitrogenGuide.Clear();
                break;
            case EGuideType.GuideAnim:
                talkGuide.Clear();
                break;
        }
    }

    /// <summary>
    /// Marks 17 and 22 post the left or right turn event, close and advance, lift the speed limit
    /// and set the car's top speed; without isAutoStep a notice follows one second later.
    /// </summary>
    public void RotationClose(bool isAutoStep)
    {
        if (_curGuide.iExtraMark == 17 ||
            _curGuide.iExtraMark == 22)
        {
            if (_curGuide.iExtraMark == 17)
            {
                EventManager.PostEvent(eEventDefine.EventType_Guide_LeftTurnOK, null);
            }
            else
            {
                EventManager.PostEvent(eEventDefine.EventType_Guide_RightTurnOK, null);
            }
            CloseGuide();
            GuideStatic.UnLockGuideSpeedLimit();
            GuideStatic.SetCarMaxSpeed();
            //如果（后续也走自动）就不要弹出提示窗口了。
            if (!isAutoStep)
            {
                AddTimer(1.0f, () =>
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UINoticeMsg>(NoticeMsgType.GuideMsg);
                });
            }
            
        }
        else if (_curGuide.iExtraMark == 18 ||
            _curGuide.iExtraMark == 25 ||
            _curGuide.iExtraMark == 28)
        {
            if (isAutoStep)
            {
                GuideStatic.UnLockGuideSpeedLimit();
                StepCloseGuide();
            }
            else
            {
                CloseGuide();
            }
        }
    }
}
