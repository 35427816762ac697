/*
 * String helpers for splitting, filtering and joining text, for turning 'key=value' lines into
 * dictionaries and back, and for wrapping text in an [rrggbb]...[-] color tag. The splitters
 * return null for null or empty input. The parsers that call them catch the resulting exception,
 * log it and return what they have built so far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ExtendString
{
    // 被指定的字符分割字符串
    public static string[] SplitByChar(this string primaryString, char splitChar)
    {
        if (string.IsNullOrEmpty(primaryString))
            return null;
        return primaryString.Split(splitChar);
    }

    // 被指定字符数组分割字符串
    public static string[] SplitByChars(this string primaryString, params char[] splitChar)
    {
        if (string.IsNullOrEmpty(primaryString))
            return null;
        return primaryString.Split(splitChar);
    }

    // 去除其中空字符
    public static List<string> RemoveNullOrEmptyItems(List<string> primaryList)
    {
        List<string> retList = new List<string>();
        retList.AddRange(primaryList);
        // Walks backward so that RemoveAt does not shift entries not yet checked; the input list
        // is left untouched.
        for (int i = retList.Count - 1; i >= 0; i--)
        {
            if (string.IsNullOrEmpty(retList[i]))
            {
                retList.RemoveAt(i);
            }
        }
        return retList;
    }

    // 将a\nb\nc字符串换成字典的格式
    public static Dictionary<string, string> StringToKeyValueDictionary(string primaryString)
    {
        Dictionary<string, string> retDic = new Dictionary<string, string>();
        try
        {
            string[] varPair = null;
            string tempString = primaryString;
            // Each line or tab-separated piece is one pair; empty pieces, pieces starting with '#'
            // and pieces without '=' are skipped.
            varPair = ExtendString.SplitByChars(tempString, new char[] { '\n', '\t' });
            foreach (string varKeyValues in varPair)
            {
                if (string.IsNullOrEmpty(varKeyValues))
                {
                    continue;
                }
                if (varKeyValues.StartsWith("#"))
                {
                    continue;
                }
                // Splits at the first '=', so 'url=a=b' gives key 'url' and value 'a=b'; both
                // sides are then trimmed.
                int equalIndex = varKeyValues.IndexOf("=");
                if (equalIndex == -1)
                {
                    continue;
                }
                string key = varKeyValues.Substring(0, equalIndex);
                string value = varKeyValues.Length > equalIndex ? varKeyValues.Substring(equalIndex + 1, varKeyValues.Length - 1 - equalIndex) : string.Empty;
                key = key.Trim();
                value = value.Trim();
                // The first value for a key wins, and later duplicates are only logged.
                if (retDic.ContainsKey(key))
                {
                    CAppLogPrint.ErrorFormat("Key {0} has existed!   value {1}", key, value);
                    continue;
                }
                retDic.Add(key, value);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return retDic;
    }

    // 将a\nb\nc字符串转为List
    public static List<string> StringToList(string primaryString)
    {
        List<string> retList = new List<string>();
        try
        {
            string tempString = primaryString;
            // 'a\r\nb\na' gives a and b: empty pieces and repeats are dropped, and first-seen
            // order is kept.
            string[] retStrings = ExtendString.SplitByChars(tempString, new char[] { '\n', '\t', '\r' });
            foreach (string varStr in retStrings)
            {
                if (string.IsNullOrEmpty(varStr))
                {
                    continue;
                }
                if (retList.Contains(varStr))
                {
                    continue;
                }
                retList.Add(varStr);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return retList;
    }

    public static string DictionaryToString(Dictionary<string, string> dic)
    {
        if (Utils.IsDictionaryNullOrEmpty(dic))
        {
            return string.Empty;
        }
        int i = 0;
        string result = string.Empty;
        foreach (KeyValuePair<string, string> pair in dic)
        {
            result += pair.Key;
            result += "=";
            result += pair.Value;
            // No separator follows the last pair: entries a=1 and b=2, in enumeration order, give
            // 'a=1\nb=2', which StringToKeyValueDictionary can read back.
            if (i < dic.Count - 1)
            {
                result += "\n";
            }
            ++i;
        }
        return result;
    }

    public static string StringToColoredString(string primaryString, Color32 c32)
    {
        if (string.IsNullOrEmpty(primaryString))
        {
            return string.Empty;
        }
        // Color32(255, 0, 16) with 'text' gives '[ff0010]text[-]'; alpha is not used.
        return "[" + ByteToHexString(c32.r) + ByteToHexString(c32.g) + ByteToHexString(c32.b) + "]" + primaryString + "[-]";
    }

    public static string ByteToHexString(Byte value)
    {
        // Pads to two lowercase hex digits: 10 gives '0a' and 255 gives 'ff'.
        return value > 15 ? Convert.ToString(value, 16) : ("0" + Convert.ToString(value, 16));
    }

    /// <summary>
    /// 如果报错，不处理
    /// </summary>
    /// <returns>The with split string count.</returns>
    /// <param name="primary">Primary.</param>
    /// <param name="splitString">Split string.</param>
    /// <param name="count">Count.</param>
    public static string SubStringWithSplitStringCount(string primary, string splitString, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            // Each pass cuts just past the first character of the found separator, so ('a,b,c',
            // ',', 2) gives 'c'; once no separator is left, the string stays as it is.
            int splitIndex = primary.IndexOf(splitString);
            if (splitIndex != -1)
            {
                primary = primary.Substring(splitIndex + 1);
            }
        }
        return primary;
    }

    public static string MakeListStr<T>(List<T> list)
    {
        string result = "null";

        if (list == null)
        {
            return result;
        }

        result = string.Empty;
        for (int i = 0; i < list.Count; ++i)
        {
            // Every item, the last one included, is followed by '|': [1, 2] gives '1|2|'.
            result += list[i].ToString() + "|";
        }

        return result;
    }

    public static List<int> SplitToIntList(string primaryString, char splitChar)
    {
        List<int> intList = new List<int>();
        if (string.IsNullOrEmpty(primaryString))
        {
            return intList;
        }
        string[] retStrings = ExtendString.SplitByChar(primaryString, splitChar);
        if (!Utils.IsArrayNullOrEmpty(retStrings))
        {
            foreach (string varStr in retStrings)
            {
                // Each piece is converted with Utils.ToInt32, so the result has one number per
                // split piece.
                intList.Add(Utils.ToInt32(varStr));
            }
        }

        return intList;
    }

    public static List<string> SplitToStringList(string primaryString, char splitChar)
    {
        List<string> stringList = new List<string>();
        if (string.IsNullOrEmpty(primaryString))
        {
            return stringList;
        }
        string[] retStrings = ExtendString.SplitByChar(primaryString, splitChar);
        // Empty pieces are kept: 'a,,b' split on ',' gives a, an empty string and b.
        stringList.AddRange(retStrings);

        return stringList;
    }
}
