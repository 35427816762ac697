using System;
using System.Collections.Generic;

/// <summary>
/// 业务控制基类: every *Control registers itself with ControlManager when it is created, under its
/// type's name, receives the events it registers for, and sends its web requests through m_packet.
/// A request's caller is answered through _NetClientCall (one pending call) or through an action
/// id (AddAction / ExcuteAction) when several requests may be in flight.
/// </summary>
public abstract class ControlBase : EventManager.EventProcessInterface
{
    /// <summary>
    /// The request being built and sent for this control; made by InitServerUrl.
    /// </summary>
    protected NetPacket m_packet;

    /// <summary>
    /// The name the server knows this control by: its type's name unless the control sets another
    /// before InitServerUrl.
    /// </summary>
    protected string _controlName;

    /// <summary>
    /// The url of this control's server, as InitServerUrl found it.
    /// </summary>
    protected string _serverUrl = string.Empty;

    /// <summary>
    /// The answer to the request in flight; OnNetActionCall calls it once and clears it.
    /// </summary>
    protected Action<ResponseBase> _NetClientCall;

    private int _iActionId = 0;
    private Dictionary<int, Action<ResponseBase>> _dicActions = new Dictionary<int, Action<ResponseBase>>();

    public ControlBase()
    {
        _controlName = GetType().Name;
        ControlManager.Register(this);
    }

    public virtual void PostInit()
    {
    }

    public virtual void InitDataInfo()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
    }

    public virtual void ClearCacheNewData()
    {
    }

    /// <summary>
    /// The name of the model that holds this control's data.
    /// </summary>
    protected virtual string GetModelName()
    {
        return GetType().Name.Replace("Control", "Model");
    }

    /// <summary>
    /// Makes the packet that carries this control's requests, to the url that the server list
    /// gives for the control's name (or for all controls).
    /// </summary>
    public virtual void InitServerUrl()
    {
        _serverUrl = CUrlManager.GetUrlByLogicName(_controlName);
        m_packet = new NetPacket(_controlName, _serverUrl);
    }

    /// <summary>
    /// Closes the loading notice that the request opened, then answers the pending caller; a reply
    /// with no caller waiting is dropped.
    /// </summary>
    protected void OnNetActionCall(ResponseBase response)
    {
        UIPublicManager.CloseDialogLoading();
        Action<ResponseBase> call = _NetClientCall;
        _NetClientCall = null;
        if (call != null)
        {
            call(response);
        }
    }

    /// <summary>
    /// Drops the pending caller, whose answer is no longer wanted.
    /// </summary>
    public void ClearNetAction()
    {
        _NetClientCall = null;
    }

    /// <summary>
    /// Answers the pending caller with success.
    /// </summary>
    protected void OnNetActionCall()
    {
        OnNetActionCall(new ResponseBase());
    }

    /// <summary>
    /// Keeps a caller's answer under a new id, which the request carries and the reply gives back.
    /// </summary>
    protected int AddAction(Action<ResponseBase> action)
    {
        _iActionId++;
        _dicActions[_iActionId] = action;
        return _iActionId;
    }

    /// <summary>
    /// Answers the caller kept under the id once; an unknown id is ignored.
    /// </summary>
    protected void ExcuteAction(int actionId, ResponseBase response)
    {
        Action<ResponseBase> action;
        if (!_dicActions.TryGetValue(actionId, out action))
        {
            return;
        }
        _dicActions.Remove(actionId);
        if (action != null)
        {
            action(response);
        }
    }

    protected void LogInfo(string format, params object[] args)
    {
        CAppLogPrint.InfoFormat(GetType().Name + ": " + format, args);
    }
}
