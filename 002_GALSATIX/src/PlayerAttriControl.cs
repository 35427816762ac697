/*
 * Runs the player's attribute and currency workflow on the client: it validates and applies
 * purchases of gold, gas and tickets, profile edits, experience gain and store payments, either
 * locally or by sending named command packets to the server. Each request stores the caller's
 * callback in the single inherited _NetClientCall field, so a newer request replaces the callback
 * of one still waiting for its reply. The reply handlers read the server message, update
 * PlayerAttriModel, post EventType_PlayerAttributeChange and usually finish through
 * OnNetActionCall. Store payments run in a fixed order: SendGetBuyOrderId, then
 * GetBuyOrderIdRetFormWeb hands the order to the platform SDK, then SendBuyProduct asks the server
 * to verify, and Update resends that check every three seconds until BuyProductRetFromWeb calls
 * FinishPayCheck.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// m_packet, _NetClientCall, OnNetActionCall and LogInfo are not declared here; they come from
/// ControlBase or its bases and are shared by every request and reply method below.
/// </summary>
public class PlayerAttriControl : ControlBase
{
    /// <summary>
    /// Set once in PostInit; most methods use it without a null check, so PostInit must run before
    /// any of them.
    /// </summary>
    PlayerAttriModel m_model;
    /// <summary>
    /// Only used by BuyGoldRetFromWeb to record each exchanged pair into the history.
    /// </summary>
    HistoryManagerModel _historyModel;

    /// <summary>
    /// The SDK and pay result from the most recent SendBuyProduct call, kept so Update can resend
    /// the same verification request while the payment is pending.
    /// </summary>
    AltaRix.PlatformSDK _platSdk;
    AltaRix.PayResultInfoBase _payResult;

    /// <summary>
    /// Seconds accumulated since the last resend; reset to 0 on each resend and in FinishPayCheck.
    /// </summary>
    float durationTime = 0;
    /// <summary>
    /// Number of automatic resends so far; BuyProductRetFromWeb gives up on an "executed" reply
    /// once this reaches 10, and FinishPayCheck resets it.
    /// </summary>
    int checkTimes = 0;

    //是否支付完成的标志位
    bool isPayFinish = true;
    #region Unity's Method
    /// <summary>
    /// Caches both models; the base call comes first so anything ControlBase sets up exists before
    /// the models are read.
    /// </summary>
    public override void PostInit()
    {
        base.PostInit();
        m_model = ModelManager.GetModel<PlayerAttriModel>();
        _historyModel = ModelManager.GetModel<HistoryManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    /// <summary>
    /// Drives the payment retry loop: nothing happens while isPayFinish is true, and SendBuyProduct
    /// is the only method here that sets it to false.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (!isPayFinish)
        {
            durationTime += Time.deltaTime;
            // Compared with >= because frame times rarely add up to exactly 3.0; any overshoot is
            // dropped by the reset to 0. With frames of 0.016 s the 188th frame reaches 3.008 and
            // triggers a resend.
            if (durationTime >= 3.0f)
            {
                durationTime = 0.0f;
                checkTimes++;
                // Resends with the stored SDK and result; SendBuyProduct reopens the loading
                // dialog and keeps isPayFinish false, so the loop continues until a reply calls
                // FinishPayCheck.
                SendBuyProduct(_platSdk, _payResult);
            }
        }
    }
    #endregion

    #region 业务逻辑

    /// <summary>
    /// Updates the local statistic and then always sends the same type and value to the server
    /// through UpdateStatistics, whatever the network mode.
    /// </summary>
    public void AddStatistics(ENUM_GameStatisticsType t, int val)
    {
        m_model.AddStatistics(t, val);
        UpdateStatistics(t, val);
    }

    public void Update_2Second()
    {
        m_model.playerNotice.UpdateMin();
    }

    /// <summary>
    /// Adds experience locally, carrying leftover points across level thresholds from the Exp table
    /// rows indexed by grade. Returns false, changing nothing, for a non-positive amount, a grade
    /// below 1 or above the table size, or a full top-level bar. Example with rows grade 3 needing
    /// 100 and grade 4 needing 150: grade 3 at 80 exp plus 200 gives a gap of 20, so grade 4 at 0
    /// with 180 left; gap 150 gives grade 5 at 0 with 30 left; if grade 5 needs more than 30, it
    /// ends at grade 5 with 30 exp.
    /// </summary>
    public bool AddEXP(int _iexp)
    {
        // Fetched again from ModelManager rather than from m_model, so this method also returns
        // false when the model is not registered.
        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        if (playerAttriModel == null)
            return false;

        // The row count of the Exp table is treated as the top grade; a row whose mTableID reaches
        // it is the capped last level.
        int maxLevel = TableInit.Exp.Size;

        int iCurrGrade = playerAttriModel.GetPlayerGrade();
        int _iPlayerGrade = iCurrGrade;
        int _iCurrentExp = playerAttriModel.GetPlayerCurrentExp();
        int iCurrentExp = playerAttriModel.GetPlayerCurrentExp();

        if (_iexp <= 0 || iCurrGrade > maxLevel) return false;

        if (iCurrGrade < 1) return false;
        int iExperience = _iexp;
        int _iExperience = _iexp;
        bool _bExp = false;

        int iSubNum = 0;
        // Repeats only while a level was gained and experience remains; each pass compares against
        // the row of the grade reached so far.
        do
        {
            _bExp = false;

            Table_ExpData table_ExpData = TableInit.Exp[iCurrGrade];
            iSubNum = table_ExpData.mExp - iCurrentExp;

            // On the top row the grade never rises: experience is added up to the row's mExp and
            // the loop stops. Example with cap 500: current 480 plus 50 gives a gap of 20 that is
            // not above 50, so exp becomes 500; with current already 500 the gap is 0 and the
            // method returns false.
            if (table_ExpData.mTableID >= maxLevel)
            {
                if (iSubNum <= 0)
                    return false;
                iCurrentExp = iSubNum > iExperience ? iCurrentExp + iExperience : table_ExpData.mExp;
                break;
            }
            else
            {
                // A non-positive gap on a lower row means the stored experience already meets the
                // threshold; the loop stops with no level gain and the unchanged experience is
                // written back below.
                if (iSubNum <= 0)
                    break;

                // The gain does not reach the next threshold, so it is all added and _bExp stays
                // false, ending the loop.
                if (iSubNum > iExperience)
                {
                    iCurrentExp += iExperience;
                }
                else
                {
                    // Threshold reached: the grade rises by one, the points spent on the gap are
                    // removed and the bar restarts at 0 for the new grade.
                    _bExp = true;
                    iCurrGrade++;
                    iExperience -= iSubNum;
                    iCurrentExp = 0;
                    // GradeUp runs once for every level crossed, so a multi-level gain calls it
                    // several times within one AddEXP.
                    playerAttriModel.GradeUp(iCurrGrade);

                    // If the gain exactly filled the bar, stop here with 0 experience at the new
                    // grade instead of reading the next row.
                    if (iExperience == 0)
                    {
                        _bExp = false;
                        break;
                    }
                }
            }
        }
        while (_bExp);


        // CurrentExp is always listed, so the count check below always passes and a change event
        // is always posted on success.
        List<EPlayerAttributeIndex> attrList = new List<EPlayerAttributeIndex>();
        attrList.Add(EPlayerAttributeIndex.eAttribute_CurrentExp);

        // One struct is reused: after CurrentExp is stored, its index and value are overwritten to
        // store the Grade.
        stAttrStruct stat = new stAttrStruct();
        stat.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_CurrentExp;
        stat.m_RealValue._ival = iCurrentExp;
        playerAttriModel.SetPlayBaseInfoByIndex(stat);
        if (iCurrGrade > _iPlayerGrade)
        {
            stat.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_Grade;
            stat.m_RealValue._ival = iCurrGrade;
            playerAttriModel.SetPlayBaseInfoByIndex(stat);
            attrList.Add(EPlayerAttributeIndex.eAttribute_Grade);
            // Called once with the grade from before the gain and the final grade, even when
            // several levels were crossed.
            PlayerLevelUp(_iPlayerGrade, iCurrGrade);
        }

        if (attrList.Count > 0)
        {
            // Posts through the controller instance registered in ControlManager rather than
            // calling this object directly.
            ControlManager.GetControl<PlayerAttriControl>().UpdatePlayerAttri(attrList);
        }
        return true;
    }

    /// <summary>
    /// Reacts to a level change with a guide step, a level-up panel, a statistics record and a
    /// role-data upload; called from AddEXP and from UpdateAttrFromWeb with the old and new grade.
    /// </summary>
    public void PlayerLevelUp(int prevLevel, int iCurrGrade)
    {
        // A guide group is queued only when guides are enabled and the new grade's row names a
        // positive guide number that exists in the Guide table.
        if (ConfigData.bGuideOpen)
        {
            Table_ExpData expData = TableInit.Exp[iCurrGrade];
            if (expData != null && expData.mGuideNo > 0)
            {
                Table_Guide data = TableInit.Guide[expData.mGuideNo];
                if (data != null)
                {
                    GuideStatic.SetNextGroup(expData.mGuideNo, "PlayerLevelUp");
                }
            }
        }

        // The level-up panel is shown only when SceneManager reports HallScene as the previous
        // scene; otherwise only the statistics and upload below run.
        if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.HallScene)
        {
            UIBase curPanel = Singleton<GUIManager>.Instance.GetCurPanel();
            // When the daily task popup is the current panel, the level-up panel is delayed by 2.5
            // seconds through GlobalUI.OpenTimer; otherwise it opens at once.
            if (curPanel != null && (curPanel.name == "UITaskDayPop"))
            {
                GlobalUI.OpenTimer(2.5f, () =>
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(new object[] { prevLevel, iCurrGrade });
                });

            }
            else
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(new object[] { prevLevel, iCurrGrade });
            }
        }

        //-----------DC : 玩家升级 比如当前等级2级， 就打的key为2  value为升级的账号数(前端只会升1级)
        StatisticsAnalysisManager.getInstance().SetLevel(iCurrGrade);

        // The role-data upload needs both the model and its base info, so it is skipped when
        // either is missing.
        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        if (playerAttriModel != null && playerAttriModel.m_baseInfo != null)
        {
            Singleton<PlatformManager>.Instance.UploadRoleData(playerAttriModel, AltaRix.UploadRoleData_State.UPLOAD_LEVELUP, string.Empty);
        }
    }

    /// <summary>
    /// Records the VIP move as leaving the previous tier and entering the new one: iVip 3 reports a
    /// drop from "vip2" and a gain in "vip3"; iVip 0 would report "vip-1".
    /// </summary>
    void PlayerVipUp(int iVip)
    {
        //-----------DC : 玩家VIP升级， 比如当前vip2级， vip1减少的账号数，vip2增加的账号数
        StatisticsAnalysisManager.getInstance().VipDown("VIP", "vip" + (iVip - 1).ToString());
        StatisticsAnalysisManager.getInstance().VipUp("VIP", "vip" + iVip.ToString());
    }

    #region 购买获取金币
    /// <summary>
    /// Buys gold with diamonds. After validation, only StrongNetWorking sends the BuyGold packet
    /// and returns without a callback, leaving the reply to BuyGoldRetFromWeb; every other network
    /// status deducts diamonds and grants gold locally, then reports.
    /// </summary>
    public void BuyGold(int iBuyTimes, int prize, Action<ResponseBase> action)
    {
        _NetClientCall = action;

        EErrorCode eError = EErrorCode.ErrorCode_Success;

        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();

        int iBuyGameCoinAllCount = 0;
        int iHaveBuyGameCoinCount = 0;

        iBuyGameCoinAllCount = playerAttriModel.GetBuyGameCoinAllCount();
        iHaveBuyGameCoinCount = playerAttriModel.GetHaveBuyGameCoinCount();

        //购买次数检测
        if (iBuyTimes > (iBuyGameCoinAllCount - iHaveBuyGameCoinCount))
        {
            // Limits purchases to what remains: with 10 allowed and 8 already bought, asking for 3
            // exceeds the 2 left and fails.
            eError = EErrorCode.ErrorCode_BuyGoldCountTooMany;
        }
        //价格检测
        else if (prize < 0)
        {
            // A price of 0 passes this check, unlike BuyGas and BuyTicket, which reject any price
            // that is not positive.
            eError = EErrorCode.ErrorCode_DataIsNull;
        }
        //钻石检测
        else if (!playerAttriModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, prize))
        {
            eError = GlobalUI.GetMoneyErrorType(EEconomic_Type.EconomicType_Diamond);
        }

        if (eError == EErrorCode.ErrorCode_Success)
        {
            // Only the strong network status goes to the server; any other status, including weak
            // ones, is handled locally.
            if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
            {
                UIPublicManager.OpenDialogLoading("NetConnect_08");
                SendBuyGold(iBuyTimes);
                return;
            }
            else
            {
                // The do/while(false) lets a failed diamond deduction break out before any gold is
                // granted, leaving the error code for the response below.
                do
                {
                    //扣除钻石
                    if (!playerAttriModel.SubMoney(EEconomic_Type.EconomicType_Diamond, prize))
                    {
                        eError = GlobalUI.GetMoneyErrorType(EEconomic_Type.EconomicType_Diamond);
                        break;
                    }


                    // The gold granted is computed by the model from the number of purchases; the
                    // diamond price plays no part in it.
                    int iaddGameCoin = playerAttriModel.GetBuyGameCoinCount(iBuyTimes);

                    playerAttriModel.AddMoney(EEconomic_Type.EconomicType_GoldCoin, iaddGameCoin);
                    // The purchased count rises by iBuyTimes, so a multi-purchase uses up that
                    // many of the remaining slots.
                    playerAttriModel.SetHaveBuyGameCoinCount(iHaveBuyGameCoinCount + iBuyTimes);
                }
                while (false);
            }
        }

        // Reached after a validation failure or the local path; the server path has already
        // returned without calling back.
        ResponseBase response = new ResponseBase(eError);
        OnNetActionCall(response);
    }
    #endregion

    #region 购买获取汽油
    /// <summary>
    /// Buys gas with diamonds, following BuyGold's pattern but with validation done in a single
    /// do/while(false) block. The local path grants one constant amount and adds one to the count;
    /// iBuyTimes only travels with the server request.
    /// </summary>
    public void BuyGas(int iBuyTimes, int price, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        //错误值默认设置为成功
        EErrorCode eError = EErrorCode.ErrorCode_Success;

        PlayerAttriModel playerAttriModel = null;

        int iHaveBuyGasCount = 0;

        // Each check sets an error and breaks at its first failure, so later checks never run on
        // bad input.
        do
        {

            //数值合法检测
            if (price <= 0)
            {
                eError = EErrorCode.ErrorCode_DataIsNull;
                break;
            }

            //数据合法检测
            playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
            if (playerAttriModel == null)
            {
                eError = EErrorCode.ErrorCode_DataIsNull;
                break;
            }

            iHaveBuyGasCount = playerAttriModel.GetHaveBuyGasCount();
            int iBuyGasAllCount = playerAttriModel.GetBuyGasAllCount();
            //购买次数检测
            if (iHaveBuyGasCount >= iBuyGasAllCount)
            {
                eError = EErrorCode.ErrorCode_BuyGasCountTooMany;
                break;
            }

            //玩家级别
            int iPlayerGrade = playerAttriModel.GetPlayerGrade();

            //钻石检测
            if (!playerAttriModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, price))
            {
                eError = GlobalUI.GetMoneyErrorType(EEconomic_Type.EconomicType_Diamond);
                break;
            }

        } while (false);

        //检测是否可以购买
        if (eError == EErrorCode.ErrorCode_Success)
        {

            // The refuel sound plays only on the server path, before the request is sent.
            if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
            {
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_refuel);
                UIPublicManager.OpenDialogLoading("NetConnect_09");
                SendBuyGas(iBuyTimes);
                return;
            }
            else
            {
                do
                {
                    //扣除钻石
                    if (!playerAttriModel.SubMoney(EEconomic_Type.EconomicType_Diamond, price))
                    {
                        eError = GlobalUI.GetMoneyErrorType(EEconomic_Type.EconomicType_Diamond);
                        break;
                    }

                    int iGasCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGas_BaseValue);
                    playerAttriModel.AddMoney(EEconomic_Type.EconomicType_Gas, iGasCount);
                    playerAttriModel.SetHaveBuyGasCount(iHaveBuyGasCount + 1);
                }
                while (false);
            }
        }

        ResponseBase response = new ResponseBase(eError);
        OnNetActionCall(response);
    }
    #endregion

    #region 个人信息
    /// <summary>
    /// Unlike the purchase methods, only SingleGame is handled locally here; any other status sends
    /// ChangeAttr with "EBaseInfoDBKey_PlayerName-&lt;name&gt;", and ChangeAttrFromWeb applies the
    /// reply.
    /// </summary>
    public void ChangeNickName(string key, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            m_model.SetPlayerName(key);
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            ShendChangeAttr("EBaseInfoDBKey_PlayerName", key);
        }
    }

    /// <summary>
    /// Sends the code in a GiftCode packet; Recv_ExahangeKey passes the ret code and the whole
    /// reply message to the stored callback.
    /// </summary>
    public void Send_ExchangeKey(string key, Action<ResponseBase> action)
    {
        this.LogInfo("礼包码兑换 Key : {0}", key);
        this._NetClientCall = action;
        UIPublicManager.OpenDialogLoading();
        this.m_packet.AddPacket("code", key);
        this.m_packet.SendPacket("GiftCode");
    }

    public void Recv_ExahangeKey(RecvMessage rmg)
    {
        this.LogInfo("礼包码兑换 {0}", rmg.LogInfo());
        EErrorCode ret = (EErrorCode)rmg.GetDataI("ret");
        this.OnNetActionCall(new ResponseBase(ret, rmg));
    }

    /// <summary>
    /// Always goes to the server; the request carries the current default language.
    /// </summary>
    public void RandomName(Action<ResponseBase> action)
    {
        _NetClientCall = action;

        UIPublicManager.OpenDialogLoading();
        SendRandomName();
    }

    /// <summary>
    /// Same local-or-server split as ChangeNickName, using the EBaseInfoDBKey_Head key.
    /// </summary>
    public void ChangeHeadIcon(string key, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            m_model.SetPlayerIcon(key);
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            ShendChangeAttr("EBaseInfoDBKey_Head", key);
        }
    }

    /// <summary>
    /// Same local-or-server split as ChangeNickName, using the EBaseInfoDBKey_HeadFrame key.
    /// </summary>
    public void ChangeHeadIconFrame(string key, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            m_model.SetPlayerIconFrame(key);
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            ShendChangeAttr("EBaseInfoDBKey_HeadFrame", key);
        }
    }

    /// <summary>
    /// Always sent to the server, with no loading dialog. The order name|head|frame must match what
    /// ChangeHeadFrameAndNameRet reads back; for example "Ace|h1|f2". A name containing '|' splits
    /// into more than three parts, so that reply's length check rejects it.
    /// </summary>
    public void ChangeHeadIconAndName(string head, string frame, string name, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        //拼接信息
        string strMsg = name + "|" + head + "|" + frame;

        SendChangeHead(strMsg);
    }

    /// <summary>
    /// On a failing ret the stored callback is invoked directly with the error and nothing changes;
    /// on success the three values are applied and one event lists all three attributes.
    /// </summary>
    public void ChangeHeadFrameAndNameRet(RecvMessage mes)
    {
        int ret = mes.GetDataI("ret");
        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)ret;
        if (ret != (int)EErrorCode.ErrorCode_Success)
        {
            _NetClientCall(response);
            return;
        }

        string choice = mes.GetDataS("choice");
        string[] tempStrs = ExtendString.SplitByChar(choice, '|');
        // When the echoed choice does not split into exactly three parts, an error is logged and
        // the method returns without changing the model or invoking the callback.
        if (tempStrs.Length != 3)
        {
            CAppLogPrint.ErrorFormat("玩家首次修改名称和头像信息不正确！");
            return;
        }
        ChangeAttributeParam param = new ChangeAttributeParam();

        //赋值
        m_model.SetPlayerName(tempStrs[0]);
        param._listIndex.Add(EPlayerAttributeIndex.eAttribute_NiceName);

        m_model.SetPlayerIcon(tempStrs[1]);
        param._listIndex.Add(EPlayerAttributeIndex.eAttribute_Head);

        m_model.SetPlayerIconFrame(tempStrs[2]);
        param._listIndex.Add(EPlayerAttributeIndex.eAttribute_HeadFrame);


        EventManager.PostEvent(eEventDefine.EventType_PlayerAttributeChange, param);

        _NetClientCall(response);
    }
    #endregion
    #region 加油站
    /// <summary>
    /// Buys match tickets with diamonds and reports through dialogs, not a callback. Counts are
    /// read from m_model while money checks use the model fetched from ModelManager. SingleGame
    /// grants the tickets locally; any other status sends BuyTicket and leaves the result to
    /// BuyTicketRetFromWeb.
    /// </summary>
    public void BuyTicket(int times, int price)
    {
        EErrorCode eError = EErrorCode.ErrorCode_Success;
        //错误值默认设置为成功

        PlayerAttriModel playerAttriModel = null;
        int curTicketCount = 0;

        do
        {

            //数值合法检测
            if (price <= 0)
            {
                eError = EErrorCode.ErrorCode_DataIsNull;
                break;
            }

            //数据合法检测
            playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
            if (playerAttriModel == null)
            {
                eError = EErrorCode.ErrorCode_DataIsNull;
                break;
            }

            int iMaxBuyCount = m_model.GetBuyTicketTotalCount();
            curTicketCount = m_model.GetCurBuyTicketCount();
            //购买次数检测
            if (curTicketCount >= iMaxBuyCount)
            {
                eError = EErrorCode.ErrorCode_BuyTicketCountTooMany;
                break;
            }

            //钻石检测
            if (!playerAttriModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, price))
            {
                eError = GlobalUI.GetMoneyErrorType(EEconomic_Type.EconomicType_Diamond);
                break;
            }

        } while (false);

        //检测是否可以购买
        if (eError != EErrorCode.ErrorCode_Success)
        {
            // A diamond shortage opens the currency dialog; every other error is shown by its enum
            // name.
            if (eError == EErrorCode.ErrorCode_DiamondNotEnough)
            {
                UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
            }
            else
            {
                UIPublicManager.OpenDialogOK(eError.ToString());
            }
        }
        else if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {

            if (!playerAttriModel.SubMoney(EEconomic_Type.EconomicType_Diamond, price))
            {
                UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
                return;
            }
            // The ticket amount comes from the CupMatchTicketBaseCost constant, and the purchase
            // count rises by one regardless of times.
            int iGasCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.CupMatchTicketBaseCost);
            playerAttriModel.AddMoney(EEconomic_Type.EconomicType_Ticket, iGasCount);
            m_model.SetBuyTicketCount(curTicketCount + 1);
            UIPublicManager.OpenDialogWarnText("WarnText_SuccessBuyTicket");
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            SendBuyTicket(times);
        }
    }
    #endregion
    #region  玩家信息
    /// <summary>
    /// Switches the active car only when the id differs from the current one and names an unlocked
    /// car in the bag; otherwise it returns silently. The new id is stored locally and then sent as
    /// a decimal string, which SyncPlayerInfo skips in SingleGame.
    /// </summary>
    public void SetCurrentCarUniqueID(ulong guid)
    {
        if (m_model.GetCurrentCarUniqueID() == guid)
            return;
        // The 'as' cast yields null for an item that is not a CarItem, so it is rejected the same
        // way as a missing id.
        CarItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(guid) as CarItem;
        if (item == null || item.IsLocked(false))
            return;



        m_model.SetCurrentCarUniqueID(guid);

        Dictionary<EBaseInfoDBKey, string> dic = new Dictionary<EBaseInfoDBKey, string>();
        dic[EBaseInfoDBKey.EBaseInfoDBKey_CurrentCarUniqueID] = guid.ToString();

        SyncPlayerInfo(dic);
    }
    #endregion
    #region UI

    /// <summary>
    /// SingleGame reports success at once; otherwise a GetNotice request is sent, and
    /// GetNotice1FromWeb is the handler here that invokes the stored callback.
    /// </summary>
    public void GetSystemNotice(Action<ResponseBase> action)
    {
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            SendGetNotic();
        }
    }

    #endregion
    #endregion

    #region 前端发送命令
    /// <summary>
    /// Every Send method follows the same pattern: fields are queued on the shared m_packet with
    /// AddPacket and then sent under the command name passed to SendPacket.
    /// </summary>
    public void SendBuyGold(int buyNum)
    {
        m_packet.AddPacket("buynum", buyNum);
        m_packet.SendPacket("BuyGold");
    }

    /// <summary>
    /// No callback is stored; Recv_BuyActivity shows either a reward text or a network error for
    /// the reply.
    /// </summary>
    public void SendBuyActivity(int activityId)
    {
        m_packet.AddPacket("ActivityId", activityId);
        m_packet.SendPacket("JoinActivity");
    }

    /// <summary>
    /// Reports the outcome only through dialogs and a log line, with no callback.
    /// </summary>
    public void Recv_BuyActivity(RecvMessage rmg)
    {
        EErrorCode eError = (EErrorCode)rmg.GetDataI("ret");
        if (eError == EErrorCode.ErrorCode_Success)
        {
            //恭喜领取奖励成功
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("activity_83"));
        }
        else
        {
            UIPublicManager.OpenNetError(null, string.Empty, eError.ToString());
        }
        CAppLogPrint.InfoFormat(eError.ToString());
    }

    //首先获取产品生成信息，然后调用SDK进行购买
    public void SendGetBuyOrderId(Table_RechargeData data, int activityId)
    {
        // For one specific channel value nothing is sent and no loading dialog opens; every other
        // channel builds and sends the order request.
        if (ConfigData.eACSType != AltaRix.eAppChannelSourceType.LoopMe)
        {
            UIPublicManager.OpenDialogLoading();

            // Field names are wrapped in ObscuredString before being used as packet keys; the
            // values come from the recharge table row.
            var productId = (ObscuredString)"productId";
            var productName = (ObscuredString)"productName";
            var stringKey = (ObscuredString)"productSubject";
            var price = (ObscuredString)"price";
            var orignalPrice = (ObscuredString)"orignalPrice";
            var count = (ObscuredString)"count";
            var description = (ObscuredString)"description";
            var actId = (ObscuredString)"activityId";
            var gameFrom = (ObscuredString)"gameFrom";

            //produce id
            var product_id = (ObscuredString)data.mTableID.ToString();
            var name_key = data.mNamekey;
            var isdebug = data.mIsoDebug;
            // Price and original price are both taken from GetPrice, so they are always equal, and
            // the count is always 1.
            var product_price = (ObscuredFloat)data.GetPrice();
            var orignal_price = (ObscuredFloat)data.GetPrice();
            var product_count = (ObscuredInt)1;
            var product_description = data.mMarket;
            var product_activityId = (ObscuredInt)activityId;

            m_packet.AddPacket(productId, product_id);
            m_packet.AddPacket(productName, name_key);
            // The "productSubject" key carries data.mIsoDebug.
            m_packet.AddPacket(stringKey, isdebug);
            m_packet.AddPacket(price, product_price);
            m_packet.AddPacket(orignalPrice, orignal_price);
            m_packet.AddPacket(count, product_count);
            m_packet.AddPacket(description, product_description);
            m_packet.AddPacket(actId, product_activityId);
            m_packet.AddPacket(gameFrom, (int)ConfigData.eACSType);
            // The platform adds its own order fields to the same packet, so this call must come
            // before SendPacket.
            Singleton<PlatformManager>.Instance.platform.DealOrderInfo(m_packet);
            m_packet.SendPacket("GetBuyOrderId");
        }
    }

    /// <summary>
    /// Sends an order request only for two specific channel values; other channels do nothing.
    /// Unlike the table-based overload, the activity id is always 0 and the platform does not add
    /// fields.
    /// </summary>
    public void SendGetBuyOrderId(ObscuredString productId, ObscuredString productName, ObscuredFloat price, ObscuredFloat orignal_price, ObscuredInt count, ObscuredString description)
    {
        CAppLogPrint.InfoFormat("--------------------> get buy order id :productId :{0}, productCount:{1}, ConfigData.eACSType{2}", productId, count, ConfigData.eACSType);
        if (ConfigData.eACSType == AltaRix.eAppChannelSourceType.Xiao_Mi || ConfigData.eACSType == AltaRix.eAppChannelSourceType.DOSDK)
        {
            UIPublicManager.OpenDialogLoading();

            var productid = (ObscuredString)"productId";
            var productname = (ObscuredString)"productName";
            var pri = (ObscuredString)"price";
            var orignal_pri = (ObscuredString)"orignalPrice";
            var cou = (ObscuredString)"count";
            var descri = (ObscuredString)"description";
            var actId = (ObscuredString)"activityId";
            m_packet.AddPacket(productid, productId);
            m_packet.AddPacket(productname, productName);
            m_packet.AddPacket(pri, price);
            m_packet.AddPacket(orignal_pri, orignal_price);
            m_packet.AddPacket(cou, count);
            m_packet.AddPacket(descri, description);
            m_packet.AddPacket(actId, 0);
            m_packet.SendPacket("GetBuyOrderId");
        }
    }

    /// <summary>
    /// Starts or repeats server verification of an SDK payment: it marks the payment pending and
    /// stores sdk and result for Update's resends. Both are dereferenced in the log line, so
    /// neither may be null.
    /// </summary>
    public void SendBuyProduct(AltaRix.PlatformSDK sdk, AltaRix.PayResultInfoBase result)
    {
        CAppLogPrint.InfoFormat("--------------------------> buy product : userUUID:{0}, orderId :{1}", sdk.UserUUID, result.order_serial);
        isPayFinish = false;

        _platSdk = sdk;
        _payResult = result;

        UIPublicManager.OpenDialogLoading(Language.ValueForKey("NetConnect_26"));
        m_packet.AddPacket("result", result.result);
        m_packet.AddPacket("userUUID", sdk.UserUUID);
        m_packet.AddPacket("orderId", result.order_serial);
        m_packet.AddPacket("gameFrom", (int)ConfigData.eACSType);
        sdk.AddCheckOrderExtInfo(m_packet);
        m_packet.SendPacket("BuyProduct");
    }

    /// <summary>
    /// Sends BuyProduct with zero user and order ids and the given activity id; it does not mark a
    /// payment pending, so Update never resends it.
    /// </summary>
    public void SendTest(int id)
    {
        m_packet.AddPacket("userUUID", 0);
        m_packet.AddPacket("orderId", 0);
        m_packet.AddPacket("activityId", id);
        m_packet.SendPacket("BuyProduct");
    }

    public void SendBuyGas(int buyNum)
    {
        m_packet.AddPacket("buynum", buyNum);
        m_packet.SendPacket("BuyGas");
    }

    public void SendBuyTicket(int buyNum)
    {
        m_packet.AddPacket("buynum", buyNum);
        m_packet.SendPacket("BuyTicket");
    }

    public void SendRandomName()
    {
        m_packet.AddPacket("Language", ConfigData.defaultLan.ToString());
        m_packet.SendPacket("RandomName");
    }

    /// <summary>
    /// The value is sent as "key-val", for example "EBaseInfoDBKey_Head-12", which
    /// ChangeAttrFromWeb reads back by key.
    /// </summary>
    public void ShendChangeAttr(string key, string val)
    {
        CAppLogPrint.InfoFormat("ChangeAttr:{0}", string.Format("{0}-{1}", key, val));
        m_packet.AddPacket("val", string.Format("{0}-{1}", key, val));
        m_packet.SendPacket("ChangeAttr");
    }

    /// <summary>
    /// Sends two key-value pairs joined by '|' in one ChangeAttr request, for example
    /// "EBaseInfoDBKey_Head-h1|EBaseInfoDBKey_HeadFrame-f2"; SingleGame sets both locally instead.
    /// </summary>
    public void ChangeHeadAndAvatar(string head, string avatar, Action<ResponseBase> action)
    {
        CAppLogPrint.InfoFormat("ChangeAttr:{0}", string.Format("EBaseInfoDBKey_Head-{0}|EBaseInfoDBKey_HeadFrame-{1}", head, avatar));
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            m_model.SetPlayerIcon(head);
            m_model.SetPlayerIconFrame(avatar);
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            m_packet.AddPacket("val", string.Format("EBaseInfoDBKey_Head-{0}|EBaseInfoDBKey_HeadFrame-{1}", head, avatar));
            m_packet.SendPacket("ChangeAttr");
        }
    }

    //修改成就统计信息
    public void UpdateStatistics(ENUM_GameStatisticsType t, int val)
    {
        // Sent in every network mode, unlike SyncPlayerInfo, which stays silent in SingleGame.
        m_packet.AddPacket("type", (int)t);
        m_packet.AddPacket("val", val);
        m_packet.SendPacket("UpdateStatistics");
    }

    public void SendChangeHead(string info)
    {
        m_packet.AddPacket("choice", info);
        m_packet.SendPacket("ChangeHeadFrameAndName");
    }

    /// <summary>
    /// The reply handler reads the result from "rt" rather than "ret"; a failure shows a dialog and
    /// the stored callback is never invoked.
    /// </summary>
    public void SendChangeGuideType(ESelectGuideType eType, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        m_packet.AddPacket("GuideType", (int)eType);
        m_packet.SendPacket("ChangeGuideType");
    }

    public void ChangeGuideTypeFromWeb(RecvMessage rm)
    {
        EErrorCode eResult = (EErrorCode)rm.GetDataI("rt");
        if (eResult != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(eResult);
            return;
        }

        OnNetActionCall(new ResponseBase(eResult));
    }

    //修改玩家信息
    public void SyncPlayerInfo(Dictionary<EBaseInfoDBKey, string> dicAttr)
    {
        // Does nothing in SingleGame; otherwise each key's enum name becomes the field name in one
        // UpdatePlayer packet.
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
            return;

        foreach (var item in dicAttr)
        {
            m_packet.AddPacket(item.Key.ToString(), item.Value);
        }

        m_packet.SendPacket("UpdatePlayer");
    }

    //获取系统公告
    public void SendGetNotic()
    {
        m_packet.SendPacket("GetNotice");
    }
    #endregion

    #region 服务器返回信息处理

    /// <summary>
    /// Wraps the given attribute indices in one change event so listeners can refresh only those
    /// fields.
    /// </summary>
    public void UpdatePlayerAttri(List<EPlayerAttributeIndex> list)
    {
        ChangeAttributeParam param = new ChangeAttributeParam();
        param._listIndex.AddRange(list);
        EventManager.PostEvent(eEventDefine.EventType_PlayerAttributeChange, param);
    }

    //跟新时间
    public void UpdateNetTime(RecvMessage mes)
    {
        // Resets the client's network clock from the unsigned "NetTime" value in the reply.
        NetTime.InitTime(mes.GetDataUI("NetTime"));
    }

    //更新金额信息
    public void UpdateMoneyFromWeb(RecvMessage mes)
    {
        // Each object in the reply maps currency type ids, as strings, to the new totals, plus an
        // optional "Reason" entry that is skipped. All changed indices go into one event posted
        // after every entry is applied.
        LogInfo("接收-货币信息：{0}", mes.LogInfo());

        string strReason = string.Empty;
        List<AddItemInfo> prizeItemList = new List<AddItemInfo>();

        ChangeAttributeParam param = new ChangeAttributeParam();

        foreach (var item in mes.GetDataO())
        {
            var dataTable = item.GetDataA();

            string reason = item.GetDataS("Reason");

            foreach (var it in dataTable)
            {
                if (it.Key == "Reason")
                {
                    strReason = it.Value;
                    continue;
                }

                // The key is parsed as an integer and cast to the currency enum; the same number
                // is also used as the item table id below.
                EEconomic_Type eType = (EEconomic_Type)Utils.ToInt32(it.Key);

                // DC_Coin must run before UpdateMoney because it compares the amount still stored
                // with the new total to record a gain or a loss.
                DC_Coin(reason, eType, Utils.ToInt32(it.Value));

                // Currency types with no mapping in ToMoneyType add eAttribute_Invalid to the
                // event list.
                param._listIndex.Add(ToMoneyType(eType));

                m_model.UpdateMoney(eType, Convert.ToInt32(it.Value));

                AddItemInfo info = new AddItemInfo();
                info._iItemTableId = Utils.ToInt32(it.Key);
                info._iNum = Convert.ToInt32(it.Value);
                prizeItemList.Add(info);

            }
        }

        EventManager.PostEvent(eEventDefine.EventType_PlayerAttributeChange, param);
    }

    //更新玩家属性
    public void UpdateAttrFromWeb(RecvMessage mes)
    {
        // Applies a server attribute update where each key is an attribute index and each value a
        // string parsed according to that index. It then raises the level-up flow, VIP statistics,
        // a change event and the function-news check.
        LogInfo("接收-玩家信息：{0}", mes.LogInfo());

        // Returns before changing anything when the model or its base info is missing.
        if (m_model == null || m_model.m_baseInfo == null)
        {
            LogInfo("Error-玩家数据实体为空：{0}", mes.LogInfo());
            return;
        }

        bool isLevelUp = false;
        int prevLevel = 0;
        int curLevel = 0;

        ChangeAttributeParam param = new ChangeAttributeParam();

        foreach (var item in mes.GetDataA())
        {
            // The raw string is always kept in m_strValue; the typed value is parsed as an
            // unsigned long for the current car, a float for the three rate fields and an int for
            // everything else.
            stAttrStruct attrStruct = new stAttrStruct();
            attrStruct.m_attrIdx = Utils.ToInt32(item.Key);
            attrStruct.m_strValue = item.Value;
            if (attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_NiceName)
            {
                attrStruct.m_strValue = item.Value;
            }
            else if (attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_CurrentCarId)
            {
                attrStruct.m_RealValue._uLval = Convert.ToUInt64(item.Value);
            }
            else if (attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_ExpRate
                || attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_Accelerate
                || attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_Bonus)
            {
                attrStruct.m_RealValue._fval = Utils.ToFloat(item.Value);
            }
            else
            {
                attrStruct.m_RealValue._ival = Utils.ToInt32(item.Value);
            }

            //添加等级升级的逻辑
            int iPlayerGrade = m_model.m_baseInfo._PlayerGrade;
            // The grade is read before the entry is applied, so prevLevel holds the grade from
            // before this message.
            m_model.SetPlayBaseInfoByIndex(attrStruct);
            if (attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_Grade)
            {
                prevLevel = iPlayerGrade;
                curLevel = attrStruct.m_RealValue._ival;
                isLevelUp = true;
            }

            // VIP statistics fire for every VIP entry received, even when the tier did not change.
            if (attrStruct.m_attrIdx == (int)EPlayerAttributeIndex.eAttribute_VipLevel)
            {
                PlayerVipUp(attrStruct.m_RealValue._ival);
            }

            param._listIndex.Add((EPlayerAttributeIndex)attrStruct.m_attrIdx);
        }

        // Fires only when a Grade entry arrived and differs from the old grade, so a drop also
        // triggers it. Example: old 4 and new 5 give PlayerLevelUp(4, 5) and an AccountLevel event
        // carrying 5.
        if (isLevelUp && prevLevel != curLevel && prevLevel != curLevel)
        {
            PlayerLevelUp(prevLevel, curLevel);
            EventManager.PostEvent(eEventDefine.EventType_AccountLevel, new TaskItemParam() { iAddParam = curLevel });
        }

        EventManager.PostEvent(eEventDefine.EventType_PlayerAttributeChange, param);

        //小红点
        m_model.CheckFuncNews();
    }

    //购买金币
    public void BuyGoldRetFromWeb(RecvMessage mes)
    {
        // On success, the purchases made now are the server's total minus the local count before
        // it is replaced: local 2 and server 5 give 3. The BuyGold event carries the
        // ExChangeGoldTimes constant when that difference equals it and 1 otherwise. The callback
        // runs whether or not the purchase succeeded.
        LogInfo("接收-购买金币：{0}", mes.LogInfo());
        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)mes.GetDataI("ret");

        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        if (response.errorCode == EErrorCode.ErrorCode_Success)
        {

            int iHaveBuyGameCoin = playerAttriModel.GetHaveBuyGameCoinCount();

            int buyTimes = mes.GetDataI("buyNum") - iHaveBuyGameCoin;

            int max = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ExChangeGoldTimes);

            if (buyTimes == max)
            {

                EventManager.PostEvent(eEventDefine.EventType_BuyGold, new TaskItemParam() { iAddParam = max });
            }
            else
            {
                EventManager.PostEvent(eEventDefine.EventType_BuyGold, new TaskItemParam() { iAddParam = 1 });
            }

            playerAttriModel.SetHaveBuyGameCoinCount(mes.GetDataI("buyNum"));

            var buyGold = mes.GetDataJ("buyGold");
            var list = new List<KeyValuePair<int, int>>();

            // The buyGold array is read two numbers at a time, and each pair is recorded into the
            // exchange history with a count of 1.
            if (buyGold.IsArray)
            {
                for (int i = 0, icount = buyGold.Count; i < icount; i += 2)
                {
                    list.Add(new KeyValuePair<int, int>(Utils.ToInt32(buyGold[i].ToString()), Utils.ToInt32(buyGold[i + 1].ToString())));
                    _historyModel.AddGoldExchangeHistory(Utils.ToInt32(buyGold[i].ToString()), Utils.ToInt32(buyGold[i + 1].ToString()), 1);

                }
            }
        }

        OnNetActionCall(response);
    }

    //购买汽油
    public void BuyGasRetFromWeb(RecvMessage mes)
    {
        // The purchase count is overwritten with the server's buyNum before ret is checked, so it
        // changes on failure as well.
        LogInfo("接收-购买汽油：{0}", mes.LogInfo());
        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)mes.GetDataI("ret");

        PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        playerAttriModel.SetHaveBuyGasCount(mes.GetDataI("buyNum"));
        OnNetActionCall(response);
    }

    //获取购买物品订单号返回
    public void GetBuyOrderIdRetFormWeb(RecvMessage mes)
    {

        // Closes the loading dialog first. Success passes an order with a non-empty id to the SDK
        // for payment, and every other outcome shows the failure text. The stored callback is not
        // invoked here.
        UIPublicManager.CloseDialogLoading(false);
        LogInfo("接收-购买商品的订单号:{0}", mes.LogInfo());

        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)mes.GetDataI("ret");

        switch (response.errorCode)
        {
            case EErrorCode.ErrorCode_Success:
                {
                    {
                        CAppLogPrint.InfoFormat("----------------> 请求订单成功。");
                        var orderInfo = new AltaRix.OrderInfo();
                        orderInfo.order_id = mes.GetDataS("orderId");
                        orderInfo.product_id = mes.GetDataS("productId");
                        orderInfo.product_name = mes.GetDataS("productName");
                        orderInfo.price = mes.GetDataF("price");
                        orderInfo.orignal_price = mes.GetDataF("orignalPrice");
                        orderInfo.count = mes.GetDataI("count");
                        orderInfo.description = mes.GetDataS("description");

                        orderInfo.mes = mes;
                        // The signature field is optional and copied only when the reply contains
                        // it.
                        if (mes.ContainsKey("sign"))
                        {
                            orderInfo.sign = mes.GetDataS("sign");
                        }
                        // orderInfo was just constructed and cannot be null here; only the order
                        // id decides whether the SDK is called.
                        if (orderInfo != null && !string.IsNullOrEmpty(orderInfo.order_id))
                        {
                            CAppLogPrint.InfoFormat("--------------------------> SDK 购买订单：{0}", orderInfo.order_id);
                            Singleton<PlatformManager>.Instance.platform.SDKPay(orderInfo);
                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("-------------------------> 生成订单信息错误。。。。");
                            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Buy_product_failed"));
                        }
                        break;
                    }
                }
            default:
                {
                    CAppLogPrint.InfoFormat("----------------> 生成订单失败。");
                    UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Buy_product_failed"));
                    break;
                }
        }
    }

    //购买商品返回
    public void BuyProductRetFromWeb(RecvMessage mes)
    {
        // Ends the payment check through FinishPayCheck for every reply except an "executed" reply
        // before the retry limit. Success and done both show the reward text, and success also
        // uploads role data. Failed shows the failure text, while unknown codes end the check
        // silently.
        UIPublicManager.CloseDialogLoading(false);
        LogInfo("接收-购买商品的结果：{0}", mes.LogInfo());

        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)mes.GetDataI("ret");

        if (response.errorCode == EErrorCode.ErrorCode_Success)
        {
            CAppLogPrint.InfoFormat("------> 游戏服务器通知 buy product success， 购买物品获得");
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("Buy_product_success"));
            FinishPayCheck();

            PlayerAttriModel m = ModelManager.GetModel<PlayerAttriModel>();
            if (m != null && m.m_baseInfo != null)
            {
                Singleton<PlatformManager>.Instance.UploadRoleData(m, AltaRix.UploadRoleData_State.UPLOAD_PAY, string.Empty);
            }
        }
        else if (response.errorCode == EErrorCode.SDKBuyProductFailed)
        {
            //失败 结束tip验证
            CAppLogPrint.InfoFormat("------> buy product failed");
            FinishPayCheck();
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Buy_product_failed"));
        }
        else if (response.errorCode == EErrorCode.SDKBuyProductExecuted)
        {
            CAppLogPrint.InfoFormat("------> buy product executed");
            // An "executed" reply keeps the check pending and reopens the loading dialog; after 10
            // resends by Update, about 30 seconds, the next one ends the check with the failure
            // text.
            if (checkTimes < 10)
            {
                UIPublicManager.OpenDialogLoading(Language.ValueForKey("NetConnect_26"));
            }
            else
            {
                FinishPayCheck();
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Buy_product_failed"));
            }
        }
        else if (response.errorCode == EErrorCode.SDKBuyProductDone)
        {
            //成功 结束tip验证
            CAppLogPrint.InfoFormat("------> buy product done");
            FinishPayCheck();
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("Buy_product_success"));
        }
        else
        {
            FinishPayCheck();
        }
    }

    /// <summary>
    /// Stops Update's resend loop and clears its counters; any reply that leaves isPayFinish false
    /// keeps the resends going every three seconds.
    /// </summary>
    void FinishPayCheck()
    {
        UIPublicManager.CloseDialogLoading(true);
        isPayFinish = true;
        durationTime = 0.0f;
        checkTimes = 0;
    }

    //购买钻石
    public void BuyDiamondRetFromWeb(RecvMessage mes)
    {
        // Records the bought diamond bag id and posts the event whatever the ret value; the
        // response object is built but never sent back.
        LogInfo("接收-购买钻石：{0}", mes.LogInfo());
        ResponseBase response = new ResponseBase();
        response.errorCode = (EErrorCode)mes.GetDataI("ret");

        int strShopId = mes.GetDataI("diamondId");

        m_model.AddDiamondBagId(strShopId);

        EventManager.PostEvent(eEventDefine.EventType_BuyDiamond, new TaskItemParam() { iAddParam = strShopId });
    }

    //购买Ticket返回
    public void BuyTicketRetFromWeb(RecvMessage mes)
    {
        // A failing ret shows its enum name and leaves the count unchanged; success stores the
        // server's count, posts the ticket event and shows the success text.
        LogInfo("接收-购买Ticket：{0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(ret.ToString());
            return;
        }

        m_model.SetBuyTicketCount(mes.GetDataI("buyNum"));
        EventManager.PostEvent(eEventDefine.EventType_Ticket, null);

        UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("WarnText_SuccessBuyTicket"));
    }

    //改变玩家参数的返回
    public void ChangeAttrFromWeb(RecvMessage info)
    {
        // Each object in the reply is one ChangeAttr result. For a successful one, only the fields
        // present and non-empty are applied, and one change event per object lists them. The
        // callback receives the ret of the last object processed.
        LogInfo("接收-属性改变：{0}", info.LogInfo());

        ResponseBase response = new ResponseBase();

        foreach (var item in info.GetDataO())
        {
            int iRet = item.GetDataI("ret");

            ChangeAttributeParam param = new ChangeAttributeParam();


            //请求成功
            if (iRet == (int)EErrorCode.ErrorCode_Success)
            {

                EPlayerAttributeIndex eType = EPlayerAttributeIndex.eAttribute_Max;
                //更新玩家昵称
                string strPlayerName = item.GetDataS("EBaseInfoDBKey_PlayerName");
                if (!string.IsNullOrEmpty(strPlayerName))
                {
                    m_model.SetPlayerName(strPlayerName);
                    eType = EPlayerAttributeIndex.eAttribute_NiceName;
                    param._listIndex.Add(eType);

                    // Only a rename triggers a role-data upload to the platform.
                    Singleton<PlatformManager>.Instance.UploadRoleData(m_model, AltaRix.UploadRoleData_State.UPLOAD_RENAME, string.Empty);
                }

                //更新玩家头像
                strPlayerName = string.Empty;
                strPlayerName = item.GetDataS("EBaseInfoDBKey_Head");
                if (!string.IsNullOrEmpty(strPlayerName))
                {
                    m_model.SetPlayerIcon(strPlayerName);
                    eType = EPlayerAttributeIndex.eAttribute_Head;
                    param._listIndex.Add(eType);
                }

                //更新随机昵称库
                strPlayerName = string.Empty;
                strPlayerName = item.GetDataS("RandomName");
                if (!string.IsNullOrEmpty(strPlayerName))
                {
                    m_model.SetPlayerRandomName(strPlayerName);
                    eType = EPlayerAttributeIndex.eAttribute_RandomName;
                    param._listIndex.Add(eType);
                }

                //更新玩家头像框
                strPlayerName = string.Empty;
                strPlayerName = item.GetDataS("EBaseInfoDBKey_HeadFrame");
                if (!string.IsNullOrEmpty(strPlayerName))
                {
                    m_model.SetPlayerIconFrame(strPlayerName);
                    eType = EPlayerAttributeIndex.eAttribute_HeadFrame;
                    param._listIndex.Add(eType);
                }

                EventManager.PostEvent(eEventDefine.EventType_PlayerAttributeChange, param);
            }


            response.errorCode = (EErrorCode)iRet;
        }

        OnNetActionCall(response);
    }

    #region Chat
    public void UpdateChatState(RecvMessage mes)
    {
        LogInfo("同步禁言状态:{0}", mes.LogInfo());
        // Stores the chat ban state and its tip; a blank tip is replaced by the localized default
        // text.
        int state = mes.GetDataI("SayMsg");
        string chatBanTip = mes.GetDataS("SayMsgInfo");
        if (string.IsNullOrEmpty(chatBanTip))
        {
            chatBanTip = Language.ValueForKey("ChatBannedTip");
        }
        m_model.SetChatState(state, chatBanTip);
    }
    #endregion

    //获取系统公告
    public void GetNotice1FromWeb(RecvMessage mes)
    {
        // Completes the stored callback with a default response and ignores the message content.
        OnNetActionCall(new ResponseBase());
    }

    public void GetNotice2FromWeb(RecvMessage mes)
    {
        // Adds the message text to the notice list that Update_2Second advances.
        m_model.playerNotice.AddNotice(mes.GetDataS("msg"));
    }
    #endregion

    #region 服务器通讯
    /// <summary>
    /// Maps a currency type to the attribute index listeners refresh; any type without a case
    /// returns eAttribute_Invalid.
    /// </summary>
    EPlayerAttributeIndex ToMoneyType(EEconomic_Type type)
    {
        EPlayerAttributeIndex eAttrType = EPlayerAttributeIndex.eAttribute_Invalid;

        switch (type)
        {
            case EEconomic_Type.EconomicType_Diamond:
                eAttrType = EPlayerAttributeIndex.eAttribute_Diamond;
                break;

            case EEconomic_Type.EconomicType_GoldCoin:
                eAttrType = EPlayerAttributeIndex.eAttribute_GoldCoin;
                break;

            case EEconomic_Type.EconomicType_Gas:
                eAttrType = EPlayerAttributeIndex.eAttribute_Gas;
                break;

            case EEconomic_Type.EconomicType_Medal:
                eAttrType = EPlayerAttributeIndex.eAttribute_Medal;
                break;

            case EEconomic_Type.EconomicType_FacadePoint:
                eAttrType = EPlayerAttributeIndex.eAttribute_FacadePoint;
                break;
            case EEconomic_Type.EconomicType_Ticket:
                eAttrType = EPlayerAttributeIndex.eAttribute_Ticket;
                break;
        }
        return eAttrType;
    }

    /// <summary>
    /// Records the difference between the stored amount and the new total left as a loss or a gain.
    /// Example: stored 500 and left 320 report a loss of 180 with 320 remaining. An unnamed
    /// currency type logs an error and records nothing, and an equal amount records nothing.
    /// </summary>
    public void DC_Coin(string reason, EEconomic_Type t, int left)
    {
        int iPrevValue = m_model.GetMoney(t);
        string strType = GlobalUI.GetEconomicName(t);

        if (string.IsNullOrEmpty(strType))
        {
            CAppLogPrint.ErrorFormat("经济打点获取经济类型名称出错！经济类型为：" + t.ToString());
            return;
        }

        if (iPrevValue == left)
        {
            return;
        }

        if (iPrevValue > left)
        {
            int value = iPrevValue - left;
            StatisticsAnalysisManager.getInstance().CoinLost(reason, strType, value, left);

            string strLog = reason + "经济类型：" + strType + "减少数量：" + value.ToString();
            CAppLogPrint.InfoFormat("DCCoin.Lost--{0}", strLog);
        }
        else
        {
            int value = left - iPrevValue;
            StatisticsAnalysisManager.getInstance().CoinGain(reason, strType, value, left);

            string strLog = reason + "经济类型：" + strType + "获得数量：" + value.ToString();
            CAppLogPrint.InfoFormat("DCCoin.Gain--{0}", strLog);
        }

    }

    //更新操作模式
    public void SendOperationMode(int mode)
    {
        // Sends the operation mode number as given; no callback is stored and no reply handler
        // appears here.
        m_packet.AddPacket("mode", mode);
        m_packet.SendPacket("OperationMode");
    }

    //发送邮件
    public void SendEmailInfo()
    {
        // Builds the mail payload from the model's server name and player id, or "000" for both
        // when m_model is null. The time is the local clock formatted with the current culture,
        // and the context is left empty.
        var temp = new AltaRix.SendEmailBase();
        if (m_model != null)
        {
            temp.serverid = m_model.GetServerName();
            temp.playerid = m_model.GetPlayerId().ToString();
        }
        else
        {
            temp.serverid = "000";
            temp.playerid = "000";
        }
        temp.time = DateTime.Now.ToString();
        temp.version = ConfigData.CurrentVersion;
        temp.context = string.Empty;
        Singleton<PlatformManager>.Instance.platform.SendEmailInfo(temp);
    }

    //请求设置移动密保码
    public void SendMoveCodePwd(string pwd, Action<ResponseBase> action)
    {
        // The reply handler shows a dialog on failure and invokes the stored callback only on
        // success.
        _NetClientCall = action;
        this.m_packet.AddPacket("pwd", pwd);
        this.m_packet.SendPacket("SetMoveCodePwd");
    }

    public void OnMoveCodePwdResponse(RecvMessage rm)
    {
        EErrorCode eResult = (EErrorCode)rm.GetDataI("ret");
        if (eResult != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(eResult.ToString());
            return;
        }

        OnNetActionCall(new ResponseBase(eResult));
    }

    #region GameCenter
    /// <summary>
    /// The reply handler calls back only on success and opens a dialog only for the already-bound
    /// error; any other code is just logged.
    /// </summary>
    public void SendBindGameCenterAccount(string accountId, Action<ResponseBase> action)
    {
        this._NetClientCall = action;
        this.m_packet.AddPacket("accountId", accountId);
        this.m_packet.SendPacket("BindGameCenterAccount");
    }

    public void OnBindGameCenterAccountResponse(RecvMessage rm)
    {
        CAppLogPrint.InfoFormat("OnBindGameCenterAccountResponse : {0}", rm);
        EErrorCode eResult = (EErrorCode)rm.GetDataI("ret");
        switch (eResult)
        {
            case EErrorCode.ErrorCode_Success:
                OnNetActionCall(new ResponseBase(eResult));
                break;
            case EErrorCode.eid_BindGameCenter_BindedError:
                CAppLogPrint.InfoFormat("该GameCenter账号已经被绑定，请更换GameCenter账号后重试");
                UIPublicManager.OpenDialogOK("eid_BindGameCenter_BindedError");
                break;
        }
    }
    #endregion //GameCenter

    /// <summary>
    /// Only the description and picture vary; the caption, link, platform "1" and share type "0"
    /// are fixed values handed to the platform.
    /// </summary>
    public void OnFaceBookShare(string description, string picturePath)
    {
        var faceBookShareData = new AltaRix.FacebookShareBase();
        CAppLogPrint.InfoFormat("share to facebook :{0} {1}", description, picturePath);
        faceBookShareData.picture = picturePath;
        faceBookShareData.caption = "racing share to facebook";
        faceBookShareData.description = description;
        faceBookShareData.url = "http://game.example/";
        faceBookShareData.iPlatform = "1";
        faceBookShareData.iShareType = "0";
        Singleton<PlatformManager>.Instance.platform.FaceBookShare(faceBookShareData);
    }

    /// <summary>
    /// The rating link is looked up by the logical name "comment"; when it is empty a warning is
    /// shown and the platform is never called, otherwise the localized texts and link go to the
    /// platform.
    /// </summary>
    public void IOSComment(string commentType)
    {
        var comment = new AltaRix.IOSCommentBase();
        comment.commentType = commentType;
        var strComment = CUrlManager.GetUrlByLogicName("comment");
        comment.alertTitle = Language.ValueForKey("IOSComment_alertTitle");
        comment.alertMessage = Language.ValueForKey("IOSComment_alertMessage");
        comment.alertSpitSlot = Language.ValueForKey("IOSComment_alertSpitSlot");
        comment.alertGood = Language.ValueForKey("IOSComment_alertGood");
        comment.alertRefuse = Language.ValueForKey("IOSComment_alertRefuse");

        if (string.IsNullOrEmpty(strComment))
        {
            CAppLogPrint.InfoFormat("评论地址为空，请检查address文件是否有评论地址");
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("SetFrame_tip_commentUrlError"));
        }
        else
        {
            CAppLogPrint.InfoFormat("评论地址为:{0}", strComment);
            comment.commentUrl = strComment;
            Singleton<PlatformManager>.Instance.platform.IOSComment(comment);
        }
    }

    /*货币恢复*/
    public void UpdateMoneyRecover(RecvMessage rmg)
    {
        // A failing ret is ignored silently; on success each object sets the recovery time for its
        // currency type.
        LogInfo("接收-货币恢复-{0}", rmg.LogInfo());
        EErrorCode eResult = (EErrorCode)rmg.GetDataI("ret");
        if (eResult != EErrorCode.ErrorCode_Success)
        {
            return;
        }
        foreach (var item in rmg.GetDataO())
        {
            int type = item.GetDataI("type");
            uint time = item.GetDataUI("time");
            m_model.SetMoneyRecover((EEconomic_Type)type, time);
        }
    }

    #endregion
}
