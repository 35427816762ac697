using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// A message from the web server: a JSON object (or array) that the controls read by key. A
/// missing key reads as 0 or an empty string; GetDataR of a missing key gives null.
/// </summary>
public class RecvMessage
{
    private JsonData m_data;

    /// <summary>
    /// Parses JSON text. Text that is not JSON gives an empty message.
    /// </summary>
    public RecvMessage(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                m_data = JsonMapper.ToObject(json);
            }
            catch (Exception e)
            {
                CAppLogPrint.ErrorFormat("RecvMessage parse error: {0} text: {1}", e.Message, json);
            }
        }
        if (m_data == null)
        {
            m_data = new JsonData();
            m_data.SetJsonType(JsonType.Object);
        }
    }

    public RecvMessage(JsonData data)
    {
        m_data = data;
        if (m_data == null)
        {
            m_data = new JsonData();
            m_data.SetJsonType(JsonType.Object);
        }
    }

    public bool ContainsKey(string key)
    {
        return m_data.IsObject && m_data.ContainsKey(key);
    }

    /// <summary>
    /// The value of a key as JSON, null when the key is missing.
    /// </summary>
    public JsonData GetDataJ(string key)
    {
        if (!ContainsKey(key))
        {
            return null;
        }
        return m_data[key];
    }

    /// <summary>
    /// The value of a key as a message of its own, null when the key is missing or empty.
    /// </summary>
    public RecvMessage GetDataR(string key)
    {
        JsonData data = GetDataJ(key);
        if (data == null)
        {
            return null;
        }
        // A nested message may come as JSON text.
        if (data.IsString)
        {
            string text = (string)data;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return new RecvMessage(text);
        }
        return new RecvMessage(data);
    }

    public string GetDataS(string key)
    {
        return ToText(GetDataJ(key));
    }

    public int GetDataI(string key)
    {
        return (int)ToLong(GetDataJ(key));
    }

    public uint GetDataUI(string key)
    {
        return (uint)ToLong(GetDataJ(key));
    }

    public ulong GetDataUL(string key)
    {
        JsonData data = GetDataJ(key);
        ulong value;
        if (data != null && ulong.TryParse(ToText(data), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return (ulong)ToLong(data);
    }

    public float GetDataF(string key)
    {
        return (float)ToDouble(GetDataJ(key));
    }

    /// <summary>
    /// The members of an object, or the items of an array, each as a message.
    /// </summary>
    public List<RecvMessage> GetDataO()
    {
        List<RecvMessage> list = new List<RecvMessage>();
        foreach (KeyValuePair<string, JsonData> kv in GetDataX())
        {
            list.Add(new RecvMessage(kv.Value));
        }
        return list;
    }

    /// <summary>
    /// Key and value of each member as text; nested objects are given as their JSON text. The
    /// items of an array are keyed by their index.
    /// </summary>
    public Dictionary<string, string> GetDataA()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (KeyValuePair<string, JsonData> kv in GetDataX())
        {
            dic[kv.Key] = ToText(kv.Value);
        }
        return dic;
    }

    /// <summary>
    /// Key and value of each member as JSON; the items of an array are keyed by their index.
    /// </summary>
    public Dictionary<string, JsonData> GetDataX()
    {
        Dictionary<string, JsonData> dic = new Dictionary<string, JsonData>();
        if (m_data.IsObject)
        {
            foreach (string key in m_data.Keys)
            {
                dic[key] = m_data[key];
            }
        }
        else if (m_data.IsArray)
        {
            for (int i = 0; i < m_data.Count; i++)
            {
                dic[i.ToString()] = m_data[i];
            }
        }
        return dic;
    }

    /// <summary>
    /// The records of a list of objects (or of an object of objects), each as its fields in text.
    /// </summary>
    public List<Dictionary<string, string>> GetDBObject()
    {
        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
        foreach (RecvMessage record in GetDataO())
        {
            list.Add(record.GetDataA());
        }
        return list;
    }

    /// <summary>
    /// The whole message as JSON text, for the logs.
    /// </summary>
    public string LogInfo()
    {
        return m_data.ToJson();
    }

    public override string ToString()
    {
        return LogInfo();
    }

    private static string ToText(JsonData data)
    {
        if (data == null)
        {
            return string.Empty;
        }
        switch (data.GetJsonType())
        {
            case JsonType.String:
                return (string)data;
            case JsonType.Int:
                return ((int)data).ToString(CultureInfo.InvariantCulture);
            case JsonType.Long:
                return ((long)data).ToString(CultureInfo.InvariantCulture);
            case JsonType.Double:
                return ((double)data).ToString("R", CultureInfo.InvariantCulture);
            case JsonType.Boolean:
                return ((bool)data) ? "1" : "0";
            case JsonType.None:
                return string.Empty;
            default:
                return data.ToJson();
        }
    }

    private static long ToLong(JsonData data)
    {
        if (data == null)
        {
            return 0;
        }
        switch (data.GetJsonType())
        {
            case JsonType.Int:
                return (int)data;
            case JsonType.Long:
                return (long)data;
            case JsonType.Double:
                return (long)(double)data;
            case JsonType.Boolean:
                return ((bool)data) ? 1 : 0;
            case JsonType.String:
                long value;
                if (long.TryParse((string)data, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                return (long)ToDouble(data);
            default:
                return 0;
        }
    }

    private static double ToDouble(JsonData data)
    {
        if (data == null)
        {
            return 0;
        }
        switch (data.GetJsonType())
        {
            case JsonType.Double:
                return (double)data;
            case JsonType.String:
                double value;
                if (double.TryParse((string)data, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                return 0;
            default:
                return ToLong(data);
        }
    }
}
