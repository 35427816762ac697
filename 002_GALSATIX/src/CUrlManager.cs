/*
 * Static registry of download paths, file names, server URL tables and guide level ids. Resource
 * URLs are keyed by version in _res_dicUrl, which AddUrl_res fills and res_downurl and GetUrl_res
 * read. Logical service URLs live in _dicUrl, through AddUrl and GetUrlByLogicName. Per-server URL
 * maps live in _allDicUrl, through SetAllServerUrl and GetServerUrl. Init rewrites the four guide
 * level fields from TableInit.ConstantData, so it depends on that table being readable.
 * GetAPPVersion reads the bundled version text once and caches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Resource;
using System.Linq;

public class CUrlManager
{
    /// <summary>
    /// Returns the resource URL registered for ConfigData.NewVersion; when no entry exists for that
    /// version, it falls back to ConfigData.HttpDataDownLoadPath.
    /// </summary>
    public static string res_downurl
    {
        get
        {
            if (_res_dicUrl.ContainsKey(ConfigData.NewVersion))
            {
                return _res_dicUrl[ConfigData.NewVersion];
            }

            return ConfigData.HttpDataDownLoadPath;
        }
    }
    public static string ZipFileName
    {
        // With FileName7z__Suffix at its default ".zip" this yields "fileListzip_zip.bin"; any
        // other suffix selects "fileListzip.bin".
        get { return (FileName7z__Suffix == ".zip") ? "fileListzip_zip.bin" : "fileListzip.bin"; }
    }
    public static string BinVersionFileName
    {
        get { return "binVersion.bin"; }
    }
    public const string Config_DIRECTORY_GameTable = "Config/GameTable";
    public const string Config_DIRECTORY_Languages = "Config/Languages";
    public const string Config_DIRECTORY_Words = "Config/words";
    public const string Manifest_UI_Tag = "UI";
    public const string Manifest_Other_Tag = "Other";
    public const string Manifest_CarData_Tag = "CarData";
    public const string Manifest_Cardata_Tag_lower = "cardata";
    public const string Manifest_Scenes_Tag = "Scenes";    
    public const string Manifest_Scenes_Tag_lower = "scenes";    
    public const string Manifest_ScenePart_Tag_lower = "scenepart";    
    public const string Manifest_sound_Tag_lower = "sound";    
    public const string Manifest_Pictures_Tag = "Picture";
    public const string Manifest_Myself_Tag = "xracing";
    public const string UILoadingFrame_Tag = "UILoadingFrame";
    public const string UILogoPanel_Tag = "UILogoPanel";

    public const string Config_gametable = "gametable.bytes";
    public const string Config_languages = "languages.bytes";
    public const string Config_words = "words.assetbundle";
    public const int GuideLevel = 10010000;
    public const int GuideShowOnly = 1000;
    public const int GuideJiaoXue = 23000;
    public const int GuideJiaoXue02 = 7000;
    public const int GuideJiaoXue03 = 2000;
    public const int GuideJiaoXue04 = 29000;
    public const int GuideOldJiaoXue = 230000;
    public const int GuideOldJiaoXue02 = 70000;
    public const int GuideOldJiaoXue03 = 20000;
    public const int GuideOldJiaoXue04 = 290000;
    public const int QuickFirstGuide = 2000;
    public const int QuickSecondGuide = 18000;
    public const int DrawGuide = 4000;
    public const int iGuideCarId = 100010;
    public const int MonthCardDaimond = 100;
    public const int playerOriHead = 900001;
    public const int playerOriFrame = 910001;

    public const int inputCharacterLimit = 46;
    public const int SensitivityValue = 40;

    public const int blackShopOpenVipLevel = 10;
    
    public static int FirstLevel = 10010001;
    public static int SecondLevel = 10010002;
    public static int ThridLevel = 10010003;
    public static int FourLevel = 10010004;
    public static string HttpUploadLogLoadPath = string.Empty;
    public static string HttpUploadLogLoadPathBak = "http://203.0.113.2/XRacing/studio/";
    public static string HttpQuestionLinkPath = "http://vote.studio.example/index.php?id=1&uid=1";
    public static int ChangeBackupUrlTimes = 3;
    public static string HttpRecordPath = "http://game.records.example/wserver/index.php";
    public static string NoticeFileName = "notice/notice.txt";
    public static string VersionFileName = "version.txt";
    public static string ConfigFileName = "config_filelist.bin";
    public static string PictureFileName = "picture_filelist.bin";
    public static string UIFileName = "ui_filelist.bin";
    public static string xracingFileName = "xracing_filelist.bin";
    public static string DLLFileName = "Assembly-CSharp.dll";
    public static string ApplicationName = "aaa.apk";
    public static string FileListFileName = "fileList.bin";
    public static string FileListZIPFileName = "fileListzip.bin";
    public static string FileListFileName__Suffix = "_filelist.bin";
    public static string FileName7z__Suffix = ".zip";
    /// <summary>
    /// Static initializers run in text order, so FileName7z__Suffix is already set here. For
    /// example, "Picture".ToLower() + ".zip" gives "picture.zip". Assigning FileName7z__Suffix
    /// later does not update these three fields.
    /// </summary>
    public static string FileXracingZip = Manifest_Myself_Tag + FileName7z__Suffix;
    public static string FilePictureZip = Manifest_Pictures_Tag.ToLower() + FileName7z__Suffix;
    public static string FileUIZip = Manifest_UI_Tag.ToLower() + FileName7z__Suffix;

    public static string PictureCacheDir = "picture/";
    public static string PictureCacheRecordFileName = "picturecache.txt";

    /// <summary>
    /// Parses the guide-level constant, a '|'-separated list of "levelId-flag" pairs, into
    /// FirstLevel..FourLevel. The position in the list selects the field; flag 1 stores the level
    /// id, and any other flag stores a negative id. Pairs after the fourth are ignored. Example:
    /// "10010001-1|10010002-0|10010003-1" gives FirstLevel 10010001, SecondLevel -2, ThridLevel
    /// 10010003 and, with no fourth pair, FourLevel 10010003. If the constant is missing or empty,
    /// the static defaults stay.
    /// </summary>
    public static void Init()
    {
        if (!TableInit.ConstantData.Exist(EConstant_ID.GuideLevelOpen))
        {         
            return;
        }

        string tempLevelStr = TableInit.ConstantData.GetStringConstantById(EConstant_ID.GuideLevelOpen);//常量的配置不知道要用多久，所以先提出来用变量
        if (string.IsNullOrEmpty(tempLevelStr))
        {
            return;
        }

        string[] allValue = tempLevelStr.Split('|');
        // FourLevel follows the last enabled level among the first three pairs unless a fourth
        // pair sets it; starting at -4 covers the case where none of them is enabled.
        FourLevel = -4;//因为用下面的方法，当查不到对应的关卡时，这儿也要给一个默认值。这儿赋值的都变成了系统中不存在得关卡id    
        for (int i = 0; i < allValue.Length; i++)
        {
            string[] levelAndValue = allValue[i].Split('-');
            // A malformed pair is skipped but still uses up its index, so the next pair keeps its
            // own position.
            if (levelAndValue.Length != 2)
            {
                continue;
            }

            if (i == 0)
            {
                if (Utils.ToInt32(levelAndValue[1]) == 1)
                {
                    FirstLevel = Utils.ToInt32(levelAndValue[0]);
                    FourLevel = FirstLevel;
                }
                else
                {
                    FirstLevel = -1;//因为用下面的方法，当查不到对应的关卡时，这儿也要给一个默认值。这儿赋值的都变成了系统中不存在得关卡id                    
                }
            }
            else if (i == 1)
            {
                if (Utils.ToInt32(levelAndValue[1]) == 1)
                {
                    SecondLevel = Utils.ToInt32(levelAndValue[0]);
                    FourLevel = SecondLevel;
                }
                else
                {
                    SecondLevel = -2;
                }
            }
            else if (i == 2)
            {
                if (Utils.ToInt32(levelAndValue[1]) == 1)
                {
                    ThridLevel = Utils.ToInt32(levelAndValue[0]);
                    FourLevel = ThridLevel;
                }
                else
                {
                    ThridLevel = -3;
                }
            }
            else if (i == 3)
            {
                if (Utils.ToInt32(levelAndValue[1]) == 1)
                {
                    FourLevel = Utils.ToInt32(levelAndValue[0]);
                }
                else
                {
                    FourLevel = -4;
                }
            }
        }
    }
    
    /// <summary>
    /// Inserts or overwrites, so the last URL registered for a key wins.
    /// </summary>
    public static void AddUrl(string key, string url)
    {
        if (_dicUrl.ContainsKey(key))
        {
            _dicUrl[key] = url;
        }
        else
        {
            _dicUrl.Add(key, url);
        }
    }

    /// <summary>
    /// Expects "url$ver1|ver2|...", and each non-empty version is mapped to the part before '$'.
    /// For example, "base$1.0|1.1" maps both "1.0" and "1.1" to "base". Input without a second part
    /// is ignored, and only the first two parts are read.
    /// </summary>
    public static void AddUrl_res(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        string[] spitStrings = url.SplitByChar('$');

        if (spitStrings.Length <= 1)
        {
            return;
        }

        string[] vers = spitStrings[1].SplitByChar('|');

        foreach (string ver in vers)
        {
            if (string.IsNullOrEmpty(ver))
            {
                continue;
            }

            if (_res_dicUrl.ContainsKey(ver))
            {
                _res_dicUrl[ver] = spitStrings[0];
            }
            else
            {
                _res_dicUrl.Add(ver, spitStrings[0]);
            }
        }
    }

    /// <summary>
    /// Returns an empty string when no URL is registered for the version.
    /// </summary>
    public static string GetUrl_res(string strVersion)
    {
        string url = string.Empty;

        if (_res_dicUrl.ContainsKey(strVersion))
        {
            _res_dicUrl.TryGetValue(strVersion, out url);
        }

        return url;
    }

    /// <summary>
    /// A name ending in "Control" first takes the shared "Control" entry, and an exact entry for
    /// the name then overrides it. For example, "PayControl" without its own entry resolves to
    /// _dicUrl["Control"]. If the shared entry is missing, TryGetValue sets url to null, so the
    /// result can be null instead of empty.
    /// </summary>
    public static string GetUrlByLogicName(string name)
    {
        string url = string.Empty;
        if (name.EndsWith(default_Control))
        {
            _dicUrl.TryGetValue(default_Control, out url);
        }

        if (_dicUrl.ContainsKey(name))
        {
            _dicUrl.TryGetValue(name, out url);
        }

        return url;
    }

    /// <summary>
    /// Same text as the key that GetServerUrl adds to each map it returns.
    /// </summary>
    public static string ServerStr = "serverid";

    public static string res_url1 = "res_url1";
    public static string res_url2 = "res_url2";
    public static string res_url3 = "res_url3";
    public static string default_Control = "Control";
    /// <summary>
    /// Maps a logical name to a URL; AddUrl writes it, and other classes read it directly, for
    /// example UploadFileLogTask indexes it by its own type name.
    /// </summary>
    public static Dictionary<string, string> _dicUrl = new Dictionary<string, string>();
    /// <summary>
    /// Maps a resource version string to its download base URL, filled by AddUrl_res.
    /// </summary>
    public static Dictionary<string, string> _res_dicUrl = new Dictionary<string, string>();

    

    //all url
    private static Dictionary<string, Dictionary<string, string>> _allDicUrl = new Dictionary<string, Dictionary<string, string>>();

    public static bool isHandUpdating = false;

    public static float fHandTimer = 0.0f;

    /// <summary>
    /// Keeps the caller's map itself rather than a copy. Adds a default entry for a fixed key to
    /// every inner map that lacks it, so the caller's inner dictionaries change too.
    /// </summary>
    public static void SetAllServerUrl(Dictionary<string, Dictionary<string, string>> _allUrl)
    {
        _allDicUrl = _allUrl;

        if (_allDicUrl != null && _allDicUrl.Count > 0)
        {
            foreach (var dic in _allDicUrl)
            {
                if (!dic.Value.ContainsKey("MiChatControl"))
                {
                    dic.Value.Add("MiChatControl", "http://203.0.113.134/michat.php");
                }
            }
        }
    }

    /// <summary>
    /// Returns a new copy of one server's URL map plus a "serverid" entry naming the server
    /// actually used. An unknown id falls back to the first key in the dictionary's enumeration
    /// order, and "serverid" then reports that key. An empty map makes First() throw, and an inner
    /// map that already holds "serverid" makes Add throw.
    /// </summary>
    public static Dictionary<string, string> GetServerUrl(string serverid)
    {
        if (_allDicUrl.ContainsKey(serverid))
        {
            Dictionary<string, string> serverUrls = new Dictionary<string, string>();
            foreach (var subDic in _allDicUrl[serverid])
            {
                serverUrls.Add(subDic.Key, subDic.Value);
            }
            serverUrls.Add("serverid", serverid);
            return serverUrls;
        }
        else
        {
            CAppLogPrint.InfoFormat("字典中没有对应的键：{0},将返回第一个服务器地址", serverid);
            Dictionary<string, string> serverUrls = new Dictionary<string, string>();
            foreach (var subDic in _allDicUrl[_allDicUrl.Keys.First<string>()])
            {
                serverUrls.Add(subDic.Key, subDic.Value);
            }
            serverUrls.Add("serverid", _allDicUrl.Keys.First<string>());
            return serverUrls;
        }
    }

    public static bool IsContainsServer(string serverid)
    {
        if (_allDicUrl.ContainsKey(serverid))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the flag and restarts fHandTimer from zero in both cases.
    /// </summary>
    public static void SetMainViewHandTick(bool bState)
    {
        isHandUpdating = bState;
        fHandTimer = 0.0f;
    }


    private static string appversion = string.Empty;

    /// <summary>
    /// Reads version.txt from StreamingAssets once and caches the text, decoded with
    /// Encoding.Default. If the bytes are null or the text is empty, nothing is cached and the next
    /// call reads the file again.
    /// </summary>
    public static string GetAPPVersion()
    {
        if (String.IsNullOrEmpty(appversion))
        {
            string path = ResourceManager.GetStreamingAssetsRoot() + VersionFileName;
            byte[] b = ResourceManager.GetStreamingAssets_FileBytes(path);
            if (b != null)
            {
                appversion = System.Text.Encoding.Default.GetString(b);
                CAppLogPrint.InfoFormat("------------>  appversion :{0}", appversion);
            }
        }

        return appversion;
    }
}
