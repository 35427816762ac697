/*
 * Holds container rows: a countdown condition, the container itself with unlock timings, icons,
 * shown items and sell price, a container slot with unlock cost and lifetime, and a shop entry
 * with free-draw limits and display text.
 */
using System.Collections.Generic;

public class Table_ContaineRcountDown : Table_DataBase
{
    public int iTableId;
    public int iCondition;
    public int iParam1;
}

public class Table_Container : Table_DataBase
{
    public int iTableId;
    /// <summary>
    /// Read-only alias that returns sDebug, so the name shown is whatever the debug column holds.
    /// </summary>
    public string sName { get { return sDebug; } }

    public int iContainerType;
    public string sDebug;
    public int iFirstDraw;
    public string sRuntineDraw;
    public int iUnlockTime;
    public int iBuyUnlockTime;
    public string sIcon;
    public string sTopIcon;
    /// <summary>
    /// No initializer, so it starts null, unlike listCost below, which starts empty.
    /// </summary>
    public List<int> listShowItems;
    public EEconomic_Type eSellEconomic_Type;
    public int iSellPrice;

}

public class Table_ContainerPosition : Table_DataBase
{
    public int iTableId;
    public int iPositionType; 
    public int iInitLock;
    public int iUnlockType;
    public List<stItemInfo> listCost = new List<stItemInfo>();
    public int iExistTime;
    public int iSort;
}

public class Table_ContainerShop : Table_DataBase
{
    public int iTableId;
    public string sDebug; 
    public int iMaxFreeTimes;
    public int iFreeInterval;
    public int iGoodsId;
    public int iContainerType;
    public int iSort;
    public string sTitle;
    public string sTitleDes;
    public string sDescribe;
    public string sNameIcon;
    /// <summary>
    /// No initializer, so it starts null until the loader assigns it.
    /// </summary>
    public List<string> listShowPic;
}
