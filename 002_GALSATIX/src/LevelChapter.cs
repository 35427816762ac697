/*
 * Stores one chapter of a map type together with the star rewards claimed in it. Its id packs both
 * as mapType * 1000 + chapterId; CreateDB builds it and LoadFromDB unpacks it, and both look up
 * the chapter's MapGroup row. Claimed reward indices are kept as a JSON list under the Reward key.
 * Reward state depends on _iStarCount, which CalStarCount must set first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelChapter : DBObject
{
	public LevelChapter()
	{
		_listReward = new List<int>();
	}
	
	
	public override EModuleDB_Type GetDBType ()
	{
		return EModuleDB_Type.Chapter;
	}
	
	public override bool InitDBData ()
	{
		string sReward	= GetDataS(EDBKey_Chapter.Reward.ToString());
		LoadReward(sReward);
		
		return true;
	}

	public override bool InjectDBData ()
	{		
		UpdateReward();
		
		return true;
	}
	
	
	
	//============================
	public bool LoadFromDB(ulong Id)
	{
		ulId			= (int)Id;
		
		// An id below 1000 would unpack to map type 0 and is refused.
		if(ulId<1000)
		{
			CAppLogPrint.ErrorFormat("出现了一个不该存在的章节信息");
			return false;
		}
		
		// For example, 2005 unpacks to chapter 5 and map type 2.
		_iChapterId		= ulId%1000;
		eMapType		= (EMapType)(ulId/1000);
		
		bool bRes		= LoaderDBData((ulong)ulId);
		
		_tableMapGroup	= TableInit.MapGroup.GetTableDataById(eMapType, _iChapterId);
		
		return bRes;
	}
	
	public bool CreateDB(int chapterId, EMapType mapType)
	{
		
		_iChapterId		= chapterId;
		eMapType		= mapType;
		ulId			= (int)mapType * 1000 + chapterId;
		if(ulId<1000)
		{
			CAppLogPrint.ErrorFormat("章节创建时，创建了一个不该存在的表");
			return false;
		}
		
		_tableMapGroup	= TableInit.MapGroup.GetTableDataById(eMapType, _iChapterId);
		
		return CreateDBData((ulong)ulId);
	}
	
	
	
	//==========================
	public int ulId				{get;private set;}
	
	public Table_MapGroup 	_tableMapGroup	{get;private set;}	//静态表
	public int				_iChapterId	{get;private set;}		//章节ID
	
	public List<int> _listReward	{get;private set;}				//已领取的礼包
	public int _iStarCount		{get;private set;}				//已获得星标数
	public EMapType eMapType	{get;private set;}				//关卡类型
	
	public bool bFinishChapter	{get;private set;}				//本章节是否通关了
	
	/// <summary>
	/// True when any of the three tiers, indices 0 to 2, is reachable and not yet claimed.
	/// </summary>
	public bool bCanReward
	{
        get{
		bool isReward = false;
		for (int i = 0; i < 3; i++)
		{
			if (CheckIsReward(i) == 1)
			{
				isReward = true;
				break;
			}
		}
		return isReward;
        }
	}
	
	/// <summary>
	/// 统计星标数量
	/// </summary>
	/// <param name="dic"></param>
	public int CalStarCount(Dictionary<int, GameLevel> dic)
	{
		int count = 0;
		foreach (var item in dic)
		{
			if (item.Value.GetLevelType() != ELevelType.Level_Main)
			{
				count += item.Value._iCurStarNum;
			}
		}
		// Main levels add no stars; the total is cached for CheckIsReward and bCanReward.
		_iStarCount = count;
		return _iStarCount;
	}
	
	/// <summary>
	/// 检测领取的状态 0不可领取 1可领取 2已领取
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public int CheckIsReward(int index)
	{
		// Stars are checked before claim state, so a claimed tier whose star count is no longer
		// met reports 0.
		int needCount = GetNeedStarCount(index);
		if (_iStarCount < needCount)
		{
			return 0;
		}
		if (_listReward != null && _listReward.Contains(index))
		{
			return 2;
		}
		return 1;
	}
	

	/// <summary>
	/// 需要多少星才能领取
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public int GetNeedStarCount(int index)
	{
		int needCount = 0;
		// With no table row every tier needs 0 stars; any index other than 0 and 1 reads the third
		// tier's count.
		if (_tableMapGroup == null)
		{	
			return needCount;
		}
		if (index == 0)
		{
			needCount = _tableMapGroup._iStar1Num;
		}
		else if (index == 1)
		{
			needCount = _tableMapGroup._iStar2Num;
		}
		else
		{
			needCount = _tableMapGroup._iStar3Num;
		}
		return needCount;
	}
	
	
	/// <summary>
	/// 获取给不同不同数量时能领取的礼包
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public List<AddItemInfo> GetCanRewardItem(int index)
	{
		if (index == 0)
		{
			return _tableMapGroup._listItem1;
		}
		else if (index == 1)
		{
			return _tableMapGroup._listItem2;
		}
		else if (index == 2)
		{
			return _tableMapGroup._listItem3;
		}
		return null;
	}
	
	//领取成功
	public void SetGetReward(int index)
	{
		// Claiming twice keeps one entry; the list is then written back and saved.
		if (!_listReward.Contains(index))
		{
			_listReward.Add(index);
		}
		UpdateReward();
		
		SaveData();
	}
	
	//如果同步，通关了
	public void SetFinishChapter(bool state)
	{
		if(bFinishChapter == state)
		{
			return;
		}
		
		bFinishChapter = state;
	}
	//===========================
	
	
	
	private void LoadReward(string str)
	{
		// An empty string or "0" means nothing has been claimed.
		if (!string.IsNullOrEmpty(str) && str != "0")
		{
			_listReward = LitJson.JsonMapper.ToObject<List<int>>(str);
		}
		else
		{
			_listReward.Clear();
		}
	}
	private void UpdateReward()
	{
		string saveContent	= string.Empty;
		// The list is sorted before serializing; an empty list is stored as an empty string, which
		// LoadReward reads back as empty.
		if(_listReward!=null && _listReward.Count>0)
		{
			_listReward.Sort();
			saveContent	= LitJson.JsonMapper.ToJson(_listReward);
		}
		UpdateData(EDBKey_Chapter.Reward.ToString(),saveContent);
	}
}
