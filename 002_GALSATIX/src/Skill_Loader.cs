/*
 * Three loaders for skill tables (base skills, skill effects and skill triggers) each parse one
 * row into a typed record held in a static dictionary keyed by row key. The static maps are shared
 * by every instance of a loader, so a second instance's LoadData or Close clears and refills the
 * same data. Base skill rows derive trigger ids as table id times ten plus an index. Trigger rows
 * carry up to three groups of effect id, value and second value.
 */
using System;
using System.Collections.Generic;


public class SkillBaseData_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Static, so the data outlives any one loader instance, and Close on any instance empties it.
    /// </summary>
    public static Dictionary<int, Table_SkillBaseData> m_data = new Dictionary<int, Table_SkillBaseData>();

    public override string GetTableName()
    {
        return "T_SkillBase";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_SkillBaseData tmpdata = new Table_SkillBaseData();

        tmpdata.iTableId = pair.Key;
        tmpdata.sSkillName = pair.Value[2].ToString();
        tmpdata.sDescribe = pair.Value[3].ToString();
        tmpdata.sIcon = pair.Value[4].ToString();
        tmpdata.sBigIcon = pair.Value[5].ToString();
        tmpdata.sSoundEff = pair.Value[6].ToString();
        tmpdata.sSoundLast = pair.Value[7].ToString();

        tmpdata.eSkillType = (ENUM_Skill_Type)Utils.ToInt32(pair.Value[8].ToString());
        tmpdata.iProfessionLimit = Utils.ToInt32(pair.Value[9].ToString());
        tmpdata.iModeLimit = Utils.ToInt32(pair.Value[10].ToString());
        tmpdata.iSkillLevel = Utils.ToInt32(pair.Value[11].ToString());
        tmpdata.iSkillCD = Utils.ToInt32(pair.Value[12].ToString());
        tmpdata.iSkillLastTime = Utils.ToInt32(pair.Value[13].ToString());

        // Trigger type and count come from columns 14 and 15. The threshold in column 16 is read
        // after the ids are built.
        tmpdata.eTriggerType = (ESkillTriggerCond)Utils.ToInt32(pair.Value[14].ToString());
        tmpdata.iTriggerNum = Utils.ToInt32(pair.Value[15].ToString());
        // Generates iTriggerNum ids from the table id. For example, id 12 with 3 triggers gives
        // 120, 121 and 122. A count of zero or less adds none.
        for (int i = 0; i < tmpdata.iTriggerNum;i++ )
        {
            tmpdata.TriggerIdList.Add((tmpdata.iTableId * 10) + i);

        }
        
        tmpdata.fThresholdValue = Utils.ToFloat(pair.Value[16].ToString());

        // A repeated key throws, which aborts LoadData.
        m_data.Add(tmpdata.iTableId, tmpdata);

        return tmpdata;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            // Clears the shared static map.
            m_data.Clear();
        }
    }
    
    protected override bool checkData(object tmpobj)
    {
        Table_SkillBaseData tmpdata = tmpobj as Table_SkillBaseData;
        if (tmpdata == null)
        {
            return false;
        }

        return true;
    }

    public Table_SkillBaseData this[int id]
    {
        get
        {
            // Unknown ids are caught and return null.
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}

//技能效果，其他表格引用这里的Id
public class SkillEffect_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Static map shared by all instances, keyed by the effect id taken from the row key.
    /// </summary>
    public static Dictionary<int, Table_SkillEffect> m_data = new Dictionary<int, Table_SkillEffect>();

    public override string GetTableName()
    {
        return "T_SkillEffect";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_SkillEffect tmpdata = new Table_SkillEffect();

        tmpdata.iEffectID = pair.Key;
        // Columns 2 to 10 map in order. Enum casts accept any integer, including values that have
        // no named member.
        tmpdata.eEffectType = (ESkillEffectType)Utils.ToInt32(pair.Value[2].ToString());
        tmpdata.fContinueTime = Utils.ToFloat(pair.Value[3].ToString());
        tmpdata.eLastsType = (ESkillEffectLastsType)Utils.ToInt32(pair.Value[4].ToString());
        tmpdata.nOverlayCountAllowed = Utils.ToInt32(pair.Value[5].ToString());
        tmpdata.eWorkObjectAllowed = (EWorkObjectAllowed)Utils.ToInt32(pair.Value[6].ToString());
        tmpdata.sTextId = pair.Value[7].ToString();
        tmpdata.eShowStytle = (ESHOWSTYLE)Utils.ToInt32(pair.Value[8].ToString());
        tmpdata.sIconId = pair.Value[9].ToString();
        tmpdata.sEffectName = pair.Value[10].ToString();
        // A repeated effect id throws, which aborts LoadData.
        m_data.Add(tmpdata.iEffectID, tmpdata);

        return tmpdata;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }
    protected override bool checkData(object tmpobj)
    {
        Table_SkillEffect tmpdata = tmpobj as Table_SkillEffect;
        if (tmpdata == null)
        {
            return false;
        }

        return true;
    }

    public Table_SkillEffect this[int id]
    {
        get
        {
            try
            {
                // Unknown ids return null through the caught exception.
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}

//可触发的效果，需要检测的
public class SkillTrigger_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Static map keyed by the row key, which is stored as iSkillID.
    /// </summary>
    public static Dictionary<int, Table_SkillTrigger> m_data = new Dictionary<int, Table_SkillTrigger>();

    public override string GetTableName()
    {
        return "T_SkillTrigger";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_SkillTrigger tmpdata = new Table_SkillTrigger();

        tmpdata.iSkillID = pair.Key;
        // Columns 2 to 5 hold the overlay count, comparison operator, parameter value and effect
        // object type.
        tmpdata.nOverLay = Utils.ToInt32(pair.Value[2].ToString());
        tmpdata.eOperator = (ESkillTriggerCompOptType)Utils.ToInt32(pair.Value[3].ToString());
        tmpdata.fParamValue = Utils.ToFloat(pair.Value[4].ToString());
        tmpdata.eEffectObjType = (ESkillEffectObj)Utils.ToInt32(pair.Value[5].ToString());

        // Effects occupy three groups of three columns starting at column 6: id, value and second
        // value.
        Int32 t_effect_num = 3;
        Int32 v_effectID = -1;
        float v_effectValue = 0.0f;
        float v_effectValue1 = 0.0f; 
        for(Int32 i = 0; i < t_effect_num; i++)
        {
            // Values are reset on each pass, so an earlier group's numbers never carry into the
            // next group.
            v_effectValue = 0.0f;
            v_effectValue1 = 0.0f;
            // Group i starts at 6 + 3i. For example, i = 1 reads columns 9, 10 and 11.
            Int32 _index = 6 + (i * 3);//基础位置 + (偏移*3)
            // An empty id cell or an id of -1 skips the group. Empty value cells leave that value
            // at 0.
            if (pair.Value[_index].ToString().Length != 0)
            {
                v_effectID = Utils.ToInt32(pair.Value[_index].ToString());

                if (v_effectID != -1)
                {
                    if (pair.Value[_index + 1].ToString().Length != 0)
                    {
                        v_effectValue = Utils.ToFloat(pair.Value[_index + 1].ToString());
                    }

                    if (pair.Value[_index + 2].ToString().Length != 0)
                    {
                        v_effectValue1 = Utils.ToFloat(pair.Value[_index + 2].ToString());
                    }

                    //组装
                    stEffectPair _temp;
                    _temp = new stEffectPair();
                    _temp.iEffectID = v_effectID;
                    _temp.fEffectValue = v_effectValue;
                    _temp.fEffectValue1 = v_effectValue1;
                    // The accumulated last time starts at zero for every parsed pair.
                    _temp.fSkillEffectLastTime = 0;
                    tmpdata.effectList.Add(_temp);
                }
            }
        }

        // A repeated key throws, which aborts LoadData.
        m_data.Add(tmpdata.iSkillID, tmpdata);

        return tmpdata;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }
    protected override bool checkData(object tmpobj)
    {
        Table_SkillTrigger tmpdata = tmpobj as Table_SkillTrigger;
        if (tmpdata == null)
        {
            return false;
        }

        return true;
    }

    public Table_SkillTrigger this[int id]
    {
        get
        {
            try
            {
                // Unknown ids are caught and return null.
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}
