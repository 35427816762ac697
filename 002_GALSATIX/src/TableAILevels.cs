/*
 * Holds one AI opponent's table data: car ids, level, rank points, boss flag, frame, name, head,
 * server attributes and equipped facades and appliques, and picks the name shown for the opponent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableAILevels : Table_DataBase
{
    // 颜色索引
    public int _iCurrentColorID = 0;
    public int _iAiCarId { get; set; }             //对应PvpCarlevel表的ID
    public int _iAILevels { get; set; }            //Ai当前的等级，and 也是对应搜索的等级  
    public int _iPrefpoints = 0;                   //airank随机几种值
    public bool isBoss = false;                    //目前用于标注boss型Ai
    public string avatarFrame = null;
    public string _iAIAIName { get; set; }             //对应但钱服务器上保存 的名字
    public string _iAIAIHead { get; set; }             //对应AI头像
    public int _CarDataID { get; set; }            //对应carlevel表中的Id            使用AI 时候要对应的车的Id

    // 服务器数据设置 attr
    public Dictionary<ECarAttributeType, float> _dicAttributeValue = new Dictionary<ECarAttributeType, float>();

    public int prefpointsMax = 0;

    public Dictionary<EEquipFacade_Slot, int> _dicEquipFacadeData = new Dictionary<EEquipFacade_Slot, int>(); //其中存的是 外观ID对应 服务器的Datasheet
    public Dictionary<EApplique_PosType, int> _dicAppliqueCurrent= new Dictionary<EApplique_PosType, int>();

    /// <summary>
    /// Cars with _iAiCarId below 1000 always get a generated name from TableInit.AiName for spwan.
    /// Higher ids use _iAIAIName unless it is empty or "-1", so id 1500 with the name "-1" also
    /// falls back to the generated name.
    /// </summary>
    public string GetAIName(int spwan)
    {
        if (_iAiCarId < 1000)
        {
            return TableInit.AiName.GetAIName(spwan);
        }
        if (string.IsNullOrEmpty(_iAIAIName) || _iAIAIName == "-1")
        {
            return TableInit.AiName.GetAIName(spwan);
        }
        return _iAIAIName;
    }
}
