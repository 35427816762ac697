/*
 * Holds one row of coin and diamond costs, out-attribute percent bounds and three quality weights
 * as settable integer properties on a Table_DataBase subclass, with no logic of its own.
 */
using UnityEngine;


using UnityEngine.UI;

public class TableXiLian : Table_DataBase
{
    //ID
    public int _iXiLianId { get; set; }

    //消耗金币
    public int _iCostGoldCoin { get; set; }

    //消耗钻石
    public int _iCostDiamond { get; set; }

    //out属性最小百分比
    public int _iMinPercent { get; set; }

    //out属性最大百分比
    public int _iMaxPercent { get; set; }

    //第一个品阶的权重
    public int _iFirstQuality { get; set; }

    //第二个品阶的权重
    public int _iSecondQuality { get; set; }

    //第三个品阶的权重
    public int _iThridQuality { get; set; }
}
