/// <summary>
/// Records a colour table entry with its unlock economy type and value; UnLocked sets that value to
/// zero.
/// </summary>
public class ColourInfo
{
    public int iColourTableID;
    public EEconomic_Type eEconomicType;                    //获取外观所需的经济类型
    public int iEconomicValue;                                         //获取外观所需的经济值(NOTICE:当类型不为拥有时，代表解锁外观所需的吧VIP等级)
    public void UnLocked()
    {
        this.iEconomicValue = 0;
    }
}
