/*
 * Holds one bag of GameItem stacks, looked up mainly by unique id. New items go through
 * AddGameItem, which first tries to merge into an existing stack and only then uses a free slot.
 * Loaded items go through FillGameItem, which never merges. Either way, in a Warehouse bag the
 * item is also added to the sort and category dictionaries through AddDicByItemSort and
 * AddBagCategory, and RemoveItem undoes all of this. The Check methods only read. The Del methods
 * find every stack they need before they change any amount, and they remove a stack once it
 * reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory bag. Items are indexed by unique id, and in the Warehouse bag also by sort and by category;
/// all three indexes must change together.
/// </summary>
public class GameBagModel
{
    /// <summary>
    /// Capacity starts at 0 until InitNum is called, so before that AddGameItem returns BagFull for
    /// any new stack in a non-Equip bag, because Count 0 is already &gt;= 0.
    /// </summary>
    public GameBagModel(EGameBag_Type ebagType)
    {
        _eSelfBagType = ebagType;
        _CurentAvailableNum = 0;

        _dicItemSort = new Dictionary<EItem_Sort, Dictionary<ulong, GameItem>>();
        _dicBagCategory = new Dictionary<EGameBag_Category, Dictionary<ulong, GameItem>>();
        _dicItemById = new Dictionary<ulong, GameItem>();
        // Only the Warehouse bag fills the sort and category indexes, so other bags return null from the
        // grouped lookups.
        if (ebagType == EGameBag_Type.EGameBagType_Warehouse)
        {

            // Adds one empty inner dictionary for each integer from 0 up to EItem_Sort_Max, so the
            // ContainsKey checks in AddDicByItemSort and RemoveItem find these sorts.
            for (int i = 0; i < (int)EItem_Sort.EItem_Sort_Max; i++)
            {
                _dicItemSort.Add((EItem_Sort)i, new Dictionary<ulong, GameItem>());
            }

            for (int i = 0; i < (int)EGameBag_Category.EGameBag_Max; i++)
            {
                _dicBagCategory.Add((EGameBag_Category)i, new Dictionary<ulong, GameItem>());
            }
        }
    }

    /// <summary>
    /// Counts stacks (dictionary entries), not the summed OwnAmount, so one stack of 50 counts as
    /// 1.
    /// </summary>
    public int BagUsed
    {
        get
        {
            return null == _dicItemById ? 0 : _dicItemById.Count;
        }
    }

    /// <summary>
    /// CurrentNum is the limit that AddGameItem compares the stack count against. MaxNum is only
    /// stored and returned here.
    /// </summary>
    public void InitNum(int iCurrentNum, int iMaxNum)
    {
        _CurentAvailableNum = iCurrentNum;
        _MaxNumCapacity = iMaxNum;
    }
    public int CurrentNum
    {
        get
        {
            return _CurentAvailableNum;
        }
    }

    public int MaxNum
    {
        get
        {
            return _MaxNumCapacity;
        }
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="gameItem"></param>
    /// <param name="iNum">数量</param>
    /// <param name="bisAllNew">否全新创建</param>
    public EErrorCode AddGameItem(GameItem gameItem, int iNum, ref bool bisAllNew)
    {
        if (null == gameItem)
            return EErrorCode.ErrorCode_GameItemIsNull;

        bool bAddSuccess = false;

        //先判断背包里是否已有该物品
        foreach (var item in _dicItemById)
        {
            // A stack matches when its table id is equal and CheckIdentity accepts it. The loop
            // does not break, so if several stacks match, each one gets iNum added.
            if (item.Value.GetItemTableId() == gameItem.GetItemTableId()
                && gameItem.CheckIdentity(item.Value))
            {
                item.Value.OwnAmount += iNum;
                bAddSuccess = true;
            }
        }

        // The capacity check runs only when no stack matched, so merging works even in a full bag.
        // Equip bags skip the limit: with CurrentNum 20 and 20 stacks, a new Warehouse item
        // returns BagFull, but an Equip item is still added.
        if (!bAddSuccess)
        {
            //----------------添加分类-----------	
            if (_eSelfBagType != EGameBag_Type.EGameBagType_Equip && _dicItemById.Count >= _CurentAvailableNum)
            {
                return EErrorCode.ErrorCode_BagFull;
            }
            // Dictionary.Add throws ArgumentException if this UniqueID is already stored under a
            // stack that did not match above.
            _dicItemById.Add(gameItem.UniqueID, gameItem);

            // Set only on the new-stack path. A merge leaves the caller's value as it was, so
            // callers need to pass false to tell the two cases apart.
            bisAllNew = true;
            if (_eSelfBagType == EGameBag_Type.EGameBagType_Warehouse)
            {
                AddDicByItemSort(gameItem);
            }
            bAddSuccess = true;

        }
        if (bAddSuccess)
        {
            return EErrorCode.ErrorCode_Success;
        }
        else
        {
            return EErrorCode.ErrorCode_AddItemFailed;
        }
    }

    /// <summary>
    /// Inserts the given object as its own entry without merging by table id and without any
    /// capacity check. A UniqueID that is already present is reported through logicAnomalyToNet and
    /// rejected.
    /// </summary>
    public EErrorCode FillGameItem(GameItem gameItem)
    {
        if (null == gameItem)
            return EErrorCode.ErrorCode_GameItemIsNull;

        if (!_dicItemById.ContainsKey(gameItem.UniqueID))
        {
            _dicItemById.Add(gameItem.UniqueID, gameItem);

            if (_eSelfBagType == EGameBag_Type.EGameBagType_Warehouse)
            {
                AddDicByItemSort(gameItem);
            }
        }
        else
        {
            CAppLogPrint.logicAnomalyToNet("背包：" + _eSelfBagType.ToString() + "  内存在该物品! " + gameItem.UniqueID + " 模板Id: " + gameItem.GetItemBaseData()._ItemId
                                            , "背包物品添加错误");
            return EErrorCode.ErrorCode_AddItemFailed;
        }

        return EErrorCode.ErrorCode_Success;
    }
    /// <summary>
    /// 检查数量，不改变数据
    /// </summary>
    /// <param name="delInfo"></param>
    /// <returns></returns>
    public EErrorCode CheckItemListIsEnough(List<stItemInfo> delInfo)
    {
        // Each request passes only if one single stack with that table id holds at least the
        // amount, because amounts are not summed across stacks. With two stacks of 3 and a request
        // for 5, the result is NotEnough. An empty list returns Success.
        int iListNum = delInfo.Count;
        for (int i = 0; i < iListNum; i++)
        {
            bool bHaveItem = false;
            foreach (var item in _dicItemById)
            {
                bHaveItem = false;
                if (item.Value.GetItemTableId() == delInfo[i]._iItemId)
                {
                    if (item.Value.OwnAmount >= delInfo[i]._iItemNum) //让数量刚刚好
                    {
                        bHaveItem = true;
                        break;
                    }
                }
            }
            if (!bHaveItem)
            {
                return EErrorCode.ErrorCode_GameItemNotEnough;
            }
        }
        return EErrorCode.ErrorCode_Success;
    }
    //不够时记录缺少的数量
    public EErrorCode CheckItemListIsEnough(List<stItemInfo> delInfo, ref List<stItemInfo> lackNum)
    {
        // lackNum must be non-null. It is cleared, so it holds only this call's shortfalls.
        lackNum.Clear();
        int iListNum = delInfo.Count;
        for (int i = 0; i < iListNum; i++)
        {
            bool bHaveItem = false;
            foreach (var item in _dicItemById)
            {
                // Only the first stack with the table id is checked, since both branches break.
                // Asking for 10 when that stack holds 4 records a lack of 6, even if another stack
                // has more.
                if (item.Value.GetItemTableId() == delInfo[i]._iItemId)
                {
                    bHaveItem = true;
                    if (item.Value.OwnAmount >= delInfo[i]._iItemNum) //让数量刚刚好
                    {
                        break;
                    }
                    else
                    {
                        stItemInfo shortItem;
                        shortItem= new stItemInfo();
                        shortItem._iItemId = item.Value.GetItemTableId();
                        shortItem._iItemNum = delInfo[i]._iItemNum - item.Value.OwnAmount;
                        lackNum.Add(shortItem);
                    }
                    break;
                }
            }
            // If no stack has the table id, the full requested amount is recorded as lacking.
            if (!bHaveItem)
            {
                stItemInfo missingItem;
                missingItem = new stItemInfo();
                missingItem._iItemId = delInfo[i]._iItemId;
                missingItem._iItemNum = delInfo[i]._iItemNum;
                lackNum.Add(missingItem);
            }
        }
        if (lackNum.Count != 0)
        {
            return EErrorCode.ErrorCode_GameItemNotEnough;
        }
        return EErrorCode.ErrorCode_Success;
    }
    /// <summary>
    /// 检查数量，不改变数据
    /// </summary>
    /// <param name="iTableId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public EErrorCode CheckSingleItemIsEnough(int iTableId, int iNum)
    {

        // Uses the same single-stack rule: the first stack with the table id and enough OwnAmount
        // passes, and amounts are never summed.
        bool bHaveItem = false;
        foreach (var itemdic in _dicItemById)
        {
            if (itemdic.Value.GetItemTableId() == iTableId
                && itemdic.Value.OwnAmount >= iNum)
            {
                bHaveItem = true;
                break;
            }
        }
        if (!bHaveItem)
        {
            return EErrorCode.ErrorCode_GameItemNotEnough;
        }
        return EErrorCode.ErrorCode_Success;
    }
    public EErrorCode DelItemListByTableId(List<stItemInfo> delInfo, ref List<ulong> delList)
    {
        // Works in two passes. The first maps each request to one stack and returns NotEnough
        // before any amount changes. The second subtracts. Two requests that resolve to the same
        // stack make delInfoList.Add throw ArgumentException.
        int iListNum = delInfo.Count;

        Dictionary<ulong, int> delInfoList = new Dictionary<ulong, int>();
        for (int i = 0; i < iListNum; i++)
        {
            bool bHaveItem = false;
            foreach (var item in _dicItemById)
            {
                bHaveItem = false;
                if (item.Value.GetItemTableId() == delInfo[i]._iItemId)
                {
                    if (item.Value.OwnAmount >= delInfo[i]._iItemNum) //让数量刚刚好
                    {
                        delInfoList.Add(item.Key, delInfo[i]._iItemNum);
                        bHaveItem = true;
                        break;
                    }
                }
            }
            if (!bHaveItem)
            {
                return EErrorCode.ErrorCode_GameItemNotEnough;
            }
        }
        // Only stacks at zero or below are removed from every index, and their ids are appended to
        // delList, which is not cleared first.
        foreach (var single in delInfoList)
        {
            GameItem gameItem = null;
            _dicItemById.TryGetValue(single.Key, out gameItem);

            gameItem.OwnAmount -= single.Value;
            if (gameItem.OwnAmount <= 0)
            {
                delList.Add(single.Key);
                RemoveItem(gameItem);
            }
        }
        return EErrorCode.ErrorCode_Success;
    }

    /// <summary>
    /// On success, ulItemId keeps the stack id only if the stack was emptied and removed, otherwise
    /// it is set to 0. Own 5 and take 5 keeps the id. Own 5 and take 3 leaves 2 and sets it to 0.
    /// On NotEnough, ulItemId is left unchanged.
    /// </summary>
    public EErrorCode DelSingleItemByTableId(int iTableId, int iNum, ref ulong ulItemId)
    {
        bool bHaveItem = false;
        foreach (var single in _dicItemById)
        {
            if (single.Value.GetItemTableId() == iTableId && single.Value.OwnAmount >= iNum)
            {
                ulItemId = single.Key;
                bHaveItem = true;
                break;
            }
        }
        if (!bHaveItem)
        {
            return EErrorCode.ErrorCode_GameItemNotEnough;
        }

        GameItem gameItem = null;
        _dicItemById.TryGetValue(ulItemId, out gameItem);

        gameItem.OwnAmount -= iNum;
        if (gameItem.OwnAmount <= 0)
        {
            RemoveItem(gameItem);
        }
        else
        {
            ulItemId = 0;
        }
        return EErrorCode.ErrorCode_Success;
    }
    /// <summary>
    /// The ContainsKey guards let non-Warehouse bags skip the empty sort and category dictionaries.
    /// The category comes from ItemManager.ReCategory, which is the same mapping AddBagCategory
    /// uses, so the right entry is found. After removal, RelatedID is cleared and RemoveDBData is
    /// called. A null delItem throws NullReferenceException.
    /// </summary>
    public EErrorCode RemoveItem(GameItem delItem)
    {
        ulong ulDelItemId = delItem.UniqueID;
        _dicItemById.Remove(ulDelItemId);

        EItem_Sort eSortItem = EItem_Sort.EItem_Sort_Max;
        eSortItem = delItem.GetItemSort();
        if (_dicItemSort.ContainsKey(eSortItem))
        {
            Dictionary<ulong, GameItem> delSortItem;
            _dicItemSort.TryGetValue(eSortItem, out delSortItem);
            delSortItem.Remove(ulDelItemId);
        }
        EGameBag_Category eCategory = Singleton<ItemManager>.Instance.ReCategory(eSortItem);
        if (_dicBagCategory.ContainsKey(eCategory))
        {
            Dictionary<ulong, GameItem> delCategoryItem;
            _dicBagCategory.TryGetValue(eCategory, out delCategoryItem);
            delCategoryItem.Remove(ulDelItemId);
        }

        delItem.RelatedID = 0;

        delItem.RemoveDBData();

        return EErrorCode.ErrorCode_Success;
    }
    //根据ItemID查找当前物品
    public GameItem GetItemByUniqueID(ulong uItemID)
    {
        // Returns null when no item has this unique id.
        GameItem gameItemRet = null;
        if (_dicItemById.ContainsKey(uItemID))
        {
            _dicItemById.TryGetValue(uItemID, out gameItemRet);
        }
        return gameItemRet;
    }

    public GameItem GetItemByTableId(int iTableid)
    {
        // Returns the first stack with the table id in dictionary enumeration order, or null if
        // there is none.
        foreach (var item in _dicItemById)
        {
            if (item.Value.GetItemTableId() == iTableid)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made through it skip the sort and category indexes
    /// and the capacity check.
    /// </summary>
    public Dictionary<ulong, GameItem> GetBag()
    {
        return _dicItemById;
    }
    public Dictionary<ulong, GameItem> GetItemWarpByItemSort(EItem_Sort eitemSort)
    {
        // Returns null for a sort outside the CheckItemSort range and for non-Warehouse bags.
        // Otherwise it returns the live inner dictionary.
        Dictionary<ulong, GameItem> warpGameItem = null;
        if (CheckItemSort(eitemSort) && _dicItemSort.ContainsKey(eitemSort))
        {
            _dicItemSort.TryGetValue(eitemSort, out warpGameItem);
        }
        return warpGameItem;
    }

    public Dictionary<ulong, GameItem> GetItemWarpByBagCategory(EGameBag_Category eBagCategory)
    {
        Dictionary<ulong, GameItem> warpGameItem = null;
        if (CheckBagCategory(eBagCategory))
        {
            // EGameBag_All builds a new dictionary merging the categories from EGameBag_Material
            // up to EGameBag_Max. In a non-Warehouse bag every lookup fails, so the result is
            // empty rather than null.
            if (eBagCategory == EGameBag_Category.EGameBag_All)
            {
                warpGameItem = new Dictionary<ulong, GameItem>();
                for (EGameBag_Category type = EGameBag_Category.EGameBag_Material; type < EGameBag_Category.EGameBag_Max; type = type + 1)
                {
                    Dictionary<ulong, GameItem> dicTmp = null;
                    _dicBagCategory.TryGetValue(type, out dicTmp);
                    if (dicTmp != null)
                    {
                        foreach (var item in dicTmp)
                        {
                            warpGameItem.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            else
            {
                // Any other category returns the live inner dictionary, or null in a non-Warehouse
                // bag.
                if (_dicBagCategory.ContainsKey(eBagCategory))
                {
                    _dicBagCategory.TryGetValue(eBagCategory, out warpGameItem);
                }
            }
        }
        return warpGameItem;
    }

    private bool AddDicByItemSort(GameItem additem)
    {
        // The category index is filled only after the sort index accepts the item. An unknown sort
        // is logged and the item goes into neither index, yet true is still returned.
        EItem_Sort eitemSort = EItem_Sort.EItem_Sort_Max;
        eitemSort = additem.GetItemSort();
        if (_dicItemSort.ContainsKey(eitemSort))
        {
            Dictionary<ulong, GameItem> addItem = null;
            _dicItemSort.TryGetValue(eitemSort, out addItem);

            if (addItem.ContainsKey(additem.UniqueID))
            {
                CAppLogPrint.ErrorFormat("GameBagModel EItem_Sort UniqueID is samme ");
            }
            addItem.Add(additem.UniqueID, additem);

            AddBagCategory(additem);
        }
        else
        {
            CAppLogPrint.ErrorFormat(" GameBagModel EItem_Sort is not have ");
        }
        return true;
    }

    private bool AddBagCategory(GameItem additem)
    {
        EItem_Sort eitemSort = EItem_Sort.EItem_Sort_Max;
        eitemSort = additem.GetItemSort();
        // A category that is not in _dicBagCategory is skipped without a log.
        EGameBag_Category bagCategory = Singleton<ItemManager>.Instance.ReCategory(eitemSort);
        if (_dicBagCategory.ContainsKey(bagCategory))
        {
            Dictionary<ulong, GameItem> addItem = null;
            _dicBagCategory.TryGetValue(bagCategory, out addItem);
            if (addItem.ContainsKey(additem.UniqueID))
            {
                CAppLogPrint.ErrorFormat("GameBagModel EGameBag_Category UniqueID is samme ");
            }
            addItem.Add(additem.UniqueID, additem);
        }
        return true;
    }



    /// <summary>
    /// A valid sort lies from Car up to, but not including, Max.
    /// </summary>
    private bool CheckItemSort(EItem_Sort eItemSort)
    {
        if ((int)eItemSort < (int)EItem_Sort.EItem_Sort_Car
            || (int)eItemSort >= (int)EItem_Sort.EItem_Sort_Max)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A valid category lies from EGameBag_All up to, but not including, EGameBag_Max.
    /// </summary>
    private bool CheckBagCategory(EGameBag_Category eBagCategory)
    {
        if ((int)eBagCategory < (int)EGameBag_Category.EGameBag_All
            || (int)eBagCategory >= (int)EGameBag_Category.EGameBag_Max)
        {
            return false;
        }
        return true;
    }

    private bool DelItemByItemId(ulong lItemid)
    {
        return true;
    }
      /// <summary>
      /// Decides whether the sort and category indexes are filled and whether AddGameItem skips the
      /// capacity limit (Equip).
      /// </summary>
      EGameBag_Type _eSelfBagType ;

      /// <summary>
      /// Acts as the stack limit in AddGameItem, set by InitNum. It is not lowered as items are
      /// added.
      /// </summary>
      int _CurentAvailableNum ;
      int _MaxNumCapacity;

      /// <summary>
      /// This is the main index. The sort and category dictionaries hold the same GameItem
      /// references, keyed by the same UniqueID.
      /// </summary>
      private Dictionary<ulong, GameItem> _dicItemById = null;
      private Dictionary<EItem_Sort, Dictionary<ulong, GameItem>> _dicItemSort = null;
      private Dictionary<EGameBag_Category, Dictionary<ulong, GameItem>> _dicBagCategory = null;
}

/// <summary>
/// Groups a table id, an amount, a source type and a unique id for one item.
/// </summary>
public class AddItemInfo
{
    public int _iItemTableId;
    public int _iNum;
    public EItemSource_Type _eSource;
    public ulong ulUniqueId;
}
