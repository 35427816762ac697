/*
 * Loads AI names per language, with one loader instance per table. SetParam, when given a
 * SystemLanguage, suffixes the table name and registers the instance in the static dic_lan, so
 * several instances exist side by side. The indexer, count, RandomAIName, ClearAIName and
 * GetAIName use the instance for ConfigData.defaultLan when it is registered and is not
 * ChineseSimplified; otherwise they use this instance's own lists. RandomAIName fills the
 * used-name list that GetAIName reads by position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

public class AiName_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// 存ai名字
    /// </summary>
    private List<Table_AiName> listData = new List<Table_AiName>();
    /// <summary>
    /// 已经使用了的AI名字
    /// </summary>
    private List<string> listAIName = new List<string>();
    private string str_ext = string.Empty;
    /// <summary>
    /// Falls back to ChineseSimplified when the configured language is Unknown or has no registered
    /// loader.
    /// </summary>
    private SystemLanguage lan { get { return ConfigData.defaultLan == SystemLanguage.Unknown || !dic_lan.ContainsKey(ConfigData.defaultLan) ? SystemLanguage.ChineseSimplified : ConfigData.defaultLan; } }
    private static Dictionary<SystemLanguage, AiName_TableLoader> dic_lan = new Dictionary<SystemLanguage, AiName_TableLoader>();
    private void SetLan(SystemLanguage lan) {
        str_ext = "_" + lan;
        // A later instance for the same language replaces the earlier one in the shared map.
        dic_lan[lan] = this;
    }
    public override string GetTableName()
    {
        // Without SetParam, str_ext stays empty and the name is plain T_AiName; with
        // SystemLanguage.English it becomes T_AiName_English.
        return "T_AiName" + str_ext;
    }

    public override void SetParam(params object[] param)
    {
        if (param != null && param.Length > 0)
        {
            try
            {
                SystemLanguage lan = (SystemLanguage)param[0];
                SetLan(lan);
            }
            catch (System.Exception e)
            {
                CAppLogPrint.ErrorFormat(e.ToString());
            }
        }
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_AiName tableAINmae = new Table_AiName();
        tableAINmae.iTableId = pair.Key;
        tableAINmae.sFamilyName = pair.Value[1].ToString();
        tableAINmae.sAiName = pair.Value[2].ToString();
        listData.Add(tableAINmae);
        return tableAINmae;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_AiName tableitem = tmpobj as Table_AiName;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        // Clears only this instance's lists; its entry in dic_lan stays.
        if (listData != null)
        {
            listData.Clear();
        }
        if (listAIName != null)
        {
            listAIName.Clear();
        }
    }

    public Table_AiName this[int index]
    {
        get
        {
            try
            {
                return lan != SystemLanguage.ChineseSimplified && dic_lan.ContainsKey(ConfigData.defaultLan) ? dic_lan[lan].listData[index] : listData[index];
            }
            catch
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 取到名字的数量
    /// </summary>
    /// <returns></returns>
    public int GetTotleNameNum()
    {
        return (lan != SystemLanguage.ChineseSimplified && dic_lan.ContainsKey(ConfigData.defaultLan)) ? (dic_lan[lan].listData != null ? dic_lan[lan].listData.Count : 0): listData.Count;
    }

    public void RandomAIName()
    {
        int totalNum = GetTotleNameNum();
        if (totalNum > 0)
        {
            int index = 0;
            Table_AiName aiName = null;
            int randomPos = Utils.Random(0, 10000);
            // Takes ten names from a random start, stepping by 7 and wrapping. A start of 9995
            // with 100 names gives indices 95, 2, 9 and so on; indices can repeat when there are
            // few names.
            for (int i = 0; i < 10; i++)
            {
                index = (randomPos+i*7) % totalNum;
                aiName = this[index];
                if (lan != SystemLanguage.ChineseSimplified && dic_lan.ContainsKey(ConfigData.defaultLan))
                    dic_lan[lan].listAIName.Add(aiName.sAiName + aiName.sFamilyName);
                else
                    listAIName.Add(aiName.sAiName + aiName.sFamilyName);
            }
        }
    }

    public void ClearAIName()
    {
        if (lan != SystemLanguage.ChineseSimplified && dic_lan.ContainsKey(ConfigData.defaultLan))
            dic_lan[lan].listAIName.Clear();
        else
    	listAIName.Clear();
    }

    public string GetAIName(int index)
    {
        if (lan != SystemLanguage.ChineseSimplified && dic_lan.ContainsKey(ConfigData.defaultLan))
        {
            if (index < dic_lan[lan].listAIName.Count)
                return dic_lan[lan].listAIName[index];
        }
        else if (index < listAIName.Count)
        {
            return listAIName[index];
        }
        // An index past the list gives an empty string.
        return string.Empty;
    }
}
