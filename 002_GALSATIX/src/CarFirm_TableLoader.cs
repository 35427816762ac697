/*
 * Loads T_CarFirm rows into a dictionary keyed by the row id, reading name, description and icon
 * from columns 2 to 4. It exposes them through an int indexer that logs and returns null for an
 * unknown id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//赛车品牌主题表的读取类
public class CarFirm_TableLoader : CTextBaseProcessor
{
	private Dictionary<int , TableCarFirmData> m_data = new Dictionary<int, TableCarFirmData>();

	public override string GetTableName()	
	{
		return "T_CarFirm";
	}
	
	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair) 
	{
        TableCarFirmData firmData = new TableCarFirmData();		

        // Column 1 is not read; Add below throws on a duplicate id.
        firmData._iCarFirmTableId = pair.Key;
        firmData._strCarFirmName = pair.Value[2].ToString();
        firmData._strCarFirmDes = pair.Value[3].ToString();
		firmData._strCarFirmIcon = pair.Value[4].ToString();

		m_data.Add(firmData._iCarFirmTableId, firmData);
		return firmData;
	}

	protected override bool checkData(object tmpobj) 
	{	
		TableCarFirmData _table = tmpobj as TableCarFirmData;		
		if (_table == null)
		{
			return false;
		}

        return true;		
	}
	
	public override void Close() 
	{
		if (m_data != null)
			m_data.Clear();
	}
	
    public TableCarFirmData this[int id]
	{
		get
		{
            // Checks the key first, so a miss never throws.
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            else
            {
                CAppLogPrint.ErrorFormat("T_CarFirm内不存在该ID " + id);
                return null;
            }
		}
	}
}
