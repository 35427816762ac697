/*
 * A settings panel that loads saved player choices, shows them on its widgets, saves each change
 * at once and applies some of them to the running game. CreateComponent finds every widget under
 * fixed hierarchy paths and attaches callbacks. The camera-view and quality check boxes report
 * through onStateChange, the slider through onChange, and the other buttons through OnClicked,
 * which dispatches on the object name. Most on/off settings share one pattern: a Set*Flag method
 * copies the saved pref into a bool field, an apply method redraws the open/close objects and
 * label and writes the pref back, and an On*Click method flips the field. Camera view, sensitivity
 * and operation mode are snapshotted in OnShow and compared in OnBack, so only changed values are
 * pushed to the fight panel, the car physics or the server.
 */
using UnityEngine;
using GALSATIX;
using AltaRix;

/// <summary>
/// Every widget field stays null until CreateComponent runs, so OnShow, OnClicked and all the
/// attached callbacks depend on it having run first.
/// </summary>
public class UISetFrame	: UIPanelBase
{
    # region UI组件
    /// <summary>
    /// These scroll-text widgets only display localized captions; SetScrollText fills them on every
    /// show.
    /// </summary>
    private UIScrollText _text_control = null;
    private UIScrollText _text_screen = null;
    private UIScrollText _text_dongZuo = null;
    private UIScrollText _text_niZhen = null;
    private UIScrollText _text_kaoJin = null;
    private UIScrollText _text_guDing = null;
    private UIScrollText _text_Quality = null;
    private UIScrollText _text_low = null;
    private UIScrollText _text_middle = null;
    private UIScrollText _text_high = null;
    private UIScrollText _text_snake = null;
    private UIScrollText _text_trigger = null;
    private UIScrollText _text_sound = null;
    private UIScrollText _text_music = null;
    private UIScrollText _text_yinXiao = null;
    private UIScrollText _text_musicEngine = null;
    private UIScrollText _text_sensitivity = null;
    private UIScrollText _text_function = null;
    private UIScrollText _text_feedBack = null;
    private UIScrollText _text_logout = null;
    private UIScrollText _text_comment = null;
    private UIScrollText _text_comment_android = null;


    /// <summary>
    /// The four camera-view boxes; each callback acts only when its box becomes checked and then
    /// records its own view style.
    /// </summary>
    private UICheckBoxObject toggle_Guding;//固定
    private UICheckBoxObject toggle_Gensui;//跟随
    private UICheckBoxObject toggle_Nizhen;//拟真
    private UICheckBoxObject toggle_Dongzuo;//动作
    /// <summary>
    /// Current camera view style; it starts as the saved AngleOfView pref and is updated by the
    /// four view callbacks.
    /// </summary>
    private eGALSATIXCameraViewStyle eViewStyle;
    /// <summary>
    /// Snapshot of the view style taken in OnShow; OnBack compares it with eViewStyle and tells the
    /// fight panel only when they differ.
    /// </summary>
    private eGALSATIXCameraViewStyle eperViewStyle;

    /// <summary>
    /// Quality-level boxes; OnMiddleClick and OnHighClick can force toggle_Low back on for devices
    /// QualityManager flags as low.
    /// </summary>
    private UICheckBoxObject toggle_Low;
    private UICheckBoxObject toggle_Middle;
    private UICheckBoxObject toggle_High;

    /// <summary>
    /// Quality level last applied; ChangeQuality compares against it to skip repeats and updates it
    /// after applying.
    /// </summary>
    private eFramesLevel eFrame;

    /// <summary>
    /// Each bool flag in this group mirrors a saved pref and is flipped by its click handler before
    /// the apply method redraws and saves it.
    /// </summary>
    private bool                                        _bIsDynamicBlurOpen;            //背景模糊点击状态
    private bool                                        _bIsParticalEffectOpen;         //粒子点击状态

    /// <summary>
    /// Each open/close object pair is shown as exactly one of the two, set from the same bool in
    /// the matching Set*Icon or Set*Volume method.
    /// </summary>
    private GameObject                                  _obj_DynamicBlurOpen;           //背景模句开按钮
    private GameObject                                  _obj_DynamicBlurClose;          //背景模句关按钮
    private GameObject                                  _obj_ParticalEffectOpen;        //粒子特效开按钮
    private GameObject                                  _obj_ParticalEffectClose;       //粒子特效关按钮

    private UILabel                                     _label_DynamicBlur;             //背景模句开关Label
    private UILabel                                     _label_ParticalEffect;          //粒子特效开关Label

    /// <summary>
    /// Music, effect and engine flags; the first two also drive SoundManager volumes, while the
    /// engine flag only writes a saved volume pref.
    /// </summary>
    private bool                                        _bIsMusicOpen;             //背景音乐状态
    private bool                                        _bIsMusicEffectOpen;            //音效点击状态
    private bool                                        _bIsMusicEngineOpen;            //引擎点击状态
    private GameObject                                  _obj_musicOpen;                //背景音乐按钮
    private GameObject                                  _obj_musicClose;               //背景音乐关按钮
    private GameObject                                  _obj_musiceffOpen;             //音效开启按
    private GameObject                                  _obj_musiceffClose;            //音效关闭
    private GameObject                                  _obj_musicengOpen;             //引擎开启
    private GameObject                                  _obj_musicengClose;            //引擎关闭

    private UILabel                                     _label_music;                  //背景音乐开关Label
    private UILabel                                     _label_musicEff;               //音效开关Label
    private UILabel                                     _label_musicEngine;             //引擎开关Label

    /// <summary>
    /// Match info, shake and collider-view flags; shake and collider view are also pushed to
    /// GALSATIXCamera when it exists.
    /// </summary>
    private bool                                        _bIsMatchInfoOpen;          //显示战斗信息状态
    private bool                                        _bIsZhenDongOpen;           //眩晕特效状态
    private bool                                        _bIsTriggerOpen;            //自定义碰撞状态
    private GameObject                                  _obj_matchInfoOpen;         //显示战斗信息开按钮
    private GameObject                                  _obj_matchInfoClose;        //显示战斗信息关按钮
    private GameObject                                  _obj_zhendongOpen;          //眩晕特效开
    private GameObject                                  _obj_zhendongClose;         //眩晕特效关
    private GameObject                                  _obj_triggerOpen;           //自定义碰撞开
    private GameObject                                  _obj_triggerClose;          //自定义碰撞关
    private UILabel                                     _label_matchInfo;           //显示战斗信息关开关Label
    private UILabel                                     _label_snake;               //眩晕特效开关Label
    private UILabel                                     _label_trigger;             //自定义碰撞开关Label

    /// <summary>
    /// Game notify flag; unlike the others it has no effect here beyond the label, the open/close
    /// objects and the saved pref.
    /// </summary>
    private bool                                        _bIsGameNotifyOpen;         //自动显示对战信息
    private GameObject                                  _obj_gameNotifyOpen;        //游戏提示开按钮
    private GameObject                                  _obj_gameNotifyClose;       //游戏提示关按钮
    private UILabel                                     _label_gameNotify;          //游戏提示开关Label

    /// <summary>
    /// Feedback button; OnShow decides whether it is visible from config and language checks.
    /// </summary>
    private GameObject                                  _obj_FeedBack;              //意见反馈
    private GameObject                                  _obj_Logout;                //账户注销
    /// <summary>
    /// Shown by CreateComponent only for one channel type; its click calls the platform SDK logout
    /// with no confirmation dialog.
    /// </summary>
    private GameObject                                  _obj_TencentLogout;         //腾讯账户注销
    #endregion

    // 滑动条
    private UISlider _slider;
    /// <summary>
    /// Shows the sensitivity as a whole number from 1 to 100, kept in step with the slider by every
    /// method that sets it.
    /// </summary>
    private UILabel _label_percent;
    /// <summary>
    /// Sensitivity pref read in OnShow; OnBack pushes a new value to the car physics only when the
    /// current pref differs from it.
    /// </summary>
    private int preSensitivityValue;
    #region 数据
    /// <summary>
    /// Owns the control sub-section under the Control node; created in CreateComponent, shown with
    /// _panel in OnShow and released in ClearUIData.
    /// </summary>
    private UICtrlFrame _control = null;//数据集合
    #endregion

    private UIWidget _widget_back;
    private UIWidget _widget_control;
    private UIWidget _widget_music;
    private UIWidget _widget_account;
    private UIWidget _widget_complain;
    /// <summary>
    /// The UIPanel on this panel's own transform, handed to _control.Show.
    /// </summary>
    private UIPanel _panel;
    /// <summary>
    /// Operation mode pref as it was when the panel opened; SendOperationMode compares against it
    /// so the server hears only real changes.
    /// </summary>
    private int mode;

    #region 系统函数
    public UISetFrame()
    { }

    /// <summary>
    /// Needs CreateComponent to have created _control; afterwards _control is null until
    /// CreateComponent runs again.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();


        _control.ClearDataComponent();
        _control = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
     
        // All lookups use paths relative to mTransform; a renamed node in the prefab leaves the
        // field null and later code that uses it fails.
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

        _text_function= UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Funtion/text_function");
        _text_feedBack= UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_FeedBack/text");
        _text_logout = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_Logout/text");
        _text_comment = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_Comment/text");
        _text_comment_android = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/Scroll View/Function/Btn_Comment_Android/text");


        toggle_Guding = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_GuDing");
        toggle_Gensui = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_KaoJin");
        toggle_Nizhen = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_NiZhen");
        toggle_Dongzuo = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Screen/Btn_Dongzuo");

        // Check-box callbacks fire on both checking and unchecking; each handler returns early on
        // false so only the newly checked box acts.
        toggle_Guding.onStateChange = new UICheckBoxObject.OnStateChange(On_FixedClick);
        toggle_Gensui.onStateChange = new UICheckBoxObject.OnStateChange(On_FollowClick);
        toggle_Nizhen.onStateChange = new UICheckBoxObject.OnStateChange(On_Immersive);
        toggle_Dongzuo.onStateChange = new UICheckBoxObject.OnStateChange(On_Animator);

        toggle_Low = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Low");
        toggle_Middle = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_Middle");
        toggle_High = UIUtils.FindComponentByChild<UICheckBoxObject>(mTransform, "adapter/frame/Scroll View/Quality/Btn_High");

        toggle_Low.onStateChange = new UICheckBoxObject.OnStateChange(OnLowClick);
        toggle_Middle.onStateChange = new UICheckBoxObject.OnStateChange(OnMiddleClick);
        toggle_High.onStateChange = new UICheckBoxObject.OnStateChange(OnHighClick);

        _obj_DynamicBlurOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/open");
        _obj_DynamicBlurClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/close");
        _obj_ParticalEffectOpen = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/open");
        _obj_ParticalEffectClose = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/close");

        _label_DynamicBlur = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Quality/DynamicBlur/Btn_DynamicBlur/Label");
        _label_ParticalEffect = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Quality/ParticalEffect/Btn_ParticalEffect/Label");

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

        _obj_FeedBack = UIUtils.FindGameObectByChild(mTransform,"adapter/frame/Scroll View/Function/Btn_FeedBack");
        _obj_Logout = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Function/Btn_Logout");
        _obj_TencentLogout = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/Scroll View/Function/Btn_TencentLogout");

        // 滑动条
        _slider = UIUtils.FindComponentByChild<UISlider>(mTransform, "adapter/frame/Scroll View/Sensitivity/Slider");
        // OnSensitivityChange runs on every slider change and writes the value straight to the
        // pref, so a change is saved even if the panel is left abruptly.
        _slider.onChange.Add(new EventDelegate(OnSensitivityChange));
        _label_percent = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Scroll View/Sensitivity/percent");

        // UICtrlFrame wraps the Control node of the scroll view and is held until ClearUIData.
        _control = new UICtrlFrame(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/Scroll View/Control"));

        _panel = mTransform.GetComponent<UIPanel>();

        // Both comment buttons start hidden; only the Android one can be turned back on below,
        // when the SDK channel matches the tested string.
        UIUtils.SetActive(UIUtils.FindGameObectByChild(this.transform, "adapter/frame/Scroll View/Function/Btn_Comment"), false);
        UIUtils.SetActive(UIUtils.FindGameObectByChild(this.transform, "adapter/frame/Scroll View/Function/Btn_Comment_Android"), false);

        if (ConfigData.IOS_ShenHe || !ConfigData.SetButton)
        {
            UIUtils.SetActive(UIUtils.FindGameObectByChild(this.transform, "adapter/frame/Scroll View/Function/Btn_Comment"), false);
        }

        if (Singleton<PlatformManager>.Instance.platform.GetSDKChannel() == "GOOGLEJPN")
        {
            UIUtils.SetActive(UIUtils.FindGameObectByChild(this.transform, "adapter/frame/Scroll View/Function/Btn_Comment_Android"), true);
        }

        // Exactly one of the two branches runs, so the channel logout button's visibility is set
        // on every CreateComponent call.
        if (ConfigData.eACSType == eAppChannelSourceType.Tencent)
        {
            UIUtils.SetActive(_obj_TencentLogout, true);
        }
        else
        {
            UIUtils.SetActive(_obj_TencentLogout, false);
        }
    }

    protected override void OnShow(params object[] args)
    {
        //获取镜头视角数据
        base.OnShow(args);
        // Default 1 is used when no AngleOfView pref is stored; a value matching no case in
        // SetCurrentViewType leaves all four view boxes unchecked.
        eViewStyle = (eGALSATIXCameraViewStyle)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AngleOfView, 1);
        // Taken before any view box is checked, so OnBack sees the view the player had on entering
        // the panel.
        eperViewStyle = eViewStyle;
        // Loaded before SetCurrentFramesLevel checks a box, so a callback raised for the already
        // saved level ends at ChangeQuality's equality check.
        eFrame = (eFramesLevel)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 1);

        // Shows the control sub-section before the flag setters run, passing this panel's UIPanel.
        _control.Show(_panel);

        // Setters run on every show and re-read prefs, so changes made elsewhere while the panel
        // was hidden appear here; several also re-apply volumes and camera flags.
        SetCurrentFramesLevel();//设置当前画质等级
        // Also captures preSensitivityValue, which OnBack needs, so it must run on each show
        // before the player can move the slider.
        RefreshSensitivityFlag();
        SetCurrentViewType();   //设置当前界面视角
        SetDynamicBlurFlag();
        SetParticalEffectFlag();
        SetMusicFlag();
        SetMusicEffFlag();
        SetMusicEngineFlag();
        SetMatchInfoFlag();
        SetZhenDongFlag();
        SetPengZhuangFlag();
        SetGameNotifyFlag();
        SetScrollText();

        // Default 0 when no operation mode has been saved.
        mode = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);

        _topPack.SetModeName(Language.ValueForKey("Main_Right_Menu_4"));

        // The later checks can only hide feedback, except the Pritefen check at the end, which turns
        // it back on. The order of these blocks therefore decides what is shown.
        if (ConfigData.IOS_ShenHe)
        {
            // The logout button is hidden only under this flag; nothing later in OnShow shows it
            // again.
            UIUtils.SetActive(_obj_Logout, false);
            UIUtils.SetActive(_obj_FeedBack, false);
            CAppLogPrint.InfoFormat("--------------------------    IOSShenHe ----------------------");
        }
        if (ConfigData.isOpenPlatformFlow)
        {
            CAppLogPrint.InfoFormat("各个渠道要求隐藏非渠道信息来源，需要屏蔽玩家互动功能。");
            UIUtils.SetActive(_obj_FeedBack, false);
        }
        if (!Language.isChinese)
        {
            UIUtils.SetActive(_obj_FeedBack, false);
        }

        // For Pritefen channels the feedback button is always shown, even if an earlier check hid it.
        // OnFeedBackClick sends these channels to the platform user center.
        if (ConfigData.eACSType == eAppChannelSourceType.Pritefen || ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)
        {
            UIUtils.SetActive(_obj_FeedBack, true);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name, which must match the hierarchy names used in
    /// CreateComponent; names not listed only get the base handling. View and quality boxes are not
    /// here because they report through onStateChange.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_DynamicCam":
                OnSnakeClick();
                break;
            case "Btn_CrashFrame":
                OnTriggerClick();
                break;
            case "Btn_MatchInfo":
                OnMatchInfoClick();
                break;
            case "Btn_music":
                OnMusicClick();
                break;
            case "Btn_effect":
                OnMusicEffClick();
                break;
            case "Btn_engine":
                OnMusicEngClick();
                break;
            case "Btn_reset":
                OnSensitivityResetClick();
                break;
            case "Btn_Logout":
                OnLogoutClick();
                break;
            case "Btn_DynamicBlur":
                OnDynamicBlurClick();
                break;
            case "Btn_ParticalEffect":
                OnParticalEffectClick();
                break;
            case "Btn_GameNotify":
                OnGameNotifyClick();
                break;
            case "Btn_FeedBack":
                OnFeedBackClick();
                break;
            case "Btn_Comment":
                // Passes "1" to IOSComment in PlayerAttriControl.
                ControlManager.GetControl<PlayerAttriControl>().IOSComment("1");
                break;
            case "Btn_Comment_Android":
                // The URL comes from CUrlManager under the logical name "comment"; a null or empty
                // result opens nothing.
                string commentUrl = CUrlManager.GetUrlByLogicName("comment");
                if (!string.IsNullOrEmpty(commentUrl))
                {
                    Application.OpenURL(commentUrl);
                }
                break;
            case "Btn_TencentLogout":
                {
                    Singleton<PlatformManager>.Instance.platform.SDKLogout();
                }
                break;
        }
    }

    protected override void OnBack()
    {
        base.OnBack();

        // Changed camera view and sensitivity are pushed only when returning to a race; elsewhere
        // the saved prefs are enough.
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
            if (eViewStyle != eperViewStyle)
            {
                // Sent only on a real change, e.g. entering with FixedStyle and leaving with
                // ActionStyle; checking a box and then going back to the first one sends nothing.
                Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().SetCameraInfo(eViewStyle);
            }

            // Default 0 matches RefreshSensitivityFlag, so a missing pref counts as unchanged as
            // long as the slider was not moved.
            int curSensitivityValue = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Sensitivity, 0);
            if (curSensitivityValue != preSensitivityValue)
            {
                // Each link from control to scene model to character to car physics is checked, so
                // leaving a race scene that has no live car skips the update quietly.
                InGamingControl mGlobalCtrl = ControlManager.GetControl<InGamingControl>();

                if (mGlobalCtrl != null)
                {
                    Character_Me _character = mGlobalCtrl.sceneModel._MySelf;
                    if (_character != null && _character.GetCarPhysics() != null)
                    {
                        // The pref holds 1 to 100 and is divided by 50, so the reset value 40
                        // gives 0.8 and the maximum 100 gives 2.0.
                        _character.GetCarPhysics().SetSensitivityValue(curSensitivityValue / 50.0f);
                    }
                }
            }
        }
        // Runs whichever scene came before, unlike the camera and sensitivity updates above.
        SendOperationMode();
    }

    private void SendOperationMode()//修改，防止服务器报错。
    {
        // Read with the same default 0 as the snapshot in OnShow, so a pref that was never set is
        // not sent as a change.
        int curOperationMode = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);

        if (mode == curOperationMode)
            return;

        ControlManager.GetControl<PlayerAttriControl>().SendOperationMode(curOperationMode);
    }
    #endregion


    /// <summary>
    /// Re-applied on every show so the captions follow the current language.
    /// </summary>
    private void SetScrollText()
    {
        _text_control.text = Language.ValueForKey("SetFrame_tip_control");
        _text_screen.text = Language.ValueForKey("SetFrame_tip_screen");
        _text_dongZuo.text = Language.ValueForKey("SetFrame_tip_dongzuo");
        _text_niZhen.text = Language.ValueForKey("SetFrame_tip_nizhen");
        _text_kaoJin.text = Language.ValueForKey("SetFrame_tip_kaojin");
        _text_guDing.text = Language.ValueForKey("SetFrame_tip_guding");
        _text_Quality.text = Language.ValueForKey("SetFrame_tip_quality");
        _text_low.text = Language.ValueForKey("SetFrame_tip_low");
        _text_middle.text = Language.ValueForKey("SetFrame_tip_middle");
        _text_high.text = Language.ValueForKey("SetFrame_tip_high");
        _text_snake.text = Language.ValueForKey("SetFrame_tip_snake");
        _text_trigger.text = Language.ValueForKey("SetFrame_tip_trigger");
        _text_sound.text = Language.ValueForKey("SetFrame_tip_sound");
        _text_music.text = Language.ValueForKey("SetFrame_tip_music");
        _text_yinXiao.text = Language.ValueForKey("SetFrame_tip_musicEff");
        _text_sensitivity.text = Language.ValueForKey("SetFrame_tip_sensitivity");
        // Uses the same channel test as OnFeedBackClick, so the caption matches what the button
        // does: the GM key for Pritefen channels, the complaint key for all others.
        if (ConfigData.eACSType == eAppChannelSourceType.Pritefen || ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)
        {
            _text_feedBack.text = Language.ValueForKey("SetFrame_btn_GM");
        }
        else
        {
            _text_feedBack.text = Language.ValueForKey("SetFrame_btn_complian");
        }
        // These two go through UIUtils.SetText with the key itself rather than the text looked up
        // through Language.ValueForKey.
        UIUtils.SetText(_text_comment, "SetFrame_btn_comment");
        UIUtils.SetText(_text_comment_android, "SetFrame_btn_comment");
    }

    /// <summary>
    /// Clamps the slider to at least 0.01 before converting, so the stored value is never 0.
    /// Example: 0.005 becomes 0.01, giving 1; 0.437 gives FloorToInt(43.7) = 43.
    /// </summary>
    private void OnSensitivityChange()
    {
        if (_slider.value < 0.01)
        {
            _slider.value = 0.01f;
        }
        int valuePercent = Mathf.FloorToInt(_slider.value * 100);
        _label_percent.text = valuePercent.ToString();
        // Saved at once, but a running race only gets the new value from OnBack.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Sensitivity, valuePercent);
    }

    private void RefreshSensitivityFlag()
    {
        int sensitivityValue = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Sensitivity, 0);
        preSensitivityValue = sensitivityValue;
        // Turns the 0–100 pref back into the slider's 0–1 range, e.g. 43 becomes 0.43.
        _slider.value = sensitivityValue / 100.0f;
        _label_percent.text = sensitivityValue.ToString();
    }

    private void OnSensitivityResetClick()
    {
        // Slider, label and pref are all set by hand to 40, which OnBack then turns into a car
        // physics value of 0.8.
        _slider.value = 0.4f;
        _label_percent.text = 40.ToString();
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Sensitivity, 40);
    }
    
    private void SetMusicEffFlag()
    {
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
    /// Called both when opening the panel and on click, so the effects volume is reset to exactly
    /// 1.0 or 0.0 each time, replacing any other SoundVolume value saved earlier.
    /// </summary>
    private void SetMusicEffVolume(bool open)
    {
        if (open)
        {
            _obj_musiceffClose.SetActive(false);
            _obj_musiceffOpen.SetActive(true);
            UIUtils.SetData(_label_musicEff, Language.ValueForKey("MusicScreen_tip_open"));
            Singleton<SoundManager>.Instance.SetSFXVolume(1.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.SoundVolume, 1.0f);
        }
        else
        {
            _obj_musiceffOpen.SetActive(false);
            _obj_musiceffClose.SetActive(true);
            UIUtils.SetData(_label_musicEff, Language.ValueForKey("MusicScreen_tip_close"));
            Singleton<SoundManager>.Instance.SetSFXVolume(0.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.SoundVolume, 0.0f);
        }
    }

    /// <summary>
    /// The flipped flag is saved under MusicEffOpen, while SetMusicEffVolume saves the matching
    /// SoundVolume.
    /// </summary>
    private void OnMusicEffClick()
    {
        _bIsMusicEffectOpen = !_bIsMusicEffectOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicEffOpen, _bIsMusicEffectOpen);
        SetMusicEffVolume(_bIsMusicEffectOpen);
    }

    private void SetMusicFlag()
    {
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
    /// Same pattern as the effects volume: background music goes to 1.0 or 0.0 in SoundManager and
    /// in the MusicVolume pref.
    /// </summary>
    private void SetMusicVolume(bool open)
    {
        if (open)
        {
            _obj_musicClose.SetActive(false);
            _obj_musicOpen.SetActive(true);
            UIUtils.SetData(_label_music, Language.ValueForKey("MusicScreen_tip_open"));
            Singleton<SoundManager>.Instance.SetMusicVolume(1.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicVolume, 1.0f);
        }
        else
        {
            _obj_musicOpen.SetActive(false);
            _obj_musicClose.SetActive(true);
            UIUtils.SetData(_label_music, Language.ValueForKey("MusicScreen_tip_close"));
            Singleton<SoundManager>.Instance.SetMusicVolume(0.0f);
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicVolume, 0.0f);
        }
    }

    private void OnMusicClick()
    {
        _bIsMusicOpen = !_bIsMusicOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MusicOpen, _bIsMusicOpen);
        SetMusicVolume(_bIsMusicOpen);
    }

    private void OnMusicEngClick()
    {
        _bIsMusicEngineOpen = !_bIsMusicEngineOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundOpen, _bIsMusicEngineOpen);
        SetMusicEngineVolume(_bIsMusicEngineOpen);
    }

    /// <summary>
    /// Unlike music and effects, this makes no SoundManager call; it only saves EngineSoundVolume
    /// as 1.0 or 0.0 for other code to read.
    /// </summary>
    private void SetMusicEngineVolume(bool open)
    {
        if (open)
        {
            _obj_musicengClose.SetActive(false);
            _obj_musicengOpen.SetActive(true);
            UIUtils.SetData(_label_musicEngine, Language.ValueForKey("MusicScreen_tip_open"));
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundVolume, 1.0f);
        }
        else
        {
            _obj_musicengOpen.SetActive(false);
            _obj_musicengClose.SetActive(true);
            UIUtils.SetData(_label_musicEngine, Language.ValueForKey("MusicScreen_tip_close"));
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.EngineSoundVolume, 0.0f);
        }
    }

    private void SetMusicEngineFlag()
    {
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

    /// <summary>
    /// Unknown and any unlisted value leave all three quality boxes unchecked. Checking a box here
    /// can raise its callback, which ChangeQuality then skips because the level already equals
    /// eFrame.
    /// </summary>
    private void SetCurrentFramesLevel()
    {
        //设置当画质等级
        switch (eFrame)
        {
            case eFramesLevel.Unknown:
                break;
            case eFramesLevel.Low:
                toggle_Low.isChecked = true;
                break;
            case eFramesLevel.Medium:
                toggle_Middle.isChecked = true;
                break;
            case eFramesLevel.High:
                toggle_High.isChecked = true;
                break;
            default:
                break;
        }
    }

    private void OnLowClick(bool state)
    {
        if (!state) return;

        CAppLogPrint.InfoFormat("低画质");

        ChangeQuality(eFramesLevel.Low);
    }

    /// <summary>
    /// On a device QualityManager flags as low, medium is refused: the low box is checked again, a
    /// warning is shown and the level is not changed.
    /// </summary>
    private void OnMiddleClick(bool state)
    {
        if (!state) return;

        if (QualityManager.bIsLow)
        {
            toggle_Low.isChecked = true;
            UIPublicManager.OpenDialogWarnText("CommonText_phoneLow");
            return;
        }

        ChangeQuality(eFramesLevel.Medium);
        
        CAppLogPrint.InfoFormat("中画质");
    }

    /// <summary>
    /// Same low-device guard as OnMiddleClick, so high quality can never be chosen on such a
    /// device.
    /// </summary>
    private void OnHighClick(bool state)
    {
        if (!state) return;
        if (QualityManager.bIsLow)
        {
            toggle_Low.isChecked = true;
            UIPublicManager.OpenDialogWarnText("CommonText_phoneLow");
            return;
        }

        ChangeQuality(eFramesLevel.High);

        CAppLogPrint.InfoFormat("高画质");
    }

    private void ChangeQuality(eFramesLevel framesLevel)
    {

        // A repeat of the current level, e.g. eFrame Medium and framesLevel Medium, returns here
        // without touching prefs, QualityManager or the slider.
        if (framesLevel.Equals(eFrame))    return;
        
        // Captured before the level changes, and the timer's lambda keeps this copy to write back
        // after 0.1 seconds.
        float tempSlider = _slider.value;

        // Set before SetFramesLevel so the flag is already true when the level change runs.
        QualityManager.isShowBlack = true;

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, (int)framesLevel);

        QualityManager.SetFramesLevel(framesLevel);

        // Updated only after the pref and QualityManager are set, so a later call with this level
        // counts as a repeat.
        eFrame = framesLevel;

//这里为解决切换画质之后灵敏度会变化。
        vp_Timer.In(0.1f, () => { _slider.value = tempSlider; });
    }

    /// <summary>
    /// Blocked on low devices before the flag flips, so the stored blur state does not change
    /// there; the particle switch below has no such guard.
    /// </summary>
    private void OnDynamicBlurClick()//背景模糊
    {
        if (QualityManager.bIsLow)
        {
            UIPublicManager.OpenDialogWarnText("CommonText_phoneLow");
            return;
        }

        _bIsDynamicBlurOpen = !_bIsDynamicBlurOpen;
        ChangeDynamicBlur(_bIsDynamicBlurOpen);
    }

    /// <summary>
    /// Redraws and saves the flag; it is shared by the click path and by SetDynamicBlurFlag when
    /// the panel opens.
    /// </summary>
    private void ChangeDynamicBlur(bool state)//背景模糊
    {
        SetDynamicBlurIcon(state);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.DynamicBlur, state);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
        }
    }

    private void SetDynamicBlurIcon(bool state)//背景模糊
    {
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

    /// <summary>
    /// Reads the saved flag and sends it through ChangeDynamicBlur, which writes the same value
    /// back to the pref.
    /// </summary>
    private void SetDynamicBlurFlag()
    {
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

    private void OnParticalEffectClick()//粒子特效开关
    {
        _bIsParticalEffectOpen = !_bIsParticalEffectOpen;
        ChangeParticalEffect(_bIsParticalEffectOpen);
    }

    /// <summary>
    /// Same redraw-then-save order as the blur switch, used both on click and when the panel opens.
    /// </summary>
    private void ChangeParticalEffect(bool state)//粒子特效开关
    {
        SetParticalEffectIcon(state);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ParticalEffect, state);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
        }
    }

    private void SetParticalEffectIcon(bool state)//粒子特效开关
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

    /// <summary>
    /// Used both when opening the panel and on click; it saves the flag after redrawing the label
    /// and the open/close objects.
    /// </summary>
    private void ChangeMatchInfo(bool bFlag)
    {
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

    /// <summary>
    /// Flips the flag and saves it, then ChangeMatchInfo redraws and saves the same value.
    /// </summary>
    private void OnMatchInfoClick()
    {
        _bIsMatchInfoOpen = !_bIsMatchInfoOpen;
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MatchInfo, _bIsMatchInfoOpen);
        ChangeMatchInfo(_bIsMatchInfoOpen);
    }

    /// <summary>
    /// Runs on each show, so an existing GALSATIXCamera gets the saved collider-view flag again
    /// through ChangePengZhuang.
    /// </summary>
    private void SetPengZhuangFlag()
    {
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

    /// <summary>
    /// Stores the collider view flag, and if a GALSATIXCamera exists, applies it at once as its
    /// destroyed-NPC look-at option.
    /// </summary>
    private void ChangePengZhuang(bool bFlag)
    {
        SetTriggerIcon(bFlag);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ColliderView, bFlag);
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
        }

			// Outside a race the camera instance may be missing, in which case only the pref is
			// kept.
			if (null != GALSATIXCamera.Instance)
					GALSATIXCamera.Instance.OpenDestroyedNPCLookAtOption = bFlag;

    }

    private void OnTriggerClick()
    {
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

    /// <summary>
    /// Runs on each show and sends the saved shake flag through ChangeZhengDong, which reapplies it
    /// to any existing camera.
    /// </summary>
    private void SetZhenDongFlag()
    {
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

    /// <summary>
    /// Stores the shake flag and applies it at once to an existing GALSATIXCamera.
    /// </summary>
    private void ChangeZhengDong(bool bFlag)
    {
        SetSnakeIcon(bFlag);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ShakeState, bFlag);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
        }

			// GALSATIXCamera can be null outside a race, so the flag is only stored then.
			if (null != GALSATIXCamera.Instance)
					GALSATIXCamera.Instance.IsShakingScreen = bFlag;
    }

    /// <summary>
    /// Flips the shake flag; ChangeZhengDong redraws the icon, saves the flag and updates the
    /// camera when there is one.
    /// </summary>
    private void OnSnakeClick()
    {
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

    private void OnGameNotifyClick() //游戏提示点击
    {
        _bIsGameNotifyOpen = !_bIsGameNotifyOpen;
        ChangeGameNotify(_bIsGameNotifyOpen);
    }

    /// <summary>
    /// Only redraws and saves; nothing else in this panel reads the game notify flag.
    /// </summary>
    private void ChangeGameNotify(bool state) //游戏提示点击处理
    {
        SetGameNotifyIcon(state);
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameNotify, state);
    }

    private void SetGameNotifyIcon(bool state) //游戏提示点击处理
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

    /// <summary>
    /// Loads the saved notify flag into _bIsGameNotifyOpen so later clicks flip the right starting
    /// value.
    /// </summary>
    private void SetGameNotifyFlag()
    {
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

    //设置当前视角
    private void SetCurrentViewType()
    {
        // Each view style maps to one box; styles with no case here leave all four unchecked.
        switch (eViewStyle)
        {
            case eGALSATIXCameraViewStyle.ActionStyle:
                toggle_Dongzuo.isChecked = true;
                break;
            case eGALSATIXCameraViewStyle.ApproachingStyle:
                toggle_Gensui.isChecked = true;
                break;
            case eGALSATIXCameraViewStyle.FixedStyle:
                toggle_Guding.isChecked = true;
                break;
            case eGALSATIXCameraViewStyle.VirtualStyle:
                toggle_Nizhen.isChecked = true;
                break;
        }
    }

    /// <summary>
    /// The four view handlers differ only in the style they record; ChangeView saves it, and OnBack
    /// applies it to the race.
    /// </summary>
    private void On_FixedClick(bool state)
    {
        if (!state) return;
        eViewStyle = eGALSATIXCameraViewStyle.FixedStyle;
        ChangeView();

    }
    private void On_FollowClick(bool state)
    {
        if (!state) return;
        eViewStyle = eGALSATIXCameraViewStyle.ApproachingStyle;
        ChangeView();

    }
    private void On_Immersive(bool state)
    {
        if (!state) return;
        eViewStyle = eGALSATIXCameraViewStyle.VirtualStyle;
        ChangeView();

    }
    private void On_Animator(bool state)
    {
        if (!state) return;
        eViewStyle = eGALSATIXCameraViewStyle.ActionStyle;
        ChangeView();

    }

    /// <summary>
    /// Saves the style as an int under AngleOfView, the same key and cast that OnShow reads it back
    /// with.
    /// </summary>
    private void ChangeView()
    {
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.AngleOfView, (int)eViewStyle);

        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
        {
        }
    }

    private void OnFeedBackClick()
    {
        if (ConfigData.eACSType == eAppChannelSourceType.Pritefen || ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)
        {
            // Pritefen channels open the platform user center instead of a dialog, which is why
            // SetScrollText gives them the GM caption.
            Singleton<PlatformManager>.Instance.platform.EnterUserCenter();
        }
        else
        {
            // Channels other than Pritefen get a fixed complaint dialog placed at this screen offset.
            UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, "SetFrame_btn_complian", Language.ValueForKey("SetFrame_complian_content"), new Vector3(-400.0f, 80.0f, 0));
        }
    }

    /// <summary>
    /// Logging out always goes through an OK/cancel dialog; only the confirm callback does
    /// anything.
    /// </summary>
    private void OnLogoutClick()
    {
        UIPublicManager.OpenDialogOKAndCancel(OnLogoutConfirm, OnLogoutCancel, EDialog2.Normal, "注销", "是否注销");
    }

    private void OnLogoutConfirm()
    {
        // Asks LoginControl to log the account out; the panel itself keeps no login state.
        ControlManager.GetControl<LoginControl>().LogoutAccount();
    }

    /// <summary>
    /// Passed as the cancel callback, so choosing cancel leaves the panel and the account as they
    /// were.
    /// </summary>
    private void OnLogoutCancel()
    {

    }
}
