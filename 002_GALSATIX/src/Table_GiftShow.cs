/*
 * Lists the item ids a gift shows, with its title; _listItems has no initializer and starts null.
 */
using System.Collections.Generic;


public class Table_GiftShow : Table_DataBase
{
    public int              _iId { get; set; }         //Key_Id
    public string           _sDebug { get; set; }      //道具名称
    public string           _sTitle { get; set; }      //名称
    public List<int>        _listItems { get; set; }   //道具ID


}
