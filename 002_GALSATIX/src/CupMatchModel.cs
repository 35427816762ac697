/*
 * Holds every cup from the Torphy table as a GameCup keyed by table id, plus listCupId, the
 * ordered ids of cups whose IsShow() is true. InitModelData rebuilds the cups from the table, then
 * on a normal start restores each stored cup from the CupMatch database list. The collections
 * exist only after ClearModelData, so it must run before InitModelData. UpdateZeroTime rebuilds
 * listCupId from the dictionary to drop hidden cups, SortTorphy reorders it by cup state for
 * display, and GetLocalNet names CupMatch as this model's module for server data checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖杯数据模型(TCupMatch)
/// </summary>
public class CupMatchModel : ModelBase
{
    /// <summary>
    /// 前端显示的杯赛ID列表
    /// </summary>
    public List<Int32> listCupId
    {
        get;
        private set;
    }

    /// <summary>
    /// 杯赛数据
    /// </summary>
    private Dictionary<int, GameCup> dicCupMatch
    {
        get;
        set;
    }

    /// <summary>
    /// 当前排名数据
    /// </summary>
    public GameCup curTorphy;

    #region implement abstract inherited interface
    /// <summary>
    /// 获取模块数据 服务器数据总和
    /// </summary>
    /// <returns></returns>
    public override EModuleDB_Type[] GetLocalNet()
    {
        // CommonControl sends this model's data under the enum name as its JSON key.
        EModuleDB_Type[] res = new EModuleDB_Type[] { EModuleDB_Type.CupMatch };
        return res;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="bIsFresh">true数据库不存才初始化</param>
    public override void InitModelData(bool bIsFresh)
    {
        // Both a fresh start and a normal start fill dicCupMatch from the cup table.
        InitTable();
        if (bIsFresh)
        {
            //第一次初始化数据库
            FirstInitDB();
        }
        else
        {
            //载入数据库数据
            LoadModelDBData();
        }
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override void ClearModelData()
    {
        listCupId = new List<int>();
        dicCupMatch = new Dictionary<int, GameCup>();
    }

    /// <summary>
    /// 第一次初始化数据库
    /// </summary>
    protected override void FirstInitDB()
    {
    }

    /// <summary>
    /// 载入数据库数据
    /// </summary>
    protected override void LoadModelDBData()
    {
        // Stored ids are table ids kept as ulong; the cast to int picks the cup, and ids with no
        // cup log an error in GetCupById and are skipped.
        List<ulong> listDB = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.CupMatch);
        if (listDB != null)
        {
            GameCup cup = null;
            foreach (ulong dbId in listDB)
            {
                cup = GetCupById((int)dbId);
                if (cup != null)
                {
                    cup.LoadFromDB(dbId);
                }
            }
        }
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }
    #endregion

    #region public 
    /// <summary>
    /// 根据ID获取杯赛数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameCup GetCupById(int id)
    {
        // A missing id logs an error and returns null, so callers check for null before use.
        if (dicCupMatch.ContainsKey(id))
        {
            return dicCupMatch[id];
        }
        CAppLogPrint.ErrorFormat("杯赛不存在 Id : {0}",id);
        return null;
    }

    /// <summary>
    /// 添加杯赛数据
    /// </summary>
    /// <param name="cup"></param>
    /// <returns></returns>
    public bool AddGameCup(GameCup cup)
    {
        // An existing id is removed from both collections first, so a repeated table id never
        // appears twice in listCupId; the new cup is appended at the end only if visible.
        if (dicCupMatch.ContainsKey(cup.tableId))
        {
            dicCupMatch.Remove(cup.tableId);
            listCupId.Remove(cup.tableId);
        }
        dicCupMatch.Add(cup.tableId, cup);
        //排除超时的
        if (cup.IsShow())
        {
            listCupId.Add(cup.tableId);
        }
        return true;
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void SortTorphy()
    {
        // Five buckets set the display order: Process, then Finish or WaitRank, then Received,
        // then EndNoPlay, then NoStart, each keeping the previous relative order; for example ids
        // 3 (NoStart), 1 (Process) and 2 (Received) become 1, 2, 3.
        List<int> listOne = new List<int>();
        List<int> listTwo = new List<int>();
        List<int> listThree = new List<int>();
        List<int> listFour = new List<int>();
        List<int> listFive = new List<int>();

        foreach (int data in listCupId)
        {
            GameCup cup = GetCupById(data);
            if (cup != null)
            {
                switch (cup.eCupState)
                {
                    case ECupState.Process:
                        listOne.Add(data);
                        break;
                    case ECupState.Finish:
                    case ECupState.WaitRank:
                        listTwo.Add(data);
                        break;
                    case ECupState.Received:
                        listThree.Add(data);
                        break;
                    case ECupState.EndNoPlay:
                        listFour.Add(data);
                        break;
                    case ECupState.NoStart:
                        listFive.Add(data);
                        break;
                }
            }
        }
        // A cup in any state outside the five cases, or an id GetCupById cannot find, is left out
        // of the rebuilt list.
        listCupId.Clear();
        listCupId.AddRange(listOne);
        listCupId.AddRange(listTwo);
        listCupId.AddRange(listThree);
        listCupId.AddRange(listFour);
        listCupId.AddRange(listFive);
    }
    #endregion

    #region private Fuction
    /// <summary>
    /// 更新时间,检测过期。
    /// </summary>
    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        // The list is rebuilt in dictionary order, so any earlier SortTorphy order is lost until
        // it is called again.
        listCupId.Clear();
        foreach (var _temp in dicCupMatch)
        {
            //排除超时的
            if (_temp.Value.IsShow())
            {
                listCupId.Add(_temp.Value.tableId);
            }
        }
    }

    /// <summary>
    /// 初始化奖杯数据
    /// </summary>
    void InitTable()
    {
        //类型杯赛
        GameCup info = null;
        // Each table row becomes a new GameCup through AddGameCup, so rerunning this replaces
        // older cup objects with fresh ones that hold no DB data yet.
        foreach (var kv in TableInit.Torphy.GetAll())
        {
            info = new GameCup(kv.Value);
            AddGameCup(info);
        }
    }
    #endregion

}
