/*
 * Item-use logic for attribute-use consumables. CanUse rejects, in this order, a null item, a
 * wrong sort, a negative amount, a shortage, a used-up use count and a zero amount. UseItem
 * multiplies the table's extra value by the amount and adds the result as Gas money through
 * PlayerAttriModel.
 */
using UnityEngine;

/// <summary>
/// 普通消耗类型的物品使用逻辑
/// </summary>
public class Consume : BaseLogic_ItemUse
{
	public Consume(string name) : base(name)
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
		int iUseLimit = TableInit.ConsumeItemData[useitem.GetItemTableId()]._iUseLimit;
		// A UseCount of -1 skips the limit. Any other count at or above the table's _iUseLimit is
		// refused; for example limit 3 with count 3 fails.
		if(useitem.UseCount != -1 && useitem.UseCount >= iUseLimit)
		{
			return EErrorCode.ErrorCode_UseCountNotEnough;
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
			EUseExtraType TempUseType = TableInit.ConsumeItemData[useitem.GetItemTableId()]._eExtraType;
			int TempExtraValue = TableInit.ConsumeItemData[useitem.GetItemTableId()]._iExtraValue;
			// Three items with an _iExtraValue of 50 give 3 × 50 = 150 Gas.
			int thisExtraValue = iUseAmount * TempExtraValue;
			switch(TempUseType)
			{
			case EUseExtraType.UseExtraType_Exp:
				break;
			case EUseExtraType.UseExtraType_Gas:
				attriModel.AddMoney(EEconomic_Type.EconomicType_Gas, thisExtraValue);
				break;
			default:
				break;
			}
		}
		return EErrorCode.ErrorCode_Success;
	}
}
