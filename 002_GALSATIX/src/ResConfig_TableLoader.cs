/*
 * Reads T_ResConfig rows describing UI assets and files each one twice. Every asset goes under its
 * scene name in a per-scene map, and PublicUI assets also go into a flat public map by asset name.
 * The scene maps answer which resources a scene uses. Through IsCanDestory, they also answer
 * whether an asset may be released for the current UI scene, with the "public" scene group as
 * fallback.
 */
using System;
using System.Collections.Generic;


public class ResConfig_TableLoader : CTextBaseProcessor
{
    private Dictionary<string, TableResConfig> m_publicRes = new Dictionary<string, TableResConfig>();
    private Dictionary<string, Dictionary<string, TableResConfig>> m_DicS = new Dictionary<string, Dictionary<string, TableResConfig>>();

    public ResConfig_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_ResConfig";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableResConfig config = new TableResConfig();
        config._iAssetID = pair.Key;
        // Cell 2 is used only as the grouping key; it is not stored on the config.
        string strSceneName = pair.Value[2].ToString();
        config._strName = pair.Value[3].ToString();
        string assetName = pair.Value[4].ToString();
        config._EAssetType = GetAssetType(assetName);
        // int.Parse throws on a non-numeric cell. For both this flag and _bIsDefault, only the
        // value 1 sets it.
        config._bDontDestory = int.Parse(pair.Value[6].ToString()) == 1;
        config._bIsDefault = Convert.ToInt32(pair.Value[7].ToString()) == 1;
        config._strLoadingContent = pair.Value[8].ToString();
        string ss = pair.Value[5].ToString();
        if (!string.IsNullOrEmpty(ss))
        {
            // Cell 5 holds a pipe-separated list, and empty pieces are skipped, so "a||b|" adds a
            // and b.
            string[] temp = ss.Split(new char[] { '|' });
            for (int i = 0, max = temp.Length; i < max; i++)
            {
                if (!string.IsNullOrEmpty(temp[i]))
                {
                    config._listUIFX.Add(temp[i]);
                }
            }
        }

        // The scene map takes every asset; AddPublic filters to PublicUI itself.
        AddSDic(strSceneName, config);
        AddPublic(config);

        return config;
    }

    private LoadedAssetType GetAssetType(string asset)
    {
        LoadedAssetType retVal;
        switch (asset)
        {
            case "PublicUI":

                retVal = LoadedAssetType.AssetType_PublicUI;

                break;

            case "SceneUI":

                retVal = LoadedAssetType.AssetType_SceneUI;

                break;

            // Both atlas kinds map to the same type, so the public or scene origin is not kept.
            // Any unlisted text becomes AssetType_Unknow.
            case "PublicAtlas":
                retVal = LoadedAssetType.AssetType_UIAtlas;

                break;

            case "SceneAtlas":
                retVal = LoadedAssetType.AssetType_UIAtlas;

                break;

            case "Font":
                retVal = LoadedAssetType.AssetType_Font;

                break;


            case "Other":
                retVal = LoadedAssetType.AssetType_Other;

                break;

            case "UIFX":
                retVal = LoadedAssetType.AssetType_UIFx;

                break;

            default:
                retVal = LoadedAssetType.AssetType_Unknow;

                break;
        }

        return retVal;
    }

    protected override bool checkData(object tmpobj)
    {
        TableResConfig config = tmpobj as TableResConfig;
        if (config == null)
        {
            return false;
        }

        return true;
    }



    public override void Close()
    {
        if (m_publicRes != null)
        {
            m_publicRes.Clear();
        }

        if (m_DicS != null)
        {
            m_DicS.Clear();
        }
    }

    public void GetResDicBySceneName(string strName, out Dictionary<string, TableResConfig> resdic)
    {
        // resdic is null when the scene has no rows.
        m_DicS.TryGetValue(strName, out resdic);
    }

    public bool ResIsPublicByName(string strName)
    {
        return m_publicRes.ContainsKey(strName);
    }

    public bool IsCanDestory(string resName)
    {
        Dictionary<string, TableResConfig> _dic = null;
        // A scene with no rows lets any asset be destroyed. Otherwise the scene's own entry
        // decides, then the "public" group's entry, and an asset in neither may be destroyed.
        if (!m_DicS.ContainsKey(Singleton<SceneManager>.Instance._CurrentUISceneName))
        {
            return true;
        }
        _dic = m_DicS[Singleton<SceneManager>.Instance._CurrentUISceneName];
        if (_dic.ContainsKey(resName))
        {
            return !_dic[resName]._bDontDestory;
        }

        _dic = m_DicS["public"];
        if (_dic.ContainsKey(resName))
        {
            return !_dic[resName]._bDontDestory;
        }

        return true;
    }


    private void AddPublic(TableResConfig rc)
    {
        if (rc._EAssetType != LoadedAssetType.AssetType_PublicUI)
        {
            return;
        }

        // The first row with a given name is kept; later rows with that name are ignored rather
        // than throwing.
        if (!m_publicRes.ContainsKey(rc._strName))
        {
            m_publicRes.Add(rc._strName, rc);
        }
    }

    private void AddSDic(string strS, TableResConfig rc)
    {
        Dictionary<string, TableResConfig> tempDic = null;
        m_DicS.TryGetValue(strS, out tempDic);
        // A new scene map is created with the first row. After that, a repeated name within the
        // same scene is ignored.
        if (tempDic == null)
        {
            tempDic = new Dictionary<string, TableResConfig>();
            tempDic.Add(rc._strName, rc);
            m_DicS.Add(strS, tempDic);
        }
        else if (!tempDic.ContainsKey(rc._strName))
        {
            tempDic.Add(rc._strName, rc);
        }
    }
}
