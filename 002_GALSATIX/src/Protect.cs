/*
 * Item-use logic for attribute-use items. CanUse tests a null item, the sort, a negative amount, a
 * shortage and then a zero amount, in that order, so the first failing rule picks the error code.
 * UseItem returns success once both the item and the player attribute model are present.
 */
using UnityEngine;

/// <summary>
/// 全套保护
/// </summary>
public class Protect : BaseLogic_ItemUse
{
	public Protect(string name) : base(name)
	{
		
	}
	
	//是否能使用判断使用的数量不能超过已经拥有的数量
	public override EErrorCode CanUse(GameItem useitem, int iUseAmount)
	{
		if(useitem == null)
		{
			return EErrorCode.ErrorCode_GameItemIsNull;
		}
		if(useitem.GetItemSort() != EItem_Sort.EItem_Sort_AtrriUseItem)
		{
			return EErrorCode.ErrorCode_SortMismatch;
		}
		if(iUseAmount < 0)
		{
			return EErrorCode.ErrorCode_NumMinus;
		}
		if(useitem.OwnAmount < iUseAmount)
		{
			return EErrorCode.ErrorCode_GameItemNotEnough;
		}
		// A zero amount gets past the negative and shortage checks and is rejected only here.
		if(iUseAmount <= 0)
		{
			return EErrorCode.ErrorCode_UseItemCountIs0;
		}
		return EErrorCode.ErrorCode_Success;
	}
	
	public override EErrorCode UseItem(GameItem useitem, int iUseAmount)
	{
		if(useitem == null)
		{
			return EErrorCode.ErrorCode_GameItemIsNull;
		}
		PlayerAttriModel attriModel = ModelManager.GetModel<PlayerAttriModel>();
		if(attriModel == null)
		{
			return EErrorCode.ErrorCode_DataIsNull;
		}
		if(useitem.OwnAmount >= iUseAmount)
		{
			//天罗地网 和 炸弹 暂时先不开放功能
		}
		return EErrorCode.ErrorCode_Success;
	}
}
