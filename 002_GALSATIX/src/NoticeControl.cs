using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 滚屏公告: asks the server for the scrolling notice and shows its texts in turn in the top bar.
/// </summary>
public class NoticeControl : ControlBase
{
    private NoticeModel _model;

    public override void PostInit()
    {
        base.PostInit();
        _model = ModelManager.GetModel<NoticeModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    public void RecvNotice(Action<ResponseBase> action)
    {
        _NetClientCall = action;
        m_packet.SendPacket("RecvNotice", true);
    }

    /// <summary>
    /// The notice texts are the "content" of each entry of "info".
    /// </summary>
    public void RecvNoticeFromWeb(RecvMessage mes)
    {
        LogInfo("接收-公告 {0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            List<string> listNotice = new List<string>();
            RecvMessage info = mes.GetDataR("info");
            if (info != null)
            {
                foreach (RecvMessage notice in info.GetDataO())
                {
                    listNotice.Add(notice.GetDataS("content"));
                }
            }
            _model.SetNotices(listNotice);
        }
        OnNetActionCall(new ResponseBase(ret));
    }

    /// <summary>
    /// Shows the notice text whose turn it is; with none the bar is hidden.
    /// </summary>
    public void ReadNotice(UILabel label, GameObject bg)
    {
        string text = _model.GetNotice();
        if (string.IsNullOrEmpty(text))
        {
            UIUtils.SetActive(bg, false);
            return;
        }
        label.text = text;
        UIUtils.SetActive(bg, true);
    }

    /// <summary>
    /// The bar is shown again with the next text.
    /// </summary>
    public void HideNotice()
    {
        _model.NextNotice();
    }
}
