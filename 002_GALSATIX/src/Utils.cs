using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Shared helpers: table cell conversion, reward strings, times, random numbers and object handling.
/// Table pair strings are "key-value|key-value"; list strings are split on the separator given.
/// </summary>
public static class Utils
{
    private static System.Random m_random = new System.Random();
    private static readonly DateTime m_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly Regex m_colorRegex = new Regex(@"\[[0-9a-fA-F]{6,8}\]|\[-\]|\[/?[bisu]\]|\[/?sub\]|\[/?sup\]|\[/?url(=[^\]]*)?\]");

    #region 类型转换

    /// <summary>
    /// Empty or non-numeric text gives 0 instead of throwing; "12.7" gives 12.
    /// </summary>
    public static int ToInt32(object obj)
    {
        string str = ObjToString(obj);
        if (str.Length == 0)
        {
            return 0;
        }
        int iValue;
        if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
        {
            return iValue;
        }
        double dValue;
        if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
        {
            return (int)dValue;
        }
        return 0;
    }

    public static uint ToUInt32(object obj)
    {
        string str = ObjToString(obj);
        uint uValue;
        if (uint.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out uValue))
        {
            return uValue;
        }
        double dValue;
        if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) && dValue >= 0 && dValue <= uint.MaxValue)
        {
            return (uint)dValue;
        }
        return 0;
    }

    public static ulong ToULong(object obj)
    {
        string str = ObjToString(obj);
        ulong ulValue;
        if (ulong.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out ulValue))
        {
            return ulValue;
        }
        return 0;
    }

    public static float ToFloat(object obj)
    {
        string str = ObjToString(obj);
        float fValue;
        if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
        {
            return fValue;
        }
        return 0f;
    }

    /// <summary>
    /// "true"/"false" in any case (as bool.ToString writes them) and numbers, where any non-zero
    /// value is true. Anything else is false.
    /// </summary>
    public static bool ToBoolean(object obj)
    {
        string str = ObjToString(obj);
        bool bValue;
        if (bool.TryParse(str, out bValue))
        {
            return bValue;
        }
        double dValue;
        if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
        {
            return dValue != 0;
        }
        return false;
    }

    private static string ObjToString(object obj)
    {
        if (obj == null)
        {
            return string.Empty;
        }
        return obj.ToString().Trim();
    }

    /// <summary>
    /// Converts a table cell to the field's type; null when the text does not parse. Lists are
    /// '|'-separated, dictionaries "key-value|key-value", vectors '|'-separated.
    /// </summary>
    public static object Parse(string str, Type type)
    {
        if (type == null)
        {
            return null;
        }
        if (str == null)
        {
            str = string.Empty;
        }
        str = str.Trim();
        try
        {
            if (type == typeof(string))
            {
                return str;
            }
            if (type == typeof(bool))
            {
                return ToBoolean(str);
            }
            if (type.IsEnum)
            {
                if (str.Length == 0)
                {
                    return null;
                }
                return Enum.Parse(type, str, true);
            }
            if (type == typeof(Vector2))
            {
                return StringToVector2(str, '|');
            }
            if (type == typeof(Vector3))
            {
                return StringToVector3(str, '|');
            }
            if (type == typeof(Vector4))
            {
                return StringToVector4(str, '|');
            }
            if (type == typeof(Color))
            {
                return StringToColor(str, '|');
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type tElem = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in str.Split('|'))
                {
                    if (part.Trim().Length == 0)
                    {
                        continue;
                    }
                    list.Add(Parse(part, tElem));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                IDictionary dic = (IDictionary)Activator.CreateInstance(type);
                foreach (string part in str.Split('|'))
                {
                    int iSep = part.IndexOf('-', 1 < part.Length ? 1 : 0);
                    if (iSep <= 0)
                    {
                        continue;
                    }
                    object key = Parse(part.Substring(0, iSep), args[0]);
                    if (key == null)
                    {
                        continue;
                    }
                    dic[key] = Parse(part.Substring(iSep + 1), args[1]);
                }
                return dic;
            }
            if (str.Length == 0)
            {
                return null;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(str, type, CultureInfo.InvariantCulture);
            }
            // DateTime and the project's own value classes (TimeFormat) read themselves.
            MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
            if (parse != null)
            {
                return parse.Invoke(null, new object[] { str });
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.WarnFormat("Utils.Parse {0} as {1} failed: {2}", str, type.Name, e.Message);
        }
        return null;
    }

    /// <summary>
    /// Splits on sep and converts each non-empty part, e.g. "3|5|8" gives [3, 5, 8].
    /// </summary>
    public static List<T> ToList<T>(string str, char sep)
    {
        List<T> list = new List<T>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        foreach (string part in str.Split(sep))
        {
            string s = part.Trim();
            if (s.Length == 0)
            {
                continue;
            }
            object o = Parse(s, typeof(T));
            if (o != null)
            {
                list.Add((T)o);
            }
        }
        return list;
    }

    /// <summary>
    /// Expands a reward string "id-count|id-count" into (id, count) pairs, e.g. "1-100|2-5" gives
    /// {1:100, 2:5}. A repeated id keeps its first count; malformed pairs are skipped.
    /// </summary>
    public static Dictionary<int, int> TplHelp1(string str)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        foreach (string part in str.Split('|'))
        {
            string[] kv = part.Split('-');
            if (kv.Length != 2 || kv[0].Trim().Length == 0)
            {
                continue;
            }
            int iKey = ToInt32(kv[0]);
            if (!dic.ContainsKey(iKey))
            {
                dic.Add(iKey, ToInt32(kv[1]));
            }
        }
        return dic;
    }

    /// <summary>
    /// "key-value|key-value" as an int map; a repeated key keeps the last value.
    /// </summary>
    public static Dictionary<int, int> ToDicII(string str)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        foreach (string part in str.Split('|'))
        {
            string[] kv = part.Split('-');
            if (kv.Length != 2 || kv[0].Trim().Length == 0)
            {
                continue;
            }
            dic[ToInt32(kv[0])] = ToInt32(kv[1]);
        }
        return dic;
    }

    /// <summary>
    /// "key:value|key:value" with float values, as GlobalUI.EncodeDic writes it.
    /// </summary>
    public static Dictionary<string, float> ToDicSF(string str)
    {
        Dictionary<string, float> dic = new Dictionary<string, float>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        foreach (string part in str.Split('|'))
        {
            int iSep = part.LastIndexOf(':');
            if (iSep <= 0)
            {
                continue;
            }
            dic[part.Substring(0, iSep)] = ToFloat(part.Substring(iSep + 1));
        }
        return dic;
    }

    /// <summary>
    /// "itemId-count|itemId-count" as item entries, in the order written.
    /// </summary>
    public static List<AddItemInfo> ToListItem(string str)
    {
        List<AddItemInfo> list = new List<AddItemInfo>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        foreach (string part in str.Split('|'))
        {
            string[] kv = part.Split('-');
            if (kv.Length != 2 || kv[0].Trim().Length == 0)
            {
                continue;
            }
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = ToInt32(kv[0]);
            info._iNum = ToInt32(kv[1]);
            list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// A reward message maps item table ids to counts.
    /// </summary>
    public static List<AddItemInfo> ParseReward(RecvMessage msg)
    {
        List<AddItemInfo> list = new List<AddItemInfo>();
        if (msg == null)
        {
            return list;
        }
        foreach (var item in msg.GetDataA())
        {
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = ToInt32(item.Key);
            info._iNum = ToInt32(item.Value);
            list.Add(info);
        }
        return list;
    }

    public static string GetValue(Dictionary<string, string> dic, string key)
    {
        string value;
        if (dic != null && key != null && dic.TryGetValue(key, out value))
        {
            return value;
        }
        return string.Empty;
    }

    /// <summary>
    /// A copy with the keys in ordinal order, so JSON written from it is the same every time.
    /// </summary>
    public static Dictionary<string, string> SortDictionary(Dictionary<string, string> dic)
    {
        List<string> keys = new List<string>(dic.Keys);
        keys.Sort(string.CompareOrdinal);
        Dictionary<string, string> sorted = new Dictionary<string, string>();
        foreach (string key in keys)
        {
            sorted.Add(key, dic[key]);
        }
        return sorted;
    }

    public static bool IsJson(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        str = str.Trim();
        if (!(str.StartsWith("{") && str.EndsWith("}")) && !(str.StartsWith("[") && str.EndsWith("]")))
        {
            return false;
        }
        try
        {
            LitJson.JsonMapper.ToObject(str);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads a flat XML file from Resources: each element under the root gives name = inner text.
    /// Null when the file is missing or not XML.
    /// </summary>
    public static Dictionary<string, string> LoadSingleXml(string fileName)
    {
        string path = Path.ChangeExtension(fileName, null);
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            CAppLogPrint.ErrorFormat("LoadSingleXml: {0} not found", fileName);
            return null;
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(asset.text);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    dic[node.Name] = node.InnerText;
                }
            }
        }
        catch (XmlException e)
        {
            CAppLogPrint.ErrorFormat("LoadSingleXml: {0} {1}", fileName, e.Message);
            return null;
        }
        return dic;
    }

    /// <summary>
    /// "1.2.3" gives 1, 2, 3; missing or non-numeric parts give 0.
    /// </summary>
    public static void GetVersion(string version, out int iMain, out int iMiddle, out int iSmall)
    {
        iMain = 0;
        iMiddle = 0;
        iSmall = 0;
        if (string.IsNullOrEmpty(version))
        {
            return;
        }
        string[] parts = version.Trim().Split('.');
        iMain = ToInt32(parts[0]);
        if (parts.Length > 1)
        {
            iMiddle = ToInt32(parts[1]);
        }
        if (parts.Length > 2)
        {
            iSmall = ToInt32(parts[2]);
        }
    }

    #endregion

    #region 向量颜色

    private static float[] ToFloats(string str, char sep, int count)
    {
        float[] values = new float[count];
        if (string.IsNullOrEmpty(str))
        {
            return values;
        }
        string[] parts = str.Split(sep);
        for (int i = 0; i < count && i < parts.Length; i++)
        {
            values[i] = ToFloat(parts[i]);
        }
        return values;
    }

    private static string JoinFloats(char sep, params float[] values)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            if (i > 0)
            {
                sb.Append(sep);
            }
            sb.Append(values[i].ToString("R", CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }

    public static Vector2 StringToVector2(string str, char sep)
    {
        float[] f = ToFloats(str, sep, 2);
        return new Vector2(f[0], f[1]);
    }

    public static Vector3 StringToVector3(string str, char sep)
    {
        float[] f = ToFloats(str, sep, 3);
        return new Vector3(f[0], f[1], f[2]);
    }

    public static Vector3 ToVector3(string str)
    {
        return StringToVector3(str, '|');
    }

    public static Vector4 StringToVector4(string str, char sep = ',')
    {
        float[] f = ToFloats(str, sep, 4);
        return new Vector4(f[0], f[1], f[2], f[3]);
    }

    public static string Vector4ToString(Vector4 v, char sep = ',')
    {
        return JoinFloats(sep, v.x, v.y, v.z, v.w);
    }

    /// <summary>
    /// "x|y|width|height".
    /// </summary>
    public static Rect StringToRect(string str, char sep)
    {
        float[] f = ToFloats(str, sep, 4);
        return new Rect(f[0], f[1], f[2], f[3]);
    }

    /// <summary>
    /// "r,g,b,a" in 0 to 1; alpha defaults to 1 when left out.
    /// </summary>
    public static Color StringToColor(string str, char sep = ',')
    {
        float[] f = ToFloats(str, sep, 4);
        if (string.IsNullOrEmpty(str) || str.Split(sep).Length < 4)
        {
            f[3] = 1f;
        }
        return new Color(f[0], f[1], f[2], f[3]);
    }

    public static string ColorToString(Color c, char sep = ',')
    {
        return JoinFloats(sep, c.r, c.g, c.b, c.a);
    }

    /// <summary>
    /// "r|g|b|a" in 0 to 255; alpha defaults to 255 when left out.
    /// </summary>
    public static Color32 StringToColor32(string str, char sep)
    {
        byte[] b = new byte[] { 0, 0, 0, 255 };
        if (!string.IsNullOrEmpty(str))
        {
            string[] parts = str.Split(sep);
            for (int i = 0; i < 4 && i < parts.Length; i++)
            {
                b[i] = (byte)Mathf.Clamp(ToInt32(parts[i]), 0, 255);
            }
        }
        return new Color32(b[0], b[1], b[2], b[3]);
    }

    /// <summary>
    /// Sixteen values, row by row (m00, m01, ... m33).
    /// </summary>
    public static Matrix4x4 StringToMatrix4x4(string str, char sep)
    {
        float[] f = ToFloats(str, sep, 16);
        Matrix4x4 m = new Matrix4x4();
        for (int i = 0; i < 16; i++)
        {
            m[i / 4, i % 4] = f[i];
        }
        return m;
    }

    public static string Matrix4x4ToString(Matrix4x4 m, char sep)
    {
        float[] f = new float[16];
        for (int i = 0; i < 16; i++)
        {
            f[i] = m[i / 4, i % 4];
        }
        return JoinFloats(sep, f);
    }

    /// <summary>
    /// Rounds to three decimals, e.g. 1.23456 gives 1.235.
    /// </summary>
    public static float Get3Float(float value)
    {
        return (float)Math.Round(value, 3, MidpointRounding.AwayFromZero);
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        while (angle < -360f)
        {
            angle += 360f;
        }
        while (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    #endregion

    #region 集合

    public static bool IsListNullOrEmpty<T>(List<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static bool IsArrayNullOrEmpty<T>(T[] array)
    {
        return array == null || array.Length == 0;
    }

    public static bool IsDictionaryNullOrEmpty<TKey, TValue>(Dictionary<TKey, TValue> dic)
    {
        return dic == null || dic.Count == 0;
    }

    /// <summary>
    /// Disposes the items that can be disposed, then empties the list.
    /// </summary>
    public static void DisposeList<T>(List<T> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            IDisposable item = list[i] as IDisposable;
            if (item != null)
            {
                item.Dispose();
            }
        }
        list.Clear();
    }

    /// <summary>
    /// Bit 0 is the lowest bit.
    /// </summary>
    public static bool GetBitOfValue(int value, int bit)
    {
        if (bit < 0 || bit > 31)
        {
            return false;
        }
        return (value & (1 << bit)) != 0;
    }

    public static int SetBitOfValue(int value, int bit, bool bSet)
    {
        if (bit < 0 || bit > 31)
        {
            return value;
        }
        if (bSet)
        {
            return value | (1 << bit);
        }
        return value & ~(1 << bit);
    }

    #endregion

    #region 随机

    /// <summary>
    /// Both bounds included: Random(0, 2) gives 0, 1 or 2.
    /// </summary>
    public static int Random(int min, int max)
    {
        if (max < min)
        {
            int t = min;
            min = max;
            max = t;
        }
        return m_random.Next(min, max + 1);
    }

    /// <summary>
    /// The upper bound is excluded, as UnityEngine.Random.Range for ints: GetRandom(0, 10000)
    /// gives 0 to 9999. Equal bounds give that value.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return m_random.Next(min, max);
    }

    /// <summary>
    /// The numbers min to max-1, shuffled.
    /// </summary>
    public static List<int> GetRandomList(int min, int max)
    {
        List<int> list = new List<int>();
        for (int i = min; i < max; i++)
        {
            list.Add(i);
        }
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = m_random.Next(0, i + 1);
            int t = list[i];
            list[i] = list[j];
            list[j] = t;
        }
        return list;
    }

    #endregion

    #region 时间

    /// <summary>
    /// Device clock as Unix seconds.
    /// </summary>
    public static uint GetNowTime()
    {
        return (uint)(DateTime.UtcNow - m_epoch).TotalSeconds;
    }

    public static long GetNowInSecond()
    {
        return (long)(DateTime.UtcNow - m_epoch).TotalSeconds;
    }

    /// <summary>
    /// Unix seconds (as text) to local "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static string ConvertTime(string unixSeconds)
    {
        return m_epoch.AddSeconds(ToULong(unixSeconds)).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Milliseconds since the game started.
    /// </summary>
    public static float GetTimeNowInMS()
    {
        return Time.realtimeSinceStartup * 1000f;
    }

    /// <summary>
    /// Game time in seconds (Time.time): it stops while the game is paused.
    /// </summary>
    public static float GetGameRunningTime()
    {
        return Time.time;
    }

    public static float GetRealTimeSceneStartup()
    {
        return Time.realtimeSinceStartup;
    }

    public static int GetLastDayOfMonth(int year, int month)
    {
        return DateTime.DaysInMonth(year, month);
    }

    /// <summary>
    /// A race time in seconds as "mm:ss:cc" (minutes, seconds, hundredths): 75.5 gives "01:15:50".
    /// </summary>
    public static string ToTimeFormat(this float seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int iHundredths = (int)Math.Round(seconds * 100.0);
        int iMin = iHundredths / 6000;
        int iSec = iHundredths / 100 % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", iMin, iSec, iHundredths % 100);
    }

    /// <summary>
    /// A countdown in seconds as "HH:mm:ss", hours counting whole days: 90061 gives "25:01:01".
    /// </summary>
    public static string ToTimeFormat2(float seconds)
    {
        long lTotal = seconds > 0 ? (long)seconds : 0;
        return string.Format("{0:00}:{1:00}:{2:00}", lTotal / 3600, lTotal / 60 % 60, lTotal % 60);
    }

    /// <summary>
    /// A short wait in seconds as "mm:ss".
    /// </summary>
    public static string ToTimeFormat3(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    #endregion

    #region 文本

    public static string ToLanguage(string key)
    {
        return Language.ValueForKey(key);
    }

    /// <summary>
    /// Removes NGUI colour and style codes such as [ff0000], [-] and [b].
    /// </summary>
    public static string TrimColor(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }
        return m_colorRegex.Replace(str, string.Empty);
    }

    /// <summary>
    /// Thousands separated: 1234567 gives "1,234,567".
    /// </summary>
    public static string MoneyFormat(long num)
    {
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Bytes as B, KB, MB or GB with two decimals: 1536 gives "1.50KB".
    /// </summary>
    public static string GetHumanReadSize(long size)
    {
        string[] units = new string[] { "B", "KB", "MB", "GB", "TB" };
        double dSize = size;
        int iUnit = 0;
        while (Math.Abs(dSize) >= 1024 && iUnit < units.Length - 1)
        {
            dSize /= 1024;
            iUnit++;
        }
        if (iUnit == 0)
        {
            return size + units[0];
        }
        return dSize.ToString("0.00", CultureInfo.InvariantCulture) + units[iUnit];
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text.
    /// </summary>
    public static string GetMd5Str(string str)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The signature compared with the server's: the MD5 of the data.
    /// </summary>
    public static string MakeSign(string data)
    {
        return GetMd5Str(data);
    }

    #endregion

    #region 设备

    /// <summary>
    /// The first active network card's address, else the device id.
    /// </summary>
    public static string GetDeviceMacAddress()
    {
        try
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback || ni.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                string mac = ni.GetPhysicalAddress().ToString();
                if (!string.IsNullOrEmpty(mac) && mac.Trim('0').Length > 0)
                {
                    return mac;
                }
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.WarnFormat("GetDeviceMacAddress: {0}", e.Message);
        }
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Screens taller than 2:1 in landscape (iPhone X and alike) need the notch margin.
    /// </summary>
    public static bool IsIPhoneX()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        float fLong = Mathf.Max(Screen.width, Screen.height);
        float fShort = Mathf.Min(Screen.width, Screen.height);
        return fShort > 0 && fLong / fShort > 2.0f;
    }

    /// <summary>
    /// Size in bytes of a download: the file's length for file:// and local paths, else the
    /// Content-Length a HEAD request reports; 0 when unknown.
    /// </summary>
    public static long GetCalculateSize(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return 0;
        }
        try
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                string path = uri != null ? uri.LocalPath : url;
                return File.Exists(path) ? new FileInfo(path).Length : 0;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "HEAD";
            request.Timeout = 10000;
            using (WebResponse response = request.GetResponse())
            {
                return response.ContentLength > 0 ? response.ContentLength : 0;
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.WarnFormat("GetCalculateSize {0}: {1}", url, e.Message);
            return 0;
        }
    }

    #endregion

    #region 游戏物体

    public static void SetGameObjectActive(GameObject go, bool bActive)
    {
        if (go != null && go.activeSelf != bActive)
        {
            go.SetActive(bActive);
        }
    }

    public static void SetComponentEnable(Behaviour component, bool bEnable)
    {
        if (component != null && component.enabled != bEnable)
        {
            component.enabled = bEnable;
        }
    }

    /// <summary>
    /// Destroys the object (a GameObject, a material...) when it is still there.
    /// </summary>
    public static void SafeDestroyGameObject(Object obj)
    {
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }

    public static T GetComponent<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        return go.GetComponent<T>();
    }

    public static T AddComponent<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        return go.AddComponent<T>();
    }

    public static T AddComponentIfNotExist<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static T AddComponentIfNotExist<T>(Transform trans) where T : Component
    {
        return trans == null ? null : AddComponentIfNotExist<T>(trans.gameObject);
    }

    /// <summary>
    /// Gets or adds the component and, when it is a Behaviour, sets it enabled as asked.
    /// </summary>
    public static T AddCompomentToGameObjectAndGetIt<T>(GameObject go, bool bEnable = true) where T : Component
    {
        T comp = AddComponentIfNotExist<T>(go);
        Behaviour behaviour = comp as Behaviour;
        if (behaviour != null)
        {
            behaviour.enabled = bEnable;
        }
        return comp;
    }

    /// <summary>
    /// Destroys every component of type T on the object.
    /// </summary>
    public static void ClearComponent<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return;
        }
        foreach (T comp in go.GetComponents<T>())
        {
            Object.Destroy(comp);
        }
    }

    public static GameObject FindGameObject(Transform root, string path)
    {
        if (root == null)
        {
            return null;
        }
        Transform t = root.Find(path);
        return t == null ? null : t.gameObject;
    }

    /// <summary>
    /// Finds an active object in the scene by name or path.
    /// </summary>
    public static Transform FindTransform(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.transform;
    }

    public static T FindComponentInChildren<T>(Transform root, string path) where T : Component
    {
        if (root == null)
        {
            return null;
        }
        Transform t = root.Find(path);
        return t == null ? null : t.GetComponent<T>();
    }

    public static List<Transform> GetChildren(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        if (parent == null)
        {
            return children;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            children.Add(parent.GetChild(i));
        }
        return children;
    }

    /// <summary>
    /// A new empty child at the parent's origin.
    /// </summary>
    public static GameObject AddEmptyGameObject(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.layer = parent.gameObject.layer;
        }
        ResetLocal(go.transform);
        return go;
    }

    /// <summary>
    /// Hangs child under parent at its origin, unrotated and unscaled, on the parent's layer.
    /// </summary>
    public static void AddChild(GameObject parent, GameObject child)
    {
        if (parent == null || child == null)
        {
            return;
        }
        AddChild(parent.transform, child.transform);
    }

    public static void AddChild(Transform parent, Transform child)
    {
        if (parent == null || child == null)
        {
            return;
        }
        child.parent = parent;
        ResetLocal(child);
        child.gameObject.layer = parent.gameObject.layer;
    }

    public static GameObject InstantiateGameObject(GameObject prefab, string name = null, Transform parentNode = null)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (!string.IsNullOrEmpty(name))
        {
            go.name = name;
        }
        if (parentNode != null)
        {
            go.transform.parent = parentNode;
            ResetLocal(go.transform);
        }
        return go;
    }

    public static GameObject InstantiateGameObjectToParentNode(GameObject prefab, Transform parentNode)
    {
        return InstantiateGameObject(prefab, null, parentNode);
    }

    /// <summary>
    /// Reparents at the parent's origin; a name, when given, renames the child.
    /// </summary>
    public static void SetTransformToParent(Transform child, Transform parent, string name = null)
    {
        if (child == null)
        {
            return;
        }
        child.parent = parent;
        ResetLocal(child);
        if (!string.IsNullOrEmpty(name))
        {
            child.name = name;
        }
    }

    /// <summary>
    /// Puts the transform back at its origin, unrotated; with bScale also at scale one.
    /// </summary>
    public static void ClearTransform(Transform trans, bool bScale)
    {
        if (trans == null)
        {
            return;
        }
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        if (bScale)
        {
            trans.localScale = Vector3.one;
        }
    }

    private static void ResetLocal(Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    /// <summary>
    /// World size of the mesh on the transform (its collider's mesh, else its filter's).
    /// </summary>
    public static Vector3 GetMeshSize(Transform trans)
    {
        Mesh mesh = null;
        MeshCollider collider = trans.GetComponent<MeshCollider>();
        if (collider != null)
        {
            mesh = collider.sharedMesh;
        }
        if (mesh == null)
        {
            MeshFilter filter = trans.GetComponent<MeshFilter>();
            if (filter != null)
            {
                mesh = filter.sharedMesh;
            }
        }
        Vector3 size = mesh.bounds.size;
        Vector3 scale = trans.lossyScale;
        return new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z);
    }

    public static void ClearCameraBuffer(Camera camera)
    {
        if (camera != null)
        {
            camera.RemoveAllCommandBuffers();
        }
    }

    #endregion
}
