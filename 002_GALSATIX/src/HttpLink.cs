using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// The web link to one URL. Requests go out one at a time: the packets waiting are posted
/// together as JSON {"account","sessionId","index","packets":[...]}; the reply
/// {"index","ret","packets":[...]} is read on the main thread by HeartBeat_DealRecvPacket, and
/// each reply packet calls the method "_actionCode" of the control "_moduleName" with the packet
/// as a RecvMessage.
/// </summary>
public class HttpLink
{
    public string _url;
    public HttpStatusCode httpState = HttpStatusCode.OK;
    /// <summary>
    /// Module and action of the last packet queued, for the net log.
    /// </summary>
    public string _lastPacket = string.Empty;

    private PacketHead m_head;
    private List<string> m_waitPackets = new List<string>();
    private string m_sendingBody = null;
    private int m_sendingIndex = 0;
    private bool m_offLine = false;

    private object m_lock = new object();
    private bool m_replied = false;
    private string m_reply = null;
    private EErrorCode m_replyError = EErrorCode.ErrorCode_Success;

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
        if (m_offLine || m_sendingBody != null || m_waitPackets.Count == 0)
        {
            return;
        }
        m_head._index++;
        m_sendingIndex = m_head._index;

        JsonData body = new JsonData();
        body["account"] = m_head._account ?? string.Empty;
        body["sessionId"] = m_head._sessionId ?? string.Empty;
        body["index"] = m_sendingIndex;
        JsonData packets = new JsonData();
        packets.SetJsonType(JsonType.Array);
        foreach (string json in m_waitPackets)
        {
            packets.Add(JsonMapper.ToObject(json));
        }
        body["packets"] = packets;
        m_waitPackets.Clear();

        m_sendingBody = body.ToJson();
        Post(m_sendingBody);
    }

    /// <summary>
    /// Runs on the main thread: hands the reply of the request out, or reports its error to
    /// WebManager.
    /// </summary>
    public void HeartBeat_DealRecvPacket()
    {
        string reply;
        EErrorCode error;
        lock (m_lock)
        {
            if (!m_replied)
            {
                return;
            }
            m_replied = false;
            reply = m_reply;
            error = m_replyError;
        }

        if (error == EErrorCode.ErrorCode_Success)
        {
            error = DealReply(reply);
        }
        // A request that got no answer is kept so that ReConnect can post it again.
        if (error != EErrorCode.HttpError)
        {
            m_sendingBody = null;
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
        if (m_sendingBody != null)
        {
            Post(m_sendingBody);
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
        m_sendingBody = null;
        lock (m_lock)
        {
            m_replied = false;
            m_reply = null;
        }
        m_sendingIndex = -1;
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

    private void Post(string body)
    {
        int index = m_sendingIndex;
        string url = _url;
        ThreadPool.QueueUserWorkItem(delegate(object state)
        {
            string reply = null;
            EErrorCode error = EErrorCode.ErrorCode_Success;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    httpState = response.StatusCode;
                    reply = reader.ReadToEnd();
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                httpState = response != null ? response.StatusCode : 0;
                error = EErrorCode.HttpError;
                CAppLogPrint.ErrorFormat("HttpLink {0} error: {1}", url, e.Message);
            }
            catch (Exception e)
            {
                httpState = 0;
                error = EErrorCode.HttpError;
                CAppLogPrint.ErrorFormat("HttpLink {0} error: {1}", url, e.Message);
            }
            lock (m_lock)
            {
                // A reply to a request dropped by Reset is not handed out.
                if (index != m_sendingIndex)
                {
                    return;
                }
                m_reply = reply;
                m_replyError = error;
                m_replied = true;
            }
        });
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
