/*
 * Loads T_SceneChallengeSummary rows by reflection into Table_TrackChallenge objects keyed by
 * tableId. It also collects the distinct iconBG names for GetPicture. The indexer logs unknown ids
 * and returns null, and Close clears both collections.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class Track_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_TrackChallenge> dicTrack = new Dictionary<int, Table_TrackChallenge>();
    private List<string> listPicture = new List<string>();

	public Track_TableLoader()
	{
	}
    public override void Close()
    {
        this.dicTrack.Clear();
        listPicture.Clear();
    }

	public override string GetTableName()
	{
		return "T_SceneChallengeSummary";
	}

	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
	{
        Table_TrackChallenge rd = new Table_TrackChallenge();
        Type dstType = typeof(Table_TrackChallenge);
        // The first 10 cells map to the fields named by the ETrackChallenge members at the same
        // position. A shorter row throws, and a duplicate tableId throws on Add.
        for (int i = 0, max = 10; i < max; i++)
        {
            string strVal = pair.Value[i].ToString();
            FieldInfo field = dstType.GetField(((ETrackChallenge)i).ToString());
            if (field != null)
            {
                field.SetValue(rd, Utils.Parse(strVal, field.FieldType));
            }
        }
        Table_TrackChallenge item = rd as Table_TrackChallenge;
        this.dicTrack.Add(item.tableId,item);
        // Skips icon names already collected, so each background name is listed once.
        if (!listPicture.Contains(item.iconBG))
        {
            listPicture.Add(item.iconBG);
        }
		return rd;
	}

	/// <summary>
	/// Accepts every object, including null.
	/// </summary>
	protected override bool checkData(object tmpobj)
	{
		return true;
	}

    public Table_TrackChallenge this[int id]
    {
        get
        {
            if(this.dicTrack.ContainsKey(id))
            {
                return this.dicTrack[id];
                
            }
            CAppLogPrint.ErrorFormat("T_SceneChallengeSummary表数据不存在:{0}", id);
            return null;
        }
    }

    public Dictionary<int, Table_TrackChallenge> GetAll()
    {
        return this.dicTrack;
    }

    public List<string> GetPicture()
    {
        return this.listPicture;
    }


    /// <summary>
    /// 获得第一个的
    /// </summary>
    /// <returns></returns>
    public int GetFirstTrackTableId()
    {
        // Returns 0 when nothing is loaded. Otherwise the keys are copied into a list and the
        // first key the dictionary enumerates is returned.
        if(null==this.dicTrack || this.dicTrack.Count<=0)
        {
            return 0;
        }

        List<int> arrKey = new List<int>(this.dicTrack.Keys);
        return arrKey[0];
    }
}
