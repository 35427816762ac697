/*
 * Loads the shop listing table into Table_GoodsShop rows keyed by goods id. Each row says which
 * shop it belongs to, its slot order, its discount and its group. Optional show and buy limits are
 * filled only for long rows. GetByOrder finds the goods in a shop slot by scanning every row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoodsShop_TableLoader : CTextBaseProcessor
    {
        /// <summary>
        /// Keyed by the row key, which is used as the goods id.
        /// </summary>
        private Dictionary<int, Table_GoodsShop> m_data
            = new Dictionary<int, Table_GoodsShop>();

        public override string GetTableName()
        {
            return "T_GoodsShop";
        }

        /// <summary>
        /// Columns 1 to 4 are always read. Columns 5 to 7 are read only for rows with more than
        /// seven values.
        /// </summary>
        protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
        {
            Table_GoodsShop data = new Table_GoodsShop();
            data._iGoodsId = pair.Key;
            data._iShopId = Utils.ToInt32(pair.Value[1].ToString());
            data._iOrder = Utils.ToInt32(pair.Value[2].ToString());
            data._iDiscount = Utils.ToInt32(pair.Value[3].ToString());
            data._GoodsGroupId = Utils.ToInt32(pair.Value[4].ToString());
			// Rows with seven or fewer values leave the limit fields and _sGoodsDes at their
			// defaults.
			if ( pair.Value.Count > 7 )
			{
                string info = pair.Value[5].ToString();
                // Columns 5 and 6 are each "flag-count". Text before the '-' goes to
                // Utils.ToBoolean and text after it to Utils.ToInt32. A value with no '-' makes
                // arr[1] throw IndexOutOfRangeException.
                string[] arr = info.Split('-');
                data._bShowLimit = Utils.ToBoolean(arr[0]);
                // The buy limit is parsed the same way from column 6.
                data._iShowLimit = Utils.ToInt32(arr[1]);
                info = pair.Value[6].ToString();
                arr = info.Split('-');
                data._bBuyLimit = Utils.ToBoolean(arr[0]);
                data._iBuyLimit = Utils.ToInt32(arr[1]);
				data._sGoodsDes = pair.Value[7].ToString();
			}
            // Dictionary.Add throws ArgumentException on a repeated goods id.
            m_data.Add(data._iGoodsId, data);

            return data;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="tmpobj"></param>
        /// <returns></returns>
        protected override bool checkData(object tmpobj)
        {
            Table_GoodsShop data = tmpobj as Table_GoodsShop;
            if (data == null)
            {
                return false;
            }
            return true;
        }

        public override void Close()
        {
            if (m_data == null)
            {
                return;
            }
            m_data.Clear();
        }

        /// <summary>
        ///根据ID取对应数据
        /// </summary>
        public Table_GoodsShop this[int id]
        {
            get
            {
                try
                {
                    return m_data[id];
                }
                catch
                {
                    CAppLogPrint.ErrorFormat("GoodsShop表不存在:" + id);
                    return null;
                }
            }
        }

        /// <summary>
        /// 获取指定商店，指定出售位置的物品信息
        /// </summary>
        /// <param name="shopid"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public Table_GoodsShop GetByOrder(int shopid, int order)
        {
            // Scans every row and returns the first one matching both shop and order, in the
            // dictionary's enumeration order. Returns null if no row matches.
            foreach (KeyValuePair<int, Table_GoodsShop> goods in m_data)
            {
                if (goods.Value._iOrder == order && goods.Value._iShopId == shopid)
                {
                    return goods.Value;
                }
            }
            return null;
        }

		/// <summary>
		/// Returns the live dictionary, so a caller's change also shows in the indexer and in
		/// GetByOrder.
		/// </summary>
		public Dictionary<int, Table_GoodsShop> GetAll()
		{
			return m_data;
		}

    }
