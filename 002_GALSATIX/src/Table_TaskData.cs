/*
 * Task row holding type, condition, goal, prerequisites, parameters and reward items. GetItems
 * filters the rewards down to those found in TableInit.ItemsInfo. GetRewardJson serializes the
 * rewards with LitJson into a JSON object that maps item id to count.
 */
using System.Collections.Generic;
using LitJson;

public class Table_TaskData : Table_DataBase
{
	#region Property
	public int _iTaskId { get; set; }
	public ETaskType _ETaskType { get; set; }
	public string _sTaskName { get; set; }
	public string _sTaskIcon { get; set; }
	public string _sTaskContent { get; set; }
	public ETaskConditionType _eTaskCondition { get; set; }
	public int _iLevelTableId { get; set; }
	public int _iTaskGoal { get; set; }	// 每日任务的完成标准
	public int _iFrontTask { get; set; }
	public int _iPlayerLevel { get; set; }
	public ETaskGoType _eGoType { get; set; }
	public int _iOrder { get; set; }
	
	public int iParameter1 { get; set; }
	public int iParameter2 { get; set; }
	public int iReach { get; set; }
	
	public int iActivePoint { get; set; }
	
	public bool bIsShow { get; set; }
	#endregion
	
	/// <summary>
	/// 也是任务逻辑用的
	/// </summary>
	public object [] 		 goTypeParams;
	
	public ITaskLogic _Ilogic;
	

	
	public List<stItemInfo> _iRewardItem = new List<stItemInfo>();
	
	public string PadlockText;
	
	public bool clientShow;
	
	public int promptCondition;
	/// <summary>
	/// Each reward is looked up by item id in TableInit.ItemsInfo. Entries whose lookup gives null
	/// are dropped, and the kept entries keep their order in a new list.
	/// </summary>
	public List<stItemInfo> GetItems()
	{
		List<stItemInfo> itemList = new List<stItemInfo>();
		
		for (int i=0, cnt = _iRewardItem.Count; i < cnt; i++)
		{
			ItemBaseData item =  TableInit.ItemsInfo[_iRewardItem[i]._iItemId];
			if(item!=null)
			{
				itemList.Add(_iRewardItem[i]);
			}
		}
		return itemList;
		
	}
	public string GetRewardJson()
	{
		// Keys and values are written as strings, so item 1001 with count 5 gives {"1001":"5"}. A
		// repeated item id makes Dictionary.Add throw.
		Dictionary<string,string> rewardItemList = new Dictionary<string,string>();
		if(_iRewardItem!=null)
		{
			foreach (stItemInfo useItem in _iRewardItem)
			{
				rewardItemList.Add(useItem._iItemId.ToString(), useItem._iItemNum.ToString());
			}
		}
		return JsonMapper.ToJson(rewardItemList);
	}
}
