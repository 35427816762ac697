/*
 * Keeps the player's social lists on the client: one GameFriend record per player id in
 * _dicFriend, plus an ordered id list per category in _dicFriendList (friends, blacklist, received
 * and sent applications, recommendations and so on). Records come from the local Friend DB at
 * start-up through LoadModelDBData and from server replies through ReceiveWebInfo, and both paths
 * go through addGameFriend, which stores the record and then files its id in one list. Move,
 * delete and blacklist methods shift ids between lists, call GameFriend.UpdateFriendType so the
 * record matches, and re-sort the touched lists with SortFriend. ClearModelData must run before
 * InitModelData, since it creates the dictionaries that InitModelData fills. Gas-gift and help
 * states on friends drive the badge counts in CheckFuncNews and are reset at the daily zero hour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//每个玩家信息包括
// 玩家ID
// 等级
// 是否在线
// 玩家名称
// 玩家成就
// 玩家形象（哪辆车，车身颜色）
// 好友互动状态（赠送，接收）
//要注意是不是在好友列表 接收申请-》好友列表
/// <summary>
/// 总好友
/// 赠送体力
/// 帮助补充燃料
/// 接受请求
/// 1 GameFriendModel GameFriend 好友信息
/// </summary>
public class GameFriendModel : ModelBase
{
    #region 本地数据库相关
    /// <summary>
    /// Master table of known player records keyed by id; the category lists hold only ids and look
    /// records up here, so one record can back several lists. Apart from ClearModelData, the shown
    /// methods only retag records and never remove them from this table.
    /// </summary>
    private Dictionary<UInt64, GameFriend> _dicFriend; //好友列表,主要用于数据统一处理
    /// <summary>
    /// One ordered id list per EFriendType below Max, created in InitModelData; Max has no entry,
    /// so methods that index this table directly throw KeyNotFoundException when given Max.
    /// </summary>
    private Dictionary<EFriendType, List<UInt64>> _dicFriendList; //好友子列表
    #endregion
    #region 临时数据（根据需求有的数据）
    /// <summary>
    /// Set through ResetNewFriendApplay and read only by CheckFuncNews to light the application
    /// badge.
    /// </summary>
    private bool bGetNewFriendApply; //是否有新的好友请求
    #endregion

    #region 重写父类方法
    public GameFriendModel()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {

        // Declares the local DB module that LoadModelDBData reads.
        return new EModuleDB_Type[] { EModuleDB_Type.Friend };
    }

    public override void InitModelData(bool bIsFresh)
    {
        // Creates an empty list for each category from 0 to Max-1; Add throws on an existing key,
        // so the dictionaries must be fresh from ClearModelData.
        for (int i = 0; i < (int)EFriendType.Max; i++)
        {
            _dicFriendList.Add((EFriendType)i, new List<ulong>());
        }
        // A fresh start (bIsFresh true) skips the DB load and begins with empty lists.
        if (bIsFresh == false)
        {
            LoadModelDBData();
        }
    }

    public override void ClearModelData()
    {
        // Replacing both dictionaries drops all records and lists; InitModelData must follow to
        // recreate the per-category lists.
        _dicFriend = new Dictionary<ulong, GameFriend>();
        _dicFriendList = new Dictionary<EFriendType, List<ulong>>();
    }

    public override void Reset_Time(int iType)
    {

    }

    public override void TimingSave()
    {
    }

    protected override void FirstInitDB()
    {
    }

    protected override void LoadModelDBData()
    {
        // Ids of stored Friend module records; null means nothing is stored and the model stays
        // empty.
        List<ulong> listId = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Friend);
        if (listId == null)
        {
            return;
        }

        GameFriend mData = null;
        foreach (ulong id in listId)
        {
            mData = new GameFriend();
            mData.LoadFromDB(id);
            // Maps the stored relation to a list. Other and any unmatched value stay at Max, which
            // has no list, so addGameFriend returns false and such a record is not kept at all.
            EFriendType type = EFriendType.Max;
            switch (mData._ePlayerT)
            {
                case EPlayerType.EPlayer_Other:

                    type = EFriendType.Max;
                    break;
                case EPlayerType.EPlayer_Friend:
                    type = EFriendType.MyFriend;

                    break;
                case EPlayerType.EPlayer_BlackName:
                    type = EFriendType.BlackName;
                    break;
                case EPlayerType.EPlayer_RecvList:
                    type = EFriendType.RecvApplay;
                    break;
                case EPlayerType.EPlayer_HaveSend:
                    type = EFriendType.SendApplay;
                    break;
                case EPlayerType.EPlayer_Max:
                    break;
                default:
                    break;
            }
            addGameFriend(type, mData);
        }
    }
    #endregion

    #region 公共操作好友方法
    /// <summary>
    /// 检测员好友身份
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public EPlayerType IsFriend(ulong playerId)
    {
        // Lists are checked in this order and the first hit wins, so an id in both MyFriend and
        // BlackName reports Friend. Recommend membership is not checked and yields EPlayer_Other.
        if (_dicFriendList[EFriendType.MyFriend].Contains(playerId))
        {

            return EPlayerType.EPlayer_Friend;
        }
        if (_dicFriendList[EFriendType.BlackName].Contains(playerId))
        {
            return EPlayerType.EPlayer_BlackName;
        }
        if (_dicFriendList[EFriendType.RecvApplay].Contains(playerId))
        {
            return EPlayerType.EPlayer_RecvList;
        }
        if (_dicFriendList[EFriendType.SendApplay].Contains(playerId))
        {
            return EPlayerType.EPlayer_HaveSend;
        }
        return EPlayerType.EPlayer_Other;
    }
    /// <summary>
    /// 将列表中的玩家移动到我的好友
    /// </summary>
    /// <param name="type"></param>
    /// <param name="friend"></param>
    /// <returns></returns>
    public bool MoveToMyFriend(EFriendType type, GameFriend friend)
    {
        if (friend == null)
        {
            return false;
        }
        // Guards the enum range before indexing the list table; Max or a negative value would have
        // no list.
        if (type >= EFriendType.Max || type < 0)
        {
            return false;
        }
        if (!_dicFriendList[type].Contains(friend._ulId))
        {
            return false;
        }
        //删除当前列表数据
        if (_dicFriendList[type].Contains(friend._ulId) && type != EFriendType.Recommend)
        {
            // A Recommend source keeps its entry, so a recommended player then shows in both
            // lists; any other source drops the id from its own list and from Recommend.
            _dicFriendList[type].Remove(friend._ulId);
        }
        if (_dicFriendList[EFriendType.Recommend].Contains(friend._ulId) && type != EFriendType.Recommend)
        {
            _dicFriendList[EFriendType.Recommend].Remove(friend._ulId);
            SortFriend(EFriendType.Recommend);
        }
        // UpdateFriendType runs only when the id is newly added, so a repeated move leaves the
        // record untouched but still re-sorts and returns true.
        if (!_dicFriendList[EFriendType.MyFriend].Contains(friend._ulId))
        {
            _dicFriendList[EFriendType.MyFriend].Add(friend._ulId);
            friend.UpdateFriendType(EFriendType.MyFriend);
        }
        SortFriend(EFriendType.MyFriend);
        SortFriend(type);
        return true;
    }
    /// <summary>
    /// 将发出去好友请求的人添加到发送列表
    /// </summary>
    /// <param name="ulfriend"></param>
    /// <returns></returns>
    public bool MoveToSendApplay(ulong ulfriend)
    {
        GameFriend mData = GetFriendPlayerInfo(ulfriend);
        if (mData != null)
        {
            // An existing record may only move from Other or Commond; friends, blacklisted players
            // and pending applications are rejected with false.
            if (mData._ePlayerT != EPlayerType.EPlayer_Other && mData._ePlayerT != EPlayerType.EPlayer_Commond)
            {
                return false;
            }
            mData._ePlayerT = EPlayerType.EPlayer_HaveSend;
            _dicFriendList[EFriendType.SendApplay].Add(mData._ulId);
            mData.UpdateFriendType(EFriendType.SendApplay);
        }
        else
        {
            // Without a local record only the bare id is listed; GetFriendPlayerInfo returns null
            // for it until a record arrives, for example through ReceiveWebInfo.
            if (!_dicFriendList[EFriendType.SendApplay].Contains(ulfriend))
            {
                _dicFriendList[EFriendType.SendApplay].Add(ulfriend);
            }
        }
        return true;
    }
    /// <summary>
    /// 删除好友
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public bool DeleteFriend(EFriendType type, ulong ulId)
    {
        // Removes the id from the given list only; the record stays in _dicFriend tagged Max, so
        // lookups by id still find it. Returns false if the id is not in that list.
        if (!_dicFriendList[type].Contains(ulId))
        {
            return false;
        }
        _dicFriendList[type].Remove(ulId);
        if (_dicFriend.ContainsKey(ulId))
        {
            _dicFriend[ulId].UpdateFriendType(EFriendType.Max);
        }
        return true;
    }
    /// <summary>
    /// 根据玩家类型获取玩家数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetFriendCountByType(EFriendType type)
    {
        // Sorting is a side effect of every count query, including the cap check in
        // CheckDeleteBalckName.
        SortFriend(type);
        List<ulong> list = _dicFriendList[type];
        return list.Count;
    }
    /// <summary>
    /// 获取好友详细信息
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public GameFriend GetFriendPlayerInfo(ulong ulId) 
    {
        if (_dicFriend.ContainsKey(ulId))
        {
            return _dicFriend[ulId];
        }
        return null;
    }
    /// <summary>
    /// 根据索引和列表类型获取好友信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameFriend GetFriendInfoByIndex(EFriendType type, int index)
    {
        // An unknown type returns null here instead of throwing; an index at or past Count, or an
        // id without a record, also gives null.
        if (!_dicFriendList.ContainsKey(type))
        {
            return null;
        }
        List<ulong> list = _dicFriendList[type];
        if (index >= list.Count)
        {
            return null;
        }
        return GetFriendPlayerInfo(list[index]);
    }
    /// <summary>
    /// 清空列表数据
    /// </summary>
    /// <param name="type"></param>
    public void ClearFriendInfoByType(EFriendType type)
    {
        // Only the id list is emptied; records stay in _dicFriend with their last type.
        _dicFriendList[type].Clear();
    }
    /// <summary>
    /// 添加玩家到列表或者更新玩家信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="mes"></param>
    /// <param name="clearData"></param>
    public void ReceiveWebInfo(EFriendType type, RecvMessage mes, bool clearData = true)
    {
        // With clearData true the list is rebuilt from this message alone; with false, entries are
        // merged in and ids already present are not duplicated.
        if (clearData)
        {
            ClearFriendInfoByType(type);
        }
        foreach (RecvMessage data in mes.GetDataO())
        {
            ulong ulId = data.GetDataUL("Id");
            GameFriend cFriend = new GameFriend();
            // Incoming applications from players already on the friend list are dropped before any
            // record is created or updated.
            if (type == EFriendType.RecvApplay && _dicFriendList[EFriendType.MyFriend].Contains(ulId))
            {
                CAppLogPrint.InfoFormat("该玩家在好友名单中");
                continue;
            }
			
            if (_dicFriend.ContainsKey(ulId))
            {
                //如果本地已经存在这个玩家，则更新本地玩家信息
                cFriend = _dicFriend[ulId];
                // An existing record is updated in place rather than replaced, so every list
                // holding this id sees the new data.
                cFriend.UpdateFromNet(data);
                addGameFriend(type, cFriend);
            }
            else if (cFriend.InitData_S(data))
            {
                // A new player is kept only when InitData_S succeeds; an id of 0 is logged but the
                // record is still added.
                if (cFriend._ulId == 0)
                {
                    CAppLogPrint.ErrorFormat("The friends info  from Net is wrong--{0} ", cFriend._ulId);
                }
                addGameFriend(type, cFriend);
            }
        }
        // Sorting once after the loop leaves RecvApplay in arrival order, since SortFriend skips
        // that list.
        SortFriend(type);
    }
    /// <summary>
    /// 获取最大好友数量
    /// </summary>
    /// <returns></returns>
    public int GetFriendNumMax()
    {
        // The friend cap comes from the VIP table row at the player's VIP level; a null row falls
        // back to 20.
        int level = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo._vipLevel;
        Table_VIPData table = TableInit.VIP[level];
        if (table != null)
        {
            return table.iFriend;
        }
        return 20;
    }
    #region 黑名单处置
    /// <summary>
    /// 检测是否可以添加为黑名单
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public int CheckAddBalckName(ulong ulId)
    {
        // Return codes: -1 no record, -2 already blacklisted, -3 not a friend, 0 allowed. Only
        // current friends can be blacklisted, and the first failing check decides the code.
        if (!_dicFriend.ContainsKey(ulId))
        {
            return -1;
        }
        if (_dicFriendList[EFriendType.BlackName].Contains(ulId))
        {
            return -2;    
        }
        if (!_dicFriendList[EFriendType.MyFriend].Contains(ulId))
        {
            return -3;
        }
        return 0;
    }
    /// <summary>
    /// 添加黑名单
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public bool addBalckName(ulong ulId)
    {
        if (CheckAddBalckName(ulId) < 0)
        {
            return false;
        }
        // The checks above guarantee the id is in MyFriend and not in BlackName, so after this
        // step it sits in exactly one of the two.
        _dicFriendList[EFriendType.MyFriend].Remove(ulId);
        _dicFriendList[EFriendType.BlackName].Add(ulId);
        _dicFriend[ulId].UpdateFriendType(EFriendType.BlackName);
        SortFriend(EFriendType.MyFriend);
        SortFriend(EFriendType.BlackName);
        return true;
    }
    /// <summary>
    /// 检测是否可以将黑名单为好友
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public int CheckDeleteBalckName(ulong ulId)
    {
        // Return codes: -4 no record, -3 not blacklisted, -2 already a friend, -1 friend list
        // full, 0 allowed. Example: with a cap of 20 and 20 friends the result is -1.
        if (!_dicFriend.ContainsKey(ulId))
        {
            return -4;
        }
        if (!_dicFriendList[EFriendType.BlackName].Contains(ulId))
        {
            return -3;
        }
        if (_dicFriendList[EFriendType.MyFriend].Contains(ulId))
        {
            return -2;
        }
        if (GetFriendCountByType(EFriendType.MyFriend) >= GetFriendNumMax())
        {
            return -1;
        }
        return 0;
    }
    /// <summary>
    /// 删除黑名单
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public bool DeleteBalckName(ulong ulId)
    {
        //检测是否已经为黑名单
        return DeleteFriend(EFriendType.BlackName, ulId);
    }
    /// <summary>
    /// 将黑名单玩家恢复为好友
    /// </summary>
    /// <param name="ulId"></param>
    /// <returns></returns>
    public bool FuHuoBalckName(ulong ulId)
    {
        // Restoring is subject to the friend cap through CheckDeleteBalckName, whereas
        // DeleteBalckName only drops the id from the blacklist.
        if (CheckDeleteBalckName(ulId) < 0)
        {
            return false;
        }
        _dicFriendList[EFriendType.BlackName].Remove(ulId);
        _dicFriendList[EFriendType.MyFriend].Add(ulId);
        _dicFriend[ulId].UpdateFriendType(EFriendType.MyFriend);
        SortFriend(EFriendType.MyFriend);
        SortFriend(EFriendType.BlackName);
        return true;
    }
    #endregion

    #endregion

    #region 获取所有列表
    /// <summary>
    /// 插入到指定列表数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="f"></param>
    private bool addGameFriend(EFriendType type, GameFriend f)
    {
        // Returns false before storing anything when the type has no list (such as Max), so such
        // records never reach _dicFriend.
        if (!_dicFriendList.ContainsKey(type))
        {
            return false;
        }
        if (f._ulId == 0)
        {
            CAppLogPrint.ErrorFormat("Add GameFriend Error --{0}", f._ulId);
        }
        // A record with the same id replaces the stored one, so the newest object serves every
        // list that holds this id.
        if (_dicFriend.ContainsKey(f._ulId))
        {
            _dicFriend[f._ulId] = f;
        }
        else
        {
            _dicFriend.Add(f._ulId, f);
        }
        if (!_dicFriendList[type].Contains(f._ulId))
        {
            // For received applications, a record tagged as blacklisted or an id already on the
            // friend list is stored but not listed, and the method still returns true.
            if (type == EFriendType.RecvApplay && f._ePlayerT == EPlayerType.EPlayer_BlackName)
            {
                CAppLogPrint.InfoFormat("该玩家已拉黑，不接受申请");
            }
            else if (type == EFriendType.RecvApplay && _dicFriendList[EFriendType.MyFriend].Contains(f._ulId))
            {
                CAppLogPrint.InfoFormat("该玩家在好友名单中");
            }
            else
                _dicFriendList[type].Add(f._ulId);
        }
        return true;
    }
    /// <summary>
    /// 根据类型获取列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<GameFriend> GetFriendListByType(EFriendType type) 
    {
        // Builds a new list in the id list's current order; ids without a record appear as null
        // entries. The type must have a list.
        List<GameFriend> list = new List<GameFriend>();
        List<ulong> idlist = _dicFriendList[type];
        if (idlist != null && idlist.Count > 0)
        {
            for (int i = 0; i < idlist.Count; i++)
			{
                list.Add(GetFriendPlayerInfo(idlist[i]));
			}
        }
        return list;
    }
    /// <summary>
    /// 根据类型获取ID列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ulong> GetFriendIDListByType(EFriendType type)
    {
        // Returns the model's own list, not a copy, so changes by the caller alter the model;
        // UpdateZeroTime passes it on as the live friend list.
        List<ulong> list = _dicFriendList[type];
        return list;
    }

    #endregion

    #region 赠送、购买放法
    /// <summary>
    /// 是否有可以领取的体力
    /// </summary>
    /// <returns></returns>
    public bool IsCanLingQu()
    {
        // Scans the friends in sorted order; a single friend with claimable gas is enough for
        // true.
        List<GameFriend> list = GetFriendListByType(EFriendType.MyFriend);
        GameFriend mData = list.Find((GameFriend a) => { return a._eGasStatus == ERequestGas.CanLingQu; });
        return mData != null;
    }
    /// <summary>
    /// 获取可以领取的列表
    /// </summary>
    /// <returns></returns>
    public List<ulong> GetCanLingQuList()
    {
        List<GameFriend> list = GetFriendListByType(EFriendType.MyFriend);
        // Collects ids of friends whose gas status is CanLingQu, in friend list order;
        // CheckFuncNews uses the count as its badge number.
        List<GameFriend> canlingqu = list.FindAll((GameFriend a) => { return a._eGasStatus == ERequestGas.CanLingQu; });
        List<ulong> listId = new List<ulong>();
        foreach (GameFriend data in canlingqu)
        {
            listId.Add(data._ulId);
        }
        return listId;
    }
    /// <summary>
    /// 获取可以帮助的列表
    /// </summary>
    /// <returns></returns>
    public List<ulong> GetCanHelpList()
    {
        List<GameFriend> list = GetFriendListByType(EFriendType.MyFriend);
        // Same scan as GetCanLingQuList, keyed on the help state CanHelp instead.
        List<GameFriend> canhelping = list.FindAll((GameFriend a) => { return a._eHelp == EFriendHelp.CanHelp; });
        List<ulong> listId = new List<ulong>();
        foreach (GameFriend data in canhelping)
        {
            listId.Add(data._ulId);
        }
        return listId;
    }
    /// <summary>
    /// 设置赠送体力状态
    /// </summary>
    /// <param name="eGas"></param>
    /// <param name="friendIds"></param>
    public void SetGasState(ERequestGas eGas, List<ulong> friendIds, int maxCount)
    {
        // A maxCount of -1 means no limit; otherwise the first maxCount ids are walked, counting
        // ids without a record too. For example, maxCount 3 over 5 ids touches at most the first 3.
        int count = 0;
        foreach (ulong id in friendIds)
        {
            GameFriend friend = GetFriendPlayerInfo(id);
            if (friend != null)
            {
                friend.SetGasStatus(eGas);
            }
            if (maxCount != -1)
            {
                // The count check follows the update, so a maxCount of 0 still updates the first
                // id.
                if (++count >= maxCount)
                {
                    break;
                }
            }

        }
        // Re-sorting is needed because Sort ranks friends with claimable gas first.
        SortFriend(EFriendType.MyFriend);
    }
    /// <summary>
    /// 设置帮助状态
    /// </summary>
    /// <param name="eHelp"></param>
    /// <param name="friendIds"></param>
    /// <param name="maxCount"></param>
    public void SetHelpState(EFriendHelp eHelp, List<ulong> friendIds, int maxCount)
    {
        // Same walk as SetGasState, applied to the help state with the same maxCount rule.
        int count = 0;
        foreach (ulong id in friendIds)
        {
            GameFriend friend = GetFriendPlayerInfo(id);
            if (friend != null)
            {
                friend.SetfriendHelp(eHelp);
            }
            if (maxCount != -1)
            {
                if (++count >= maxCount)
                {
                    break;
                }
            }

        }
        // The friend list is re-sorted even though Sort does not read the help state.
        SortFriend(EFriendType.MyFriend);
    }
    /// <summary>
    /// 通过ulid排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int Sort(ulong a, ulong b)
    {
        // Ids with a record sort before ids without one; two ids without records order by
        // descending id, e.g. 9 before 4.
        GameFriend fa = GetFriendPlayerInfo(a);
        GameFriend fb = GetFriendPlayerInfo(b);
        if (fa == null || fb == null)
        {
            if (fa != null)
            {
                return -1;
            }
            if (fb != null)
            {
                return 1;
            }
            return b.CompareTo(a);
        }
        return Sort(fa, fb);
    }
    /// <summary>
    /// 通过自己属性GameFriend排序
    /// </summary>
    /// <param name="fa"></param>
    /// <param name="fb"></param>
    /// <returns></returns>
    private int Sort(GameFriend fa, GameFriend fb)
    {
        // Gas priority applies only when fa is a friend: a friend with claimable gas comes first,
        // otherwise online state decides.
        if (fa._ePlayerT == EPlayerType.EPlayer_Friend)
        {
            if (fa._eGasStatus == ERequestGas.CanLingQu && fb._eGasStatus != ERequestGas.CanLingQu)
            {
                return -1;
            }
            else if (fb._eGasStatus == ERequestGas.CanLingQu && fa._eGasStatus != ERequestGas.CanLingQu)
            {
                return 1;
            }
        }
        // Online state 0 sorts first, equal states fall back to descending id, and otherwise the
        // higher state comes first. Example: states 0, 2 and 5 order as 0, 5, 2; two players in
        // state 2 with ids 10 and 7 order as 10, 7.
        if (fa._uiOnlineState == 0 && fb._uiOnlineState != 0)
        {
            return -1;
        }
        else if (fb._uiOnlineState == 0 && fa._uiOnlineState != 0)
        {
            return 1;
        }
        else if (fa._uiOnlineState == fb._uiOnlineState)
        {
            if (fa._ulId > fb._ulId)
            {
                return -1;
            }
            if (fa._ulId < fb._ulId)
            {
                return 1;
            }
            return 0;
        }
        else if (fa._uiOnlineState > fb._uiOnlineState)
        {
            return -1;
        }
        return 1;
    }
    /// <summary>
    /// 好友列表排序
    /// </summary>
    /// <param name="type"></param>
    public void SortFriend(EFriendType type)
    {
        // The loop only locates the list matching type; RecvApplay is never sorted, so received
        // applications keep arrival order.
        foreach (KeyValuePair<EFriendType, List<ulong>> pair in _dicFriendList)
        {
            if (pair.Key == EFriendType.RecvApplay)
            {
                continue;
            }
            if (pair.Key == type)
            {
                pair.Value.Sort(Sort);
            }
        }
    }

    #endregion
    #region 功能提醒
    /// <summary>
    /// 是否有体力赠送的功能提醒
    /// </summary>
    public override void CheckFuncNews()
    {
        // The Friend badge shows the sum of both counts: a pending application plus 3 claimable
        // gifts gives badges 1, 3 and 4.
        int value = 0;
        base.CheckFuncNews();
        if (bGetNewFriendApply)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.FriendApplay, 1, true);
            ++value;
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.FriendApplay, 0, true);
        }
        List<ulong> list = GetCanLingQuList();
        if (list.Count > 0)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.FriendGetGas, list.Count, true);
            value += list.Count;
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.FriendGetGas, 0, true);
        }
        GlobalUI.ResetFuncNews(EFuncOpen.Friend, value, true);
    }

    #endregion
    #region 临时数据
    /// <summary>
    /// 收到新的好友申请
    /// </summary>
    /// <param name="isnew"></param>
    public void ResetNewFriendApplay(bool isnew)
    {
        // Stores the flag and refreshes the badges at once, so callers need no separate
        // CheckFuncNews call.
        bGetNewFriendApply = isnew;
        this.CheckFuncNews();
    }
    #endregion
    #region 活动相关
    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        // At the daily reset every friend's gas state returns to None and help to CanHelp; passing
        // the list's own Count means no id is cut off by maxCount.
        List<ulong> friendlist = GetFriendIDListByType(EFriendType.MyFriend);
        SetGasState(ERequestGas.None, friendlist, friendlist.Count);
        SetHelpState(EFriendHelp.CanHelp, friendlist, friendlist.Count);
        //刷新UI
        UIFriendPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();
        // The panel is refreshed only if GUIManager returns one.
        if (panel != null)
        {
            panel.Refresh();
        }
    }
    #endregion
}
