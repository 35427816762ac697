/*
 * Mail template row: id, debug, title and content strings, plus money and item attachment lists
 * that start empty for each row.
 */
using System.Collections.Generic;

public class Table_MailData : Table_DataBase
{
    public int                  _iTableId { get; set; }
    public string               _sDebug { get; set; }
    public string               _sTitle { get; set; }
    public string               _sContent { get; set; }
    public List<MoneyList>      _moneyList      =new List<MoneyList>();
    public List<stItemInfo>     _itemList       =new List<stItemInfo>();
}
