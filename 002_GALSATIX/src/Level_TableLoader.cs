/*
 * Reads each row of the T_Level table into a Table_LevelData, stores it in m_data under its level
 * id, and answers lookups, the first storyline level and car-eligibility questions. LoadSingleData
 * reads fixed column positions and hands the packed strings to ToLimit, ToEconomic and ToDate.
 * While loading, it keeps the lowest storyline level id in iFirstLevel. Close empties m_data and
 * resets iFirstLevel, so GetFirstLevelData finds nothing until rows are loaded again.
 * CheckLevelLimit builds one display entry per known limit with a pass flag, and
 * CheckLevelLimitBool folds those entries into one answer. CheckQulityLimit checks the same limit
 * types in a fixed order and returns a code instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Level_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Lowest level id seen among storyline rows in the current load; 0 means none has been seen
    /// yet.
    /// </summary>
    private int iFirstLevel = 0; // 默认第一关卡ID

    /// <summary>
    /// Holds every row that reaches the end of LoadSingleData, keyed by level id; rows rejected by
    /// the scene check never get here.
    /// </summary>
    private Dictionary<int, Table_LevelData> m_data = new Dictionary<int, Table_LevelData>();

    public override string GetTableName()
    {
        return "T_Level";
    }

    /// <summary>
    /// Columns are read by fixed index, so the sheet's column order is part of the contract.
    /// Columns 32, 44, 46 and 47 are read only when the row is long enough; every other column is
    /// read unconditionally.
    /// </summary>
    protected override System.Object LoadSingleData(KeyValuePair<int, List<System.Object>> pair)
    {
        Table_LevelData tmpData = new Table_LevelData();
        tmpData._iLevelId = pair.Key;
        
        //解锁条件
        string unlockData = pair.Value[2].ToString();
        // The unlock column is a '|'-separated list of level ids, each parsed with Utils.ToInt32,
        // so "1001|1002" adds two entries to _listUnlockLevels.
        string[] unlockArr = ExtendString.SplitByChar(unlockData, '|');
        int unLockainmentLevelsListCount = unlockArr.Length;
        foreach (string item in unlockArr)
            tmpData._listUnlockLevels.Add(Utils.ToInt32(item));

        //_eLevelType（关卡类型）
        tmpData._eLevelType = (ELevelType)Convert.ToInt32(pair.Value[3].ToString());

        //_eMatchType 比赛类型
        tmpData._eMatchType = (EMatchType)Convert.ToInt32(pair.Value[4].ToString());

        //_sLevelName 关卡名
        string strName = pair.Value[5].ToString();
        // The name column packs the level name and the chapter name as "level|chapter"; with fewer
        // than two parts both fields keep their defaults.
        string[] strArr = ExtendString.SplitByChar(strName, '|');
        if (null != strArr && strArr.Length >= 2)
        {
            tmpData._sLevelName = strArr[0];
            tmpData._sChapterName = strArr[1];
        }

        //描述
        tmpData._sDesKey = pair.Value[6].ToString();

        //Scene
        tmpData._SceneID = Utils.ToInt32(pair.Value[8].ToString());
        // A non-zero scene id must exist in the scene table. Otherwise the error is logged and
        // null is returned before the row reaches m_data, so the level cannot be looked up later.
        // Scene id 0 skips this check.
        if (tmpData._SceneID != 0 && TableInit.SceneData[tmpData._SceneID] == null)
        {
            CAppLogPrint.ErrorFormat("关卡表关联的场景ID 在场景表中未发现！！！ 场景id--{0}", tmpData._SceneID);
            return null;
        }

        //性能点
        tmpData._iPerformancePoints = Utils.ToInt32(pair.Value[9].ToString());
        //限制类型
        string strLimit = pair.Value[10].ToString();
        tmpData._dicLimit = ToLimit(strLimit);

        //关卡一次概选入次数限制
        tmpData._iEnterCountLimit = Utils.ToInt32(pair.Value[11].ToString());

        // 轮数
        tmpData._iCircleNum = Utils.ToInt32(pair.Value[12].ToString());
        // 星级数量
        tmpData._iStarNum = Utils.ToInt32(pair.Value[13].ToString());
        //开启表id（废弃）
        tmpData._iOpenLevel = Utils.ToInt32(pair.Value[14].ToString());
        //开启,关闭（废弃）
        tmpData._bOpen = Utils.ToBoolean(pair.Value[15].ToString());
        //消耗
        string strCost = pair.Value[16].ToString();
        tmpData._dicCostEconomic = ToEconomic(strCost);

        //结算时间
        tmpData._iClearanceTime = Utils.ToInt32(pair.Value[17].ToString());

        //金币产出上限
        tmpData._iGoldOutputLimit = Utils.ToInt32(pair.Value[18].ToString());
        //产出周期
        tmpData._iGoldOutputTimer = Utils.ToInt32(pair.Value[19].ToString());
        // 奖励Id
        tmpData._iRewardId = Utils.ToInt32(pair.Value[20].ToString());

        //无限障碍赛挂机费
        string hangUpCostString = pair.Value[21].ToString();
        // The hang-up cost is "moneyType|count"; only the first two parts are used, and a value
        // with fewer parts adds nothing to _listHangUpCost.
        string[] hangUpCost = hangUpCostString.Split('|');
        if (null != hangUpCost && hangUpCost.Length >= 2)
        {
            HangUpCost cost = new HangUpCost();
            cost.eMoneyType = (EEconomic_Type)Utils.ToInt32(hangUpCost[0]);
            cost.iCount = Utils.ToInt32(hangUpCost[1]);
            tmpData._listHangUpCost.Add(cost);            
        }
        
        //座位对应点
        tmpData._vecAnchorPointName = Utils.ToVector3(pair.Value[22].ToString());

        //Manager 获取对应的Logic
        BaseGameLogic<ILevelLogic> tmpGameLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Level, tmpData._eLevelType.ToString()) as BaseGameLogic<ILevelLogic>;
        // The logic is looked up by the enum member name of the level type. When the manager
        // returns nothing, or an object that is not a BaseGameLogic<ILevelLogic>, the as-cast
        // gives null and _ILogic stays null.
        if (tmpGameLogic != null)
        {
            tmpData._ILogic = tmpGameLogic.Logic;
        }
        else
        {
            tmpData._ILogic = null;
        }

        // An empty car column leaves _aiCarIdList unchanged; otherwise each '|' part is parsed as
        // a car id.
        string strCarList = pair.Value[23].ToString();
        if (string.IsNullOrEmpty(strCarList) == false)
        {
            string[] strArr_CarList = ExtendString.SplitByChar(strCarList, '|');
            foreach (string itemCar in strArr_CarList)
                tmpData._aiCarIdList.Add(Utils.ToInt32(itemCar));
        }

        //开启日期
        string date = pair.Value[24].ToString();
        tmpData._listWeek = ToDate(date);
        // 通关奖励 
        tmpData._iStarReward = Utils.ToInt32(pair.Value[25].ToString());
       // 触发对话需求引导ID | 开始对话
        tmpData._iDialogBefore = Utils.ToInt32(pair.Value[26].ToString());
        //触发对话需求引导ID | 结束对话
        tmpData._iDialogAfter = Utils.ToInt32(pair.Value[27].ToString());
        //关卡助手显示UI用
        tmpData._listSecondProperty = Utils.ToList<int>(pair.Value[28].ToString(), '|');

        tmpData._iNPCId = Utils.ToInt32(pair.Value[29].ToString());
        tmpData._iStartCutScenesID = Utils.ToInt32(pair.Value[30].ToString());
        tmpData._iEndCutScenesID = Utils.ToInt32(pair.Value[31].ToString());
        // Column 32 is optional; rows with 32 or fewer columns keep the default _iLimitTime.
        if (pair.Value.Count > 32)
        {
            tmpData._iLimitTime = Utils.ToInt32(pair.Value[32].ToString());
        }
        tmpData._iGuideId = Utils.ToInt32(pair.Value[33].ToString());

        //是否显示名字，只给pve-4使用
        tmpData.isShowName = pair.Value[34].ToString();

        tmpData.maxSpeedDecay = Utils.ToFloat(pair.Value[35].ToString());
        tmpData.accDecay = Utils.ToFloat(pair.Value[36].ToString());
        tmpData.controllDecay =  Utils.ToFloat(pair.Value[37].ToString());
        tmpData.n2oDecay =  Utils.ToFloat(pair.Value[38].ToString());
        tmpData.sceneMinSpeed =  Utils.ToFloat(pair.Value[39].ToString());
        tmpData.sceneMaxSpeed =  Utils.ToFloat(pair.Value[40].ToString());
        tmpData.sceneMaxn2oSpeed =  Utils.ToFloat(pair.Value[41].ToString());
        tmpData.sceneMinAcc =  Utils.ToFloat(pair.Value[42].ToString());
        tmpData.sceneMaxAcc =  Utils.ToFloat(pair.Value[43].ToString());
        // Optional column 44; when it is absent, roomScreen keeps its default.
        if (pair.Value.Count > 44)
        {
            tmpData.roomScreen = Utils.ToInt32(pair.Value[44].ToString());
        }

        // The lowest id among storyline rows wins regardless of load order: loading 3001 and then
        // 2001 leaves iFirstLevel at 2001, and loading them the other way round gives the same
        // result.
        if (tmpData._eLevelType == ELevelType.ELevelType_Storyline)
        {
            //配置了多个剧情模式，取其中关卡ID最低的
            if (iFirstLevel <= 0
                || iFirstLevel > tmpData._iLevelId)
            {
                iFirstLevel = tmpData._iLevelId;
            }
        }
        // Any non-zero value turns preAccLogic on; 0 turns it off.
        tmpData.preAccLogic = Utils.ToInt32(pair.Value[45].ToString()) != 0;
        // Columns 46 and 47 are optional; when they are missing, listTask and LoadingTexName keep
        // their defaults.
        if (pair.Value.Count > 46)
        {
            tmpData.listTask = Utils.ToList<int>(pair.Value[46].ToString(), '|');
        }
        if (pair.Value.Count > 47)
        {
            tmpData.LoadingTexName = pair.Value[47].ToString();
        }

        // Dictionary.Add throws on a repeated key, so level ids must be unique within the table.
        m_data.Add(tmpData._iLevelId, tmpData);
        return tmpData;
    }

    /// <summary>
    /// Accepts any Table_LevelData, so only a null result, such as the one returned for an unknown
    /// scene id, fails this check.
    /// </summary>
    protected override bool checkData(System.Object tmpobj)
    {
        Table_LevelData d = tmpobj as Table_LevelData;
        if (d == null)
            return false;
        return true;
    }
    /// <summary>
    /// Resetting iFirstLevel matters for a reload. Otherwise the old lowest id would stay as a
    /// floor, and if the new data held only higher storyline ids, GetFirstLevelData would look for
    /// an id that is no longer stored.
    /// </summary>
    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();

        iFirstLevel = 0;
    }

    /// <summary>
    /// 返回所有的关卡数据
    /// </summary>
    /// <returns></returns>
    public IEnumerable<Table_LevelData> GetAllLevelData()
    {
        // Yields the stored rows lazily in dictionary enumeration order; changing m_data while a
        // caller is still enumerating makes the iteration throw.
        foreach (var tmp in m_data)
        {
            yield return tmp.Value;
        }
    }

    /// <summary>
    /// 索引器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Table_LevelData this[int id]
    {
        get
        {
            // A missing id raises KeyNotFoundException, which is caught here. The id is logged and
            // null is returned, so callers must handle null.
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("T_Level 表数据不存在 {0}", id);
                return null;
            }
        }
    }

    /// <summary>
    /// 获取排最前的剧情关卡数据
    /// </summary>
    /// <returns></returns>
    public Table_LevelData GetFirstLevelData()
    {
        // Returns null when iFirstLevel is not a stored id, for example after Close or when no
        // storyline row was loaded.
        if (!m_data.ContainsKey(iFirstLevel))
        {
            return null;
        }
        return m_data[iFirstLevel];
    }

    /// <summary>
    /// 限制类型 解析成限制字典
    /// </summary>
    /// <param name="limit"></param>
    /// <returns></returns>
    public Dictionary<int, int> ToLimit(string limit)
    {
        // The format is "type|value" pairs joined by '-', so "1|2-5|3" gives {1:2, 5:3}. An empty
        // string splits into one empty part with no '|', so an empty dictionary comes back. The
        // first part without '|' ends parsing and keeps the pairs read so far. int.Parse throws on
        // non-numeric text, and a repeated type makes Add throw.
        string[] parts = limit.Split('-');
        Dictionary<int, int> resLimit = new Dictionary<int, int>();
        if (parts.Length < 1)
        {
            return resLimit;
        }

        for (int i = 0; i < parts.Length; i++)
        {
            string[] pair = parts[i].Split('|');
            if (pair.Length <= 1)
            {
                return resLimit;
            }

            resLimit.Add(int.Parse(pair[0]), int.Parse(pair[1]));
        }
        return resLimit;
    }
    /// <summary>
    /// 消耗 解析成进入关卡字典
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public Dictionary<EEconomic_Type, int> ToEconomic(string cost)
    {
        // The separators are the reverse of ToLimit: pairs are "type-count" joined by '|', so
        // "1-100|2-50" gives {1:100, 2:50}. Empty input, or any part without '-', stops parsing
        // and keeps what was read so far.
        string[] parts = cost.Split('|');
        Dictionary<EEconomic_Type, int> resEconomic = new Dictionary<EEconomic_Type, int>();
        if (parts.Length < 1)
        {
            return resEconomic;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            string[] pair = parts[i].Split('-');
            if (pair.Length <= 1)
            {
                return resEconomic;
            }

            resEconomic.Add((EEconomic_Type)int.Parse(pair[0]), int.Parse(pair[1]));
        }

        return resEconomic;
    }

    /// <summary>
    /// 开启日期 解析成星期字典
    /// </summary>
    /// <param name="date"></param>
    public List<int> ToDate(string date)
    {
        // Null or empty input gives an empty list. Otherwise each '|' part goes through
        // Convert.ToInt32, so "1|3|5" gives [1, 3, 5] and a non-numeric part throws.
        List<int> res = new List<int>();
        if (string.IsNullOrEmpty(date))
        {
            return res;
        }
        string[] days = date.Split('|');
        for (int i = 0; i < days.Length; i++)
        {
            res.Add(System.Convert.ToInt32(days[i]));
        }
        return res;
    }

    public int GetChapterByLevelId(int iTableId)
    {
        // Keeps the last six decimal digits and then drops the lowest four: 1020305 % 1000000 =
        // 20305, and 20305 / 10000 = 2.
        int iLevelId = iTableId % 1000000;
        return (iLevelId / 10000);
    }

    public int GetLevelNoByTableId(int iTableId)
    {
        // Keeps the last three decimal digits: 1020305 gives 305.
        return iTableId % 1000;
    }

    /// <summary>
    /// 座位限制
    /// </summary>
    /// <param name="dicLimit"> 限制列表</param>
    /// <param name="item">车辆</param>
    /// <returns>数值为限制值</returns>
    public List<LevelLimit> CheckLevelLimit(Dictionary<int, int> dicLimit, CarItem item)
    {
        // A null limit dictionary gives an empty list. Keys that match none of the handled limit
        // types add no entry.
        List<LevelLimit> limitList = new List<LevelLimit>();
        if (dicLimit == null)
        {
            return limitList;
        }

        // The car's table row is looked up once through its item table id and then used by the
        // brand, country and car checks.
        TableCarData cardata = TableInit.CarDataInfo[item.GetItemTableId()];
        foreach (var iter in dicLimit)
        {
            LevelLimit levelLimit = new LevelLimit();
            levelLimit.iValue = iter.Value;
            //可接受任意车
            if (iter.Key == (int)ELevelLimitType.QulityLimit)
            {
                levelLimit.type = ELevelLimitType.QulityLimit;
                // The display name is the limit value plus one, so a value of 2 shows as "3".
                levelLimit.name = Convert.ToString((iter.Value + 1));
                // The check passes when the car's quality is at least the limit: with a limit of
                // 2, quality 1 fails and quality 2 or 3 passes.
                if (iter.Value > (int)(item.GetItemBaseData()._Quality))
                {
                    levelLimit.bCan = false;
                }
                else
                {
                    levelLimit.bCan = true;
                }

                // The quality entry is inserted at the front, so it leads the list whatever the
                // dictionary order; the other entries are appended in enumeration order.
                limitList.Insert(0, levelLimit);
                continue;
            }
            //车企
            else if (iter.Key == (int)ELevelLimitType.BrandLimit)
            {
                // Brand and country must match exactly. Their display names come from the language
                // table, keyed by the enum member name of the limit value.
                levelLimit.type = ELevelLimitType.BrandLimit;
                levelLimit.name = Language.ValueForKey(((ECarSort_Brand)iter.Value).ToString());
                if (iter.Value != (int)cardata._eCarBrand)
                {
                    levelLimit.bCan = false;
                }
                else
                {
                    levelLimit.bCan = true;
                }
                limitList.Add(levelLimit);
                continue;
            }
            //国家
            else if (iter.Key == (int)ELevelLimitType.CountryLimit)
            {
                levelLimit.type = ELevelLimitType.CountryLimit;
                levelLimit.name = Language.ValueForKey(((ECarCountry_Type)iter.Value).ToString());
                if (iter.Value != (int)cardata._eCarCountry)
                {
                    levelLimit.bCan = false;
                }
                else
                {
                    levelLimit.bCan = true;
                }
                limitList.Add(levelLimit);
                continue;
            }
            // 车名-用于计算 是否是同一辆车
            else if (iter.Key == (int)ELevelLimitType.CarLimit)
            {
                levelLimit.type = ELevelLimitType.CarLimit;
                // If the limiting item is not in the item table, a dialog is opened and name is
                // left unset, but the pass check below still runs.
                ItemBaseData limitItemData = TableInit.ItemsInfo[iter.Value];
                if (limitItemData != null)
                {
                    levelLimit.name = Language.ValueForKey(limitItemData._NameKey);
                }
                else
                {
                    UIPublicManager.OpenDialogOK("T_Item表内不存在该车:" + iter.Value);
                }

                TableCarData minCarData = TableInit.CarDataInfo.GetMinCarIdByTableId(cardata._iCarTableId);
                if(null == minCarData)
                {
                    levelLimit.bCan = false; 
                    continue;
                }
                // The car passes only when the limit equals the smallest car table id that
                // GetMinCarIdByTableId returns for this car's table id.
                int carMinId = minCarData._iCarTableId;

                if (iter.Value != carMinId)
                {
                    levelLimit.bCan = false;
                }
                else
                {
                    levelLimit.bCan = true;
                }

                limitList.Add(levelLimit);
                continue;
            }
            else if (iter.Key == (int)ELevelLimitType.GradeLimit)
            {
                levelLimit.type = ELevelLimitType.GradeLimit;
                levelLimit.name = GlobalArtResName.GetCarTireIcon( iter.Value);
                // GradeLimit needs an exact tire match: a limit of 3 accepts only tire 3.
                if (item.GetItemBaseData()._iTire == iter.Value)
                {
                    levelLimit.bCan = true;
                }
                else
                {
                    levelLimit.bCan = false;
                }
                limitList.Add(levelLimit);
                continue;
            }
            else if (iter.Key == (int)ELevelLimitType.GradeLimit2)
            {
                levelLimit.type = ELevelLimitType.GradeLimit2;
                levelLimit.name = GlobalArtResName.GetCarTireIcon( iter.Value);                
                // GradeLimit2 passes when the car's tire is at or below the limit: a limit of 3
                // accepts tire 3 and rejects tire 4.
                if (item.GetItemBaseData()._iTire <= iter.Value)
                {
                    levelLimit.bCan = true;
                }
                else
                {
                    levelLimit.bCan = false;
                }
                limitList.Add(levelLimit);
                continue;
            }

        }
        return limitList;
    }

    /// <summary>
    /// 当前车辆是否都符合
    /// </summary>
    /// <param name="dicLimit"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckLevelLimitBool(Dictionary<int, int> dicLimit, CarItem item)
    {
        // Null or empty limits give no entries and so count as passing; otherwise a single failed
        // entry makes the result false.
        List<LevelLimit> tableLL = CheckLevelLimit(dicLimit, item);
        if (tableLL == null || tableLL.Count <= 0)
        {
            return true;
        }

        foreach (LevelLimit ll in tableLL)
        {
            if (!ll.bCan)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 品质檢驗
    /// 0 完全符合
    /// 1 完全不符合
    /// 2 驾驶证不符
    /// </summary>
    /// <param name="dicLimit">限制类表</param>
    /// <param name="item">车队</param>
    /// <returns></returns>
    public int CheckQulityLimit(Dictionary<int, int> dicLimit, CarItem item)
    {
        // A null limit dictionary counts as fully matching and returns 0.
        if (dicLimit == null)
        {
            return 0;
        }
        //限制类型
        //QulityLimit = 1,
        //BrandLimit = 2,
        //CountryLimit = 3,
        //CarLimit = 4,
        //GradeLimit = 5,   //驾驶证 精确等级
        //GradeLimit2 = 6,  //驾驶证 最低等级
        if (dicLimit.ContainsKey((int)ELevelLimitType.QulityLimit))
        {
            // Each present limit is checked in turn, and the first mismatch returns at once.
            // Quality, brand, country and car mismatches return 1 and are checked before the grade
            // limits, so a car that fails both brand and grade gets 1, not 2.
            int QulityLimit = dicLimit[(int)ELevelLimitType.QulityLimit];
            if (QulityLimit > (int)(item.GetItemBaseData()._Quality))
            {
                return 1;
            }
        }

        if (dicLimit.ContainsKey((int)ELevelLimitType.BrandLimit))
        {
            int BrandLimit = dicLimit[(int)ELevelLimitType.BrandLimit];
            // Brand and country here come from the item's own CarDefineData, not from a lookup in
            // TableInit.CarDataInfo as in CheckLevelLimit.
            if (BrandLimit != (int)(item.CarDefineData._eCarBrand))
            {
                return 1;
            }
        }

        if (dicLimit.ContainsKey((int)ELevelLimitType.CountryLimit))
        {
            int CountryLimit = dicLimit[(int)ELevelLimitType.CountryLimit];
            if (CountryLimit != (int)(item.CarDefineData._eCarCountry))
            {
                return 1;
            }
        }

        if (dicLimit.ContainsKey((int)ELevelLimitType.CarLimit))
        {
            //车辆限制有bug，导致用+2倍起步车关卡可以通过
            int CarLimit = dicLimit[(int)ELevelLimitType.CarLimit];
            // The car limit is compared with the item's GetCarMinTableId result.
            if (CarLimit != item.GetCarMinTableId())
            {
                return 1;
            }
        }

        if (dicLimit.ContainsKey((int)ELevelLimitType.GradeLimit))
        {
            int GradeLimit = dicLimit[(int)ELevelLimitType.GradeLimit];
            if (GradeLimit != item.GetItemBaseData()._iTire)
            {
                return 2;
            }
        }

        if (dicLimit.ContainsKey((int)ELevelLimitType.GradeLimit2))
        {
            int GradeLimit2 = dicLimit[(int)ELevelLimitType.GradeLimit2];
            // Fails when the tire is above the limit: a limit of 3 with tire 4 returns 2.
            if (GradeLimit2 < item.GetItemBaseData()._iTire)
            {
                return 2;
            }
        }

        return 0;
    }
}
