/*
 * A settings popup that loads stored player preferences into checkboxes, on/off switches and a
 * sensitivity slider, and saves most changes to PlayerPrefsData as soon as they are made.
 * CreateComponent finds every widget by its hierarchy path and attaches the checkbox and slider
 * callbacks. OnShow then reads the stored camera view, frame level, sensitivity and operation mode
 * into fields, keeps copies of the opening values, and runs the Set*Flag methods to sync each
 * switch. Clicks reach OnClicked by GameObject name, flip a bool field, and a Change* or
 * Set*Volume method turns it into icons, label text, a saved preference and sometimes SoundManager
 * or camera state. Leaving through OnEmptyClick compares current values with the opening copies
 * and pushes only changed ones to the fight panel, car physics and PlayerAttriControl.
 */
using System;
using UnityEngine;
using GALSATIX;

/// <summary>
/// Holds one bool per on/off switch. Each switch also has a pair of open/close GameObjects, of
/// which exactly one is active, and a UILabel showing the localized open or close text.
/// </summary>
public class UIGameSetFrame : UIPopBase
{
    private UIScrollText _text_title;//标题文本

    /// <summary>
    /// Scrolling text widgets for section titles and option captions. SetScrollText fills them from
    /// Language keys and raises the depth of some of them.
    /// </summary>
    private UIScrollText _text_control;
    private UIScrollText _text_screen;
    private UIScrollText _text_dongZuo;
    private UIScrollText _text_niZhen;
    private UIScrollText _text_kaoJin;
    private UIScrollText _text_guDing;

    private UIScrollText _text_Quality;
    private UIScrollText _text_low;
    private UIScrollText _text_middle;
    private UIScrollText _text_high;

    private UIScrollText _text_snake;
    private UIScrollText _text_trigger;

    private UIScrollText _text_sound;
    private UIScrollText _text_music;
    private UIScrollText _text_yinXiao;
    private UIScrollText _text_musicEngine;

    private UIScrollText _text_sensitivity;

    private UIScrollText _text_function;
    private UIScrollText _text_feedBack;
    private UIScrollText _text_logout;


    //视野类型toggle
    private UICheckBoxObject toggle_Guding;
    /// <summary>
    /// Together with toggle_Guding, these four checkboxes select one camera view, and each
    /// onStateChange handler acts only when its box becomes checked. toggle_Gensui is bound to
    /// Btn_KaoJin and selects ApproachingStyle.
    /// </summary>
    private UICheckBoxObject toggle_Gensui;
    private UICheckBoxObject toggle_Nizhen;
    private UICheckBoxObject toggle_Dongzuo;
    /// <summary>
    /// eViewStyle is the view chosen now, and eperViewStyle is the value read in OnShow.
    /// OnEmptyClick pushes the view to the fight panel only when the two differ.
    /// </summary>
    private GALSATIX.eGALSATIXCameraViewStyle eViewStyle;
    private GALSATIX.eGALSATIXCameraViewStyle eperViewStyle;

    //帧率类型toggle
    private UICheckBoxObject toggle_Low;
    private UICheckBoxObject toggle_Middle;
    private UICheckBoxObject toggle_High;
    /// <summary>
    /// eFrame tracks the selected frame level and is saved at once. ePreFrame keeps the level read
    /// in OnShow, so the public ChangeQuality applies it to QualityManager only on a real change.
    /// </summary>
    private eFramesLevel eFrame;
    private eFramesLevel ePreFrame;

    //动态模糊开关
    private bool _bIsDynamicBlurOpen = false;
    //粒子特效开关
    private bool _bIsParticalEffectOpen = false;

    //开关图片
    private GameObject _obj_DynamicBlurOpen;
    private GameObject _obj_DynamicBlurClose;
    private GameObject _obj_ParticalEffectOpen;
    private GameObject _obj_ParticalEffectClose;

    private UILabel _label_DynamicBlur;
    private UILabel _label_ParticalEffect;

    //音乐开关
    private bool _bIsMusicOpen = false;

    //音效开关
    private bool _bIsMusicEffectOpen = false;

    //引擎开关
    private bool _bIsMusicEngineOpen = false;

    //开关图片
    private GameObject _obj_musicOpen;
    /// <summary>
    /// Open/close icon pairs for the music, sound-effect and engine switches. The Set*Volume
    /// methods activate one of each pair and hide the other.
    /// </summary>
    private GameObject _obj_musicClose;
    private GameObject _obj_musiceffOpen;
    private GameObject _obj_musiceffClose;
    private GameObject _obj_musicengOpen;
    private GameObject _obj_musicengClose;

    //开关说明
    private UILabel _label_music;
    private UILabel _label_musicEff;
    private UILabel _label_musicEngine;

    //对局信息开关
    private bool _bIsMatchInfoOpen = false;

    //震动效果开关
    private bool _bIsZhenDongOpen = false;

    //碰撞效果开关
    private bool _bIsTriggerOpen = false;

    //游戏通知开关
    private bool _bIsGameNotifyOpen = false;

    //开关图片
    private GameObject _obj_matchInfoOpen;
    /// <summary>
    /// Open/close pairs for the match info, shake, collider view and game notify switches. Each
    /// Set*Icon method activates one and hides the other.
    /// </summary>
    private GameObject _obj_matchInfoClose;
    private GameObject _obj_zhendongOpen;
    private GameObject _obj_zhendongClose;
    private GameObject _obj_triggerOpen;
    private GameObject _obj_triggerClose;
    private GameObject _obj_gameNotifyOpen;
    private GameObject _obj_gameNotifyClose;

    //开关说明,
    private UILabel _label_matchInfo;
    private UILabel _label_snake;
    private UILabel _label_trigger;
    private UILabel _label_gameNotify;


    //灵敏度
    private UISlider _slider;//灵敏度
    private UILabel _label_percent;//灵敏度百分比

    /// <summary>
    /// Sensitivity percent read in OnShow. OnEmptyClick pushes the current stored percent to the
    /// car physics only if it differs from this.
    /// </summary>
    private int preSensitivityValue = 0;  

    /// <summary>
    /// Sub-view for the Control section. It is built over its transform in CreateComponent, shown
    /// with this frame's panel in OnShow and cleared in ClearUIData.
    /// </summary>
    private UICtrlFrame _control;

    //返回
    private UIWidget _widget_back;

    //控制设置
    private UIWidget _widget_control;
    //声音设置
    private UIWidget _widget_music;
    //账号设置
    private UIWidget _widget_account;
    //投诉设置
    private UIWidget _widget_complain;

    /// <summary>
    /// UIPanel on this frame's root. Its depth is the base for the scroll text depths in
    /// SetScrollText, and it is handed to _control.Show.
    /// </summary>
    private UIPanel _panel;

    //操作模式
    private int mode;

    public UIGameSetFrame()
    {        
    }

    /// <summary>
    /// Releases the control sub-view after the base cleanup. _control is null afterwards, so
    /// CreateComponent has to run again before the next OnShow, which calls _control.Show.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();

        _control.ClearDataComponent();
        _control = null;
    }

    /// <summary>
    /// Resolves every widget by its path under mTransform, so renaming or moving a node in the
    /// prefab breaks the matching lookup. Checkbox and slider callbacks are attached here, once per
    /// component creation, not in OnShow.
    /// </summary>
    protected override void  CreateComponent()
    {
        base.CreateComponent();

        _text_title = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/top/text_title");

        _text_control = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Control/text_control");

        _text_screen = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Screen/text_Screen");
        _text_dongZuo = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Screen/Btn_Dongzuo/text_DongZuo");
        _text_niZhen = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Screen/Btn_NiZhen/text_NiZhen");
        _text_kaoJin = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Screen/Btn_KaoJin/text_KaoJin");
        _text_guDing = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Screen/Btn_GuDing/text_GuDing");

        _text_Quality = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Quality/text_Quality");
        _text_low = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Low/text_Low");
        _text_high = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Quality/Btn_High/text_High");
        _text_middle = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Middle/text_Middle");

        _text_snake = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Show/DynamicCam/text_DynamicCam");
        _text_trigger = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Show/CrashFrame/text_CrashFrame");

        _text_sound = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Music/text_music");
        _text_music = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Music/music/text_music");
        _text_yinXiao = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Music/effect/text_effect");
        _text_musicEngine = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Music/engine/text_engine");
        _text_sensitivity = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Sensitivity/text_sensitivity");

        _text_function = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Funtion/text_function");
        _text_feedBack = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_FeedBack/text");
        _text_logout = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_Logout/text");


        toggle_Guding = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_GuDing");
        toggle_Gensui = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_KaoJin");
        toggle_Nizhen = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_NiZhen");
        toggle_Dongzuo = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_Dongzuo");

        // Each handler receives the new checked state. Assigning onStateChange replaces any
        // earlier handler rather than adding a second one.
        toggle_Guding.onStateChange = On_FixedClick;
        toggle_Gensui.onStateChange = On_FollowClick;
        toggle_Nizhen.onStateChange = On_Immersive;
        toggle_Dongzuo.onStateChange = On_Animator;

        toggle_Low = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Low");
        toggle_Middle = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Middle");
        toggle_High = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_High");


        toggle_Low.onStateChange = OnLowClick;
        toggle_Middle.onStateChange = OnMiddleClick;
        toggle_High.onStateChange = OnHighClick;

        _obj_DynamicBlurOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/open");
        _obj_DynamicBlurClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/close");
        _obj_ParticalEffectOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/open");
        _obj_ParticalEffectClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/close");

        _label_DynamicBlur = UIUtils.FindComponentByChild<UILabel>(mTransform,
            "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/Label");

        _label_ParticalEffect = UIUtils.FindComponentByChild<UILabel>(mTransform,
            "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/Label");

        _obj_musicOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/music/Btn_music/open");
        _obj_musicClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/music/Btn_music/close");

        _obj_musiceffOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/effect/Btn_effect/open");
        _obj_musiceffClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/effect/Btn_effect/close");

        _obj_musicengOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/engine/Btn_engine/open");
        _obj_musicengClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Music/engine/Btn_engine/close");

        _label_music = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Music/music/Btn_music/Label");
        _label_musicEff = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Music/effect/Btn_effect/Label");
        _label_musicEngine = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Music/engine/Btn_engine/Label");
        _obj_matchInfoOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/MatchInfo/Btn_MatchInfo/open");
        _obj_matchInfoClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/MatchInfo/Btn_MatchInfo/close");

        _obj_zhendongOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/DynamicCam/Btn_DynamicCam/open");
        _obj_zhendongClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/DynamicCam/Btn_DynamicCam/close");

        _obj_triggerOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/CrashFrame/Btn_CrashFrame/open");
        _obj_triggerClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Show/CrashFrame/Btn_CrashFrame/close");

        _label_snake = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Show/DynamicCam/Btn_DynamicCam/Label");
        _label_trigger = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Show/CrashFrame/Btn_CrashFrame/Label");
        _label_matchInfo = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Show/MatchInfo/Btn_MatchInfo/Label");

        _obj_gameNotifyOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Function/GameNotify/Btn_GameNotify/open");
        _obj_gameNotifyClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Function/GameNotify/Btn_GameNotify/close");
        _label_gameNotify = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Function/GameNotify/Btn_GameNotify/Label");


        _slider = UIUtils.FindComponentByChild<UISlider>(mTransform, "adapter/frame/Scroll View/Sensitivity/Slider");
        // The callback goes into NGUI's onChange list and takes no argument, so
        // OnSensitivityChange reads _slider.value itself.
        _slider.onChange.Add(new EventDelegate(OnSensitivityChange));
        _label_percent = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Sensitivity/percent");

        // UICtrlFrame takes the Control section's transform and manages those widgets; this frame
        // only shows it and clears it.
        _control = new UICtrlFrame(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/Scroll View/Control"));

        // Taken from the root rather than looked up by path. SetScrollText and _control.Show both
        // rely on it being present.
        _panel = mTransform.GetComponent<UIPanel>();
    }


    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // The second argument is the fallback when nothing is stored: view style 1 here and frame
        // level 2 below, each cast to its enum; sensitivity and operation mode fall back to 0.
        eViewStyle = (GALSATIX.eGALSATIXCameraViewStyle)(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AngleOfView, 1));
        // Copied before any checkbox is set, so later handler calls change only eViewStyle and the
        // close path can still detect a difference.
        eperViewStyle = this.eViewStyle;

        eFrame = (eFramesLevel)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 2);
        // Same pattern for the frame level: ePreFrame stays at the opening value while eFrame
        // follows the user's choice.
        ePreFrame = eFrame;

        _control.Show(_panel);

        SetCurrentFramesLevel();
        RefreshSensitivityFlag();
        SetCurrentViewType();
        SetDynamicBlurFlag();
        SetParticalEffectFlag();
        SetMusicFlag();
        SetMusicEffFlag();
        SetMusicEngineFlag();
        SetMatchInfoFlag();
        SetZhenDongFlag();
        SetPengZhuangFlag();
        SetGameNotifyFlag();

        // Captions and depths are set after the state sync. Only the widgets listed in
        // SetScrollText get the raised depth.
        SetScrollText();

        // Read last and kept in mode. SendOperationMode compares against it when the frame closes.
        mode = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Re-runs the full OnShow with no arguments, which calls base.OnShow again and re-reads every
    /// preference. This resets the opening copies (eperViewStyle, ePreFrame, preSensitivityValue,
    /// mode) to the current stored values.
    /// </summary>
    protected override void OnReShow(params object[] args)
    {
        base.OnReShow(args);
        OnShow();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        // Dispatch is by the clicked GameObject's name, so each case string has to match the
        // button name in the hierarchy. Names with no case fall to default and get only the base
        // handling.
        switch (go.name)
        {
            case "Btn_DynamicCam":
                {
                    OnSnakeClick();
                }
                break;

            case "Btn_CrashFrame":
                {
                    OnTriggerClick();
                }
                break;

            case "Btn_MatchInfo":
                {
                    OnMatchInfoClick();
                }
                break;

            case "Btn_music":
                {
                    OnMusicClick();
                }
                break;

            case "Btn_effect":
                {
                    OnMusicEffClick();
                }
                break;

            case "Btn_engine":
                {
                    OnMusicEngClick();
                }
                break;

            case "Btn_reset":
                {
                    OnSensitivityResetClick();
                }
                break;

            case "Btn_Logout":
                {
                    OnLogoutClick();
                }
                break;

            case "Btn_DynamicBlur":
                {
                    OnDynamicBlurClick();
                }
                break;
            case "Btn_ParticalEffect":
                {
                    OnParticalEffectClick();
                }
                break;

            case "Btn_GameNotify":
                {
                    OnGameNotifyClick();
                }
                break;

            case "Btn_FeedBack":
                {
                    OnFeedBackClick();
                }
                break;

            // Btn_Empty runs the same close-time apply step as the back button.
            case "Btn_Empty":
                {
                    OnEmptyClick();
                }
                break;

            default:
                break;
        }
    }

    protected override void OnBack_Click()
    {
        base.OnBack_Click();

        // Runs after the base back handling, so back and Btn_Empty share one apply step.
        OnEmptyClick();
    }

    protected void OnEmptyClick()
    {
        // Camera view and sensitivity are pushed only when the previous scene is GameScene, and
        // each only if it differs from the value captured in OnShow. The operation mode check at
        // the end runs in every case.
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
            if (this.eViewStyle != this.eperViewStyle)
            {
                // Uses eViewStyle directly. ChangeView has already saved the same value as
                // AngleOfView.
                Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().SetCameraInfo(this.eViewStyle);
            }

            // Reads the stored percent rather than the slider, so a drag or reset already saved by
            // OnSensitivityChange or OnSensitivityResetClick is picked up.
            int sensitivityValue = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Sensitivity, 0);
            if (sensitivityValue != preSensitivityValue)
            {
                InGamingControl inGaming = ControlManager.GetControl<InGamingControl>();
                if (inGaming != null)
                {
                    Character_Me mySelf = inGaming.sceneModel._MySelf;
                    if (mySelf != null && mySelf.GetCarPhysics() != null)
                    {
                        // The percent is divided by 50: the reset value 40 becomes 0.8, 50 becomes
                        // 1.0 and 100 becomes 2.0. The nested null checks skip the update when
                        // there is no in-game control, player or car physics.
                        mySelf.GetCarPhysics().SetSensitivityValue(sensitivityValue / 50.0f);
                    }
                }
            }
        }

        SendOperationMode();
    }

    /// <summary>
    /// Sends the stored operation mode through PlayerAttriControl only when it differs from mode,
    /// the value read at the end of OnShow. For example, opened with 0 and now 1 sends 1, while 0
    /// and 0 sends nothing.
    /// </summary>
    private void SendOperationMode()
    {
        int newMode = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);

        if (this.mode == newMode)
        {
            return;
        }

        ControlManager.GetControl<PlayerAttriControl>().SendOperationMode(newMode);
    }

    /// <summary>
    /// Each listed text gets the panel depth plus 2, so a panel depth of 10 gives 12.
    /// _text_control, _text_Quality, _text_low and the other unlisted texts keep their own depth.
    /// Captions are then filled from Language keys.
    /// </summary>
    private void SetScrollText()
    {
        _text_screen.SetDepth(_panel.depth + 2);
        _text_dongZuo.SetDepth(_panel.depth + 2);
        _text_niZhen.SetDepth(_panel.depth + 2);
        _text_kaoJin.SetDepth(_panel.depth + 2);
        _text_guDing.SetDepth(_panel.depth + 2);

        _text_snake.SetDepth(_panel.depth + 2);
        _text_trigger.SetDepth(_panel.depth + 2);

        _text_music.SetDepth(_panel.depth + 2);
        _text_yinXiao.SetDepth(_panel.depth + 2);

        _text_sensitivity.SetDepth(_panel.depth + 2);

        _text_control.text = Language.ValueForKey( "SetFrame_tip_control");
        _text_screen.text = Language.ValueForKey( "SetFrame_tip_screen");
        _text_dongZuo.text = Language.ValueForKey( "SetFrame_tip_dongzuo");
        _text_niZhen.text = Language.ValueForKey( "SetFrame_tip_nizhen");
        _text_kaoJin.text = Language.ValueForKey( "SetFrame_tip_kaojin");
        _text_guDing.text = Language.ValueForKey( "SetFrame_tip_guding");

        _text_Quality.text = Language.ValueForKey( "SetFrame_tip_quality");
        _text_low.text = Language.ValueForKey( "SetFrame_tip_low");
        _text_middle.text = Language.ValueForKey( "SetFrame_tip_middle");
        _text_high.text = Language.ValueForKey( "SetFrame_tip_high");

        _text_snake.text = Language.ValueForKey( "SetFrame_tip_snake");
        _text_trigger.text = Language.ValueForKey( "SetFrame_tip_trigger");

        _text_sound.text = Language.ValueForKey( "SetFrame_tip_sound");
        _text_music.text = Language.ValueForKey( "SetFrame_tip_music");
        _text_yinXiao.text = Language.ValueForKey( "SetFrame_tip_musicEff");

        _text_sensitivity.text = Language.ValueForKey( "SetFrame_tip_sensitivity");

        _text_feedBack.text = Language.ValueForKey( "SetFrame_btn_complian");
    }

    /// <summary>
    /// 更改灵敏度
    /// </summary>
    private void OnSensitivityChange()
    {
        // NGUI slider values run from 0 to 1. Values under 0.01 are raised to 0.01, so the saved
        // percent is at least 1 after any drag.
        if (_slider.value < 0.01)
        {
            _slider.value = 0.01f;
        }

        // FloorToInt of the value times 100: 0.456 gives 45, 0.999 gives 99 and 1.0 gives 100.
        int percent = Mathf.FloorToInt(_slider.value * 100);

        _label_percent.text = percent.ToString();

        // Saved on every change, not only on close. OnEmptyClick later compares this stored value
        // with preSensitivityValue.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Sensitivity, percent);
    }

    private void RefreshSensitivityFlag()
    {
        // Loads the stored percent (0 if missing) and records it as preSensitivityValue for the
        // close-time comparison. The slider gets it as a fraction, so 40 becomes 0.4.
        int sensitivityValue = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Sensitivity, 0);

        this.preSensitivityValue = sensitivityValue;

        _slider.value = sensitivityValue / 100.0f;
        _label_percent.text = sensitivityValue.ToString();
    }

    private void OnSensitivityResetClick()
    {
        // Restores 40 percent, matching slider value 0.4. The value is saved at once, so closing
        // in a game applies 40 / 50 = 0.8 when it differs from the opening value.
        _slider.value = 0.4f;
        _label_percent.text = 40.ToString();

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Sensitivity, 40);
    }

    //音效开关设置
    private void SetMusicEffFlag()
    {
        // Copies the stored MusicEffOpen flag into the field and then applies it. Opening the
        // frame therefore also resets the sound-effect volume to full or zero.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
        {
            _bIsMusicEffectOpen = true;
        }
        else
        {
            _bIsMusicEffectOpen = false;
        }
        SetMusicEffVolume(_bIsMusicEffectOpen);
    }

    /// <summary>
    /// Shows one of the open/close icons and sets the label text. It drives SoundManager's SFX
    /// volume to 1.0 or 0.0 and saves the same number as SoundVolume, so any level between those
    /// two is overwritten.
    /// </summary>
    private void SetMusicEffVolume(bool open)
    {
        if (open)
        {
            _obj_musiceffClose.SetActive(false);
            _obj_musiceffOpen.SetActive(true);

            UIUtils.SetData(_label_musicEff, Language.ValueForKey("MusicScreen_tip_open"));

            //开
            Singleton<SoundManager>.Instance.SetSFXVolume(1.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.SoundVolume, 1.0f);
        }
        else
        {
            _obj_musiceffOpen.SetActive(false);
            _obj_musiceffClose.SetActive(true);

            UIUtils.SetData(_label_musicEff, Language.ValueForKey("MusicScreen_tip_close"));

            //关
            Singleton<SoundManager>.Instance.SetSFXVolume(0.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.SoundVolume, 0.0f);
        }
    }

    //音效开关
    private void OnMusicEffClick()
    {
        // Flips the field, saves it as MusicEffOpen, then applies it. MusicEffOpen holds the
        // switch, while SoundVolume holds the resulting level.
        _bIsMusicEffectOpen = !_bIsMusicEffectOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicEffOpen, _bIsMusicEffectOpen);
        SetMusicEffVolume(_bIsMusicEffectOpen);
    }

    //音乐开关设置
    private void SetMusicFlag()
    {
        // Same pattern as the sound-effect switch, with MusicOpen for the switch and MusicVolume
        // for the level.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
        {
            _bIsMusicOpen = true;
        }
        else
        {
            _bIsMusicOpen = false;
        }
        SetMusicVolume(_bIsMusicOpen);

    }

    /// <summary>
    /// Like SetMusicEffVolume, but for the music channel through SoundManager.SetMusicVolume.
    /// </summary>
    private void SetMusicVolume(bool open)
    {
        if (open)
        {
            _obj_musicClose.SetActive(false);
            _obj_musicOpen.SetActive(true);

            UIUtils.SetData(_label_music, Language.ValueForKey("MusicScreen_tip_open"));

            //开
            Singleton<SoundManager>.Instance.SetMusicVolume(1.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicVolume, 1.0f);
        }
        else
        {
            _obj_musicOpen.SetActive(false);
            _obj_musicClose.SetActive(true);

            UIUtils.SetData(_label_music, Language.ValueForKey("MusicScreen_tip_close"));

            //关
            Singleton<SoundManager>.Instance.SetMusicVolume(0.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicVolume, 0.0f);
        }
    }

    //音乐开关点击
    private void OnMusicClick()
    {
        // Flips the music flag, saves it as MusicOpen, then applies the volume.
        _bIsMusicOpen = !_bIsMusicOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicOpen, _bIsMusicOpen);
        SetMusicVolume(_bIsMusicOpen);
    }

    //引擎开关点击
    private void OnMusicEngClick()
    {
        // Engine sound toggles the same way and is saved as EngineSoundOpen.
        _bIsMusicEngineOpen = !_bIsMusicEngineOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundOpen, _bIsMusicEngineOpen);
        SetMusicEngineVolume(_bIsMusicEngineOpen);
    }

    /// <summary>
    /// Unlike the music and effect switches, this makes no SoundManager call. It only updates the
    /// widgets and stores 1.0 or 0.0 as EngineSoundVolume.
    /// </summary>
    private void SetMusicEngineVolume(bool open)
    {
        if (open)
        {
            _obj_musicengClose.SetActive(false);
            _obj_musicengOpen.SetActive(true);

            UIUtils.SetData(_label_musicEngine, Language.ValueForKey("MusicScreen_tip_open"));

            //开
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundVolume, 1.0f);
        }
        else
        {
            _obj_musicengOpen.SetActive(false);
            _obj_musicengClose.SetActive(true);

            UIUtils.SetData(_label_musicEngine, Language.ValueForKey("MusicScreen_tip_close"));

            //关
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundVolume, 0.0f);
        }
    }

    //引擎开关设置
    private void SetMusicEngineFlag()
    {
        // Reads EngineSoundOpen and re-applies it, rewriting EngineSoundVolume to match the
        // switch.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.EngineSoundOpen))
        {
            _bIsMusicEngineOpen = true;
        }
        else
        {
            _bIsMusicEngineOpen = false;
        }
        SetMusicEngineVolume(_bIsMusicEngineOpen);
    }

    //画质设置
    private void SetCurrentFramesLevel()
    {
        // Checks the toggle that matches the stored level. Unknown or any unlisted value leaves
        // every quality toggle as it was.
        switch (eFrame)
        {
            case eFramesLevel.Unknown:
            default:
                break;
            case eFramesLevel.Low:
                {
                    toggle_Low.isChecked = true;
                }
                break;
            case eFramesLevel.Medium:
                {
                    toggle_Middle.isChecked = true;
                }
                break;
            case eFramesLevel.High:
                {
                    toggle_High.isChecked = true;
                }
                break;
        }
    }


    private void OnLowClick(bool state)
    {
        // Unchecked events are ignored, so only the newly selected level acts.
        if (!state)
        {
            return;
        }
        CAppLogPrint.InfoFormat("低画质");
        ChangeQuality(eFramesLevel.Low);
    }

    private void OnMiddleClick(bool state)
    {
        if (!state)
        {
            return;
        }
        // On devices QualityManager flags as low, Medium is refused. The selection is moved back
        // to Low and a warning is shown before returning, so ChangeQuality is not called with
        // Medium.
        if (QualityManager.bIsLow)
        {
            toggle_Low.isChecked = true;
            UIPublicManager.OpenDialogWarnText( "CommonText_phoneLow");
            return;
        }

        ChangeQuality(eFramesLevel.Medium);
        CAppLogPrint.InfoFormat("中画质");

    }

    private void OnHighClick(bool state)
    {
        if (!state)
        {
            return;
        }
        // Same low-device guard as Medium: High is refused and Low is re-checked.
        if (QualityManager.bIsLow)
        {
            toggle_Low.isChecked = true;
            UIPublicManager.OpenDialogWarnText( "CommonText_phoneLow");
            return;
        }
        ChangeQuality(eFramesLevel.High);
        CAppLogPrint.InfoFormat("高画质");

    }

    private void ChangeQuality(eFramesLevel framesLevel)
    {
        // Saves the level and updates eFrame only when it differs. For example, selecting High
        // while eFrame is already High does nothing. QualityManager is not touched here.
        if (framesLevel.Equals(eFrame))
        {
            return;
        }
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, (int)framesLevel);
        this.eFrame = framesLevel;
    }

    public void ChangeQuality()
    {
        // Applies eFrame to QualityManager only when it differs from ePreFrame, the level read in
        // OnShow. Opened at Medium and now Low applies Low; opened and left at Medium does
        // nothing.
        if (eFrame.Equals(ePreFrame))
        {
            return;
        }
        QualityManager.SetFramesLevel(eFrame);
    }

    private void OnDynamicBlurClick()
    {
        // Motion blur can't be switched on devices flagged low; the field and the preference stay
        // unchanged.
        if (QualityManager.bIsLow)
        {
            UIPublicManager.OpenDialogWarnText( "CommonText_phoneLow");
            return;
        }
        _bIsDynamicBlurOpen = !_bIsDynamicBlurOpen;
        ChangeDynamicBlur(_bIsDynamicBlurOpen);
    }

    private void ChangeDynamicBlur(bool state)
    {
        // Updates the icon and label, then saves DynamicBlur. SetDynamicBlurFlag also calls this,
        // so showing the frame writes the stored value back unchanged.
        SetDynamicBlurIcon(state);

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.DynamicBlur, state);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene
            )
        {
        }
    }

    private void SetDynamicBlurIcon(bool state)
    {
        // The label and the open/close pair follow one flag, keeping exactly one icon active.
        if (state)
        {
            _label_DynamicBlur.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_DynamicBlur.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_DynamicBlurOpen.SetActive(state);
        _obj_DynamicBlurClose.SetActive(!state);
    }

    private void SetDynamicBlurFlag()
    {
        // Reads DynamicBlur (false if unset or false) and redraws the switch through
        // ChangeDynamicBlur.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.DynamicBlur))
        {
            _bIsDynamicBlurOpen = true;
        }
        else
        {
            _bIsDynamicBlurOpen = false;
        }

        ChangeDynamicBlur(_bIsDynamicBlurOpen);
    }

    //粒子特效开关设置
    private void OnParticalEffectClick()
    {
        // Unlike motion blur, this switch has no low-device check.
        _bIsParticalEffectOpen = !_bIsParticalEffectOpen;
        ChangeParticalEffect(_bIsParticalEffectOpen);
    }

    private void ChangeParticalEffect(bool state)
    {
        // Updates the widgets and saves ParticalEffect. The same path runs when the frame opens,
        // through SetParticalEffectFlag.
        SetParticalEffectIcon(state);

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ParticalEffect, state);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene
            )
        {
        }
    }

    private void SetParticalEffectIcon(bool state)
    {
        if (state)
        {
            _label_ParticalEffect.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_ParticalEffect.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_ParticalEffectOpen.SetActive(state);
        _obj_ParticalEffectClose.SetActive(!state);
    }

    private void SetParticalEffectFlag()
    {
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.ParticalEffect))
        {
            _bIsParticalEffectOpen = true;
        }
        else
        {
            _bIsParticalEffectOpen = false;
        }

        ChangeParticalEffect(_bIsParticalEffectOpen);
    }

    //对局信息开关设置
    private void SetMatchInfoIcon(bool state)
    {
        if (state)
        {
            _label_matchInfo.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_matchInfo.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_matchInfoOpen.SetActive(state);
        _obj_matchInfoClose.SetActive(!state);
    }

    private void ChangeMatchInfo(bool bFlag)
    {
        // Redraws the match info switch and saves MatchInfo with the same flag.
        SetMatchInfoIcon(bFlag);

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MatchInfo, bFlag);
    }

    private void SetMatchInfoFlag()
    {
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MatchInfo))
        {
            _bIsMatchInfoOpen = true;
        }
        else
        {
            _bIsMatchInfoOpen = false;
        }

        ChangeMatchInfo(_bIsMatchInfoOpen);
    }

    private void OnMatchInfoClick()
    {
        // The preference is written here and again inside ChangeMatchInfo with the same value.
        _bIsMatchInfoOpen = !_bIsMatchInfoOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MatchInfo, _bIsMatchInfoOpen);
        ChangeMatchInfo(_bIsMatchInfoOpen);
    }

    //撞击效果开关设置
    private void SetPengZhuangFlag()
    {
        // Reads ColliderView into _bIsTriggerOpen. The matching button is Btn_CrashFrame, and its
        // widgets use the trigger-named fields.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.ColliderView))
        {
            _bIsTriggerOpen = true;
        }
        else
        {
            _bIsTriggerOpen = false;
        }

        ChangePengZhuang(_bIsTriggerOpen);
    }

    private void ChangePengZhuang(bool bFlag)
    {
        // Saves ColliderView and, when a GALSATIXCamera exists, sets its
        // OpenDestroyedNPCLookAtOption to the same flag.
        SetTriggerIcon(bFlag);

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ColliderView, bFlag);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene
            )
        {
        }

        // GALSATIXCamera.Instance can be null outside a race, so the setting is then only saved.
        if (null != GALSATIXCamera.Instance)
        {
            GALSATIXCamera.Instance.OpenDestroyedNPCLookAtOption = bFlag;
        }
    }

    private void OnTriggerClick()
    {
        // Flips the collider view flag and applies it immediately, including to the live camera
        // when there is one.
        _bIsTriggerOpen = !_bIsTriggerOpen;
        ChangePengZhuang(_bIsTriggerOpen);
    }

    private void SetTriggerIcon(bool state)
    {
        if (state)
        {
            _label_trigger.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_trigger.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_triggerOpen.SetActive(state);
        _obj_triggerClose.SetActive(!state);
    }

    //震动效果开关设置
    private void SetZhenDongFlag()
    {
        // Reads ShakeState into _bIsZhenDongOpen. The matching button is Btn_DynamicCam, and its
        // icons and label use the snake-named fields.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.ShakeState))
        {
            _bIsZhenDongOpen = true;
        }
        else
        {
            _bIsZhenDongOpen = false;
        }

        ChangeZhengDong(_bIsZhenDongOpen);
    }

    private void ChangeZhengDong(bool bFlag)
    {
        // Saves ShakeState and, when a GALSATIXCamera exists, sets IsShakingScreen to match;
        // without a camera only the preference changes.
        SetSnakeIcon(bFlag);

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ShakeState, bFlag);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene
            )
        {
        }

        if (null != GALSATIXCamera.Instance)
        {
            GALSATIXCamera.Instance.IsShakingScreen = bFlag;
        }
    }

    private void OnSnakeClick()
    {
        // Flips the shake flag and applies it at once, not at close.
        _bIsZhenDongOpen = !_bIsZhenDongOpen;
        ChangeZhengDong(_bIsZhenDongOpen);
    }

    private void SetSnakeIcon(bool state)
    {
        if (state)
        {
            _label_snake.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_snake.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_zhendongOpen.SetActive(state);
        _obj_zhendongClose.SetActive(!state);
    }

    //游戏通知开关
    private void OnGameNotifyClick()
    {
        // Only the GameNotify preference and the switch widgets change here.
        _bIsGameNotifyOpen = !_bIsGameNotifyOpen;
        ChangeGameNotify(_bIsGameNotifyOpen);
    }

    private void ChangeGameNotify(bool state)
    {
        SetGameNotifyIcon(state);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameNotify, state);
    }

    private void SetGameNotifyIcon(bool state)
    {
        if (state)
        {
            _label_gameNotify.text = Language.ValueForKey("MusicScreen_tip_open");
        }
        else
        {
            _label_gameNotify.text = Language.ValueForKey("MusicScreen_tip_close");
        }

        _obj_gameNotifyOpen.SetActive(state);
        _obj_gameNotifyClose.SetActive(!state);
    }

    private void SetGameNotifyFlag()
    {
        // Reads GameNotify and redraws the switch, writing the same value back.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.GameNotify))
        {
            _bIsGameNotifyOpen = true;
        }
        else
        {
            _bIsGameNotifyOpen = false;
        }

        ChangeGameNotify(_bIsGameNotifyOpen);
    }

    private void SetCurrentViewType()
    {
        // Checks the checkbox for the stored style. Any value outside these four leaves all view
        // checkboxes as they were.
        switch (eViewStyle)
        {
            case eGALSATIXCameraViewStyle.ActionStyle:
                {
                    toggle_Dongzuo.isChecked = true;
                }
                break;

            case eGALSATIXCameraViewStyle.ApproachingStyle:
                {
                    toggle_Gensui.isChecked = true;
                }
                break;

            case eGALSATIXCameraViewStyle.FixedStyle:
                {
                    toggle_Guding.isChecked = true;
                }
                break;

            case eGALSATIXCameraViewStyle.VirtualStyle:
                {
                    toggle_Nizhen.isChecked = true;
                }
                break;
        }
    }

    private void On_FixedClick(bool state)
    {
        // Only the checked transition counts, so the box being unchecked does not change
        // eViewStyle.
        if (!state)
        {
            return;
        }
        eViewStyle = eGALSATIXCameraViewStyle.FixedStyle;
        ChangeView();
    }

    private void On_FollowClick(bool state)
    {
        if (!state)
        {
            return;
        }
        eViewStyle = eGALSATIXCameraViewStyle.ApproachingStyle;
        ChangeView();
    }

    private void On_Immersive(bool state)
    {
        if (!state)
        {
            return;
        }
        eViewStyle = eGALSATIXCameraViewStyle.VirtualStyle;
        ChangeView();
    }
    private void On_Animator(bool state)
    {
        if (!state)
        {
            return;
        }
        eViewStyle = eGALSATIXCameraViewStyle.ActionStyle;
        ChangeView();
    }

    /// <summary>
    /// 改变视野类型
    /// </summary>
    private void ChangeView()
    {
        // Saves the style at once as AngleOfView. The running camera is updated only at close, in
        // OnEmptyClick, and only if the style differs from eperViewStyle.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.AngleOfView, (int)eViewStyle);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene
            )
        {
        }
    }

    /// <summary>
    /// 反馈
    /// </summary>
    private void OnFeedBackClick()
    {
        UIPublicManager.OpenDialogWarnText("反馈界面还未开发");
    }

    /// <summary>
    /// 注销点击
    /// </summary>
    private void OnLogoutClick()
    {
        // Confirm and cancel are passed as callbacks, and the dialog title and message are fixed
        // literals rather than Language keys.
        UIPublicManager.OpenDialogOKAndCancel(OnLogoutConfirm, OnLogoutCancel, EDialog2.Normal, "注销", "是否注销");
    }

    /// <summary>
    /// 注销确认
    /// </summary>
    private void OnLogoutConfirm()
    {
        // Logout is handed entirely to LoginControl; this frame does no cleanup of its own.
        ControlManager.GetControl<LoginControl>().LogoutAccount();
    }

    /// <summary>
    /// 注销取消
    /// </summary>
    private void OnLogoutCancel()
    {
    }
}
