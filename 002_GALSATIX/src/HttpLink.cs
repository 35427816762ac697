using System;
using System.Collections.Generic;
using BestHTTP;
using LitJson;

/// <summary>
/// The web link to one URL. Requests go out one at a time through BestHTTP: the packets waiting
/// are posted together as the form fields account, sessionId, index and packets (a JSON array).
/// The reply {"index","ret","packets":[...]} is read by HeartBeat_DealRecvPacket, and each reply
/// packet calls the method "_actionCode" of the control "_moduleName" with the packet as a
/// RecvMessage.
/// </summary>
public class HttpLink
{
    public string _url;
    public HTTPRequestStates httpState = HTTPRequestStates.Initial;
    /// <summary>
    /// Module and action of the last packet queued, for the net log.
    /// </summary>
    public string _lastPacket = string.Empty;

    private PacketHead m_head;
    private List<string> m_waitPackets = new List<string>();
    private string m_sendingPackets = null;
    private int m_sendingIndex = 0;
    private HTTPRequest m_request = null;
    private bool m_offLine = false;

    private bool m_replied = false;
    private string m_reply = null;

    public HttpLink(ref PacketHead head, string url)
    {
        m_head = head;
        _url = url;
    }

    public void AddPacket(string type, string json)
    {
        if (m_offLine)
        {
            return;
        }
        _lastPacket = type;
        m_waitPackets.Add(json);
    }

    /// <summary>
    /// Posts the packets waiting, unless a request is still out.
    /// </summary>
    public void SendPacket()
    {
        if (m_offLine || m_sendingPackets != null || m_waitPackets.Count == 0)
        {
            return;
        }
        m_head._index++;
        m_sendingIndex = m_head._index;
        m_sendingPackets = "[" + string.Join(",", m_waitPackets.ToArray()) + "]";
        m_waitPackets.Clear();
        Post();
    }

    /// <summary>
    /// Hands out the reply of the request, or reports its error to WebManager.
    /// </summary>
    public void HeartBeat_DealRecvPacket()
    {
        if (!m_replied)
        {
            return;
        }
        m_replied = false;

        EErrorCode error = EErrorCode.HttpError;
        if (m_reply != null)
        {
            error = DealReply(m_reply);
        }
        // A request that got no answer is kept so that ReConnect can post it again.
        if (error != EErrorCode.HttpError)
        {
            m_sendingPackets = null;
        }
        if (error != EErrorCode.ErrorCode_Success)
        {
            Singleton<WebManager>.Instance.CallBack_LinkError(this, error);
            return;
        }
        SendPacket();
    }

    /// <summary>
    /// Posts the request that failed again.
    /// </summary>
    public void ReConnect()
    {
        m_offLine = false;
        if (m_sendingPackets != null)
        {
            Post();
        }
        else
        {
            SendPacket();
        }
    }

    /// <summary>
    /// Drops every request, sent or waiting; a reply still out is ignored.
    /// </summary>
    public void Reset()
    {
        m_offLine = false;
        m_waitPackets.Clear();
        m_sendingPackets = null;
        m_replied = false;
        m_reply = null;
        if (m_request != null)
        {
            m_request.Callback = null;
            m_request = null;
        }
    }

    /// <summary>
    /// Before a new login: as Reset, and the request numbers start again.
    /// </summary>
    public void ResetInit()
    {
        Reset();
        m_head._index = 0;
    }

    public void OffLine()
    {
        m_offLine = true;
        m_waitPackets.Clear();
    }

    private void Post()
    {
        m_replied = false;
        m_request = new HTTPRequest(new Uri(_url), HTTPMethods.Post, OnRequestFinished);
        m_request.AddField("account", m_head._account ?? string.Empty);
        m_request.AddField("sessionId", m_head._sessionId ?? string.Empty);
        m_request.AddField("index", m_sendingIndex.ToString());
        m_request.AddField("packets", m_sendingPackets);
        m_request.Send();
    }

    private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request != m_request)
        {
            return;
        }
        m_request = null;
        httpState = request.State;
        if (request.State == HTTPRequestStates.Finished && response != null && response.IsSuccess)
        {
            m_reply = response.DataAsText;
        }
        else
        {
            m_reply = null;
            CAppLogPrint.ErrorFormat("HttpLink {0} error: {1} {2}", _url, request.State, response != null ? response.StatusCode.ToString() : (request.Exception != null ? request.Exception.Message : string.Empty));
            NetStatusParam param = new NetStatusParam();
            param._url = _url;
            param._RequestStates = request.State;
            EventManager.PostEvent(eEventDefine.EventType_Connect_Error, param);
        }
        m_replied = true;
    }

    private EErrorCode DealReply(string reply)
    {
        if (string.IsNullOrEmpty(reply))
        {
            return EErrorCode.ErrorCode_NetDataIsNull;
        }
        JsonData data;
        try
        {
            data = JsonMapper.ToObject(reply);
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("HttpLink reply is not JSON: {0} {1}", e.Message, reply);
            return EErrorCode.WebPacketAnalysisError;
        }
        RecvMessage head = new RecvMessage(data);
        if (!head.ContainsKey("index") || !head.ContainsKey("packets"))
        {
            return EErrorCode.WebpacketStructError;
        }
        if (head.GetDataI("index") != m_sendingIndex)
        {
            return EErrorCode.PacketIndexError;
        }
        int ret = head.GetDataI("ret");
        if (ret != (int)EErrorCode.ErrorCode_Success)
        {
            return (EErrorCode)ret;
        }

        foreach (RecvMessage packet in head.GetDataR("packets").GetDataO())
        {
            string module = packet.GetDataS("_moduleName");
            string action = packet.GetDataS("_actionCode");
            object control = ControlManager.GetControlByStr(module);
            System.Reflection.MethodInfo method = control == null ? null : control.GetType().GetMethod(action, new Type[] { typeof(RecvMessage) });
            if (method == null)
            {
                CAppLogPrint.ErrorFormat("HttpLink no handler {0}.{1}", module, action);
                continue;
            }
            try
            {
                method.Invoke(control, new object[] { packet });
            }
            catch (Exception e)
            {
                Exception inner = e.InnerException ?? e;
                CAppLogPrint.ErrorFormat("HttpLink {0}.{1} failed: {2}\n{3}", module, action, inner.Message, inner.StackTrace);
                return EErrorCode.DealPacketError;
            }
        }
        return EErrorCode.ErrorCode_Success;
    }
}
