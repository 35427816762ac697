/*
 * Holds one shop's persisted state: its type, refresh times and counts, the black-market state and
 * the list of item ids with remaining stock. The record is created or loaded by shop type, read by
 * InitDBData and written back by InjectDBData, with the item list stored as a JSON object of item
 * id to count. Server refreshes replace the fields and the list, and purchases check VIP level and
 * money before moving items to the warehouse. A VIP-filtered copy of the list is cached and
 * rebuilt whenever the list or the player's VIP level changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameShop : DBObject
{
    public ulong _ulId { get; private set; }

    public EShopType _eShopType { get; private set; }

    /// <summary>
    /// 刷新时间，是玩家收到打开的时间,转为免费刷新时间的随机时间
    /// </summary>
    public uint _uRefreshTime { get; private set; }

    /// <summary>
    /// 已经刷新次数
    /// </summary>
    public int _iHaveRefreshTimes { get; private set; }

    /// <summary>
    /// 物品列表
    /// </summary>
    public List<stItemInfo> _listItem { get; private set; }

    public string shopListItems;

    //VIP筛选的物品列表
    private int                vip = -1;
    private List<stItemInfo> _listItemLimited;

    public List<stItemInfo> GetItemLimited()
    {
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();

        if (vip == model.GetPlayerVipLevel())
        {
            return _listItemLimited;
        }

        vip = model.GetPlayerVipLevel();

        List<stItemInfo> list = new List<stItemInfo>();
        int              shopId  = GetShopId();

        // Position i in the list maps to goods-shop order i + 1 for the current shop id; items
        // with no table row, or whose show limit is above the VIP level, are left out.
        for (int i = 0; i < _listItem.Count; i++)
        {
            Table_GoodsShop shopGoods = TableInit.goodsShop.GetByOrder(shopId, i + 1);
            if (shopGoods == null)
            {
                continue;
            }

            if (shopGoods._bShowLimit && shopGoods._iShowLimit > vip)
            {
                continue;
            }

            list.Add(_listItem[i]);
        }

        _listItemLimited = list;
        return _listItemLimited;
    }

    /// <summary>
    /// 下次刷新时间
    /// </summary>
    public uint _nextRefreshTime { get; private set; }

    /// <summary>
    /// 黑市商店开始时间
    /// </summary>
    public uint _iShopOpenTime
    {
        get
        {
            ShopManagerModel shopModel = ModelManager.GetModel<ShopManagerModel>();
            return shopModel.GetCurLimitedShopOpenTime();
        }
    }

    /// <summary>
    /// 黑市商店关闭时间
    /// </summary>
    public uint _iShopCloseTime
    {
        get
        {
            ShopManagerModel shopModel = ModelManager.GetModel<ShopManagerModel>();
            return shopModel.GetCurLimitedShopCloseTime();
        }
    }

    /// <summary>
    /// 黑市商店状态
    /// </summary>
    public EBlackShopState _eBlackShopState { get; private set; }

    public bool _bOpenBlackShopNotice { get; private set; }

    public GameShop()
    {
        _listItem = new List<stItemInfo>();
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Shop;
    }

    public override bool InitDBData()
    {
        _eShopType     = (EShopType)GetDataUL(EDBKey_Shop.ulId.ToString());
        _uRefreshTime  = GetDataUI(EDBKey_Shop.RefreshTime.ToString());
        _iHaveRefreshTimes = GetDataI(EDBKey_Shop.RefreshNum.ToString());
        string commodityJson = GetDataS(EDBKey_Shop.dicCommodity.ToString());
        LoadDicData(commodityJson);
        _nextRefreshTime = GetDataUI(EDBKey_Shop.nextRefreshTime.ToString());
        // Only the status value modulo 100 is kept, so a stored 103 reads as 3.
        _eBlackShopState = (EBlackShopState)(GetDataI(EDBKey_Shop.Status.ToString()) % 100);
        // The next refresh time is recomputed from the refresh table, overwriting the loaded value
        // whenever the table has times for this shop type.
        SetNextRefreshTime();
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EDBKey_Shop.ulId.ToString(), (int)_eShopType);
        UpdateData(EDBKey_Shop.RefreshTime.ToString(), _uRefreshTime);
        UpdateData(EDBKey_Shop.RefreshNum.ToString(), _iHaveRefreshTimes);
        SaveDicData();
        UpdateData(EDBKey_Shop.nextRefreshTime.ToString(), _nextRefreshTime);
        UpdateData(EDBKey_Shop.Status.ToString(), (int)_eBlackShopState);
        return true;
    }

    public bool CreateDB(EShopType type)
    {
        // The record id is the shop type's numeric value, so each type has one record.
        _ulId = (ulong)type;
        _eShopType = type;
        CreateDBData(_ulId);
        return true;
    }

    public bool LoadFromDB(ulong id)
    {
        _eShopType = (EShopType)id;
        if (!LoaderDBData(id))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 刷新当前商店数据
    /// </summary>
    public void RefreshShopFromWeb(RecvMessage info)
    {
        if (info.ContainsKey("RefreshTime"))
        {
            _uRefreshTime = (uint)info.GetDataI("RefreshTime");
            SetNextRefreshTime();
        }
        if (info.ContainsKey("RefreshNum"))
        {
            _iHaveRefreshTimes = info.GetDataI("RefreshNum");
        }
        if (info.ContainsKey("Status"))
        {
            _eBlackShopState = (EBlackShopState)(info.GetDataI("Status") % 100);
        }

        // When dicCommodity is present the list is rebuilt from its id-to-count pairs, and
        // AddCommodity saves the JSON after each item.
        RecvMessage recvDatas = info.GetDataR("dicCommodity");
        if (recvDatas != null)
        {
            Dictionary<string, string> tmpdict = recvDatas.GetDataA();
            _listItem.Clear();

            foreach (KeyValuePair<string, string> keyValue in tmpdict)
            {
                int itemId = System.Convert.ToInt32(keyValue.Key);
                int iCount = System.Convert.ToInt32(keyValue.Value);
                AddCommodity(itemId, iCount);
            }
            vip = -1;
        }
        // All fields are written back and then saved once the refresh is applied.
        InjectDBData();
        SaveData();
    }

    public EErrorCode CheckIsCanBuy(int index, int count, int num)
    {
        stItemInfo itemInfo = _listItem[index];
        CGoodsData goods = TableInit.GoodsInfo[itemInfo._iItemId];

        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();

        // The VIP buy limit and the discount come from the goods-shop row at order index + 1; the
        // total checked is the discounted unit price times num.
        Table_GoodsShop shopGoods = TableInit.goodsShop.GetByOrder(GetShopId(), index + 1);
        if (shopGoods._bBuyLimit && shopGoods._iBuyLimit > model.GetPlayerVipLevel())
        {
            return EErrorCode.Activity_VipNotEnough;
        }

        int price = System.Convert.ToInt32(shopGoods.GetPriceAfterDiscount(goods._iPrice));
        if (!model.CheckMoney(goods._eMoneyType, price * num))
        {
            return GlobalUI.GetMoneyErrorType(goods._eMoneyType);
        }

        return EErrorCode.ErrorCode_Success;
    }

    public int GetGoodsIdByIndex(int index)
    {
        // Out-of-range indices return 0 instead of throwing.
        if (_listItem.Count <= index || index < 0)
        {
            return 0;
        }

        return _listItem[index]._iItemId;
    }

    public EErrorCode SetItemCount(int index, int count)
    {
        stItemInfo itemInfo = _listItem[index];
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        GameBagManagerModel gameModel = ModelManager.GetModel<GameBagManagerModel>();

        AddItemInfo items = new AddItemInfo();
        CGoodsData goods = TableInit.GoodsInfo[itemInfo._iItemId];
        items._iItemTableId = goods._iItemId;
        items._iNum = count;

        Table_GoodsShop shopGoods = TableInit.goodsShop.GetByOrder(GetShopId(), index + 1);
        // The discounted unit price is converted to int before it is multiplied, so 2 items at
        // 49.6 each cost 100.
        int price = System.Convert.ToInt32(shopGoods.GetPriceAfterDiscount(goods._iPrice)) * count;
        if (!model.CheckMoney(goods._eMoneyType, price))
        {
            return GlobalUI.GetMoneyErrorType(goods._eMoneyType);
        }

        // Steps run in order: money check, add to the warehouse bag, then deduct money; a failing
        // step returns its error code.
        EErrorCode ret = EErrorCode.ErrorCode_Success;
        ret = gameModel.AddItemToBag(EGameBag_Type.EGameBagType_Warehouse, items);
        if (ret != EErrorCode.ErrorCode_Success)
        {
            return ret;
        }

        if (!model.SubMoney(goods._eMoneyType, price))
        {
            return GlobalUI.GetMoneyErrorType(goods._eMoneyType);
        }

        // The entry is assigned back into the list so the reduced stock is kept, then the filter
        // cache is cleared and the list saved.
        itemInfo._iItemNum -= count;
        _listItem[index] = itemInfo;
        vip = -1;
        SaveDicData();
        return ret;
    }

    public void SubShopCount(int iTableId)
    {
        // Both wharf shop types keep their stock; elsewhere the first entry with this item id is
        // set to zero and saved.
        if (_eShopType == EShopType.WharfExchange || _eShopType == EShopType.WharfPoint)
        {
            return;
        }
        for (int i = 0, count = _listItem.Count; i < count; ++i)
        {
            stItemInfo itemInfo = _listItem[i];
            if (itemInfo._iItemId == iTableId)
            {
                itemInfo._iItemNum = 0;
                _listItem[i] = itemInfo;
                vip = -1;
                SaveDicData();
                break;
            }
        }
    }

    public void SetRefreshTimes(int iTimes)
    {
        _iHaveRefreshTimes = iTimes;
        UpdateData(EDBKey_Shop.RefreshNum.ToString(), _iHaveRefreshTimes);
    }

    public void SetBlackShopState()
    {
        _eBlackShopState = EBlackShopState.Close;
        UpdateData(EDBKey_Shop.Status.ToString(), (int)_eBlackShopState);
    }

    public bool CheckLimitedShopState()
    {
        // The shop counts as open only from 10 seconds after its open time to 10 seconds before
        // its close time, both ends excluded; outside that window the state is left unchanged.
        uint ciLimitShopOpenTimeForwardOffset = _iShopOpenTime + 10;
        uint ciLimitShopCloseTimeBackOffset = _iShopCloseTime - 10;
        if (NetTime.uNetTime > ciLimitShopOpenTimeForwardOffset && NetTime.uNetTime < ciLimitShopCloseTimeBackOffset)
        {
            _eBlackShopState = EBlackShopState.Open;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetBlackShopNoticeState(bool state)
    {
        _bOpenBlackShopNotice = state;
    }

    /// <summary>
    /// 设置下次商店刷新时间
    /// </summary>
    public void SetNextRefreshTime()
    {
        // The refresh times are seconds into the day. The first one, in array order, later than
        // the current second is used, otherwise the first time plus a day. With times 43200 and
        // 72000 at second 50000 this gives 72000, and at second 80000 it gives 129600. Ten seconds
        // are added to the day start plus that offset.
        uint TodayBegineTimeSpecificHour = NetTime.GetCurrentDateSpecificHour(0); //从今天0点开始

        string[] arrRefreshTime = ModelManager.GetModel<ShopManagerModel>().GetRefreshTimeArrayByShopType(_eShopType);//当天刷新时间
        // With no refresh times for this shop type, _nextRefreshTime keeps its value.
        if (arrRefreshTime != null && arrRefreshTime.Length > 0)
        {
            int nRefreshTimeByday = 0;
            bool bFoundToday = false;
            for (int nRefreshIndex = 0, nRefreshLength = arrRefreshTime.Length; nRefreshIndex < nRefreshLength; nRefreshIndex++)
            {
                nRefreshTimeByday = System.Convert.ToInt32(arrRefreshTime[nRefreshIndex]);
                if (nRefreshTimeByday > NetTime.GetCurDayseconds())
                {
                    bFoundToday = true;
                    break;//获取一天中接下来的最近刷新时间
                }
            }
            if (!bFoundToday)
            {
                nRefreshTimeByday = System.Convert.ToInt32(arrRefreshTime[0]) + 24 * 3600;
            }

            _nextRefreshTime = TodayBegineTimeSpecificHour + System.Convert.ToUInt32(nRefreshTimeByday) + 10; //刷新时间为*H*M,此处刷新后后续查询在10秒以后,避免网络延迟的问题
        }
    }

    #region 商品配置表
    private void AddCommodity(int id, int count)
    {
        stItemInfo itemInfo;
        itemInfo = new stItemInfo();
        itemInfo._iItemId = id;
        itemInfo._iItemNum = count;
        _listItem.Add(itemInfo);
        vip = -1;
        SaveDicData();
    }
    #endregion

    #region 字符处理
    private void LoadDicData(string commodityJson)
    {
        _listItem = new List<stItemInfo>();
        vip = -1;
        // An empty string or "0" means no items; the list and the cache are reset either way.
        if (string.IsNullOrEmpty(commodityJson) || commodityJson == "0")
        {
            return;
        }

        Dictionary<string, string> dict = new RecvMessage(commodityJson).GetDataA();
        foreach (KeyValuePair<string, string> keyValue in dict)
        {
            stItemInfo goodsInfo;
            goodsInfo = new stItemInfo();
            goodsInfo._iItemId = Utils.ToInt32(keyValue.Key);
            goodsInfo._iItemNum = Utils.ToInt32(keyValue.Value);
            _listItem.Add(goodsInfo);
        }
    }

    private void SaveDicData()
    {
        string commodityJson = string.Empty;
        if (_listItem != null && _listItem.Count > 0)
        {
            LitJson.JsonData data = new LitJson.JsonData();
            data.SetJsonType(LitJson.JsonType.Object);

            stItemInfo info;
            for (var iter = _listItem.GetEnumerator(); iter.MoveNext();)
            {
                info = iter.Current;
                KeyValuePair<string, LitJson.JsonData> keyValue = new KeyValuePair<string, LitJson.JsonData>(info._iItemId.ToString(), new LitJson.JsonData(info._iItemNum));
                data[keyValue.Key] = keyValue.Value;
            }
            commodityJson = data.ToJson();
        }
        UpdateData(EDBKey_Shop.dicCommodity.ToString(), commodityJson);
    }
    #endregion

    public int GetShopId()
    {
        int iReturn = 0;
        // The shop id comes from the exp table row for the player's grade; Prize and unlisted
        // types give 0.
        int iPlayerLvl = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
        Table_ExpData param = TableInit.Exp[iPlayerLvl];
        switch (_eShopType)
        {
            case EShopType.Normal:
                iReturn = param.mNormalShop;
                break;
            case EShopType.VIP:
                iReturn = param.mVipShop;
                break;
            case EShopType.Prize:
                break;
            case EShopType.BlackMarket:
                iReturn = param.mBlackShop;
                break;
            case EShopType.WharfPoint:
                iReturn = param.mDrawPoint;
                break;
            case EShopType.WharfExchange:
                iReturn = param.mDrawCertificate;
                break;
            default:
                break;
        }

        return iReturn;
    }
}
