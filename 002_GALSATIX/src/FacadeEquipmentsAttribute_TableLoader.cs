/*
 * Builds Table_FacadeEquipmentsAttribute rows through reflection and stores them by their _iId.
 * For each of the first eight columns, the property named after the matching
 * EFacadeEquipmentsAttribute member is set from the column text. Rows are then looked up by id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class FacadeEquipmentsAttribute_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_FacadeEquipmentsAttribute> m_data = new Dictionary<int, Table_FacadeEquipmentsAttribute>();

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_FacadeEquipmentsAttribute";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_FacadeEquipmentsAttribute table = (Table_FacadeEquipmentsAttribute)Activator.CreateInstance(typeof(Table_FacadeEquipmentsAttribute));
        Type type = typeof(Table_FacadeEquipmentsAttribute);
        // Column i is matched to the enum member whose value is i. Its name must equal a property
        // name, otherwise that column is skipped without notice.
        for (int i = 0; i < 8; ++i)
        {
            string value = pair.Value[i].ToString();
            PropertyInfo info = type.GetProperty(((EFacadeEquipmentsAttribute)i).ToString());
            if (info != null)
            {
                // Utils.Parse converts the column text to the property's own type before it is
                // assigned.
                info.SetValue(table, Utils.Parse(value, info.PropertyType), null);
            }
        }
        Table_FacadeEquipmentsAttribute FacadeEquipments = table;
        // The key is _iId as set by reflection, so one of the eight columns must fill it.
        // Dictionary.Add throws ArgumentException on a repeated id.
        m_data.Add(FacadeEquipments._iId, FacadeEquipments);
        return table;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_FacadeEquipmentsAttribute data = tmpobj as Table_FacadeEquipmentsAttribute;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public Table_FacadeEquipmentsAttribute this[int id]
    {
        get
        {
            // A missing id raises KeyNotFoundException, which is caught, and null is returned
            // without logging.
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
