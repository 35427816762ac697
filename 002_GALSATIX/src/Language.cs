/*
 * Keeps the localized strings. allDic maps each language file key to its string table, and kvDic
 * holds the active table that ValueForKey and Exist read. InitLocal picks the language and returns
 * its file path, InitCreateByBytes parses loaded files through FillDictionary, and ReloadLanguage
 * switches kvDic to another loaded table and then fires onLanguage. ConfigData.defaultLan drives
 * the font choice and the Chinese checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

/// <summary> 语言管理类</summary>
public static class Language
{
    /// <summary>
    /// The setter overwrites mstrLanguage directly, so callers must supply the same form the
    /// lookups use, such as "Language_English".
    /// </summary>
    public static string CurrentLanguage
    {
        set
        {
            mstrLanguage = value;
        }
        get
        {
            return mstrLanguage;
        }
    }

    public delegate void OnLanguageChanged();

    /// <summary>所有语言字符串集,键为语言,值为一个字符串列表</summary>
    private static Dictionary<string, Dictionary<string, string>> allDic = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>当前语言字符串集,键为key,值为语言字符串</summary>
    private static Dictionary<string, string> kvDic = new Dictionary<string, string>();

    /// <summary>是否已经处理</summary>
    private static bool mIsInited = false;

    /// <summary>
    /// Holds a bare enum name such as English, or the "Language_"-prefixed key once InitLocal or
    /// ReloadLanguage adds the prefix; allDic lookups use the prefixed form.
    /// </summary>
    private static string mstrLanguage = string.Empty;

    /// <summary>
    /// Invoked by ReloadLanguage after the switch, whether or not a table for the new language was
    /// found.
    /// </summary>
    public static OnLanguageChanged onLanguage = null;


    /// <summary>
    /// Languages without an entry here fall back to the Unknown font in GetFontName.
    /// </summary>
    public static readonly Dictionary<SystemLanguage, string> DicFont = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.Unknown, "SimHeiDyFont"},
        {SystemLanguage.Chinese, "SimHeiDyFont"},
        {SystemLanguage.ChineseSimplified, "SimHeiDyFont"},
        {SystemLanguage.ChineseTraditional, "SimHeiDyFont"},
        {SystemLanguage.English, "AGENCYR"},
        {SystemLanguage.Korean, "GTL"},
    };

    /// <summary>
    /// Built once from DicFont's values, so SimHeiDyFont appears four times; Contains is unaffected
    /// by the repeats.
    /// </summary>
    public static readonly List<string> TextFont = DicFont.Values.ToList<string>();
    /// <summary> 初始化参数，获取当前语言路径</summary>
    /// <param name="usedSysLanguage">是否使用sys语言</param>
    /// <returns> 是否装载完成</returns>
    public static string InitLocal(bool usedSysLanguage = true)
    {

        // With usedSysLanguage, a saved preference overrides the system language, and anything
        // other than ChineseTraditional, Korean or English becomes ChineseTraditional. For
        // example, a Japanese system with no saved value gives ChineseTraditional. Only this
        // branch updates ConfigData.defaultLan; the else branch leaves it unchanged.
        if (usedSysLanguage)
        {
            SystemLanguage language = Application.systemLanguage;
            int value = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Language);
            //key不存在的话，value为-1
            if (value >= 0)
            {
                language = (SystemLanguage)value;
            }
            switch (language)
            {
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Korean:
                case SystemLanguage.English:
                    ConfigData.defaultLan = language;
                    mstrLanguage = ConfigData.defaultLan.ToString();
                    break;
                default:
                    ConfigData.defaultLan = SystemLanguage.ChineseTraditional;
                    mstrLanguage = SystemLanguage.ChineseTraditional.ToString();
                    break;
            }
        }
        else
        {
            mstrLanguage = SystemLanguage.ChineseTraditional.ToString();
        }
        CAppLogPrint.InfoFormat("当前语言：------{0}", mstrLanguage);
        // Only before any FillDictionary call does this add the "Language_" prefix and return the
        // path under Config/Languages. Afterwards it returns an empty string, and mstrLanguage
        // keeps the bare name.
        if (false == mIsInited)
        {
            mstrLanguage = "Language_" + mstrLanguage;
            string relativeDir = FileUtils.CombinePathAndFile("Config/Languages", mstrLanguage);
            return relativeDir;
        }
        return string.Empty;
    }
    /// <summary> 初始化参数,当前语言所有相关的文件二进制码 </summary>
    /// <param name="assets"></param>
    /// <param name="usedSysLanguage"></param>
    public static void InitCreateByBytes(object[] assets, bool usedSysLanguage = false)
    {
        // Loads only the asset whose name equals mstrLanguage; if several match, the last one wins
        // because FillDictionary clears kvDic on each call.
        for (int i = 0; i < assets.Length; i++)
        {
            TextAsset asset = assets[i] as TextAsset;
            if (mstrLanguage.CompareTo(asset.name) == 0)
            {
                FillDictionary(asset.text);
            }
        }
    }

    /// <summary> 初始化参数，当前语言所有相关的文件二进制码 </summary>
    /// <param name="dic"></param>
    /// <param name="usedSysLanguage"></param>
    public static void InitCreateByBytes(Dictionary<string, byte[]> dic, bool usedSysLanguage = false)
    {
        // Rebuilds allDic from scratch. Each file is decoded, parsed into kvDic and then copied,
        // because the next FillDictionary call clears kvDic.
        allDic.Clear();
        foreach (KeyValuePair<string, byte[]> _kv in dic)
        {
            byte[] bytes = _kv.Value;
            TableInit.DecodingDataTable(ref bytes);
            string _str = Encoding.UTF8.GetString(bytes);
            FillDictionary(_str);
            allDic.Add(_kv.Key, new Dictionary<string, string>(kvDic));
        }

        // After the loop kvDic holds the last file parsed. It is replaced by the current
        // language's table only when mstrLanguage matches a key, so the keys must use the
        // "Language_" form.
        if (allDic.ContainsKey(mstrLanguage))           
        {
            kvDic = allDic[mstrLanguage];
        }
    }
    /// <summary> 是否存在这个文字 </summary>
    /// <param name="key"> 文字对应的ID </param>
    public static bool Exist(string key)
    {
        // A key whose value is empty counts as missing, while a value of "NULL" counts as present.
        string text = string.Empty;
        kvDic.TryGetValue(key, out text);
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        return true;
    }
    /// <summary> 获取文字 </summary>
    /// <param name="key"> 文字对应的ID </param>
    public static string ValueForKey(string key)
    {                               
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        #region 取值
        // Missing keys and empty values return the key itself, and "NULL" returns an empty string.
        // Each '&' becomes a newline, so "A&B" yields "A\nB".
        string text = string.Empty;
        kvDic.TryGetValue(key, out text);
        if (string.IsNullOrEmpty(text))
        {
            return key;
        }
        // empty对应空
        if (text.Equals("NULL"))
        {
            return string.Empty;
        }
        // & 直接替换成换行
        text = text.Replace('&', '\n');
        #endregion
        return text;
    }

    /// <summary> 处理共版本表格 </summary>
    public static string ValueForKey(string key, params object[] argv)
    {
        // Formats the translated text with argv. Any exception, such as "{1}" with only one
        // argument, returns the raw key instead of the text.
        try
        {
            return string.Format(ValueForKey(key), argv);
        }
        catch
        {
            return key;
        }
    }

    /// <summary> 那语言文字体 </summary>
    public static bool MultilingualLanguage    
    {
        get
        {
            // True only for ChineseTraditional.
            if (ConfigData.defaultLan == SystemLanguage.ChineseTraditional)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 获取对应字体
    /// </summary>
    /// <returns></returns>
    public static string GetFontName()
    {
        // Languages missing from DicFont, such as Japanese, get the Unknown entry, SimHeiDyFont.
        if (DicFont.ContainsKey(ConfigData.defaultLan))
        {
            return DicFont[ConfigData.defaultLan];
        }
        else
        {
            return DicFont[SystemLanguage.Unknown];
        }
    }
    /// <summary>
    /// 是否是文本字体
    /// </summary>
    /// <param name="fontName"></param>
    /// <returns></returns>
    public static bool IsTextFont(string fontName)
    {
        // Checks the name against every font listed in DicFont.
        return TextFont.Contains(fontName);
    }

    /// <summary> 打印当前参数 </summary>
    public static void Info()
    {
        CAppLogPrint.InfoFormat("mIsInited: ---- {0}, kvDic_Count: -----{1}", mIsInited, kvDic.Count);
    }

    /// <summary> 填充 </summary>
    /// <param name="content"> 语言内容 </param>
    public static void FillDictionary(string content)
    {
        // Marks the class as initialized even for empty content, which stops InitLocal from
        // returning a path later. kvDic is cleared first, so each call replaces the table rather
        // than merging into it.
        mIsInited = true;
        kvDic.Clear();
        if (false == string.IsNullOrEmpty(content))
        {
            Dictionary<string, string> tempDic = ExtendString.StringToKeyValueDictionary(content);
            if (null != tempDic && tempDic.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in tempDic)
                {
                    if (false == string.IsNullOrEmpty(item.Key))
                    {
                        // Entries with empty keys are dropped.
                        kvDic.Add(item.Key, item.Value);
                    }
                }
            }
        }
    }

    public static void ReloadLanguage(SystemLanguage language)
    {
        //设置语言  target 语言
        ConfigData.defaultLan = language;
        // Saves the choice as a player preference, then looks up the prefixed table name, for
        // example Language_SimplifiedChinese for Chinese.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Language, (int)language);
        mstrLanguage = "Language_" + GetLanguageName();
        // If that table was never loaded into allDic, kvDic keeps the previous language's strings.
        if (allDic.ContainsKey(mstrLanguage))
        {
            kvDic = allDic[mstrLanguage];
        }
        if (onLanguage != null)
        {
            onLanguage();
        }
    }

    private static string GetLanguageName()
    {
        string languageName = string.Empty;
        // Japanese, Korean, ChineseTraditional and English keep their enum names. Chinese and
        // ChineseSimplified become SimplifiedChinese, and any other language, such as French,
        // becomes English.
        switch (ConfigData.defaultLan)
        {
            case (SystemLanguage.ChineseSimplified):
            case (SystemLanguage.Chinese):
                languageName = "SimplifiedChinese";
                break;
            case SystemLanguage.Japanese:
            case SystemLanguage.Korean:
            case SystemLanguage.ChineseTraditional:
            case (SystemLanguage.English):
                languageName = ConfigData.defaultLan.ToString();
                break;
            default:
                languageName = SystemLanguage.English.ToString();
                break;
        }
        return languageName;
    }
    /// <summary>
    /// 根据不同语言特殊处理一些文字显示
    /// </summary>
    public static bool isChinese
    {
        get
        {
            // useChinesResource below tests the same four values: the three Chinese variants and
            // Unknown.
            return ConfigData.defaultLan == SystemLanguage.ChineseSimplified || ConfigData.defaultLan == SystemLanguage.Chinese || ConfigData.defaultLan == SystemLanguage.ChineseTraditional || ConfigData.defaultLan == SystemLanguage.Unknown;
        }
    }
    public static bool useChinesResource
    {
        get
        {
            switch (ConfigData.defaultLan)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Unknown:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return true;
                default:
                    return false;
            }
        }
    }
}
