/*
 * Builds the avatar catalogue from the T_Avatar table one row at a time. Each row is stored by id,
 * and its id is sorted into a head list or a frame list, plus a free list when the row has no
 * unlock condition. Lookups by id either index the dictionary or, for string ids, fall back to a
 * default id when the text is unparsable or zero. RandomAvtar fills two ten-entry lists of head
 * and frame ids that GetAvatar later reads by index. It must run after loading and before
 * GetAvatar; otherwise GetAvatar returns the icon for id 0.
 */
using System;
using System.Collections.Generic;

//头像文件读取类
public class Avatar_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Keyed by table id; Add throws on a duplicate id, so each id must appear only once in the
    /// table.
    /// </summary>
    private Dictionary<int, Table_Avatar> m_data = new Dictionary<int, Table_Avatar>();

    private List<int> list_head = new List<int>();
    private List<int> list_frame = new List<int>();

    private List<int> list_freeHead = new List<int>();
    private List<int> list_freeFrame = new List<int>();

    //随机出来的玩家自己的头像相关
    private List<int> listRandomHead = new List<int>();
    private List<int> listRandomFrame = new List<int>();

    public override string GetTableName()
    {
        return "T_Avatar";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Avatar avatar = new Table_Avatar();

        avatar.iTableId = pair.Key;
        // Column 0 is not read here; the row id comes from the pair key.
        avatar.sDebug = pair.Value[1].ToString();
        avatar.iAvatarType = Utils.ToInt32(pair.Value[2].ToString());
        avatar.sAvatarName = pair.Value[3].ToString();
        avatar.sAvatarDes = pair.Value[4].ToString();
        avatar.sAvatarPicName = pair.Value[5].ToString();
        string conditionText = pair.Value[6].ToString();

        // When a condition type repeats in the text, only its first value is kept.
        foreach (var cond in Utils.TplHelp1(conditionText))
        {
            if (!avatar._conditionList.ContainsKey((ENUM_AvatarUnLockConDition)cond.Key))
            {
                avatar._conditionList.Add((ENUM_AvatarUnLockConDition)cond.Key, cond.Value);
            }
        }
        avatar.iAvatarLastTime = Utils.ToInt32(pair.Value[7].ToString());
        avatar.iOrder = Utils.ToInt32(pair.Value[8].ToString());

        m_data.Add(avatar.iTableId, avatar);

        if (avatar.iAvatarType == 1)
        {
            //1：头像；2：头像框
            list_head.Add(avatar.iTableId);
            // A row with no unlock condition is also recorded as free to obtain.
            if (avatar._conditionList.Count <= 0)
            {
                list_freeHead.Add(avatar.iTableId);
            }
        }
        else if (avatar.iAvatarType == 2)
        {
            list_frame.Add(avatar.iTableId);
            if (avatar._conditionList.Count <= 0)
            {
                list_freeFrame.Add(avatar.iTableId);
            }
        }
        return avatar;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Avatar _table = tmpobj as Table_Avatar;
        if (_table == null)
        {
            return false;
        }

        return true;
    }

    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();
        if (list_head != null)
            list_head.Clear();
        if (list_frame != null)
            list_frame.Clear();
        if (list_freeHead != null)
            list_freeHead.Clear();
        if (list_freeFrame != null)
            list_freeFrame.Clear();
    }

    public Table_Avatar this[int id]
    {
        get
        {
            // A missing id is caught, logged and returned as null rather than thrown.
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("不存在该头像:" + id);
                return null;
            }
        }
    }

    /// <summary>
    /// 得到所有整块头像框的
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllHeadOrHeadFrame(bool isHead)
    {
        // Returns the stored list itself, so changes made by the caller alter the loader's own
        // list.
        if (isHead)
        {
            return this.list_head;
        }

        return this.list_frame;
    }

    /// <summary>
    /// 得到所有可以免费获得的头像框
    /// </summary>
    public List<int> GetFreeHeadOrFrame(bool bHead)
    {
        if (bHead)
            return list_freeHead;

        return list_freeFrame;
    }

    /// <summary>
    /// 得到所有头像信息
    /// </summary>
    /// <returns></returns>
    public Table_Avatar GetAvatarBuyId(int id)
    {
        if (m_data.ContainsKey(id))
        {
            return m_data[id];
        }

        CAppLogPrint.ErrorFormat("T_Avatar 表内不存在 " + id);
        return null;
    }

    public Table_Avatar GetAvatarBuyId(string sId, bool bHead)
    {
        int iId = 0;
        try
        {
            iId = Convert.ToInt32(sId);
        }
        catch (Exception)
        {
            iId = 0;
        }
        // Unparsable text and "0" both end as zero, which is replaced by a fixed default id for a
        // head or a frame before the lookup.
        if (iId == 0)
            iId = bHead ? 900001 : 910001;

        return GetAvatarBuyId(iId);
    }

    /// <summary>
    /// 随机出来玩家的头像和头像框
    /// </summary>
    public void RandomAvtar()
    {
        RandomHead();
        RandomFrame();
    }

    /// <summary>
    /// 得到玩家的随机头像
    /// </summary>
    /// <param name="isHead"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetAvatar(TableAILevels aiLevels, bool isHead, int index)
    {        
        if (isHead)
        {
            //这里要判断是 _iAIAIHead
            if (aiLevels.isBoss)
                return GlobalUI.GetAvatarIcon(Utils.ToInt32(aiLevels._iAIAIHead), isHead);

            // An index at or beyond the list length, such as 10 after a normal draw, or an empty
            // list, falls through to icon id 0.
            if (listRandomHead.Count > index)
            {
                return GlobalUI.GetAvatarIcon(listRandomHead[index], isHead);
            }
        }
        else
        {
            if (listRandomFrame.Count > index)
            {
                return GlobalUI.GetAvatarIcon(listRandomFrame[index], isHead);
            }
        }

        return GlobalUI.GetAvatarIcon(0, isHead);
    }

    private void RandomHead()
    {
        listRandomHead.Clear();

        int iCount = list_head.Count;
        if (iCount > 0)
        {
            int index = 0;
            // One random offset picks a run of ten consecutive ids that wraps around the list.
            // With 3 heads and an offset of 7, the indices are 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, so
            // repeats occur whenever fewer than ten heads exist.
            int iRand = Utils.Random(0, 10000);

            for (int ii = 0; ii < 10; ii++)
            {
                index = (iRand + ii) % iCount;
                listRandomHead.Add(list_head[index]);
            }
        }
    }

    private void RandomFrame()
    {
        listRandomFrame.Clear();

        int iCount = list_frame.Count;
        if (iCount > 0)
        {
            int index = 0;
            // Same wrapped ten-entry draw as RandomHead, using the frame list and its own offset.
            int iRand = Utils.Random(0, 10000);

            for (int ii = 0; ii < 10; ii++)
            {
                index = (iRand + ii) % iCount;
                listRandomFrame.Add(list_frame[index]);
            }
        }
    }
}
