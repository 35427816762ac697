using System;


[Event_Handler_Class("SignInControl", "Framework.ControlManager")]
public class SignInControl : ControlBase
{
    private SignInModel _model;

    public SignInControl()
    {
    }
    public override void PostInit()
    {
        base.PostInit();
        _model = ModelManager.GetModel<SignInModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    /// <summary>
    /// 处理签到业务
    /// </summary>
    /// <param name="iType"></param>
    /// <param name="day"></param>
    public void SignInHandle(int iType, int day, int iLeiJiCount, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        //清除新增
        ControlManager.GetControl<GameBagManagerControl>().ClearCacheNewData();

        // A cumulative claim (type 1) sends the cumulative count. The other types send the day.
        SendSignInfo(iType, iType == 1 ? iLeiJiCount : day);
    }

    #region websocket通讯方法

    //--------------------------协议发送---------------------------

    /// <summary>
    /// 发送签到信息
    /// type 0签到 1累计 2补签
    /// day 补签天数or领取累计奖励时领取的累计天数
    /// </summary>
    public void SendSignInfo(int type, int daily)
    {
        m_packet.AddPacket("type", type);
        m_packet.AddPacket("day", daily);
        m_packet.SendPacket("Sign", false);
    }

    //----------------------协议返回--------------------------
    /// <summary>
    /// 处理web数据
    /// </summary>
    /// <param name="rms"></param>
    public void SendSignInfoFromWeb(RecvMessage rms)
    {

        int ret = rms.GetDataI("ret");
        int day = rms.GetDataI("day");
        int type = rms.GetDataI("type");

        // A failed ret goes to the callback and leaves the local model as it was.
        if (ret != (int)EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(new ResponseBase((EErrorCode)ret));
            return;
        }
        switch (type)
        {
            case 0://签到
                _model.DoSignIng();
                break;
            case 1://领取累计
                _model.DoLiangQuLeiJiJiangLi(day);
                break;
            case 2://补签
                _model.RepairSignIn(day);
                break;
        }

        OnNetActionCall(new ResponseBase());

    }
    #endregion
}
