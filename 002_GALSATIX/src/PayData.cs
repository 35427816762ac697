/// <summary>
/// Reel settings shared by Line and SlotMachine. down picks the roll direction, and itemName gives
/// one icon per symbol index.
/// </summary>
public class PayData
{
    public static int totalSymbols = 8;    
    public static bool down = true;
    public static int totalCell = 8;
    /// <summary>
    /// 滑动的一排图标 索引对应 _listStopShow 的索引
    /// </summary>
    public static string[] itemName = new string[] {
        "garage_left_skill_icon01",//极速之心
        "garage_left_skill_icon02",//不屈之魂
        "garage_left_skill_icon03",//势不可挡
        
        "garage_left_skill_icon04",//聚合
        "garage_left_skill_icon05",//牵引
        "garage_left_skill_icon06",//振耳
        "garage_left_skill_icon07",//昏厥

        "garage_left_skill_icon08"//冲天一炮
    };
}
