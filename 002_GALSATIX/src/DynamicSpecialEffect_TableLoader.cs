/*
 * Maps each dynamic special effect row into a Table_DynamicSpecialEffect and keeps it by row id
 * for the indexer. Unlike the loaders written as Value[n - 1], this one indexes cells directly,
 * from 1 to 26, filling blur, color grading, bloom and broken-glass settings in that order.
 * Integer flag cells are turned into booleans, and Close empties the lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [动态特效表]
/// </summary>
public class DynamicSpecialEffect_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_DynamicSpecialEffect> dic = new Dictionary<int, Table_DynamicSpecialEffect>();

    public DynamicSpecialEffect_TableLoader()
	{

	}
    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_DynamicSpecialEffect";
    }
    public override void Close()
    {
        dic.Clear();
    }

    /// <summary>
    /// Each row needs at least 27 cells, since index 26 is read; a shorter row throws out of this
    /// method.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_DynamicSpecialEffect tmp = new Table_DynamicSpecialEffect();

        tmp.Id = pair.Key;
        tmp.DebugInfo = pair.Value[1].ToString();
        tmp.TexDirctory = pair.Value[2].ToString();            

        tmp.BlurScriptName = pair.Value[3].ToString();
        tmp.BlurDirtinessTex = pair.Value[4].ToString();
        tmp.BlurFactor = Utils.ToFloat(pair.Value[5].ToString());
        tmp.BlurNitroFactor = Utils.ToFloat(pair.Value[6].ToString());

        tmp.AmplifyColorScriptName = pair.Value[7].ToString();
        tmp.AmplifyColorQualityLev = Utils.ToInt32(pair.Value[8].ToString());
        tmp.AmplifyColorBlendAmount = Utils.ToFloat(pair.Value[9].ToString());
        tmp.AmplifyColorLutTexAndroid = pair.Value[10].ToString();
        tmp.AmplifyColorLutTexiOS = pair.Value[11].ToString();
        tmp.AmplifyColorLutBlendTex = pair.Value[12].ToString();
        tmp.AmplifyColorLutBlendBrokenTex = pair.Value[13].ToString();

        // Any value other than 0 from Utils.ToInt32 gives true.
        tmp.AmplifyColorUseVolumes = 0 == Utils.ToInt32(pair.Value[14].ToString()) ? false : true; ;
        tmp.AmplifyColorUseDefaultLut = 0 == Utils.ToInt32(pair.Value[15].ToString()) ? false : true; ;
        tmp.AmplifyColorUseDarkBloom = 0 == Utils.ToInt32(pair.Value[16].ToString()) ? false : true; ;
        tmp.AmplifyColorUseBloom = 0 == Utils.ToInt32(pair.Value[17].ToString()) ? false : true;

        tmp.AmplifyColorBloomIntensity = Utils.ToFloat(pair.Value[18].ToString());
        tmp.AmplifyColorBloomScale = Utils.ToFloat(pair.Value[19].ToString());
        tmp.AmplifyColorHVScale = Utils.ToFloat(pair.Value[20].ToString());
        tmp.AmplifyColorBokenFallof = Utils.ToFloat(pair.Value[21].ToString());
        tmp.AmplifyColorBokenTex = pair.Value[22].ToString();

        tmp.BrokenGlassScriptName = pair.Value[23].ToString();
        tmp.BrokenGlassTex = pair.Value[24].ToString();
        tmp.BrokenGlassThreshold = Utils.ToFloat(pair.Value[25].ToString());
        tmp.BrokenGlassUVDistortion = Utils.ToFloat(pair.Value[26].ToString());            

        // Add throws when two rows share an id.
        dic.Add(tmp.Id, tmp);

        return tmp;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_DynamicSpecialEffect tmp = tmpobj as Table_DynamicSpecialEffect;
        if (tmp == null)
        {
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Returns null for an unknown id, because the lookup exception is caught.
    /// </summary>
    public Table_DynamicSpecialEffect this[int iTableId]
    {
        get
        {
            try
            {
                return dic[iTableId];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
