/*
 * Drives a control-settings frame where four checkboxes pick the stored operation mode and two
 * toggles set the left-hand option. OnInit finds the child widgets and wires their callbacks, so
 * it must run before Show. Show reads the saved mode from player prefs, sets up the gold scroll
 * texts and checks the matching box. A checkbox callback recolours its own label, and when the box
 * becomes checked it saves the new mode. When the previous scene was the game scene, it also
 * pushes the mode to the fight panel and then shows the toggle that belongs to that mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICtrlFrame : ComponentBase
{
    #region 变量

    /// <summary>
    /// Holds the four mode checkboxes Btn_01..Btn_04 at indexes 0..3, in that order. The OnCheck
    /// handlers and SetCurrentOperationMode rely on this order.
    /// </summary>
    private List<UICheckBoxObject> CheckMode_List;

    private UIToggle toggle_05;
    private UIToggle toggle_05_r;

    //文字.
    private UIScrollText _text_title;
    private UIScrollText _text_btntext01;
    private UIScrollText _text_btntext02;
    private UIScrollText _text_btntext03;
    private UIScrollText _text_btntext04;
    private UIScrollText _text_btntext05;
    private UIScrollText _text_btntext05_r;

    private UIWidget _widget_back;

    /// <summary>
    /// The mode currently chosen in this frame. Show loads it from prefs, the checkbox callbacks
    /// change it, and the toggle handlers pass it on.
    /// </summary>
    private EOperationMode eOperationMode;

    #endregion

    #region 生命周期

    public UICtrlFrame(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        for (int i = 0, max = CheckMode_List.Count; i < max; i++)
        {
            CheckMode_List[i] = null;
        }
        CheckMode_List = null;

        //文字
        _text_title = null;
        _text_btntext01 = null;
        _text_btntext02 = null;
        _text_btntext03 = null;
        _text_btntext04 = null;
        _text_btntext05 = null;
        
    }

    protected override void OnInit()
    {
        UICheckBoxObject presentCheckMode = null;
        CheckMode_List = new List<UICheckBoxObject>();

        //加载收纳物.
        for (int i = 1; i < 5; i++) 
        {
            presentCheckMode = UIUtils.FindComponentByChild<UICheckBoxObject>(transform, "Btn_0" + i.ToString());
            CheckMode_List.Add(presentCheckMode);
        }


        toggle_05 = UIUtils.FindComponentByChild<UIToggle>(transform, "Btn_05");
        toggle_05_r = UIUtils.FindComponentByChild<UIToggle>(transform, "Btn_05_r");

        //添加事件

        CheckMode_List[0].onStateChange = OnCheck_01;
        CheckMode_List[1].onStateChange = OnCheck_02;
        CheckMode_List[2].onStateChange = OnCheck_03;
        CheckMode_List[3].onStateChange = OnCheck_04;

        // Both toggles write the same LeftHandMode pref. Only one of them is visible at a time, as
        // chosen in SetLeftHandMode.
        toggle_05.onChange.Add(new EventDelegate(Btn_Toggle_Click));
        toggle_05_r.onChange.Add(new EventDelegate(Btn_Toggle_r_Click));

        //文字获取.
        _text_title = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_control");
        _text_btntext01 = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_01/text");
        _text_btntext02 = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_02/text");
        _text_btntext03 = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_03/text");
        _text_btntext04 = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_04/text");
        _text_btntext05 = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_left");
        _text_btntext05_r = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_left_r");
    }

    #endregion

    #region UI操作
    public void Show(UIPanel panel)
    {
        // A missing pref gives 0, which is cast straight to the enum. If the value matches none of
        // the four modes, SetCurrentOperationMode checks no box and every toggle keeps its current
        // visibility.
        eOperationMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);

        //处理一下高级UI控件带来的层级变化.
        SetScrollText(panel);


        SetCurrentOperationMode();
    }

    private void SetScrollText(UIPanel _panel)
    {
        _text_title.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_btntext01.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_btntext02.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_btntext03.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_btntext04.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_btntext05.SetDepthAndTextType(_panel, EScrollTextType.Gold);

        _text_btntext01.text = Language.ValueForKey("CtrlFrame_tip_mode01");
        _text_btntext02.text = Language.ValueForKey("CtrlFrame_tip_mode02");
        _text_btntext03.text = Language.ValueForKey("CtrlFrame_tip_mode03");
        _text_btntext04.text = Language.ValueForKey("CtrlFrame_tip_mode04");
        _text_btntext05.text = Language.ValueForKey("CtrlFrame_tip_mode05");
        _text_btntext05_r.text = Language.ValueForKey("CtrlFrame_tip_mode05");
    }

    private void ChangeTextColor(string color, UIScrollText text, bool state)
    {
        // Strips any existing 10-character bracket prefix (the first char is '[' and the tenth is
        // ']') before adding a new one, so repeated calls never stack prefixes. Example:
        // "[1CADEAFF]Mode" becomes "Mode", then gets "[b5b8c4ff]Mode" when state is false.
        if (state)
        {
            if(text.text[0].Equals('['))
            {
                if (text.text[9].Equals(']'))
                {
                    text.text = text.text.Remove(0, 10);
                }
            }
            text.text = color + text.text;
        }
        else
        {
            if (text.text[0].Equals('['))
            {
                if (text.text[9].Equals(']'))
                {
                    text.text = text.text.Remove(0, 10);
                }
            }
            text.text = "[b5b8c4ff]" + text.text;
        }
    }
    #endregion

    #region CheckBox事件操作
    private void OnCheck_01(bool state)
    {
        // Recolours on both check and uncheck, so a deselected mode turns back to the grey prefix.
        // The mode change happens only for the newly checked box.
        ChangeTextColor("[1CADEAFF]", _text_btntext01, state);

        if (!state)
            return;

        eOperationMode = EOperationMode.AutoAcceNoUI;
        ModeAll();
    }

    private void OnCheck_02(bool state)
    {
        ChangeTextColor("[1CADEAFF]", _text_btntext02, state);

        if (!state)
            return;

        eOperationMode = EOperationMode.Wheel;
        ModeAll();
    }

    private void OnCheck_03(bool state)
    {
        ChangeTextColor("[1CADEAFF]", _text_btntext03, state);

        if (!state)
            return;

        eOperationMode = EOperationMode.AutoAcce;
        ModeAll();
    }

    private void OnCheck_04(bool State)
    {
        ChangeTextColor("[1CADEAFF]", _text_btntext04, State);

        if (!State)
            return;

        eOperationMode = EOperationMode.AutoAcceScreenTouch;
        ModeAll();
    }
    #endregion

    #region Toggle事件操作
    private void Btn_Toggle_Click()
    {
        // Saves the toggle's value as the left-hand flag. If the player came from the game scene,
        // it re-applies the current mode so the fight panel updates its layout.
        bool isLeftHand = toggle_05.value;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.LeftHandMode, isLeftHand);
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
            Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().OperationMode.ChangeOperation(eOperationMode);
    }

    private void Btn_Toggle_r_Click()
    {
        bool isLeftHand = toggle_05_r.value;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.LeftHandMode, isLeftHand);
        if(Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
            Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().OperationMode.ChangeOperation(eOperationMode);
    }
    #endregion
    private void ModeAll()
    {
        // Stores the mode as an int, so Show can restore it through the same cast.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.OperationMode, (int)eOperationMode);
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
            Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().OperationMode.ChangeOperation(eOperationMode);

        //调整UIText位置
        SetLeftHandMode();
    }

    #region 初始化

    private void SetCurrentOperationMode()
    {
        switch (eOperationMode)
        {
            case EOperationMode.AutoAcceNoUI:
                CheckMode_List[0].isChecked = true;
                break;
            case EOperationMode.Wheel:
                CheckMode_List[1].isChecked = true;
                break;
            case EOperationMode.AutoAcce:
                CheckMode_List[2].isChecked = true;
                break;
            case EOperationMode.AutoAcceScreenTouch:
                CheckMode_List[3].isChecked = true;
                break;
        }
        // Applies the toggle visibility for the restored mode even if the checkbox callbacks do
        // not fire.
        SetLeftHandMode();
    }

    private void SetLeftHandMode()
    {
        // Wheel shows the left toggle and its text, while AutoAcce shows the "_r" toggle and text
        // instead. Each visible toggle is given the saved LeftHandMode value. AutoAcceNoUI and
        // AutoAcceScreenTouch hide both.
        switch (eOperationMode)
        {
            case EOperationMode.AutoAcceNoUI:
                UIUtils.SetActive(_text_btntext05, false);
                UIUtils.SetActive(_text_btntext05_r, false);

                toggle_05.gameObject.SetActive(false);
                toggle_05_r.gameObject.SetActive(false);
                break;
            case EOperationMode.AutoAcce:
                toggle_05.gameObject.SetActive(false);
                toggle_05_r.gameObject.SetActive(true);
                UIUtils.SetActive(_text_btntext05, false);
                UIUtils.SetActive(_text_btntext05_r, true);
                toggle_05_r.value = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.LeftHandMode);
                break;
            case EOperationMode.Wheel:
                toggle_05.gameObject.SetActive(true);
                toggle_05_r.gameObject.SetActive(false);
                UIUtils.SetActive(_text_btntext05, true);
                UIUtils.SetActive(_text_btntext05_r, false);
                toggle_05.value = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.LeftHandMode);
                break;
            case EOperationMode.AutoAcceScreenTouch:
                UIUtils.SetActive(_text_btntext05, false);
                UIUtils.SetActive(_text_btntext05_r, false);

                toggle_05.gameObject.SetActive(false);
                toggle_05_r.gameObject.SetActive(false);
                break;
        }
    }
    #endregion
}
