/*
 * Loads T_Colour rows into a dictionary keyed by row id, parsing each row's colour from column 3,
 * and exposes lookup by id plus the whole dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Colour_TableLoader : CTextBaseProcessor
{
	Dictionary<int, TableColourData> m_data = new Dictionary<int, TableColourData>();

	public Colour_TableLoader() { }

	public override string GetTableName()
	{
		return "T_Colour";
	}

	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
	{
		TableColourData t = new TableColourData();
		t._iId = pair.Key;
		t._iNameTextKey = pair.Value[2].ToString();

		string colourStr = pair.Value[3].ToString();

		// A row whose colour cell is empty, or does not split into exactly four parts such as
		// "255|128|0|255", returns null before being stored, so it never reaches m_data.
		// Convert.ToByte throws for a part outside 0 to 255.
		if (string.IsNullOrEmpty(colourStr))
		{
			return null;
		}
		string[] rgba = colourStr.SplitByChar('|');
		if (rgba.Length != 4)
		{
			return null;
		}
		t._stColor = new Color32(Convert.ToByte(rgba[0]), Convert.ToByte(rgba[1]), Convert.ToByte(rgba[2]), Convert.ToByte(rgba[3]));
		t._strConfigkey = pair.Value[4].ToString();

		m_data.Add(t._iId, t);

		return t;
	}

	protected override bool checkData(object tmpobj)
	{
		TableColourData tmp = tmpobj as TableColourData;
		if (tmp == null)
			return false;

		return true;
	}

    public override void Close()
	{
		if (m_data != null)
		{
			m_data.Clear();
		}
	}

	public TableColourData this[int id]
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

	public Dictionary<int, TableColourData> DataDic
	{
		get { return this.m_data; }
	}
}
