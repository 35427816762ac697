/// <summary>
/// Holds one applique's id, position type and unlock price; UnLocked sets the required economic
/// value to zero.
/// </summary>
public class CApplique
{
    public int iApplique;
    public EEconomic_Type eEconomicType;                    //获取外观所需的经济类型
    public int iEconomicValue;                                         //获取外观所需的经济值(NOTICE:当类型不为拥有时，代表解锁外观所需的吧VIP等级)
    public EApplique_PosType eAppliquePosType;

    public void UnLocked()
    {
        this.iEconomicValue = 0;
    }

}
