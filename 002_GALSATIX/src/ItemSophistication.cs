/*
 * Rerolls the main and secondary attributes of one facade slot on a car, in two steps that share
 * static state. Compound charges the gold and diamond prices carried in SophisticationParam. It
 * then rolls new values from the XiLian row for the slot's reroll count and from the facade part
 * table. The result is stored in the param and in the static _MainChangeValue and
 * _DecuChangeValue. ConfirmCompound later writes those static values into the param's slot and
 * clears them, so it applies whatever the most recent Compound produced.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///  精炼Logic
/// </summary>
class SophisticationParam : ForgeParamInterface
{
    /// <summary>
    /// The caller supplies the prices. Compound needs at least one of them above zero and returns
    /// DataError otherwise.
    /// </summary>
    public int ilCostGoldCoin = 0;//消耗的金币
    public int ilCostDiamond = 0;//消耗的钻石
    public CarAttriInfo MainChangeValue = new CarAttriInfo();
    public List<CarSecondProperty> DecuChangeValue = new List<CarSecondProperty>();
    /// <summary>
    /// This is the facade slot used by both Compound and ConfirmCompound; it defaults to
    /// EFacadeSlot_Max.
    /// </summary>
    public EEquipFacade_Slot eSlot = EEquipFacade_Slot.EFacadeSlot_Max;
}

public class ItemSophistication : BaseLogic_ItemForge
{
    /// <summary>
    /// This pending reroll is shared by all instances between Compound and ConfirmCompound. An
    /// EAttribute_Max main type together with an empty list means there is nothing to apply.
    /// </summary>
    static CarAttriInfo _MainChangeValue = new CarAttriInfo();
    static List<CarSecondProperty> _DecuChangeValue = new List<CarSecondProperty>();

    public ItemSophistication(string name)
        : base(name)
    {

    }


    public override EErrorCode Compound(GameItem item, ForgeParamInterface param)
    {
        SophisticationParam stParam = param as SophisticationParam;
        if (stParam == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        CarItem oItem = item as CarItem;
        if (oItem == null)
        {
            return EErrorCode.ErrorCode_GameItemIsNull;
        }
        PlayerAttriModel PAModel = ModelManager.GetModel("PlayerAttriModel") as PlayerAttriModel;
        if (PAModel == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        if (stParam.ilCostGoldCoin > 0 || stParam.ilCostDiamond > 0)
        {
            if (stParam.ilCostGoldCoin > 0)
            {
                if (!PAModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, stParam.ilCostGoldCoin))
                {
                    return EErrorCode.ErrorCode_GoldNotEnough;
                }
                // Diamonds are checked before any gold is taken.
                if (stParam.ilCostDiamond > 0 && !PAModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, stParam.ilCostDiamond))
                {
                    return EErrorCode.ErrorCode_DiamondNotEnough;
                }
                if (!PAModel.SubMoney(EEconomic_Type.EconomicType_GoldCoin, stParam.ilCostGoldCoin))
                {
                    return EErrorCode.ErrorCode_GoldNotEnough;
                }
            }
            // Diamonds are checked again and taken here, whether or not gold was charged above.
            if (stParam.ilCostDiamond > 0)
            {
                if (!PAModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, stParam.ilCostDiamond))
                {
                    return EErrorCode.ErrorCode_DiamondNotEnough;
                }
                if (!PAModel.SubMoney(EEconomic_Type.EconomicType_Diamond, stParam.ilCostDiamond))
                {
                    return EErrorCode.ErrorCode_DiamondNotEnough;
                }
            }
            //最多到99
            int ilXiLianCount = oItem.GetXiLianCountByFacadeSolt(stParam.eSlot);
            // The count is capped at 99 and the XiLian row is read at count + 1, so rows 1 to 100
            // are used. For example, 5 earlier rerolls read row 6.
            ilXiLianCount = ilXiLianCount > 99 ? 99 : ilXiLianCount;
            TableXiLian tableXiLian = TableInit.XiLian[ilXiLianCount + 1];
            int ilFacadePartKey = Singleton<ItemManager>.Instance.GetFacadePartKey(stParam.eSlot, oItem.GetItemTableId());
            TableFacadePartData stTableFacade = TableInit.FacadePart[ilFacadePartKey];
            stParam.MainChangeValue.eCarAttri = stTableFacade._carAttriInfo.eCarAttri;
            stParam.MainChangeValue.fValue = oItem.GetMainAttriByFacadeSolt(stParam.eSlot, stTableFacade._carAttriInfo.eCarAttri);
            float fSub = stTableFacade._carAttriInfoMax.fValue - stParam.MainChangeValue.fValue;
            // The main value moves a random fraction of the way from its current value toward the
            // table maximum. For example, current 40, maximum 100 and a roll of 2500 give 40 +
            // 0.25 × 60 = 55.
            stParam.MainChangeValue.fValue += (Utils.GetRandom(tableXiLian._iMinPercent, tableXiLian._iMaxPercent) / 10000.0f) * fSub;

            //附加属性
            Dictionary<ECarSecondProperty, float> dict = new Dictionary<ECarSecondProperty, float>();
            foreach (KeyValuePair<ECarSecondProperty, float> deputyAttr in stTableFacade._dicDeputyAttr)
            {
                dict.Add(deputyAttr.Key, deputyAttr.Value);
            }
            int ilChangeCount = stTableFacade._iCountMax;
            int ilQuality = tableXiLian._iFirstQuality;//赋予
            int ilSecondQuality = stTableFacade._dicDeputyAttr.Count;
            // This is a random ordering of the deputy indices from 0 to count-1. Each pass takes
            // the next index and walks the copied dictionary to that position.
            List<int> RandList = Utils.GetRandomList(0, ilSecondQuality);
            int ilIndex = 0;
            // Because this is a do-while loop, at least one secondary property is rolled even when
            // _iCountMax is zero or less.
            do
            {
                int nIndex = RandList[ilIndex];//产生随机下标
                ilIndex++;
                int ilCount = 0;
                foreach (KeyValuePair<ECarSecondProperty, float> deputyAttr in dict)
                {
                    if (ilCount == nIndex)
                    {
                        // Secondary values are a fraction of the table's gap between maximum and
                        // base, not of the current value. For example, maximum 20, base 5 and a
                        // roll of 4000 give 0.4 × 15 = 6.
                        fSub = stTableFacade._dicAttrValue_Max[deputyAttr.Key] - stTableFacade._dicDeputyAttr[deputyAttr.Key];
                        float fTo = (Utils.GetRandom(tableXiLian._iMinPercent, tableXiLian._iMaxPercent) / 10000.0f);
                        CarSecondProperty oItemCarSecondProperty = new CarSecondProperty();
                        oItemCarSecondProperty.eCarSecondProperty = deputyAttr.Key;
                        oItemCarSecondProperty.fValue = fSub * fTo;
                        stParam.DecuChangeValue.Add(oItemCarSecondProperty);
                        break;
                    }
                    ilCount++;
                }
                ilChangeCount--;
            }
            while (ilChangeCount > 0);
            int nxilian = ilXiLianCount;
            // At 99 the stored count stops rising, so later rerolls keep reading row 100.
            if (ilXiLianCount != 99)
            {
                oItem.SetXiLianCountByFacadeSolt(stParam.eSlot, ++nxilian);
                oItem.UpateExtraData();
            }
            // The static field now refers to the param's own list, so the Clear in ConfirmCompound
            // also empties stParam.DecuChangeValue.
            _DecuChangeValue = stParam.DecuChangeValue;
            _MainChangeValue = stParam.MainChangeValue;
        }
        else
        {
            return EErrorCode.ErrorCode_DataError;
        }
        return EErrorCode.ErrorCode_Success;
    }

    /////////////////////////////////////////////////////////////////////////////
    public override EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param)
    {
        SophisticationParam stParam = param as SophisticationParam;
        if (stParam == null)
        {
            return EErrorCode.ErrorCode_DataIsNull;
        }
        CarItem oItem = item as CarItem;
        if (oItem == null)
        {
            return EErrorCode.ErrorCode_GameItemIsNull;
        }
        // The pending values are applied to stParam.eSlot. The static state does not record which
        // slot Compound rolled for, so the caller must pass that same slot.
        if (_DecuChangeValue.Count > 0 || _MainChangeValue.eCarAttri != ECarAttributeType.EAttribute_Max)
        {
            oItem.ModifyFacadeSoltMainAttribute(stParam.eSlot, _MainChangeValue.eCarAttri, _MainChangeValue.fValue);
            oItem.ModifyFacadeSoltDecutAttribute(stParam.eSlot, _DecuChangeValue);
            _DecuChangeValue.Clear();
            _MainChangeValue.reset();
            oItem.UpateExtraData();
        }

        return EErrorCode.ErrorCode_Success;
    }

    public override bool PerviewCompound(GameItem item, ForgeParamInterface param)
    {
        // Rerolls have no preview, because the random values are only drawn inside Compound.
        return true;
    }
}
