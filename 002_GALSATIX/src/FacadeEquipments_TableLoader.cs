/*
 * Parses the facade equipment table into TableFacadeEquipmentData objects kept by id. Each row
 * carries a main-attribute map, a single attribute-and-value pair and several scalar fields. A
 * malformed main-attribute entry logs an error and makes LoadSingleData return null, and that row
 * is not stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class FacadeEquipments_TableLoader : CTextBaseProcessor
    {
        /// <summary>
        /// Keyed by the row key. Rows that fail parsing never reach it.
        /// </summary>
        private Dictionary<int, TableFacadeEquipmentData> m_data
            = new Dictionary<int, TableFacadeEquipmentData>();

        public override string GetTableName()
        {
            return "T_FacadeEquipments";
        }

        /// <summary>
        /// 根据当前的对象加载数据
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
        {
            TableFacadeEquipmentData data = new TableFacadeEquipmentData();

            data._iId = pair.Key;
            data._strModel = pair.Value[2].ToString();
            // int.Parse throws FormatException on non-integer text in columns 3 and 4.
            data._Slot = (EEquipFacade_Slot)int.Parse(pair.Value[3].ToString());
            data._iUVTexLoadType = int.Parse(pair.Value[4].ToString());
            data._strUVTexName = pair.Value[5].ToString();
            data._strNameKey = pair.Value[6].ToString();
            data._strIconID = pair.Value[7].ToString();
            data._strEquipIconID = pair.Value[8].ToString();

            // Column 9 is a list of "type-value" entries separated by '|'. Example: "1-10.5|3-2"
            // maps attribute 1 to 10.5 and attribute 3 to 2.
            string strMainAttrConfig = pair.Value[9].ToString();
            string[] accessArr = ExtendString.SplitByChar(strMainAttrConfig, '|');
            for (int i = 0; i < accessArr.Length; ++i)
            {
                string[] inArr = ExtendString.SplitByChar(accessArr[i], '-');
                // Any entry without exactly one '-' stops the row. The error is logged and null is
                // returned before the row is added to m_data.
                if (inArr.Length != 2)
                {
                    CAppLogPrint.ErrorFormat(@"FacadeEquipment table---- EXCELFMT_MainAttri not 2 ");
                    return null;
                }
                // Floats are parsed with the invariant culture, so '.' is the decimal separator
                // whatever the device locale. A repeated attribute type makes Dictionary.Add
                // throw.
                data._dicMainAttr.Add((ECarAttributeType)Convert.ToInt32(inArr[0]), Convert.ToSingle(inArr[1], CultureInfo.InvariantCulture));
            }

            data._iPrefPoint = Utils.ToInt32(pair.Value[10].ToString());

            // Column 11 is skipped. Column 12 holds one "type-value" pair, and both parts must be
            // present or indexing the split array throws.
            string strAttrConsume = pair.Value[12].ToString();
            string[] strArrAttrConsume = ExtendString.SplitByChar(strAttrConsume, '-');
            data._newAttrPair = new KeyValuePair<ECarAttributeType, float>((ECarAttributeType)Convert.ToInt32(strArrAttrConsume[0]), Convert.ToSingle(strArrAttrConsume[1], CultureInfo.InvariantCulture));
            data._newPref = Utils.ToInt32(pair.Value[13].ToString());

            // Column 14 is the last column read.
            data._fAttrMax = Utils.ToFloat(pair.Value[14].ToString());

            // Dictionary.Add throws ArgumentException on a repeated id.
            m_data.Add(data._iId, data);

            return data;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="tmpobj"></param>
        /// <returns></returns>
        protected override bool checkData(object tmpobj)
        {
            // True only for a non-null TableFacadeEquipmentData, so rows rejected above, which
            // return null, fail this check.
            TableFacadeEquipmentData data = tmpobj as TableFacadeEquipmentData;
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
        public TableFacadeEquipmentData this[int id]
        {
            get
            {
                // A missing id raises KeyNotFoundException, which is caught, and null is returned
                // without logging.
                try
                {
                    return m_data[id];
                }
                catch
                {
                    return null;
                }
            }
        }

    }
