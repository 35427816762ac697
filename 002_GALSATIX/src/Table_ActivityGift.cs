/*
 * Table row pairing an activity point value with a list of reward items.
 */
using System.Collections.Generic;

public class Table_ActivityGift : Table_DataBase
{
    public int iTableId;
    public int iActivePoint;
    public List<AddItemInfo> listReward = new List<AddItemInfo>();
}
