/// <summary>
/// Describes one facade weapon entry with its unlock cost and its default and old-data flags, and
/// builds it from an id string through Init.
/// </summary>
public class FacadeWeapon
{
    public int iFacadeId;
    public EEconomic_Type eEconomicType;                    //获取外观所需的经济类型
    public int iEconomicValue;                                         //获取外观所需的经济值(NOTICE:当类型不为拥有时，代表解锁外观所需的吧VIP等级)
    public bool bIsDefaultEquip; // 是否是默认装备
    public bool bIsOldData;//是否是旧版飞剑的数据

    public void UnLocked()
    {
        this.iEconomicValue = 0;
    }

    /// <summary>
    /// Splits id on '_': "12_3" gives iFacadeId 12 with bIsOldData false, and "12" gives 12 with
    /// bIsOldData true. Only the first part is used, and the cost is reset to gold coin zero. Any
    /// other part count returns false and leaves the fields unchanged.
    /// </summary>
    public bool Init(string id)
    {
        string[] strPraser = ExtendString.SplitByChar(id, '_');
        if (strPraser.Length == 2)
        {
            bIsOldData = false;
            iFacadeId = Utils.ToInt32(strPraser[0]);
            eEconomicType = EEconomic_Type.EconomicType_GoldCoin;
            iEconomicValue = 0;
            return true;
        }
        else if (strPraser.Length == 1)
        {
            bIsOldData = true;
            iFacadeId = Utils.ToInt32(strPraser[0]);
            eEconomicType = EEconomic_Type.EconomicType_GoldCoin;
            iEconomicValue = 0;
            return true;
        }
        return false;
    }
}
