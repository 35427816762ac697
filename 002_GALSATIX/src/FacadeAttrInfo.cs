/*
 * Holds the attribute list of one facade equipment item, looked up by table id, together with a
 * staged list of adjusted attributes. Reset rebuilds the current list from the equipment
 * definition: several main attributes for old data, or one new attribute pair otherwise. InitAttr
 * loads a fixed layout of six attribute ids, Adjust stages a new list, and Save either commits or
 * discards what is staged. GetPr sums preference points, and ToString writes the table id followed
 * by three current and three staged attribute ids.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class FacadeAttrInfo
{
    /// <summary>
    /// True after Adjust, or after InitAttr loads at least one staged id. Save sets it back to
    /// false.
    /// </summary>
    public bool isAdjusted { get; private set; }

    /// <summary>
    /// Set by the constructor and cleared by InitAttr or Save(true). While it is true, GetPr
    /// returns the definition's pref point directly.
    /// </summary>
    public bool isOldData { get; private set; }

    /// <summary>
    /// True only after Reset has built the lists from the definition. InitAttr and Adjust set it to
    /// false.
    /// </summary>
    public bool isDefineData { get; private set; }
    public int iTableId;

    public EEquipFacade_Slot eType;

    public TableFacadeEquipmentData FacadeEquipmentDefineData;

    public List<Table_FacadeEquipmentsAttribute> listCurAttr = new List<Table_FacadeEquipmentsAttribute>();

    public List<Table_FacadeEquipmentsAttribute> listAdjustAttr = new List<Table_FacadeEquipmentsAttribute>();

    public FacadeAttrInfo(int iTableId, bool isOldData)
    {
        this.iTableId = iTableId;
        this.isOldData = isOldData;
        Reset();
    }

    public void Reset()
    {                
        // If the definition is null, iTableId becomes 0 and both lists stay empty, but
        // isDefineData keeps its previous value.
        FacadeEquipmentDefineData = TableInit.FacadeEquipments[iTableId];
        listAdjustAttr = new List<Table_FacadeEquipmentsAttribute>();
        listCurAttr = new List<Table_FacadeEquipmentsAttribute>();
        isAdjusted = false;

        if (FacadeEquipmentDefineData == null)
        {
            iTableId = 0;
            return;
        }

        // Old data gets one entry per main attribute, and each entry carries the item's full pref
        // point. That is why GetPr returns the definition value for old data instead of summing
        // these entries.
        if (isOldData)
        {
            foreach (var ite in FacadeEquipmentDefineData._dicMainAttr)
            {
                var AttrInfo = new Table_FacadeEquipmentsAttribute();

                AttrInfo._eAttributeType = ite.Key;
                AttrInfo._fAttributeValue = ite.Value;
                AttrInfo._iPr = FacadeEquipmentDefineData._iPrefPoint;

                listCurAttr.Add(AttrInfo);
            }
        }
        else
        {
            var AttrInfo = new Table_FacadeEquipmentsAttribute();
            AttrInfo._eAttributeType = FacadeEquipmentDefineData._newAttrPair.Key;
            AttrInfo._fAttributeValue = FacadeEquipmentDefineData._newAttrPair.Value;
            AttrInfo._fAttriMax = FacadeEquipmentDefineData._fAttrMax;
            AttrInfo._iPr = FacadeEquipmentDefineData._newPref;
            listCurAttr.Add(AttrInfo);
        }
        isDefineData = true;
    }

    /// <summary>
    /// 初始化固定属性
    /// </summary>
    public bool InitAttr(params int[] itableId)
    {
        // Needs exactly six ids. The first three are current attributes and the last three are
        // staged; ids of 0 or with no table entry are skipped. Example: (11, 12, 0, 21, 0, 0)
        // gives current [11, 12] and staged [21], with isAdjusted set to true.
        if (itableId.Length != 6)
        {
            CAppLogPrint.ErrorFormat("初始化调试数据不正确");
            return false;
        }

        listCurAttr.Clear();
        listAdjustAttr.Clear();

        for (int i = 0; i < itableId.Length; ++i)
        {
            if (itableId[i] == 0)
            {
                continue;
            }

            var AttrInfo = TableInit.FacadeEquipmentsAttribute[itableId[i]];
            if (AttrInfo == null)
            {
                continue;
            }

            //hard code 前三条属性是老属性 后三条属性为调整后属性
            if (i < 3)
            {
                listCurAttr.Add(AttrInfo);
            }
            else
            {
                listAdjustAttr.Add(AttrInfo);
            }

        }

        if (listAdjustAttr.Count > 0)
        {
            isAdjusted = true;
        }
        isDefineData = false;
        isOldData = false;
        return true;
    }

    /// <summary>
    /// Replaces the staged list. Unknown ids are logged and skipped. isAdjusted becomes true even
    /// if nothing valid was staged, but Save then returns false.
    /// </summary>
    public void Adjust(List<int> attr)
    {
        listAdjustAttr.Clear();
        for (int i = 0; i < attr.Count; ++i)
        {
            var AttrInfo = TableInit.FacadeEquipmentsAttribute[attr[i]];
            if (AttrInfo == null)
            {
                CAppLogPrint.InfoFormat("调试结果attrId-{0}找不到对应数据", attr[i]);
                continue;
            }

            listAdjustAttr.Add(AttrInfo);
        }

        isDefineData = false;
        isAdjusted = true;
    }

    /// <summary>
    /// Returns false and changes nothing when nothing is staged. Otherwise it commits the staged
    /// list when isSave is true, or just discards it, and in both cases empties the staged list.
    /// </summary>
    public bool Save(bool isSave)
    {

        if (listAdjustAttr.Count == 0)
        {
            return false;
        }

        if (isSave)
        {
            listCurAttr.Clear();
            for (int i = 0; i < listAdjustAttr.Count; ++i)
            {
                listCurAttr.Add(listAdjustAttr[i]);
            }

            isOldData = false;
        }

        listAdjustAttr.Clear();
        isAdjusted = false;
        return true;
    }

    /// <summary>
    /// Sums the _iPr values of the current list, or of the staged list when isCur is false. An
    /// empty list gives 0.
    /// </summary>
    public int GetPr(bool isCur = true)
    {
        int pr = 0;
        if (isCur)
        {
            if (isOldData && FacadeEquipmentDefineData != null)
            {
                return FacadeEquipmentDefineData._iPrefPoint;
            }

            for (int i = 0; i < listCurAttr.Count; ++i)
            {
                pr += listCurAttr[i]._iPr;
            }
        }
        else
        {
            for (int i = 0; i < listAdjustAttr.Count; ++i)
            {
                pr += listAdjustAttr[i]._iPr;
            }
        }

        return pr;
    }

    /// <summary>
    /// True when any staged attribute has _iPrompt equal to 1.
    /// </summary>
    public bool CheckPrompt()
    {
        for (int i = 0; i < listAdjustAttr.Count; ++i)
        {
            if (listAdjustAttr[i]._iPrompt == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the values of all current attributes of the given type. It returns 0 when none match.
    /// </summary>
    public float GetAttrValueBySlotType(ECarAttributeType type)
    {
        float total = 0;
        foreach (var item in listCurAttr)
        {
            if (item._eAttributeType == type)
            {
                total += item._fAttributeValue;
            }
        }
        return total;
    }

    /// <summary>
    /// Writes the same layout InitAttr reads: the table id, then exactly three current ids and
    /// three staged ids. Missing entries are padded with 0 and entries beyond three are left out.
    /// Example: "1001-11-12-0-21-0-0".
    /// </summary>
    public override string ToString()
    {
        var str = new StringBuilder(string.Empty);
        str.Append(iTableId);
        for (int i = 0; i < 3; ++i)
        {
            if (i >= listCurAttr.Count)
            {
                str.AppendFormat("-{0}", 0);
            }
            else
            {
                str.AppendFormat("-{0}", listCurAttr[i]._iId);
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            if (i >= listAdjustAttr.Count)
            {
                str.AppendFormat("-{0}", 0);
            }
            else
            {
                str.AppendFormat("-{0}", listAdjustAttr[i]._iId);
            }
        }

        return str.ToString();
    }
}
