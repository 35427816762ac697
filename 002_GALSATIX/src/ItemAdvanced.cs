/*
 * Advances a car or an equipment item to the template given by the advancement table's _iToId, and
 * previews what that advance would change. Both Compound and PerviewCompound look up
 * ItemAdvancedInfo by the item's current table id and branch on its sort. PerviewCompound fills
 * the AdvancedParam's _ChangerAfter, and for equipment also perview, without charging the player.
 * Compound checks requirements, takes materials and money, and writes the attribute diff into
 * _ChangerAfter. A car advances whenever its checks pass; equipment advances only with a perfect
 * item or a successful random roll. Compound stops at the first failure and returns it as an
 * EErrorCode.
 */
using System.Collections.Generic;
/// <summary>
/// 进阶Logic
/// </summary>
public class ItemAdvanced : BaseLogic_ItemForge
{
    public ItemAdvanced(string name)
        : base(name)
    {

    }

    /////////////////////////////////////////////////////////////////////////////
    public override EErrorCode Compound(GameItem item, ForgeParamInterface param)
    {
        // Any other parameter type is rejected, because the result diff is written back into
        // AdvancedParam._ChangerAfter.
        AdvancedParam stParam = param as AdvancedParam;
        if (stParam == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        // Only cars and equipment can advance. The sort comes from the item's table id, and each
        // branch checks the concrete item type again.
        EItem_Sort eSort = Singleton<ItemManager>.Instance.GetItemSortByTableID(item.GetItemTableId());
        if (eSort != EItem_Sort.EItem_Sort_Car &&
            eSort != EItem_Sort.EItem_Sort_Equip)
        {
            return EErrorCode.ErrorCode_CanNotAdvanced;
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
        // This row is read before the branch but only tested for null inside it, after the
        // item-level checks. So a top-level item reports HaveTopQuality even when it has no table
        // row.
        Table_ItemAdvancedData tData = TableInit.ItemAdvancedInfo[item.GetItemTableId()];
        if (eSort == EItem_Sort.EItem_Sort_Car)
        {
            CarItem carItem = item as CarItem;
            if (carItem == null)
            {
                return EErrorCode.ErrorCode_GameItemIsNull;
            }
            if (carItem.IsTopLevel == true)
            {
                return EErrorCode.ErrorCode_HaveTopQuality;
            }
            if (tData == null)
            {
                return EErrorCode.ErrorCode_TplNull;
            }

            // Cars pay only the table's material list. This path has no money cost, no diamond
            // substitution and no random roll.
            if (!BagModel.CheckItemListIsEnough(tData._listNeedInfo))
            {
                return EErrorCode.ErrorCode_GameItemNotEnough;
            }
            if (BagModel.DelItemListByTableId(tData._listNeedInfo) != EErrorCode.ErrorCode_Success)
            {
                return EErrorCode.ErrorCode_DelItemFailed;
            }
            //保存现成变化的属性
            Dictionary<ECarAttributeType, float> dicBeforeChange = carItem.AttributeValueDic;
            // Swapping the template, refreshing extra data and table id, and then recalculating
            // attributes gives the after-state that is diffed against dicBeforeChange.
            if (!carItem.ResetTpl(tData._iToId))
            {
                return EErrorCode.ErrorCode_ResetItemFail;
            }
            carItem.UpateExtraData();
            carItem.UpateTableId();
            carItem.CalculateAttribute();
            //保存现成变化的属性
            stParam._ChangerAfter = Singleton<ItemManager>.Instance.GetDiffAttri(dicBeforeChange, carItem.AttributeValueDic);
        }
        else if (eSort == EItem_Sort.EItem_Sort_Equip)
        {
            EquipItem pEquipment = item as EquipItem;
            if (pEquipment == null)
            {
                return EErrorCode.ErrorCode_GameItemIsNull;
            }
            // Equipment is refused when its quality is higher than allowed by the car it relates
            // to. This check runs before the top-level and strengthen-level checks.
            if (pEquipment.IsQualityHightRelatedCar(false))
            {
                return EErrorCode.ErrorCode_QualityHigherOwners;
            }
            if (pEquipment.IsTopLevel == true)
            {
                return EErrorCode.ErrorCode_HaveTopQuality;
            }
            if (pEquipment.CanAdvanced == false)
            {
                //装备强化等级不足
                return EErrorCode.ErrorCode_StrengthLevelNotEnough;
            }
            if (tData == null)
            {
                return EErrorCode.ErrorCode_TplNull;
            }

            List<stItemInfo> listAllNeedItem = new List<stItemInfo>();
            List<stItemInfo> listNotEnough = new List<stItemInfo>();
            stItemInfo extraAdvanceItem = new stItemInfo();// 进阶
            int needGold = 0;//基础进阶需要金币
            int needDiamond = 0;//钻石功能

            int addEnhance = 0;//最后的赋予的强化等级
            int ilCurrentUseEnhanceExp = 0;//当前使用的强化道具增加的经验值

            //最终所需物品
            if (stParam.bisOnlyDiamondOperation)
            {
                // Diamond-only mode charges a tenth of the table's money cost in diamonds instead
                // of gold. This is integer division, so 1000 becomes 100 and 15 becomes 1.
                needDiamond += tData._iMoneyNum / 10;
            }
            else
            {
                needGold = tData._iMoneyNum;
            }

            // The table's materials are copied into a separate list, so the auto-diamond step can
            // lower counts without changing the table's own list.
            foreach (stItemInfo item_ in tData._listNeedInfo)
            {
                listAllNeedItem.Add(item_);
            }

            // The optional extra advancement item is used only when the equipment names one and
            // the bag holds at least one. Its _ExtraValue from the items table is added to the
            // success rate further down.
            if (pEquipment._iAdvancedUseItemId != 0 && BagModel.CheckSingleItemIsEnough(pEquipment._iAdvancedUseItemId, 1))
            {
                extraAdvanceItem._iItemId = pEquipment._iAdvancedUseItemId;
                extraAdvanceItem._iItemNum = 1;
                listAllNeedItem.Add(extraAdvanceItem);

                if (TableInit.ItemsInfo[pEquipment._iAdvancedUseItemId] != null)
                {
                    ilCurrentUseEnhanceExp += TableInit.ItemsInfo[pEquipment._iAdvancedUseItemId]._ExtraValue;
                }
            }

            // With auto-diamond on, each unit reported in listNotEnough costs 50 diamonds, and
            // that count is subtracted from the matching needed entry, which is dropped once it
            // reaches zero or below. For example, needing 5 with 2 reported short costs 100
            // diamonds and leaves the entry at 3. A short blueprint cannot be replaced by diamonds
            // and fails the whole call.
            if (stParam.bisAutoDiamond)
            {
                /* 如果材料不足，那么使用钻石得进阶 */
                if (!BagModel.CheckItemListIsEnough(listAllNeedItem, ref listNotEnough))
                {
                    foreach (stItemInfo notEnoughItem in listNotEnough)
                    {
                        if (Singleton<ItemManager>.Instance.GetItemSortByTableID(notEnoughItem._iItemId) == EItem_Sort.EItem_Sort_EquipmentBlueprint)
                        {
                            return EErrorCode.ErrorCode_GameItemNotEnough;
                        }
                        needDiamond += notEnoughItem._iItemNum * 50;
                        for (int index = 0; index < listAllNeedItem.Count; index++)
                        {
                            stItemInfo tempItem = listAllNeedItem[index];
                            if (tempItem._iItemId == notEnoughItem._iItemId)
                            {
                                // stItemInfo is a struct, so the reduced count is written back to
                                // the list.
                                tempItem._iItemNum -= notEnoughItem._iItemNum;
                                listAllNeedItem[index] = tempItem;
                                if (tempItem._iItemNum <= 0)
                                {
                                    listAllNeedItem.RemoveAt(index);
                                }

                            }
                        }
                    }
                }
            }
            else if (!BagModel.CheckItemListIsEnough(listAllNeedItem))
            {
                return EErrorCode.ErrorCode_GameItemNotEnough;
            }

            // Diamonds and gold are checked here and taken just before the materials are deleted.
            if (needDiamond > 0 && !PAModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, needDiamond))
            {
                return EErrorCode.ErrorCode_DiamondNotEnough;
            }

            if (needGold > 0 && !PAModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, needGold))
            {
                return EErrorCode.ErrorCode_GoldNotEnough;
            }
            bool bUsePerfect = false;//是否使用完美符
            // A perfect item is used only when requested and held in full. It is deleted along
            // with the materials and skips the random roll. It joins the list after the shortfall
            // check, so its availability is checked only here.
            if (stParam.bisAddRate && BagModel.CheckSingleItemIsEnough(tData._perfectItem._iItemId, tData._perfectItem._iItemNum))
            {
                bUsePerfect = true;
                listAllNeedItem.Add(tData._perfectItem);
            }

            if (needDiamond > 0 && !PAModel.SubMoney(EEconomic_Type.EconomicType_Diamond, needDiamond))
            {
                return EErrorCode.ErrorCode_DiamondNotEnough;
            }
            if (needGold > 0 && !PAModel.SubMoney(EEconomic_Type.EconomicType_GoldCoin, needGold))
            {
                return EErrorCode.ErrorCode_GoldNotEnough;
            }
            if (BagModel.DelItemListByTableId(listAllNeedItem) != EErrorCode.ErrorCode_Success)
            {
                return EErrorCode.ErrorCode_DelItemFailed;
            }

            // Without a perfect item, the advance succeeds when a roll from Utils.GetRandom(0,
            // 10000) is at or below _iRate plus the extra item's value. For example, a rate of
            // 3000 plus an extra of 500 succeeds on rolls up to 3500.
            if (!bUsePerfect)
            {
                //计算概率
                int ilRealGoal = tData._iRate + ilCurrentUseEnhanceExp;
                if (Utils.GetRandom(0, 10000) <= ilRealGoal)
                {
                    bUsePerfect = true;
                }
                else
                {
                    // By the time a roll fails, money and materials are already consumed. The
                    // failure is counted on the equipment, extra data is saved, and
                    // AdvancedGaiLvFaild is returned with the template unchanged.
                    pEquipment._AdvancedFailedTimes++;
                    if (pEquipment._AdvancedFailedTimes >= tData._iTimes)
                    {
                        bUsePerfect = true;
                    }
                    pEquipment.UpateExtraData();
                    return EErrorCode.ErrorCode_AdvancedGaiLvFaild;
                }
            }


            if (bUsePerfect)
            {
                //保存现成变化的属性
                Dictionary<ECarAttributeType, float> dicBeforeChange = pEquipment.GetAddAttributeValueDic();
                // This follows the same after-state sequence as the car path. The difference is
                // that the diff uses the equipment's added attributes and the related car is
                // recalculated, so GetRelatedCar must return a car here.
                if (!pEquipment.ResetTpl(tData._iToId))
                {
                    return EErrorCode.ErrorCode_ResetItemFail;
                }
                pEquipment.UpateExtraData();
                pEquipment.UpateTableId();
                CarItem oParentCar = pEquipment.GetRelatedCar();
                oParentCar.CalculateAttribute();
                //保存现成变化的属性
                stParam._ChangerAfter = Singleton<ItemManager>.Instance.GetDiffAttri(dicBeforeChange, pEquipment.GetAddAttributeValueDic());
            }
        }
        return EErrorCode.ErrorCode_Success;

    }

    /////////////////////////////////////////////////////////////////////////////
    public override EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param)
    {
        // Advancement is applied entirely inside Compound, so there is nothing left to confirm.
        return EErrorCode.ErrorCode_Success;
    }

    public override bool PerviewCompound(GameItem item, ForgeParamInterface param)
    {
        // Preview only reads tables and item state. It takes no materials or money from the
        // player.
        AdvancedParam stParam = param as AdvancedParam;
        if (stParam == null)
        {
            return false;
        }
        EItem_Sort eSort = Singleton<ItemManager>.Instance.GetItemSortByTableID(item.GetItemTableId());
        if (eSort != EItem_Sort.EItem_Sort_Car &&
            eSort != EItem_Sort.EItem_Sort_Equip)
        {
            return false;
        }
        if (eSort == EItem_Sort.EItem_Sort_Car)
        {
            CarItem carItem = item as CarItem;
            if (carItem == null)
            {
                return false;
            }
            Table_ItemAdvancedData tData = TableInit.ItemAdvancedInfo[carItem.GetItemTableId()];
            if (tData == null)
            {
                return false;
            }
            // Cars are previewed from table data. The base attributes of the current and target
            // car rows are diffed, then equipment in newly opened slots is added on top.
            TableCarData fromCarData = TableInit.CarDataInfo[carItem.GetItemTableId()];
            TableCarData toCarData = TableInit.CarDataInfo[tData._iToId];
            List<stCarOpenEquip> listNewOpenSlotEquip = new List<stCarOpenEquip>();
            // Only the first ten property slots are compared. A slot counts as newly opened when
            // the target row has equipment there and the current row has table id 0.
            for (int index = 0; index < 10; ++index)
            {
                if (toCarData._listPropertyEquipSlot[index].iTableId != 0)
                {
                    if (fromCarData._listPropertyEquipSlot[index].iTableId == 0)
                    {
                        listNewOpenSlotEquip.Add(toCarData._listPropertyEquipSlot[index]);
                    }
                }
            }

            //附加属性
            stParam._ChangerAfter = Singleton<ItemManager>.Instance.GetDiffAttri(fromCarData._dicbaseArrti, toCarData._dicbaseArrti);
            {
                int ilOpenSlotNum = listNewOpenSlotEquip.Count;
                for (int index = 0; index < ilOpenSlotNum; ++index)
                {
                    int ilAttrNum = TableInit.EquipmentInfo[listNewOpenSlotEquip[index].iTableId]._listAttributeInfo.Count;
                    for (int k = 0; k < ilAttrNum; ++k)
                    {
                        ECarAttributeType eType = TableInit.EquipmentInfo[listNewOpenSlotEquip[index].iTableId]._listAttributeInfo[k]._ePropertyType;
                        float fValue = TableInit.EquipmentInfo[listNewOpenSlotEquip[index].iTableId]._listAttributeInfo[k]._fValue;
                        // Slot equipment only adjusts attribute types already present in the base
                        // diff. ACC values are subtracted rather than added, so an ACC diff of 2
                        // with a slot value of 0.5 becomes 1.5.
                        if (stParam._ChangerAfter.ContainsKey(eType))
                        {
                            if (eType == ECarAttributeType.EAttribute_ACC)
                            {
                                stParam._ChangerAfter[eType] -= fValue;
                            }
                            else
                            {
                                stParam._ChangerAfter[eType] += fValue;
                            }
                        }
                    }
                }
            }
        }
        else if (eSort == EItem_Sort.EItem_Sort_Equip)
        {
            EquipItem pEquipment = item as EquipItem;
            if (pEquipment == null)
            {
                return false;
            }
            Table_ItemAdvancedData tData = TableInit.ItemAdvancedInfo[pEquipment.GetItemTableId()];
            if (tData == null)
            {
                return false;
            }

            // Equipment is previewed by creating an item of the target template and diffing its
            // added attributes against the current ones. The new item is handed back through
            // stParam.perview.
            GameItem oNewItem = Singleton<ItemManager>.Instance.CreateNewItem(tData._iToId, EItem_CreateLog.EItemCreateLog_PerviewCompound);
            if (oNewItem == null)
            {
                return false;
            }
            EquipItem pNewEquipment = oNewItem as EquipItem;
            if (pNewEquipment == null)
            {
                return false;
            }

            stParam._ChangerAfter = Singleton<ItemManager>.Instance.GetDiffAttri(pEquipment.GetAddAttributeValueDic(), pNewEquipment.GetAddAttributeValueDic());

            stParam.perview = oNewItem;
        }


        return true;
    }
}
