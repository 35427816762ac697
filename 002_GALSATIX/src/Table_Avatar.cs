/*
 * Avatar table row whose unlock conditions map condition types to values; IsFree reports whether
 * there are none.
 */
using System;
using System.Collections.Generic;

public class Table_Avatar:Table_DataBase
{
    public Table_Avatar()
    {
        // The constructor creates the condition map, so IsFree works on a row with nothing added
        // and returns true for it.
        _conditionList = new Dictionary<ENUM_AvatarUnLockConDition, int>();
    }

    public int iTableId { get; set; }
    public string sDebug { get; set; }
    public int iAvatarType { get; set; }
    public string sAvatarName { get; set; }
    public string sAvatarDes { get; set; }
    public string sAvatarPicName { get; set; }
    public int iAvatarLastTime { get; set; }
    public int iOrder { get; set; }
    public Dictionary<ENUM_AvatarUnLockConDition, int> _conditionList;
    public bool IsFree()
    {
        if (_conditionList.Count <= 0)
            return true;

        return false;
    }
}
