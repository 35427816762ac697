/*
 * Hosts a UniWebView page in a pop-up panel. OnShow takes a URL from its first argument and
 * creates a full-screen web view parented under the panel. The view closes when the page sends a
 * "close" message, when loading fails, or on the back and empty buttons. Closing destroys the
 * UniWebView component, hides the panel immediately, and then steps back through GUIManager.
 */
using UnityEngine;

public class UIUniWebViewPanel : UIPopBase
{
    private UniWebView _uniWebView;
    public UIUniWebViewPanel()
    {
    }

    private void CreateWebView(string url, UniWebViewEdgeInsets insets)
    {
        // An existing object named "WebView" is reused if found, otherwise one is created. Each
        // call adds a new UniWebView component to it.
        GameObject webViewGO = GameObject.Find("WebView");
        if (webViewGO == null)
        {
            webViewGO = new GameObject("WebView");
        }
        _uniWebView = webViewGO.AddComponent<UniWebView>();
        // Parenting under the panel keeps the web view object with this UI.
        webViewGO.transform.parent = transform;

        // Set the default toolbar shows state. It also can be set in the Inspector panel of webview.
        _uniWebView.toolBarShow = true;
        _uniWebView.backButtonEnable = false;

        _uniWebView.insets = insets;
        _uniWebView.url = url;

        // Messages from the page and the load result are routed back into this panel.
        _uniWebView.OnReceivedMessage += OnReceivedMessage;
        _uniWebView.OnLoadComplete += OnLoadComplete;

        _uniWebView.Load();
        // Show is called right after Load, and again in OnLoadComplete when loading succeeds.
        _uniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }

    private void CloseWebView()
    {
        if (null != _uniWebView)
        {
            CAppLogPrint.InfoFormat("-----------------------> 立即销毁uniWebView...");
            // Only the UniWebView component is destroyed; the "WebView" object stays and a later
            // CreateWebView reuses it.
            GameObject.DestroyImmediate(_uniWebView);
            ImmediateHide();
        }
        else
        {
            CAppLogPrint.InfoFormat("-----------------------> 立即隐藏uniWebView界面...");
            ImmediateHide();
        }
    }
    /// <summary>
    /// 设置UI状态
    /// </summary>
    private void SetBtnState()
    {
        // The request flag is always saved, but the main view's button is updated only when that
        // view exists and reports IsInitDont.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.BHasRequest, true);
        UIMainView _mainView = Singleton<GUIManager>.Instance.GetPanel<UIMainView>();
        if (null != _mainView && _mainView.IsInitDont)
        {
            _mainView.SetRequestBtnState();
            CUrlManager.SetMainViewHandTick(true);
        }
    }

    #region JS--C#

    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        // Only the "close" path acts; any other message from the page is ignored.
        if (message.path == "close")
        {
            SetBtnState();
            OnBack_Click();
        }
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            webView.SetShowSpinnerWhenLoading(false);
        }
        else
        {
            CAppLogPrint.InfoFormat("Something wrong in webview loading: " + errorMessage);
            // A failed load closes the panel the same way the back button does.
            OnBack_Click();
        }
    }
    #endregion

    /// <summary>
    /// 关闭border界面
    /// </summary>
    public void CloseUniWebViewPanel()
    {
        OnBack_Click();
    }

    /// <summary>
    /// 界面被创建后的一些操作,初始化数据和添加侦听
    /// </summary>
    /// <param name="args"></param>
    protected override void OnShow(params object[] args)
    {
        // With no arguments, no web view is created, and args[0] is turned into the URL through
        // ToString.
        if (args != null && args.Length > 0)
        {
            string _url = args[0].ToString();
            CreateWebView(_url, new UniWebViewEdgeInsets(0, 0, 0, 0));
        }
    }
    protected override void OnClicked(GameObject go)
    {
        switch (go.name)
        {
            case "Btn_back":
                OnBack_Click();
                break;
            case "Btn_OK":
                OnOK_Click();
                break;
            case "Btn_Buy":
                OnBuy_Click();
                break;
            case "Btn_Empty":
                OnBack_Click();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 返回往上一层界面
    /// </summary>
    protected virtual void OnBack_Click()
    {
        CloseWebView();
        Singleton<GUIManager>.Instance.OnBack();
    }

    /// <summary>
    /// 点击确定按钮
    /// </summary>
    protected virtual void OnOK_Click()
    {
        // OK and Buy step back without calling CloseWebView, unlike Back and Empty.
        Singleton<GUIManager>.Instance.OnBack();
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    protected virtual void OnBuy_Click()
    {
        Singleton<GUIManager>.Instance.OnBack();
    }
}
