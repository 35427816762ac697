/*
 * Loads gift display rows through reflection and stores them by _iId. Columns 0 to 3 are written
 * to the properties named after the EGiftShow members. Column 3 is then parsed again as an item id
 * list. A missing id in the indexer is logged and gives null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class GiftShow_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_GiftShow> m_data = new Dictionary<int, Table_GiftShow>();

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_GiftShow";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_GiftShow giftShow = (Table_GiftShow)Activator.CreateInstance(typeof(Table_GiftShow));
        Type type = typeof(Table_GiftShow);
        // Column i is matched to the EGiftShow member with value i. A name without a matching
        // property skips that column.
        for (int i = 0; i < 4; ++i)
        {
            string value = pair.Value[i].ToString();
            // The enum member's name must equal the property name exactly for GetProperty to find
            // it.
            PropertyInfo info = type.GetProperty(((EGiftShow)i).ToString());
            if (info != null)
            {
                info.SetValue(giftShow, Utils.Parse(value, info.PropertyType), null);
            }
        }
        Table_GiftShow FacadeEquipments = (Table_GiftShow)giftShow;
        // This runs after the reflection loop, so _listItems always ends as column 3 split on '|'.
        // Example: "101|102" gives [101, 102].
        FacadeEquipments._listItems = Utils.ToList<int>(pair.Value[3].ToString(), '|');
        m_data.Add(FacadeEquipments._iId, FacadeEquipments);
        return giftShow;
    }

    protected override bool checkData(object tmpobj)
    {
        // True only for a non-null Table_GiftShow.
        Table_GiftShow data = tmpobj as Table_GiftShow;
        if (data != null)
        {
            return true;
        }
        return false;
    }

    public Table_GiftShow this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                // The caught KeyNotFoundException is logged with the id, and null is returned.
                CAppLogPrint.ErrorFormat("_____GiftShow_TableLoader can't find id : {0}", id);
                return null;
            }
        }
    }
}
