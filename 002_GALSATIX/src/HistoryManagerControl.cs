/*
 * Loads paged history records from the server into HistoryManagerModel and applies server-pushed
 * resets of daily limits. _dicCurCount records how many entries have been requested per history
 * type, and _dicMaxCount caps that number (100 for GoldExchange). RequestHistory fetches the first
 * 40 entries once, and CheckSendNetHistory fetches 30 more when the UI reaches the loaded end.
 * SendHistoryInfoFromWeb turns the reply into records, sorts them and completes the callback
 * stored in _NetClientCall. RecvFuncResetData writes new counters to levels, player attributes and
 * shops, and its gold reset makes the next RequestHistory go back to the server.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class HistoryManagerControl : ControlBase
{
    /// <summary>
    /// Cached in PostInit; replies and resets write into it.
    /// </summary>
    private HistoryManagerModel     _history;

    /// <summary>
    /// Highest entry index requested so far per type; its presence also marks the first page as
    /// fetched.
    /// </summary>
    private Dictionary<EHistoryType, int>   _dicCurCount;
    /// <summary>
    /// Upper bound for paging; CheckSendNetHistory reads it with the indexer, so only types listed
    /// here may page further.
    /// </summary>
    private Dictionary<EHistoryType, int>   _dicMaxCount;
    public HistoryManagerControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();
        _history = ModelManager.GetModel<HistoryManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        _dicCurCount = new Dictionary<EHistoryType, int>();
        _dicMaxCount = new Dictionary<EHistoryType, int>();
        _dicMaxCount.Add(EHistoryType.GoldExchange, 100);
    }

    public void RequestHistory(EHistoryType type, Action<ResponseBase> action)
    {
        // The callback is stored before anything is sent so that OnNetActionCall reaches it,
        // whether called here or from the reply.
        _NetClientCall = action;
        // A type already fetched, or single-game mode, completes at once with Success and sends
        // nothing.
        if (checkIsNeedNet(type) == false || ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            OnNetActionCall(new ResponseBase(EErrorCode.ErrorCode_Success));
            return;
        }
        UIPublicManager.OpenDialogLoading(String.Empty);
        // The count is recorded before the reply arrives, so another RequestHistory while waiting
        // also completes without a request.
        addHistoryCount(type, 40);

        SendHistoryInfo((int)type, 1, 40);
    }
    public void CheckSendNetHistory(EHistoryType type, int index, Action<ResponseBase> action)
    {
        // In single-game mode this returns without calling action, unlike RequestHistory.
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            return;
        }
        int cur = 0;
        if (_dicCurCount.ContainsKey(type))
        {
            cur = _dicCurCount[type];
        }
        else
        {
            _dicCurCount.Add(type, 0);
        }
        // Only an index at or past the loaded count fetches more; earlier entries are already
        // local.
        if (index < cur)
        {
            return;
        }

        int max = _dicMaxCount[type];

        // The next page is 30 entries, clamped to the cap. Example: cur 40 and max 100 give
        // newindex 70 and a request for entries 41 to 70.
        int newindex = Mathf.Clamp(cur + 30, 0, max);
        _dicCurCount[type] = newindex;

        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(String.Empty);
        SendHistoryInfo((int)type, cur + 1, newindex);
    }

    private void SendHistoryInfo(int type, int startindex, int stopindex)
    {

        // Start and stop are one-based and inclusive, matching the first page 1 to 40 and later
        // pages cur+1 to newindex.
        m_packet.AddPacket("type", type);
        m_packet.AddPacket("startindex", startindex);
        m_packet.AddPacket("stopindex", stopindex);
        m_packet.SendPacket("SearchRecordInfo",false);
    }
    /// <summary>
    /// 从web获取历史记录
    /// </summary>
    /// <param name="mes"></param>
    public void SendHistoryInfoFromWeb(RecvMessage mes)
    {
        EHistoryType type = (EHistoryType)mes.GetDataI("type");
        RecvMessage datainfo = mes.GetDataR("info");
        if (datainfo != null)
        {
            // Each key of info is an entry index parsed with Utils.ToInt32; only GoldExchange
            // entries become records, and other types are ignored.
            Dictionary<string, JsonData> dic = datainfo.GetDataX();
            foreach (KeyValuePair<string, JsonData> pair in dic)
            {
                JsonData data = pair.Value;
                RecvMessage mess = new RecvMessage(data);
                switch (type)
                {
                    case EHistoryType.GoldExchange:
                        this.addGoldHistory(mess, Utils.ToInt32(pair.Key));
                        break;
                    default:
                        break;
                }
            }
        }
        // Sorting and the Success callback run even when info is missing.
        _history.Sort(type);

        OnNetActionCall(new ResponseBase(EErrorCode.ErrorCode_Success));
    }
    /// <summary>
    /// 请求重置某种模块限制
    /// </summary>
    public void RecvFuncResetData(RecvMessage mes)
    {
        GameLevel level = null;
        PlayerBaseInfo baseinfo = null;
        GameShop shop = null;
        foreach (RecvMessage mess in mes.GetDataO())
        {
            // Each element names one limit by number: 3 level entries, 4 gold purchases, 5 gas
            // purchases, 6 tickets, 7 shop refreshes; other values are skipped.
            switch (mess.GetDataI("type"))
            {
                case 3:
                    //关卡
                    int levelId = mess.GetDataI("levelId");
                    level = ModelManager.GetModel<LevelManagerModel>().GetGameLevelByTableId(levelId);
                    if (level != null)
                    {
                        level.SetEnterTimes(mess.GetDataI("times"),true);
                    }
                    break;
                case 4:
                    //金币
                    baseinfo = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo;
                    if (baseinfo != null)
                    {
                        stAttrStruct attr = new stAttrStruct();

                        attr.m_attrIdx = (int)eAttributeItem.eAttr_BuyGoldTimes;
                        attr.m_RealValue._ival = mess.GetDataI("times");
                        baseinfo.SetPlayBaseInfoByIndex(attr);
                        // Clearing the gold history and its fetched count lets the next
                        // RequestHistory fetch the list again.
                        _history.ClearData(EHistoryType.GoldExchange);
                        _dicCurCount.Remove(EHistoryType.GoldExchange);
                    }
                    break;
                case 5:
                    //燃料
                    baseinfo = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo;
                    if (baseinfo != null)
                    {
                        stAttrStruct attr = new stAttrStruct();
                        attr.m_attrIdx = (int)eAttributeItem.eAttr_BuyGasTimes;
                        attr.m_RealValue._ival = mess.GetDataI("times");
                        baseinfo.SetPlayBaseInfoByIndex(attr);
                    }
                    break;
                case 6:
                    //门票
                    baseinfo = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo;
                    if (baseinfo != null)
                    {
                        baseinfo.SetBuyTicketCount(mess.GetDataI("times"));
                    }
                    break;
                case 7:
                    //商城刷新
                    EShopType shoptype = (EShopType)mess.GetDataI("shopType");
                    shop = ModelManager.GetModel<ShopManagerModel>().GetShop(shoptype);
                    if (shop != null)
                    {
                        shop.SetRefreshTimes(mess.GetDataI("times"));
                    }
                    break;
                default:
                    break;
            }
        }



    }
    /// <summary>
    /// GM命令
    /// </summary>
    /// <param name="mes"></param>
    public void ResetZero(RecvMessage mes)
    {

        // Passes the command on to ModelManager's zero-hour reset.
        ModelManager.ResetZeroHour();
    }

    private void addGoldHistory(RecvMessage rmg,int index)
    {
        GoldExchangeInfo info = new GoldExchangeInfo();
        info.InitData_S(rmg);
        // AddHistory inserts at the front; SendHistoryInfoFromWeb sorts the list after all entries
        // are added.
        _history.AddHistory(info, info.iUseDiamond);

    }

    private void addHistoryCount(EHistoryType type,int count)
    {
        // Only the first count is kept; later calls do not raise it.
        if (_dicCurCount.ContainsKey(type))
        {
            return;
        }
        _dicCurCount.Add(type, count);
    }

    private bool checkIsNeedNet(EHistoryType type)
    {
        // A type needs the network only until a count has been recorded for it.
        if (_dicCurCount.ContainsKey(type))
        {
            return false;
        }
        return true;
    }
}
