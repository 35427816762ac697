/// <summary>
/// [道具表]T_Equipments
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class EquipmentData_TableLoader : CTextBaseProcessor
{
    public EquipmentData_TableLoader()
	{

    }

    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_Equipments";
    }

    /// <summary>
    /// Columns 3 to 6 (indexes 2 to 5) hold the model name, quality, slot and the number of
    /// attribute triples that follow.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableEquipmentData equipmentdata = new TableEquipmentData();

        equipmentdata._iEquipmentTableId = pair.Key;

        equipmentdata._strModelName = pair.Value[3 - 1].ToString();
        equipmentdata._eQuality = (EItem_Quality)System.Convert.ToInt32(pair.Value[4 - 1].ToString());
        equipmentdata._eRelatedSlot = (EEquip_Slot)System.Convert.ToInt32(pair.Value[5 - 1].ToString());
        int count = System.Convert.ToInt32(pair.Value[6 - 1].ToString());
        int tmprowid = 0;
        for (int i = 0; i < count; i++)
        {
            stEquipAttributeInfo TempAttribute;
            TempAttribute = new stEquipAttributeInfo();

            // Attribute i takes indexes 3i + 6 to 3i + 8: i = 0 reads 6, 7 and 8, and i = 2 reads
            // 12, 13 and 14, just below the fixed cells at indexes 15 and 16.
            tmprowid = i * 3 + 7 - 1;
            TempAttribute._ePropertyType = (ECarAttributeType)System.Convert.ToInt32(pair.Value[tmprowid].ToString());

            tmprowid = i * 3 + 8 - 1;
            // Invariant culture makes the value parse with '.' as the decimal point on every
            // locale.
            TempAttribute._fValue = System.Convert.ToSingle(pair.Value[tmprowid].ToString(), CultureInfo.InvariantCulture);

            tmprowid = i * 3 + 9 - 1;
            TempAttribute._strDescribe = pair.Value[tmprowid].ToString();


            equipmentdata._listAttributeInfo.Add(TempAttribute);
        }

        equipmentdata._iOriPR = Utils.ToInt32(pair.Value[16-1].ToString());
        equipmentdata._iStrengthPR = Utils.ToInt32(pair.Value[17-1].ToString());

        // The record is stored before the item-table check, so it stays reachable through the
        // indexer even when null is returned below.
        m_data.Add(equipmentdata._iEquipmentTableId, equipmentdata);

        if (TableInit.ItemsInfo[equipmentdata._iEquipmentTableId] == null)
        {
	        CAppLogPrint.ErrorFormat("Item table not find EquipmentID");	
            return null;
        }

        return equipmentdata;
    }

    protected override bool checkData(object tmpobj)
    {
        TableEquipmentData data = tmpobj as TableEquipmentData;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }
    #endregion


    /// <summary>
    /// Returns null for an id that was not stored, because the missing-key exception is caught.
    /// </summary>
    public TableEquipmentData this[int id]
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

    private Dictionary<int, TableEquipmentData> m_data = new Dictionary<int, TableEquipmentData>();
}
