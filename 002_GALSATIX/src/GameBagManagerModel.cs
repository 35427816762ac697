/*
 * Keeps the player's inventory in memory. It holds one bag per bag type, a map of every item by
 * unique ID across all bags, the owned cars keyed by a base car table ID, and a display order for
 * every car in the car table. InitModelData either seeds a fresh account through AddItemToBag or
 * rebuilds stored items through SetBagGameItem; later adds, uses, sales and deletions go through
 * the bag of that type and then update the all-items map to match. Each time a car or car
 * blueprint arrives, the owned-car map is updated and SortPlayerCar rebuilds the display order and
 * the sorted owned list, which the red-dot counts read. GetEquipStrengthMaterialsId gathers the
 * materials each car's equipment still needs into lists that the shop and item checks read, so
 * those lists are only as current as its last call. ClearModelData creates the collections the
 * rest fills, so it has to run before InitModelData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GameBagManagerModel : ModelBase
{

    /// <summary>
    /// One bag per EGameBag_Type, appended in enum order by InitModelData. The integer value of a
    /// bag type is therefore its index here, and every _bagList[(int)type] lookup depends on that.
    /// </summary>
    private List<GameBagModel> _bagList;

    /// <summary>
    /// Every item in any bag, keyed by unique ID. AddAllItem adds new entries and DelItem drops
    /// them, so this map has to change along with the bags, or lookups by unique ID find stale
    /// items.
    /// </summary>
    private Dictionary<ulong, GameItem> _PlayerAllItem;

    /// <summary>
    /// Owned cars keyed by the table ID that the car table lists at the car's _iOrder index. When
    /// two cars share that key, the one with the higher table ID is kept.
    /// </summary>
    private Dictionary<int, CarItem> _dicPlayerCar;

    /// <summary>
    /// Maps a display position (0, 1, 2, ...) to a car table ID; SortPlayerCar clears and rebuilds
    /// it.
    /// </summary>
    private Dictionary<int, int> _dicShowCarSort;

    /// <summary>
    /// Holds each distinct material table ID that some equipment without IsTopLevel still needs.
    /// GetEquipStrengthMaterialsId fills it and CheckItemIsCanApply reads it.
    /// </summary>
    private List<int> _materialsList;

    /// <summary>
    /// Holds the summed amount per material, built in the same pass as _materialsList. The key is
    /// the equipment's RelatedID, which AddGameItemToBag sets to the car's unique ID for equip-bag
    /// items.
    /// </summary>
    private Dictionary<ulong, List<sKeyValueInt>> _dic_materials; // << CarUniqueId, material >>

    /// <summary>
    /// Not created by ClearModelData but on first use by SetEquipStrengthMaterialsIdAndCount; it
    /// holds at most one entry.
    /// </summary>
    private Dictionary<int, int> _dicMaterial; //装备强化的物品ID与数量

    private int _iLevelId; //装备强化物品的掉落界面ID

    /// <summary>
    /// Per key, the car table IDs passed to addNewCar, each stored once.
    /// </summary>
    public Dictionary<string, List<int>> dicAddNewCar;

    /// <summary>
    /// Per key, the car table IDs passed to addOldCar, each stored once.
    /// </summary>
    public Dictionary<string, List<int>> dicAddOldCar;

    /// <summary>
    /// 可建造的车辆tableId列表
    /// </summary>
    public List<int> _listHaveCar { get; private set; }

    public override EModuleDB_Type[] GetLocalNet()
    {
        // Only the item module is read and written by this model.
        EModuleDB_Type[] CSArr = { EModuleDB_Type.Item };
        return CSArr;
    }

    public override void InitModelData(bool bIsFresh)
    {
        // The loop runs from 0 to EGameBagType_Max - 1 and the list appends in order, which makes
        // each bag's index equal its enum value.
        for (int i = 0; i < (int)EGameBag_Type.EGameBagType_Max; ++i)
        {
            _bagList.Add(new GameBagModel((EGameBag_Type)i));
        }
        // The warehouse is sized to 999 current and 999 max slots before any item is added,
        // because both seeding and reloading fill it. AddItemListToBag checks new slots against
        // the current number.
        ModelManager.GetModel<GameBagManagerModel>().InitBagNum(EGameBag_Type.EGameBagType_Warehouse, 999, 999);

        // A fresh account gets the starter items; otherwise the stored items are rebuilt.
        if (bIsFresh)
            FirstInitDB();
        else
            LoadModelDBData();
    }

    public override void ClearModelData()
    {
        // Every collection except _dicMaterial and _listHaveCar starts here. InitModelData appends
        // to _bagList, so this has to run first.
        _bagList = new List<GameBagModel>();
        _PlayerAllItem = new Dictionary<ulong, GameItem>();
        _dicPlayerCar = new Dictionary<int, CarItem>();
        _dicShowCarSort = new Dictionary<int, int>();
        _materialsList = new List<int>();
        _dic_materials = new Dictionary<ulong, List<sKeyValueInt>>();
        dicAddNewCar = new Dictionary<string, List<int>>();
        dicAddOldCar = new Dictionary<string, List<int>>();
    }

    protected override void LoadModelDBData()
    {
        // A null ID list skips both item loading and the current-car fallback, but the material
        // scan at the end still runs.
        List<ulong> tmpUniqueIDList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Item);
        if(tmpUniqueIDList != null)
        {
            foreach(ulong tmpUniueID in tmpUniqueIDList)
            {
                string tableId = Singleton<DBManger>.Instance.GetDBdataByDBkey(EModuleDB_Type.Item, tmpUniueID, EItemDBKey.ItemDBKey_TableId.ToString());

                // Records with no stored table ID are skipped.
                if (tableId == string.Empty)
                    continue;
                int index = tmpUniqueIDList.IndexOf(tmpUniueID);
                int tmpTableID = Convert.ToInt32(tableId);

                // Rebuilds the item from its stored data; a null result is logged and the record
                // is left out of memory.
                GameItem tmpGameItem = Singleton<ItemManager>.Instance.LoadItem(tmpUniueID, tmpTableID);

                if (tmpGameItem == null)
                {
                    CAppLogPrint.ErrorFormat("LoadModelDBData is error {0}---TableId:{1}",tmpUniueID, tmpTableID);
                    continue;
                }

                // SetBagGameItem picks the bag from RelatedID and writes nothing back to storage.
                SetBagGameItem(tmpGameItem);
            }

            //遍历车辆，并缓存玩家座驾的unquieid
            ulong lastHaveCarUniqued = 0;
            // The stored current-car ID is read before the cars are walked, so it can be checked
            // once every item is in _PlayerAllItem.
            ulong playerCurrentCarUniqued = ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID();

            // Every car is visited, equipped or not, to recalculate its cached attributes. The
            // last one seen stays in lastHaveCarUniqued as the fallback current car.
            Dictionary<ulong, GameItem> dic = GetItemDicByItemSolt(EItem_Sort.EItem_Sort_Car);
            foreach (KeyValuePair<ulong, GameItem> tmpKeyValuePair in dic)
            {
                CarItem tmpCarItem = tmpKeyValuePair.Value as CarItem;
                lastHaveCarUniqued = tmpCarItem.UniqueID;

                tmpCarItem.CalculateAttribute(); //重新计算下赛车身上的属性，并缓存起来
            }

            //如果玩家没有选定座驾，就把排序最后的赛车作为玩家当前的赛车
            if (GetItemByUniqueID(playerCurrentCarUniqued) == null)
            {
                // When the stored current-car ID matches no loaded item, the fallback is saved as
                // the current car. With no cars at all, the saved value is 0.
                stAttrStruct addData;
                addData = new stAttrStruct();
                addData.m_attrIdx = (int)EPlayerLongAttribute.PlayerLongAttr_CarUniqueID;
                addData.m_RealValue._uLval = lastHaveCarUniqued;

                ModelManager.GetModel<PlayerAttriModel>().SetPlayBaseInfoByIndex(addData);
            }


        }

        // This runs after all items are in _PlayerAllItem, because the scan reads that map.
        GetEquipStrengthMaterialsId();
    }

    protected override void FirstInitDB()
    {
        //默认添加一辆车
        AddItemInfo addItemInfo = new AddItemInfo();
        // One AddItemInfo is reused for every starter grant. On success AddItemToBag overwrites
        // ulUniqueId, and it also rewrites the table ID and count if the car line is already
        // owned.
        addItemInfo._iItemTableId = 120013;
        addItemInfo._iNum = 1;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        stAttrStruct stGunAddstAttrStruct;
        stGunAddstAttrStruct = new stAttrStruct();
        stGunAddstAttrStruct.m_attrIdx = (int)EPlayerLongAttribute.PlayerLongAttr_CarUniqueID;
        // ulUniqueId was written by the add just before, which makes the starter car the current
        // car. This read has to come before the next grant reuses addItemInfo.
        stGunAddstAttrStruct.m_RealValue._uLval = addItemInfo.ulUniqueId;

        ModelManager.GetModel<PlayerAttriModel>().SetPlayBaseInfoByIndex(stGunAddstAttrStruct);

        //默认添加10个脏污修复工具
        addItemInfo._iItemTableId = 1000000;
        addItemInfo._iNum = 10;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加2管弯曲修复工具
        addItemInfo._iItemTableId = 1000001;
        addItemInfo._iNum = 2;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加3管防火维修工具
        addItemInfo._iItemTableId = 1000002;
        addItemInfo._iNum = 3;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加10套涂装工具
        addItemInfo._iItemTableId = 1000003;
        addItemInfo._iNum = 10;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加10个赛车调试仪
        addItemInfo._iItemTableId = 1000004;
        addItemInfo._iNum = 10;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加60个赛车座驾图纸1
        addItemInfo._iItemTableId = 1000005;
        addItemInfo._iNum = 60;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加60个赛车座驾图纸4
        addItemInfo._iItemTableId = 1000008;
        addItemInfo._iNum = 60;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加60个赛车座驾图纸5
        addItemInfo._iItemTableId = 1000009;
        addItemInfo._iNum = 60;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加90个合成宝箱1
        addItemInfo._iItemTableId = 1000012;
        addItemInfo._iNum = 90;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加650个合成宝箱2
        addItemInfo._iItemTableId = 1000013;
        addItemInfo._iNum = 650;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加400个合成宝箱3
        addItemInfo._iItemTableId = 1000014;
        addItemInfo._iNum = 400;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加160个合成宝箱5
        addItemInfo._iItemTableId = 1000016;
        addItemInfo._iNum = 160;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加800个合成宝箱6
        addItemInfo._iItemTableId = 1000023;
        addItemInfo._iNum = 800;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加800个合成宝箱7
        addItemInfo._iItemTableId = 1000024;
        addItemInfo._iNum = 800;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加250个合成宝箱8
        addItemInfo._iItemTableId = 1000025;
        addItemInfo._iNum = 250;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加250个合成宝箱10
        addItemInfo._iItemTableId = 1000027;
        addItemInfo._iNum = 250;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加250个合成宝箱11
        addItemInfo._iItemTableId = 1000028;
        addItemInfo._iNum = 250;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加250个合成宝箱13
        addItemInfo._iItemTableId = 1000018;
        addItemInfo._iNum = 250;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        //默认添加250个合成宝箱14
        addItemInfo._iItemTableId = 1000019;
        addItemInfo._iNum = 250;
        ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);

        // Grants 60 table IDs, 401009 through 401068 inclusive, each with its own count drawn from
        // Utils.GetRandom(2, 100).
        for (int i = 401009; i <= 401068; i++)
        {
            addItemInfo._iItemTableId = i;
            addItemInfo._iNum = Utils.GetRandom(2, 100);
            ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);
        }

        // Grants 60 IDs, 500000 up to 500059, with 900 of each.
        for (int i = 500000; i < 500060; i++)
        {
            addItemInfo._iItemTableId = i;
            addItemInfo._iNum = 900;
            ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);
        }

        // Grants 9 IDs, 600000 up to 600008, with 900 of each.
        for (int i = 600000; i < 600009; i++)
        {
            addItemInfo._iItemTableId = i;
            addItemInfo._iNum = 900;
            ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);
        }

        // Grants 276 IDs, 620001 through 620276, with 900 of each.
        for (int i = 620001; i <= 620276; i++)
        {
            addItemInfo._iItemTableId = i;
            addItemInfo._iNum = 900;
            ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);
        }

        // Grants 4 IDs, 1130000 through 1130003, with 900 of each.
        for (int i = 1130000; i <= 1130003; i++)
        {
            addItemInfo._iItemTableId = i;
            addItemInfo._iNum = 900;
            ModelManager.GetModel<GameBagManagerModel>().AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, addItemInfo);
        }
    }

    public override void Reset_Time(int iType)
    { 
        
    }

    public override void TimingSave()
    {
        // _PlayerAllItem covers all bags, so equipped items are saved too; null entries are passed
        // over.
        foreach (KeyValuePair<ulong, GameItem> tmpKeyVal in _PlayerAllItem)
        {
            if (tmpKeyVal.Value != null)
            {
                tmpKeyVal.Value.SaveData();
            }
        }
    }

    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        // Runs only in the hall scene; elsewhere the storage and car counters keep their last
        // values.
        if (Singleton<SceneManager>.Instance.InHallScene)
        {
            // Counts warehouse debris stacks whose owned amount reaches the amount the debris
            // needs. Example: 30 owned against 30 needed counts, while 29 does not.
            Dictionary<ulong, GameItem> items = GetItemWarpByBagCategory(EGameBag_Category.EGameBag_Debris);
            int readyDebrisCount = 0;
            foreach (KeyValuePair<ulong, GameItem> item in items)
            {
                if (item.Value != null)
                {
                    DebrisItem debris = item.Value as DebrisItem;
                    if (debris != null && debris != null && debris.OwnAmount >= debris.DebrisDefineData._iNeedNum)
                        readyDebrisCount++;
                }
            }
            // checkCarAdvanced sets its own counters, and the debris count then goes to the
            // storage entry.
            checkCarAdvanced();
            GlobalUI.ResetFuncNews(EFuncOpen.Storage, readyDebrisCount, false);
        }
    }

    /// <summary>
    /// upgradeCount is for equipment upgrades. advanceCount is for cars that can be advanced, or built from
    /// debris. TotalChange shows the sum. Example: 2 upgrades and 3 advances give 2, 3 and 5.
    /// </summary>
    private void checkCarAdvanced()
    {
        int upgradeCount = 0;
        int advanceCount = 0;
        // Walks every car in the car table by index and looks it up by its base table ID.
        for (int i = 0, carCount = TableInit.CarDataInfo.GetCarCount(); i < carCount; ++i)
        {
            int iTableId = TableInit.CarDataInfo.GetOriCarIdByIndex(i);
            CarItem item = null;
            if (!TryGetPlayerByTableId(iTableId, out item))
            {
                // A car not yet owned counts as advanceable when its debris in the warehouse
                // reaches the build amount.
                if (checkIsCanAdvanced(iTableId))
                    advanceCount++;
            }
            else
            {
                // An owned car is counted only when its lowest table ID is within the first
                // ShowRedDotCarNum entries of the sorted owned list, and only for functions that
                // are open.
                if (CheckCanShowRedDot(item.GetCarMinTableId()))
                {
                    EPlayerCarStatus status = item.CheckPlayerCarStatus();
                    if (status == EPlayerCarStatus.CarAdvanced && GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, false))
                        advanceCount++;
                    if (status == EPlayerCarStatus.EquipUpgrade && GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false))
                        upgradeCount++;
                }
            }
        }
        GlobalUI.ResetFuncNews(EFuncOpen.EquipStrengthen, upgradeCount, false);
        GlobalUI.ResetFuncNews(EFuncOpen.TotalChange, upgradeCount + advanceCount, false);
    }

    private bool checkIsCanAdvanced(int iTableId)
    {
        // Table IDs below 1, a missing table row and no debris stack in the warehouse all give
        // false. Otherwise the owned debris must reach _iNeedDebirsCount; for example, 40 of 40
        // passes.
        if (iTableId < 1)
            return false;
        TableCarData infoData = TableInit.CarDataInfo[iTableId];
        if(infoData == null)
            return false;
        GameItem item = GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse,infoData._iDebirsId);
        if(item == null)
            return false;
        if (item.OwnAmount >= infoData._iNeedDebirsCount)
            return true;
        return false;
    }

    /// <summary>
    /// 添加物品进入背包
    /// 如果添加的是车辆图纸 则会合成车辆
    /// 策划需求：如果车辆已拥有则转换为图纸加入背包
    /// </summary>
    /// <param name="ebagType"></param>
    /// <param name="addItem">the same addItem visit the module</param>
    /// <returns></returns>
    public EErrorCode AddItemToBag(EGameBag_Type ebagType, AddItemInfo addItem)
    {
        // Bag types outside the range CheckBagType accepts are refused before any item is created.
        if (!CheckBagType(ebagType))
            return EErrorCode.ErrorCode_BagTypeError;

        // A car whose line is already owned, judged by CheckSameItem over warehouse cars, is
        // swapped for the material that GetMaterialByCarTableId names. The caller's addItem is
        // changed in place to that table ID and count.
        if(Singleton<ItemManager>.Instance.GetItemSortByTableID(addItem._iItemTableId) == EItem_Sort.EItem_Sort_Car)
        {
            if(CheckSameItem(EItem_Sort.EItem_Sort_Car, addItem._iItemTableId))
            {
                stItemInfo data = Singleton<ItemManager>.Instance.GetMaterialByCarTableId(addItem._iItemTableId);
                addItem._iItemTableId = data._iItemId;
                addItem._iNum = data._iItemNum;
            }
        }
        // This check comes after the swap, so a zero material count from the table is refused too.
        if (addItem._iNum == 0)
        {
            CAppLogPrint.ErrorFormat(" AddItemToBag additem num is 0 !!!");
            return EErrorCode.ErrorCode_AddItemNumIs0;
        }
        // A new item object is made on every call; whether it becomes a new entry or merges into
        // one already held is left to the bag in AddGameItemToBag.
        GameItem gameItem = Singleton<ItemManager>.Instance.CreateNewItem(addItem._iItemTableId, EItem_CreateLog.EItemCreateLog_AddItemToBag);
        EErrorCode eErrorCode = AddGameItemToBag(ebagType, gameItem, addItem._iNum, 0);

        // The caller reads the new unique ID from addItem. On failure, whatever value an earlier
        // use left there stays.
        if (eErrorCode == EErrorCode.ErrorCode_Success)
            addItem.ulUniqueId = gameItem.UniqueID;

        return eErrorCode;
    }

    public EErrorCode AddCarEquip(CarItem carItem, AddItemInfo addItem, EEquip_Slot slot)
    {
        // Equipment goes into the equip bag as a single item related to the car's unique ID. The
        // car's slot is linked to the new unique ID only when that add succeeds.
        GameItem gameItem = Singleton<ItemManager>.Instance.CreateNewItem(addItem._iItemTableId, EItem_CreateLog.EItemCreateLog_AddCarEquip);
        EErrorCode eErrorCode = AddGameItemToBag(EGameBag_Type.EGameBagType_Equip, gameItem, 1,carItem.UniqueID);

        if (eErrorCode == EErrorCode.ErrorCode_Success)
        {
            addItem.ulUniqueId = gameItem.UniqueID;
            carItem.RelationEquipUniqueId(slot, gameItem.UniqueID);
        }

        return eErrorCode;
    }


    /// <summary>
    /// 添加物品进入背包
    /// </summary>
    /// <param name="ebagType"></param>
    /// <param name="addList">相同的武器支持添加列表</param>
    /// <returns></returns>
    public EErrorCode AddItemListToBag(EGameBag_Type ebagType, List<AddItemInfo> addList)
    {
        if (!CheckBagType(ebagType))
            return EErrorCode.ErrorCode_BagTypeError;

        // Each car entry whose line is already owned is rewritten in the caller's list to its
        // material table ID and count, before any capacity check.
        foreach(AddItemInfo tmpItem in addList)
        {
            if (Singleton<ItemManager>.Instance.GetItemSortByTableID(tmpItem._iItemTableId) == EItem_Sort.EItem_Sort_Car)
            {
                if (CheckSameItem(EItem_Sort.EItem_Sort_Car, tmpItem._iItemTableId))
                {
                    stItemInfo data = Singleton<ItemManager>.Instance.GetMaterialByCarTableId(tmpItem._iItemTableId);
                    tmpItem._iItemTableId = data._iItemId;
                    tmpItem._iNum = data._iItemNum;
                    continue;
                }
            }
        }
        
        bool bIsCanAdd = true;
        
        //判断背包的容量上限能否添加列表内的物品
        int tmpCount = addList.Count;

        Dictionary<ulong, GameItem> bag = _bagList[(int)ebagType].GetBag();
        int tmpMaxNum = _bagList[(int)ebagType].CurrentNum;
        int newSlotCount = 0;

        List<KeyValuePair<int, GameItem>> tmpListItem = new List<KeyValuePair<int, GameItem>>();

        for (int i = 0; i < tmpCount; i++)
        {
            if (addList[i]._iNum == 0)
                CAppLogPrint.ErrorFormat(" AddItemListToBag additem num is 0 !!!");
            // Unlike AddItemToBag, this passes the entry's own ulUniqueId to CreateNewItem.
            GameItem gameItem = Singleton<ItemManager>.Instance.CreateNewItem(addList[i]._iItemTableId, EItem_CreateLog.EItemCreateLog_AddItemListToBag, addList[i].ulUniqueId);
            tmpListItem.Add(new KeyValuePair<int, GameItem>(addList[i]._iNum, gameItem));
            
            bool bHasItem = false;
            // A match needs both the same table ID and CheckIdentity to accept the held item.
            foreach (KeyValuePair<ulong, GameItem> tmpKeyValuePair in bag)
            {
                if (tmpKeyValuePair.Value.GetItemTableId() == addList[i]._iItemTableId && gameItem.CheckIdentity(tmpKeyValuePair.Value))
                {
                    bHasItem = true;
                    break;
                }
            }

            if (bHasItem)
            {
                bIsCanAdd = true;
            }
            else
            {
                // newSlotCount counts the new slots needed so far. Example: with CurrentNum 999 and
                // 997 stacks held, the third new kind gives 999 < 997 + 3, so the whole list is
                // refused.
                newSlotCount++;
                if (tmpMaxNum < bag.Count + newSlotCount)
                {
                    bIsCanAdd = false;
                    break;
                }
                bIsCanAdd = true;
            }

        }

        // A refused list adds nothing to the bag; the items made during the capacity pass are not
        // added.
        if (!bIsCanAdd)
            return EErrorCode.ErrorCode_BagFull;

        if (tmpListItem.Count != addList.Count)
            return EErrorCode.ErrorCode_DataError;

        // Each entry is added with its own count, paired with its item by list position. Once the
        // capacity check has passed, the method returns Success; the result for each entry only
        // decides whether that entry gets its unique ID written back.
        for (int i = 0; i < tmpCount; i++)
        {
            EErrorCode eErrorCode = AddGameItemToBag(ebagType, tmpListItem[i].Value, tmpListItem[i].Key, 0);

            if (eErrorCode == EErrorCode.ErrorCode_Success)
                addList[i].ulUniqueId = tmpListItem[i].Value.UniqueID;
        }

        return EErrorCode.ErrorCode_Success;
    }

    private EErrorCode AddGameItemToBag(EGameBag_Type ebagType, GameItem gameItem, int iNum, ulong ulRelate)
    {
        bool bNewItem = false;
        // The bag reports through bNewItem whether this item object was stored as a new entry.
        // Only then are storage, relation and amount set up here.
        EErrorCode eErrorCode = _bagList[(int)ebagType].AddGameItem(gameItem, iNum, ref bNewItem);

        if (eErrorCode == EErrorCode.ErrorCode_Success)
        {
            // Runs on every successful add, new or merged, so each car or blueprint add re-sorts
            // the display order.
            _AddPlayerDic(gameItem);
            if (bNewItem)
            {
                //保存唯一ID
                gameItem.CreateDBData(gameItem.UniqueID);
                // Items in the equip bag are marked as related to a car, with ulRelate holding
                // that car's unique ID. On reload, SetBagGameItem uses the nonzero RelatedID to
                // put them back in the equip bag.
                if (ebagType == EGameBag_Type.EGameBagType_Equip)
                {
                    gameItem.RelatedType = (int)RelatedType.Car;
                    gameItem.RelatedID = ulRelate;
                }

                // The starting amount is set only for a new entry; merged adds leave the counting
                // to the bag.
                gameItem.OwnAmount = iNum;
                AddAllItem(gameItem);
            }
        }

        return eErrorCode;
    }

    /// <summary>
    /// 角色信息开场景时 创建背包里面的武器列表 加入信息 不用存数据库
    /// </summary>
    /// <param name="gameItem"></param>
    /// <returns></returns>
    public bool SetBagGameItem(GameItem gameItem)
    {
        EGameBag_Type ebagType = EGameBag_Type.EGameBagType_Warehouse;

        // A nonzero RelatedID means the item is on a car, so it is refilled into the equip bag; 0
        // keeps it in the warehouse.
        if (gameItem.RelatedID != 0)
        {
            ebagType = EGameBag_Type.EGameBagType_Equip;
        }

        // FillGameItem is used instead of AddGameItem, and no storage is written, because the item
        // was just read from storage.
        if (_bagList[(int)ebagType].FillGameItem(gameItem) == EErrorCode.ErrorCode_Success)
        {
            _AddPlayerDic(gameItem);
            AddAllItem(gameItem);
            return true;
        }

        return false;
    }

    public int GetCarTplId(int iIndex)
    {
        int carTplId = 0;
        // Returns the car table ID at a display position from SortPlayerCar, or 0 when the
        // position is not in the map.
        if (_dicShowCarSort.TryGetValue(iIndex, out carTplId))
            return carTplId;

        return 0;
    }
    /// <summary>
    /// 角色信息开场景时 创建背包里面的武器列表 加入信息 不用存数据库
    /// </summary>
    /// <param name="gameItem"></param>
    /// <returns></returns>
    private bool _AddPlayerDic(GameItem gameItem)
    {
        if (gameItem.GetItemBaseData()._ItemSort == EItem_Sort.EItem_Sort_Car)
        {
            CarItem item = gameItem as CarItem;
            // The key comes from using the car's _iOrder as an index into the car table, so cars
            // with the same _iOrder share one key. Example: if _iOrder is 4 and index 4 holds
            // table ID X, every such car lands under X.
            int carOrder = (gameItem as CarItem).CarDefineData._iOrder;
            int tmpTableID = TableInit.CarDataInfo.GetCarIdByIndex(carOrder);
            // Only a new key posts the car-count task events.
            if (!_dicPlayerCar.ContainsKey(tmpTableID))
            {
                _dicPlayerCar.Add(tmpTableID, gameItem as CarItem);
                SendCarNumChangeEvent(gameItem);
            }
            else
            {
                // For an existing key, the car with the higher table ID is kept and no event is
                // posted.
                if (item.GetItemTableId() > _dicPlayerCar[tmpTableID].GetItemTableId())
                    _dicPlayerCar[tmpTableID] = item;
                CAppLogPrint.ErrorFormat("有相同编号的赛车加入了列表集合..");
            }

            //车的种类有改变 需要排序
            SortPlayerCar();
        }

        // Blueprints trigger a re-sort too, since SortPlayerCar groups cars not yet owned by
        // GlobalUI.CheckCarIsCanComb.
        if (gameItem.GetItemBaseData()._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
        {
            SortPlayerCar();
        }

        return true;
    }

    private void SendCarNumChangeEvent(GameItem gameItem)
    {
        //发送任务事件：拥有赛车数量
        eEventDefine eHaveCarType = eEventDefine.HAVDE_CAR_NUM;
        TaskItemParam addParam = new TaskItemParam();
        // The count already includes the car just added, because _AddPlayerDic inserts it before
        // calling here.
        addParam.iAddParam = _dicPlayerCar.Count;

        EventManager.PostEvent(eHaveCarType, addParam);

        //发送任务事件：拥有赛车数量（不同品质）
        EItem_Quality quality = (gameItem as CarItem).GetItemQuality();
        // Posts one event per quality, from the lowest up to the car's own quality. Event IDs are
        // taken as consecutive values from HAVDE_CAR_NUM_QUALITY_ABOVE_T1, so both enums must keep
        // that layout. Example: a car at quality index 2 posts three events, with the counts of
        // cars at or above qualities 0, 1 and 2.
        for (int i = 0; i < ((int)quality + 1); i++)
        {
            eHaveCarType = (eEventDefine)((int)eEventDefine.HAVDE_CAR_NUM_QUALITY_ABOVE_T1 + i);
            EItem_Quality eQuality = (EItem_Quality)i;

            addParam = new TaskItemParam();
            addParam.iAddParam = GetNumByQuality(eQuality);
            EventManager.PostEvent(eHaveCarType, addParam);
        }
    }

    public void GetEquipStrengthMaterialsId()
    {
        // Both outputs are rebuilt from empty on every call, so they reflect only the equipment
        // held now.
        _materialsList.Clear();
        _dic_materials.Clear();
        foreach (KeyValuePair<ulong, GameItem> tmpKeyVal in _PlayerAllItem)
        {
            if (tmpKeyVal.Value.GetItemSort() == EItem_Sort.EItem_Sort_Equip)
            {
                EquipItem tmpEquipItem = tmpKeyVal.Value as EquipItem;
                // Items that are not EquipItem, or have IsTopLevel set, add no needs.
                if (tmpEquipItem == null || tmpEquipItem.IsTopLevel)
                    continue;
                // With the upgrade view open, the needs come from the strengthen table, and
                // materials the equipment already has put on are left out.
                if (tmpEquipItem.IsOpenUpgradeView)
                {
                    Table_ItemStrengthen tmpTableItemStrengthen = TableInit.ItemStrengthenInfo[tmpEquipItem.GetItemTableId()];
                    if (tmpTableItemStrengthen == null)
                        return;
                    foreach (var it in tmpTableItemStrengthen._dicNeedMaterial)
                    {
                        bool isHave = tmpEquipItem.CheckPutOnByTableId(it.Key);
                        if (!isHave)
                        {
                            if (!_materialsList.Contains(it.Key))
                                _materialsList.Add(it.Key);

                            // Amounts add up across all equipment related to one car. Example: two
                            // pieces on one car, each needing 3 of a material, give one entry with
                            // value 6.
                            if (_dic_materials.ContainsKey(tmpEquipItem.RelatedID))
                            {
                                List<sKeyValueInt> tempList = _dic_materials[tmpEquipItem.RelatedID];
                                int tempIndex = tempList.FindIndex(a => a.key == it.Key);

                                if (tempIndex >= 0)
                                {
                                    // sKeyValueInt is a struct, so the element is copied out,
                                    // changed and written back; changing only temp would leave the
                                    // list as it was.
                                    sKeyValueInt temp = tempList[tempIndex];
                                    temp.value += it.Value;
                                    tempList[tempIndex] = temp;
                                }
                                else
                                {
                                    _dic_materials[tmpEquipItem.RelatedID].Add(new sKeyValueInt()
                                    {
                                        key = it.Key,
                                        value = it.Value
                                    });
                                }
                            }
                            else
                            {
                                _dic_materials.Add(tmpEquipItem.RelatedID, new List<sKeyValueInt>());
                                _dic_materials[tmpEquipItem.RelatedID].Add(new sKeyValueInt()
                                {
                                    key = it.Key,
                                    value = it.Value
                                });
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise the needs come from the advance table, and every listed material
                    // counts, since this branch has no put-on check.
                    Table_ItemAdvancedData advanceData = TableInit.ItemAdvancedInfo[tmpEquipItem.GetItemTableId()];
                    List<stItemInfo> dataList = advanceData._listNeedInfo;
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (!_materialsList.Contains(dataList[i]._iItemId))
                            _materialsList.Add(dataList[i]._iItemId);

                        if (_dic_materials.ContainsKey(tmpEquipItem.RelatedID))
                        {
                            List<sKeyValueInt> tempList = _dic_materials[tmpEquipItem.RelatedID];
                            int tempIndex = tempList.FindIndex(a => a.key == dataList[i]._iItemId);

                            if (tempIndex >= 0)
                            {
                                sKeyValueInt temp = tempList[tempIndex];
                                temp.value += dataList[i]._iItemNum;
                                tempList[tempIndex] = temp;
                            }
                            else
                            {
                                _dic_materials[tmpEquipItem.RelatedID].Add(new sKeyValueInt()
                                {
                                    key = dataList[i]._iItemId,
                                    value = dataList[i]._iItemNum
                                });
                            }
                        }
                        else
                        {
                            _dic_materials.Add(tmpEquipItem.RelatedID, new List<sKeyValueInt>());
                            _dic_materials[tmpEquipItem.RelatedID].Add(new sKeyValueInt()
                            {
                                key = dataList[i]._iItemId,
                                value = dataList[i]._iItemNum
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs a material table ID with an amount. Because it is a struct, any change must be written
    /// back into the list that holds it.
    /// </summary>
    private struct sKeyValueInt
    {
        public int key;
        public int value;
    }

    // 保存需要显示的装备强化的材料id和相关信息
    public void SetEquipStrengthMaterialsIdAndCount(int itemId, int count)
    {
        if (_dicMaterial == null)
            _dicMaterial = new Dictionary<int, int>();
        // An ID already held just gets its count replaced, while a different ID replaces the whole
        // map. Example: setting (7, 3) and then (9, 5) leaves only 9 mapped to 5.
        if (_dicMaterial.ContainsKey(itemId))
            _dicMaterial[itemId] = count;
        else
        {
            _dicMaterial.Clear();
            _dicMaterial.Add(itemId, count);
        }

    }
    // 清理保存的数据
    public void ClearEquipStrengthMaterial()
    {
        _dicMaterial.Clear();
    }
    // 返回保存的装备强化的材料id和相关信息
    public Dictionary<int, int> GetEquipStrengthMaterialsIdAndCount()
    {
        return _dicMaterial;
    }
    public void SetMaterialLevelId(int levelId)
    {
        _iLevelId = levelId;
    }
    public int GetMaterialLevelId()
    {
        return _iLevelId;
    }

    /// <summary>
    /// 获取优良指数最高的赛车
    /// </summary>
    /// <returns></returns>
    public CarItem GetMaxPRCar()
    {
        // Keeps the first car with the highest GetZHScorePoint, so ties keep the earlier one; with
        // no cars the result is null.
        CarItem maxPRItem = null;
        foreach (KeyValuePair<int, CarItem> carItem in _dicPlayerCar)
        {
            if (maxPRItem == null)
            {
                maxPRItem = carItem.Value;
                continue;
            }
            if (carItem.Value.GetZHScorePoint() > maxPRItem.GetZHScorePoint())
                maxPRItem = carItem.Value;
        }

        return maxPRItem;
    }

    /// <summary>
    /// 玩家拥有的赛车数量
    /// </summary>
    /// <returns></returns>
    public int GetPlayerCarCount()
    {
        return _dicPlayerCar.Count;
    }

    public List<int> GetAllPlayerCarTableId()
    {
        List<int> list = new List<int>(_dicPlayerCar.Keys);
        return list;
    }

    public List<int> GetAllPlayerCarSort()
    {
        // Filters the display order down to owned cars, so the owned IDs come back in the order
        // _dicShowCarSort is enumerated.
        List<int> listPlayerTableId = new List<int>(_dicPlayerCar.Keys);
        List<int> listCarSort = new List<int>();
        foreach (KeyValuePair<int, int> tmpkeyValuePair in _dicShowCarSort)
        {
            if (listPlayerTableId.Contains(tmpkeyValuePair.Value))
                listCarSort.Add(tmpkeyValuePair.Value);
        }
        return listCarSort;
    }

    /// <summary>
    /// 获取当前赛车的数量（限定符）
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public int GetNumByQuality(EItem_Quality quality)
    {
        int tmpNum = 0;
        List<int> list = new List<int>(_dicPlayerCar.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            // Counts cars at or above the given quality, by enum order.
            if (_dicPlayerCar[list[i]].GetItemQuality() >= quality)
            {
                tmpNum++;
            }
        }
        return tmpNum;
    }

    /// <summary>
    /// 得到赛车列表中某一个装备最高的品质
    /// </summary>
    /// <param name="eSlot"></param>
    /// <returns></returns>
    public EItem_Quality GetAllCarsSlotMaxQuality(EEquip_Slot eSlot)
    {
        // Starts at T1, so no cars, or only lower values, still give T1. EItem_Quality_Max from a
        // slot is never taken as the highest.
        EItem_Quality eMaxQuality = EItem_Quality.EItem_Quality_T1;

        foreach (KeyValuePair<int, CarItem> tmpCarItemPair in _dicPlayerCar)
        {
            EItem_Quality eQuality = tmpCarItemPair.Value.GetEquipSlotQuality(eSlot);
            if (eQuality > eMaxQuality && eQuality != EItem_Quality.EItem_Quality_Max)
            {
                eMaxQuality = eQuality;
            }
        }

        return eMaxQuality;
    }
    /// <summary>
    /// 初始化创建包体大小
    /// </summary>
    /// <param name="ebagType"></param>
    /// <param name="iCurrentNum"></param>
    /// <param name="iMaxNum"></param>
    public void InitBagNum(EGameBag_Type ebagType, int iCurrentNum, int iMaxNum)
    {
        if (!CheckBagType(ebagType))
            return;

        _bagList[(int)ebagType].InitNum(iCurrentNum, iMaxNum);
    }

    /// <summary>
    /// 检查物品列表是否足够
    /// </summary>
    /// <param name="delInfo"></param>
    /// <returns></returns>
    public bool CheckItemListIsEnough(List<stItemInfo> delInfo)
    {
        // Checks the warehouse only; equipped items are not counted.
        EErrorCode eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].CheckItemListIsEnough(delInfo);

        if (eErrorCode == EErrorCode.ErrorCode_Success)
            return true;

        return false;
    }

    /// <summary>
    /// 条件不成立 返回缺少物品表
    /// </summary>
    /// <param name="delInfo"></param>
    /// <param name="lackNum"></param>
    /// <returns></returns>
    public bool CheckItemListIsEnough(List<stItemInfo> delInfo, ref List<stItemInfo> lackNum)
    {
        // Same warehouse check, but the bag also fills lackNum with what is missing.
        EErrorCode eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].CheckItemListIsEnough(delInfo, ref lackNum);

        if (eErrorCode == EErrorCode.ErrorCode_Success)
            return true;

        return false;
    }

    /// <summary>
    /// 判断相同的物品之间的数量
    /// </summary>
    /// <param name="itemSort"></param>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public bool CheckSameItem(EItem_Sort itemSort, int iTableId)
    {
        // Two table IDs count as the same item when GetSameItemIdByTableID maps them to one value.
        // Only warehouse items of the given sort are searched, because bContainEquipped is false.
        int sameTableId = Singleton<ItemManager>.Instance.GetSameItemIdByTableID(iTableId);
        Dictionary<ulong, GameItem> tmpwarehouseList = GetItemDicByItemSolt(itemSort, false);
        int itemSameId = 0;
        foreach (KeyValuePair<ulong, GameItem> pair in tmpwarehouseList)
        {
            itemSameId = Singleton<ItemManager>.Instance.GetSameItemIdByTableID(pair.Value.GetItemTableId());
            if (itemSameId == sameTableId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 查看单一的物品数量是否足够
    /// </summary>
    /// <param name="iTableId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public bool CheckSingleItemIsEnough(int iTableId, int iNum)
    {
        // Only the warehouse amount is checked.
        EErrorCode eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].CheckSingleItemIsEnough(iTableId, iNum);
        if (eErrorCode == EErrorCode.ErrorCode_Success)
            return true;

        return false;
    }

    /// <summary>
    /// 根据列表进行删除
    /// </summary>
    /// <param name="delInfo"></param>
    /// <returns></returns>
    public EErrorCode DelItemListByTableId(List<stItemInfo> delInfo)
    {
        List<ulong> ulItemIds = new List<ulong>();
        // The warehouse does the removal and reports unique IDs in ulItemIds. Each reported ID is
        // then dropped from _PlayerAllItem, so lookups by unique ID no longer find it.
        EErrorCode eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].DelItemListByTableId(delInfo, ref ulItemIds);

        if (eErrorCode == EErrorCode.ErrorCode_Success && ulItemIds.Count > 0)
        {
            foreach (ulong tmpulItemId in ulItemIds)
            {
                DelItem(tmpulItemId);
            }
        }

        return eErrorCode;
    }

    /// <summary>
    /// 根据物品的TableId删除物品
    /// </summary>
    /// <param name="iTableId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public EErrorCode DelSingleItemByTableId(int iTableId, int iNum)
    {
        ulong ulItemId = 0;
        EErrorCode eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].DelSingleItemByTableId(iTableId, iNum, ref ulItemId);

        // 0 means the bag reported no ID, and then nothing is dropped from _PlayerAllItem.
        if (eErrorCode == EErrorCode.ErrorCode_Success && ulItemId > 0)
            DelItem(ulItemId);

        return eErrorCode;
    }

    /// <summary>
    /// 根据物品的唯一ID
    /// </summary>
    /// <param name="itemUniqueId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public EErrorCode DelItemByItemUniqueId(ulong itemUniqueId, int iNum)
    {
        EErrorCode eErrorCode = EErrorCode.ErrorCode_Success;

        // Only warehouse items can be removed this way.
        GameItem gameItem = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].GetItemByUniqueID(itemUniqueId);

        if (gameItem == null)
        {
            eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
        }
        else if (iNum == gameItem.OwnAmount)
        {
            // Taking the whole amount removes the entry from the bag, zeroes its amount and drops
            // it from _PlayerAllItem.
            eErrorCode = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].RemoveItem(gameItem);

            if (eErrorCode == EErrorCode.ErrorCode_Success)
            {
                gameItem.OwnAmount = 0;
                DelItem(itemUniqueId);
            }
        }
        else if (iNum < gameItem.OwnAmount)
        {
            // Taking less only lowers the amount and leaves the entry in place. Example: 10 owned,
            // 3 taken, 7 left.
            gameItem.OwnAmount = gameItem.OwnAmount - iNum;
        }
        else
        {
            // Asking for more than is owned changes nothing.
            eErrorCode = EErrorCode.ErrorCode_GameItemNotEnough;
        }

        return eErrorCode;
    }

    public void addNewCar(string key, int iTableId)
    {
        // The lowest car table ID for iTableId is checked against the owned cars. An already owned
        // car is only logged, and the ID is still recorded.
        TableCarData data = TableInit.CarDataInfo.GetMinCarIdByTableId(iTableId);
        int iCarTableId = data._iCarTableId;
        if (_dicPlayerCar.ContainsKey(iCarTableId))
            CAppLogPrint.ErrorFormat("Server 将旧车作为新车添加了");

        List<int> states = null;
        // The list for a key is created on first use, and repeated IDs are ignored.
        if (!dicAddNewCar.TryGetValue(key, out states))
        {
            states = new List<int>();
            dicAddNewCar.Add(key, states);
        }
        if (!states.Contains(iTableId))
        {
            states.Add(iTableId);
        }
    }

    public void addOldCar(string key, int iTableId)
    {
        List<int> states = null;
        if (!dicAddOldCar.TryGetValue(key, out states))
        {
            states = new List<int>();
            dicAddOldCar.Add(key, states);
        }
        if (!states.Contains(iTableId))
        {
            states.Add(iTableId);
        }
    }

    /// <summary>
    /// 随机赛车
    /// </summary>
    /// <returns></returns>
    public CarItem RandomCarItem()
    {
        // A null or empty car map gives null.
        if (_dicPlayerCar == null || _dicPlayerCar.Count < 1)
            return null;
        List<CarItem> playerCars = _dicPlayerCar.Values.ToList();
        // The car is picked by taking a random number modulo the car count. Example: 3 cars and a
        // draw of 742 give index 1.
        int index = Utils.Random(0, 1000);
        index = index % playerCars.Count;
        return playerCars[index];
    }

    public bool CheckItemIsCanApply(int iTableId)
    {
        ItemBaseData baseData = TableInit.ItemsInfo[iTableId];
        if (baseData == null)
            return false;
        // Any blueprint passes. Other items pass only when the last GetEquipStrengthMaterialsId
        // run listed them.
        if (baseData._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
            return true;

        if (_materialsList.Contains(iTableId))
            return true;

        return false;
    }

    /// <summary>
    /// 检测当前物品在当前车辆是否能够被使用
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public int CheckShopItemIsCanApply(int iTableId, EShopType shopType = EShopType.Normal)
    {
        ItemBaseData baseData = TableInit.ItemsInfo[iTableId];
        if (baseData == null)
            return 0;

        if (baseData._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
        {
            // Returns the debris count of the first car that uses this blueprint. Top-level cars
            // are skipped.
            foreach (KeyValuePair<int, CarItem> carP in _dicPlayerCar) {
                if (carP.Value.IsTopLevel)
                    continue;
                if (carP.Value.CarDefineData._iDebirsId == baseData._ItemId)
                    return carP.Value.CarDefineData._iNeedDebirsCount;
            }
            return 0;
        }
        // Items that are not blueprints are matched against the needs recorded for the current
        // car.
        ulong playerCarUniqueId = ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID();
        if (_dic_materials.ContainsKey(playerCarUniqueId))
        {
            // List.Find on a struct list returns a default value with key 0 when nothing matches,
            // so the key is compared to tell a hit from a miss.
            sKeyValueInt result = _dic_materials[playerCarUniqueId].Find(a => a.key == baseData._ItemId);
            if (result.key == baseData._ItemId)
            {
                return result.value;
            }
            else if (shopType == EShopType.WharfPoint && baseData._ItemSort == EItem_Sort.EItem_Sort_VipGift)
            {
                // In the WharfPoint shop, a VIP gift counts as 1 when any material the current car
                // needs has the same quality.
                foreach (sKeyValueInt material in _dic_materials[playerCarUniqueId])
                {
                    ItemBaseData materialData = TableInit.ItemsInfo[material.key];
                    if (materialData != null && materialData._Quality == baseData._Quality)
                    {
                        return 1;
                    }
                }
            }
        }

        // 0 means the item has no use for the current car.
        return 0;
    }

    /// <summary>
    /// 装备物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="iType"></param>
    /// <param name="iIndex"></param>
    /// <param name="eFacadeSlot"></param>
    /// <param name="ePosType"></param>
    public EErrorCode OnEquipParts(ulong itemId, int iType, int iIndex, EEquipFacade_Slot eFacadeSlot, EApplique_PosType ePosType)
    {
        // iType picks the part: 0 is colour, 1 applique and 2 facade equipment. Any other value
        // changes nothing and returns Success.
        EErrorCode eErrorCode = EErrorCode.ErrorCode_Success;

        GameItem gameItem = GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, itemId);
        if (gameItem == null)
            eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
        else
        {
            // The warehouse item found by unique ID is used as a car.
            CarItem carItem = gameItem as CarItem;
            if (iType == 0)
            {
                //设置颜色
                if (!carItem.IsHaveCarColour(iIndex))
                    eErrorCode = EErrorCode.ErrorCode_NoHaveColour;
                else
                {
                    carItem.CurrentColorIndex = iIndex;
                }
            }
            else if (iType == 1)
            {
                //设置贴花
                int nAppqliue = carItem.GetCurrentAppliqueIDByPosType(ePosType);
                // iIndex 0 removes the applique at that position and requires one to be on. A
                // nonzero index must differ from the current one and must be owned.
                if (iIndex == 0)
                {//卸载贴花

                    if (nAppqliue == 0)
                    {
                        eErrorCode = EErrorCode.ErrorCode_NoHaveApplique;
                        return eErrorCode;
                    }

                }
                else
                {//装备贴花
                    if (nAppqliue == iIndex)
                    {
                        eErrorCode = EErrorCode.ErrorCode_HaveApplique;
                        return eErrorCode;
                    }

                    bool bIsHave = carItem.IsHaveCarAppliqueByPosType(ePosType, iIndex);

                    if (!bIsHave)
                    {
                        eErrorCode = EErrorCode.ErrorCode_NoHaveApplique;
                        return eErrorCode;
                    }

                }

                // This line is reached for both removal and equipping, so a removal sets the
                // position to 0.
                carItem.SetCurrentAppliqueID(ePosType, iIndex);
            }
            else if (iType == 2)
            {
                //设置门面装备
                if (iIndex == 0)
                {//卸载门面装备
                    int facade = carItem.GetFacadeWeaponIDBySlot(eFacadeSlot);
                    if (facade == 0)
                    {
                        eErrorCode = EErrorCode.ErrorCode_NoFacade;
                        return eErrorCode;
                    }

                    carItem.SetCurrentFacadeID(eFacadeSlot, 0);
                }
                else
                {//装备门面装备
                    if (!carItem.IsHaveCarFacadeEquip(eFacadeSlot, iIndex))
                    {
                        eErrorCode = EErrorCode.ErrorCode_NoFacade;
                        return eErrorCode;
                    }

                    FacadeWeapon tmpFacadeItem = carItem.GetCarFacadeWeaponInfo(eFacadeSlot, iIndex);
                    // A facade whose price is still above zero has not been unlocked, so it cannot
                    // be equipped.
                    if (tmpFacadeItem.iEconomicValue > 0)
                    {
                        eErrorCode = EErrorCode.ErrorCode_NotHaveUnLocked;
                        return eErrorCode;
                    }

                    carItem.SetCurrentFacadeID(eFacadeSlot, tmpFacadeItem.iFacadeId);
                }

                // Only the facade path refreshes the extra data and the cached attributes.
                carItem.UpateExtraData();
                carItem.CalculateAttribute(); //重新计算下赛车身上的属性，并缓存起来

            }
        }

        return eErrorCode;
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    /// <param name="useItemId">可用物品的Id eg:修复剂</param>
    /// <param name="iUseAmount">使用物品的个数</param>
    public EErrorCode OnUse(ulong useItemId/*使用物品的唯一ID*/, int iUseAmount/*使用物品的个数*/)
    {
        EErrorCode eErrorCode = EErrorCode.ErrorCode_Success; ;

        GameItem gameItem = GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, useItemId);
        if (gameItem == null)
            eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
        else
        {
            // CanUse is asked first, so UseItem runs only on a request it accepts.
            eErrorCode = gameItem.CanUse(iUseAmount);
            if (eErrorCode != EErrorCode.ErrorCode_Success)
                return eErrorCode;

            eErrorCode = gameItem.UseItem(iUseAmount);

            if (eErrorCode != EErrorCode.ErrorCode_Success)
                return eErrorCode;
            // gameItem.UseCount==-1 is unlimited 无限次使用
            if (gameItem.UseCount != -1)
                gameItem.UseCount = gameItem.UseCount + iUseAmount;
            // The used amount is then taken from the warehouse entry through
            // DelItemByItemUniqueId, which removes the entry when the whole amount is used.
            eErrorCode = DelItemByItemUniqueId(gameItem.UniqueID, iUseAmount);
            if (eErrorCode != EErrorCode.ErrorCode_Success)
            {
                CAppLogPrint.ErrorFormat(" OnUse is error when DelItem !!!");
            }
        }

        return eErrorCode;
    }

    /// <summary>
    /// 出售物品
    /// </summary>
    /// <param name="useItemId"></param>
    /// <param name="iUseAmount"></param>
    public EErrorCode OnSell(ulong useItemId, int iUseAmount)
    {

        EErrorCode eErrorCode = EErrorCode.ErrorCode_Success;

        // Amounts of 0 or less are refused before any lookup.
        if (iUseAmount <= 0)
            eErrorCode = EErrorCode.ErrorCode_SellItemCountIs0;
        else
        {
            GameItem gameItem = GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, useItemId);
            if (gameItem == null)
                eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
            else
            {
                PlayerAttriModel tmpModel = ModelManager.GetModel<PlayerAttriModel>();
                if (tmpModel == null)
                {
                    eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
                }
                else
                {
                    // Items whose table row forbids sale are refused.
                    if (gameItem.GetItemBaseData()._bCansell == false)
                    {
                        eErrorCode = EErrorCode.ErrorCode_NotCanSell;
                    }
                    else
                    {
                        // Removes the items, then pays the amount times the table price in gold
                        // coins.
                        eErrorCode = DelItemByItemUniqueId(gameItem.UniqueID, iUseAmount);
                        // Gold is paid only when the removal succeeds. Example: selling 4 at price
                        // 25 pays 100.
                        if (eErrorCode != EErrorCode.ErrorCode_Success)
                            CAppLogPrint.ErrorFormat(" OnSell is error when DelItem !!!");
                        else
                            tmpModel.AddMoney(EEconomic_Type.EconomicType_GoldCoin, iUseAmount * gameItem.GetItemBaseData()._iPrice);
                    }
                }
            }
        }
        return eErrorCode;
    }


    /// <summary>
    /// 解锁配件
    /// </summary>
    /// <param name="ulCarId"></param>
    /// <param name="iType"></param>
    /// <param name="iIndex"></param>
    /// <param name="eFacadeSlot"></param>
    /// <returns></returns>
    public EErrorCode OnUnlock(ulong ulCarId, int iType, int iIndex, EEquipFacade_Slot eFacadeSlot, EApplique_PosType ePosType)
    {
        EErrorCode eErrorCode = EErrorCode.ErrorCode_Success;

        GameItem gameItem = GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, ulCarId);
        if (gameItem == null)
            eErrorCode = EErrorCode.ErrorCode_GameItemIsNull;
        else
        {
            CarItem carItem = gameItem as CarItem;
            // Each part type follows the same steps. An owned part is refused, and a price of 0 or
            // less is also treated as already owned. Otherwise the money is checked and spent,
            // then the part is unlocked and the car's extra data refreshed.
            if (iType == 0)
            {
                //解锁颜色
                if (carItem.IsHaveCarColour(iIndex))
                    eErrorCode = EErrorCode.ErrorCode_HaveColour;
                else
                {
                    ColourInfo info = carItem.GetCarColourInfo(iIndex);
                    if (info.iEconomicValue <= 0)
                        eErrorCode = EErrorCode.ErrorCode_HaveColour;
                    else
                    {
                        if (!ModelManager.GetModel<PlayerAttriModel>().CheckMoney(info.eEconomicType, info.iEconomicValue))
                            eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                        else
                        {
                            if (!ModelManager.GetModel<PlayerAttriModel>().SubMoney(info.eEconomicType, info.iEconomicValue))
                                eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                            else
                            {
                                carItem.UnLockedCarColour(iIndex);
                                carItem.UpateExtraData();
                            }
                        }
                    }

                }
            }
            else if (iType == 1)
            {
                //解锁贴花
                if (carItem.IsHaveCarAppliqueByPosType(ePosType, iIndex))
                    eErrorCode = EErrorCode.ErrorCode_HaveApplique;
                else
                {
                    CApplique info = carItem.GetCarAppliqueInfo(ePosType, iIndex);
                    if (info.iEconomicValue <= 0)
                        eErrorCode = EErrorCode.ErrorCode_HaveApplique;
                    else
                    {
                        if (!ModelManager.GetModel<PlayerAttriModel>().CheckMoney(info.eEconomicType, info.iEconomicValue))
                            eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                        else
                        {
                            if (!ModelManager.GetModel<PlayerAttriModel>().SubMoney(info.eEconomicType, info.iEconomicValue))
                                eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                            else
                            {
                                carItem.UnLockedCarApplique(ePosType, iIndex);
                                carItem.UpateExtraData();
                            }
                        }
                    }
                }
            }
            else if (iType == 2)
            {
                //解锁门面装备
                if (carItem.IsHaveCarFacadeEquip(eFacadeSlot, iIndex))
                    return EErrorCode.ErrorCode_HaveFacade;
                else
                {
                    FacadeWeapon info = carItem.GetCarFacadeWeaponInfo(eFacadeSlot, iIndex);
                    if (info.iEconomicValue <= 0)
                        eErrorCode = EErrorCode.ErrorCode_HaveFacade;
                    else
                    {
                        if (!ModelManager.GetModel<PlayerAttriModel>().CheckMoney(info.eEconomicType, info.iEconomicValue))
                            eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                        else
                        {
                            if (!ModelManager.GetModel<PlayerAttriModel>().SubMoney(info.eEconomicType, info.iEconomicValue))
                                eErrorCode = EErrorCode.ErrorCode_GoldNotEnough;
                            else
                            {
                                // The facade unlock can still fail at this point, and it returns
                                // its own error code.
                                if (!carItem.UnLockedCarFacadeWeapon(eFacadeSlot, iIndex))
                                    return EErrorCode.ErrorCode_UnLockedFacadeFailed;
                                carItem.UpateExtraData();
                            }
                        }
                    }
                }
            }
        }

        return eErrorCode;
    }
    /// <summary>
    /// 获取物品
    /// </summary>
    /// <param name="ebagType"></param>
    /// <param name="uItemID"></param>
    public GameItem GetItemByBagTypeAndUniqueID(EGameBag_Type ebagType, ulong uItemID)
    {
        // An invalid bag type gives null instead of indexing _bagList.
        if (!CheckBagType(ebagType)) return null;

        return _bagList[(int)ebagType].GetItemByUniqueID(uItemID);
    }

    /// <summary>
    /// 根据物品的uiqueId 找到具体的物品
    /// </summary>
    /// <param name="uItemID"></param>
    /// <returns></returns>
    public GameItem GetItemByUniqueID(ulong uItemID)
    {
        GameItem gameItem = null;

        // Searches every bag at once through _PlayerAllItem; an unknown ID gives null.
        if (_PlayerAllItem.ContainsKey(uItemID))
        {
            _PlayerAllItem.TryGetValue(uItemID, out gameItem);
        }

        return gameItem;
    }

    /// <summary>
    /// 根据物品的tableid 找到具体的物品
    /// </summary>
    /// <param name="ebagType"></param>
    /// <param name="iTableid"></param>
    /// <returns></returns>
    public GameItem GetItemByTableId(EGameBag_Type ebagType, int iTableid)
    {
        if (!CheckBagType(ebagType)) return null;

        return _bagList[(int)ebagType].GetItemByTableId(iTableid);
    }

    public Dictionary<ulong, GameItem> GetItemWarpByBagCategory(EGameBag_Category eCategoryType)
    {
        // Only warehouse items are grouped by category.
        Dictionary<ulong, GameItem> dic = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].GetItemWarpByBagCategory(eCategoryType);

        //排序
        List<KeyValuePair<ulong, GameItem>> list = new List<KeyValuePair<ulong, GameItem>>(dic);
        // 按品阶排序  
        list.Sort(GetOrderComparer(GameBagManagerModel.EOrderType.OrderType_QualityPriority));

        // The sorted order is ascending: lower quality comes first, then the tie-breaks of
        // QualityPriorityComparer.
        dic.Clear();

        // 排序后相应交换字典里的元素,这样字典就是排序后的字典  
        foreach (KeyValuePair<ulong, GameItem> kv in list)
        {
            dic.Add(kv.Key, kv.Value);
        }
        return dic;
    }

    /// <summary>
    /// 根据物品类型获取物品
    /// 注意无指定 是全返回 每次都在内存里创建 不使用 不要一直调用
    /// </summary>
    /// <param name="eItemSort"></param>
    /// <param name="bContainEquipped"></param>
    /// <returns></returns>
    public Dictionary<ulong, GameItem> GetItemDicByItemSolt(EItem_Sort eItemSort, bool bContainEquipped = true)
    {
        Dictionary<ulong, GameItem> dic = null;
        // With equipped items included, a new dictionary is built from _PlayerAllItem; otherwise
        // the warehouse's own grouping by sort is returned.
        if (bContainEquipped)
        {
            dic = new Dictionary<ulong, GameItem>();
            foreach (KeyValuePair<ulong, GameItem> item in _PlayerAllItem)
            {
                if (item.Value.GetItemSort() == eItemSort)
                    dic.Add(item.Key, item.Value);
            }
        }
        else
        {
            dic = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].GetItemWarpByItemSort(eItemSort);
        }

        return dic;
    }

    /// <summary>
    /// 根据物品类型和赛车信息获取指定部位物品列表
    /// 注意无指定 是全返回 每次都在内存里创建 不使用 不要一直调用
    /// </summary>
    public Dictionary<ulong, GameItem> GetEquipDicBySpecifyCarAndItemSortAndEquipSlot(CarItem carItem, EItem_Sort eItemSort, EEquip_Slot eslot, bool bisOnlyEquip = true)
    {
        Dictionary<ulong, GameItem> dic = new Dictionary<ulong, GameItem>();
        if (carItem == null)
            return dic;

        // First comes the item in the car's slot, taken from the equip bag when the slot holds a
        // nonzero unique ID.
        if (carItem.DicEquipSlot.ContainsKey(eslot))
        {
            ulong equipUniqueId = 0;
            carItem.DicEquipSlot.TryGetValue(eslot, out equipUniqueId);
            if (equipUniqueId > 0)
                dic.Add(equipUniqueId, GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Equip, equipUniqueId));
        }
        // Then, when asked, warehouse equipment of that sort whose related slot matches eslot is
        // added.
        if (!bisOnlyEquip)
        {
            Dictionary<ulong, GameItem> tmpDic = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].GetItemWarpByItemSort(eItemSort);
            foreach (KeyValuePair<ulong, GameItem> item in tmpDic)
            {
                if (item.Value.GetItemSort() == eItemSort)
                {
                    EquipItem tmpEquipItem = item.Value as EquipItem;
                    if (tmpEquipItem != null)
                    {
                        if (tmpEquipItem.EquipmentDefineData._eRelatedSlot == eslot)
                            dic.Add(item.Key, item.Value);
                    }
                }
            }
        }

        return dic;
    }

    /// <summary>
    /// 根据物品类型和赛车信息获取物品容器
    /// 注意无指定 是全返回 每次都在内存里创建 不使用 不要一直调用
    /// </summary>
    /// <param name="carItem"></param>
    /// <param name="eItemSort">物品类型</param>
    /// <param name="bisOnlyEquip">只取已装载的</param>
    public Dictionary<ulong, GameItem> GetEquipDicBySpecifyCarAndItemSort(CarItem carItem, EItem_Sort eItemSort, bool bisOnlyEquip = true)
    {
        Dictionary<ulong, GameItem> dic = new Dictionary<ulong, GameItem>();
        if (carItem == null)
            return dic;
        // Every slot with a nonzero unique ID adds its equipped item. With bisOnlyEquip false, all
        // warehouse equipment of the sort is added as well, whatever its slot.
        foreach (KeyValuePair<EEquip_Slot, ulong> item in carItem.DicEquipSlot)
        {
            if (item.Value > 0)
                dic.Add(item.Value, GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Equip, item.Value));
        }
        if (!bisOnlyEquip)
        {
            Dictionary<ulong, GameItem> tmpDic = _bagList[(int)EGameBag_Type.EGameBagType_Warehouse].GetItemWarpByItemSort(eItemSort);
            foreach (KeyValuePair<ulong, GameItem> item in tmpDic)
            {
                if (item.Value.GetItemSort() == eItemSort)
                {
                    EquipItem tmpEquipItem = item.Value as EquipItem;
                    if (tmpEquipItem != null)
                    {
                        dic.Add(item.Key, item.Value);
                    }
                }
            }
        }

        return dic;
    }
    /// <summary>
    /// 通过传进来的TableID查找玩家列表里是否有这辆车 没有返回false 有返回true
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public bool CheckPlayerCarByTableId(int iTableId)
    {
        if (_dicPlayerCar.ContainsKey(iTableId))
            return true;

        return false;
    }

    public bool TryGetPlayerByTableId(int iTableId, out CarItem carItem)
    {
        // carItem is null whenever false is returned.
        carItem = null;
        if (_dicPlayerCar.ContainsKey(iTableId))
        {
            carItem = _dicPlayerCar[iTableId];
            return true;
        }
        return false;
    }

    public CarItem[] GetCarList()
    {
        int iCount = GetPlayerCarCount();
        // The array size and the fill both come from _dicPlayerCar, so they always match.
        CarItem[] automobiles = new CarItem[iCount];
        int index = 0;
        foreach (KeyValuePair<int, CarItem> kv in _dicPlayerCar)
        {
            automobiles[index++] = (kv.Value);
        }

        return automobiles;
    }

    public int GetSortIndex(int iTableId)
    {
        // A linear search of the display order. A car not in it gives 0, the same value as the
        // first position.
        foreach (KeyValuePair<int, int> kv in _dicShowCarSort)
        {
            if (kv.Value == iTableId)
                return kv.Key;
        }
        return 0;
    }

    public bool SortPlayerCar()
    {
        _dicShowCarSort.Clear();
        List<int> listNoHave = new List<int>();
        // _listHaveCar is replaced on each run, and CheckCanShowRedDot reads its sorted order.
        _listHaveCar = new List<int>();
        List<int> listNoHaveMaterial = new List<int>();
        List<int> listNotOpenYet = new List<int>();
        // Each car-table entry goes into the first group it fits, tested in this order: buildable
        // but not owned, owned, has materials but not owned, not yet reached. An entry matching
        // none of them is left out of the display order.
        for (int i = 0, count = TableInit.CarDataInfo.GetCarCount(); i < count; i++)
        {
            int id = TableInit.CarDataInfo.GetOriCarIdByIndex(i);
            CarItem item = null;
            if (GlobalUI.CheckCarIsCanComb(id) == EPlayerCarStatus.CanCombCar && !TryGetPlayerByTableId(id, out item))
                listNoHave.Add(id);

            else if (TryGetPlayerByTableId(id, out item))
                _listHaveCar.Add(id);

            else if (GlobalUI.CheckCarIsCanComb(id) == EPlayerCarStatus.HasMaterial && !TryGetPlayerByTableId(id, out item))
                listNoHaveMaterial.Add(id);

            else if (GlobalUI.CheckCarIsCanComb(id) == EPlayerCarStatus.NotYetReached && !TryGetPlayerByTableId(id, out item))
                listNotOpenYet.Add(id);
        }

        // Owned cars sort by SortHaveCar and cars with materials by SortHaveMaterial; the other
        // two groups use the table's order.
        listNoHave.Sort(TableInit.CarDataInfo.SortByOrder);
        _listHaveCar.Sort(SortHaveCar);
        listNoHaveMaterial.Sort(SortHaveMaterial);
        listNotOpenYet.Sort(TableInit.CarDataInfo.SortByOrder);
        // The groups are laid out back to back. Example: 2 buildable cars and 3 owned put the
        // owned cars at positions 2, 3 and 4.
        int nextPosition = 0;
        nextPosition = AddCarId(listNoHave, nextPosition);
        nextPosition = AddCarId(_listHaveCar, nextPosition);
        nextPosition = AddCarId(listNoHaveMaterial, nextPosition);
        nextPosition = AddCarId(listNotOpenYet, nextPosition);
        return true;
    }

    public int GetNeedMaterialNumbyDebirsTableId(int TableId)
    {
        foreach (int i in _dicShowCarSort.Values)
        {
            TableCarData data = TableInit.CarDataInfo[i];
            // Finds the first displayed car whose debris has this table ID.
            if (data != null && data._iDebirsId == TableId)
            {
                CarItem item = null;
                if (TryGetPlayerByTableId(i, out item))
                {
                    // -1 when the owned car has IsTopLevel set.
                    if (item.IsTopLevel)
                        return -1;

                    // For an owned car, the amount is read from the car-table entry one quality
                    // above it.
                    int tableId = TableInit.CarDataInfo.GetTableIdByTableIdAndQulity(i, (int)(item.GetItemQuality()) + 1);
                    data = TableInit.CarDataInfo[tableId];
                    if (data != null)
                        return data._iNeedDebirsCount;
                }

                // A car not owned uses its own row's debris amount.
                return data._iNeedDebirsCount;
            }
        }
        // 0 when no displayed car uses this debris.
        return 0;
    }

    public bool CheckCanShowRedDot(int iTableId)
    {
        // IndexOf gives -1 for a car not in the owned list, which is below any limit of 0 or more,
        // so it returns true. Example: with ShowRedDotCarNum 5, positions 0 to 4 show and 5 onward
        // do not.
        int index = _listHaveCar.IndexOf(iTableId);
        int constantNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ShowRedDotCarNum);
        if (index < constantNum)
            return true;

        return false;
    }

    public List<int> GetAllUnLockCar()
    {
        List<int> list = new List<int>();
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        foreach (KeyValuePair<int, CarItem> item in _dicPlayerCar)
        {
            // Skips locked cars and the current car, and lists each remaining car by its lowest
            // table ID. A car without that table entry is left out.
            if (item.Value.IsLocked(false))
                continue;
            if (item.Value.UniqueID == model.GetCurrentCarUniqueID())
                continue;
            TableCarData data = TableInit.CarDataInfo.GetMinCarIdByTableId(item.Value.GetItemTableId());
            if (data == null)
                continue;

            list.Add(data._iCarTableId);
        }
        return list;
    }
    /// <summary>
    /// 进行结果排序
    /// </summary>
    public int SortHaveCar(int tableId1, int tableId2)
    {
        ItemBaseData baseInfo1 = TableInit.ItemsInfo[tableId1];
        ItemBaseData baseInfo2 = TableInit.ItemsInfo[tableId2];
        // Higher _iTire comes first, then higher GetZHScorePoint, then higher _iOrder. Example:
        // with equal tire, scores 800 and 650 put the 800 car first.
        if (baseInfo1._iTire > baseInfo2._iTire)
            return -1;
        if (baseInfo1._iTire < baseInfo2._iTire)
            return 1;

        CarItem item1 = null;
        CarItem item2 = null;
        // Both IDs come from the owned group, so both lookups are expected to find a car.
        TryGetPlayerByTableId(tableId1, out item1);
        TryGetPlayerByTableId(tableId2, out item2);
        int item1PRNum = item1.GetZHScorePoint();
        int item2PRNum = item2.GetZHScorePoint();
        if (item1PRNum > item2PRNum)
            return -1;
        if (item1PRNum < item2PRNum)
            return 1;

        TableCarData data1 = TableInit.CarDataInfo[tableId1];
        TableCarData data2 = TableInit.CarDataInfo[tableId2];
        return data2._iOrder.CompareTo(data1._iOrder);
    }

    /// <summary>
    /// 先按材料大小排序 根据材料排序品阶
    /// </summary>
    public int SortHaveMaterial(int tableId1, int tableId2)
    {
        TableCarData data1 = TableInit.CarDataInfo[tableId1];
        TableCarData data2 = TableInit.CarDataInfo[tableId2];
        // Both cars come from the has-material group, so each is expected to have its debris in
        // the warehouse.
        GameItem item1 = GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, data1._iDebirsId);
        GameItem item2 = GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, data2._iDebirsId);
        // More debris held comes first; equal amounts fall back to higher _iOrder first.
        if (item1.OwnAmount > item2.OwnAmount)
            return -1;
        if (item1.OwnAmount < item2.OwnAmount)
            return 1;

        return data2._iOrder.CompareTo(data1._iOrder);
    }

    private int AddCarId(List<int> list, int count)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Writes consecutive positions starting at count and returns the next free one.
            // Example: 3 IDs starting at 2 fill 2, 3 and 4 and return 5.
            _dicShowCarSort.Add(count, list[i]);
            count++;
        }

        return count;
    }

    //****************************private method*********************************//

    /// <summary>
    /// 检测背包类型
    /// </summary>
    /// <param name="ebagType"></param>
    /// <returns></returns>
    private bool CheckBagType(EGameBag_Type ebagType)
    {
        // Max is excluded because InitModelData creates bags only for values below it.
        if (ebagType >= EGameBag_Type.EGameBagType_Warehouse && ebagType < EGameBag_Type.EGameBagType_Max)
            return true;

        return false;
    }

    /// <summary>
    /// 添加新物品
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private bool AddAllItem(GameItem item)
    {
        // An ID already present is left as it is, and false is returned.
        if (!_PlayerAllItem.ContainsKey(item.UniqueID))
        {
            _PlayerAllItem.Add(item.UniqueID, item);
            return true;
        }

        return false;
    }

    private void DelItem(ulong uItemId)
    {
        _PlayerAllItem.Remove(uItemId);
    }

    // 排序策略的工厂方法  
    private IComparer<KeyValuePair<ulong, GameItem>> GetOrderComparer(EOrderType orderType)
    {
        // Only QualityPriority is mapped; any other value gives null.
        switch (orderType)
        {
            case EOrderType.OrderType_QualityPriority:
                return new QualityPriorityComparer();
        }
        return null;
    }
    /// <summary>
    /// 枚举：排序类型  
    /// </summary>
    private enum EOrderType
    {
        OrderType_QualityPriority = 0,  // 以品阶排序  
    }
    /// <summary>  
    /// 排序类：以品阶排序 UP  
    /// </summary>  
    private class QualityPriorityComparer : IComparer<KeyValuePair<ulong, GameItem>>
    {
        /// <summary>  
        /// 比较两个值的大小  
        /// </summary>  
        /// <param name="x"></param>  
        /// <param name="y"></param>  
        /// <returns></returns>  
        public int Compare(KeyValuePair<ulong, GameItem> x, KeyValuePair<ulong, GameItem> y)
        {
            // Sorts ascending, lower quality first. Within one quality, equipment and facade
            // equipment compare by _Enchantlvl, lower first, then by table ID; other items by
            // table ID alone. Example: two T2 parts with enchant 1 and 3 put the level 1 part
            // first.
            if (x.Value.GetItemQuality() > y.Value.GetItemQuality())
                return 1;
            if (x.Value.GetItemQuality() < y.Value.GetItemQuality())
                return -1;
            else
            {
                //T级相同 进行界定 
                if (x.Value.GetItemSort() == EItem_Sort.EItem_Sort_Equip || x.Value.GetItemSort() == EItem_Sort.EItem_Sort_EquipFacade)
                {
                    EquipItem equipX = x.Value as EquipItem;
                    EquipItem equipY = y.Value as EquipItem;

                    if (equipX._Enchantlvl > equipY._Enchantlvl)
                        return 1;
                    else if (equipX._Enchantlvl < equipY._Enchantlvl)
                        return -1;
                    else
                        return x.Value.GetItemTableId().CompareTo(y.Value.GetItemTableId());
                }
                else
                {
                    return x.Value.GetItemTableId().CompareTo(y.Value.GetItemTableId());
                }

            }
        }
    }
}
