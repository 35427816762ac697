public class Table_ConsumeItemData
{
    public int _iId { get; set; }                   //id 
    public EUseExtraType _eExtraType { get; set; }  //额外效果类型   
    public int _iExtraValue { get; set; }           //额外效果值   
    /// <summary>
    /// -1 means no limit.
    /// </summary>
    public int _iUseLimit { get; set; }             //使用限制, 此值根据Item_Data表里的StackNum来设定, 此值设置为-1时, 代表不限制.  
}
