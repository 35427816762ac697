/*
 * Holds one car's per-instance state on top of GameItem: its table definition, the performance
 * equipment ids per slot, computed attributes, owned and current colours, appliques and facade
 * parts, and the main and deputy attributes and refresh counts of each facade slot. InitItem must
 * run first, because it allocates every collection the other methods read, and it reports failure
 * when no car table row exists for the id. CalculateAttribute derives attribute values from the
 * table base, the equipped items (looked up in the player's bag or in another player's data model)
 * and the facade bonuses. Setters for the current colour, applique, facade part and use count call
 * UpateExtraData, while the Init* methods and the bind paths fill state without that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Table id, quality, owner type, bagModel and UpateExtraData are not declared here, so they come
/// from GameItem or its bases.
/// </summary>
public class CarItem : GameItem
{
    // 当前车辆的颜色ID
    internal int _iCurrentColorID = 0;
    // 车辆掠夺点
    internal int _iCarPrefPoint = 0;
    // 当前车辆的贴花ID
    private Dictionary<EApplique_PosType, int> _dicCurrentAppliqueID = null;
    //  0≤车辆状态 (1≤使用中；2≤体力槽车；3≤遨游中。
    internal ECarState_Type _eCarState = 0;
    // 当前车辆的使用的面饰的装备ID   EEquipFacade_Slot  枚举与EEquip_Slot 枚举 装备槽位数量一样 所以这里使用EEquip_Slot
    internal Dictionary<EEquipFacade_Slot, int> _dicCurrentCarFacadeEquipment;

    // 当前车辆的颜色集合
    internal List<ColourInfo> _CarColourList = null;
    // 当前车辆的贴花集合
    internal Dictionary<EApplique_PosType, List<CApplique>> _dicCarAppliqueList = null;
    // 当前车辆的面饰的装备集合  EEquipFacade_Slot  枚举与EEquip_Slot 枚举 装备槽位数量一样 所以这里使用EEquip_Slot
    internal Dictionary<EEquipFacade_Slot, List<FacadeWeapon>> _dicCarFacadeEquipment = null;

    /// <summary>
    /// Computed value per attribute type. InitItem seeds every type with 0, and CalculateAttribute
    /// overwrites only the four types it handles.
    /// </summary>
    private Dictionary<ECarAttributeType, float> _dicAttribute = null;

    /// <summary>
    /// Unique item id of the performance equipment in each slot. A slot counts as open or equipped
    /// only when it has a key here, whatever the id.
    /// </summary>
    private Dictionary<EEquip_Slot, ulong> _DicEquip = null;
    /// <summary>
    /// Table row for the car's current table id. InitItem sets it and ResetTpl replaces it.
    /// </summary>
    TableCarData _carDefineData = null;

    // 车辆的属性 真正现实到的属性参与计算的数值 给客户端的数值哦。
    private Dictionary<ECarAttributeType, float> _dicAttributeScore;

    /// <summary>
    /// The CarUseCount setter calls UpateExtraData when it writes this, while InitCarCount writes
    /// it directly.
    /// </summary>
    private int _carUseCount = 0;

    /// <summary>
    /// Main attribute per facade slot. InitFacadeSoltAttri fills it from the facade part table, and
    /// the Fill and Modify methods later overwrite it.
    /// </summary>
    private Dictionary<EEquipFacade_Slot, CarAttriInfo> _dicFacadeSoltMainAttribute;

    /// <summary>
    /// Deputy attributes per facade slot. When InitFacadeSoltAttri builds a list, no property type
    /// appears in it twice.
    /// </summary>
    private Dictionary<EEquipFacade_Slot, List<CarSecondProperty>> _dicFacadeSoltDeputyAttribute;

    /// <summary>
    /// Refresh count per facade slot. A slot with no entry reads as 0.
    /// </summary>
    private Dictionary<EEquipFacade_Slot, int> _dicFacadeSoltXiLianCount;

    /// <summary>
    /// Adjustment data keyed by facade part id. An entry is added when a part is acquired, replaced
    /// when a part is unlocked, and created on demand by GetFacadeAttrInfo.
    /// </summary>
    private Dictionary<int, FacadeAttrInfo> _dicFacadeAttrInfo;

    public CarItem()
    { }

    /// <summary>
    /// Needs the base init to succeed. Every collection is allocated before the table lookup, so
    /// the collections exist even when false comes back because the row is missing.
    /// </summary>
    public override bool InitItem(int iTableId)
    {
        if (!base.InitItem(iTableId)) return false;

        _DicEquip = new Dictionary<EEquip_Slot, ulong>();
        _dicAttribute = new Dictionary<ECarAttributeType, float>();
        _CarColourList = new List<ColourInfo>();
        _dicCarAppliqueList = new Dictionary<EApplique_PosType, List<CApplique>>();
        _dicCarFacadeEquipment = new Dictionary<EEquipFacade_Slot, List<FacadeWeapon>>();

        _dicCurrentCarFacadeEquipment = new Dictionary<EEquipFacade_Slot, int>();
        _dicCurrentAppliqueID = new Dictionary<EApplique_PosType, int>();

        _dicFacadeSoltMainAttribute = new Dictionary<EEquipFacade_Slot, CarAttriInfo>();
        _dicFacadeSoltDeputyAttribute = new Dictionary<EEquipFacade_Slot, List<CarSecondProperty>>();
        _dicFacadeSoltXiLianCount = new Dictionary<EEquipFacade_Slot, int>();

        _dicAttributeScore = new Dictionary<ECarAttributeType, float>();

        _dicFacadeAttrInfo = new Dictionary<int, FacadeAttrInfo>();
        // Seeds both attribute maps with 0 for each type in the range from EAttribute_MaxSpeed up
        // to but not including EAttribute_Max. This way GetAttribute finds a key for each of them
        // before any calculation runs.
        for (ECarAttributeType eAttributeType = ECarAttributeType.EAttribute_MaxSpeed; eAttributeType < ECarAttributeType.EAttribute_Max; eAttributeType++)
        {
            _dicAttribute.Add(eAttributeType, 0.0f);
            _dicAttributeScore.Add(eAttributeType, 0.0f);
        }

        _carDefineData = TableInit.CarDataInfo[iTableId];
        if (_carDefineData == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Moves the car to another table id. The base result is ignored, and the car keeps its old row
    /// when the new one is missing. The collections are not reallocated, so equipment, colours and
    /// facade data carry over to the new tier.
    /// </summary>
    public override bool ResetTpl(int iTableId)
    {
        base.ResetTpl(iTableId);
        TableCarData defineData = TableInit.CarDataInfo[iTableId];
        if (defineData == null)
        {
            return false;
        }
        _carDefineData = defineData;
        // Missing performance parts are requested here only in single-game network status.
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            CreateCarEquipParts(false);
        }

        return true;
    }

    /// <summary>
    /// Returns the plunder point stored by InitCarPrefPoint as this item's score.
    /// </summary>
    public override int GetZHScorePoint()
    {
        return _iCarPrefPoint;
    }

    /// <summary>
    /// 初始化面饰套件设置 主属性 跟 固定属性 以及系统刷新次数
    /// </summary>
    public bool InitFacadeSoltAttri() {
        // Must run once after InitItem, because Dictionary.Add throws on a slot key that already
        // exists. For each slot, the table row comes from ItemManager's key, built from the slot
        // and this car's table id.
        for (EEquipFacade_Slot solt=EEquipFacade_Slot.EFacadeSlot_BodyKit; solt < EEquipFacade_Slot.EFacadeSlot_Max;solt++) {
            int key = Singleton<ItemManager>.Instance.GetFacadePartKey(solt, this.GetItemTableId());
            TableFacadePartData data = TableInit.FacadePart[key];
            _dicFacadeSoltMainAttribute.Add(solt, data._carAttriInfo);
            List<CarSecondProperty> deputyValue = new List<CarSecondProperty>();
            // drawsLeft limits how many deputy properties the slot gets. The working copy of the
            // table's candidates shrinks with each draw, so a property type cannot be drawn twice.
            int drawsLeft = data._iCountMax;
             Dictionary<ECarSecondProperty, float> deputyDictionary = new Dictionary<ECarSecondProperty, float>();
             foreach (var item in data._dicDeputyAttr)
             {
                 deputyDictionary.Add(item.Key, item.Value);
             }
            //同属性不能重复
             do
             {
                 int allConut = deputyDictionary.Count;
                 int position = Utils.GetRandom(0, allConut);
                 int index = 0;
                 foreach (var item in deputyDictionary)
                 {
                     if (index == position)
                     {
                         CarSecondProperty infoItem = new CarSecondProperty();
                         infoItem.eCarSecondProperty = item.Key;
                         infoItem.fValue = item.Value;
                         deputyValue.Add(infoItem);
                         drawsLeft--;
                         // The break right after Remove means the enumerator is never advanced
                         // after the dictionary changes.
                         deputyDictionary.Remove(item.Key);
                         break;
                     }
                     else
                         index++;
                 }
             }
             while (drawsLeft > 0 && deputyDictionary.Count > 0 ? true :false);
            _dicFacadeSoltDeputyAttribute.Add(solt, deputyValue);
        }

        return true;
    }
    /// <summary>
    /// Stores or overwrites the id for the slot. The return value is false in every case.
    /// </summary>
    public bool RelationEquipUniqueId(EEquip_Slot slot, ulong ulEquip)
    {
        _DicEquip[slot] = ulEquip;
        return false;
    }

    // 检查装备是否激活
    public bool CheckIsEquipSlot(EEquip_Slot eSlot)
    {
        if (_DicEquip.ContainsKey(eSlot))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks the item up in the player's bag whatever the owner type. EItem_Quality_Max is the
    /// no-quality result, returned when the slot is absent or the item is not found.
    /// </summary>
    public EItem_Quality GetEquipSlotQuality(EEquip_Slot eSlot)
    {
        if (_DicEquip.ContainsKey(eSlot))
        {
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(_DicEquip[eSlot]);
            if (item != null)
                return item.GetItemQuality();
        }

        return EItem_Quality.EItem_Quality_Max;
    }
    /// <summary>
    /// 这辆车这个位置的装备的唯一ID
    /// </summary>
    /// <param name="eslot"></param>
    /// <returns></returns>
    public ulong GetEquipIdBySlot(EEquip_Slot eslot)
    {
        // An empty map is logged and gives 0. With a non-empty map, a slot that has no key makes
        // the indexer throw KeyNotFoundException, so callers should check CheckEquipSlotIsOpen
        // first.
        if (_DicEquip.Count == 0)
        {
            CAppLogPrint.ErrorFormat("车辆性能装备居然是空！！！   严重错误！！！！！ 车辆初始化有问题！！！！！！");
            return 0;
        }
        return _DicEquip[eslot];
    }

    public GameItem GetEquipBySlot(EEquip_Slot slot)
    {
        ulong ulRet = GetEquipIdBySlot(slot);

        // The id is resolved through the player's bag for a player-owned car and through
        // OtherDataModel for another player's car. Any other owner type gives null.
        if (OwnerType == IItem.EOwner.POLAYER)
        {
            return ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(ulRet);
        }
        else if (OwnerType == IItem.EOwner.OTHER)
        {
            return ModelManager.GetModel<OtherDataModel>().GetGameItem(ulRet);
        }
        return null;
    }

    public bool CheckEquipSlotIsOpen(EEquip_Slot eslot)
    {
        return _DicEquip.ContainsKey(eslot);
    }

    /// <summary>
    /// Recomputes only ACC, MaxSpeed, N2O and Controllability; every other type keeps its current
    /// value. Returns false in every case.
    /// </summary>
    public bool CalculateAttribute()
    {
        for (ECarAttributeType eAttriType = ECarAttributeType.EAttribute_MaxSpeed; eAttriType < ECarAttributeType.EAttribute_Max; eAttriType++)
        {
            if (!(eAttriType == ECarAttributeType.EAttribute_ACC
                || eAttriType == ECarAttributeType.EAttribute_MaxSpeed
                || eAttriType == ECarAttributeType.EAttribute_N2O
                || eAttriType == ECarAttributeType.EAttribute_Controllability))
            {
                continue;
            }


            float fBaseValue = 0.0f;  // 车辆基础属性值 + 车辆等阶属性值
            int maxatrr = 0;
            // The table base counts only when the row lists this attribute; otherwise the base is
            // 0.
            if (_carDefineData._dicbaseArrti.ContainsKey(eAttriType))
            {
                fBaseValue += _carDefineData._dicbaseArrti[eAttriType];
            }
            maxatrr = GlobalUI.GetCarAttrInt(fBaseValue, eAttriType, _carDefineData);

            float fEquipValue = 0.0f; // 装备属性值
            int equipMaxAttr = 0;
            //创建出来的车辆在游戏里面的装备该车辆身上。
            foreach (KeyValuePair<EEquip_Slot, ulong> val in _DicEquip)
            {
                if (OwnerType == IItem.EOwner.POLAYER)
                {
                    EquipItem myItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Equip, val.Value) as EquipItem;
                    if (myItem != null)
                    {
                        fEquipValue += myItem.GetAddAttribute(eAttriType);
                        equipMaxAttr += GlobalUI.GetEquipAttrInt(myItem.GetAddAttribute(eAttriType), eAttriType);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("Player 车被先创建了，装备还没创建出来");
                    }
                }
                else if (OwnerType == IItem.EOwner.OTHER)
                {
                    EquipItem myItem = ModelManager.GetModel<OtherDataModel>().GetGameItem(val.Value) as EquipItem;
                    if (myItem != null)
                    {
                        fEquipValue += myItem.GetAddAttribute(eAttriType);
                        equipMaxAttr += GlobalUI.GetEquipAttrInt(myItem.GetAddAttribute(eAttriType), eAttriType);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("其他好友的车被创建出来了，但是装备还没创建");
                    }
                }
            }

            // 计算面饰套件的影响值  不会出现装备创建很慢导致面饰影响数值问题
            float fFacadeValue = 0.0f; // 面饰属性值

            int equipFacadeMaxAttr = 0;

            for (EEquipFacade_Slot solt=EEquipFacade_Slot.EFacadeSlot_BodyKit ; solt < EEquipFacade_Slot.EFacadeSlot_Max;solt++)
            {
                CarAttriInfo carAttriInfo = new CarAttriInfo();
                // TryGetValue sets the out value to null when the slot is missing, so the new
                // instance is thrown away. The null check below is what actually guards the read.
                _dicFacadeSoltMainAttribute.TryGetValue(solt, out carAttriInfo);
                if (carAttriInfo != null && carAttriInfo.eCarAttri == eAttriType)
                {
                    fFacadeValue += carAttriInfo.fValue;
                }
                // A current facade part adds each of its current attributes whose type matches.
                // GetFacadeAttrInfo creates and stores an empty entry for a part id it has not
                // seen.
                int faceadWeaponId = GetFacadeWeaponIDBySlot(solt);
                if (faceadWeaponId != 0)
                {
                    FacadeAttrInfo facadeAttrInfo = GetFacadeAttrInfo(faceadWeaponId);

                    TableFacadeEquipmentData data = facadeAttrInfo.FacadeEquipmentDefineData;
                    if (data != null)
                    {
                        foreach (var item in facadeAttrInfo.listCurAttr)
                        {
                            if (item._eAttributeType == eAttriType)
                            {
                                fFacadeValue += item._fAttributeValue;
                            }
                        }
                    }
                }
            }

            equipFacadeMaxAttr = GlobalUI.GetEquipAttrInt(fFacadeValue,eAttriType);


            // For ACC the equipment and facade bonuses are subtracted; the other three types add
            // them. Example: base 10, equipment 1.5 and facade 0.5 give 8 for ACC and 12 for
            // MaxSpeed, before Utils.Get3Float is applied.
            if (eAttriType == ECarAttributeType.EAttribute_ACC)
            {
                 fBaseValue -= fEquipValue;
                 fBaseValue -= fFacadeValue;
            }
            else
            {
                 fBaseValue += fEquipValue;
                 fBaseValue += fFacadeValue;
            }
            _dicAttribute[eAttriType] = Utils.Get3Float(fBaseValue);

            // The display score is derived from the stored value through GlobalUI.GetCarAttrFloat
            // and kept in its own map.
            float fValue = GlobalUI.GetCarAttrFloat(_dicAttribute[eAttriType],eAttriType);

            _dicAttributeScore[eAttriType] = fValue;
        }
        return false;
    }

    /// <summary>
    /// Returns the value last stored by CalculateAttribute, or 0 for a type outside the seeded
    /// range.
    /// </summary>
    public float GetAttribute(ECarAttributeType eType)
    {
        if (_dicAttribute.ContainsKey(eType))
        {
            return _dicAttribute[eType];
        }

        return 0.0f;
    }

    /// <summary>
    /// Returns the display score from CalculateAttribute, or 0 for a type with no entry.
    /// </summary>
    public float GetAttributeScore(ECarAttributeType eType)
    {
        if (_dicAttributeScore.ContainsKey(eType))
        {
            return _dicAttributeScore[eType];
        }
        return 0.0f;
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes alter this car's attributes.
    /// </summary>
    public Dictionary<ECarAttributeType, float> AttributeValueDic
    {
        get { return _dicAttribute; }
    }
    /// <summary>
    /// 获取车辆的属性 值
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public float GetMaxAttribute(ECarAttributeType eType)
    {
        float fValue = 0.0f;
        switch (eType)
        {
            case ECarAttributeType.EAttribute_MaxSpeed:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_Speed);
                    break;
                }
            case ECarAttributeType.EAttribute_ACC:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_ACC);
                    break;
                }
            case ECarAttributeType.EAttribute_Controllability:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_Controllability);
                    break;
                }
            case ECarAttributeType.EAttribute_Braking:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_Braking);
                    break;
                }
            case ECarAttributeType.EAttribute_ShiftingSpeed:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_ShiftingSpeed);
                    break;
                }
            case ECarAttributeType.EAttribute_VehicleWeight:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_VehicleWeight);
                    break;
                }
            case ECarAttributeType.EAttribute_N2O:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_N2O);
                    break;
                }
            case ECarAttributeType.EAttriBute_ChassisHeight:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_ChassisHeight);
                    break;
                }
            case ECarAttributeType.EAttriBute_Stronger:
                {
                    fValue = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantId_CarAttributeMAX_Stronger);
                    break;
                }
            default:
                break;
        }
        return Utils.Get3Float(fValue);
    }
    /// <summary>
    /// 是否已是最高等阶
    /// </summary>
    public bool IsTopLevel
    {
        // Treated as top tier when the advancement table has no row for this table id.
        get
        {
            if (TableInit.ItemAdvancedInfo[GetItemTableId()] == null)
            {
                return true;
            }
            return false;
        }
    }

    public TableCarData CarDefineData
    {
        get
        {
            return _carDefineData;
        }
    }

    public int CurrentColorIndex
    {
        get { return _iCurrentColorID; }
        // Every assignment calls UpateExtraData; code that must avoid that call writes
        // _iCurrentColorID directly.
        set
        {
            _iCurrentColorID = value;
            UpateExtraData();
        }
    }

    /// <summary>
    /// The id is first written for the position and then removed if it is 0, so 0 clears the
    /// position rather than being stored. With bisBind true the state is applied without calling
    /// UpateExtraData.
    /// </summary>
    public void SetCurrentAppliqueID(EApplique_PosType posType ,int iAppliqueId, bool bisBind = false)
    {
        if (_dicCurrentAppliqueID.ContainsKey(posType))
        {
            _dicCurrentAppliqueID[posType] = iAppliqueId;
        }
        else
        {
            _dicCurrentAppliqueID.Add(posType , iAppliqueId);
        }
        if (iAppliqueId == 0)
        {
            _dicCurrentAppliqueID.Remove(posType);
        }
        if (!bisBind)
        {
            UpateExtraData();   
        }
    }

    public int GetCurrentAppliqueIDByPosType(EApplique_PosType posType)
    {
        // Gives 0 when the position has nothing applied.
        int value = 0;
        if (_dicCurrentAppliqueID.ContainsKey(posType))
        {
             _dicCurrentAppliqueID.TryGetValue(posType, out value);
        }
        return value;
    }

    /// <summary>
    /// Live dictionary of the applique currently applied at each position.
    /// </summary>
    public Dictionary<EApplique_PosType, int> DicCurrentAppliqueID
    {
        get
        {
            return _dicCurrentAppliqueID;
        } 
    }
    
      /// <summary>
      /// Unlike the other setters, setting the state does not call UpateExtraData.
      /// </summary>
      public ECarState_Type CurCarState
    {
        get { return _eCarState; }

        set { _eCarState = value; }
    }
    
    /// <summary>
    /// Live slot-to-unique-id map. Adding keys here opens slots as far as CheckEquipSlotIsOpen is
    /// concerned.
    /// </summary>
    public Dictionary<EEquip_Slot, ulong> DicEquipSlot
    {
        get { return _DicEquip; }
    }

    /// <summary>
    /// Live map of the current facade part id per slot. A slot is absent rather than 0 when nothing
    /// is equipped there.
    /// </summary>
    public Dictionary<EEquipFacade_Slot, int> DicFacadeEquipSlot
    {
        get { return _dicCurrentCarFacadeEquipment; }
    }

    /// <summary>
    /// 初始创建出这辆车身上应该具有的E性能装备
    /// </summary>
    /// <param name="isNew">是否为新建车辆</param>
    /// <returns></returns>
    public void CreateCarEquipParts(bool isNew)
    {
        // Goes through every equipment slot index. A part is requested only when the car table
        // gives a nonzero id for that slot and the slot has no entry yet, so calling this again
        // does not request duplicates.
        for (int i = 0; i < (int)EEquip_Slot.ESlot_Max; ++i)
        {
            if (CarDefineData._listPropertyEquipSlot[i].iTableId != 0  && !CheckEquipSlotIsOpen((EEquip_Slot)i))
            {
                // 创建新装备
                AddItemInfo info = new AddItemInfo();
                info._iItemTableId = CarDefineData._listPropertyEquipSlot[i].iTableId;
                info._iNum = 1;
                info._eSource = EItemSource_Type.EItemSource_CarCreate;
                // 将新装备装备到车上 这里因为在服务器里面 路线有好几条，所以需要区分
                // 1，当服务器没有开，是Local，这里没有发送消息用来创建装备，不走ServerManager的流程
                // 2，当服务器开启时，(1),如果装备在服务器创建出来，那么这里就为null，然后，应用
                //    等到服务器创建出来之后，消息返回之后，将消息提示显示出来
                // 其他按照相应流程进行
                ModelManager.GetModel<GameBagManagerModel>().AddCarEquip(this, info, (EEquip_Slot)i);
            }
        }
    }
    //=================================车辆回执管理=========================================
    /// <summary>
    /// 初始化 当前车辆拥有的颜色集合
    /// </summary>
    /// <returns></returns>
    public  bool InitHaveCarColourList()
    {
        // Merges the table's colours into the owned list and skips any colour id already present.
        // Existing entries keep their state, and a second call adds nothing.
        foreach (ColourInfo info in _carDefineData._CarColourCollection)
        {
            bool isNew = false;
            foreach (ColourInfo inHaveInfo in _CarColourList)
            {
                if (info.iColourTableID == inHaveInfo.iColourTableID)
                {
                    isNew = true;
                    break;
                }
            }
            if (isNew)
                continue ;
            _CarColourList.Add(info);
        }
        return true;
    }

    /// <summary>
    /// Does nothing when the colour is already owned. Otherwise an entry with the same id is
    /// replaced or a new one is appended. Returns true in every case.
    /// </summary>
    public bool AddCarColourList(ColourInfo info)
    {
        if (!IsHaveCarColour(info.iColourTableID))
        {
            int iListed = _CarColourList.FindIndex(c => c.iColourTableID == info.iColourTableID);
            if (iListed >= 0)
                _CarColourList[iListed] = info;
            else
                _CarColourList.Add(info);
        }
        return true;
    }
    /// <summary>
    ///  获取当前车辆拥有的 颜色集合
    /// </summary>
    public List<ColourInfo> CarColourList
    {
        get
        {
            return _CarColourList;
        }
        private set
        { }
    }
    /// <summary>
    /// 获取这辆车 配置的一个颜色表里面
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public ColourInfo GetCarColourInfo(int iIndex)
    {
        // Searches the table's colour collection, not the owned list, so it also finds colours the
        // car does not have. Returns null for an unknown id.
        foreach (ColourInfo info in _carDefineData._CarColourCollection)
        {
            if (info.iColourTableID == iIndex)
            {
                return info;
            }
        }
        return null;
    }
    // 判断是否拥有这个颜色
    public bool IsHaveCarColour(int iIndex)
    {
        foreach (ColourInfo info in _CarColourList)
        {
            if (info.iColourTableID == iIndex)
            {
                return info.iEconomicValue == 0;
            }
        }
        return false;
    }
    /// <summary>
    /// 解锁某个颜色
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public bool UnLockedCarColour(int iIndex)
    {
        // Calls UnLocked on the first entry with the id. Returns true even when no entry matches.
        foreach (ColourInfo info in _CarColourList)
        {
            if (info.iColourTableID == iIndex)
            {
                info.UnLocked();
                break;
            }
        }
        return true;
    }
    /// <summary>
    /// 获取当前拥有颜色的数量
    /// </summary>
    /// <returns></returns>
    public int GetHaveCarColourCount()
    {
        // Counts only the entries whose iEconomicValue is 0, the same ownership test as
        // IsHaveCarColour.
        int iRetCount = 0;
        foreach (ColourInfo info in _CarColourList)
        {
            if (info.iEconomicValue == 0)
            {
                iRetCount += 1;
            }
        }
        return iRetCount;
    }
    // 判断是否是装备
    public bool CheckCarColourIsEquip(int iCarColour) {
        // Colour 0 never counts as equipped, even when the current colour is 0.
        if (iCarColour == 0)
        {
            return false;
        }
        if (this._iCurrentColorID == iCarColour)
        {
            return true;
        }
        return false;
    }

    //==================车辆贴花的接口管理===========================================
    /// <summary>
    /// 初始化当前车辆拥有的贴花集合
    /// </summary>
    /// <returns></returns>
    public  bool InitHaveAppliqueList()
    {
        // Merges the table's appliques into each position's list, creating lists for new
        // positions. Ids already present keep their entries, so the call can be repeated.
        foreach (KeyValuePair<EApplique_PosType,List<CApplique>> valuePair in _carDefineData._CarAppliqueCollection)
        {
            List<CApplique> listInfo = null;
            if (!_dicCarAppliqueList.ContainsKey(valuePair.Key))
            {
                listInfo = new List<CApplique>();
                _dicCarAppliqueList.Add(valuePair.Key, listInfo);            
            }
            else{
                _dicCarAppliqueList.TryGetValue(valuePair.Key, out listInfo);
            }
           
            foreach (CApplique info in valuePair.Value)
            {
                bool isNew = false;
                foreach (CApplique inHaveInfo in listInfo)
                {
                    if (info.iApplique == inHaveInfo.iApplique)
                    {
                        isNew = true;
                        break;
                    }
                }
                if (isNew)
                    continue;
                listInfo.Add(info);
            }
        }
        return true;
    }
    /// <summary>
    /// 添加该车辆的拥有贴花集合
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool AddAppliqueList(EApplique_PosType posType , CApplique info)
    {
        // IsHaveCarAppliqueByPosType already creates an empty list for a missing position. By the
        // time the inner check runs the key exists, so the entry is replaced or appended in the
        // first branch.
        if (!IsHaveCarAppliqueByPosType(posType,info.iApplique))
        {
            List<CApplique> listInfo = null; 
            if (_dicCarAppliqueList.ContainsKey(posType))
            {
                _dicCarAppliqueList.TryGetValue(posType, out listInfo);
                int iListed = listInfo.FindIndex(a => a.iApplique == info.iApplique);
                if (iListed >= 0)
                    listInfo[iListed] = info;
                else
                    listInfo.Add(info);
            }
            else
            {
                listInfo = new List<CApplique>();
                _dicCarAppliqueList.Add(posType, listInfo);
            }
        }
        return true;
    }
    /// <summary>
    /// 获取这辆车设置的贴花集合表中一个贴花信息
    /// </summary>
    /// <param name="iAppliqueId"></param>
    /// <returns></returns>
    public CApplique GetCarAppliqueInfo(EApplique_PosType posType ,int iAppliqueId)
    {
        // Searches only the owned list for the position, and creates that list if it is missing.
        // Returns null when the id is not there.
        List<CApplique> listInfo = GetAppliqueListByPosType(posType);
        foreach (CApplique info in listInfo)
        {
            if (info.iApplique == iAppliqueId)
            {
                return info;
            }
        }
        return null;
    }
    // 判断是否拥有这个贴花
    public bool IsHaveCarAppliqueByPosType(EApplique_PosType posType , int iAppliqueID)
    {
        // The ownership test is the same as for colours: the entry must be present with
        // iEconomicValue 0.
        List<CApplique> listInfo = GetAppliqueListByPosType(posType);
        foreach (CApplique info in listInfo)
        {
            if (info.iApplique == iAppliqueID)
            {
                return info.iEconomicValue == 0;
            }
        }
        return false;
    }
    /// <summary>
    /// 解锁贴花
    /// </summary>
    /// <param name="iAppliqueID"></param>
    /// <returns></returns>
    public bool UnLockedCarApplique(EApplique_PosType posType , int iAppliqueID)
    {
        // Returns true only when an entry with the id was found and unlocked.
        List<CApplique> listInfo = GetAppliqueListByPosType(posType);
        foreach (CApplique info in listInfo)
        {
            if (info.iApplique == iAppliqueID)
            {
                info.UnLocked();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据贴花位置获取拥有的该位置贴花信息列表
    /// </summary>
    /// <param name="ePosType"></param>
    /// <returns></returns>
    public List<CApplique> GetAppliqueListByPosType(EApplique_PosType ePosType)
    {
        // Never returns null. A missing position gets a new empty list that is stored, so later
        // calls and AddAppliqueList work on the same list.
        List<CApplique> listInfo = null;
        if (_dicCarAppliqueList.ContainsKey(ePosType))
        {
            _dicCarAppliqueList.TryGetValue(ePosType , out listInfo);
        }
        else
        {
            listInfo = new List<CApplique>();
            _dicCarAppliqueList.Add(ePosType , listInfo);
        }
        return listInfo;
    }
    // 判断是否是装备
    public bool CheckAppliqueIsEquip(EApplique_PosType ePosType , int iAppliqueId) {
        // Id 0 is never equipped. TryGetValue yields 0 for a position with nothing applied, so
        // that case compares as not equipped.
        if (iAppliqueId == 0) {
            return false;
        }
        int value=0;
        _dicCurrentAppliqueID.TryGetValue(ePosType, out value);
        if (iAppliqueId == value) {
            return true;
        }
        return false;
    }
    //=================================面具装备的管理===================================
    // 初始化当前车辆拥有的面具集合
    public bool InitHaveFacadeWeaponList()
    {
        // Same merge as for appliques, keyed by facade slot and facade id.
        foreach (KeyValuePair<EEquipFacade_Slot, List<FacadeWeapon>> valuePair in _carDefineData._CarFacadeCollection)
        {
            List<FacadeWeapon> listInfo = null;
            if (!_dicCarFacadeEquipment.ContainsKey(valuePair.Key))
            {
                listInfo = new List<FacadeWeapon>();
                _dicCarFacadeEquipment.Add(valuePair.Key, listInfo);
            }
            else
            {
                _dicCarFacadeEquipment.TryGetValue(valuePair.Key, out listInfo);
            }

            foreach (FacadeWeapon info in valuePair.Value)
            {
                bool isNew = false;
                foreach (FacadeWeapon inHaveInfo in listInfo)
                {
                    if (info.iFacadeId == inHaveInfo.iFacadeId)
                    {
                        isNew = true;
                        break;
                    }
                }
                if (isNew)
                    continue;
                listInfo.Add(info);
            }
        }
        return true;
    }
    // 判断这辆 车是否拥有了这个面具
    public bool IsHaveCarFacadeEquip(EEquipFacade_Slot eFacadeSlot, int iIndex)
    {
        // The lookup creates an empty list for a missing slot, which also makes that slot count as
        // open from then on.
        List<FacadeWeapon> listInfo = GetFacadeEquipmentList(eFacadeSlot);
        foreach (FacadeWeapon info in listInfo)
        {
            if (info.iFacadeId == iIndex)
            {
                return info.iEconomicValue == 0;
            }
        }
        return false;
    }
    /// <summary>
    /// 解锁面具
    /// </summary>
    public bool UnLockedCarFacadeWeapon(EEquipFacade_Slot eFacadeSlot, int iIndex) {
        // Besides unlocking, the part's adjustment entry is replaced with a fresh
        // FacadeAttrInfo(id, false), which drops any earlier adjustment data for that id.
        List<FacadeWeapon> listInfo = GetFacadeEquipmentList(eFacadeSlot);
        foreach (FacadeWeapon info in listInfo)
        {
            if (info.iFacadeId == iIndex)
            {
                info.UnLocked();
                AddFacadeEquipAdjust(new FacadeAttrInfo(iIndex, false));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rules as SetCurrentAppliqueID: id 0 removes the slot, and bisBind true skips
    /// UpateExtraData.
    /// </summary>
    public void SetCurrentFacadeID(EEquipFacade_Slot posType , int iFacadeId, bool bisBind = false)
    {
        if (_dicCurrentCarFacadeEquipment.ContainsKey(posType))
        {
            _dicCurrentCarFacadeEquipment[posType] = iFacadeId;
        }
        else
        {
            _dicCurrentCarFacadeEquipment.Add(posType, iFacadeId);

        }
        if (iFacadeId == 0)
        {
            _dicCurrentCarFacadeEquipment.Remove(posType);
        }
        if (!bisBind)
        {
            UpateExtraData();
        }
    }
    /// <summary>
    /// 获取这辆车拥有的特定的面具
    /// </summary>
    /// <param name="eFacadeSlot"></param>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public FacadeWeapon GetCarFacadeWeaponInfo(EEquipFacade_Slot eFacadeSlot, int iIndex)
    {
        // Returns null when the slot's list has no part with the id. The lookup creates the slot's
        // list if it is missing.
        List<FacadeWeapon> listInfo = GetFacadeEquipmentList(eFacadeSlot);
        foreach (FacadeWeapon info in listInfo)
        {
            if (info.iFacadeId == iIndex)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// 从服务器或者本地添加面具（面具信息->这辆车拥有的面具）
    /// </summary>
    /// <param name="eFacadeSlot"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool AddFacadeEquipmentList(EEquipFacade_Slot eFacadeSlot, FacadeWeapon info)
    {
        // Returns false for a part id already listed in the slot, whatever its lock state.
        // Otherwise the part is appended, and an adjustment entry built from bIsOldData is added
        // only if none exists.
        List<FacadeWeapon> listInfo = GetFacadeEquipmentList(eFacadeSlot);
        foreach (FacadeWeapon item in listInfo)
        {
            if (item.iFacadeId==info.iFacadeId)
            {
                return false;
            }
        }
        listInfo.Add(info);
        if (!_dicFacadeAttrInfo.ContainsKey(info.iFacadeId)) {
            _dicFacadeAttrInfo.Add(info.iFacadeId, new FacadeAttrInfo(info.iFacadeId, info.bIsOldData));
        }
        return true;
    }

    /// <summary>
    /// Insert-or-replace keyed by info.iTableId, so a later call for the same id overwrites the
    /// earlier data.
    /// </summary>
    public bool AddFacadeEquipAdjust(FacadeAttrInfo info)
    {
        if (!_dicFacadeAttrInfo.ContainsKey(info.iTableId))
        {
            _dicFacadeAttrInfo.Add(info.iTableId, info);
        }
        else
        {
            _dicFacadeAttrInfo[info.iTableId] = info;
        }

        return true;
    }
    /// <summary>
    /// 获取这辆车拥有的特定面具集合
    /// </summary>
    /// <param name="eFacadeSlot"></param>
    /// <returns></returns>
    public List<FacadeWeapon> GetFacadeEquipmentList(EEquipFacade_Slot eFacadeSlot)
    {
        // Never returns null. A missing slot gets a stored empty list, so after any lookup the
        // slot also appears in GetOpenFacadeSlot and CheckOpenFacadeSlot.
        List<FacadeWeapon> listInfo = null;
        if (_dicCarFacadeEquipment.ContainsKey(eFacadeSlot))
        {
            _dicCarFacadeEquipment.TryGetValue(eFacadeSlot, out listInfo);
        }
        else
        {
            listInfo = new List<FacadeWeapon>();
            _dicCarFacadeEquipment.Add(eFacadeSlot, listInfo);
        }
        return listInfo;
    }
    /// <summary>
    /// 获得这辆车拥有的面具
    /// </summary>
    /// <returns></returns>
    public List<FacadeWeapon> GetAllFacadeEquipmentList() {
        // Builds a new flat list in dictionary order. Changing that list leaves the per-slot lists
        // alone, but the items themselves are shared.
        List<FacadeWeapon> listInfo = new List<FacadeWeapon>();
        foreach (KeyValuePair<EEquipFacade_Slot, List<FacadeWeapon>> item in _dicCarFacadeEquipment) {
            foreach (FacadeWeapon facadeItem in item.Value) {
                listInfo.Add(facadeItem);
            }
        }
        return listInfo;

    }
    /// <summary>
    /// 获取这辆车开启的面具槽位
    /// </summary>
    /// <returns></returns>
    public EEquipFacade_Slot[] GetOpenFacadeSlot() {
        // The open slots are simply the keys present, including any slot that a list lookup
        // created.
        return _dicCarFacadeEquipment.Keys.ToArray<EEquipFacade_Slot>();
    }

    public bool CheckOpenFacadeSlot(EEquipFacade_Slot efacadeSlot)
    {
        if (_dicCarFacadeEquipment == null)
        {
            return false;
        }
        return _dicCarFacadeEquipment.ContainsKey(efacadeSlot);
    }

    // 判断是不是装备了
    public bool CheckFacadeWeaponIsEquip(EEquipFacade_Slot eFacadeSlot, int iFacadeID) {
        // Id 0 is never equipped. A slot with nothing current reads as 0 through TryGetValue.
        if (iFacadeID == 0) {
            return false;
        }
        int lastFacadeID = 0;
        _dicCurrentCarFacadeEquipment.TryGetValue(eFacadeSlot, out lastFacadeID);
        if (iFacadeID == lastFacadeID) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 根据面具槽位，获取面具id
    /// </summary>
    /// <param name="eFacadeSlot"></param>
    /// <returns></returns>
    public int GetFacadeWeaponIDBySlot(EEquipFacade_Slot eFacadeSlot) {
        // Returns 0 when the slot has no current part.
        if (!DicFacadeEquipSlot.ContainsKey(eFacadeSlot)) {
            return 0;
        }
        int iWeaponID = 0;
        DicFacadeEquipSlot.TryGetValue(eFacadeSlot, out iWeaponID);
        return iWeaponID;
    }
    /// <summary>
    /// 获取车刷新显示的数据
    /// </summary>
    /// <param name="bisLoading"></param>
    /// <returns></returns>
    public List<int> GetAllPartID(bool bisLoading) {
        // Order: car table id, then current facade ids above 0, then current applique ids above 0,
        // then the colour unless loading. Example: table id 1005, facade 2001, applique 3001 and
        // colour 4 give [1005, 2001, 3001, 4], or [1005, 2001, 3001] while loading.
        List<int> partID = new List<int>();
        partID.Add(this.GetItemTableId());

        foreach (KeyValuePair<EEquipFacade_Slot, int> item in _dicCurrentCarFacadeEquipment)
        {
            if (item.Value > 0) {
                partID.Add(item.Value);
            }
        }

        foreach (KeyValuePair<EApplique_PosType, int> item in _dicCurrentAppliqueID)
        {
            if (item.Value > 0) {
                partID.Add(item.Value);
            }
        }
        //loading的时候不需要加颜色
        if (!bisLoading) {
            partID.Add(this.CurrentColorIndex);
        }
        return partID;

    }

    /// <summary>
    /// 检测玩家车辆状态
    /// </summary>
    /// <returns></returns>
    public EPlayerCarStatus CheckPlayerCarStatus()
    {
        int iTableId = GetItemTableId();
        // Below the top tier, the row checked is the same car at quality + 1, found by table id
        // and quality.
        if (!IsTopLevel)
        {
            iTableId = TableInit.CarDataInfo.GetTableIdByTableIdAndQulity(iTableId, (int)this.GetItemBaseData()._Quality + 1);
        }
        TableCarData tableCarData = TableInit.CarDataInfo[iTableId];
        // Car advancement comes first: it is reported when the warehouse holds at least
        // _iNeedDebirsCount of the next row's debris item.
        if(tableCarData != null && !IsTopLevel)
        {
            GameItem tmpItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse,tableCarData._iDebirsId);
            if (tmpItem != null)
            {
                if (tmpItem.OwnAmount >= tableCarData._iNeedDebirsCount)
                {
                    return EPlayerCarStatus.CarAdvanced;
                }
            }
        }
        // If advancement is not available, any equipped item that can be upgraded or advanced
        // gives EquipUpgrade; otherwise the status is Normal.
        foreach(ulong pair in _DicEquip.Values)
        {
            EquipItem tmpItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(pair) as EquipItem;
            if (tmpItem != null && (tmpItem.IsUpgrade ||tmpItem.CanAdvanced))
            {
                return EPlayerCarStatus.EquipUpgrade;
            }
        }
        return EPlayerCarStatus.Normal;
    }

    /// <summary>
    /// Same equipment test as CheckPlayerCarStatus, without the car tier check.
    /// </summary>
    public bool CheckPlayerCarStrengthen()
    {
        foreach(ulong pair in _DicEquip.Values)
        {
            EquipItem tmpItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(pair) as EquipItem;
            if (tmpItem != null && (tmpItem.IsUpgrade ||tmpItem.CanAdvanced))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 车是否锁定
    /// </summary>
    /// <returns></returns>
    /// 
    public bool IsLocked(bool showWarn)
    {
        // Only Unused and InGame count as free; every other state is locked.
        if (this.CurCarState == ECarState_Type.ECarState_Unused)
        {
            return false;
        }
        if (this.CurCarState == ECarState_Type.ECarState_InGame)
        {
            return false;
        }

        // Without showWarn a locked state returns true silently. With it, HangUp and Stamina show
        // their own warnings, and any other locked state returns true with no dialog.
        if (!showWarn)
        {
            return true;
        }

        if (this.CurCarState == ECarState_Type.ECarState_HangUp)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_HangUpCarCantUse");
        }
        if (this.CurCarState == ECarState_Type.ECarState_Stamina)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_StaminaCarCantUse");
        }

        return true;
    }

    public CarAttriInfo GetMainAttriByFacadeSolt(EEquipFacade_Slot slot)
    {
        // Returns null for a slot with no main attribute, because TryGetValue overwrites the new
        // instance.
        CarAttriInfo carAttiInfo = new CarAttriInfo();
        _dicFacadeSoltMainAttribute.TryGetValue(slot, out carAttiInfo);
        return carAttiInfo;
    }
    /// <summary>
    /// 当前车面具孔可以获得的副属性
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public List<CarSecondProperty> GetDeputAttriByFacadeSolt(EEquipFacade_Slot slot)
    {
        // Returns null for a slot with no deputy list, for the same reason as above.
        List<CarSecondProperty> listInfo = new List<CarSecondProperty>();
        _dicFacadeSoltDeputyAttribute.TryGetValue(slot, out listInfo); 
        return listInfo;
    }
    /// <summary>
    /// 面具孔主属性集合
    /// </summary>
    public Dictionary<EEquipFacade_Slot, CarAttriInfo> DicFacadeSoltMainAttribute
    {
        get
        {
            return _dicFacadeSoltMainAttribute;
        }
    }
    /// <summary>
    /// 面具孔副属性集合
    /// </summary>
    public Dictionary<EEquipFacade_Slot, List<CarSecondProperty>> DicFacadeSoltDeputyAttribute
    {
        get
        {
            return _dicFacadeSoltDeputyAttribute;
        }
    }
    /// <summary>
    /// 面具孔特质+++刷新
    /// </summary>
    public Dictionary<EEquipFacade_Slot, int> DicFacadeSoltXiLianCount
    {
        // Read and written per slot through GetXiLianCountByFacadeSolt and
        // SetXiLianCountByFacadeSolt.
        get
        {
            return _dicFacadeSoltXiLianCount;
        }
    }

    /// <summary>
    /// 软重制面具孔主属性
    /// </summary>
    /// <param name="eslot"></param>
    /// <param name="ecarType"></param>
    /// <param name="fValue"></param>
    public void FillFacadeSoltMainAttribute(EEquipFacade_Slot eslot,ECarAttributeType ecarType ,float fValue)
    {
        // Types outside the open range from EAttribute_Null to EAttribute_Max are ignored. Unlike
        // ModifyFacadeSoltMainAttribute, this creates the slot's entry when it is missing.
        if (ecarType <= ECarAttributeType.EAttribute_Null || ecarType >= ECarAttributeType.EAttribute_Max) {
            return;
        }
        CarAttriInfo carAribute = null;
        _dicFacadeSoltMainAttribute.TryGetValue(eslot, out carAribute);
        if (carAribute == null)
        {
            carAribute = new CarAttriInfo();
            carAribute.eCarAttri = ecarType;
            carAribute.fValue = fValue;
            _dicFacadeSoltMainAttribute.Add(eslot, carAribute);
        }
        else
        {
            carAribute.eCarAttri = ecarType;
            carAribute.fValue = fValue;
        
        }
    }
    /// <summary>
    /// 软重制副属性数据
    /// </summary>
    /// <param name="eslot"></param>
    /// <param name="ecarType"></param>
    /// <param name="fValue"></param>
    public void FillFacadeSoltDecutAttribute(EEquipFacade_Slot eslot, ECarSecondProperty ecarType, float fValue, bool bisFirst)
    {
        // Inserts or replaces one deputy property by type. With bisFirst true the existing list is
        // cleared first, so a full list is loaded with bisFirst true for its first property and
        // false for the rest. Example: [A=1, B=2] with (B, 5, false) gives [A=1, B=5]; then (C, 3,
        // true) gives [C=3].
        List<CarSecondProperty> lisCarSecond = null;
        _dicFacadeSoltDeputyAttribute.TryGetValue(eslot, out lisCarSecond);
        if (lisCarSecond != null)
        {
            if (bisFirst)
            {
                lisCarSecond.Clear();
            }
            bool isChange = false;
            for (int i = 0; i < lisCarSecond.Count; ++i)
            {
                if (lisCarSecond[i].eCarSecondProperty == ecarType)
                {
                    lisCarSecond[i].fValue = fValue;
                    isChange = true;
                    break;
                }
                else
                {
                    continue; ;
                }
            }
            if (!isChange)
            {
                CarSecondProperty carSecond = new CarSecondProperty();
                carSecond.eCarSecondProperty = ecarType;
                carSecond.fValue = fValue;
                lisCarSecond.Add(carSecond);
            }
        }
        else
        {
            lisCarSecond = new List<CarSecondProperty>();
            CarSecondProperty carSecond = new CarSecondProperty();
            carSecond.eCarSecondProperty = ecarType;
            carSecond.fValue = fValue;
            lisCarSecond.Add(carSecond);
            _dicFacadeSoltDeputyAttribute.Add(eslot, lisCarSecond);
        }
    }
    //更改面具孔主属性
    /// <summary>
    /// 软重制面具孔主属性
    /// </summary>
    /// <param name="eslot"></param>
    /// <param name="ecarType"></param>
    /// <param name="fValue"></param>
    public void ModifyFacadeSoltMainAttribute(EEquipFacade_Slot eslot, ECarAttributeType ecarType, float fValue)
    {
        // Same range check as the Fill variant, but an entry must already exist; a missing one is
        // logged and nothing changes.
        if (ecarType <= ECarAttributeType.EAttribute_Null || ecarType >= ECarAttributeType.EAttribute_Max)
        {
            return;
        }
        CarAttriInfo carAribute = null;
        _dicFacadeSoltMainAttribute.TryGetValue(eslot, out carAribute);
        if (carAribute == null)
        {
            CAppLogPrint.ErrorFormat("FacadeSoltMainAttribute is null !!!!!!");
            return;
        }
        else
        {
            carAribute.eCarAttri = ecarType;
            carAribute.fValue = fValue;
        }
    }
    //软重置副属性
    /// <summary>
    /// 软重置副属性
    /// </summary>
    /// <param name="eslot"></param>
    /// <param name="listInfo"></param>
    public void ModifyFacadeSoltDecutAttribute(EEquipFacade_Slot eslot, List<CarSecondProperty> listInfo)
    {
        // Overwrites by position: entry i takes the type and value of listInfo[i], so order
        // matters. The counts must match, or the mismatch is logged and nothing changes. A slot
        // with no list returns silently.
        List<CarSecondProperty> lisCarSecond = null;
        _dicFacadeSoltDeputyAttribute.TryGetValue(eslot, out lisCarSecond);
        if (lisCarSecond == null)
        {

            return;
        }
        if (listInfo.Count != lisCarSecond.Count)
        {
            CAppLogPrint.ErrorFormat("CarSecondProperty count is same !!!!!!");
            return;
        }
        for (int i = 0; i < listInfo.Count; ++i)
        {
            lisCarSecond[i].eCarSecondProperty = listInfo[i].eCarSecondProperty;
            lisCarSecond[i].fValue = listInfo[i].fValue;
        }
    }

    public int GetXiLianCountByFacadeSolt(EEquipFacade_Slot eslot)
    {
        // Gives 0 for a slot that has never been set.
        int iRetCount = 0;
        _dicFacadeSoltXiLianCount.TryGetValue(eslot, out iRetCount);
        return iRetCount;
    }

    public void SetXiLianCountByFacadeSolt(EEquipFacade_Slot eslot, int iCount)
    {
        // Remove followed by Add overwrites any earlier count for the slot.
        _dicFacadeSoltXiLianCount.Remove(eslot);
        _dicFacadeSoltXiLianCount.Add(eslot, iCount);
    }

    public float GetMainAttriByFacadeSolt(EEquipFacade_Slot eslot, ECarAttributeType eattriType)
    {
        // The slot must have a main attribute, because GetMainAttriByFacadeSolt returns null for a
        // missing one.
        CarAttriInfo attri = GetMainAttriByFacadeSolt(eslot);
        return attri.fValue;
    }

    public string GetCarLogo()
    {
        // The car's brand enum value is used directly as the firm table id.
        int iFrimId = (int)_carDefineData._eCarBrand;
        TableCarFirmData tableCarFrimData = TableInit.CarFirmInfo[iFrimId];
        return tableCarFrimData._strCarFirmIcon;
    }

    public CarSecondProperty GetCarSecondProperty(int id)
    {
        List<int> listTmp = new List<int>();
        listTmp.Add(id);
        // Returns null when the property's total over all facade slots is not positive.
        List<CarSecondProperty> list = GetCarSecondProperty(listTmp);
        if (list == null || list.Count < 1)
        {
            return null;
        }
        return list[0];
    }

    public List<CarSecondProperty> GetCarSecondProperty(List<int> list)
    {
        List<CarSecondProperty> retList = new List<CarSecondProperty>();
        if (list == null || list.Count <= 0)
        {
            return retList;
        }
       // Each id is cast to ECarSecondProperty and given its total over all slots. Only positive
       // totals are returned. Example: slot one with type 3 = 0.02 and slot two with type 3 = 0.03
       // give one entry of 0.05.
       Dictionary<ECarSecondProperty,float> dic = GetCarSecondAttrDic();
       CarSecondProperty curAttr = null;
        foreach(int id in list)
        {
            curAttr = new CarSecondProperty();
            curAttr.eCarSecondProperty = (ECarSecondProperty)id;
            if (dic.ContainsKey(curAttr.eCarSecondProperty))
            {
                curAttr.fValue = dic[curAttr.eCarSecondProperty];
            }
            else
            {
                curAttr.fValue = 0;
            }
            if (curAttr.fValue > 0)
            {
                retList.Add(curAttr);
            }
        }

        return retList;
    }

    public Dictionary<ECarSecondProperty, float> GetCarSecondAttrDic()
    {
        // Adds up the deputy values of every facade slot, grouped by property type.
        Dictionary<ECarSecondProperty, float> retDic = new Dictionary<ECarSecondProperty, float>();
        foreach (KeyValuePair<EEquipFacade_Slot, List<CarSecondProperty>> item in DicFacadeSoltDeputyAttribute)
        {
            foreach (CarSecondProperty attritem in item.Value)
            {
                if (retDic.ContainsKey(attritem.eCarSecondProperty))
                {
                    retDic[attritem.eCarSecondProperty] += attritem.fValue;
                }
                else
                {
                    retDic.Add(attritem.eCarSecondProperty, attritem.fValue);
                }
            }
        }

        return retDic;
    }

    public Dictionary<ECarAttributeType, float> GetEquipMainAttr()
    {
        // Adds up the main attributes of the facade slots, grouped by attribute type, so two slots
        // with MaxSpeed 2 and 3 give MaxSpeed 5.
        Dictionary<ECarAttributeType, float> retDic = new Dictionary<ECarAttributeType, float>();
        foreach (KeyValuePair<EEquipFacade_Slot, CarAttriInfo> item in _dicFacadeSoltMainAttribute)
        {
            if (retDic.ContainsKey(item.Value.eCarAttri))
            {
                retDic[item.Value.eCarAttri] += item.Value.fValue;
            }
            else
            {
                retDic.Add(item.Value.eCarAttri, item.Value.fValue);
            }
        }
        return retDic;
    }
    #region 车辆出厂参数
    public Table_CarParams GetCarParams()
    {
        //static id => 原始的车辆id
        int iParamsId = this.GetItemTableId() % 1000;
        return TableInit.carParams[iParamsId];
    }
    #endregion

    public int CarUseCount
    {
        get { return _carUseCount; }

        // Each assignment calls UpateExtraData; InitCarCount sets the value without that call.
        set { _carUseCount = value; UpateExtraData(); }
    }


    public void InitCarCount(int iCount)
    {
        _carUseCount = iCount;
    }

    /// <summary>
    /// 初始化车辆的掠夺点
    /// </summary>
    /// <param name="pref"></param>
    public void InitCarPrefPoint(int pref)
    {
        // Stored without calling UpateExtraData. GetZHScorePoint reads it back.
        _iCarPrefPoint = pref;
    }

    public List<EquipQuickStrengthen> CalNeedStrengthen(int needPref,ref bool limit,ref int pref)
    {
        int iMinQuality = 0;
        int iMaxQuality = (int)EItem_Quality.EItem_Quality_T7;
        EquipItem EquipItem = null;
        List<EquipQuickStrengthen> listInfo = new List<EquipQuickStrengthen>();
        List<EquipQuickStrengthen> retList = null;
        // Walks the quality tiers from lowest up to just below T7. Within a tier, items at that
        // tier are priced from their own table id, and items already below it from their
        // nextBaseData. Results are added to the list, and the method returns as soon as the ref
        // value pref reaches needPref.
        for (int i = iMinQuality; i < iMaxQuality; ++i)
        {
            foreach (KeyValuePair<EEquip_Slot, ulong> valuItem in _DicEquip)
            {
                EquipItem = bagModel.GetItemByUniqueID(valuItem.Value) as EquipItem;
                if (EquipItem != null)
                {
                    if (i == (int)EquipItem.GetItemBaseData()._Quality)
                    {
                        retList = EquipItem.CalNextQulityAddPrf(EquipItem.GetItemTableId(), needPref, ref limit, ref pref);
                        if (retList != null)
                        {
                            listInfo.AddRange(retList);
                        }
                        if (pref >= needPref)
                        {
                            return listInfo;
                        }
                    }
                    else if (i > (int)EquipItem.GetItemBaseData()._Quality)
                    {
                        if (EquipItem.nextBaseData != null)
                        {
                            retList = EquipItem.CalNextQulityAddPrf(EquipItem.nextBaseData._ItemId, needPref, ref limit, ref pref);
                            if (retList != null)
                            {
                                listInfo.AddRange(retList);
                            }
                            if (pref >= needPref)
                            {
                                return listInfo;
                            }
                        }
                    }
                }
            }
        }
        return listInfo;
    }

    public bool EquipIsAdvanced()
    {
        bool isAdvanced = false;
        EquipItem EquipItem = null;
        // True when at least one equipped item found in the bag is not at its top tier.
        foreach (KeyValuePair<EEquip_Slot, ulong> valuItem in _DicEquip)
        {
            EquipItem = bagModel.GetItemByUniqueID(valuItem.Value) as EquipItem;
            if (EquipItem != null && !EquipItem.IsTopLevel)
            {
                isAdvanced = true;
            }
        }
        return isAdvanced;
    }

    public Dictionary<int,FacadeAttrInfo> GetDicFacadeAttrInfo()
    {
        // Returns the live dictionary, not a copy.
        return _dicFacadeAttrInfo;
    }
    public bool FacadeIsAdjust(int id)
    {
        // True only when an entry exists for the id and its isAdjusted flag is set.
        if (_dicFacadeAttrInfo != null)
        {
            if (_dicFacadeAttrInfo.ContainsKey(id) && _dicFacadeAttrInfo[id].isAdjusted)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 根据面具id获取面具调整值数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FacadeAttrInfo GetFacadeAttrInfo(int id)
    {
        // A miss stores a new FacadeAttrInfo(id, false), so reading an unknown id adds an entry to
        // the map.
        if (_dicFacadeAttrInfo.ContainsKey(id))
        {
            return _dicFacadeAttrInfo[id];
        }
        FacadeAttrInfo attrInfo = new FacadeAttrInfo(id, false);
        _dicFacadeAttrInfo.Add(id, attrInfo);
        return attrInfo;
        
    }
}
