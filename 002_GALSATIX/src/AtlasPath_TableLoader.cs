/*
 * Maps atlas names to resource URLs from T_AtlasPath and records which atlases have language
 * variants. LoadSingleData stores each row by name. For names ending in an underscore plus a
 * SystemLanguage name, it adds both the full name and the base name to list_lan. ShouldChangeAtlas
 * uses list_lan with ConfigData.defaultLan to decide whether a swap applies, while GetAtlasUrl and
 * IsContain look up the name map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 資源路径表
/// </summary>
public class AtlasPath_TableLoader : CTextBaseProcessor
{
    Dictionary<string, Table_AtlasPath> m_data = new Dictionary<string, Table_AtlasPath>();

    List<string> list_lan = new List<string>();

    List<string> lanNams=new List<string>(Enum.GetNames(typeof(SystemLanguage)));

    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }

        if (list_lan != null) {
            list_lan.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_AtlasPath";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object item = new Table_AtlasPath();
        Table_AtlasPath atlasPath = item as Table_AtlasPath;

        atlasPath.strAtlasName = pair.Value[1].ToString();
        atlasPath.strAtlasUrl = pair.Value[2].ToString();

        // Rows are keyed by atlas name, not by row key; a repeated name throws.
        m_data.Add(atlasPath.strAtlasName, atlasPath);

        if (atlasPath.strAtlasName.IndexOf('_') > -1)
        {
            string[] arrayName=atlasPath.strAtlasName.Split(new char[] { '_'});

            if (arrayName != null && arrayName.Length >= 2) {
                if (lanNams.Contains(arrayName[arrayName.Length - 1]))
                {
                    if (!list_lan.Contains(atlasPath.strAtlasName))
                    {
                        list_lan.Add(atlasPath.strAtlasName);
                    }
                    // For "UI_Main_English", the last segment is a language name, so both
                    // "UI_Main_English" and "UI_Main" are recorded.
                    string baseName = atlasPath.strAtlasName.Replace('_' + arrayName[arrayName.Length - 1], string.Empty);
                    if (!list_lan.Contains(baseName))
                    {
                        list_lan.Add(baseName);
                    }
                }
            }
        }

        return item;
    }

    public bool ShouldChangeAtlas(string name) {
        // With defaultLan English, "UI_Main" gives true and "UI_Main_English" gives false. With
        // SystemLanguage.Chinese the result is always false.
        return list_lan.Contains(name) && !name.EndsWith(ConfigData.defaultLan.ToString()) && ConfigData.defaultLan!=SystemLanguage.Chinese;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_AtlasPath tableitem = tmpobj as Table_AtlasPath;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }

    public bool IsContain(string strName)
    {
        return m_data.ContainsKey(strName);
    }

    /// <summary>
    /// 获取当前图集的Url
    /// </summary>
    /// <param name="strname"></param>
    /// <returns></returns>
    public string GetAtlasUrl(string strname)
    {
        Table_AtlasPath atlasPath = null;
        m_data.TryGetValue(strname, out atlasPath);
        // A missing name yields an empty string.
        if (atlasPath == null)
            return string.Empty;
        return atlasPath.strAtlasUrl;
    }

    /// <summary>
    /// Unknown names are logged with the name and give null.
    /// </summary>
    Table_AtlasPath this[string id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("T_AtlasPath 不存在 Id {0}",id);
                return null;
            }
        }
    }
}
