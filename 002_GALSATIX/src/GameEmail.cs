/*
 * Represents one mail stored in the local DB under its uid, filled from the DB record or from a
 * server message. Both paths turn the attachment and gift strings into item lists through
 * InitAttachment. Types above 10 take their title and content from the mail table and the month
 * card days instead of stored text. ReadEmail and RewardEamail move the status, each writing the
 * status field and saving, and the check methods decide from status and attachments whether a mail
 * can be claimed or deleted or has expired. Line breaks in content are stored as '&'.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEmail : DBObject
{
    /// <summary>
    /// 邮件UId
    /// </summary>
    public ulong m_uId { get; private set; }
    /// <summary>
    /// 0文本邮件 1物品邮件 2奖励 3红包邮件
    /// </summary>
    public int m_type { get; private set; }
    /// <summary>
    /// 标题
    /// </summary>
    public string m_title { get; private set; }
    /// <summary>
    /// 内容
    /// </summary>
    public string m_context { get; private set; }
    /// <summary>
    /// 发送时间
    /// </summary>
    public string m_sendtime { get; private set; }
    /// <summary>
    /// 失效时间
    /// </summary>
    public string m_endtime { get; private set; }
    /// <summary>
    /// 邮件状态
    /// </summary>
    public EEmailStatus m_status { get; private set; }

    /// <summary>
    /// Raw attachment text parsed into listItem; empty or "0" means no attachment.
    /// </summary>
    private string strAttach;

    /// <summary>
    /// 奖励落地信息
    /// </summary>
    private string strGift;

    /// <summary>
    /// 附件的货币列表：id，数量
    /// </summary>
    public List<MoneyList> listMoney { get; private set; }
    /// <summary>
    /// 附件的物品列表
    /// </summary>
    public List<stItemInfo> listItem { get; private set; }
    /// <summary>
    /// 附件的奖励放入仓库物品列表
    /// </summary>
    public List<stItemInfo> listGiftItem { get; private set; }

    public GameEmail()
    {
        listMoney = new List<MoneyList>();
        listItem = new List<stItemInfo>();
        //奖励落地
        listGiftItem = new List<stItemInfo>();
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Email;
    }

    public override bool InitDBData()
    {
        m_type = GetDataI(EEmailDBKey.Type.ToString());
        //兼容老邮件数据（月卡过期卷）
        if (m_type > 10)
        {
            var table = TableInit.Mail[Mathf.FloorToInt(m_type / 10)];
            if (table != null)
            {
                m_title = table._sTitle;
                int days = ModelManager.GetModel<PlayerAttriModel>().GetMonthCardTime();
                m_context = Format(string.Format(table._sContent,  days));
            }
        }
        else
        {
            m_title = GetDataS(EEmailDBKey.Title.ToString());
            m_context = GetDataS(EEmailDBKey.Context.ToString());
        }

        m_sendtime = GetDataS(EEmailDBKey.SendTime.ToString());
        // The end time is kept as a string and parsed as seconds in CheckNeedDeleteEmail.
        m_endtime = GetDataS(EEmailDBKey.OutTime.ToString());
        m_status = (EEmailStatus)GetDataI(EEmailDBKey.Status.ToString());

        strAttach = GetDataS(EEmailDBKey.Attachment.ToString());
        strGift = GetDataS(EEmailDBKey.GiftInfo.ToString());

        InitAttachment();

        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EEmailDBKey.Type.ToString(), m_type);
        //兼容老邮件数据（月卡过期卷）
        if (m_type > 10)
        {
            UpdateData(EEmailDBKey.Title.ToString(), string.Empty);
            UpdateData(EEmailDBKey.Context.ToString(), string.Empty);
        }
        else
        {
            UpdateData(EEmailDBKey.Title.ToString(), m_title);
            if (!string.IsNullOrEmpty(m_context))
            {
                // Line breaks are stored as '&'.
                UpdateData(EEmailDBKey.Context.ToString(), m_context.Replace("\n", "&"));
            }
            else
            {
                UpdateData(EEmailDBKey.Context.ToString(), m_context);
            }
        }
        UpdateData(EEmailDBKey.SendTime.ToString(), m_sendtime);
        UpdateData(EEmailDBKey.OutTime.ToString(), m_endtime);
        UpdateData(EEmailDBKey.Status.ToString(), (int)m_status);
        UpdateData(EEmailDBKey.Attachment.ToString(), strAttach);
        UpdateData(EEmailDBKey.GiftInfo.ToString(), strGift);
        return true;
    }

    /// <summary>
    /// 创建本地数据
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public bool CreateDB(ulong ulId)
    {
        // The uid is set even when record creation fails.
        m_uId = ulId;
        if (!CreateDBData(m_uId))
        {
            return false;
        }
        return true;
    }

    public bool LoadFromDB(ulong id)
    {
        m_uId = id;
        if (!LoaderDBData(id))
        {
            return false;
        }
        return true;
    }

    public bool UpdateFromWeb(RecvMessage mess)
    {
        m_type = mess.GetDataI(EEmailDBKey.Type.ToString());
        //兼容老邮件数据（月卡过期卷）
        if (m_type > 10)
        {
            var table = TableInit.Mail[Mathf.FloorToInt(m_type / 10)];
            if (table != null)
            {
                m_title = table._sTitle;
                int days = ModelManager.GetModel<PlayerAttriModel>().GetMonthCardTime();
                m_context = Format(string.Format(table._sContent, days));
            }
        }
        else
        {
            m_title = mess.GetDataS(EEmailDBKey.Title.ToString());
            m_context = Format(mess.GetDataS(EEmailDBKey.Context.ToString()));
        }
        m_sendtime = mess.GetDataS(EEmailDBKey.SendTime.ToString());
        m_endtime = mess.GetDataS(EEmailDBKey.OutTime.ToString());
        m_status = (EEmailStatus)mess.GetDataI(EEmailDBKey.Status.ToString());
       
        // The attachment can arrive as a string; when that key is absent, the JSON value under the
        // same key is serialized instead.
        if (mess.ContainsKey(EEmailDBKey.Attachment.ToString()))
        {
            strAttach = mess.GetDataS(EEmailDBKey.Attachment.ToString());
        }
        else
        {
            strAttach = mess.GetDataJ(EEmailDBKey.Attachment.ToString()).ToJson();
        }
        if (mess.ContainsKey(EEmailDBKey.GiftInfo.ToString()))
        {
            strGift = mess.GetDataS(EEmailDBKey.GiftInfo.ToString());
        }
        else
        {
            strGift = mess.GetDataJ(EEmailDBKey.GiftInfo.ToString()).ToJson();
        }
        InitAttachment();
        // The fields are written into the DB record, and TimingDB is called on both outcomes.
        if (!InjectDBData())
        {
            Singleton<DBManger>.Instance.TimingDB();
            return false;
        }
        Singleton<DBManger>.Instance.TimingDB();

        return true;
    }
    /// <summary>
    /// 阅读邮件
    /// </summary>
    public void ReadEmail()
    {
        // Only an unread mail (status 0) becomes Finish; any other status is left as it is.
        if (m_status != 0)
        {
            return;
        }
        m_status = EEmailStatus.Finish;
        UpdateData(EEmailDBKey.Status.ToString(), (int)m_status);

        SaveData();
    }
    /// <summary>
    /// 领取邮件物品
    /// </summary>
    public void RewardEamail()
    {
        // Any status other than Reward, including unread, becomes Reward.
        if (m_status == EEmailStatus.Reward)
        {
            return;
        }
        m_status = EEmailStatus.Reward;
        UpdateData(EEmailDBKey.Status.ToString(), (int)m_status);

        SaveData();
    }
    /// <summary>
    /// 邮件是否有附件  
    /// </summary>
    /// <returns></returns>
    public bool CheckCurEmailAttachMent()
    {
        // Gift items are not counted as attachments.
        if (listItem.Count > 0 || listMoney.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 邮件是否能删除
    /// </summary>
    /// <returns></returns>
    public bool CheckCanDelete()
    {
        // An unread mail, or a read mail that still has attachments, cannot be deleted; every
        // other status can.
        if (m_status == 0)
        {
            return false;
        }
        else if (m_status == EEmailStatus.Finish)
        {
            if (CheckCurEmailAttachMent())
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// 邮件附件是否能领取
    /// </summary>
    /// <returns></returns>
    public bool CheckCanReward()
    {
        
        // Claimable only when the mail is not yet rewarded and has items or money.
        if (m_status == EEmailStatus.Reward)
        {
            return false;
        }
        if (CheckCurEmailAttachMent())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 邮件是否是过期
    /// </summary>
    /// <returns></returns>
    public bool CheckNeedDeleteEmail()
    {
        uint curTm = NetTime.uNetTime;
        uint endTm = 0;
        try
        {
            // An end time that fails to parse, such as "abc", becomes 0, so the mail counts as
            // expired at once.
            endTm = Convert.ToUInt32(m_endtime);
        }
        catch (Exception)
        {
            endTm = 0;
            
        }
        if (curTm >= endTm)
        {
            return true;
        }
        return false;
    }

    private string Format(string content)
    {
        // Null or empty content is returned unchanged.
        if (string.IsNullOrEmpty(content))
        {
            return content;
        }
        return content.Replace("\n","&");
    }

    private void InitAttachment()
    {
        // All three lists are cleared first, so parsing again does not duplicate entries.
        listMoney.Clear();
        listItem.Clear();
        listGiftItem.Clear();

        if (!string.IsNullOrEmpty(strAttach) && strAttach != "0")
        {
            RecvMessage mes = new RecvMessage(strAttach);
            if (mes != null)
            {
                foreach (var data in mes.GetDataA())
                {
                    // Each attachment entry maps an item id to a count.
                    int itemID = Utils.ToInt32(data.Key);
                    int iCount = Utils.ToInt32(data.Value);
                    ItemBaseData itemInfo = TableInit.ItemsInfo[itemID];
                    if (itemInfo == null)
                    {
                        // An unknown item id logs an error and stops reading further entries; the
                        // items read earlier are kept.
                        CAppLogPrint.ErrorFormat("邮件发放物品id不存在，id:{0}", itemID);
                        break;
                    }

                    // Entries with zero or negative counts are skipped.
                    if (iCount <= 0)
                    {
                        continue;
                    }

                    stItemInfo item = new stItemInfo();
                    item._iItemId = itemID;
                    item._iItemNum = iCount;
                    listItem.Add(item);
                    // More than three items is only logged; the items are still kept.
                    if (listItem.Count > 3)
                    {
                        CAppLogPrint.DebugFormat("邮件发送道具附件时数量超过3个--{0}", listItem.Count);
                    }
                }
            }
        }
        //奖励落地透出
        if (!string.IsNullOrEmpty(strGift) && strGift != "0")
        {

            RecvMessage mes = new RecvMessage(strGift);
            if (mes != null)
            {
                foreach (var data in mes.GetDataA())
                {
                    // Gift entries are not checked against the item table; only non-positive
                    // counts are skipped.
                    int iCount = Utils.ToInt32(data.Value);
                    if (iCount <= 0)
                    {
                        continue;
                    }
                    stItemInfo item = new stItemInfo();
                    item._iItemId = Utils.ToInt32(data.Key);
                    item._iItemNum = iCount;
                    listGiftItem.Add(item);
                }
            }
        }
    }
}
