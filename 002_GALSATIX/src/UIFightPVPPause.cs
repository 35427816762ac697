/*
 * Runs the in-match pause window with settings, exit and continue buttons. CreateComponent finds
 * the button texts, wraps the control frame in a UICtrlFrame and looks up the match control.
 * OnShow fills the texts and shows that frame, and ClearUIData releases the frame, so it relies on
 * CreateComponent having run. Clicks are routed by the button object's name.
 */
using UnityEngine;

public class UIFightPVPPause : UIBase
{
    UIScrollText btn_Set_text;
    UIScrollText btn_Exits_text;
    UIScrollText btn_Next_text;

    InGamingControl inControl;
    UICtrlFrame _control;
    UIPanel _panel;
    UIScrollText _text_control;

    public override void ClearUIData()
    {
        base.ClearUIData();
        inControl = null;
        _control.ClearDataComponent();
        _control = null;
    }

    protected override void CreateComponent()
    {
        eColliderMode = UIWindowColliderMode.Normal;

        inControl = ControlManager.GetControl<InGamingControl>();
        btn_Set_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/Btn_Set/scroll_text");
        btn_Exits_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/Btn_Exits/scroll_text");
        btn_Next_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/Btn_Next/scroll_text");

        _control = new UICtrlFrame(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/Control"));
        _panel = mTransform.GetComponent<UIPanel>();
        _text_control = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "frame/Control/text_control");
    }

    protected override void OnShow(params System.Object[] args)
    {
        UIUtils.SetData(btn_Set_text, "FightPause_02", true);
        UIUtils.SetData(btn_Exits_text, "FightPause_03", true);
        UIUtils.SetData(btn_Next_text, "FightPause_04", true);

        _control.Show(_panel);
        // Every '&' is stripped from the localized text before display.
        _text_control.text = Language.ValueForKey("SetFrame_tip_control").Replace("&", string.Empty);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_Exits":
                // Exiting needs confirmation; on OK the game ends as ExitGame and then the PVP
                // control sends its exception exit.
                UIPublicManager.OpenDialogOKAndCancel(delegate()
                {
                    inControl.GameEnd(EGameEndState.ExitGame);
                    inControl.pvpControl.SendExceptionExit();
                }, null, EDialog2.Normal,
                Language.ValueForKey("CommonText_Pause_Exit"),
                Language.ValueForKey("CommonText_Pause_Exit2"));
                break;
            case "Btn_Next":
                // Continuing calls the GUI manager's OnBack.
                Singleton<GUIManager>.Instance.OnBack();
                break;
        }
    }
}
