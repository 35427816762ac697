/*
 * Loads T_CameraPath rows into a dictionary keyed by the row id, reading the debug note and path
 * name from columns 1 and 2, and serves them through an int indexer.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraPath_TableLoader : CTextBaseProcessor
{
	private Dictionary<int, Table_CameraPath> m_data = new Dictionary<int, Table_CameraPath>();
	
	public override string GetTableName()	
	{
		return "T_CameraPath";
	}
	
	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair) 
	{
		Table_CameraPath cameraPath = new Table_CameraPath();
		
		cameraPath._iId = pair.Key;
        cameraPath._strDebug = pair.Value[1].ToString();
		cameraPath._strPathName = pair.Value[2].ToString();

		// Add throws if the same id appears twice.
		m_data.Add(cameraPath._iId, cameraPath);
		return cameraPath;
	}

	protected override bool checkData(object tmpobj) 
	{
		Table_CameraPath DataCheck = tmpobj as Table_CameraPath;		
		if (DataCheck == null)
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
	
	// 通过表索引器返回表内容
	public Table_CameraPath this[int id]  
	{
		get
		{
			// A missing id returns null without logging.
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
