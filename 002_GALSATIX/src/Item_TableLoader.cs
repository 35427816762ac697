/*
 * Loads the T_Item table into a lookup of ItemBaseData keyed by row id, reading names, icons,
 * sort, quality, stacking, price and other fields from fixed columns. Columns 10, 11 and 12 name
 * behaviour logic, which is resolved through GameLogicManager for each row as it loads. Builder
 * and use logic fall back to the "Normal" and "None" entries when the named logic is not found,
 * while forge logic stays null. If GameLogicManager does not hold these logics when this table
 * loads, items end up with the fallback or with none. Column 18 is parsed by ToDropAddress into
 * drop sources, and the indexer logs an error and returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, ItemBaseData> m_data = new Dictionary<int, ItemBaseData>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_Item";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
	    //这里用于跳过备注
        ItemBaseData data = new ItemBaseData();
        data._ItemId = pair.Key;
        data._NameKey = pair.Value[2].ToString();
        data._strIconID = pair.Value[3].ToString().Trim();
        data._strSmallIconID = pair.Value[4].ToString().Trim();
        data._ItemSort = (EItem_Sort)Utils.ToInt32(pair.Value[5].ToString());
        data._DescKey = pair.Value[6].ToString();
        data._UseLevel = Utils.ToInt32(pair.Value[7].ToString());
        data._StackNum = Utils.ToInt32(pair.Value[8].ToString());
        data._Quality = (EItem_Quality)Utils.ToInt32(pair.Value[9].ToString());
        data._Source = pair.Value[13].ToString();
        data._eExtraType = (EExtraType)Utils.ToInt32(pair.Value[14].ToString());
        data._ExtraValue = Utils.ToInt32(pair.Value[15].ToString());
        data._bCansell = Utils.ToBoolean(pair.Value[16].ToString());
        data._iPrice = Utils.ToInt32(pair.Value[17].ToString());
        
        string strBuilderType = pair.Value[10].ToString();
        // The as cast also gives null when the found logic is not a BaseGameLogic<IItemBuilder>,
        // so that case takes the fallback path too.
        var buildLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Item_Builder, strBuilderType) as BaseGameLogic<IItemBuilder>;
        if (buildLogic != null)
        {
            data._IBuilderLogic = buildLogic.Logic;
        }
        else
        {
            // If "Normal" is not found either, _IBuilderLogic keeps its default value.
            var defaultBuilder = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Item_Builder, "Normal") as BaseGameLogic<IItemBuilder>;
            if (defaultBuilder != null)
            {
                data._IBuilderLogic = defaultBuilder.Logic;
            }
        }

        string strUseType = pair.Value[11].ToString();
        var beginLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Begin, strUseType) as BaseGameLogic<IItemUse>;
        if (beginLogic != null)
        {
            data._IUseLogic = beginLogic.Logic;
        }
        else
        {
            // If "None" is not found either, _IUseLogic keeps its default value.
            var defaultUseLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Begin, "None") as BaseGameLogic<IItemUse>;
            if (defaultUseLogic != null)
            {
                data._IUseLogic = defaultUseLogic.Logic;
            }
        }

        string strForgeType = pair.Value[12].ToString();
        var forgeLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Item_Forge, strForgeType) as BaseGameLogic<IItemForge>;
        if (forgeLogic != null)
        {
            data._IForgeLogic = forgeLogic.Logic;
        }
        else
        {
            // Forge logic has no default, so an unmatched forge type leaves the item without one.
            data._IForgeLogic = null;
        }

        string strDrops = pair.Value[18].ToString();
        data._listItemSource = ToDropAddress(strDrops);
        data._iTire = Utils.ToInt32(pair.Value[19].ToString());
        data._bOpen = Utils.ToBoolean(pair.Value[20].ToString());
        data._sTitleKey = pair.Value[21].ToString();
        data._iColor = Utils.ToInt32(pair.Value[22].ToString());
        // Column 23 is optional, so shorter rows keep the default _iItemType.
        if (pair.Value.Count > 23)
        {
            data._iItemType = Utils.ToInt32(pair.Value[23].ToString());
        }

        // Dictionary.Add throws when two rows share an id.
        m_data.Add(data._ItemId, data);

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        ItemBaseData data = (tmpobj as ItemBaseData);
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public ItemBaseData this[int id]
    {
        get
        {
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }

            CAppLogPrint.ErrorFormat("道具表内不存在该ID:" + id);
            return null;
        }
    }

    /// <summary>
    /// Turns "source-id" entries separated by '|' into stItemSource values. For example,
    /// "1-100|2-200" gives (1, 100) and (2, 200). Empty input gives an empty list. An entry with
    /// fewer than two parts stops parsing and returns the entries read so far, and a non-numeric
    /// part makes int.Parse throw.
    /// </summary>
    public List<stItemSource> ToDropAddress(string source)
    {
        List<stItemSource> list = new List<stItemSource>();
        if (string.IsNullOrEmpty(source))
        {
            return list;
        }

        string[] addresses = source.Split('|');
        if (addresses.Length < 1)
        {
            return list;
        }

        foreach (string itor in addresses)
        {
            string[] item = itor.Split('-');
            if (item.Length <= 1)
            {
                return list;
            }
            stItemSource ad = new stItemSource();
            ad.eItemSource = (EItem_Source)int.Parse(item[0]);
            ad.iTableId = int.Parse(item[1]);
            list.Add(ad);
        }
        return list;
    }
    #endregion
}
