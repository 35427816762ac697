/*
 * Runs the client side of shop actions. PlayerRefresh and BuyItem first check their rules against
 * ShopManagerModel. In single-game mode the caller's callback is answered at once; otherwise a
 * request packet is sent and the matching FromWeb handler answers when the server reply arrives.
 * Each request stores its callback in _NetClientCall, which every later request overwrites.
 * Refresh replies can also update shop UI panels, and replies to buys and fast buys re-run the
 * function-news check. PostInit must run before any of these, because it fetches the model.
 */
using System;
using System.Collections.Generic;


[Event_Handler_Class("ShopManagerControl ", "Framework.ControlManager")]
public class ShopManagerControl : ControlBase
{
    private ShopManagerModel _model;

    public ShopManagerControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();
        // Every other method reads shops through _model, so nothing works before this runs.
        _model = ModelManager.GetModel<ShopManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    public void Update_1Second() { }

    public bool CheckLimitedShopCanOpen()
    {
        // Passes whenever the model holds any GameShop for the Normal type. No time window is
        // checked here.
        GameShop shop = _model.GetShop(EShopType.Normal);
        if (shop != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="bisAuto">是否每天刷新</param>
    public EErrorCode PlayerRefresh(EShopType type,bool bisAuto, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        IShopResponse response = new IShopResponse();
        //规则判断
        bool isCanRefresh = CheckIsCanRefreshShop(type);
        if (!isCanRefresh)
        {
            // The callback is skipped when action is null, but the error code is still returned.
            if (action != null)
                OnNetActionCall(new ResponseBase(EErrorCode.ErrorCode_ShopRefreshCountNotEnough));
            return EErrorCode.ErrorCode_ShopRefreshCountNotEnough;
        }

        //刷新
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            // Single-game mode answers with the default response and changes no shop state.
            OnNetActionCall(response);
        }
        else
        {
            // Automatic daily refreshes open no loading dialog. Manual ones show one until
            // RefreshShopFromWeb closes it.
            if (!bisAuto)
            {
                UIPublicManager.OpenDialogLoading("NetConnect_07", 0);
            }

            SendRefreshShop((int)type, bisAuto);

        }

        // Online, this returns the default code immediately. The real outcome reaches the callback
        // later through RefreshShopFromWeb.
        return response.errorCode;
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="index"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public void BuyItem(EShopType type, int index, int count, Action<ResponseBase> action,int num = 1)
    {
        _NetClientCall = action;
        IShopResponse response = new IShopResponse();

        // This runs before the shop is fetched; a shop type with no loaded shop returns
        // ErrorCode_ShopBuyFailed from CheckIsCanBuy.
        response.errorCode = CheckIsCanBuy(type, index, count, num);
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // Failure responses echo the requested index and count back to the callback.
            response.index = index;
            response.itemCount = count;
            OnNetActionCall(response);
            return;
        }

        // This is non-null here, because CheckIsCanBuy returns ErrorCode_ShopBuyFailed for a
        // missing shop.
        GameShop shop = _model.GetShop(type);

        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            // Single-game purchases change the local shop count directly and report
            // ErrorCode_ShopBuyFailed if that fails.
            if (shop.SetItemCount(index, count) != EErrorCode.ErrorCode_Success)
            {
                response.errorCode = EErrorCode.ErrorCode_ShopBuyFailed;
            }
            OnNetActionCall(response);
        }
        else
        {
            UIPublicManager.OpenDialogLoading("NetConnect_06", 0);
            // Goods-shop table rows are ordered from 1, so item index 0 reads row 1.
            int g_iPlaceId = TableInit.goodsShop.GetByOrder(shop.GetShopId(), index + 1)._iGoodsId;
            SendBuyGoods((int)type, shop.GetGoodsIdByIndex(index), g_iPlaceId, num);
        }
    }


    /// <summary>
    /// 购买vip礼包
    /// </summary>
    /// <param name="id"></param>
    public void BuyVipGift(int id,Action<ResponseBase> action)
    {
        _NetClientCall = action;
        ControlManager.GetControl<GameBagManagerControl>().ClearCacheNewData();
        SendFastBuyProp(id);
    }

    #region websocket通讯方法

    //--------------------------协议发送---------------------------

    //购买
    public void SendBuyGoods(int shopId, int goodstplId, int placeId, int num = 1)
    {
        // The fields accumulate on m_packet and go out together as one BuyGoods message.
        m_packet.AddPacket("shopId", shopId);
        m_packet.AddPacket("goodsId", goodstplId);
        m_packet.AddPacket("placeId", placeId);
        m_packet.AddPacket("num", num);
        m_packet.SendPacket("BuyGoods", false);
    }

    //刷新
    public void SendRefreshShop(int shopId, bool isAuto)
    {
        m_packet.AddPacket("shopId", shopId);
        // An automatic refresh is sent as type 0 and a manual one as type 1.
        if (isAuto)
        {
            m_packet.AddPacket("type", 0);
        }
        else
        {
            m_packet.AddPacket("type", 1);
        }
        m_packet.SendPacket("RefreshShop", false);
    }


    /// <summary>
    /// 发送快捷购买信息
    /// </summary>
    public void SendFastBuyProp(int goodsId)
    {
        m_packet.AddPacket("goods", goodsId);
        m_packet.SendPacket("BuyProp", false);
    }

    //----------------------协议返回--------------------------

    /// <summary>
    /// 处理购物返回
    /// </summary>
    /// <param name="mes"></param>
    public void BuyGoodsFromWeb(RecvMessage mes)
    {
        LogInfo("商品的回调：{0}", mes.LogInfo());
        int ret = mes.GetDataI("ret");
        int shopId = mes.GetDataI("shopId");
        int goodsId = mes.GetDataI("goodsId");

        // Only a zero ret reduces the shop's remaining count for that goods id.
        if (ret==0)
        {
            GameShop shopData = _model.GetShop((EShopType)shopId);
            shopData.SubShopCount(goodsId);
        }

        //物品
        RecvMessage listItem = mes.GetDataR("itemId");
        List<AddItemInfo> listReward = null;
        if (listItem != null)
        {
            listReward = new List<AddItemInfo>();
            AddItemInfo info = null;
            foreach (var item in listItem.GetDataA())
            {
                info = new AddItemInfo();
                info._iItemTableId = Utils.ToInt32(item.Key);
                info._iNum = Utils.ToInt32(item.Value);
                listReward.Add(info);
            }
        }
        UIPublicManager.CloseDialogLoading(false);

        IShopResponse response = new IShopResponse();
        response.errorCode = (EErrorCode)ret;
        // In this reply index carries the shop id, whereas a failed BuyItem puts the item index
        // there.
        response.index = shopId;
        response.itemCount = 1;
        response.listReward = listReward;
        // The callback runs before the function-news check, so the callback sees the reply before
        // any badges update.
        OnNetActionCall(response);

        //主城通知
        ModelManager.GetModel<PlayerAttriModel>().CheckFuncNews();
    }

    /// <summary>
    /// 刷新商店
    /// </summary>
    /// <param name="Rmes"></param>
    public void RefreshShopFromWeb(RecvMessage Rmes)
    {
        LogInfo("刷新商店：{0}", Rmes.LogInfo());

        int ret = 0;
        int err = 0;

        #region 接收商店数据
        // Each entry carries its own ret and type plus nested shop records. An entry's shops are
        // applied only after its ret has been checked.
        foreach (RecvMessage allMsg in Rmes.GetDataO())
        {
            err = allMsg.GetDataI("ret");
            int iType = allMsg.GetDataI("type");


            // An err of 2 closes an open buy view, marks the black market shop, and stops the loop;
            // err is then sent back as the error, as any other non-zero code is.
            if (err == 2)
            {
                //否则就会数据异常. 商店选项没有刷新 怎么操作都不刷新 因为 系统是不刷新
                UIShopFrame uiShopFrame = Singleton<GUIManager>.Instance.GetPanel<UIShopFrame>();
                if (uiShopFrame != null && uiShopFrame.IsInitDont)
                {
                    UIBuyView uiBuyView = Singleton<GUIManager>.Instance.GetPanel<UIBuyView>();
                    if (uiBuyView != null && uiBuyView.IsInitDont)
                    {
                        Singleton<GUIManager>.Instance.RemovePanel<UIBuyView>();
                    }
                }
                
                GameShop shop_ = _model.GetShop(EShopType.BlackMarket);
                if(shop_ != null)
                    shop_.SetBlackShopState();

                ret = err;
                break;
            }
            else
            {
                // The first non-zero ret ends the loop. Shops already refreshed by earlier entries
                // keep their new data.
                ret = err;
                if (ret != 0) break;
            }

            foreach (RecvMessage recvMsg in allMsg.GetDataO())
            {
                // The record's ulId is used directly as the shop type number.
                EShopType iShopId = (EShopType)recvMsg.GetDataI("ulId");

                GameShop shopData = _model.GetShop(iShopId);
                if (shopData != null)
                {
                    shopData.RefreshShopFromWeb(recvMsg);

                    //通知MODEL_新的物品信息
                    if (shopData._eShopType == EShopType.BlackMarket)
                    {
                        int viplevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel();
                        // The black market notice is switched on only below VIP level 10. At 10 or
                        // above the flag is left as it was, not cleared.
                        if (viplevel < 10)
                        {
                            shopData.SetBlackShopNoticeState(true);
                        }
                    }
                }
                else
                    CAppLogPrint.ErrorFormat(" ShopDB not create !!!");
            }

            // Only entries with type below 1 redraw an open shop frame.
            if (iType < 1)
            {
                UIShopFrame uiShopFrame = Singleton<GUIManager>.Instance.GetPanel<UIShopFrame>();
                if (uiShopFrame != null && uiShopFrame.IsInitDont)
                    uiShopFrame.Refresh();
            }
        }

        #endregion

        UIPublicManager.CloseDialogLoading(false);
        // ret holds the last entry's code, or 0 when the message had no entries.
        OnNetActionCall(new ResponseBase((EErrorCode)ret));
    }

    /// <summary>
    /// 快捷购买
    /// </summary>
    /// <param name="mes"></param>
    public void FastBuyPropFromWeb(RecvMessage mes)
    {
        LogInfo("快速购买:{0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        int goodsId = mes.GetDataI("goodsId");
        // Only ret reaches the callback. No shop count changes on this reply.
        OnNetActionCall(new ResponseBase(ret));

        //新提示的更新
        ModelManager.GetModel<PlayerAttriModel>().CheckFuncNews();
    }

    #endregion

    #region 私有

    private EErrorCode CheckIsCanBuy(EShopType type, int index, int count, int num)
    {
        GameShop shop = _model.GetShop(type);
        if (shop == null)
            return EErrorCode.ErrorCode_ShopBuyFailed;
        return shop.CheckIsCanBuy(index, count, num);
    }

    private bool CheckIsCanRefreshShop(EShopType type)
    {
        // The used count comes from the shop and the allowance from the VIP table row for the
        // player's current level.
        int iHaveRefresh = _model.GetHaveRefreshCount(type);
        int iAllRefresh = _model.GetRefreshAllCounts(type);
        if (iHaveRefresh < iAllRefresh)
        {
            return true;
        }
        return false;
    }

    #endregion
}
