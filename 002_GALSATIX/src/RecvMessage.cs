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

    // The getters give defaultValue for a missing key.

    public string GetDataS(string key, string defaultValue = "")
    {
        return ContainsKey(key) ? ToText(GetDataJ(key)) : defaultValue;
    }

    public int GetDataI(string key, int defaultValue = 0)
    {
        return ContainsKey(key) ? (int)ToLong(GetDataJ(key)) : defaultValue;
    }

    public uint GetDataUI(string key, uint defaultValue = 0)
    {
        return ContainsKey(key) ? (uint)ToLong(GetDataJ(key)) : defaultValue;
    }

    public ulong GetDataUL(string key, ulong defaultValue = 0)
    {
        if (!ContainsKey(key))
        {
            return defaultValue;
        }
        JsonData data = GetDataJ(key);
        ulong value;
        if (ulong.TryParse(ToText(data), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return (ulong)ToLong(data);
    }

    public float GetDataF(string key, float defaultValue = 0f)
    {
        return ContainsKey(key) ? (float)ToDouble(GetDataJ(key)) : defaultValue;
    }

    /// <summary>
    /// The members of an object under key, keys and values converted (enums by name or number);
    /// empty when the key is missing.
    /// </summary>
    public Dictionary<K, V> GetDataDic<K, V>(string key)
    {
        Dictionary<K, V> dic = new Dictionary<K, V>();
        RecvMessage mes = GetDataR(key);
        if (mes != null)
        {
            foreach (KeyValuePair<string, string> kv in mes.GetDataA())
            {
                dic[FromText<K>(kv.Key)] = FromText<V>(kv.Value);
            }
        }
        return dic;
    }

    /// <summary>
    /// The items of an array under key, converted; empty when the key is missing.
    /// </summary>
    public List<T> GetDataList<T>(string key)
    {
        List<T> list = new List<T>();
        RecvMessage mes = GetDataR(key);
        if (mes != null)
        {
            foreach (KeyValuePair<string, string> kv in mes.GetDataA())
            {
                list.Add(FromText<T>(kv.Value));
            }
        }
        return list;
    }

    /// <summary>
    /// Decodes text the server sent URL-encoded (names with any characters).
    /// </summary>
    public string URLDecode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    public string MakeString()
    {
        return LogInfo();
    }

    /// <summary>
    /// The members of an object, or the items of an array, that are messages themselves (objects
    /// or arrays), each as a message: a packet's own fields beside its list are passed over.
    /// </summary>
    public List<RecvMessage> GetDataO()
    {
        List<RecvMessage> list = new List<RecvMessage>();
        foreach (KeyValuePair<string, JsonData> kv in GetDataX())
        {
            if (kv.Value != null && (kv.Value.IsObject || kv.Value.IsArray))
            {
                list.Add(new RecvMessage(kv.Value));
            }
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

    private static T FromText<T>(string text)
    {
        Type type = typeof(T);
        if (type == typeof(string))
        {
            return (T)(object)text;
        }
        if (type.IsEnum)
        {
            return (T)Enum.Parse(type, text, true);
        }
        try
        {
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            // An integer sent as "3.0".
            return (T)Convert.ChangeType(ToDouble(new JsonData(text)), type, CultureInfo.InvariantCulture);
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
