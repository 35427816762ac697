/*
 * Keeps the player's level and chapter progress in two LevelManagerBase instances: normalManager,
 * and almaManager for levels that GlobalUI.CheckIsAlamLevel flags. Chapters are instead routed by
 * their eMapType. Most public methods only dispatch, choosing a manager by that id check, by a
 * bool argument, or by the stored bNormalLevel flag, and then forward the call. ClearModelData
 * must have run before InitModelData, since it alone creates the managers. InitModelData then
 * loads table rows into both and rebuilds saved chapters and levels for returning players.
 * CheckFuncNews rolls reward availability into three news flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManagerModel : ModelBase
{
    public int curBalanceStatus;

    /// <summary>
    /// Set together by SetOpenLevelData. CalFocusTableLevelId consumes both once and then clears
    /// them.
    /// </summary>
    bool bIsHaveNewLevelOpen = false;
    /// <summary>
    /// 开启的关卡index列表
    /// </summary>
    List<int> listOpenLevelList = null;

    /// <summary>
    /// The last focused table id. SetFocusLevelId sets it to 0 when focus is cleared with an id
    /// below 1.
    /// </summary>
    int curFocusId;

    #region public And Get And Set
    public LevelManagerBase normalManager { get; private set; }
    public LevelManagerBase almaManager { get; private set; }
    /// <summary>
    /// Picks the manager for calls without an explicit flag. It is true after ClearModelData and
    /// changed by SetIsNormalLevel, EnterBestLevel and SetFocusLevelId.
    /// </summary>
    public bool bNormalLevel { get; private set; }

    /// <summary>
    /// True only when a saved level matches the NewPlayerDays constant during LoadModelDBData.
    /// </summary>
    public bool isNewPlayerDays { get; private set; }

    #region Override BaseModel
    /// <summary>
    /// 需要关联那些DB模块。
    /// </summary>
    /// <returns></returns>
    public override EModuleDB_Type[] GetLocalNet()
    {
        // These two DB modules are the ones read back in LoadModelDBData.
        EModuleDB_Type[] dbList = new EModuleDB_Type[2]
        {
            EModuleDB_Type.InstanceDB,
            EModuleDB_Type.Chapter,
        };
        return dbList;
    }

    /// <summary>
    ///模型数据初始化
    ///bIsFresh代表是否是新玩家或者一个非常老的玩家，即进度非常的少。
    /// </summary>
    public override void InitModelData(bool bIsFresh)
    {
        CAppLogPrint.InfoFormat("LevelManagerModel InitModelData--bIsFresh:{0}", bIsFresh);
        // Table rows are registered before any saved data. normalManager.FirstInitDB runs for
        // fresh and returning players alike, but almaManager's does not.
        initTable();
        normalManager.FirstInitDB();
        if (bIsFresh)
        {
            //新手、老手数据初始化
            FirstInitDB();
        }
        else
        {
            //加载数据
            LoadModelDBData();
        }
    }

    /// <summary>
    /// 初始化数据为0
    /// </summary>
    public override void ClearModelData()
    {
        // New manager instances discard all previous progress, including focus and current ids.
        normalManager = new NormalLevelManager();
        almaManager = new AlmaLevelManager();
        bIsHaveNewLevelOpen = false;
        listOpenLevelList = null;
        bNormalLevel = true;
    }

    protected override void LoadModelDBData()
    {
        List<ulong> chapterList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Chapter);
        if (chapterList != null && chapterList.Count > 0)
        {
            CAppLogPrint.InfoFormat("Chapter DB--count:{0}info:{1}", chapterList.Count, ExtendString.MakeListStr(chapterList));
            LevelChapter chapter = null;
            for (int i = 0, length = chapterList.Count; i < length; ++i)
            {
                chapter = new LevelChapter();
                chapter.LoadFromDB(chapterList[i]);

                // Chapters are routed by their stored map type: AlamLevel goes to almaManager and
                // every other type to normalManager.
                if (chapter.eMapType == EMapType.AlamLevel)
                {
                    almaManager.AddChapter(chapter);
                }
                else
                {
                    normalManager.AddChapter(chapter);
                }
            }

        }

        // Reset before the scan so the flag reflects only the levels loaded now.
        isNewPlayerDays = false;
        int rightItemNameId = TableInit.ConstantData.GetIntConstantById(EConstant_ID.NewPlayerDays);
        List<ulong> levelList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.InstanceDB);

        if (levelList != null && levelList.Count > 0)
        {
            CAppLogPrint.InfoFormat("InstanceDB DB--count:{0}info:{1}", levelList.Count, ExtendString.MakeListStr(levelList));
            GameLevel level = null;
            for (int i = 0, length = levelList.Count; i < length; ++i)
            {
                level = new GameLevel();
                level.LoadFromDB(levelList[i]);
                // Levels, unlike chapters, are routed by their table id.
                if (GlobalUI.CheckIsAlamLevel(level._iLevelTableId))
                {
                    almaManager.AddLevel(level);
                }
                else
                {
                    normalManager.AddLevel(level);
                }

                if (level._iLevelTableId == rightItemNameId)
                {
                    isNewPlayerDays = true;
                }
            }
        }
        // Current level ids are computed only after every level is added. Only the normal manager
        // checks whether alma levels open.
        almaManager.CalCurLevelId();
        normalManager.CalCurLevelId();
        normalManager.CheckIsOpenAlam();
    }


    /// <summary>
    /// 每日定时重置恢复时间判定，只处理限时相关数据的处理
    /// 不要去重置次数.只重置时间
    /// </summary>
    /// <param name="iType">
    /// 1每分钟
    /// 2每小时
    /// </param>
    public override void Reset_Time(int iType)
    {

    }

    public override void TimingSave()
    {
        normalManager.TimingSave();
        almaManager.TimingSave();
    }

    protected override void FirstInitDB()
    {
    }

    #endregion

    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        if (!isSyncData)
            return;
        CalChapterStarCount();
        // Each flag is set to 1 when rewards are claimable and 0 otherwise. TotalLevel is 1 when
        // either side has one.
        bool normal = normalManager.CheckCanReward();
        if (normal)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NormalLevel, 1, false);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NormalLevel, 0, false);
        }
        // Goes through the AlamLevel property, so the AlmaLevelManager-typed CheckCanReward is
        // used.
        bool alam = AlamLevel.CheckCanReward();
        if (alam)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.AlamLevel, 1, false);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.AlamLevel, 0, false);
        }
        if (normal || alam)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.TotalLevel, 1, false);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.TotalLevel, 0, false);
        }
    }

    public bool IsUnLock(int levelId)
    {
        bool alam = GlobalUI.CheckIsAlamLevel(levelId);
        if (alam)
        {
            return almaManager.IsUnLock(levelId);
        }
        else
        {
            return normalManager.IsUnLock(levelId);
        }
    }

    public int GetCurMaxLevel()
    {
        // Always reports the normal manager's maximum, never the alma one.
        return normalManager.iCurMaxLevelId;
    }

    #region manager api for window..
    /// <param name="state">true表示普通关卡</param>
    public void SetIsNormalLevel(bool state)
    {
        bNormalLevel = state;
    }

    public int GetChapterTotal()
    {
        // Depends on the last value of bNormalLevel, not on any argument.
        if (bNormalLevel)
        {
            return normalManager.iChapterTotal;
        }
        return almaManager.iChapterTotal;
    }

    public List<Table_LevelData> GetAllLevelByChapterNum(int chapterNo, EMapType mapType)
    {
        if (mapType == EMapType.NormalLevel)
        {
            return normalManager.GetAllLevelByChapterNum(chapterNo);
        }
        return almaManager.GetAllLevelByChapterNum(chapterNo);
    }

    public bool CheckIsLockState(bool bNormal)
    {
        if (bNormal)
        {
            // Checks the lock state at the manager's current maximum level.
            return normalManager.CheckIsLockState(normalManager.iCurMaxLevelId);
        }
        return almaManager.CheckIsLockState(almaManager.iCurMaxLevelId);
    }

    public bool CheckIsLockState(bool bNormal,int levelId)
    {
        if (bNormal)
        {
           return normalManager.CheckIsLockState(levelId);
        }
        return almaManager.CheckIsLockState(levelId);
    }

    /// <summary>
    /// 开启关卡
    /// </summary>
    /// <param name="listTableid"></param>
    /// <returns></returns>
    public bool OpenLevel(List<int> listTableid)
    {
        // The result reflects only the last id processed. For example, [101 opens, 102 fails]
        // returns false. A null or empty list returns false.
        bool ret = false;
        if (listTableid == null || listTableid.Count < 1)
        {
            return ret;
        }

        foreach (int iTableId in listTableid)
        {
            if (GlobalUI.CheckIsAlamLevel(iTableId))
            {
                ret = almaManager.OpenLevel(iTableId);
            }
            else
            {
                ret = normalManager.OpenLevel(iTableId);
            }
            if (!ret) continue;
        }
        return ret;
    }

    public void CalFocusTableLevelId()
    {
        // Does nothing unless SetOpenLevelData flagged new levels. Each listed id then updates its
        // own manager's focus.
        if (!bIsHaveNewLevelOpen)
            return;

        foreach (int tmp in listOpenLevelList)
        {
            if (GlobalUI.CheckIsAlamLevel(tmp))
            {
                almaManager.CalFocusTableLevelId(tmp);

            }
            else
            {
                normalManager.CalFocusTableLevelId(tmp);
            }
        }

        bIsHaveNewLevelOpen = false;
        listOpenLevelList = null;
    }

    public void SetOpenLevelData(bool bRet, List<int> listTmp)
    {
        bIsHaveNewLevelOpen = bRet;
        listOpenLevelList = listTmp;
    }

    public int GetChapterOpenCount(EMapType mapType)
    {
        if (mapType == EMapType.NormalLevel)
        {
            return normalManager.GetChapterOpenCount();
        }
        return almaManager.GetChapterOpenCount();
    }

    /// <summary>
    /// 获得当前关卡地图ID
    /// </summary>
    /// <param name="normal"></param>
    /// <returns></returns>
    public int GetFocusTableLevelId(bool normal)
    {
        if (normal)
        {
            return normalManager.GetFocusTableLevelId();
        }
        return almaManager.GetFocusTableLevelId();
    }
    #endregion

    /// <summary>
    /// 进入最佳关卡
    /// </summary>
    public void EnterBestLevel(bool bNormal)
    {
        // Also switches bNormalLevel to the chosen side. EnterBestBossLevel below leaves it
        // unchanged.
        bNormalLevel = bNormal;
        if (bNormal)
        {
            normalManager.EnterBestLevel();
        }
        else
        {
            almaManager.EnterBestLevel();
        }
    }

    public int GetBestLevelId(bool bNormal)
    {
        if (bNormal)
        {
            return normalManager.GetBestLevelId();
        }
        return almaManager.GetBestLevelId();
    }
    /// <summary>
    /// 进入最有关卡的boss关
    /// </summary>
    public void EnterBestBossLevel(bool bNormal)
    {
        if (bNormal)
        {
            normalManager.EnterBestBossLevel();
        }
        else
        {
            almaManager.EnterBestBossLevel();
        }
    }

    /// <summary>
    /// 计算所有副本奖励星星数
    /// </summary>
    /// <returns></returns>
    public int CalChapterStarCount()
    {
        int curCount = 0;
        curCount += normalManager.CalChapterStarCount();
        curCount += almaManager.CalChapterStarCount();
        return curCount;
    }

    public LevelChapter GetChapterInfo(int iChapterId)
    {
        // Uses bNormalLevel. The two-argument overload lets callers such as the chapter reward
        // reply pick the side explicitly.
        if (bNormalLevel)
        {
            return normalManager.GetChapterInfo(iChapterId);
        }
        return almaManager.GetChapterInfo(iChapterId);
    }

    public LevelChapter GetChapterInfo(int iChapterId, bool bNormal)
    {
        if (bNormal)
        {
            return normalManager.GetChapterInfo(iChapterId);
        }
        return almaManager.GetChapterInfo(iChapterId);
    }

    /// <summary>
    /// 检查是否满足领取状态
    /// </summary>
    /// <param name="iChapterId"></param>
    /// <returns></returns>
    public bool CheckCanReward(int iChapterId, bool bLeft)
    {
        // Depends on bNormalLevel to pick which manager's chapter is checked.
        if (bNormalLevel)
        {
            return normalManager.CheckCanReward(iChapterId, bLeft);
        }

        return almaManager.CheckCanReward(iChapterId, bLeft);

    }

    /// <summary>
    /// 当前要挑战的BOSS关卡
    /// </summary>
    /// <param name="iLevelTableId"></param>
    /// <returns></returns>
    public int GetCurrentBossLevelId(int iLevelTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iLevelTableId))
        {
            return almaManager.GetCurrentBossLevelId(iLevelTableId);
        }
        else
        {
            return normalManager.GetCurrentBossLevelId(iLevelTableId);
        }
    }

    public bool CheckIsLastBossLevel(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckIsLastBossLevel(iTableId);
        }
        else
        {
            return normalManager.CheckIsLastBossLevel(iTableId);
        }
    }

    public int CheckBossLevelIndex(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckBossLevelIndex(iTableId);
        }
        else
        {
            return normalManager.CheckBossLevelIndex(iTableId);
        }
    }

    public GameLevel GetGameLevelByTableId(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.GetGameLevelByTableId(iTableId);
        }
        else
        {
            return normalManager.GetGameLevelByTableId(iTableId);
        }
    }

    /// <summary>
    /// 检查是否是最大等级
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public bool CheckIsMaxLevel(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckIsMaxLevel(iTableId);
        }
        else
        {
            return normalManager.CheckIsMaxLevel(iTableId);
        }
    }

    public bool CheckIsOpenByLevelId(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckIsOpenByLevelId(iTableId);
        }
        else
        {
            return normalManager.CheckIsOpenByLevelId(iTableId);
        }
    }

    public bool CheckIsFocusLevel(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckIsFocusLevel(iTableId);
        }
        else
        {
            return normalManager.CheckIsFocusLevel(iTableId);
        }
    }

    public bool CheckLevelIsLastBossLevel(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            return almaManager.CheckLevelIsLastBossLevel(iTableId);
        }
        else
        {
            return normalManager.CheckLevelIsLastBossLevel(iTableId);
        }
    }

    public void SetFocusLevelId(int iTableId)
    {
        // An id below 1 clears focus in both managers and resets curFocusId. For example, 0 leaves
        // no focused level on either side.
        if (iTableId < 1)
        {
            if (curFocusId > 0)
            {
                curFocusId = 0;
            }
            almaManager.SetFocusLevelId(iTableId);
            normalManager.SetFocusLevelId(iTableId);
            return;
        }
        curFocusId = iTableId;
        // A positive id also switches bNormalLevel to the side the level belongs to, so later
        // flag-based calls follow the focus.
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            SetIsNormalLevel(false);
            almaManager.SetFocusLevelId(iTableId);
        }
        else
        {
            SetIsNormalLevel(true);
            normalManager.SetFocusLevelId(iTableId);
        }
    }

    public void SetCurLevelId(int iTableId)
    {
        if (GlobalUI.CheckIsAlamLevel(iTableId))
        {
            almaManager.SetCurLevelId(iTableId);
        }
        else
        {
            normalManager.SetCurLevelId(iTableId);
        }
    }

    public bool CheckChapterIsOpen(int chapterNo, bool bNormal)
    {
        if (bNormal)
        {
            return normalManager.CheckChapterIsOpen(chapterNo);
        }
        return almaManager.CheckChapterIsOpen(chapterNo);
    }

    /// <summary>
    /// 解锁要跳转的副本
    /// </summary>
    /// <param name="state"></param>
    public void UnLockLevelChapter(bool state)
    {
        // True moves the normal manager's current level to its maximum; false does the same for
        // the alma manager.
        if (state)
        {
            normalManager.SetCurLevelId(normalManager.iCurMaxLevelId);
        }
        else
        {
            almaManager.SetCurLevelId(almaManager.iCurMaxLevelId);
        }
    }

    #region alam
    public AlmaLevelManager AlamLevel
    {
        get
        {
            // ClearModelData always assigns an AlmaLevelManager, so this cast returns that
            // instance once managers exist.
            return almaManager as AlmaLevelManager;
        }
    }
    #endregion
    #endregion

    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        // The daily reset is forwarded to both managers after the base handling.
        normalManager.UpdateZeroTime();
        almaManager.UpdateZeroTime();
    }


    #region private use functions
    void initTable()
    {
        // Every level table row is sorted into a manager by CheckIsAlamLevel on its level id, the
        // same test used for saved levels.
        var allItems = TableInit.LevelData.GetAllLevelData();

        foreach (Table_LevelData item in allItems)
        {
            if (GlobalUI.CheckIsAlamLevel(item._iLevelId))
            {
                almaManager.AddLevelTable(item);
            }
            else
            {
                normalManager.AddLevelTable(item);
            }
        }
    }
    #endregion
}
