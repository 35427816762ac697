// Stand-in for UniWebView's web view component (the device's embedded browser): it keeps its
// settings and shown state; Load fetches the page over System.Net on a worker thread and raises
// OnLoadComplete on the frame loop. Nothing is drawn.
using System;
using System.Net;
using System.Threading;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;

    public string url;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public bool toolBarShow;
    public bool backButtonEnable = true;

    private bool m_shown;
    private bool m_showSpinner = true;
    private volatile bool m_loaded;
    private volatile string m_error;

    public void Load()
    {
        m_loaded = false;
        string address = url;
        Thread worker = new Thread(() =>
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadString(address);
                }
                m_error = null;
            }
            catch (Exception ex)
            {
                m_error = ex.Message;
            }
            m_loaded = true;
        });
        worker.IsBackground = true;
        worker.Start();
    }

    /// <summary>
    /// Calls finishAction at once and ignores fade, direction and duration. UniWebView calls it
    /// when the show transition ends.
    /// </summary>
    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        m_shown = true;
        if (finishAction != null)
        {
            finishAction();
        }
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
        m_showSpinner = show;
    }

    void Update()
    {
        if (!m_loaded)
        {
            return;
        }
        m_loaded = false;
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, m_error == null, m_error);
        }
    }
}
