/*
 * Loads T_SceneData rows into Table_SceneData records keyed by row key, turning pipe-separated
 * cells into camera path, effect, skill and resource lists. Camera path cells and effect cells use
 * '|' between entries and '-' between fields, and entries with the wrong field count are dropped
 * without error. Lookups go through the int indexer, which logs and returns null for unknown ids,
 * and GetSceneName builds on that indexer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class Scene_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_SceneData> m_data = new Dictionary<int, Table_SceneData>();
    private Dictionary<string, Table_SceneData> _sceneNamedata = new Dictionary<string, Table_SceneData>();

    public override string GetTableName()
    {
        return "T_SceneData";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair) 
    {
        Table_SceneData tmpdata = new Table_SceneData();
        tmpdata._iId                        = pair.Key;
        tmpdata._strDebug                   = pair.Value[1].ToString();
        tmpdata._sSceneName                 = pair.Value[2].ToString();
        // System.Convert.ToInt32 throws FormatException on non-numeric text, so one bad cell
        // aborts the whole LoadData call.
        tmpdata._ePathDirection             = (GALSATIX.ePathDirection)System.Convert.ToInt32(pair.Value[3].ToString());
        tmpdata._strStartWayPointName       = pair.Value[4].ToString();
        tmpdata._strEndWayPointName         = pair.Value[5].ToString();
        tmpdata._strSpwanPoints             = pair.Value[6].ToString();
        tmpdata._sRouteName                 = pair.Value[7].ToString();
        tmpdata._listSceneryCamPath         = SetCameraPathItemList(pair.Value[8].ToString());
        tmpdata._iSceneryCamPathRandomCount = System.Convert.ToInt32(pair.Value[9].ToString());
        tmpdata._listCountDownCamPathList   = SetCameraPathItemList(pair.Value[10].ToString());
        tmpdata._strEndingDriftingAnchorPoint = pair.Value[11].ToString();
        tmpdata._strEndingCameraAnchorPoint = pair.Value[12].ToString();
        // Column 18 is read here, ahead of columns 13 to 17.
        tmpdata._sIconPath = pair.Value[18].ToString();

        // Each effect entry is id-name-path. For example "3-spark-fx/spark|5-smoke-fx/smoke"
        // yields two EffectInfo items, with effect ids 3 and 5.
        string strEffect = pair.Value[13].ToString();
        if (!string.IsNullOrEmpty(strEffect))
        {
            string[] arrEffect = ExtendString.SplitByChar(strEffect, '|');
            for (int i = 0, len = arrEffect.Length; i < len; i++)
            {
                string[] arrparam = ExtendString.SplitByChar(arrEffect[i], '-');
                // Entries that do not split into exactly three parts are skipped silently.
                if (arrparam.Length != 3)
                {
                    continue;
                }
                EffectInfo info = new EffectInfo();
                info._effectId = (ECarEffect)(System.Convert.ToInt32(arrparam[0]));
                info._strname = arrparam[1];
                info._strPath = arrparam[2];
                tmpdata._listEffectInfo.Add(info);

            }
        }

        tmpdata._strCarEnvTexture = pair.Value[14].ToString();
        tmpdata._nDayTime = System.Convert.ToInt32(pair.Value[15].ToString());
        tmpdata._strMiniMapName = pair.Value[16].ToString();
        tmpdata._nCheckPointFXIndex = System.Convert.ToInt32(pair.Value[17].ToString());
        tmpdata._strSceneAmbientSFX = pair.Value[19].ToString();
        tmpdata._sItem_Source = pair.Value[20].ToString();
        tmpdata._sNitroDataName = pair.Value[21].ToString();
        tmpdata._sPVP_theme = pair.Value[22].ToString();
		tmpdata._sNameId = pair.Value[23].ToString();
        tmpdata.diff = Utils.ToInt32(pair.Value[24].ToString());
        tmpdata._sceneSkillList = ExtendString.SplitToIntList(pair.Value[25].ToString(), '|');
        tmpdata._dynamicLoadList = ExtendString.SplitToStringList(pair.Value[26].ToString(), '|');
        tmpdata._dynamicFxList = ExtendString.SplitToStringList(pair.Value[27].ToString(), '|');
        // Add throws on a repeated key, which aborts the load.
        m_data.Add(tmpdata._iId, tmpdata);
        
        return tmpdata;
    }
 
	/// <summary>
	/// Parses the cell the same way SetCameraPathItemList does, then copies whatever
	/// MathsUtils.GetRandom returns for randomCount into a new list.
	/// </summary>
	private List<CameraPathItem> GetRandomCameraPathItemList(string str, int randomCount)
	{
		List<CameraPathItem> tmpList = SetCameraPathItemList(str);		List<CameraPathItem> list = new List<CameraPathItem>(MathsUtils.GetRandom(tmpList, randomCount));		return list;
	}	
	    /// <summary>
	    /// Returns a new list, which is empty when the cell has no entries. Each '|' entry must
	    /// split into exactly five '-' fields: prefab, move speed, fade-in time, fade-out time and
	    /// anchor name. Any other entry is dropped.
	    /// </summary>
	    private List<CameraPathItem> SetCameraPathItemList(string str)
    {
        List<CameraPathItem> list = new List<CameraPathItem>();
        string[] strData = ExtendString.SplitByChar(str, '|');
        if (!Utils.IsArrayNullOrEmpty(strData))
        {
            foreach (string data in strData)
            {
                
                     string[] strData2 = ExtendString.SplitByChar(data, '-');
                     if (strData2.Length == 5)
                     {
                         CameraPathItem tmpdata = new CameraPathItem();
                         tmpdata.strCamPathPrefab = strData2[0];
                         // Invariant culture means the decimal separator is always a dot, as in
                         // "1.5", whatever the device locale.
                         tmpdata.MoveSpeed = System.Convert.ToSingle(strData2[1], CultureInfo.InvariantCulture);

                         tmpdata.FadeInNormalizedTime = System.Convert.ToSingle(strData2[2], CultureInfo.InvariantCulture);
                         tmpdata.FadeOutNormalizedTime = System.Convert.ToSingle(strData2[3], CultureInfo.InvariantCulture);
                         tmpdata.AnchorPointName = strData2[4];
                         list.Add(tmpdata);
                     }
            }
        }
        return list;
    }
    protected override bool checkData(object tmpobj)
    {
        Table_SceneData tmpdata = tmpobj as Table_SceneData;
        return null == tmpdata ? false : true;
    }

    /// <summary>
    /// Empties both dictionaries; LoadData calls this before it parses rows.
    /// </summary>
    public override void Close()
    {
        if (null != m_data)
        {
            m_data.Clear();
        }
        if (null != _sceneNamedata)
        {
            _sceneNamedata.Clear();
        }
    }

    public Table_SceneData this[int id]
    {
        get
        {
            // An unknown id lands in the catch, which logs the id and returns null.
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("T_SceneData 表内不存在该数据 {0} ", id);
                return null;
            }
        }
    }

    /// <summary>
    /// Returns string.Empty rather than null when the id is unknown, after the indexer has logged
    /// the error.
    /// </summary>
    public string GetSceneName(int id)
    {
        Table_SceneData tSceneData = this[id];
        if (tSceneData != null)
        {
            return tSceneData._sSceneName;
        }
        return string.Empty;
    }
}
