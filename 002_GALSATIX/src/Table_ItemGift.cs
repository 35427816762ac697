/*
 * Configures a variable-length item gift, including its trigger, and can serialize its items as
 * JSON.
 */
using System.Collections.Generic;


/*
道具礼包配置：用于生成变长道具包
*/

public class Table_ItemGift : Table_DataBase
{
    public int             iTableId;        //道具礼包表ID
    public string         sDebug;         //礼包名称
    public int             iType;            //礼包类型,1:变长道具包
    public int             iTriggerEvent;  //触发类型
    public int             iTriggerParam;   //触发参数
    //道具列表
    public List<stItemInfo>           listItem = new List<stItemInfo>();//道具表ID,道具数量,道具权重,道具价格




    /// <summary>
    /// Builds a map from item id to count, both as strings. For example, items (101, 3) and (205,
    /// 1) give {"101":"3","205":"1"}. An id listed twice makes Dictionary.Add throw, and a null
    /// listItem gives {}.
    /// </summary>
    public string GetItemJson()
    {
        Dictionary<string, string> dicItem = new Dictionary<string, string>();
        
        if (listItem != null)
        {
            foreach (var item in listItem)
            {
                dicItem.Add(item._iItemId.ToString(), item._iItemNum.ToString());
            }
        }

        return LitJson.JsonMapper.ToJson(dicItem);
    }
}
