/*
 * Runs the operation-mode picker that comes before the first guided battle. Three buttons choose
 * between AutoAcceNoUI, AutoAcce and Wheel, and the current choice is shown by a select icon and
 * its tweens. OnShow takes the starting mode from a constant (Wheel if absent) and starts a
 * one-second timer that confirms automatically when the countdown reaches zero. Confirming saves
 * the mode locally, sends it to the server and closes the dialog. OnHide then prepares the first
 * battle level and moves the guide sequence onto the numbering band for the chosen mode.
 */
using UnityEngine;

public class UIDialogSelectGuide : UITipBase
{

    public UIDialogSelectGuide()
    { 
    }

    /// <summary>
    /// Select icons in mode order, as OnRefresh uses them: index 0 is AutoAcceNoUI, 1 is AutoAcce
    /// and 2 is Wheel.
    /// </summary>
    GameObject[] arrSelect;
    EOperationMode eOperationMode;

    UILabel label_title;
    UILabel label_Newer;
    UILabel label_Older;
    UILabel label_Tips;
    UILabel label_Ok;

    GameObject go_new;
    GameObject go_old;
    GameObject go_wheel;

    PlayerAttriControl playerControl;
    PlayerAttriModel playerModel;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        playerControl = ControlManager.GetControl<PlayerAttriControl>();

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/label_title");
        label_Newer = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/Btn_newer/Label_newer");
        label_Older = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/Btn_older/Label_older");
        go_new = UIUtils.FindGameObectByChild(transform, "adapter/frame/Btn_newer/Sprite3");
        go_old = UIUtils.FindGameObectByChild(transform, "adapter/frame/Btn_older/tween");
        go_wheel = UIUtils.FindGameObectByChild(transform, "adapter/frame/Btn_wheel/tween");
        label_Tips = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/Btn_wheel/label_tips");
        label_Ok = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/Btn_OK/label");

        arrSelect = new GameObject[3];
        for(int i=0;i<3;i++)
        {
            // Each path is formatted with i, giving icon_select_0 to icon_select_2. All start
            // hidden until OnRefresh marks the current mode.
            arrSelect[i] = UIUtils.FindGameObectByChild(transform, "adapter/frame/icon_select_{0}",i);
            UIUtils.SetActive(arrSelect[i], false);
        }

        UIUtils.SetText(label_title, Language.ValueForKey("Dialog_guideSelect"));

        // The localized strings use | as a line-break marker, which is turned into a newline here.
        string strcNewer = Language.ValueForKey("Dialog_guideSelect_Feel").Replace('|', '\n');
        string strcOlder = Language.ValueForKey("Dialog_guideSelect_Key").Replace('|', '\n');

        UIUtils.SetData(label_Newer, strcNewer);
        UIUtils.SetData(label_Older, strcOlder);
       
        UIUtils.SetData(label_Tips, "Dialog_guideSelect_Tips");
    }
    public override void ClearUIData()
    {
        base.ClearUIData();
        label_title = null;
        label_Newer = null;
        label_Older = null;
        label_Tips = null;
        label_Ok = null;
        go_old = null;
        go_new = null;
        go_wheel = null;
        _1secondhandle = null;
        for (int i = 0; i < arrSelect.Length; i++)
        {
            arrSelect[i] = null;
        }
        arrSelect = null;
    }
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Wheel is the default. A GuideOperateMode constant, when present, is cast straight to the
        // mode enum.
        eOperationMode = EOperationMode.Wheel;
        if (TableInit.ConstantData.Exist(EConstant_ID.GuideOperateMode))
        {
            int iGuideOperateMode = TableInit.ConstantData.GetIntConstantById(EConstant_ID.GuideOperateMode);
            eOperationMode = (EOperationMode)iGuideOperateMode;
        }
       
        OnRefresh();

        UIUtils.SetData(label_Ok, "Dialog_guideSelect_Begin");
        UIUtils.SetData(label_Ok, Language.ValueForKey("Dialog_guideSelect_Begin", countDownTime));

        // The timer repeats every second with no end and stops only when SelectOk cancels this
        // handle.
        _1secondhandle = new vp_Timer.Handle();
        vp_Timer.In(1f, Update_1Second, vp_Timer.ForEver, 1f, _1secondhandle);
    } 

    private int countDownTime = 10;
    /// <summary>
    /// Counts down from 10 and shows the remaining seconds on the OK label. At zero it confirms
    /// whichever mode is highlighted, so with no input the dialog closes about ten seconds after it
    /// shows.
    /// </summary>
    private void Update_1Second()
    {
        countDownTime--;
        UIUtils.SetData(label_Ok, Language.ValueForKey("Dialog_guideSelect_Begin", countDownTime));

        if (countDownTime == 0)
        {
            SelectOk();
        }
    }

    /// <summary>
    /// 确定选择
    /// </summary>
    void SelectOk()
    {
        // Saved to player prefs, where guide pieces such as Guide_ThrumbTextAndTex read the mode,
        // and also sent to the server.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.OperationMode, (int)eOperationMode);
        ControlManager.GetControl<PlayerAttriControl>().SendOperationMode((int)eOperationMode);
        // Cancelling here stops a confirm by click from being followed by a second confirm from
        // the countdown.
        if (_1secondhandle != null)
        {
            _1secondhandle.Cancel();
            _1secondhandle = null;
        }
        OnBack_Click();
    }

    vp_Timer.Handle _1secondhandle;
    /// <summary>
    /// Mode buttons only move the highlight; nothing is saved until Btn_OK or the countdown calls
    /// SelectOk. Button names not listed are ignored.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        switch (go.name)
        {
            case "Btn_newer":
                eOperationMode = EOperationMode.AutoAcceNoUI;
                OnRefresh();
                break;
            case "Btn_older":
                eOperationMode = EOperationMode.AutoAcce;
                OnRefresh();
                break;
            case "Btn_wheel":
                eOperationMode = EOperationMode.Wheel;                
                OnRefresh();
                break;
            case "Btn_OK":
                SelectOk();
                break;
        }

    }
    void GuideTypeCallBack(ResponseBase rb)
    {
        if (rb.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(rb.errorCode);
            return;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // The first battle level is prepared on every close, whether or not the guide is enabled.
        Singleton<SceneManager>.Instance.InitBattleSceneData(CUrlManager.FirstLevel, EGameMatchType.NormalPVE);
        int nowGuide = GuideStatic.GetGuideNo();
        Table_Guide guideTable = TableInit.Guide[nowGuide];
        if (null == guideTable)
        {
            CAppLogPrint.ErrorFormat("新手关引导配置错误!");
            return;
        }
        if (ConfigData.bGuideOpen)
        {
            // Each mode has its own guide id band. AutoAcceNoUI uses the table ids as they are,
            // AutoAcce multiplies them by 10 and Wheel by 100. With iNextId 5 and iRollBack 3,
            // AutoAcce moves to 50 with rollback 30, and Wheel moves to 500 with rollback 300. Any
            // other mode changes nothing.
            switch (eOperationMode)
            {
                case EOperationMode.AutoAcceNoUI:
                    GuideStatic.SetGuideNo(guideTable.iNextId, "UIDialogSelectGuide");
                    GuideStatic.SetWantNextGuide(guideTable.iRollBack);
                    break;
                case EOperationMode.AutoAcce:
                    GuideStatic.SetGuideNo(guideTable.iNextId * 10, "UIDialogSelectGuide");
                    GuideStatic.SetWantNextGuide(guideTable.iRollBack * 10);
                    break;
                case EOperationMode.Wheel:
                    GuideStatic.SetGuideNo(guideTable.iNextId * 100, "UIDialogSelectGuide");
                    GuideStatic.SetWantNextGuide(guideTable.iRollBack * 100);
                    break;                
            }
        }
        
    }

    /// <summary>
    /// Hides all select icons and resets every grouped tween, then marks and plays only the chosen
    /// mode's. Tweens with tweenGroup 0 are never touched here or in StopTween.
    /// </summary>
    private void OnRefresh()
    {
        for (int i = 0; i < arrSelect.Length; i++)
        {
            UIUtils.SetActive(arrSelect[i], false);
        }
        StopTween(go_new);
        StopTween(go_old);
        StopTween(go_wheel);
        
        UITweener[] arrTween = null;
        switch (eOperationMode)
        {
            case EOperationMode.AutoAcceNoUI:
                UIUtils.SetActive(arrSelect[0], true);
                arrTween = go_new.GetComponentsInChildren<UITweener>();

                break;
            case EOperationMode.AutoAcce:
                UIUtils.SetActive(arrSelect[1], true);
                arrTween = go_old.GetComponentsInChildren<UITweener>();
                break;
            case EOperationMode.Wheel:
                UIUtils.SetActive(arrSelect[2], true);
                arrTween = go_wheel.GetComponentsInChildren<UITweener>();
                break;
        }
        if (arrTween == null)
            return;
        foreach (var item in arrTween)
        {
            if (item.tweenGroup > 0)
            {
                item.PlayForward();
            }
        } 
    }

    private void StopTween(GameObject go)
    {
        // Resets grouped tweens to their start and disables them, so the next PlayForward begins
        // from the start.
        UITweener[] arrTween = go.GetComponentsInChildren<UITweener>();
        if (arrTween == null)
            return;
        foreach (var item in arrTween)
        {
            if (item.tweenGroup > 0)
            {
                item.ResetToBeginning();
                item.enabled = false;
            }
        }
    }
}
