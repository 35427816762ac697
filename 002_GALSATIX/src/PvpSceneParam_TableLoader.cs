/*
 * Loads T_PvpSceneParameter rows keyed by tableId and computes per-scene attribute adjustments
 * from them. GetMaxSpeedDecay, GetMaxACC, GetMaxControl and GetMaxN2O share one shape. Each reads
 * a parameter column and a decay column of the given row. When the parameter is set, it passes
 * both, with the caller's attribute points and speeds, to GlobalUI.CalCarDecayAttr; otherwise it
 * returns the decay column read as a float. The indexer logs an error and returns null for a
 * missing id, and every calculator returns 0 for a null row, so an unknown scene id ends as 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class PvpSceneParam_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpSceneParam> dicData = new Dictionary<int, Table_PvpSceneParam>();

    public PvpSceneParam_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpSceneParameter";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpSceneParam));
        Type type = typeof(Table_PvpSceneParam);

        // The first 15 columns map by position onto fields named after EPvpSceneParam values.
        for (int i = 0, max = 15; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = type.GetField(((EPvpSceneParam)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }

        Table_PvpSceneParam tmpdata = tmpobj as Table_PvpSceneParam;
        dicData.Add(tmpdata.tableId, tmpdata);

        return tmpobj;
    }

    protected override bool checkData(object tmpobj)
    {
        // Returns false for null and for any object that is not a Table_PvpSceneParam.
        Table_PvpSceneParam tmpdata = tmpobj as Table_PvpSceneParam;
        if (tmpdata == null)
        {
            return false;
        }
        
        return true;
    }

    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }
    

    /// <summary>
    /// 根据表温和速度计算减速值
    /// </summary>
    /// <param name="prefpoints">属性点</param>
    /// <param name="maxSpeed">最大车速</param>
    /// <param name="n2oSpeed">氮气提升速度</param>
    public float GetMaxSpeedDecay(Table_PvpSceneParam pvpSceneParam, int prefpoints, float maxSpeed, float n2oSpeed)
    {
        // A null row, such as the indexer returns for an unknown id, gives 0, so a caller can pass
        // the indexer result straight in.
        if (pvpSceneParam == null)
        {
            return 0;
        }
        float decaySpeed = 0;
        // The value passed on is the top speed with nitro, not the nitro boost itself: maxSpeed
        // 200 and n2oSpeed 30 reach CalCarDecayAttr as 200 and 230.
        n2oSpeed = maxSpeed + n2oSpeed;
        if (!GlobalUI.IsNullOrEmpty(pvpSceneParam.maxSpeedParam))
        {
            decaySpeed = GlobalUI.CalCarDecayAttr(pvpSceneParam.maxSpeedParam, pvpSceneParam.maxSpeedDecay, prefpoints,
                                                   maxSpeed, n2oSpeed);
        }
        else
        {
            // With no parameter string, the decay column is a flat value, used without regard to
            // the points or speeds.
            decaySpeed = Utils.ToFloat(pvpSceneParam.maxSpeedDecay);
        }
        return decaySpeed;
    }

    public float GetMaxACC(Table_PvpSceneParam pvpSceneParam, int prefpoints, float maxSpeed, float n2oSpeed)
    {
        if (pvpSceneParam == null)
        {
            return 0;
        }
        float decaySpeed = 0;
        // Same combination of speeds as in GetMaxSpeedDecay; here the accParam and accDecay
        // columns drive the result.
        n2oSpeed = maxSpeed + n2oSpeed;
        if (!GlobalUI.IsNullOrEmpty(pvpSceneParam.accParam))
        {
            decaySpeed = GlobalUI.CalCarDecayAttr(pvpSceneParam.accParam, pvpSceneParam.accDecay, prefpoints,
                                                   maxSpeed, n2oSpeed);
        }
        else
        {
            decaySpeed = Utils.ToFloat(pvpSceneParam.accDecay);
        }
        return decaySpeed;
    }

    public float GetMaxControl(Table_PvpSceneParam pvpSceneParam, int prefpoints, float maxSpeed, float n2oSpeed)
    {
        if (pvpSceneParam == null)
        {
            return 0;
        }
        float decaySpeed = 0;
        n2oSpeed = maxSpeed + n2oSpeed;
        // Control uses controlParam and controlDecay in the same two-way choice.
        if (!GlobalUI.IsNullOrEmpty(pvpSceneParam.controlParam))
        {
            decaySpeed = GlobalUI.CalCarDecayAttr(pvpSceneParam.controlParam, pvpSceneParam.controlDecay,
                                                   prefpoints, maxSpeed, n2oSpeed);
        }
        else
        {
            decaySpeed = Utils.ToFloat(pvpSceneParam.controlDecay);
        }
        return decaySpeed;
    }

    public float GetMaxN2O(Table_PvpSceneParam pvpSceneParam, int prefpoints, float maxSpeed, float n2oSpeed)
    {
        if (pvpSceneParam == null)
        {
            return 0;
        }
        float decaySpeed = 0;
        n2oSpeed = maxSpeed + n2oSpeed;
        // Nitro uses n2oParam and n2oDecay in the same two-way choice.
        if (!GlobalUI.IsNullOrEmpty(pvpSceneParam.n2oParam))
        {
            decaySpeed = GlobalUI.CalCarDecayAttr(pvpSceneParam.n2oParam, pvpSceneParam.n2oDecay, prefpoints,
                                                   maxSpeed, n2oSpeed);
        }
        else
        {
            decaySpeed = Utils.ToFloat(pvpSceneParam.n2oDecay);
        }
        return decaySpeed;
    }

    public Table_PvpSceneParam this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            CAppLogPrint.ErrorFormat("T_PvpSceneParameter 表内不存在该数据 {0} ", id);
            return null;
        }
    }
}
