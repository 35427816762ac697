/*
 * Loading screen that checks for updates. StartCheck tests reachability and either runs
 * CheckGameRes or shows a retry error, and CheckGameRes starts a CheckUpdateRes coroutine with
 * this class's two callbacks. ProgressCallback copies text and progress into the label and slider.
 * ProgressChangeCallback reacts to state changes: after loading it loads the font and shows the
 * notice panel, whose close leads to the EnterHall state. For app or DLL downloads it opens a
 * confirm dialog that starts the download on checkRes.
 */
using UnityEngine;

public class UILoadingPack : UILogoPackBase
{

    UILabel label_update;   //更新
    UILabel label_content;  //更新目录进度
    UISlider slider;        //条

    public CheckUpdateRes checkRes;
    /// <summary>
    /// Set to true only when StartCheck finds no network. CheckGameRes then reopens the error
    /// dialog until the network is reachable, and with false it never shows the dialog.
    /// </summary>
    bool bisCheck;

    public UILoadingPack(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // The running checker is cleared before the reference is dropped.
        if (checkRes != null) { checkRes.Clear(); }
        checkRes = null;

        label_update = null;
        label_content = null;
        slider = null;
    }

    /// <summary>
    /// 更新流程事件通知
    /// </summary>
    /// <param name="eCheckState"></param>
    public void ProgressChangeCallback(CheckUpdateRes.Enum_CheckState eCheckState)
    {
        if (eCheckState == CheckUpdateRes.Enum_CheckState.LOAD_OVER)
        {
            GlobalUI.LoadUIFont(Language.GetFontName());
            StatisticsAnalysisManager.getInstance().ShowNoticePanel();
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_ShowNoticePanel_5, "资源加载完成，显示公告页面", Utils.GetGameRunningTime());
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_OpenAcquiesceNotice_57, "打开默认公告打点", Utils.GetGameRunningTime());
            // NewVerisonPop is passed as the panel's callback. checkRes must still be set here
            // because its notice info is read.
            Singleton<GUIManager>.Instance.ShowPanel<UINoticePanel>(new System.Action(NewVerisonPop), checkRes.getNoticeInfo());
        }
        else if (eCheckState == CheckUpdateRes.Enum_CheckState.DOWNLOAD_APP)
        {
            // The tip text starts as the key NewVersion_app, is replaced by the server's
            // appDownTips entry, then by a language-specific entry. Example: with defaultLan
            // English, appDownTips_English wins when present.
            string tipText = "NewVersion_app";
            if (CUrlManager._dicUrl.ContainsKey("appDownTips"))
            {
                tipText = CUrlManager._dicUrl["appDownTips"];
            }
            string langTipKey = "appDownTips_" + ConfigData.defaultLan.ToString();
            if (CUrlManager._dicUrl.ContainsKey(langTipKey))
            {
                tipText = CUrlManager._dicUrl[langTipKey];
            }
            
             // Both dialog buttons confirm, so the download starts whichever one is pressed.
             UIPublicManager.OpenDialogOK(OnConfirmDownApp, OnConfirmDownApp, EDialogOK.Version, string.Empty, tipText);

        }
        else if (eCheckState == CheckUpdateRes.Enum_CheckState.DOWNLOAD_DLL)
        {
            // AllCountLength is turned into a human-readable size and inserted into the localized
            // text.
            string content = Language.ValueForKey("NewVersion_btn_newVersion", Utils.GetHumanReadSize(checkRes.AllCountLength));
            UIPublicManager.OpenDialogOK(OnConfirmDownDLL, OnConfirmDownDLL, EDialogOK.Version, string.Empty, content);
        }
    }

    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="eCheckState"></param>
    /// <param name="strDes"></param>
    public void ProgressCallback(CheckUpdateRes.Enum_CheckState eCheckState, float fProgress, string strDes, string strError)
    {
        UIUtils.SetText(label_update, strDes);
        UIUtils.SetValue(slider, fProgress);
    }

    protected override void OnInit()
    {
        label_update = UIUtils.FindComponentByChild<UILabel>(transform, "label_update");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        slider = UIUtils.FindComponentByChild<UISlider>(transform, "slider");
        // The view stays hidden until Show is called.
        UIUtils.SetActive(gameObject, false);
    }

    public override void Show()
    {
        base.Show();
        UIUtils.SetText(label_content, string.Empty);
        UIUtils.SetValue(slider, 0);
        UIUtils.SetText(label_update, "CommonText_Check");
    }
    public void StartCheck()
    {
        NetworkReachability network = Application.internetReachability;
        if (network == NetworkReachability.NotReachable)
        {
            bisCheck = true;
            // The retry callback is CheckGameRes, which tests the network again because bisCheck
            // is now true.
            UIPublicManager.OpenNetError(CheckGameRes, "CommonText_NetTip", "CommonText_CheckNet");
        }
        else
        {
            bisCheck = false;
            CheckGameRes();
        }
    }

    /// <summary>
    /// 检查游戏资源
    /// </summary>
    public void CheckGameRes()
    {

        NetworkReachability network = Application.internetReachability;
        if (network == NetworkReachability.NotReachable && bisCheck)
        {
            UIPublicManager.OpenNetError(CheckGameRes, "CommonText_NetTip", "CommonText_CheckNet");
        }
        else
        {
            // Each call builds a new CheckUpdateRes and replaces checkRes.
            checkRes = new CheckUpdateRes(ProgressChangeCallback, ProgressCallback);
            CoroutineManager.StartCoroutine(checkRes.CheckResBegin());
        }
    }

    private void NewVerisonPop()
    {
        CAppLogPrint.InfoFormat("-------------------------------------------> SDK init------------->");
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CloseAcquiesceNotice_46, "点击关闭默认公告事件打点", Utils.GetGameRunningTime());
        // Closing the notice moves the logo panel on to the EnterHall state.
        UILogoPanel.Instance.ShowState(ELogoState.EnterHall);
    }


    void OnCancel()
    {
        Client.QuitGame();
    }
    void OnConfirm()
    {
        checkRes.StartDownloadUnityFile();
    }
    void OnConfirmDownApp()
    {
        checkRes.OnStartDownload();
    }

    void OnConfirmDownDLL()
    {

        checkRes.OnStartDownloadDLL();

    }

}
