/*
 * Skill triggers compare a supplied value against a stored threshold and, when fired, apply a list
 * of skill effects. Each CSkillTrigger pairs one threshold and one comparison operator with a
 * level, display IDs and an Active flag. CSkillTriggerManager keeps triggers in the order
 * AddTrigger received them, and that order matters. TryTrigger marks a leading run of satisfied
 * triggers Active, then RealTrigger fires the last Active one and clears its flag. The remaining
 * getters read thresholds, UI progress and per-level icon or text IDs from the same list.
 */
using System.Collections.Generic;
using UnityEngine;

// ------------------------------------------------------
// 描述：技能触发条件的消息数据
// ------------------------------------------------------
public class CSkillTrigger
{
    // 比较方式
    private ESkillTriggerCompOptType m_eCompOptType;
    // 技能触发参数
    private float m_ParamValue;
    // 技能具体触发的效果
    private List<stEffectPair> m_effList;
    // 效果作用对象
    private ESkillEffectObj m_eEffectObjType;
    // 效果激活时显示的图片ID
    private uint m_dwActivePicID;
    // 如果与高级效果匹配，屏幕中间需要显示的标记语言信息
    private uint m_dwRewardTextID;
    // 技能触发的等级
    private int m_nTriggerLevel;
    // 该触发条件是否处于激活状态
    private bool m_bActive;

    /// <summary>
    /// Triggers start inactive. Effects are not set here, so AddEffect must be called before
    /// Trigger walks m_effList.
    /// </summary>
    public CSkillTrigger( float v, ESkillTriggerCompOptType eCompOptType, int nLevel, ESkillEffectObj eEffectObjType, uint dwActiveID = 0, uint dwRwardTextID=0 )
    {
        m_ParamValue = v;
        m_eCompOptType = eCompOptType;
        m_nTriggerLevel = nLevel;
        m_eEffectObjType = eEffectObjType;
        m_dwActivePicID = dwActiveID;
        m_dwRewardTextID = dwRwardTextID;
        m_bActive = false;
    }
    public float ParamValue
    {
        get { return m_ParamValue; }
        set { m_ParamValue = value; }
    }
    public ESkillTriggerCompOptType CompOptType
    {
        get { return m_eCompOptType; }
        set { m_eCompOptType = value; }
    }
    public ESkillEffectObj EffectObjType
    {
        get { return m_eEffectObjType; }
        set { m_eEffectObjType = value; }
    }
    public int TriggerLevel
    {
        get { return m_nTriggerLevel; }
        set { m_nTriggerLevel = value; }
    }
    public uint ActivePicID
    {
        get { return m_dwActivePicID; }
    }
    public uint RewardTextID
    {
        get { return m_dwRewardTextID; }
    }
    public bool Active
    {
        get { return m_bActive; }
        set { m_bActive = value; }
    }
    public bool IsSatisfy(float vComp )
    {
        return comparisonFunction(vComp, m_ParamValue);

    }
    //比较大小
    private bool comparisonFunction(float paramleft, float paramRight)
    {
        // The input is the left operand and the threshold the right one, so GRATERTHAN with
        // threshold 10 is satisfied by 11 but not by 10.
        switch(m_eCompOptType)
        {
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_EQUAL:
                return (paramleft == paramRight);
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_GRATERTHAN:
                return (paramleft > paramRight);
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_LESSTHAN:
                return (paramleft < paramRight);
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_GRATEREQUAL:
                return (paramleft >= paramRight);
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_LESSEQUAL:
                return (paramleft <= paramRight);
            case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_MODEQUALZERO:
                // Both operands are truncated to int first. 7.9 against 3 becomes 7 % 3 = 1 and is
                // not satisfied, while 9.5 gives 9 % 3 = 0 and is satisfied.
                return ((int)paramleft % (int)paramRight == 0);
        }
        // Any operator not handled above never satisfies the trigger.
        return false;
    }
    //触发了命中的话，使用此条件下的技能
    public bool Trigger(Character Owner)
    {
        // Each effect is first added to the owner. If that fails, the method returns false at
        // once, leaving effects already applied in place and skipping the rest.
        foreach ( var eff in m_effList)
        {
            if (!Owner.EffectManager.AddSkillEffect(Owner, eff, Enum_EffectFrom.Effect_from_Skill))
            {
                return false;
            }
            // The same effect then goes to every scene character for which IsMyself is false, and
            // those results are ignored.
            SceneObjManagerModel sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
            List<Character> listCharacter = sceneModel.GetAllCharacter();
            foreach (Character c in listCharacter)
            {
                if(c.IsMyself()) continue;
                c.EffectManager.AddSkillEffect(c, eff, Enum_EffectFrom.Effect_from_Skill);

            }
        }
        return true;
    }
    public void AddEffect(List<stEffectPair> tempList)
    {
        // The trigger keeps its own list, so later changes to the caller's list do not affect it.
        // Calling again replaces the previous effects.
        m_effList = new List<stEffectPair>(tempList.ToArray());
    }
}

public class CSkillTriggerManager
{
    private List<CSkillTrigger> m_SkillTriggerList = new List<CSkillTrigger>();


    /// <summary>
    /// True if any trigger's condition holds, regardless of Active flags or list order.
    /// </summary>
    public bool IsTrigger( float vComp )
    {
        foreach (CSkillTrigger tri in  m_SkillTriggerList )
        {
            if ( tri.IsSatisfy(vComp) )
            {
                return true;
            }
        }
        return false;
    }
    public bool TryTrigger(float vComp, Character Owner, out int nTriggerLevel)
    {
        nTriggerLevel = 0;
        bool bResult = false;
        // Already Active triggers are skipped, and the first inactive one that fails stops the
        // scan. With GRATEREQUAL thresholds 10, 20 and 30 at levels 1, 2 and 3 and vComp 25, the
        // first two become Active, nTriggerLevel ends as 2, and the scan stops at 30.
        foreach (CSkillTrigger tri in m_SkillTriggerList)
        {
            if ( tri.Active )
            {
                continue;
            }
            if (tri.IsSatisfy(vComp))
            {
                nTriggerLevel = tri.TriggerLevel;
                tri.Active = true;
                bResult = true;
            }
            else
            {
                break;
            }
        }

        return bResult;
    }
    public bool RealTrigger(Character Owner, out int nTriggerLevel )
    {
        nTriggerLevel = 0;
        // Scanning from the end fires the latest Active trigger in list order. Only its flag is
        // cleared; earlier Active triggers stay set until ClearActiveState or a later RealTrigger.
        for (int i = m_SkillTriggerList.Count -1; i >= 0; --i )
        {
            if ( m_SkillTriggerList[i].Active )
            {
                nTriggerLevel = m_SkillTriggerList[i].TriggerLevel;
                m_SkillTriggerList[i].Active = false;
                return m_SkillTriggerList[i].Trigger(Owner);
            }
        }
        return false;
    }
    public bool ClearActiveState()
    {
        for (int i = m_SkillTriggerList.Count - 1; i >= 0; --i)
        {
            m_SkillTriggerList[i].Active = false;
        }
        return false;
    }
    public void AddTrigger(CSkillTrigger skillTrigger)
    {
        m_SkillTriggerList.Add(skillTrigger);
    }
    public float GetCriticalValue( )
    {
        if ( m_SkillTriggerList.Count > 0 )
        {
            return m_SkillTriggerList[m_SkillTriggerList.Count-1].ParamValue;
        }
        return 0.0f;
    }
    public float GetFirstTriggerValue()
    {
        if (m_SkillTriggerList.Count > 0)
        {
            return m_SkillTriggerList[0].ParamValue;
        }
        return 0.0f;
    }
    public float GetActiveTriggerValue()
    {
        // Returns the threshold of the highest-index Active trigger, or 0 when none is Active.
        for (int i = m_SkillTriggerList.Count - 1; i >= 0; --i)
        {
            if (m_SkillTriggerList[i].Active)
            {
                return m_SkillTriggerList[i].ParamValue;
            }
        }
        return 0.0f;
    }


    /// <summary>
    /// 计算离下一个能获取等级最近的进度值
    /// </summary>
    /// <returns>0~1之间的进度值</returns>
    public float CalcClosestProValueToTrigger(float vComp)
    {
        // Uses the first unsatisfied trigger with a handled operator. For EQUAL or GRATEREQUAL
        // with threshold 20 and vComp 15 it returns 15/20 = 0.75. A threshold below vComp is
        // passed over and the scan continues.
        foreach (CSkillTrigger tri in m_SkillTriggerList)
        {
            if(!tri.IsSatisfy(vComp))
            {
                switch(tri.CompOptType)
                {
                    // 只判断这两种情况
                    case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_EQUAL:
                    case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_GRATEREQUAL:
                        {
                            if (tri.ParamValue >= vComp)
                            {
                                return vComp / tri.ParamValue;
                            }
                        }
                        break;
                    case ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_MODEQUALZERO:
                        {
                            int valTar = (int)tri.ParamValue;
                            // Gives progress within the current cycle: with threshold 5 and vComp
                            // 13, 13 % 5 = 3 gives 3/5 = 0.6.
                            return ((int)vComp % valTar) / tri.ParamValue;
                        }
                }
            }
        }
        return 0.0f;
    }
    public uint GetTriggerIconByLevel(int nLevel)
    {
        // The first trigger with a matching level wins; 0 is returned when none has that level.
        foreach (CSkillTrigger tri in m_SkillTriggerList)
        {
            if (tri.TriggerLevel == nLevel)
            {
                return tri.ActivePicID;
            }
        }
        return 0;
    }
    public uint GetRewardTextIDByLevel(int nLevel)
    {
        foreach (CSkillTrigger tri in m_SkillTriggerList)
        {
            if (tri.TriggerLevel == nLevel)
            {
                return tri.RewardTextID;
            }
        }
        return 0;
    }
}
