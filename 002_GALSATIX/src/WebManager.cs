/*
 * Holds the client's HTTP link state. SendPacket keeps one HttpLink per URL and queues each
 * dictionary on it as JSON, while HeartBeat and HeartBeat_DealRecvPacket drive sending and receive
 * handling on every link. Errors come back through CallBack_LinkError: most of them go through
 * offLine, which marks the client offline, logs the failure and, depending on the scene, shows a
 * dialog that can lead back to the login scene. InitNet must run first, because it sets the
 * session data, fetches InGamingControl and enables ExitGame.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using System.Collections;

public class WebManager : Singleton<WebManager>
{
    /// <summary>
    /// SendPacket drops packets while this is set; InitNet, UnInitNet, OnExitGame and the net error
    /// dialog callback clear it.
    /// </summary>
    public bool IsOffLine { get; private set; }
    /// <summary>
    /// Once set, offLine marks the link but skips logging and dialogs until InitNet clears it
    /// again.
    /// </summary>
    public bool bExitGame = false;
    /// <summary>
    /// Set by InitNet and cleared by ExitGame, so the exit dialog opens at most once per InitNet.
    /// </summary>
    private bool bInitDont = false;

    private InGamingControl inControl;
    /// <summary>
    /// Only ResetLoginControl fetches this, so logs carry a player id only after an error was seen
    /// in the login scene.
    /// </summary>
    private LoginControl loginControl;

    /// <summary>
    /// Keyed by URL; this class only adds entries, and Reset and ResetInit reach every stored link.
    /// </summary>
    private Dictionary<string, HttpLink> _httpLink = new Dictionary<string, HttpLink>();

    private PacketHead _packetHead = new PacketHead();

    public void InitNet(string account, string sessionId)
    {
        bExitGame = false;
        bInitDont = true;
        IsOffLine = false;
        inControl = ControlManager.GetControl<InGamingControl>();

        // _packetHead is passed by ref to each HttpLink that SendPacket creates.
        _packetHead._account = account;
        _packetHead._sessionId = sessionId;
    }

    public void UnInitNet()
    {
        IsOffLine = false;
        Client._isLoginSucceed = false;
        WebHeartBeatControl.Close();
        Singleton<ClientNetManager>.Instance.DisProxyLink();
        Reset();
    }

    public void SendPacket(string url, Dictionary<string, string> packet)
    {
        // In single-game mode or while offline, the packet is dropped silently rather than queued.
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            return;
        }
        if (IsOffLine)
        {
            return;
        }

        if (string.IsNullOrEmpty(url))
        {
            CAppLogPrint.ErrorFormat("sendinfo is error url.Length == 0");
            return;
        }

        HttpLink link = null;
        if (!_httpLink.TryGetValue(url, out link))
        {
            link = new HttpLink(ref _packetHead, url);
            _httpLink.Add(url, link);
        }

        // The dictionary must hold _moduleName and _actionCode or the indexer throws; "Shop" with
        // "3" gives the type "Shop3".
        string type = string.Format("{0}{1}", packet["_moduleName"], packet["_actionCode"]);
        link.AddPacket(type, JsonMapper.ToJson(packet));
    }

    public void HeartBeat()
    {
        foreach (var it in _httpLink)
        {
            it.Value.SendPacket();
        }
    }

    public void HeartBeat_DealRecvPacket()
    {
        foreach (var it in _httpLink)
        {
            it.Value.HeartBeat_DealRecvPacket();
        }
    }

    public void ReConnect()
    {
        foreach (var it in _httpLink)
        {
            it.Value.ReConnect();
        }
    }

    public void Reset()
    {
        foreach (var it in _httpLink)
        {
            it.Value.Reset();
        }
    }

    public void ResetInit()
    {
        foreach (var it in _httpLink)
        {
            it.Value.ResetInit();
        }
    }

    public void CallBack_LinkError(HttpLink link, EErrorCode ret)
    {
        ResetLoginControl();

        // DealPacketError and any unlisted code only show a dialog and leave IsOffLine unchanged;
        // every other listed code goes through offLine.
        switch (ret)
        {
            case EErrorCode.HttpError:
                offLine(link, "NetDisConnect", ret);
                break;
            case EErrorCode.WebpacketStructError:
            case EErrorCode.PacketError:
                offLine(link, "WarnText_InfoStructWrong", ret);
                break;
            case EErrorCode.ErrorCode_NetDataIsNull:
                offLine(link, "WarnText_NetDataIsNull", ret);
                break;
            case EErrorCode.PacketIndexError:
                offLine(link, "WarnText_PacketIndexError", ret);
                break;
            case EErrorCode.WebPacketAnalysisError:
                offLine(link, "WarnText_WebPacketAnalysisError", ret);
                break;
            case EErrorCode.OtherLoginTheAccount:
                offLine(link, "WarnText_CountLoginToOtherPc", ret);
                break;
            case EErrorCode.Account_Banned:
                offLine(link, ret.ToString(), ret);
                break;
            case EErrorCode.DealPacketError:
                ShowPacketError("WarnText_DealPacketError");
                break;
            case EErrorCode.eid_User_Offline:
                offLine(link, ret.ToString(), ret);
                break;
            default:
                ShowPacketError(ret.ToString());
                break;
        }
    }

    public void ExitGame(string message)
    {
        if (!bInitDont)
        {
            return;
        }
        bInitDont = false;

        // Inside a game the game is paused first; OnExitGame is given to the dialog as its
        // callback.
        if (Singleton<SceneManager>.Instance.InGame)
        {
            inControl.GamePause(true);
        }
        UIPublicManager.OpenNetError(OnExitGame, string.Empty, message);
    }

    /// <summary>
    /// With no previous scene (0) or a previous login scene, only the pause is lifted; otherwise
    /// PVP state, net links, saved data, match type and UI are torn down before the login scene is
    /// entered.
    /// </summary>
    public void ToLoginScene()
    {
        //刚登录就死线
        if (Singleton<SceneManager>.Instance._ePrevScene == 0
            || Singleton<SceneManager>.Instance._ePrevScene == ESceneType.LoginScene)
        {
            inControl.CancelGamePause();            
            return;
        }
        else
        {
            inControl.CancelGamePause();
            if (inControl.pvpControl.IsPVPMode)
            {
                inControl.pvpControl.Clear();
            }
            UnInitNet();
            Time.timeScale = 1;//防止时间被改变过
			Client._isLoginSucceed = false;
            ModelManager.TimingSave();
            Singleton<DBManger>.Instance.TimingDB();
            inControl.SetMatchType(EGameMatchType.None,0);

            GlobalUI.ClearData();

            if (Singleton<SceneManager>.Instance.mUILoadingFrame != null)
            {
                Singleton<SceneManager>.Instance.mUILoadingFrame.destory();
            }

            Singleton<SceneManager>.Instance.EnterLoginScene();
            Singleton<CheckRes>.instance.ClearDataInfo();

            // The camera flare object is moved under BeforeInGameCame only when both objects exist
            // and BeforeInGameCame has no children.
            if (CarManager.Instance._camFlareSetUp != null && SingletonManagers.BeforeInGameCame != null)
            {
                int count = SingletonManagers.BeforeInGameCame.transform.childCount;
                if (count <= 0)
                {
                    CarManager.Instance._camFlareSetUp.transform.parent = SingletonManagers.BeforeInGameCame.transform;
                }
            }
        }
    }

    public bool IsDisconnect()
    {
        return IsOffLine;
    }

    private void offLine(HttpLink link, string msg, EErrorCode ret)
    {
        // Only the first error is handled; later calls return until IsOffLine is cleared.
        if (IsOffLine)
        {
            return;
        }
        IsOffLine = true;

        // In the login scene only the dialog is shown; the link is not marked offline and nothing
        // is logged.
        if (Singleton<SceneManager>.Instance.InLoginScene)
        {
            ShowNetError();
            return;
        }

        if (link != null)
        {
            link.OffLine();
        }

        if (bExitGame)
        {         
            return;
        }

        // The log records the player id when known, the net time, the link's last packet, URL and
        // HTTP state, the open UI names and the error code.
        NormalLogInfo log;
        log = new NormalLogInfo();
        log.Type = (int)ENormalLogMode.NET;
        if (loginControl != null)
        {
            log.playerId = loginControl.PlayerId;      
        }
        log.time = NetTime.uNetTime;
        log.netType = (int)ENetType.HTTP;
        log.lastPacket = link._lastPacket;
        log.uiView = GetShowUI();
        log.errorCode = (int)ret;
        log.url = link._url;
        log.httpErrorCode = (int)link.httpState;
        PVPLog.Log(log);

        // While a scene is loading, ExitGame waits in WaitExitGame until loading ends.
        if (Singleton<SceneManager>.Instance.IsLoading)
        {
            CoroutineManager.StartCoroutine(WaitExitGame(msg));
            return;
        }

        if (Singleton<SceneManager>.Instance.InGame)
        {
            ExitGame(msg);
            // PVP matches also get a PVP log entry with the table id and the current protocol.
            if (inControl.pvpControl.IsPVPMode)
            {
                 PVPLogInfo pvpLog = new PVPLogInfo()
                 {
                     Type = (int)EPVPLogMode.NET,
                     time = NetTime.uNetTime,
                     netType = (int)ENetType.HTTP,
                     desc = "网络异常",
                     errorCode = 0,
                     IPOrURL = link._url,
                     pvpId = inControl.pvpControl.tableId,
                     protoId = (int)inControl.pvpControl.netProto
                 };
                 if (loginControl != null)
                 {
                     pvpLog.playerId = loginControl.PlayerId;
                 }
                 PVPLog.Log(pvpLog);
            }
        }
        else if (Singleton<SceneManager>.Instance.InHallScene)
        {
            ExitGame(msg);
        }
        else
        {
            // Any other scene gets the plain net error dialog, whose callback clears IsOffLine.
            ShowNetError();
        }

    }

    private void OnExitGame()
    {
        // Prevents further offLine calls from logging or opening dialogs while ToLoginScene tears
        // the connection down.
        bExitGame = true;
        IsOffLine = false;
        ToLoginScene();
    }

    IEnumerator WaitExitGame(string msg)
    {
        // Checks once per frame.
        while (Singleton<SceneManager>.Instance.IsLoading)
        {
            yield return null;
        }
        UIPublicManager.CloseDialogLoading();
        ExitGame(msg);
    }

    private void ShowNetError()
    {
        UIPublicManager.OpenNetError(() =>
        {
            IsOffLine = false;
        }, "CommonText_NetError", "CommonText_NetAdvice");
    }

    private void ResetLoginControl()
    {
        // Outside the login scene nothing happens, so loginControl stays unset there.
        if (!Singleton<SceneManager>.Instance.InLoginScene)
        {
            return;
        }
        if (loginControl == null)
        {
            loginControl = ControlManager.GetControl<LoginControl>();
        }
        loginControl.Reset();
    }

    private void ShowPacketError(string msg)
    {
        //可能会有LOADING界面，关闭掉
        UIPublicManager.CloseDialogLoading();
        UIPublicManager.OpenNetError(null, string.Empty, msg);
    }

    /// <summary>
    /// Joins the names in the UI history with commas, such as "Main,Shop"; count keeps a comma from
    /// appearing before the first name.
    /// </summary>
    private string GetShowUI()
    {
        StringBuilder strBld = new StringBuilder();
        int count = 0;
        foreach (var ui in Singleton<GUIManager>.Instance.listHistory)
        {
            if (count > 0)
            {
                strBld.Append(",");
            }
            count++;
            strBld.Append(ui.name);
        }
        return strBld.ToString();
    }
}
