/*
 * Sends activity requests through m_packet (claiming rewards, the monthly card, shop sync and
 * status sync) and applies the server replies to ActivityModel before refreshing panels and
 * red-dot checks. CanBuy, GetBuyIsRMB and getBuyLabelText share one price rule. With logicId 36,
 * the recharge id is iLogicnum3[0]. Otherwise, unless logicId is 33, a nonzero iLogicnum1[0] is
 * the recharge id. When no recharge id is found, the price is paid from the deductType currencies.
 * Each pending callback sits in a single field, so a second request sent before the reply replaces
 * the first callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LitJson;
using System.Linq;

public class ActivityControl : ControlBase
{
    ActivityModel activityModel;
    ViewStyle activityStyle;
    GameBagManagerModel bagModel;

    #region 首周，首月相关
    //区分活动状态
    public bool isShowNormalActivity = false;
    /// <summary>
    /// 首月卡续费魔晶包
    /// </summary>
    public bool isShowMounthCardRenew = false;
    #endregion

    /// <summary>
    /// Holds one pending shop-sync callback. It is cleared after being invoked in
    /// Recv_SyncShopData.
    /// </summary>
    Action syncShopData;
    Action syncActivityStatusCallBack;

    public ActivityControl()
    {
    }

    #region 初始化相关

    /// <summary>
    /// 初始化
    /// </summary>
    public override void PostInit()
    {
        base.PostInit();
        activityModel = ModelManager.GetModel<ActivityModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }
    #endregion

    #region 活动领取
    /// <summary>
    /// 客户端请求领取某个活动的奖励
    /// </summary>
    /// <param name="iTableId"></param>
    public void Send_RewardItem(Action<ResponseBase> action, int iTableId, bool useCondition = true)//是否需要使用条件，传submitCondition需要
    {
        // When conditions are used, the first failing prize condition shows its message and
        // nothing is sent; _NetClientCall is left unchanged in that case.
        if (useCondition)
        {
            Table_ActivityTimeLimitData tableActivityTimeLimit = TableInit.activityTimeLimit[iTableId];

            ActivityConditions conditions = new ActivityConditions(tableActivityTimeLimit.prizeCondition);
            ActivityCondition condition = conditions.Check();
            if (condition != null)
            {
                condition.ShowMsg();
                return;
            }
        }

        // The callback is stored before sending, and Recv_RewardItem passes it the result through
        // OnNetActionCall.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading();
        LogInfo("发送-领取活动奖励: {0}", iTableId);

        m_packet.AddPacket("activityId", iTableId);
        m_packet.SendPacket("ActivityReward", false);
        // The item cache is cleared as soon as the request is sent, not when the reply arrives.
        ControlManager.GetControl<GameBagManagerControl>().ClearCacheNewData();//领取活动将会获得道具，所以清空道具缓存
    }

    public ActivityBuyCheck CanBuy(int activityId, bool showTip = true)
    {
        // The result starts as success with rechargeid -1, which means "no recharge purchase".
        var result = new ActivityBuyCheck();
        result.success = true;
        result.rechargeid = -1;

        PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>() as PlayerAttriControl;
        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>() as PlayerAttriModel;

        Table_ActivityTimeLimitData tableActivityTimeLimit = TableInit.activityTimeLimit[activityId];
        bool isRMB = true;
        if (tableActivityTimeLimit.logicId == 33)//界面令牌，不是向服务器请求购买魔晶的
            isRMB = false;

        //是否使用Recharge充值方式购买该活动，这部分逻辑是为已经买成长基金，购买 VIP卡服务器发送的文案编写的。
        int priceRecharge = -1;
        // Example: logicId 36 with iLogicnum3[0] = 7 gives recharge id 7. logicId 33 skips the
        // iLogicnum1 check and goes to the condition and currency checks. An empty iLogicnum1, or
        // a zero in its first slot, also leads to the currency path.
        if (tableActivityTimeLimit.logicId == 36)//服务器需求写死表内的，一但更改需重写客户端数据
            priceRecharge = (int)tableActivityTimeLimit.iLogicnum3[0];
        else if (isRMB)
        {
            if (tableActivityTimeLimit.iLogicnum1.Count > 0 && tableActivityTimeLimit.iLogicnum1[0] != 0)
                priceRecharge = (int)tableActivityTimeLimit.iLogicnum1[0];
        }

        // A recharge purchase returns success before the prize conditions or currencies are
        // checked.
        if (priceRecharge != -1)
        {
            //直接调用充值购买
            result.success = true;
            result.rechargeid = priceRecharge;
            return result;
        }

        ActivityConditions conditions = new ActivityConditions(tableActivityTimeLimit.prizeCondition);
        ActivityCondition condition = conditions.Check();
        if (condition != null)
        {
            if (showTip)
            {
                condition.ShowMsg();
            }
            result.success = false;
            return result;
        }

        //消耗货币判断
        foreach (var item in tableActivityTimeLimit.deductType)
        {
            if (!playerAttriModel.CheckMoney((EEconomic_Type)item.Key, item.Value))
            {
                if (showTip) UIPublicManager.OpenDialogOK((EEconomic_Type)item.Key);
                result.success = false;
                return result;
            }
        }

        return result;
    }

    public void Buy(int activityId)
    {
        var checkResult = CanBuy(activityId);
        if (checkResult.success)
        {
            if (checkResult.rechargeid != -1)//充值购买活动
            {
                Table_RechargeData rechargeData = TableInit.Recharge[checkResult.rechargeid];
                ControlManager.GetControl<GameBagManagerControl>().ClearCacheNewData();//领取活动将会获得道具，所以清空道具缓存
                ControlManager.GetControl<PlayerAttriControl>().SendGetBuyOrderId(rechargeData, activityId);
            }
            else//领取活动
            {
                // Passes a null callback, so a failed reply makes Recv_RewardItem show the generic
                // net error dialog. Because useCondition defaults to true, the prize conditions
                // are checked again in Send_RewardItem.
                ControlManager.GetControl<ActivityControl>().Send_RewardItem(null, activityId);
            }
        }
    }

    /// <summary>
    /// 领取月卡
    /// </summary>
    /// <param name="activityId"></param>
    public void TryMounthCard(int activityId)
    {
        // No callback is stored for this request.
        m_packet.AddPacket("activityId", activityId);
        m_packet.SendPacket("ActivityFreeMonthly", false);
    }

    /// <summary>
    /// Applies the same price rule as CanBuy and returns true only when a recharge id is found.
    /// </summary>
    public bool GetBuyIsRMB(int activityId)
    {
        Table_ActivityTimeLimitData tableActivityTimeLimit = TableInit.activityTimeLimit[activityId];
        bool isRMB = true;
        if (tableActivityTimeLimit.logicId == 33)//界面令牌，不是向服务器请求购买魔晶的
            isRMB = false;

        int priceRecharge = -1;
        if (tableActivityTimeLimit.logicId == 36)//服务器需求写死表内的，一但更改需重写客户端数据
            priceRecharge = (int)tableActivityTimeLimit.iLogicnum3[0];
        else if (isRMB)
        {
            if (tableActivityTimeLimit.iLogicnum1.Count > 0 && tableActivityTimeLimit.iLogicnum1[0] != 0)
                priceRecharge = (int)tableActivityTimeLimit.iLogicnum1[0];
        }

        if (priceRecharge != -1)
        {
            return true;
        }
        return false;
    }

    public string getBuyLabelText(int activityId)
    {
        string moneyStr = string.Empty;

        Table_ActivityTimeLimitData tableActivityTimeLimit = TableInit.activityTimeLimit[activityId];
        bool isRMB = true;
        if (tableActivityTimeLimit.logicId == 33)//界面令牌，不是向服务器请求购买魔晶的
            isRMB = false;

        int priceRecharge = -1;
        if (tableActivityTimeLimit.logicId == 36)//服务器需求写死表内的，一但更改需重写客户端数据
            priceRecharge = (int)tableActivityTimeLimit.iLogicnum3[0];
        else if (isRMB)
        {
            if (tableActivityTimeLimit.iLogicnum1.Count > 0 && tableActivityTimeLimit.iLogicnum1[0] != 0)
                priceRecharge = (int)tableActivityTimeLimit.iLogicnum1[0];
        }

        if (priceRecharge != -1)
        {
            // A recharge row that cannot be found leaves the label empty.
            var item = TableInit.Recharge[priceRecharge];
            if (item != null)
                moneyStr = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, item.GetPrice());
        }
        else
        {
            //消耗货币判断
            foreach (var item in tableActivityTimeLimit.deductType)
            {
                moneyStr = GlobalUI.MoneyIconAndColor((EEconomic_Type)item.Key, item.Value);
            }
        }
        return moneyStr;
    }
    #endregion

    /// <summary>
    /// Expands each prize key: a gift id becomes its own item list, a plain item id uses the
    /// configured count, and an id found in neither table is skipped. A missing activity row
    /// returns an empty list.
    /// </summary>
    public List<stItemInfo> GetItemsByPrizeItem(int tableId)
    {
        List<stItemInfo> prizeItems = new List<stItemInfo>();
        Table_ActivityTimeLimitData tableActivityTimeLimit = TableInit.activityTimeLimit[tableId];
        if (tableActivityTimeLimit == null)
        {
            return prizeItems;
        }
        int itemGiftId = 0;
        foreach (var pair in tableActivityTimeLimit.prizeItem)
        {
            itemGiftId = pair.Key;
            var tableGift = TableInit.Gift[itemGiftId];
            if (tableGift != null)
            {
                // The gift's own item counts are used here; the prize pair's value is ignored.
                for (int i = 0, iCount = tableGift.listItem.Count; i < iCount; i++)//展示道具礼包最后领取后的结果
                {
                    stItemInfo item = new stItemInfo();
                    item._iItemId = tableGift.listItem[i]._iItemId;
                    item._iItemNum = tableGift.listItem[i]._iItemNum;
                    prizeItems.Add(item);
                }
            }
            else if (TableInit.ItemsInfo[itemGiftId] != null)
            {
                stItemInfo item = new stItemInfo();
                item._iItemId = itemGiftId;
                item._iItemNum = pair.Value;
                prizeItems.Add(item);
            }
        }
        return prizeItems;
    }

    public void SyncShopData(List<int> activityList, Action action = null)
    {
        syncShopData = action;
        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        int nums = activityList.Count;
        // Writes the ids in reverse order: [3, 8, 12] becomes "[12,8,3]", and an empty list
        // becomes "[]".
        while (nums-- > 0)
        {
            sb.Append(activityList[nums]);
            if (nums > 0)
            {
                sb.Append(",");
            }
        }
        sb.Append("]");
        m_packet.AddPacket("activityId", sb.ToString());
        m_packet.SendPacket("ActivityShop", false);
    }

    public void Recv_SyncShopData(RecvMessage msg)
    {

        Dictionary<string, int> activityInfo = msg.GetDataDic<string, int>("data");
        // Each key is an activity id parsed with Utils.ToInt32, and its value is stored in that
        // activity's extIntParam. Ids the model does not know are skipped.
        Dictionary<string, string> info = msg.GetDataA();
        foreach (var item in info)
        {
            var key = item.Key;
            var keyInt = Utils.ToInt32(key);
            var data = activityModel.GetData(keyInt);
            if (data == null) continue;
            int value = Utils.ToInt32(item.Value);
            data.extIntParam = value;
        }

        if (syncShopData != null)
        {
            syncShopData();
            syncShopData = null;
        }
    }

    public void SyncActivityStatus(int activityId, Action action = null)
    {
        syncActivityStatusCallBack = action;
        m_packet.AddPacket("activityId", activityId);
        m_packet.SendPacket("SyncActivityStatus", false);
    }

    #region 通知 1 2 3 5 
    /// <summary>
    /// 收到活动数据
    /// </summary>
    public void Recv_ActivityStatus(RecvMessage rmg)
    {
        // The model is updated and groups and panels are rebuilt before the callback runs, so the
        // callback sees the new state. The callback is invoked once and then cleared.
        activityModel.UpdateActivity_S(rmg);
        UpdateActivity();
        if (syncActivityStatusCallBack != null)
        {
            syncActivityStatusCallBack();
            syncActivityStatusCallBack = null;
        }
    }
    #endregion

    #region 领取 4
    /// <summary>
    /// 领取结果
    /// </summary>
    public void Recv_RewardItem(RecvMessage rmg)
    {
        LogInfo("接收-领取活动奖励结果:{0}", rmg.LogInfo());
        EErrorCode result = (EErrorCode)rmg.GetDataI("ret");
        if (result == EErrorCode.ErrorCode_Success)
        {
            // On success the model is updated and the groups are rebuilt, but RefreshUI is not
            // called on this path.
            GuideStatic.CallBackAfterSave();

            activityModel.UpdateActivity_S(rmg);
            activityModel.InitActivityGroup();
            OnNetActionCall(new ResponseBase(result));
        }
        else
        {
            // With no caller callback, a failure opens the generic net error dialog.
            // OnNetActionCall is still invoked on both paths.
            if (_NetClientCall == null)
            {
                UIPublicManager.OpenNetError(null, string.Empty, result.ToString());
            }
            OnNetActionCall(new ResponseBase(result));
        }

        // The red-dot check runs after both success and failure.
        activityModel.CheckFuncNews();
    }
    #endregion
    #region 特殊活动返回 6
    public void RefreahActivity(RecvMessage rmg)
    {
        LogInfo("接收-具体活动刷新:{0}", rmg.LogInfo());
        GuideStatic.CallBackAfterSave();

        // Each sub-message updates one activity, and the groups and panels are refreshed once
        // after all of them.
        List<RecvMessage> msgOInfo = rmg.GetDataO();
        foreach (RecvMessage msg in msgOInfo)
        {
            activityModel.UpdateActivity_S(msg);
        }
        UpdateActivity();
    }
    #endregion

    public void UpdateActivity()
    {
        // Groups are rebuilt before the panel refresh and the red-dot check, since both read the
        // grouped data.
        activityModel.InitActivityGroup();
        RefreshUI();
        activityModel.CheckFuncNews();
    }

    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
    }

    private void RefreshUI()
    {
        // Normal and HuiGui need no refresh. The other two styles refresh their panel only when it
        // exists and IsInitDont is true.
        switch (activityStyle)
        {
            case ViewStyle.Normal://全显示
            case ViewStyle.HuiGui://回归
                break;
            case ViewStyle.NewPlayer:
                //新人特惠礼包

                UIActivityNewGift newPlayer = Singleton<GUIManager>.Instance.GetPanel<UIActivityNewGift>();

                if (newPlayer != null && newPlayer.IsInitDont)
                {
                    newPlayer.RefreshUI(activityStyle);
                }
                break;
            case ViewStyle.CarPerformanceTarget:
                //寒霜座驾
                UIActivityCarPerformanceTarget carPerformance = Singleton<GUIManager>.Instance.GetPanel<UIActivityCarPerformanceTarget>();

                if (carPerformance != null && carPerformance.IsInitDont)
                {
                    carPerformance.RefreshUI(activityStyle);
                }
                break;
        }
    }
}
