/*
 * Handles buying and server-pushed changes of avatars and avatar frames. BuyHead checks ownership,
 * goods data and money before handing the purchase to ShopManagerControl. ChangeHeadStateFromWeb
 * applies the server's change to AvatarManagerModel and answers the stored callback. PostInit must
 * run first, since it fetches the models that these methods use.
 */
using UnityEngine;

/// <summary>
/// 头像管理类
/// </summary>
public class AvatarManagerControl : ControlBase
{
    private PlayerAttriModel playerModel;

    private AvatarManagerModel avatarModel;

    public AvatarManagerControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();
        avatarModel = ModelManager.GetModel<AvatarManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
    }

    //function==========================================================
    /*
    * 购买头像和头像框
    */
    public void BuyHead(int headId, System.Action<ResponseBase> action)
    {
        // The callback is stored first, and the early exits below return without calling it, so it
        // is answered only when a server reply reaches OnNetActionCall.
        _NetClientCall = action;
        if (avatarModel.CheckIsHaveHead(headId))
        {
            CAppLogPrint.DebugFormat("当前头像或头像框，您已经拥有");
            return;
        }
        CGoodsData info = TableInit.GoodsInfo[headId];
        if (info == null)
        {
            return;
        }   
        if (!ModelManager.GetModel<PlayerAttriModel>().CheckMoney(info._eMoneyType, info._iPrice))
        {
            UIPublicManager.OpenDialogOK(info._eMoneyType);
            return;
        }
        ShopManagerControl shopControl = ControlManager.GetControl<ShopManagerControl>();
        if (shopControl != null)
        {
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            shopControl.SendFastBuyProp(headId);
        }
    }

    /*
    * 切换头像和头像框
    */

    public void ChangeHeadStateFromWeb(RecvMessage mes)
    {
        ResponseBase proto = new ResponseBase();
        // type follows AvatarManagerModel.UpdataAvatar, where 0 deletes, 1 adds and 2 renews with
        // OutTime. The model is updated before the code is passed on to the callback.
        proto.errorCode = (EErrorCode)mes.GetDataI("code");
        int type = mes.GetDataI("type");
        int headId = mes.GetDataI("Id");
        uint lastTime = mes.GetDataUI("OutTime");
        avatarModel.UpdataAvatar(type, headId, lastTime);
        UIPopChangeHead panel = Singleton<GUIManager>.Instance.GetPanel<UIPopChangeHead>();
        if (panel != null && panel.IsInitDont)
        {
            panel.Refresh();
        }
        OnNetActionCall(proto);
    }
}
