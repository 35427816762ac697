/*
 * Strengthens an equipment item by feeding it materials that add enchant experience, up to the
 * _iExp cap for its template. PerviewCompound estimates the experience, gold and per-attribute
 * gains for the chosen materials, and keeps the gains and experience in static fields. Compound
 * checks the materials against the strengthen table, charges gold, deletes the materials, raises
 * _Enchantlvl and recalculates the related car. Compound copies the static gains from the last
 * preview into the param, so ChangeValue reflects that preview only if PerviewCompound was called
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
/// <summary>
///  物品强化Logic
/// </summary>
public class StrengthenParam :ForgeParamInterface
{
    public bool _bIsDiamond;
    /// <summary>
    /// This is the experience actually applied, written by both PerviewCompound and Compound.
    /// </summary>
    public int _iAddExp;
    /// <summary>
    /// This gold estimate is set by PerviewCompound only; Compound computes and charges its own
    /// amount.
    /// </summary>
    public int _iConsumeGameCoin;
    public bool _bIsCrit; // 是否暴击
    /// <summary>
    /// These are the caller's chosen materials. Compound requires each id and count to match the
    /// strengthen table exactly.
    /// </summary>
    public List<stItemInfo> listInfo = new List<stItemInfo>();
    /// <summary>
    /// These are the per-attribute gains. PerviewCompound inserts keys with Dictionary.Add, so the
    /// dictionary must not already hold those attribute types or the Add throws.
    /// </summary>
    public Dictionary<ECarAttributeType, float> ChangeValue = new Dictionary<ECarAttributeType, float>();
}

public class ItemStrengthen : BaseLogic_ItemForge
{
    /// <summary>
    /// Holds the last preview's gains, shared by all instances, which Compound hands to the param.
    /// </summary>
    static Dictionary<ECarAttributeType, float> _ChangeValue = new Dictionary<ECarAttributeType, float>();
    static int iAddExp = 0;
    public ItemStrengthen(string name)
        : base(name)
    {

    }

    public override EErrorCode Compound(GameItem item, ForgeParamInterface param)
    {
        StrengthenParam sParam = param as StrengthenParam;
        if (sParam == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        EquipItem pEquipment = item as EquipItem;
        if (pEquipment == null)
        {
            return EErrorCode.ErrorCode_GameItemIsNull;
        }
        Table_ItemStrengthen tItem = TableInit.ItemStrengthenInfo[pEquipment.GetItemTableId()];
        if (tItem == null)
        {
            return EErrorCode.ErrorCode_TplNull;
        }
        // Strengthening stops once the enchant level reaches the table's experience cap.
        if (pEquipment._Enchantlvl >= tItem._iExp)
        {
            //已强化值已经满
            return EErrorCode.ErrorCode_StrengthLevelLimit;
        }
        if (sParam.listInfo.Count <= 0)
        {
            return EErrorCode.ErrorCode_NeedMaterialListIsEmpty;
        }
        PlayerAttriModel PAModel = ModelManager.GetModel("PlayerAttriModel") as PlayerAttriModel;
        if (PAModel == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        GameBagManagerModel BagModel = ModelManager.GetModel("GameBagManagerModel") as GameBagManagerModel;
        if (BagModel == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        if (!BagModel.CheckItemListIsEnough(sParam.listInfo))
        {
            //道具数量不足
            return EErrorCode.ErrorCode_GameItemNotEnough;
        }
        int iAddExpValue = 0;
        int iGoldValue = 0;
        foreach (stItemInfo material in sParam.listInfo)
        {
            if (!tItem._dicNeedMaterial.ContainsKey(material._iItemId))
            {
                //消耗物品与数据库不匹配
                return EErrorCode.ErrorCode_MaterialMismatching;
            }
            // Each count must equal the table's count exactly, not merely cover it.
            if (tItem._dicNeedMaterial[material._iItemId] != material._iItemNum)
            {
                //消耗物品数量不匹配
                return EErrorCode.ErrorCode_NeedMaterialCountMismatching;
            }
            GameItem pItem = BagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, material._iItemId);
            // Each material, read from the warehouse bag, gives its _ExtraValue times its count in
            // experience and a proportional share of the table gold. For example, 5 units of value
            // 10 with cap 200 and price 1000 give 50 experience and 50 / 200 × 1000 = 250 gold.
            iAddExpValue += pItem.GetItemBaseData()._ExtraValue * material._iItemNum;
            iGoldValue += (int)((float)pItem.GetItemBaseData()._ExtraValue * material._iItemNum / tItem._iExp * tItem._iMoneyNum);
        }
        // When the list has as many entries as the table's material set, the full cap and full
        // price replace the summed shares.
        if (sParam.listInfo.Count == tItem._dicNeedMaterial.Count)
        {
            iAddExpValue = tItem._iExp;
            iGoldValue = tItem._iMoneyNum;
        }
        // The check and the subtraction both use iGoldValue.
        if (!PAModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, iGoldValue))
        {
            return EErrorCode.ErrorCode_GoldNotEnough;
        }
        if (!BagModel.CheckItemListIsEnough(sParam.listInfo))
        {
            return EErrorCode.ErrorCode_GameItemNotEnough;
        }
        // Gold is taken before the materials are deleted.
        if (!PAModel.SubMoney(EEconomic_Type.EconomicType_GoldCoin, iGoldValue))//消耗金币数量 
        {
            return EErrorCode.ErrorCode_GoldNotEnough;
        }
        if (BagModel.DelItemListByTableId(sParam.listInfo) != EErrorCode.ErrorCode_Success)
        {
            return EErrorCode.ErrorCode_DelItemFailed;
        }
        foreach (stItemInfo material in sParam.listInfo)
        {
            // Every consumed material is recorded on the equipment by id and count.
            pEquipment.AddStrengthenList(material._iItemId, material._iItemNum);
        }
        sParam.ChangeValue = _ChangeValue;

        // Experience is added and then clamped to the cap. For example, level 180 plus 50 with cap
        // 200 ends at 200, while _iAddExp still reports 50.
        pEquipment._Enchantlvl += iAddExpValue;
        if (pEquipment._Enchantlvl > tItem._iExp)
        {
            pEquipment._Enchantlvl = tItem._iExp;
        }
        sParam._iAddExp = iAddExpValue;
        pEquipment.UpateExtraData();
        // GetRelatedCar must return a car here, because its attributes are recalculated
        // immediately.
        CarItem pParentCar = pEquipment.GetRelatedCar();
        pParentCar.CalculateAttribute();

        return EErrorCode.ErrorCode_Success;
    }

    /////////////////////////////////////////////////////////////////////////////
    public override EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param)
    {
        // Strengthening is applied inside Compound, so there is nothing left to confirm.
        return EErrorCode.ErrorCode_Success;
    }

    public override bool PerviewCompound(GameItem item, ForgeParamInterface param)
    {
        StrengthenParam sParam = param as StrengthenParam;
        if (sParam == null)
        {
            return false;
        }
        EquipItem pEquipment = item as EquipItem;
        if (pEquipment == null)
        {
            return false;
        }
        Table_ItemStrengthen tItem = TableInit.ItemStrengthenInfo[pEquipment.GetItemTableId()];
        if (tItem == null)
        {
            return false;
        }
        if (pEquipment._Enchantlvl >= tItem._iExp)
        {
            return false;
        }

        // ChangeValue is seeded at zero with every attribute type the equipment's definition
        // lists.
        foreach (stEquipAttributeInfo attributeInfo in pEquipment.EquipmentDefineData._listAttributeInfo)
        {
            sParam.ChangeValue.Add(attributeInfo._ePropertyType, 0);
        }
        int iAddExpValue = 0;
        foreach (stItemInfo material in sParam.listInfo)
        {
            // Preview reads material values from the items table rather than from bag items, and
            // does not check them against the strengthen table.
            iAddExpValue += TableInit.ItemsInfo[material._iItemId]._ExtraValue * material._iItemNum;
        }
        // The experience is clamped to the room left below the cap. For example, level 180, cap
        // 200 and 50 offered gives 20.
        if (pEquipment._Enchantlvl + iAddExpValue > tItem._iExp)
        {
            iAddExpValue = tItem._iExp - pEquipment._Enchantlvl;
        }

        ECarAttributeType[] eTypeArr = sParam.ChangeValue.Keys.ToArray();
        int ilKeyNum = eTypeArr.Length;
        for (int index = 0; index < ilKeyNum; ++index)
        {
            // ItemManager computes each gain from the template, attribute type, slot, quality and
            // the clamped experience. ACC gains then have their sign flipped.
            sParam.ChangeValue[eTypeArr[index]] = Singleton<ItemManager>.Instance.GetStrengthenAddValue(item.GetItemTableId(),
                                                                                  eTypeArr[index],
                                                                                  pEquipment.EquipmentDefineData._eRelatedSlot,
                                                                                  pEquipment.EquipmentDefineData._eQuality,
                                                                                  iAddExpValue);
            if (eTypeArr[index] == ECarAttributeType.EAttribute_ACC)
            {
                sParam.ChangeValue[eTypeArr[index]] = -sParam.ChangeValue[eTypeArr[index]];
            }
        }

        sParam._iAddExp = iAddExpValue;
        iAddExp = iAddExpValue;
        // The gold estimate is proportional to the clamped experience. For example, 20 of 200 at
        // price 1000 gives 100.
        sParam._iConsumeGameCoin = (int)((float)iAddExp / tItem._iExp * tItem._iMoneyNum);
        _ChangeValue = sParam.ChangeValue;
        return true;
    }
}
