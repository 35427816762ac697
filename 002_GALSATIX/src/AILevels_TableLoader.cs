/*
 * Builds TableAILevels records for AI opponents from the T_AILevels table and answers per-row
 * questions about car color, facade ids and applique texture. LoadSingleData maps fixed columns
 * onto a record and drops rows whose car is not open or whose facade cells are empty. It stores
 * the rest in m_data. The three Random methods read these records together with
 * TableInit.CarDataInfo, turning -1 or negative settings into a random choice from the car's own
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AILevels_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, TableAILevels> m_data = new Dictionary<int, TableAILevels>();
    public override string GetTableName()
    {
        return "T_AILevels";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableAILevels aiLevel = new TableAILevels();
        aiLevel._iAiCarId = pair.Key;
        aiLevel._iAILevels = Utils.ToInt32(pair.Value[2].ToString());
        aiLevel._iAIAIName = pair.Value[3].ToString();
        aiLevel._iAIAIHead = pair.Value[4].ToString();
        aiLevel._CarDataID = int.Parse(pair.Value[5].ToString());

        // Rows for cars that are not open are logged and return null, so they never reach m_data
        // and the indexer returns null for them.
        if (!TableInit.CarDataInfo.CheckCarOpenById(aiLevel._CarDataID))
        {
            CAppLogPrint.ErrorFormat("当前AI表中车辆未开放------ID：{0}", aiLevel._CarDataID);
            return null;
        }
        int column = 0;
        // Columns 6 to 10 feed facade slots 0 to 4. An empty cell in any of them discards the
        // whole row before it is stored.
        for (int i = 0; i < 5; i++)
        {
            column = i + 6;
            string cellText = pair.Value[column].ToString();
            if (string.IsNullOrEmpty(cellText))
            {
                return null;
            }
            aiLevel._dicEquipFacadeData.Add((EEquipFacade_Slot)i, Utils.ToInt32(cellText));
        }
        aiLevel._iCurrentColorID = System.Convert.ToInt32(pair.Value[11].ToString());//颜色数据：-1：随机
        aiLevel._dicAppliqueCurrent.Add(EApplique_PosType.EApplique_CarAll, Utils.ToInt32(pair.Value[16].ToString()));

        for (ECarAttributeType j = ECarAttributeType.EAttribute_MaxSpeed; j < ECarAttributeType.EAttribute_Max; j++)
        {
            // The column is the attribute's enum value plus 16, so an attribute whose value is 1
            // reads column 17. An empty cell stores 0 rather than failing.
            column = ((int)j) + 17 - 1;
            string cellText = pair.Value[column].ToString();
            if (string.IsNullOrEmpty(cellText))
            {
                aiLevel._dicAttributeValue.Add(j, 0);
            }
            else
            {
                aiLevel._dicAttributeValue.Add(j, Utils.ToFloat(cellText));
            }
        }
        aiLevel._iPrefpoints = Utils.ToInt32(pair.Value[27].ToString());
        aiLevel.isBoss = Utils.ToBoolean(pair.Value[28].ToString());
        aiLevel.avatarFrame = pair.Value[29].ToString();
        // Column 30 is optional; shorter rows leave prefpointsMax at its default.
        if (pair.Value.Count > 30)
            aiLevel.prefpointsMax = Utils.ToInt32(pair.Value[30].ToString());
        m_data.Add(aiLevel._iAiCarId, aiLevel);
        return aiLevel;
    }
    protected override bool checkData(object tmpobj)
    {
        TableAILevels tableitem = tmpobj as TableAILevels;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }
    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
    }

    /// <summary>
    /// Unknown ids are logged with the id and give null instead of throwing.
    /// </summary>
    public TableAILevels this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("T_AILevels表数据不存在：{0}", id);
                return null;
            }
        }
    }
    /// <summary>
    /// 通过ai表中的id获取车的颜色
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public int RandomCarColor(int iTableId)
    {
        TableAILevels item = this[iTableId];
        if (item == null)
        {
            return 0;
        }
        // Any negative color id, not only -1, draws from the car's own colors. A missing AI row or
        // missing car data gives 0.
        if (item._iCurrentColorID < 0)
        {
            TableCarData carData = TableInit.CarDataInfo[item._CarDataID];
            if (carData != null)
            {
                return carData.RandomCarColor();
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return item._iCurrentColorID;
        }
    }
    /// <summary>
    /// 根据ai表中的数据获取车的改装配置
    /// </summary>
    /// <param name="aiLevels"></param>
    /// <returns></returns>
    public List<int> RandomFacadeIds(TableAILevels aiLevels)
    {
        List<int> list = new List<int>();
        // Unknown car data yields an empty list rather than null.
        TableCarData carData = TableInit.CarDataInfo[aiLevels._CarDataID];
        if (carData == null)
        {
            return list;
        }
        List<FacadeWeapon> listFacadeWeapon = null;
        foreach (var item in aiLevels._dicEquipFacadeData)
        {
            // -1 means pick a random facade from the car's list for that slot. A slot the car has
            // no list for is left out, so the result can be shorter than the slot count. The order
            // follows the slot dictionary's enumeration.
            if (item.Value == -1)
            {
                if (!carData._CarFacadeCollection.ContainsKey(item.Key))
                {
                    continue;
                }
                listFacadeWeapon = carData._CarFacadeCollection[item.Key];
                // The modulo folds a non-negative draw into 0..Count-1; for example, a draw of 3
                // over 3 items gives index 0.
                int iIndex = Utils.Random(0, listFacadeWeapon.Count) % listFacadeWeapon.Count;
                if (listFacadeWeapon.Count > iIndex)
                {
                    list.Add(listFacadeWeapon[iIndex].iFacadeId);
                }
            }
            else
            {
                list.Add(item.Value);
            }
        }
        return list;
    }
    /// <summary>
    /// 根据ai表中的贴花ID获取其纹理ID
    /// </summary>
    /// <param name="aiLevels"></param>
    /// <returns></returns>
    public int RandomTexId(TableAILevels aiLevels)
    {
        List<int> list = new List<int>();
        TableCarData carData = TableInit.CarDataInfo[aiLevels._CarDataID];
        if (carData == null)
        {
            return 0;
        }
        List<CApplique> listApplique;
        foreach (var item in aiLevels._dicAppliqueCurrent)
        {
            // Only the whole-car applique entry counts; any other position is skipped.
            if (item.Key != EApplique_PosType.EApplique_CarAll)
            {
                continue;
            }
            // -1 selects a random applique from the car's whole-car collection, using the same
            // modulo fold as RandomFacadeIds.
            if (item.Value == -1)
            {
                listApplique = carData._CarAppliqueCollection[item.Key];
                int iIndex = Utils.Random(0, listApplique.Count) % listApplique.Count;
                if (listApplique.Count > iIndex)
                {
                    list.Add(listApplique[iIndex].iApplique);
                }
            }
            else
            {
                list.Add(item.Value);
            }
        }
        // Only the first collected id is returned; with no entry the result falls back to 0.
        if (list.Count > 0)
        {
            return list[0];
        }
        else
        {
            return 0;
        }
    }
}
