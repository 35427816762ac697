/*
 * Holds the player's balance for each economic type in an int array indexed by the enum and stores
 * it in the DB under one field named after each type. AddMoney, SubMoney and UpdateMoney change a
 * slot and write the matching field at once; none of them calls SaveData.
 */
using UnityEngine;

public class GameMoney : DBObject
{
    /// <summary>
    /// One slot per type below EconomicType_Max, the count the loops and the range check use.
    /// </summary>
    private int[] m_iMoney = new int[(int)EEconomic_Type.EconomicType_Max];
	public GameMoney()
	{
        
	}

    /// <summary>
    /// A type outside the valid range reads as 0.
    /// </summary>
    public int this[EEconomic_Type id]
    {
        get
        {
            if (!checkEconomicType(id))
            {
                return 0;
            }

            return m_iMoney[(int)id];
        }
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Money;
    }

    public override bool InitDBData()
    {
        // Loads each type from Diamond up to Max, using the enum name as the field key.
        for (EEconomic_Type eType = EEconomic_Type.EconomicType_Diamond; (int)eType < (int)EEconomic_Type.EconomicType_Max; eType++)
        {
            m_iMoney[(int)eType] = GetDataI(eType.ToString());
        }
        return true;
    }

    public override bool InjectDBData()
    {
        for (EEconomic_Type eType = EEconomic_Type.EconomicType_Diamond; (int)eType < (int)EEconomic_Type.EconomicType_Max; eType++)
        {
            UpdateData(eType.ToString(), m_iMoney[(int)eType]);
        }
        return true;
    }

    public bool CheckMoney(EEconomic_Type t, int val)
    {
        // A negative amount is rejected, so CheckMoney(t, -5) returns false.
        if (val < 0)
        {
            return false;
        }

        if (!checkEconomicType(t))
        {
            return false;
        }

        return m_iMoney[(int)t] >= val;
    }

    public bool AddMoney(EEconomic_Type t, int val)
    {
        if (val < 0)
        {
            return false;
        }

        if (!checkEconomicType(t))
        {
            return false;
        }

        m_iMoney[(int)t] += val;
        UpdateData(t.ToString(), m_iMoney[(int)t]);
        return true;
    }

    public bool SubMoney(EEconomic_Type t, int val)
    {
        // Fails without a change when the amount is negative, the type is invalid or the balance
        // is too low; with a balance of 50, subtracting 60 returns false.
        if (!CheckMoney(t, val))
        {
            return false;
        }
        m_iMoney[(int)t] -= val;
        UpdateData(t.ToString(), m_iMoney[(int)t]);
        return true;
    }

    public bool UpdateMoney(EEconomic_Type t, int val)
    {
        // Sets the balance directly; only a negative value is rejected.
        if (val < 0)
        {
            return false;
        }

        m_iMoney[(int)t] = val;
        UpdateData(t.ToString(), m_iMoney[(int)t]);
        return true;
    }

    private bool checkEconomicType(EEconomic_Type id)
    {
        // Start and Max are bounds, and both are excluded from the valid range.
        if ((int)id <= (int)EEconomic_Type.EconomicType_Start || (int)id >= (int)EEconomic_Type.EconomicType_Max)
        {
            return false;
        }

        return true;
    }
}
