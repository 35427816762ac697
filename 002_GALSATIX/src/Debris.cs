/*
 * Item-use logic for equipment debris and car blueprints. CanUse needs one of those two sorts, a
 * DebrisItem instance and a non-negative amount within OwnAmount. UseItem adds the item named by
 * the debris data's _iCompoundId to the warehouse bag.
 */
using UnityEngine;

public class Debris : BaseLogic_ItemUse
{
	public Debris(string name) : base(name)
	{
		
	}
	
	//是否能使用判断使用的数量不能超过已经拥有的数量
	public override EErrorCode CanUse(GameItem useitem, int iUseAmount)
	{
		if(useitem == null)
		{
			return EErrorCode.ErrorCode_GameItemIsNull;
		}
		if(useitem.GetItemSort() != EItem_Sort.EItem_Sort_EquipmentDebris && useitem.GetItemSort() != EItem_Sort.EItem_Sort_CarBlueprint)
		{
			return EErrorCode.ErrorCode_SortMismatch;
		}
		// The sort alone is not enough, because UseItem reads DebrisDefineData through a
		// DebrisItem cast.
		if(!(useitem is DebrisItem))
		{
			return EErrorCode.ErrorCode_GameItemIsNull;
		}
		if(iUseAmount < 0)
		{
			return EErrorCode.ErrorCode_NumMinus;
		}
		if(useitem.OwnAmount < iUseAmount)
		{
			return EErrorCode.ErrorCode_GameItemNotEnough;
		}
		return EErrorCode.ErrorCode_Success;
	}
	
	public override EErrorCode UseItem(GameItem useitem, int iUseAmount)
	{
		DebrisItem TempDebrisItem = useitem as DebrisItem;
		if(TempDebrisItem == null)
		{
			return EErrorCode.ErrorCode_GameItemIsNull;
		}
		if(useitem.OwnAmount >= iUseAmount)
		{
			AddItemInfo tempAddItemInfo = new AddItemInfo();
			tempAddItemInfo._iItemTableId = TempDebrisItem.DebrisDefineData._iCompoundId;
			// One compound item is requested per call, whatever iUseAmount is. The bag's result
			// code is passed back unchanged.
			tempAddItemInfo._iNum = 1;
			tempAddItemInfo._eSource = EItemSource_Type.EItemSource_UseDebris;
			return ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, tempAddItemInfo);
		}
		return EErrorCode.ErrorCode_GameItemNotEnough;
	}
}
