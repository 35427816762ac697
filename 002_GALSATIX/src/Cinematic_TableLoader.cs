/*
 * Builds cinematic records from rows of the cinematic table and stores each under its row id in
 * m_data. A row yields an AI id list, clip groups and a single keyframe list. That list mixes
 * plain keyframes, effect start and end keyframes, and sound keyframes, in the order their columns
 * are parsed. An entry with the wrong number of parts is skipped instead of failing the row. The
 * indexer returns null for a negative or unknown id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Cinematic_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, TableCinematicData> m_data = new Dictionary<int, TableCinematicData>();

    public override string GetTableName()
    {
        return "T_Cinematic";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableCinematicData tmpdata = new TableCinematicData();
        #region 解析数据填充到BaseInfo
        // Column 4 holds AI ids, 5 clip groups, 6 keyframes, 7 the anchor name, 8 effect entries,
        // 9 the effect prefab and 10 sounds.
        tmpdata._iID = pair.Key;
        tmpdata._eTriggerPosition = (eCutScenesTriggerType)Convert.ToInt32(pair.Value[2].ToString());
        tmpdata._sControllerName = pair.Value[3].ToString();
        string[] aiIDStrs = pair.Value[4].ToString().SplitByChar('|');
        if(!Utils.IsArrayNullOrEmpty(aiIDStrs))
        {
            foreach(var tmpStr in aiIDStrs)
            {
                tmpdata._iAIIDList.Add(Utils.ToInt32(tmpStr));
            }
        }
        tmpdata._sParentAnchorPoint = pair.Value[7].ToString();
        #region 解析复杂数组
        // Clip entries are "name/number" joined by '|'. For example "intro/30|loop/60" gives two
        // clip groups.
        string[] strSplit = pair.Value[5].ToString().SplitByChar('|');
        if(!Utils.IsArrayNullOrEmpty(strSplit))
        {
            foreach(var tmpStr in strSplit)
            {
                CimematicClipData tmpExceptConfData = StringToClipData(tmpStr);
                if(tmpExceptConfData != null)
                    tmpdata._lClipGroups.Add(tmpExceptConfData);
            }
        }
        // Keyframe entries are "name/number/number". They enter _lKeyFrameData first, ahead of the
        // effect and sound keyframes.
        strSplit = pair.Value[6].ToString().SplitByChar('|');
        if(!Utils.IsArrayNullOrEmpty(strSplit))
        {
            foreach(var tmpStr in strSplit)
            {
                CimematicKeyFrameData tmpExceptConfData = StringToKeyFrameData(tmpStr);
                if(tmpExceptConfData != null)
                    tmpdata._lKeyFrameData.Add(tmpExceptConfData);
            }
        }
        // Effect entries are split on '^' because each one itself uses '|'. "A/10|A/40|fx" yields
        // an EffectStart keyframe at clip A, 10 and an EffectEnd keyframe at clip A, 40, and both
        // carry "fx".
        strSplit = pair.Value[8].ToString().SplitByChar('^');
        if(!Utils.IsArrayNullOrEmpty(strSplit))
        {
            foreach(var tmpStr in strSplit)
            {
                CimematicKeyFrameData tmpExceptConfData = StringToEffectStartKeyFrameData(tmpStr);
                if(tmpExceptConfData != null)
                    tmpdata._lKeyFrameData.Add(tmpExceptConfData);
                tmpExceptConfData = StringToEffectEndKeyFrameData(tmpStr);
                if(tmpExceptConfData != null)
                    tmpdata._lKeyFrameData.Add(tmpExceptConfData);
            }
        }
       
        tmpdata._sEffectPrefabName = pair.Value[9].ToString();
        // Sound entries are "a/b/c" joined by '|'. StringToSoundEffectKeyFrameData passes them to
        // the constructor in a different order.
        strSplit = pair.Value[10].ToString().SplitByChar('|');
        if(!Utils.IsArrayNullOrEmpty(strSplit))
        {
            foreach(var tmpStr in strSplit)
            {
                CimematicKeyFrameData tmpExceptConfData = StringToSoundEffectKeyFrameData(tmpStr);
                if(tmpExceptConfData != null)
                    tmpdata._lKeyFrameData.Add(tmpExceptConfData);
            }
        }
        #endregion
        #endregion
        // A repeated row id makes Dictionary.Add throw.
        m_data.Add(tmpdata._iID, tmpdata);

        return tmpdata;
    }

    private CimematicClipData StringToClipData(string str)
    {
        string[] strPartArr = str.SplitByChar('/');
        // Exactly two '/' parts are needed, or the entry is dropped. A non-numeric second part
        // throws from Convert.ToInt32.
        if (!Utils.IsArrayNullOrEmpty(strPartArr) && strPartArr.Length == 2)//不包含是错误的数据将被排除
        {
            CimematicClipData resultData = new CimematicClipData(strPartArr[0], Convert.ToInt32(strPartArr[1]));
            return resultData;
        }
        return null;
    }

    private CimematicKeyFrameData StringToKeyFrameData(string str)
    {
        string[] strPartArr = str.SplitByChar('/');
        if (!Utils.IsArrayNullOrEmpty(strPartArr) && strPartArr.Length == 3)//不包含是错误的数据将被排除
        {
            CimematicKeyFrameData resultData = new CimematicKeyFrameData(strPartArr[0], Convert.ToInt32(strPartArr[1]), Convert.ToInt32(strPartArr[2]));
            return resultData;
        }
        return null;
    }

    private CimematicKeyFrameData StringToEffectStartKeyFrameData(string str)
    {
        // The whole entry must have three '|' parts. Part 0 gives the start clip and number, and
        // part 2 is the shared third field.
        string[] strPartArr = str.SplitByChar('|');
        if (!Utils.IsArrayNullOrEmpty(strPartArr) && strPartArr.Length == 3)//不包含是错误的数据将被排除
        {
            string[] clipsInfos = strPartArr[0].SplitByChar('/');
            if (!Utils.IsArrayNullOrEmpty(clipsInfos) && clipsInfos.Length == 2)
            {
                CimematicKeyFrameData resultData = new CimematicKeyFrameData(clipsInfos[0], Convert.ToInt32(clipsInfos[1]), strPartArr[2], eCimematicKeyFrameType.EffectStart);
                return resultData;
            }
        }
        return null;
    }

    private CimematicKeyFrameData StringToEffectEndKeyFrameData(string str)
    {
        string[] strPartArr = str.SplitByChar('|');
        if (!Utils.IsArrayNullOrEmpty(strPartArr) && strPartArr.Length == 3)//不包含是错误的数据将被排除
        {
            // Reads part 1 for the end clip and number. It shares part 2 with the start keyframe
            // built from the same entry.
            string[] clipsInfos = strPartArr[1].SplitByChar('/');
            if (!Utils.IsArrayNullOrEmpty(clipsInfos) && clipsInfos.Length == 2)
            {
                CimematicKeyFrameData resultData = new CimematicKeyFrameData(clipsInfos[0], Convert.ToInt32(clipsInfos[1]), strPartArr[2], eCimematicKeyFrameType.EffectEnd);
                return resultData;
            }
        }
        return null;
    }

    private CimematicKeyFrameData StringToSoundEffectKeyFrameData(string str)
    {
        string[] strPartArr = str.SplitByChar('/');
        if (!Utils.IsArrayNullOrEmpty(strPartArr) && strPartArr.Length == 3)//不包含是错误的数据将被排除
        {
            // The constructor gets the middle number first, then the leading string, then the last
            // number. For example "s/5/2" becomes (5, "s", 2).
            CimematicKeyFrameData resultData = new CimematicKeyFrameData(Convert.ToInt32(strPartArr[1]), strPartArr[0], Convert.ToInt32(strPartArr[2]));
            return resultData;
        }
        return null;
    }

    protected override bool checkData(object tmpobj)
    {
        TableCinematicData checkData = tmpobj as TableCinematicData;
        if (checkData == null)
            return false;
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public TableCinematicData this[int id]
    {
        get
        {
            try
            {
                // A negative id returns null without a lookup. An unknown id throws
                // KeyNotFoundException, which is caught and returns null without logging.
                return id < 0 ? null : m_data[id];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
