/*
 * Parses T_CarUVData rows into UV records keyed by id, turning rectangle cells into Rect values
 * and '&'-separated cells into lists of Vector2 or Rect. The three lookups scan every record and
 * return the first match in the dictionary's enumeration order. They match either on slot type or
 * on the file prefix being contained in a given path or file name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarUV_TableLoader : CTextBaseProcessor
{
	private Dictionary<int, Table_CarUVData> m_data = new Dictionary<int,Table_CarUVData>();
	
	public override string GetTableName()	
	{
		return "T_CarUVData";
	}
	
	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair) 
	{
		Table_CarUVData uvData = new Table_CarUVData();
		
		uvData._iId = pair.Key;
        uvData._strDebug = pair.Value[1].ToString();
        // Convert.ToInt32 throws on non-numeric text here, as it does for the render queue in
        // column 7.
        uvData._iSlotType = Convert.ToInt32(pair.Value[2].ToString());
        uvData._strFilePrefix = pair.Value[3].ToString();
        uvData._rectBoxUV = Utils.StringToRect(pair.Value[4].ToString(),'|');
        uvData._vec2SourceTexNormalizedOffsetList = SetSourceTexNormalizedOffsetList(pair.Value[5].ToString());
        uvData._rectDestTexNormalizedList = SetDestTexNormalizedList(pair.Value[6].ToString());
        uvData._iRenderQueue = Convert.ToInt32(pair.Value[7].ToString());
        uvData._renderRect = Utils.StringToRect(pair.Value[8].ToString(),'|');
		
		m_data.Add(uvData._iId, uvData);
		return uvData;
	}
	
	private List<Rect> SetDestTexNormalizedList(string str)
	{
		List<Rect> resList = new List<Rect>();
		// Splits on '&' into entries and each entry on '|' into a rect; empty entries are skipped,
		// so two entries around an empty segment still yield two rects.
		string[] resStrArr = ExtendString.SplitByChar(str,'&');
		if(! Utils.IsArrayNullOrEmpty(resStrArr))
		{
			foreach(string ss in resStrArr)
			{
				if(!string.IsNullOrEmpty(ss))
				{
					resList.Add(Utils.StringToRect(ss,'|'));
				}
			}
		}
		return resList;
	}
	
	
	private List<Vector2> SetSourceTexNormalizedOffsetList(string str)
	{
		List<Vector2> resList = new List<Vector2>();
		// Same splitting as SetDestTexNormalizedList, producing one Vector2 per non-empty '&'
		// entry.
		string[] resStrArr = ExtendString.SplitByChar(str,'&');
		if(! Utils.IsArrayNullOrEmpty(resStrArr))
		{
			foreach(string ss in resStrArr)
			{
				if(!string.IsNullOrEmpty(ss))
				{
					resList.Add(Utils.StringToVector2(ss,'|'));
				}
			}
		}
		return resList;
	}
	
	protected override bool checkData(object tmpobj) 
	{
		Table_CarUVData DataCheck = tmpobj as Table_CarUVData;		
		if (null == DataCheck)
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

    /// <summary>
    /// 通过slotType 得到 匹配的 属性
    /// </summary>
    /// <param name="slotType"></param>
    /// <returns></returns>
    public Table_CarUVData CarUVDataWithSlotType(int slotType)
    {
        // Several records with the same slot type give whichever is enumerated first.
        foreach(KeyValuePair<int,Table_CarUVData> pair in m_data)
        {
            if(pair.Value._iSlotType == slotType)
            {
                return pair.Value;
            }
        }
        return null;
    }

    public Table_CarUVData CarUVDataMatchingString(string pathString)
    {
        foreach (KeyValuePair<int, Table_CarUVData> pair in m_data)
        {
            // An empty prefix is contained in every string, so such a record matches any path.
            if (pathString.Contains(pair.Value._strFilePrefix))
            {
                return pair.Value;
            }
        }
        return null;
    }

    public Rect GetBoxRectWithPrefixFileName(string fName)
    {
        foreach(KeyValuePair<int,Table_CarUVData> pair in m_data)
        {
            if(fName.IndexOf(pair.Value._strFilePrefix) != -1)
            {
                return pair.Value._rectBoxUV;
            }
        }
        // A zero-sized rect signals that no prefix was found in the name.
        return new Rect(0,0,0,0);
    }
}
