using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Builds the web requests of one module: AddPacket collects the fields, SendPacket names the
/// action and hands the request to WebManager, which posts it to the module's URL.
/// </summary>
public class NetPacket
{
    private string m_moduleName;
    private string m_url;
    private ulong m_playerId = 0;
    private Dictionary<string, string> m_fields = new Dictionary<string, string>();

    public NetPacket(string moduleName, string url)
    {
        m_moduleName = moduleName;
        m_url = url;
    }

    public string Url
    {
        get { return m_url; }
        set { m_url = value; }
    }

    public void SetPlayerId(ulong playerId)
    {
        m_playerId = playerId;
    }

    /// <summary>
    /// Sets a field of the next request; numbers are written in invariant form.
    /// </summary>
    public void AddPacket(string key, object value)
    {
        m_fields[key] = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sends the fields added so far as the action actionCode and starts a new request. With
    /// bImmediately false the request waits for the next web heartbeat.
    /// </summary>
    public void SendPacket(string actionCode, bool bImmediately = true)
    {
        Dictionary<string, string> packet = m_fields;
        m_fields = new Dictionary<string, string>();

        packet["_moduleName"] = m_moduleName;
        packet["_actionCode"] = actionCode;
        if (m_playerId != 0)
        {
            packet["_playerId"] = m_playerId.ToString();
        }
        Singleton<WebManager>.Instance.SendPacket(m_url, packet);
        if (bImmediately)
        {
            Singleton<WebManager>.Instance.HeartBeat();
        }
    }
}
