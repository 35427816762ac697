/*
 * Loads debug facade equipment rows through reflection and keeps them in a dictionary keyed by
 * _iId. Each of the first five columns is written to the property named after the
 * EFacadeEquipmentsDebug member with the same index. Columns with no matching property are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class FacadeEquipmentsDebug_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_FacadeEquipmentsDebug> m_data = new Dictionary<int, Table_FacadeEquipmentsDebug>();

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_FacadeEquipmentsDebug";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_FacadeEquipmentsDebug table = (Table_FacadeEquipmentsDebug)Activator.CreateInstance(typeof(Table_FacadeEquipmentsDebug));
        Type type = typeof(Table_FacadeEquipmentsDebug);
        // Only columns 0 to 4 are read. Utils.Parse converts each value to its property's type.
        for (int i = 0; i < 5; ++i)
        {
            string value = pair.Value[i].ToString();
            PropertyInfo info = type.GetProperty(((EFacadeEquipmentsDebug)i).ToString());
            if (info != null)
            {
                info.SetValue(table, Utils.Parse(value, info.PropertyType), null);
            }
        }
        Table_FacadeEquipmentsDebug FacadeEquipments = table;
        // _iId must come from one of those five columns. A repeated _iId makes Dictionary.Add
        // throw.
        m_data.Add(FacadeEquipments._iId, FacadeEquipments);
        return table;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_FacadeEquipmentsDebug data = tmpobj as Table_FacadeEquipmentsDebug;
        // True only for a non-null Table_FacadeEquipmentsDebug.
        if (data != null) return true;
        return false;
    }

    public Table_FacadeEquipmentsDebug this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}
