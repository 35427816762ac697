/*
 * Game items are stored as key-value records through the DBObject base. Item-specific behaviour
 * comes from a template row in TableInit.ItemsInfo and from the builder, use and forge logic
 * objects held by that row. Loading runs LoaderDBData, then InitItem to bind the template, then
 * InitExtraData to decode the extra-data string, then OnUpdatetem so subclasses recompute derived
 * values; the template must be bound first because every extra-data call goes through it. Server
 * updates arrive through UpdateItemFromWeb, which patches fields, writes them back when OwnerType
 * is 0 and refreshes bag data. EquipItem adds strengthening and advancement checks and a
 * quick-strengthen cost planner, DebrisItem binds a debris row, and BaseLogic_ItemBuilder is the
 * default builder logic plus a loader for four builders.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds one item stack: cached copies of its record fields, the bound template, and an owner type
/// that decides whether server updates are saved locally.
/// </summary>
public class GameItem : DBObject
{
	public GameItem()
	{
        // Both models are fetched once and cached; EquipItem's quick-strengthen planner reads them
        // through these properties.
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
	}

    public GameBagManagerModel bagModel { get; private set; }
    public PlayerAttriModel playerModel { get; private set; }

    public override EModuleDB_Type GetDBType()
	{
		return EModuleDB_Type.Item;
	}
	
	/// <summary>
	/// Copies stored fields into the cached members. Flags are stored as integers and only the
	/// value 1 reads as true, so 0 or any other number gives false. The table id and extra data are
	/// not read here; LoadFromDB handles them.
	/// </summary>
	public override bool InitDBData()
	{
        _iRelatedType = GetDataI(EItemDBKey.ItemDBKey_RelatedType.ToString());
        _ulRelatedID = GetDataUL(EItemDBKey.ItemDBKey_RelatedID.ToString());
        _Amount = GetDataI(EItemDBKey.ItemDBKey_Amount.ToString());
        _isBound = GetDataI(EItemDBKey.ItemDBKey_Bound.ToString()) == 1 ? true : false;
        _isOutofTime = GetDataI(EItemDBKey.ItemDBKey_IsOutDate.ToString()) == 1 ? true : false;
        _uEndTime = GetDataUI(EItemDBKey.ItemDBKey_EndTime.ToString());
		return true;
	}
	
	/// <summary>
	/// Writes every cached field back to the record, including the template's table id and a fresh
	/// serialization of the extra data, so a template must be bound before this runs. It only
	/// updates the record; UpdateItemFromWeb pairs it with SaveData to persist.
	/// </summary>
	public override bool InjectDBData()
	{
        UpdateData(EItemDBKey.ItemDBKey_RelatedType.ToString(), _iRelatedType);
        UpdateData(EItemDBKey.ItemDBKey_RelatedID.ToString(), _ulRelatedID);
        UpdateData(EItemDBKey.ItemDBKey_TableId.ToString(), m_basedata._ItemId);

        UpdateData(EItemDBKey.ItemDBKey_Amount.ToString(), _Amount);
        UpdateData(EItemDBKey.ItemDBKey_Bound.ToString(), _isBound ? 1 : 0);
        UpdateData(EItemDBKey.ItemDBKey_IsOutDate.ToString(), _isOutofTime ? 1 : 0);
        UpdateData(EItemDBKey.ItemDBKey_EndTime.ToString(), _uEndTime);
        UpateExtraData();

		return true;
	}
	
	/// <summary>
	/// Returns false at the first failing step, leaving the unique id and whatever was loaded so
	/// far in place; OnUpdatetem runs only when all three steps succeed.
	/// </summary>
	public bool LoadFromDB(ulong ulUniqueID)
	{
		_ulUniqueID = ulUniqueID;
		
		if (!LoaderDBData(ulUniqueID))
		{
			return false;
		}
		
        int iItemTableID = GetDataI(EItemDBKey.ItemDBKey_TableId.ToString());
		
		if (!InitItem(iItemTableID))
		{
            return false;
		}

        string strExtraData = GetDataS(EItemDBKey.ItemDBKey_ExtraData.ToString());
        if (!InitExtraData(strExtraData))
		{
			return false;
		}		
		
		OnUpdatetem();

		return true;
	}

    /// <summary>
    /// Serializes through the template's builder logic; with no template or builder this writes an
    /// empty string.
    /// </summary>
    public void UpateExtraData()
    {
        string strExtraData = SerializeExtraData();
        UpdateData(EItemDBKey.ItemDBKey_ExtraData.ToString(), strExtraData);
    }

    public void UpateTableId()
    {
        UpdateData(EItemDBKey.ItemDBKey_TableId.ToString(), m_basedata._ItemId);
    }

	/// <summary>
	/// A missing row logs an error and fails, and the field is still assigned, so it becomes null
	/// and later delegating calls take their null-template branches.
	/// </summary>
	public virtual bool InitItem(int iTableId)
	{
		m_basedata = TableInit.ItemsInfo[iTableId];
		if (m_basedata == null)
		{
			CAppLogPrint.ErrorFormat("gameitem InitItem is error  gameitemUniqueID{0}, tplId{1}", UniqueID, iTableId);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unlike InitItem, a missing row leaves the current template untouched and logs nothing.
	/// </summary>
	public virtual bool ResetTpl(int iTableId)
	{
        ItemBaseData newBaseData = TableInit.ItemsInfo[iTableId];
		if (newBaseData == null)
		{
			return false;
		}

		m_basedata = newBaseData;

		return true;
	}

	/// <summary>
	/// The result of InitExtraData is dropped, so a string the builder rejects is not reported
	/// here.
	/// </summary>
	public virtual void UpdateExtraFromWeb(string str)
	{
		InitExtraData(str);
	}

	/// <summary>
	/// Base items score 0; EquipItem returns its computed pref.
	/// </summary>
	public virtual int GetZHScorePoint()
	{
		return 0;
	}

	public EItem_Sort GetItemSort()
	{
		return m_basedata._ItemSort;
	}

	public EItem_Quality GetItemQuality()
	{
		return m_basedata._Quality;
	}

    public int GetItemTableId()
    {
        return m_basedata._ItemId;
    }

    /// <summary>
    /// Precondition: the car table must hold an entry for this item's table id, since the lookup
    /// result is dereferenced directly.
    /// </summary>
    public int GetCarMinTableId()
    {
        return TableInit.CarDataInfo.GetMinCarIdByTableId(m_basedata._ItemId)._iCarTableId;
    }

	public ItemBaseData GetItemBaseData()
	{
		return m_basedata;
	}
	
	/// <summary>
	/// Applies a server attribute map. Keys that are not item fields are skipped, every other key
	/// is parsed as an EItemDBKey name (Enum.Parse throws for any other name), and only changed
	/// values are assigned. Bound and out-of-date flags are accepted but ignored. Fields are set
	/// directly rather than through the property setters, so the record is rewritten only in the
	/// OwnerType 0 branch below.
	/// </summary>
	public void UpdateItemFromWeb(RecvMessage mes)
	{
		Dictionary<string, string> dicAttri = mes.GetDataA();
		
		foreach (KeyValuePair<string, string> pair in dicAttri)
		{
			if(!IsItemAttri(pair.Key))
			{
				continue;
			}
			
			EItemDBKey key = (EItemDBKey)System.Enum.Parse(typeof(EItemDBKey), pair.Key);
			switch (key)
			{
                case EItemDBKey.ItemDBKey_RelatedType:
                    {
                        if (_iRelatedType != Utils.ToInt32(pair.Value))
                        {
                            this._iRelatedType = Utils.ToInt32(pair.Value);
                        }
                    }
                    break;
                case EItemDBKey.ItemDBKey_Amount:
                    {
                        if (_Amount != Utils.ToInt32(pair.Value))
                        {
                            this._Amount = Utils.ToInt32(pair.Value);
                        }
                    }
                    break;
				case EItemDBKey.ItemDBKey_Bound:
					break;
                case EItemDBKey.ItemDBKey_EndTime:
                    {
                        // EndTime is compared as an int and stored back as a uint; the string
                        // "3600" gives 3600 both ways, while a negative string would wrap to a
                        // large uint.
                        if ((int)_uEndTime != Utils.ToInt32(pair.Value))
                        {
                            this._uEndTime = (uint)Utils.ToInt32(pair.Value);
                        }
                    }
                    break;
                case EItemDBKey.ItemDBKey_ExtraData:
                    {
                        // Re-serializing the current state gives an equality check, so the builder
                        // re-decodes only when the server string actually differs.
                        string str = SerializeExtraData();
                        if (str != pair.Value)
                        {
                            UpdateExtraFromWeb(pair.Value);
                        }
                    }
                    break;
				case EItemDBKey.ItemDBKey_IsOutDate:
					break;
				case EItemDBKey.ItemDBKey_RelatedID:
                    {
                        if (_ulRelatedID != Convert.ToUInt64(pair.Value))
                        {
                            _ulRelatedID = Convert.ToUInt64(pair.Value);
                        }
                    }
                    break;
                case EItemDBKey.ItemDBKey_TableId:
                    {
                        // A different table id rebinds the template through ResetTpl, which for
                        // EquipItem also clears strengthening progress; if the new id has no row,
                        // the old template stays.
                        if (m_basedata._ItemId != Utils.ToInt32(pair.Value))
                        {
                            ResetTpl(Utils.ToInt32(pair.Value));
                        }
                    }
					break;
			}
		}
		
		//拷贝数据库
		if(OwnerType == 0)
        {
            // Only owner type 0 writes the patched fields into the record and saves; other owner
            // types keep the changes in memory.
            InjectDBData();
            SaveData();
		}
		
		//特殊逻辑处理 不用update车的原因是车库需要全部刷一遍 效率不高
		if(m_basedata._ItemSort ==  EItem_Sort.EItem_Sort_Car)
		{
			CarItem item = this as CarItem;
			if (item != null)
			{
			}
		}
        else if (m_basedata._ItemSort == EItem_Sort.EItem_Sort_Equip)
        {
            EquipItem item = this as EquipItem;
            if (item != null)
            {
                ModelManager.GetModel<GameBagManagerModel>().GetEquipStrengthMaterialsId();
                CarItem targetCar = item.GetRelatedCar();
                if (targetCar != null)
                {
                }
            }
        }
        else if (m_basedata._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
        {
            //在此更新的玩家改装车布局
            ModelManager.GetModel<GameBagManagerModel>().SortPlayerCar();
        }

		// Runs after saving so subclass values such as equip pref reflect the patched data.
		OnUpdatetem();
	}
	
	//重载逻辑
	protected virtual void OnUpdatetem()
	{
	
	}
	
	/// <summary>
	/// Rejects the message keys listed here, which are not item record fields; any other key is
	/// treated as an EItemDBKey name by the caller.
	/// </summary>
	private bool IsItemAttri(string str)
	{
		if(str == "Id")
			return false;
		if(str == "deputyAttr")
			return false;		
		if(str == "OperateType")
			return false;		
		if(str == "PointOrReason")
			return false;		
		if(str == "Cost")
			return false;		
		if(str == "MoneyType")
			return false;		
		if(str == "Perfor")
			return false;		
		if(str == "SpareList_0")
			return false;		
		if(str == "SpareList_1")
			return false;		 		
		if(str == "SpareList_2")
			return false;		
		if(str == "SpareList_3")
			return false;		
		if(str == "SpareList_4")
			return false;		
		
		return true;
	}
	/// <summary>
	/// These four wrappers defer to the template's builder logic and return false or an empty
	/// string when no template or builder is bound, so they only do real work after InitItem.
	/// </summary>
	public bool InitExtraData()
	{
		if (m_basedata == null || m_basedata._IBuilderLogic == null)
		{
			return false;
		}

		return m_basedata._IBuilderLogic.InitExtraData(this);
	}
		
	public bool InitExtraData(string strExt)
	{
		if (m_basedata == null || m_basedata._IBuilderLogic == null)
		{
			return false;
		}

		return m_basedata._IBuilderLogic.InitExtraData(this, strExt);
	}
	
	public string SerializeExtraData()
	{
		if (m_basedata == null || m_basedata._IBuilderLogic == null)
		{
			return string.Empty;
		}
		
		return m_basedata._IBuilderLogic.SerializeExtraData(this);
	}
	
	public bool CheckIdentity(GameItem item)
	{
		if (m_basedata == null || m_basedata._IBuilderLogic == null)
		{
			return false;
		}

		return m_basedata._IBuilderLogic.CheckIdentity(this, item);
	}

	/// <summary>
	/// The use and forge wrappers report ErrorCode_TplNull, or false for the preview, when the
	/// template or its logic object is missing.
	/// </summary>
	public EErrorCode CanUse(int iUseAmount)
	{
		if (m_basedata == null || m_basedata._IUseLogic == null)
		{
			return EErrorCode.ErrorCode_TplNull;
		}

		return m_basedata._IUseLogic.CanUse(this, iUseAmount);
	}
	
	public EErrorCode UseItem(int iUseAmount)
	{
		if (m_basedata == null || m_basedata._IUseLogic == null)
		{
			return EErrorCode.ErrorCode_TplNull;
		}

		return m_basedata._IUseLogic.UseItem(this, iUseAmount);
	}
	
	/// <summary>
	/// The forge logic comes from this item's template, but it operates on the item passed in, not
	/// on this one.
	/// </summary>
	public EErrorCode ForgeConfirm(GameItem item,  ForgeParamInterface param)
	{
		if (m_basedata == null || m_basedata._IForgeLogic == null)
		{
			return EErrorCode.ErrorCode_TplNull;
		}

		return m_basedata._IForgeLogic.ConfirmCompound(item, param);
	}
	
	public bool ForgePreview(GameItem item, ForgeParamInterface param)
	{
		if (m_basedata == null || m_basedata._IForgeLogic == null)
		{
			return false;
		}

		return m_basedata._IForgeLogic.PerviewCompound(item, param);
	}


	public ulong UniqueID
	{
		get
		{
			return _ulUniqueID;
		}

		set
		{
			_ulUniqueID = value;
		}
	}
	
	
	/// <summary>
	/// The setters of RelatedType, RelatedID and OwnAmount copy the new value into the record
	/// through UpdateData at once; SaveData is still needed to persist it.
	/// </summary>
	public int RelatedType
	{
		get
		{
			return _iRelatedType;
		}

		set
		{
            _iRelatedType = value;
            UpdateData(EItemDBKey.ItemDBKey_RelatedType.ToString(), _iRelatedType);
		}
	}
	
	public ulong RelatedID
	{
		get
		{
			return _ulRelatedID;
		}

		set
		{
            _ulRelatedID = value;
            UpdateData(EItemDBKey.ItemDBKey_RelatedID.ToString(), _ulRelatedID);
        }
	}
	
	public int OwnAmount
	{
		get
		{
			return _Amount;
		}

		set
		{
			_Amount = value;
            UpdateData(EItemDBKey.ItemDBKey_Amount.ToString(), _Amount);
		}
	}

    /// <summary>
    /// Reads -1 when the item has no consume table row, whatever count is stored; setting it
    /// re-serializes the extra data into the record.
    /// </summary>
    public int UseCount
    {
        get
        {
            Table_ConsumeItemData consumeData = TableInit.ConsumeItemData[GetItemTableId()];
            if (consumeData == null)
            {
                return -1;
            }

            return _iUseCount;
        }
        set
        {
            _iUseCount = value;
            UpateExtraData();
        }
    }

    /// <summary>
    /// Returns -1 for items without a consume row, and the table's use limit otherwise.
    /// </summary>
    public int GetUseMaxCount()
    {
        Table_ConsumeItemData consumeData = TableInit.ConsumeItemData[GetItemTableId()];
        if (consumeData == null)
        {
            return -1;
        }

        return consumeData._iUseLimit;
    }
    
    /// <summary>
    /// Sets the count without re-serializing extra data, unlike the UseCount setter.
    /// </summary>
    public void InitUseCount(int iValue)
    {
        _iUseCount = iValue;
    }
    
    /// <summary>
    /// In this code only the value 0 is tested, in UpdateItemFromWeb, where it enables local
    /// saving.
    /// </summary>
    public int OwnerType
	{
		get
		{
			return _iOwnerType;
		}

		set
		{
			_iOwnerType = value;
		}
	}
	
	private	ulong	_ulUniqueID;
	private int		_iRelatedType;
	private ulong	_ulRelatedID;
	private int		_Amount;
	private bool	_isBound;
	private bool	_isOutofTime;
	private uint	_uEndTime;
    private int     _iUseCount;

	private ItemBaseData m_basedata;
	private int _iOwnerType;
}

/// <summary>
/// Equipment item that binds an equipment table row, tracks strengthening through _Enchantlvl and
/// an unsaved list of placed materials, and computes a pref score.
/// </summary>
public class EquipItem : GameItem
{
	public EquipItem()
	{
	}

	/// <summary>
	/// Requires both an items row and an equipment row for the same table id.
	/// </summary>
	public override bool InitItem(Int32 iTableId)
	{
		if (!base.InitItem(iTableId))
		{
			return false;
		}

		_EquipmentDefineData = TableInit.EquipmentInfo[iTableId];
		if (_EquipmentDefineData == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// When the equipment row exists, switching templates resets the enchant level, advance
	/// failures and placed materials, since they belong to the old template.
	/// </summary>
	public override bool ResetTpl(Int32 iTableId)
	{
		base.ResetTpl(iTableId);
		TableEquipmentData newData = TableInit.EquipmentInfo[iTableId];
		if (newData == null)
		{
			return false;
		}

		_EquipmentDefineData = newData;
		_AdvancedFailedTimes = 0;
		_Enchantlvl = 0;
		_dicStrengthenList.Clear();

		return true;
	}

	public override int GetZHScorePoint()
	{
		return _iEquipPref;
	}

	public TableEquipmentData EquipmentDefineData
	{
		get
		{
			return _EquipmentDefineData;
		}
	}

	/// <summary>
	/// For each attribute entry of the requested type, adds its base value plus the strengthen
	/// bonus from ItemManager for this slot, quality and enchant level, then rounds with
	/// Utils.Get3Float. Two matching entries of 5 and 3, each with a bonus of 1, give 10 before
	/// rounding; no match gives 0.
	/// </summary>
	public float GetAddAttribute(ECarAttributeType etype)
	{
		float iAmt = 0f;
		foreach (stEquipAttributeInfo attrinfo in _EquipmentDefineData._listAttributeInfo)
		{
			if (attrinfo._ePropertyType == etype)
			{
				iAmt += attrinfo._fValue;
				float AddPercent = Singleton<ItemManager>.Instance.GetStrengthenAddValue(GetItemTableId(), etype, EquipmentDefineData._eRelatedSlot, EquipmentDefineData._eQuality, _Enchantlvl, false);
                iAmt += AddPercent;
			}
		}

		return Utils.Get3Float(iAmt);
	}
	
	/// <summary>
	/// Holds one entry per attribute type; Dictionary.Add throws if the equipment row lists the
	/// same type twice.
	/// </summary>
	public Dictionary<ECarAttributeType, float> GetAddAttributeValueDic()
	{
		Dictionary<ECarAttributeType, float> myDic = new Dictionary<ECarAttributeType, float>(); 
		List<stEquipAttributeInfo> infoList = _EquipmentDefineData._listAttributeInfo;

		foreach (stEquipAttributeInfo info in infoList)
		{
			myDic.Add(info._ePropertyType, (GetAddAttribute(info._ePropertyType)));
		}
		return myDic;
	}
	
	/// <summary>
	/// Returns null when the item is unequipped or the related id does not resolve to a CarItem in
	/// the bag.
	/// </summary>
	public CarItem GetRelatedCar()
	{
		if (!EquipState)
		{
			return null;
		}
		
		return ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(RelatedID) as CarItem;
	}
	
	/// <summary>
	/// A nonzero RelatedID means the equip is fitted to a car.
	/// </summary>
	public bool EquipState
	{
		get
		{
			return RelatedID != 0ul;
		}
	}

	/// <summary>
	/// True only when strengthening is complete (_Enchantlvl has reached the strengthen row's
	/// _iExp) and the warehouse holds at least the required count of every advancement material; a
	/// material missing from the warehouse ends the check at once.
	/// </summary>
	public bool CanAdvanced
	{
		get
		{
			Table_ItemStrengthen strengthenData = TableInit.ItemStrengthenInfo[GetItemTableId()];
			if (strengthenData == null)
			{
				return false;
			}

			if (_Enchantlvl < strengthenData._iExp)
			{
				return false;
			}

			Table_ItemAdvancedData itemData = TableInit.ItemAdvancedInfo[GetItemTableId()];
			if (itemData == null)
			{
				return false;
			}

			bool bEnouth = true;
			foreach (stItemInfo info in itemData._listNeedInfo)
			{
				GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, info._iItemId);
				if (item == null)
				{
					bEnouth = false;
					break;
				}
				if (item.OwnAmount < info._iItemNum)
				{
					bEnouth = false;
				}
			}

			return bEnouth;
		}
	}

	/// <summary>
	/// Having no advancement row marks the top tier.
	/// </summary>
	public bool IsTopLevel
	{
		get
		{
			Table_ItemAdvancedData itemData = TableInit.ItemAdvancedInfo[GetItemTableId()];
			if (itemData == null)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// True when strengthening is incomplete and at least one unplaced material is in the warehouse
	/// in enough quantity. With needs {A:3, B:2}, A placed and 2 B held, this is true; with 1 B it
	/// is false.
	/// </summary>
	public bool IsUpgrade
	{
		get
		{
			Table_ItemStrengthen itemData = TableInit.ItemStrengthenInfo[GetItemTableId()];
			if (itemData == null)
			{
				return false;
			}

			if (_Enchantlvl >= itemData._iExp)
			{
				return false;
			}

			foreach (KeyValuePair<int, int> material in itemData._dicNeedMaterial)
			{
				GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, material.Key);
				if (item == null)
				{
					continue;
				}
				if (CheckPutOnByTableId(material.Key))
				{
					continue;
				}
				if (item.OwnAmount >= material.Value)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Unlike IsUpgrade this ignores the warehouse: any unplaced material during incomplete
	/// strengthening is enough.
	/// </summary>
	public bool IsOpenUpgradeView
	{
		get
		{
			Table_ItemStrengthen itemData = TableInit.ItemStrengthenInfo[GetItemTableId()];
			if (itemData == null)
			{
				return false;
			}

			if (_Enchantlvl >= itemData._iExp)
			{
				return false;
			}

			foreach (KeyValuePair<int, int> material in itemData._dicNeedMaterial)
			{
				if (!CheckPutOnByTableId(material.Key))
				{
					return true;
				}
			}

            return false;
		}
	}

    public Dictionary<int, int> StrengthenList
    {
        get
        {
            return _dicStrengthenList;
        }
    }

	/// <summary>
	/// Pref is the equipment's _iOriPR plus the pref of each placed material. _dicMaterialPref is
	/// indexed by a material's position in the enumeration of _dicNeedMaterial, so both must list
	/// materials in the same order. With prefs 10, 20 and 30, the first and third placed and
	/// _iOriPR 100, the result is 140. Without a strengthen row it is just _iOriPR.
	/// </summary>
	protected override void OnUpdatetem()
	{
		base.OnUpdatetem();
		int _positionpref = 0;
		Table_ItemStrengthen itemData = TableInit.ItemStrengthenInfo[_EquipmentDefineData._iEquipmentTableId];
		_iEquipPref = _EquipmentDefineData._iOriPR;
		if (itemData != null)
		{
			_iEquipPref = 0;
			int i = 0;
			foreach (KeyValuePair<int, int> material in itemData._dicNeedMaterial)
			{
				if (CheckPutOnByTableId(material.Key))
				{
					_positionpref += itemData._dicMaterialPref[i];
				}
				i++;
			}
            
			_iEquipPref = _positionpref + _EquipmentDefineData._iOriPR;
		}
	}

    /// <summary>
    /// Both adders keep the first count for a material id and ignore repeats; this one always
    /// returns true.
    /// </summary>
    public bool AddStrengthenList(int iMaterialID, int iNum)
    {
        if (!_dicStrengthenList.ContainsKey(iMaterialID))
        {
            _dicStrengthenList.Add(iMaterialID, iNum);
        }

        return true;
    }

    public void FillStrengthenList(int iMaterialID, int iNum)
    {
        if (!_dicStrengthenList.ContainsKey(iMaterialID))
        {
            _dicStrengthenList.Add(iMaterialID, iNum);
        }
    }

    /// <summary>
    /// Returns 0 if any listed id is not a required material or its count differs from the required
    /// one. Each term is ExtraValue times count divided by _iExp times _iMoneyNum, computed as
    /// float and truncated; ExtraValue 50, count 2, _iExp 4 and _iMoneyNum 10 give 250. An empty
    /// list costs 0.
    /// </summary>
    public int GetAllCost(List<stItemInfo> listInfo)
    {
        int iAmt = 0;
        Table_ItemStrengthen itemData = TableInit.ItemStrengthenInfo[GetItemTableId()];
        if (itemData == null)
        {
            return 0;
        }

        //筛查
        foreach (stItemInfo info in listInfo)
        {
            //检查table
            if (!itemData._dicNeedMaterial.ContainsKey(info._iItemId))
            {
                return 0;
            }

            //检查数量是否相等
            if (itemData._dicNeedMaterial[info._iItemId] != info._iItemNum)
            {
                return 0;
            }
            iAmt += (int)((float)TableInit.ItemsInfo[info._iItemId]._ExtraValue * (float)info._iItemNum / itemData._iExp * itemData._iMoneyNum);
        }

        return iAmt;
    }

    public bool CheckPutOnByTableId(int iTableId)
    {
        if (StrengthenList == null)
        {
            return false;
        }
        return StrengthenList.ContainsKey(iTableId);
    }

    /// <summary>
    /// Precondition: the item must be fitted to a car in the bag, as GetRelatedCar's result is used
    /// directly. With isUpgrade the car must be strictly lower in quality; otherwise equal quality
    /// also counts.
    /// </summary>
    public bool IsQualityHightRelatedCar(bool isUpgrade)
    {
        if (isUpgrade)
        {
            if (GetRelatedCar().GetItemQuality() < GetItemQuality())
            {
                return true;
            }
        }
        else
        {
            if (GetRelatedCar().GetItemQuality() <= GetItemQuality())
            {
                return true;
            }
        }

        return false;
    }

    public EEquip_Slot GetItemSlot()
    {
        return _EquipmentDefineData._eRelatedSlot;
    }

	/// <summary>
	/// Strengthen progress, compared with the strengthen row's _iExp; reaching that value means
	/// strengthening is complete.
	/// </summary>
	public int _Enchantlvl
	{
		get;
		set;
	}
	public int _AdvancedFailedTimes
	{
		get;
		set;
	}

    public int _iAdvancedUseItemId
    {
        get;
        set;
    }

    public bool bIsCanUpgradeOrAdvanced
    {
        get
        {
            if (IsUpgrade || CanAdvanced)
            {
                return true;
            }
            return false;
        }
    }

	TableEquipmentData _EquipmentDefineData;
	int _iEquipPref;

	//玩家强化(不存盘)
    Dictionary<int, int> _dicStrengthenList = new Dictionary<int, int>();

    //进阶后的道具预览（用于进阶）
    public ItemBaseData nextBaseData { get; private set; }

    /// <summary>
    /// Plans quick-strengthen steps for tableId until pref, added onto the caller's value, reaches
    /// needPref. Each unplaced material becomes a recipe-1 step at its position, with any warehouse
    /// shortfall in dicNeedBuy priced by listFastBuy at that position (key 0 means diamonds, any
    /// other key gold) plus the flat dicFastExtra costs. If these are not enough, one recipe-2
    /// advancement step is added. limit is set when the player's grade is below a table's
    /// fastLevel. Returns null only when the strengthen row is missing.
    /// </summary>
    public List<EquipQuickStrengthen> CalNextQulityAddPrf(int tableId, int needPref, ref bool limit, ref int pref)
    {
        Table_ItemStrengthen itemData = TableInit.ItemStrengthenInfo[tableId];
        if (itemData == null)
        {
            return null;
        }

        int position = 0;
        int needCount = 0;
        GameItem item = null;
        EquipQuickStrengthen quickStrengthen = null;
        List<EquipQuickStrengthen> listRe = new List<EquipQuickStrengthen>();
        //检查可强化的材料
        foreach (KeyValuePair<int, int> material in itemData._dicNeedMaterial)
        {
            //没有装备才添加
            if (!CheckPutOnByTableId(material.Key))
            {
                // A low grade stops adding material steps, but the advancement part below still
                // runs and repeats its own grade check.
                if (playerModel.GetPlayerGrade() < itemData.fastLevel)
                {
                    limit = true;
                    break;
                }

                //逐条添加
                quickStrengthen = new EquipQuickStrengthen();
                quickStrengthen.equipId = UniqueID;
                quickStrengthen.iRecipeTableid = 1;
                quickStrengthen.posId = position;
                quickStrengthen.dicNeed.Add(material.Key, material.Value);
                //继续添加补足对应材料
                item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, material.Key);
                // A need of 5 with 2 owned buys 3; with listFastBuy at this position equal to (0,
                // 10) that costs 30 diamonds, and with nothing to buy only the extra costs remain.
                needCount = 0;
                if (item != null)
                {
                    if (item.OwnAmount < material.Value)
                    {
                        needCount = material.Value - item.OwnAmount;
                    }
                }
                else
                {
                    needCount = material.Value;
                }
                if (needCount > 0)
                {
                    quickStrengthen.dicNeedBuy.Add(material.Key, needCount);
                }
                //添加对应钻石数量
                if (itemData.listFastBuy != null && itemData.listFastBuy.Count > position)
                {
                    if (itemData.listFastBuy[position].Key == 0)
                    {
                        quickStrengthen.diamond += itemData.listFastBuy[position].Value * needCount;
                    }
                    else
                    {
                        quickStrengthen.gold += itemData.listFastBuy[position].Value * needCount;
                    }
                }

                if (itemData.dicFastExtra != null)
                {
                    foreach (KeyValuePair<int, int> pair in itemData.dicFastExtra)
                    {
                        if (pair.Key == 0)
                        {
                            quickStrengthen.diamond += pair.Value;
                        }
                        else
                        {
                            quickStrengthen.gold += pair.Value;
                        }
                    }
                }

                listRe.Add(quickStrengthen);

                //刷新对应增加的点数
                pref += itemData._dicMaterialPref[position];

                // With prefs 20 and 40, needPref 50 and a caller value of 0, planning stops after
                // the second step at 60.
                if (pref >= needPref)
                {
                    return listRe;
                }
            }

            // This is incremented for placed materials too, so position stays aligned with
            // _dicMaterialPref and listFastBuy.
            position++;
        }

        //还不够则增加最后一条合成
        Table_ItemAdvancedData advancedData = TableInit.ItemAdvancedInfo[tableId];
        if (advancedData == null)
        {
            return listRe;
        }

        if (playerModel.GetPlayerGrade() < advancedData.fastLevel)
        {
            limit = true;
            return listRe;
        }

        //添加合成
        quickStrengthen = new EquipQuickStrengthen();
        quickStrengthen.equipId = UniqueID;
        quickStrengthen.iRecipeTableid = 2;
        quickStrengthen.posId = 0;
        if (advancedData._listNeedInfo != null)
        {
            position = 0;
            foreach (stItemInfo info in advancedData._listNeedInfo)
            {
                item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, info._iItemId);

                needCount = 0;
                if (item != null)
                {
                    if (item.OwnAmount < info._iItemNum)
                    {
                        needCount = info._iItemNum - item.OwnAmount;
                    }
                }
                else
                {
                    needCount = info._iItemNum;
                }
                if (needCount > 0)
                {
                    quickStrengthen.dicNeedBuy.Add(info._iItemId, needCount);
                }
                //添加对应钻石数量
                if (advancedData.listFastBuy != null && advancedData.listFastBuy.Count > position)
                {
                    if (advancedData.listFastBuy[position].Key == 0)
                    {
                        quickStrengthen.diamond += advancedData.listFastBuy[position].Value * needCount;
                    }
                    else
                    {
                        quickStrengthen.gold += advancedData.listFastBuy[position].Value * needCount;
                    }
                }

                position++;
            }
            
            if (advancedData.dicFastExtra != null)
            {
                foreach (KeyValuePair<int, int> pair in advancedData.dicFastExtra)
                {
                    if (pair.Key == 0)
                    {
                        quickStrengthen.diamond += pair.Value;
                    }
                    else
                    {
                        quickStrengthen.gold += pair.Value;
                    }
                }
            }
        }

        listRe.Add(quickStrengthen);

        //计算进阶后装备的评分
        nextBaseData = TableInit.ItemsInfo[advancedData._iToId];
        TableEquipmentData baseData = TableInit.EquipmentInfo[tableId];
        TableEquipmentData newBaseData = TableInit.EquipmentInfo[advancedData._iToId];
        if (newBaseData == null)
        {
            return listRe;
        }
        pref += (newBaseData._iOriPR - baseData._iStrengthPR);

        return listRe;
    }

    /// <summary>
    /// Copies identity, template, enchant level, advance item id, related id and pref. The placed
    /// materials, amount and failure count are not copied, and OnUpdatetem does not run, so pref is
    /// taken over unchanged. Setting RelatedID also writes it into the clone's record.
    /// </summary>
    public EquipItem Clone()
    {
        EquipItem item = new EquipItem();
        item.UniqueID = UniqueID;
        item.InitItem(GetItemTableId());
        item._Enchantlvl = _Enchantlvl;
        item._iAdvancedUseItemId = _iAdvancedUseItemId;
        item.RelatedID = RelatedID;
        item._iEquipPref = _iEquipPref;

        return item;
    }
}

/// <summary>
/// Fragment item whose InitItem also requires a row in TableInit.Debris.
/// </summary>
public class DebrisItem : GameItem
{
	public DebrisItem()
	{
	}

	public override bool InitItem(Int32 iTableId)
	{
		if (!base.InitItem(iTableId))
		{
			return false;
		}

		_DebrisDefineData = TableInit.Debris[iTableId];
		if (_DebrisDefineData == null)
		{
			return false;
		}

		return true;
	}

	public TableDebrisData DebrisDefineData
	{
		get
		{
			return _DebrisDefineData;
		}
	}

	TableDebrisData _DebrisDefineData;
}

/// <summary>
/// Default builder logic: identity and object checks answer false, extra-data init succeeds without
/// reading anything, and serialization yields an empty string, so items using it carry no extra
/// data.
/// </summary>
public class BaseLogic_ItemBuilder : IItemBuilder
{
	/// <summary>
	/// Passes this instance and its name to a BaseGameLogic of type Item_Builder; the created
	/// object is not kept here.
	/// </summary>
	public BaseLogic_ItemBuilder(string name)
	{
		BaseGameLogic<IItemBuilder> logic = new BaseGameLogic<IItemBuilder>(EGameLogicType.GameLogicType_Item_Builder, name, this);
	}
	
	public virtual bool CheckObject(GameItem item)
	{
		return false;
	}

	public virtual bool CheckIdentity(GameItem item, GameItem other)
	{
		return false;
	}

	public virtual bool InitExtraData(GameItem item)
	{
		return true;
	}
	
	public virtual bool InitExtraData(GameItem item, string strEtr)
	{
		return true;
	}
	
	public virtual string SerializeExtraData(GameItem item)
	{
		return string.Empty;
	}

	/// <summary>
	/// Creates the Normal, Unique, Car and Equip builders, each under its own name, and always
	/// returns true.
	/// </summary>
	public static bool LoadAllLogic()
	{
		new Normal("Normal");
		new Unique("Unique");
		new CarBuilder("Car");
        new Equip("Equip");
		return true;
	}
}
