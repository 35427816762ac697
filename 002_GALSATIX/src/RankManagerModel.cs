/*
 * Keeps leaderboard data in memory per rank type: the list of entries, the player's own entry and
 * the first-place name. Nothing is stored locally, because the load, save and reset hooks are
 * empty. RankManagerControl clears a type, adds the received entries and sorts them by iRank, and
 * callers read them back through the getters.
 */
using System;
using System.Collections.Generic;

public class RankManagerModel : ModelBase
{
	Dictionary<ERankType, List<RankBaseInfo>> dicRankInfo;	//不同类型的排行列表，rank值从0开始
	Dictionary<ERankType, RankBaseInfo> dicMeRank;			//不同类型的自己所在的排行

	Dictionary<ERankType, string> dicFirstName;				//各人类排行的第1名的名字

	public override EModuleDB_Type[] GetLocalNet()
	{
		return new EModuleDB_Type[]
		{EModuleDB_Type.Rank};
	}
	//初始化模块数据
	public override void InitModelData(bool bIsFresh)
	{
	}
	// 清空模块数据
	public override void ClearModelData()
	{
		dicRankInfo = new Dictionary<ERankType, List<RankBaseInfo>>();
		dicMeRank = new Dictionary<ERankType, RankBaseInfo>();
		dicFirstName = new Dictionary<ERankType, string>();

		// Lists exist up front only for types from LevelRank up to, but excluding,
		// ERankedGameLocalS. AddRankInfo indexes the dictionary directly, so other types get their
		// list from Clear.
		for (int i = (int)(ERankType.LevelRank); i < (int)(ERankType.ERankedGameLocalS); i++)
		{
			dicRankInfo.Add((ERankType)i, new List<RankBaseInfo>());
		}
	}
	protected override void FirstInitDB()
	{

	}
	// 加载本地数据库
	protected override void LoadModelDBData()
	{
	}
	public override void Reset_Time(int iType)
	{
	}
	// 定时 或 被动 进行存储
	public override void TimingSave()
	{
	}

	public int GetRankCountByType(ERankType type)
	{
		if (!dicRankInfo.ContainsKey(type))
		{
			return 0;
		}
		if (dicRankInfo[type] == null || dicRankInfo[type].Count < 1)
		{
			return 0;
		}
		return dicRankInfo[type].Count;
	}

	public RankBaseInfo GetMyRankByType(ERankType type)
	{
		if (!dicMeRank.ContainsKey(type))
		{
			return null;
		}
		return dicMeRank[type];
	}

	public List<RankBaseInfo> GetListRank(ERankType type)
	{
		if (!dicRankInfo.ContainsKey(type))
		{
			return null;
		}
		return dicRankInfo[type];
	}

	public RankBaseInfo GetRankByIndex(ERankType type, int index)
	{
		if (!dicRankInfo.ContainsKey(type))
		{
			return null;
		}
		List<RankBaseInfo> lvRank = dicRankInfo[type];
		// An index past the end of the list gives null.
		if (lvRank.Count>index)
		{
			return lvRank[index];
		}
		return null;
	}

	public bool AddRankInfo(ERankType eType, RankBaseInfo info)
	{
		List<RankBaseInfo> lvRank = dicRankInfo[eType];
		lvRank.Add(info);
		return true;
	}

	public bool AddMeRankInfo(ERankType type, RankBaseInfo irank)
	{
		dicMeRank[type] = irank;
		return true;
	}
	public void AddFirstName(ERankType type,string name)
	{
		// Only types from LevelRank to CarRank inclusive keep a first-place name; a repeated
		// identical name leaves the entry unchanged.
		if (type < ERankType.LevelRank || type > ERankType.CarRank)
		{
			return;
		}
		if (dicFirstName.ContainsKey(type))
		{
			if (dicFirstName[type] == name)
			{
				return;
			}
			dicFirstName[type] = name;
		}
		else
		{
			dicFirstName.Add(type, name);
		}
	}
	public string GetFirstNameByType(ERankType type)
	{
		if (dicFirstName.Count <= 0)
		{
			return null;
		}
		// Null when the type has no stored name.
		if (dicFirstName.ContainsKey(type) && dicFirstName[type] != null)
		{
			return dicFirstName[type];
		}
		return null;
	}
	#region /*- 功能 -*/
	public void Sort(ERankType type)
	{
		List<RankBaseInfo> lvRank = dicRankInfo[type];
		if (lvRank == null || lvRank.Count < 2)
		{
			return;
		}
		// Sorts ascending by iRank, so rank 1 comes before rank 2.
		lvRank.Sort((RankBaseInfo t1, RankBaseInfo t2) =>
		{
			return t1.iRank.CompareTo(t2.iRank);
		}
		);
	}
	public void Clear(ERankType type)
	{
		if (dicMeRank.ContainsKey(type))
		{
			// The own entry is reset with -1 rather than removed, so GetMyRankByType still returns
			// the same object.
			dicMeRank[type].InitMySelf(-1);
		}
		if (dicRankInfo != null)
		{
			// A new list replaces the old one, and this also creates the list for types that
			// ClearModelData did not set up.
			dicRankInfo[type] = new List<RankBaseInfo>();
		}
	}
	#endregion
}
