/*
 * Holds the client copy of shop state: one GameShop for each shop type 0 to 6, and the goods table
 * rows grouped by group id. ClearModelData allocates both dictionaries and must run before
 * InitModelData. InitModelData groups the table, creates the shops, and then either replaces them
 * with fresh ones for a new player or loads saved data from DBManager for an existing one. Other
 * methods derive refresh prices and allowances from VIP tables and constants. They also turn
 * refresh-time config into hours and absolute timestamps for the limited-shop windows.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManagerModel : ModelBase
{
    /// <summary>
    /// Goods table rows grouped by _iGroupId, filled once by InitTable.
    /// </summary>
    private Dictionary<int, List<CGoodsData>> _dicTableData;
    private Dictionary<EShopType, GameShop> _dicShopInfo;

    public ShopManagerModel(){}

     public override EModuleDB_Type[] GetLocalNet()
     {
         EModuleDB_Type[] dbTypes = { EModuleDB_Type.Shop } ;
         return dbTypes;
     }
     public override void InitModelData(bool bIsFresh)
    {
        InitTable();
        GameShop shop = null;
        // Add throws if a type is already present, so ClearModelData has to run between two
        // InitModelData calls.
        for (int i = 0; i < 7; i++)
        {
            shop = new GameShop();
            _dicShopInfo.Add((EShopType)i, shop);
        }

        // For a fresh player, FirstInitDB swaps in new empty shops for the seven just created.
        if (bIsFresh)
        {
            FirstInitDB();
        }
        else
        {
            //老用户初始化
            LoadModelDBData();
        }
    }

    public override void ClearModelData()
    {
        _dicTableData = new Dictionary<int, List<CGoodsData>>();
        _dicShopInfo = new Dictionary<EShopType, GameShop>();
    }

    protected override void FirstInitDB()
    {
        for (int i = 0; i < 7; i++)
        {
            GameShop shop = new GameShop();
            _dicShopInfo[(EShopType)i] = shop;
        }
    }

    protected override void LoadModelDBData()
    {
        List<ulong> dbId = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Shop);
        if (dbId == null) return;

        GameShop shopData = null;
        foreach (ulong item in dbId)
        {
            // Each saved module id is cast to a shop type, so the id has to match a type from 0 to
            // 6 already in _dicShopInfo.
            shopData = GetShop((EShopType)(int)item);
            shopData.LoadFromDB(item);
        }
    }

    public override void Reset_Time(int iType) { }

    public override void TimingSave()
    {
        foreach (KeyValuePair<EShopType, GameShop> kvp in _dicShopInfo)
        {
            if (kvp.Value != null)
            {
                kvp.Value.SaveData();
            }
        }
    }

    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        if (Singleton<SceneManager>.Instance.InHallScene)
        {
            int totalCount = 0;

            // totalCount is still 0 here, so the Normal shop badge is always reset to zero.
            GlobalUI.ResetFuncNews(EFuncOpen.NormalShop, totalCount, true);
            ChouJiangModel _model = ModelManager.GetModel<ChouJiangModel>();
            // The draw badge count is taken from ChouJiangModel alone.
            totalCount += _model.CheckFuncNewsNum();
            GlobalUI.ResetFuncNews(EFuncOpen.TotalDrow, totalCount, true);
        }
    }

    /// <summary>
    /// Counts VIP shop items whose discounted price is 0 and whose stock is above 0. Item i is
    /// priced from table row i+1, and items without a shop row or goods info are skipped.
    /// </summary>
    public int GetFuncNewsInVipShop()
    {
        GameShop shop = GetShop(EShopType.VIP);
        if (shop == null)
        {
            return 0;
        }

        int freeCount = 0;
        Table_GoodsShop shopTable = null;
        List<stItemInfo> itemSList = shop._listItem;
        CGoodsData itemTable = null;
        stItemInfo item = new stItemInfo();
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();

        for (int i = 0; i < itemSList.Count; i++)
        {
            shopTable = TableInit.goodsShop.GetByOrder(shop.GetShopId(), (i + 1));
            if (shopTable == null)
            {
                continue;
            }
            itemTable = TableInit.GoodsInfo[itemSList[i]._iItemId];
            if (itemTable == null)
            {
                continue;
            }
            item = itemSList[i];
            if (shopTable.GetPriceAfterDiscount(itemTable._iPrice) == 0 && item._iItemNum>0)
            {
                freeCount++;
            }
        }

        return freeCount;
    }

    private EFuncOpen getFuncType(EShopType shopType)
    {
        // Shop types not listed map to EFuncOpen.None.
        EFuncOpen funcOpenType = EFuncOpen.None;

        switch (shopType)
        {
            case EShopType.Normal:
                funcOpenType = EFuncOpen.NormalShop;
                break;
            case EShopType.VIP:
                funcOpenType = EFuncOpen.VipShop;
                break;
            case EShopType.Prize:
                funcOpenType = EFuncOpen.MedalShop;
                break;
            case EShopType.BlackMarket:
                funcOpenType = EFuncOpen.BlackShop;
                break;
        }
        return funcOpenType;
    }

    public stItemInfo GetItemByIndex(EShopType type, int index)
    {
        // A default stItemInfo is returned in several cases: an unknown type, a locked black
        // market, an index past the limited list, a missing table row, or an exception, which is
        // logged.
        stItemInfo qInfo;
        qInfo = new stItemInfo();
        try
        {
            if (!_dicShopInfo.ContainsKey(type))
            {
                return qInfo;
            }

            GameShop shop = _dicShopInfo[type];

            if (shop._eShopType == EShopType.BlackMarket && !GlobalUI.CheckIsFuncOpen(EFuncOpen.BlackShop, true))
            {
                return qInfo;
            }

            if (index >= shop.GetItemLimited().Count)
            {
                return qInfo;
            }

            Table_GoodsShop table = TableInit.goodsShop.GetByOrder(shop.GetShopId(), (index + 1));
            if (table == null)
            {
                return qInfo;
            }

            qInfo = shop.GetItemLimited()[index];

            return qInfo;
        }
        catch (System.Exception e)
        {
            CAppLogPrint.ErrorFormat(e.StackTrace);
        }

        return qInfo;
    }

    public int GetItemTotalByType(EShopType type)
    {
        GameShop shop = GetShop(type);
        if (shop == null)
        {
            return 0;
        }
        // When the raw item list is null this returns 0 without calling GetItemLimited.
        if (shop._listItem == null)
        {
            return 0;
        }
        return shop.GetItemLimited().Count;
    }

    public GameShop GetShop(EShopType type)
    {
        // Returns null for a type never added, so callers must check before use.
        if (!_dicShopInfo.ContainsKey(type))
        {
            return null;
        }
        return _dicShopInfo[type];
    }

    public List<CGoodsData> GetTableDataByType(int iGroupid)
    {
        if (_dicTableData.ContainsKey(iGroupid))
        {
            return _dicTableData[iGroupid];
        }
        return null;
    }

    public int GetRefreshPrice(EShopType eType)
    {
        GameShop shop = GetShop(eType);
        int iRefreshNum = 0;
        switch (eType)
        {
            case EShopType.Normal:
                iRefreshNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_NormalShop_RefreshPrice);
                break;
            case EShopType.VIP:
                iRefreshNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_VIPShop_RefreshPrice);
                break;
            case EShopType.Prize:
                iRefreshNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_MedalShop_RefreshPrice);
                break;
            case EShopType.BlackMarket:
                iRefreshNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BlackShop_RefreshPrice);
                break;
        }
        // The price is base × (used refreshes + 1) / 2, rounded by Convert.ToInt32. With a base of
        // 20, used counts 0, 1 and 2 cost 10, 20 and 30. With a base of 5 and none used, 2.5
        // rounds to even and gives 2. Types not listed use base 0.
        iRefreshNum = System.Convert.ToInt32(iRefreshNum * ((shop._iHaveRefreshTimes + 1.0f) / 2.0f));
        return iRefreshNum;
    }

    public int GetHaveRefreshCount(EShopType eType)
    {
        GameShop shop = GetShop(eType);
        if (shop != null)
        {
            return shop._iHaveRefreshTimes;
        }
        return 0;
    }

    public int GetRefreshAllCounts(EShopType eType)
    {
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        // The VIP table is indexed by the player's current VIP level.
        Table_VIPData data = TableInit.VIP[model.m_baseInfo._vipLevel];
        switch (eType)
        {
            case EShopType.Normal:
                return data.iNormalshoprefresh;
            case EShopType.VIP:
                return data.iVIPshoprefresh;
            case EShopType.Prize:
                return data.iMedalshoprefresh;
            case EShopType.BlackMarket:
                return data.iBlackshoprefresh;
            default:
                return 0;
        }
    }

    public int GetNextVIPRefreshTimes(EShopType eType)
    {
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();

        int vipLevel = 0;
        // This reads the next level's row, except at the max level, where the max row is reused.
        // For example, level 3 reads row 4.
        if (model.m_baseInfo._vipLevel == TableInit.VIP.GetVipMaxLevel)
        {
            vipLevel = TableInit.VIP.GetVipMaxLevel;
        }
        else
        {
            vipLevel = model.m_baseInfo._vipLevel + 1;
        }

        Table_VIPData data = TableInit.VIP[vipLevel];
        switch (eType)
        {
            case EShopType.Normal:
                return data.iNormalshoprefresh;
            case EShopType.VIP:
                return data.iVIPshoprefresh;
            case EShopType.Prize:
                return data.iMedalshoprefresh;
            case EShopType.BlackMarket:
                return data.iBlackshoprefresh;
            default:
                return 0;
        }
    }

    public int GetRefreshItemAllNum(EShopType eType)
    {
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        // This gives the per-level refresh item count, not the number of refresh times.
        Table_VIPData data = TableInit.VIP[model.m_baseInfo._vipLevel];
        switch (eType)
        {
            case EShopType.Normal:
                return data.iNormalshoprefreshcount;
            case EShopType.VIP:
                return data.iVIPshoprefreshcount;
            case EShopType.Prize:
                return data.iMedalshoprefreshcount;
            case EShopType.BlackMarket:
                return data.iBlackshoprefreshcount;
            default:
                return 0;
        }
    }

    private bool InitTable()
    {
        Dictionary<int, CGoodsData> dicAll = TableInit.GoodsInfo.GetAll();
        foreach (var item in dicAll)
        {
            // Rows are grouped by _iGroupId in GetAll enumeration order. The method always returns
            // true.
            if (!_dicTableData.ContainsKey(item.Value._iGroupId))
            {
                List<CGoodsData> dataList = new List<CGoodsData>();
                dataList.Add((item.Value));
                _dicTableData.Add(item.Value._iGroupId, dataList);
            }
            else
            {
                List<CGoodsData> dataList = _dicTableData[item.Value._iGroupId];
                dataList.Add((item.Value));
            }
        }
        return true;
    }

    /// <summary>
    /// 根据刷新类型获得刷新时间戳
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string GetRefrshTimeByShopType(EShopType type)
    {
        // Normal, VIP, Prize and BlackMarket read Refresh rows 1 to 4. Other types give null.
        switch (type)
        {
            case EShopType.Normal:
                return TableInit.Refresh[1].sTime;
            case EShopType.VIP:
                return TableInit.Refresh[2].sTime;
            case EShopType.Prize:
                return TableInit.Refresh[3].sTime;
            case EShopType.BlackMarket:
                return TableInit.Refresh[4].sTime;
            default:
                return null;
        }
    }

    /// <summary>
    /// 根据刷新类型获得刷新时间戳
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string[] GetRefreshTimeArrayByShopType(EShopType type)
    {
        string shoptype = GetRefrshTimeByShopType(type);
        if (string.IsNullOrEmpty(shoptype))
        {
            return null;
        }

        // The config must split on '|' and '-' into exactly four fields. For example,
        // "28800-32400|61200-64800" gives four second values.
        string[] timeArrat = shoptype.Split('|' , '-');

        if (timeArrat.Length != 4)
        {
            CAppLogPrint.DebugFormat("商店刷新时间配置错误，商店类型：     " + type.ToString());
            return null;
        }

        //刷新商店会到今天M1点，加上了24小时
        if (type == EShopType.Normal || type == EShopType.VIP)
        {
            // Normal and VIP get a fifth entry of 86400 seconds, so the array has five elements
            // for these types.
            string[] timeArray = new string[timeArrat.Length + 1];
            for (int i = 0, count = timeArrat.Length; i < count; i++)
            {
                timeArray[i] = timeArrat[i];
            }
            timeArray[timeArrat.Length] = ((3600 * 24)).ToString();
            return timeArray;
        }

        return timeArrat;
    }

    /// <summary>
    /// 获得下一次刷新时间
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetRefreshTimeByShopType(EShopType type)
    {
        if (type < EShopType.Normal || (int)type > 7)
        {
            return -1;
        }

        string[] timeArrat = GetRefreshTimeArrayByShopType(type);
        if (timeArrat == null)
        {
            return -1;
        }

        for (int i = 0; i < timeArrat.Length; i++)
        {
            // Seconds are converted to whole hours by integer division, so 30600 becomes 8.
            timeArrat[i] = (Utils.ToInt32(timeArrat[i]) / 3600).ToString();
        }

        int curHour = NetTime.GetHour();
        int nextFlushHour = 0;
        // This picks the first hour strictly after the current one. With hours 8, 9, 17, 18 and 24
        // at hour 17 it returns 18. If none is later it returns 0.
        for (int i = 0; i < timeArrat.Length; i++)
        {
            if ((Utils.ToInt32(timeArrat[i]) > curHour))
            {
                nextFlushHour = Utils.ToInt32(timeArrat[i]);
                break;
            }
        }

        return nextFlushHour;
    }

    /// <summary>
    /// 得到限时商店开启时间数组
    /// </summary>
    /// <returns></returns>
    public uint[] GetLimitedShopTime()
    {
        // Uses the Normal shop's times, so there are five entries. Each one is added to the
        // timestamp NetTime gives for hour 0 of the current date.
        string[] timeArrat = GetRefreshTimeArrayByShopType(EShopType.Normal);
        if (timeArrat == null)
        {
            return null;
        }
        uint[] timeArratInSec = new uint[timeArrat.Length];

        for (int i = 0; i < timeArrat.Length; i++)
        {
            timeArratInSec[i] = Utils.ToUInt32(timeArrat[i]) + NetTime.GetCurrentDateSpecificHour(0);
        }

        return timeArratInSec;
    }

    /// <summary>
    /// 判断当前的限时商店状态（0-今日第1次刷新，1-今日第2次刷新，2-今日第3次刷新， 3 - 今日第4次刷新， 4-关闭）
    /// </summary>
    /// <returns></returns>
    public int GetLimitedShopState()
    {
        uint[] limitedShopTime = GetLimitedShopTime();
        if (limitedShopTime == null)
        {
            return -1;
        }
        // The state is the index of the first time still ahead. With five times and the current
        // time between the third and fourth it returns 3. Past all of them it returns 5, and -1
        // means no config.
        for (int i = 0; i < limitedShopTime.Length; i++)
        {
            if (NetTime.uNetTime < limitedShopTime[i])
            {
                return i;
            }
        }

        return limitedShopTime.Length;
    }

    /// <summary>
    /// 获取当前限时商城的开启时间
    /// </summary>
    /// <returns></returns>

    public uint GetCurLimitedShopOpenTime()
    {
        int iCurState = GetLimitedShopState();

        if (iCurState == -1)
            return 0;

        // States 0, 1 and 4 return the first window's start, element 0. Any other valid state
        // returns element 2.
        if (iCurState <= 1 || iCurState == 4)//配置表配的4个时间段 08-09点  17-18点  20-21点 一天24点结束休息
        {
            return GetLimitedShopTime()[0];
        }
        else
        {
            return GetLimitedShopTime()[2];
        }
    }

    /// <summary>
    /// 获取当前限时商城的结束时间
    /// </summary>
    /// <returns></returns>
    public uint GetCurLimitedShopCloseTime()
    {
        int iCurState = GetLimitedShopState();

        if (iCurState == -1)
            return 0;

        // This uses the same state split as the open time, returning element 1 or element 3 as the
        // closing time.
        if (iCurState <= 1 || iCurState == 4)
        {
            return GetLimitedShopTime()[1];
        }
        else
        {
            return GetLimitedShopTime()[3];
        }
    }
}
