/*
 * Loads facade part rows into TableFacadePartData objects, stored by id. Each row has an optional
 * fixed attribute with its maximum and a required list of secondary attributes, each with a base
 * and a maximum. A row that breaks either format makes LoadSingleData return null and is not
 * stored, so checkData then reports it as invalid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class FacadePart_TableLoader : CTextBaseProcessor
    {
        private Dictionary<int, TableFacadePartData> m_data
            = new Dictionary<int, TableFacadePartData>();

        public override string GetTableName()
        {
            return "T_FacadePart";
        }

        /// <summary>
        /// 根据当前的对象加载数据
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
        {
            // Columns 0 to 2 are not read.
            TableFacadePartData data = new TableFacadePartData();

            data._iID = pair.Key;
            data._eFacadeSlot = (EEquipFacade_Slot)Utils.ToInt32(pair.Value[3].ToString());

            // Column 4 may be empty. When present, it must be "type-value-max", for example
            // "2-1.5-3": _carAttriInfo gets type 2 and value 1.5, and _carAttriInfoMax gets type 2
            // and value 3.
            string strUnfixedAttrConfig = pair.Value[4].ToString();
            if (!string.IsNullOrEmpty(strUnfixedAttrConfig))
            {
                string[] StrArrAttrConfig = ExtendString.SplitByChar(strUnfixedAttrConfig, '-');
                // Any count of parts other than three rejects the whole row.
                if (StrArrAttrConfig.Length != 3)
                {
                    return null;
                }
                data._carAttriInfo.eCarAttri = (ECarAttributeType)Utils.ToInt32(StrArrAttrConfig[0]);
                data._carAttriInfo.fValue = Convert.ToSingle(StrArrAttrConfig[1], CultureInfo.InvariantCulture);

                // Both infos share the same attribute type and differ only in value.
                data._carAttriInfoMax.eCarAttri = (ECarAttributeType)Utils.ToInt32(StrArrAttrConfig[0]);
                data._carAttriInfoMax.fValue = Convert.ToSingle(StrArrAttrConfig[2], CultureInfo.InvariantCulture);
            }
            data._iCountMax = Utils.ToInt32(pair.Value[5].ToString());

            // Column 6 is required, and an empty value rejects the row.
            string strDeputyAttrConfig = pair.Value[6].ToString();
            if (string.IsNullOrEmpty(strDeputyAttrConfig))
            {
                return null;
            }
            // Entries are separated by '|', each as "type-base-max". Example: "4-0.5-1|6-2-5"
            // gives base values {4: 0.5, 6: 2} and maximums {4: 1, 6: 5}.
            string[] strArrAccess = ExtendString.SplitByChar(strDeputyAttrConfig, '|');
            int len = strArrAccess.Length;
            for (int i = 0; i < len; ++i)
            {
                string[] strArrInfo = ExtendString.SplitByChar(strArrAccess[i], '-');
                if (strArrInfo.Length != 3)
                {
                    return null;
                }
                // The two dictionaries are filled in step with the same keys. A repeated property
                // type throws from Dictionary.Add.
                data._dicDeputyAttr.Add((ECarSecondProperty)Utils.ToInt32(strArrInfo[0]), Convert.ToSingle(strArrInfo[1], CultureInfo.InvariantCulture));
                data._dicAttrValue_Max.Add((ECarSecondProperty)Utils.ToInt32(strArrInfo[0]), Convert.ToSingle(strArrInfo[2], CultureInfo.InvariantCulture));
            }

            // Dictionary.Add throws ArgumentException on a repeated id.
            m_data.Add(data._iID, data);

            return data;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="tmpobj"></param>
        /// <returns></returns>
        protected override bool checkData(object tmpobj)
        {
            // True only for a non-null TableFacadePartData.
            TableFacadePartData data = tmpobj as TableFacadePartData;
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
        public TableFacadePartData this[int id]
        {
            get
            {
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
