/*
 * Sends the mail requests and applies the server's replies to GameEmailModel. Each request stores
 * its caller's callback in _NetClientCall, so a second request sent before the first reply
 * overwrites the first callback, and each request opens the loading dialog. Every reply handler
 * except the mail list ends in Answer. Answer calls CheckFuncNews on the model, closes the dialog
 * and hands the result code to OnNetActionCall.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 邮件: the mail requests (read, claim, delete, claim all) and the server's replies, which
/// update GameEmailModel. The items of a claimed mail come in the item replies of the same answer.
/// </summary>
public class GameEmailControl : ControlBase
{
    private GameEmailModel _model;

    public override void PostInit()
    {
        base.PostInit();
        // The model is fetched once here. The reply handlers use it without a null check, so
        // PostInit must run before any reply arrives.
        _model = ModelManager.GetModel<GameEmailModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    #region 协议发送

    public void OnReadEmail(GameEmail email, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        m_packet.AddPacket("Id", email.m_uId);
        m_packet.SendPacket("ReadEmail", false);
    }

    public void OnRewardEmail(GameEmail email, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        m_packet.AddPacket("Id", email.m_uId);
        m_packet.SendPacket("RewardEmail", false);
    }

    /// <summary>
    /// The ids go as one text, comma separated.
    /// </summary>
    public void OnDeleteEmail(List<ulong> ids, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        // For example, ids [5, 12] are sent as "5,12"; an empty list sends an empty text.
        m_packet.AddPacket("Ids", string.Join(",", ids.ConvertAll(id => id.ToString()).ToArray()));
        m_packet.SendPacket("DeleteEmail", false);
    }

    public void OnFastRewardEmail(List<ulong> ids, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        m_packet.AddPacket("Ids", string.Join(",", ids.ConvertAll(id => id.ToString()).ToArray()));
        m_packet.SendPacket("FastRewardEmail", false);
    }

    #endregion

    #region 协议返回

    /// <summary>
    /// The server's mail list ("info"); with "synced" set it is the whole list, and local mail
    /// that it lacks is deleted.
    /// </summary>
    public void RecvEmailFromWeb(RecvMessage mes)
    {
        LogInfo("接收-邮件 {0}", mes.LogInfo());
        RecvMessage info = mes.GetDataR("info");
        if (info != null)
        {
            // Only the value 1 counts as synced. This handler does not call Answer, so it neither
            // closes the dialog nor runs the stored callback.
            _model.ReceiveWebEmail(info, mes.GetDataI("synced") == 1);
        }
    }

    public void ReadEmailFromWeb(RecvMessage mes)
    {
        LogInfo("接收-读邮件 {0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        // The id is read whatever ret is, because the not-exist branch needs it too.
        ulong id = mes.GetDataUL("Id");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            GameEmail email = _model.GetGameEmailByid(id);
            if (email != null)
            {
                email.ReadEmail();
            }
        }
        else if (ret == EErrorCode.EmailNotExist)
        {
            // The open mail panel lets the mail go, so that its redraw does not read it again.
            _model.DeleteGameEmail(id);
            UIEmailPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIEmailPanel>();
            if (panel != null)
            {
                panel.AutoDeleteEmail(true, new List<ulong> { id });
            }
        }
        // Every outcome ends here, whether success, missing mail or another error, so the dialog
        // always closes and the callback always gets the code.
        Answer(ret);
    }

    public void RewardEmailFromWeb(RecvMessage mes)
    {
        LogInfo("接收-领取邮件 {0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            // The id comes from the reply, so a reply for mail no longer in the model changes
            // nothing.
            GameEmail email = _model.GetGameEmailByid(mes.GetDataUL("Id"));
            if (email != null)
            {
                email.RewardEamail();
            }
        }
        Answer(ret);
    }

    public void DeleteEmailFromWeb(RecvMessage mes)
    {
        LogInfo("接收-删除邮件 {0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            // The reply carries the deleted ids as comma-joined text, which ReadIds turns into
            // numbers.
            foreach (ulong id in ReadIds(mes))
            {
                _model.DeleteGameEmail(id);
            }
        }
        Answer(ret);
    }

    public void FastRewardEmailFromWeb(RecvMessage mes)
    {
        LogInfo("接收-一键领取邮件 {0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            foreach (ulong id in ReadIds(mes))
            {
                GameEmail email = _model.GetGameEmailByid(id);
                if (email != null)
                {
                    email.RewardEamail();
                }
            }
        }
        Answer(ret);
    }

    #endregion

    private List<ulong> ReadIds(RecvMessage mes)
    {
        List<ulong> ids = new List<ulong>();
        // RemoveEmptyEntries drops blanks: "" gives no ids, and "5,,12" gives 5 and 12.
        foreach (string id in mes.GetDataS("Ids").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            ids.Add(Utils.ToULong(id));
        }
        return ids;
    }

    private void Answer(EErrorCode ret)
    {
        // Runs after the handler has changed the model, so CheckFuncNews sees the read, claimed or
        // deleted mail.
        _model.CheckFuncNews();
        UIPublicManager.CloseDialogLoading();
        OnNetActionCall(new ResponseBase(ret));
    }
}
