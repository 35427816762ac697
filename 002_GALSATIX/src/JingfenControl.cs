/*
 * Sends one log record to the server: a string dictionary becomes a JSON object and is packed with
 * the numeric type into an "UpdateJingfenLog" packet.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
///  精分系统Control
/// </summary>
public class JingfenControl : ControlBase
{
    public JingfenControl()
    {
    }

    public void SendData2Svr(EJingfenType key, Dictionary<string, string> val)
    {
        string js = string.Empty;
        JsonData jd = new JsonData();
        jd.SetJsonType(JsonType.Object);
        foreach (var v in val)
        {
            // Each value becomes a JSON string; a repeated key would overwrite the earlier one.
            KeyValuePair<string, JsonData> kvp = new KeyValuePair<string, JsonData>(v.Key.ToString(), new JsonData(v.Value.ToString()));
            jd[kvp.Key] = kvp.Value;
        }

        js = jd.ToJson();
        m_packet.AddPacket("modelname", (int)key);
        m_packet.AddPacket("val", js);
        m_packet.SendPacket("UpdateJingfenLog");
    }
}
