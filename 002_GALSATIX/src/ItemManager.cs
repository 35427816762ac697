/*
 * Central helper for items. It decodes table IDs into sort, quality and car number by integer
 * division. It builds the matching GameItem subclass for a table ID, whether from the server,
 * locally or from the database. It maps enums to bag categories and integer codes. It also rolls
 * drop groups into lists of items to add. Drop rolling goes through GetDrodItemByDropGroup, which
 * calls RandDropListFromGroup to choose drop lists and GetRandListInfo to pick one list per group
 * row, then picks one item per list. GetDrodItemByDropGroupAndTotalize wraps it to force in items
 * whose threshold has been met. Each roll is drawn with GetRandom(0, 10000) and compared against
 * table rates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Linq.Expressions;

public class ItemManager : Singleton<ItemManager> 
{
	public float GetStrengthenAddValue(int iTableId, ECarAttributeType eAttri, EEquip_Slot eSolt, EItem_Quality eQuality, int iCurrentExp, bool bisPercent = false)
	{
		// Scales the table's per-attribute bonus for iTableId by experience. A null row or an
		// attribute missing from _dicAddValue gives 0. Percent mode multiplies by iCurrentExp /
		// 10. Otherwise the bonus is multiplied by the share of the row's _iExp reached: bonus 5,
		// exp 30 and _iExp 60 give 5 × 0.5 = 2.5, while percent mode gives 5 × 3 = 15.
		Table_ItemStrengthen TempStrengthenData = TableInit.ItemStrengthenInfo[iTableId];
		if(TempStrengthenData != null && TempStrengthenData._dicAddValue.ContainsKey(eAttri))
		{
			if(bisPercent)
			{
				return Utils.Get3Float(TempStrengthenData._dicAddValue[eAttri] * (iCurrentExp / 10f));
			}
			else
			{
				// Both operands are cast to float, so an exp below _iExp gives a fraction rather
				// than the 0 of integer division.
				return Utils.Get3Float(TempStrengthenData._dicAddValue[eAttri] * ((float)iCurrentExp / (float)TempStrengthenData._iExp));
			}
		}
		return 0;
	}

	public int GetFacadePartKey(EEquipFacade_Slot slot, int iCarId)
	{
		// Builds a key from the facade slot and the car's number: slot value 2 and car number 5
		// give (2 + 1) × 1000 + 5 = 3005. The +1 keeps slot 0 keys from equalling the bare car
		// number. Returns -1 when the ID is not a car.
		int iCarNum = GetCarNumber(iCarId);
		if(iCarNum >= 0)
		{
			int iKey = ((int)slot + 1) * 1000 + iCarNum;
			return iKey;
		}
		return -1;
	}

	public int GetCarNumber(int iCarId)
	{
		// The car number is the ID's last four digits, so an ID ending in 0042 gives 42. Non-car
		// IDs give -1, so callers can test for >= 0.
		if(GetItemSortByTableID(iCarId) == EItem_Sort.EItem_Sort_Car)
		{
			return iCarId % 10000;
		}
		return -1;
	}

	//通过tableId获取Item的分类信息
	public EItem_Sort GetItemSortByTableID(int iTableId)
	{
		// The sort is every digit above the last five: 312345 / 100000 = 3. The cast is unchecked,
		// so a quotient with no matching member is still returned as that value.
		return (EItem_Sort)(iTableId / 100000);
	}
	
	//获取更高品质的下一品质的item的ID
	public int GetNextQualityIdByTableID(int iTableId)
	{
		// Strips the sort digits; the fifth digit from the right is then the quality. For 312345,
		// a = 12345 and the quality is 1. The next quality, 2, is within the cap of 7, so the
		// result is 312345 + 10000 = 322345. Quality 7 gives 0.
		int a = iTableId - iTableId/100000 * 100000;
		EItem_Quality eCurrentQuality = (EItem_Quality)(a /10000);
		EItem_Quality eNextQuality = (EItem_Quality)((int)eCurrentQuality + 1);
		if((int)eNextQuality > 7)
		{
			return 0;//最高品质
		}else
		{
			return iTableId + 10000;//iTableId为item的Id，Id的前11-12位为品质相关信息，后5位为TableId，本功能用来获得用于查询的tableId
		}
	}
	
	//获取与自己相同类别的base品质的ID
	public int GetSameItemIdByTableID(int iTableId)
	{
		int a = iTableId - iTableId/100000 * 100000;
		EItem_Quality eCurrentQuality = (EItem_Quality)(a /10000);
		// Subtracts the quality digit to reach quality 0 within the same sort, so 322345 becomes
		// 302345.
		return iTableId - (int)eCurrentQuality * 10000;
	}
	
	//获取与自己相同类别的指定品质的ID
	public int GetItemIdByTableIDAndQuality(int iTableId, EItem_Quality eQuality)
	{
		int a = iTableId - iTableId/100000 * 100000;
		EItem_Quality eCurrentQuality = (EItem_Quality)(a /10000);
		// Only the requested quality is capped at 7. The current quality digit is replaced, so
		// 322345 with quality 5 gives 322345 - 20000 + 50000 = 352345.
		if((int)eQuality > 7)
		{
			return 0;
		}else
		{
			return iTableId - (int)eCurrentQuality * 10000 + (int)eQuality * 10000;
		}
	}

	//根据车辆的ID获取升级该车辆所需的材料
	public stItemInfo GetMaterialByCarTableId(int iCarTableId)
	{
		// Non-car IDs get a default stItemInfo. For cars, the material ID comes from the first
		// need entry in the advanced table and the count from _ExtraValue in the items table. Both
		// tables need a row for the car, and _listNeedInfo needs at least one entry.
		stItemInfo stInfo = new stItemInfo();
		if(GetItemSortByTableID(iCarTableId) == EItem_Sort.EItem_Sort_Car)
		{
			stInfo._iItemId = TableInit.ItemAdvancedInfo[iCarTableId]._listNeedInfo[0]._iItemId;
			stInfo._iItemNum = TableInit.ItemsInfo[iCarTableId]._ExtraValue;
		}
		return stInfo;
	}

	//获得属性前后对比的差值
	public Dictionary<ECarAttributeType, float> GetDiffAttri(Dictionary<ECarAttributeType, float> old, Dictionary<ECarAttributeType, float> New)
	{
		// Only keys in New appear in the result. A key found only in old is dropped, and a key new
		// in New keeps its full value. For example, old {speed 10} and New {speed 12, acc 3} give
		// speed 2 and acc 3.
		Dictionary<ECarAttributeType, float> result = new Dictionary<ECarAttributeType, float>();
		foreach(ECarAttributeType key in New.Keys)
		{
			if(!old.ContainsKey(key))
			{
				result.Add(key, New[key]);
			}
			else
			{
				result.Add(key, Utils.Get3Float(New[key] - old[key]));
			}
		}
		return result;
	}

	public EGameBag_Category ReCategory(EItem_Sort eItemSort)
	{
		// Sorts not listed here, such as EItem_Sort_CarBlueprint and EItem_Sort_Recipe, fall
		// through to EGameBag_Max.
		switch(eItemSort)
		{
		case EItem_Sort.EItem_Sort_Car:
			return EGameBag_Category.EGameBag_Car;
		case EItem_Sort.EItem_Sort_Equip:
			return EGameBag_Category.EGameBag_Equipment;
		case EItem_Sort.EItem_Sort_General:
		case EItem_Sort.EItem_Sort_Gold:
			return EGameBag_Category.EGameBag_Material;
		case EItem_Sort.EItem_Sort_EquipmentDebris:
			return EGameBag_Category.EGameBag_Debris;
		case EItem_Sort.EItem_Sort_EquipmentBlueprint:
			return EGameBag_Category.EGameBag_Blueprint;
		case EItem_Sort.EItem_Sort_AtrriUseItem:
		case EItem_Sort.EItem_Sort_Container_Ten:
			return EGameBag_Category.EGameBag_Other;
		default:
			return EGameBag_Category.EGameBag_Max;
		}
	}

	#region itemlogic

	//int 为 Const.ECarAttributeType里的值
	public int SwitchCarAttriEnumToInt(ECarAttributeType eType)
	{
		// The codes do not follow enum order; for example, N2O maps to 4 and Braking to 8. Any
		// unlisted attribute returns 0, which no listed case uses.
		switch(eType)
		{
		case ECarAttributeType.EAttribute_MaxSpeed:
			return 1;
		case ECarAttributeType.EAttribute_ACC:
			return 2;
		case ECarAttributeType.EAttribute_Controllability:
			return 3;
		case ECarAttributeType.EAttribute_Braking:
			return 8;
		case ECarAttributeType.EAttribute_ShiftingSpeed:
			return 5;
		case ECarAttributeType.EAttribute_AirPower:
			return 6;
		case ECarAttributeType.EAttribute_VehicleWeight:
			return 7;
		case ECarAttributeType.EAttribute_N2O:
			return 4;
		case ECarAttributeType.EAttriBute_ChassisHeight:
			return 9;
        case ECarAttributeType.EAttriBute_Stronger:
            return 10;
		}
		return 0;
	}
	
	public int SwitchCarSecondPropertyEnumToInt(ECarSecondProperty eType)
	{
		// LevelMoneyAdd and any unlisted property both return 0, so a result of 0 alone does not
		// identify the property.
		switch(eType)
		{
		case ECarSecondProperty.SecondProperty_LevelMoneyAdd:
			return 0;
		case ECarSecondProperty.SecondProperty_LevelDropProbability_ACC:
			return 1;
		case ECarSecondProperty.SecondProperty_OnhookLesstime:
			return 2;

		case ECarSecondProperty.SecondProperty_ResourceMoneyAdd:
			return 3;
		case ECarSecondProperty.SecondProperty_ResourceDropProbability:
			return 4;
		case ECarSecondProperty.SecondProperty_EquipmentStrengthenProbability:
			return 5;

		case ECarSecondProperty.SecondProperty_PVPMoneyAdd:
			return 6;
		case ECarSecondProperty.SecondProperty_LevelExpAdd:
			return 7;
			
		}
		return 0;
	}


	public GameItem CreateNewItemFromNet(int iTableId, ulong webItemId)
	{
		// Builds an item whose unique ID was assigned by the server. It returns null for a missing
		// or closed table row, a zero webItemId (which is also logged), a sort outside the listed
		// cases, or a failed InitItem. Unlike CreateNewItem, it makes no network-status check and
		// does not call InitExtraData.
		ItemBaseData TempData = TableInit.ItemsInfo[iTableId];
		if(TempData == null || !TempData._bOpen)
		{
			return null;
		}

		GameItem item = null;
		EItem_Sort eItemSort = EItem_Sort.EItem_Sort_Invalid;
		eItemSort = Singleton<ItemManager>.Instance.GetItemSortByTableID (iTableId);

			ulong ulUniqueID = 0;
			ulUniqueID = webItemId;
			if(ulUniqueID == 0)
			{
				CAppLogPrint.ErrorFormat("CreateNewItemFromNet webItemId == 0 ");
				return item;
			}
		// Equipment debris and car blueprints share DebrisItem, which Debris.UseItem requires. The
		// remaining listed sorts use a plain GameItem.
		switch(eItemSort)
		{
		case EItem_Sort.EItem_Sort_Car:
			item = new CarItem();
			break;
		case EItem_Sort.EItem_Sort_Equip:
			item = new EquipItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentDebris:
		case EItem_Sort.EItem_Sort_CarBlueprint:
			item = new DebrisItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentBlueprint:
		case EItem_Sort.EItem_Sort_General:
		case EItem_Sort.EItem_Sort_Recipe:
		case EItem_Sort.EItem_Sort_AtrriUseItem:
		case EItem_Sort.EItem_Sort_Gold:
		case EItem_Sort.EItem_Sort_Container_Ten:
			item = new GameItem();
			break;
		default:
			return null;
		}
		if(item == null)
		{
			return null;
		}

		item.UniqueID = ulUniqueID;
		{
			if(!item.InitItem(iTableId))
			{
				item = null;
				return null;
			}
		}
		return item;
	}


	public GameItem CreateNewItem(int iTableId, EItem_CreateLog Efalg, ulong haveItemID = 0)
	{
		// Creates an item locally. Under StrongNetWorking only the preview-compound and recipe
		// flags are allowed; any other flag is logged and gets null. A haveItemID of 0 draws a
		// fresh ID from GameObjectIDManager, and any other value is reused as given.
		ItemBaseData TempData = TableInit.ItemsInfo[iTableId];
		if(TempData == null || !TempData._bOpen)
		{
			return null;
		}

		GameItem item = null;
		EItem_Sort eItemSort = EItem_Sort.EItem_Sort_Invalid;
		eItemSort = Singleton<ItemManager>.Instance.GetItemSortByTableID (iTableId);
		if (ConfigData.NetStatus == ENetStatus.StrongNetWorking && Efalg != EItem_CreateLog.EItemCreateLog_PerviewCompound && Efalg != EItem_CreateLog.EItemCreateLog_Recipe)
		{
			CAppLogPrint.ErrorFormat("联网版本本地不能创建物品！！！！！！！！ Efalg ------{0}", Efalg.ToString());
			return null;
		}
		ulong ulUniqueID = 0;
		if(haveItemID == 0)
		{
			ulUniqueID = Singleton<GameObjectIDManager>.Instance.GetGameObjectId(EGameObject_Type.GameObjectType_Item);
		}
		else
		{
			ulUniqueID = haveItemID;
		}
		switch(eItemSort)
		{
		case EItem_Sort.EItem_Sort_Car:
			item = new CarItem();
			break;
		case EItem_Sort.EItem_Sort_Equip:
			item = new EquipItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentDebris:
		case EItem_Sort.EItem_Sort_CarBlueprint:
			item = new DebrisItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentBlueprint:
		case EItem_Sort.EItem_Sort_General:
		case EItem_Sort.EItem_Sort_Recipe:
		case EItem_Sort.EItem_Sort_AtrriUseItem:
		case EItem_Sort.EItem_Sort_Gold:
		case EItem_Sort.EItem_Sort_Container_Ten:
			item = new GameItem();
			break;
		default:
			return null;
		}
		if(item == null)
		{
			return null;
		}
		
		item.UniqueID = ulUniqueID;
		{
			if(!item.InitItem(iTableId))
			{
				item = null;
				return null;
			}
		}
		// InitExtraData runs only after InitItem succeeds; a failed item returns before reaching
		// it.
		item.InitExtraData();
		return item;
	}

	public GameItem LoadItem(ulong ulUniqueID, int iTableId)
	{
		// Rebuilds a saved item: the sort from iTableId picks the subclass, then LoadFromDB fills
		// it using ulUniqueID. No table-row open check is made here. An unknown sort or a failed
		// load gives null.
		GameItem item = null;
		EItem_Sort eItemSort = EItem_Sort.EItem_Sort_Invalid;
		eItemSort = Singleton<ItemManager>.Instance.GetItemSortByTableID (iTableId);
		switch(eItemSort)
		{
		case EItem_Sort.EItem_Sort_Car:
			item = new CarItem();
			break;
		case EItem_Sort.EItem_Sort_Equip:
			item = new EquipItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentDebris:
		case EItem_Sort.EItem_Sort_CarBlueprint:
			item = new DebrisItem();
			break;
		case EItem_Sort.EItem_Sort_EquipmentBlueprint:
		case EItem_Sort.EItem_Sort_General:
		case EItem_Sort.EItem_Sort_Recipe:
		case EItem_Sort.EItem_Sort_AtrriUseItem:
		case EItem_Sort.EItem_Sort_Gold:
		case EItem_Sort.EItem_Sort_Container_Ten:
			item = new GameItem();
			break;
		default:
			break;
		}
		
		if(item == null)
		{
			return null;
		}
		
		if(item == null)
		{
			return null;
		}
		
		//创建对象之后从数据库中加载数据
		if(!item.LoadFromDB(ulUniqueID))
		{
			return null;
		}
		
		return item;
	}

	public bool CheckCarDebris(int iTableId)
	{
		// Returns true only when iTableId is a car and the bag already holds a car with that table
		// ID.
		EItem_Sort eItemSort = GetItemSortByTableID(iTableId);
		if(eItemSort != EItem_Sort.EItem_Sort_Car)
		{
			return false;
		}
		bool hasSameItem = ModelManager.GetModel<GameBagManagerModel>().CheckSameItem(EItem_Sort.EItem_Sort_Car, iTableId);
		return hasSameItem;
	}
	
	public CarItem CreateCarItem(int iTableId)
	{
		// Always builds a CarItem with a freshly allocated ID, with no sort or network-status
		// check. A failed InitItem gives null.
		GameItem item = null;
		ulong ulUniqueID = 0;
		ulUniqueID = Singleton<GameObjectIDManager>.Instance.GetGameObjectId(EGameObject_Type.GameObjectType_Item);
		
		item = new CarItem();
		if(item == null)
		{
			return null;
		}
		
		item.UniqueID = ulUniqueID;
		{
			if(!item.InitItem(iTableId))
			{
				item = null;
				return null;
			}
		}
		item.InitExtraData();
		return item as CarItem;
	}

	/// <summary>
	/// Orders drop group rows by _iOutPutListRate from high to low, so the running sum in
	/// RandDropListFromGroup meets the likeliest rows first.
	/// </summary>
	private class RateComparer : IComparer<DropGroupData>
	{
		public int Compare(DropGroupData a, DropGroupData b)
		{
			return b._iOutPutListRate.CompareTo(a._iOutPutListRate);
		}
	}

	/// <summary>
	/// Used to choose a comparer in GetOrderComparer.
	/// </summary>
	private enum OrderType
	{
		OrderType_Groupid,				// 默认组ID		
		OrderType_Rate,					// 概率	
	}

	public bool GetDrodItemByDropGroup(int iGroupId, List<AddItemInfo> dropItemList)
	{
		// Rolls drop group iGroupId and appends the results to dropItemList. It returns false only
		// when the group is missing or empty. The target count is iOutPutCount from the first row.
		// Each pass chooses drop lists, then one item per list, and passes repeat until
		// dropItemList reaches the target.
		if(TableInit.DropGroup[iGroupId] == null)
		{
			CAppLogPrint.ErrorFormat("This Groupid is " + iGroupId.ToString()+" not Exist!!!");
			return false;
		}

		if(TableInit.DropGroup[iGroupId].Count <= 0)
		{
			return false;
		}
		int iOutPutCount = TableInit.DropGroup[iGroupId][0]._iOutPutCount;
		// bCanRepeat is true when the group has a single row, or when any row is not a guaranteed
		// one (type 0 at rate 10000).
		bool bCanRepeat = TableInit.DropGroup[iGroupId].Count == 1 || TableInit.DropGroup[iGroupId].Exists(g => !(g._iOutPutType == 0 && g._iOutPutListRate == 10000));

		bool bIsEnough = false;
		bool bisFirst = true;
		do
		{
			List<DropListInfo> dropListIdList = new List<DropListInfo>();
			RandDropListFromGroup(iGroupId, ref dropListIdList, bisFirst);
			// Stops when the first pass chose no lists. It also stops when a later pass chose none
			// and every row is guaranteed, since guaranteed lists are skipped after the first
			// pass.
			if(dropListIdList.Count == 0 && (bisFirst || !bCanRepeat))
			{
				break;
			}
			foreach(DropListInfo tempTable in dropListIdList)
			{
				if(TableInit.DropList[tempTable._iDropListID] == null)
				{
					continue;
				}
				List<stListInfo> dropList = TableInit.DropList[tempTable._iDropListID]._DropList;
				IEnumerable<stListInfo> sortTemp = null;
				// Items are walked from highest to lowest rate while their rates are summed, and
				// the first item whose running sum reaches the roll wins. With rates 6000, 3000
				// and 1000 and a roll of 7500, 6000 misses and 9000 hits, so the second item
				// drops. Its count is drawn between its low and high bounds.
				sortTemp = dropList.OrderByDescending(items => items._iRate);
				int iRand = Utils.GetRandom(0,10000);
				int iRate = 0;
				foreach(stListInfo itemInfo in sortTemp)
				{
					iRate += itemInfo._iRate;
					if(iRand <= iRate)
					{
						AddItemInfo TempAddInfo = new AddItemInfo();
						TempAddInfo._iItemTableId = itemInfo._iItemId;
						TempAddInfo._iNum = Utils.GetRandom(itemInfo._iLowCount, itemInfo._iHightCount);
						dropItemList.Add(TempAddInfo);
						// The check uses the count of the whole list, so entries the caller passed
						// in count toward the target.
						if(iOutPutCount <= dropItemList.Count)
						{
							bIsEnough = true;
						}
						break;
					}
				}
			}
			// An empty first pass ends the loop, so a group that rolled nothing does not keep
			// retrying.
			if(bisFirst && dropItemList.Count == 0)
			{
				bIsEnough = true;
			}
			bisFirst = false;
		}while(!bIsEnough);

		return true;
	}

	public bool GetDrodItemByDropGroupAndTotalize(int iGroupId, List<AddItemInfo> dropItemList, Dictionary<int,int> needTotalize)
	{

		// Rolls the group as usual, then handles each threshold from GetNeedTotalize whose key is
		// in needTotalize. If the caller's value there is at least the threshold and that item did
		// not already drop, the item is appended. For example, threshold {501: 10} with
		// needTotalize {501: 12} forces in item 501 when it is missing. needTotalize is only read.
		if(!GetDrodItemByDropGroup(iGroupId, dropItemList))
		{
			return false;
		}
		
		List<int> haveList = new List<int>();

		Dictionary<int,int> totalizeGroups = TableInit.DropGroup.GetNeedTotalize(iGroupId);
		foreach(KeyValuePair<int,int> group in totalizeGroups)
		{
			if(needTotalize.ContainsKey(group.Key))
			{
				int currentValue = 0;
				needTotalize.TryGetValue(group.Key, out currentValue);
				if(group.Value <= currentValue)
				{
					haveList.Add(group.Key);
				}
			}
		}

		if(haveList.Count > 0)
		{
			foreach(int need in haveList)
			{
				bool isExistBestItem = false;
				foreach(AddItemInfo item in dropItemList)
				{
					if(need == item._iItemTableId)
					{
						isExistBestItem = true;
						break;
					}
				}

				// GetListInfoById supplies the list entry for the forced item, so its count is
				// rolled from the same low and high bounds as a normal drop.
				stListInfo tempStListInfo;
				if(!isExistBestItem && TableInit.DropGroup.GetListInfoById(iGroupId, need, out tempStListInfo))
				{
					AddItemInfo TempAddInfo = new AddItemInfo();
					TempAddInfo._iItemTableId = tempStListInfo._iItemId;
					TempAddInfo._iNum = Utils.GetRandom(tempStListInfo._iLowCount, tempStListInfo._iHightCount);
					dropItemList.Add(TempAddInfo);
				}

			}
		}
		return true;
	}


	// dropListId  10000 全随机 
	// <=10000 按概率包含   
	private bool RandDropListFromGroup(int iGroupId, ref List<DropListInfo> dropListId, bool bisFirst)
	{
		// Clears the output first, so each pass starts empty. A one-row group rolls once against
		// that row's rate. Larger groups split their rows by _iOutPutType: type 0 rows roll
		// independently, and the other rows share one roll. Always returns true.
		dropListId.Clear();
		List<DropGroupData> allGroup = TableInit.DropGroup[iGroupId];
		if(allGroup.Count == 1)
		{
			int iRand = Utils.GetRandom(0, 10000);
			if(iRand <= allGroup[0]._iOutPutListRate)
			{
				DropListInfo realDropInfo = GetRandListInfo(allGroup[0]._DropListInfo);
				if(realDropInfo != null)
				{
					dropListId.Add(realDropInfo);
				}
			}
		}
		else if(allGroup.Count > 1)
		{
			List<DropGroupData> infoNeed = new List<DropGroupData>();
			List<DropGroupData> infoRand = new List<DropGroupData>();
			foreach(DropGroupData tempInfo in allGroup)
			{
				if(tempInfo._iOutPutType == 0)
				{
					infoNeed.Add(tempInfo);
				}
				else
				{
					infoRand.Add(tempInfo);
				}
			}
			// Sorting high to low means the shared roll below matches the likeliest row first.
			infoRand.Sort(GetOrderComparer(OrderType.OrderType_Rate));
			foreach(DropGroupData tempNeedInfo in infoNeed)
			{
				// Type 0 rows at rate 10000 are guaranteed and are added only on the first pass,
				// so repeat passes do not duplicate them. Other type 0 rows roll independently on
				// every pass.
				if(tempNeedInfo._iOutPutListRate == 10000)
				{
					if(bisFirst)
					{
						DropListInfo dropNeedInfo = GetRandListInfo(tempNeedInfo._DropListInfo);
						if(dropNeedInfo != null)
						{
							dropListId.Add(dropNeedInfo);
						}
					}
				}
				else
				{
					int iRand = Utils.GetRandom(0, 10000);

					if(iRand <= tempNeedInfo._iOutPutListRate)
					{
						DropListInfo dropNeedInfo = GetRandListInfo(tempNeedInfo._DropListInfo);
						if(dropNeedInfo != null)
						{
							dropListId.Add(dropNeedInfo);
						}
					}
				}
			}
			int iRateAdd = 0;
			// One roll over the running sum of rates picks at most one random row. With rates 5000
			// and 3000, a roll of 6500 picks the second row, and a roll above 8000 picks none.
			int iGroupRand = Utils.GetRandom(0, 10000);
			foreach(DropGroupData tempRandInfo in infoRand)
			{
				iRateAdd += tempRandInfo._iOutPutListRate;
				if(iGroupRand <= iRateAdd)
				{
					DropListInfo dropRandInfo = GetRandListInfo(tempRandInfo._DropListInfo);
					if(dropRandInfo != null)
					{
						dropListId.Add(dropRandInfo);
					}
					break;
				}
			}
		}
		
		return true;
	}
	/// <summary>
	/// Picks one drop list by the running sum of _iDropListRate, highest rate first. It returns
	/// null for an empty list or when the roll exceeds the total, for example rates summing to 7000
	/// with a roll of 8200.
	/// </summary>
	private DropListInfo GetRandListInfo(List<DropListInfo> infoList)
	{
		IEnumerable<DropListInfo> sortTemp = null;
		sortTemp = infoList.OrderByDescending(items => items._iDropListRate);

		int iRateAdd = 0;
		int iRand = Utils.GetRandom(0, 10000);
		foreach(DropListInfo tempDropInfo in sortTemp)
		{
			iRateAdd += tempDropInfo._iDropListRate;
			if(iRateAdd >= iRand)
			{
				return tempDropInfo;
			}
		}
		return null;
	}

	private IComparer<DropGroupData> GetOrderComparer(OrderType orderType)
	{
		// Only OrderType_Rate produces a comparer; any other value returns null.
		switch(orderType)
		{
		case OrderType.OrderType_Rate:
			return new RateComparer();
		}
		return null;
	}

	#endregion
}
