/*
 * Turns each row of the shop goods table into a CGoodsData and keeps it in an id-keyed dictionary.
 * The base processor calls LoadSingleData for each row and then checkData on the result. After
 * loading, callers look rows up by id or take the whole dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGoods_TableLoader : CTextBaseProcessor
    {
        /// <summary>
        /// Filled only by LoadSingleData and emptied by Close, keyed by the row key.
        /// </summary>
        private Dictionary<int, CGoodsData> m_data
            = new Dictionary<int, CGoodsData>();

        public override string GetTableName()
        {
            return "T_Goods";
        }

        /// <summary>
        /// 根据当前的对象加载数据
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
        {
            // Columns 0 and 1 are never read; the id comes from the row key and the fields from
            // columns 2 to 17.
            CGoodsData data = new CGoodsData();
            data._iTableId = pair.Key;
            data._sNameKey = pair.Value[2].ToString();
            data._sDesKey = pair.Value[3].ToString();
            data._sIcon = pair.Value[4].ToString();
            data._iItemId = Utils.ToInt32(pair.Value[5].ToString());
            data._iItemNum = Utils.ToInt32(pair.Value[6].ToString());
            // Columns 7 and 14 hold the enum's underlying integer, which is cast without a range
            // check.
            data._eMoneyType = (EEconomic_Type)Utils.ToInt32(pair.Value[7].ToString());
            data._iPrice = Utils.ToInt32(pair.Value[8].ToString());
            data._iPos = Utils.ToInt32(pair.Value[9].ToString());
            data._bOnShelf = Utils.ToBoolean(pair.Value[10].ToString());
            data._bFastBuy = Utils.ToBoolean(pair.Value[11].ToString());
            data._sIOSAppstore = pair.Value[12].ToString();
            data._iDiscount = Utils.ToInt32(pair.Value[13].ToString());
            data._eShopType = (EShopType)Utils.ToInt32(pair.Value[14].ToString());
            data._iGroupId = Utils.ToInt32(pair.Value[15].ToString());
            data._iDropCount = Utils.ToInt32(pair.Value[16].ToString());
            data._iRate = Utils.ToInt32(pair.Value[17].ToString());
            // Dictionary.Add throws ArgumentException if two rows share a key, so the row key must
            // be unique in the table.
            m_data.Add(data._iTableId, data);

            return data;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="tmpobj"></param>
        /// <returns></returns>
        protected override bool checkData(object tmpobj)
        {
            // True only when the object is a non-null CGoodsData.
            CGoodsData data = tmpobj as CGoodsData;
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

        /// <summary>
        ///根据ID取对应数据
        /// </summary>
        public CGoodsData this[int id]
        {
            get
            {
                // A missing id raises KeyNotFoundException, which is caught here: the id is logged
                // as an error and null is returned, so callers must check for null.
                try
                {
                    return m_data[id];
                }
                catch
                {
                    CAppLogPrint.ErrorFormat("商店表不存在:" + id);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so any change a caller makes also
        /// changes what the indexer returns.
        /// </summary>
        public Dictionary<int, CGoodsData> GetAll()
        {
            return m_data;
        }
    }
