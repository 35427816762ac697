/*
 * Tracks per-map level progress: table rows grouped by chapter, created GameLevel objects keyed by
 * table id and by chapter, and a LevelChapter reward record per chapter. Level ids map to chapters
 * through TableInit.LevelData.GetChapterByLevelId. A chapter counts as locked when the player's
 * grade is below the MapGroup unlock level for the subclass's mapType. Creating or adding a level
 * registers it in both level dictionaries through setGameLevel, raises iCurMaxLevelId for levels
 * other than Asset and PVP, and may create the chapter record. UI queries then read the focus,
 * current and maximum ids and the reward flags, while NormalLevelManager supplies the normal map's
 * first-time setup, opening and lock rules.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Subclasses must set mapType in their constructor, because CheckIsLock and the base
/// CheckIsLockState look up MapGroup rows by it.
/// </summary>
public abstract class LevelManagerBase
{
    /// <summary>
    /// Keyed by level table id, and holds every GameLevel passed through setGameLevel. The same
    /// instances are also stored in dicChapterLevel.
    /// </summary>
    protected Dictionary<int, GameLevel> dicLevel;
    /// <summary>
    /// Keyed by chapter id. Filled by AddChapter and checkNewChapterOpen, and its keys decide
    /// CheckChapterIsOpen in NormalLevelManager.
    /// </summary>
    protected Dictionary<int, LevelChapter> dicChapterReward;
    /// <summary>
    /// Rows are appended in AddLevelTable call order, and GetCurChapterLastLevel takes the last
    /// element, so load order decides which row counts as a chapter's last level.
    /// </summary>
    protected Dictionary<int, List<Table_LevelData>> dicTblLevelData;//关卡数据表
    //关卡类型--->关卡列表
    protected Dictionary<int, Dictionary<int, GameLevel>> dicChapterLevel;
    protected EMapType mapType;

    /// <summary>
    /// 章节总数
    /// </summary>
    public int iChapterTotal { get; protected set; }
    /// <summary>
    /// 当前有权限打开的最大关卡id
    /// </summary>
    public int iCurMaxLevelId { get; protected set; }
    /// <summary>
    /// 当前打开界面显示的关卡id
    /// </summary>
    public int iCurLevelId { get; protected set; }
    /// <summary>
    /// 关注的关卡id 一般用于进入boss关卡
    /// </summary>
    public int iFocusLevelId { get; protected set; }
    protected LevelManagerModel levelModel { get; private set; }
    protected PlayerAttriModel playerModel { get; private set; }
    public LevelManagerBase()
    {
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        dicLevel = new Dictionary<int, GameLevel>();
        dicChapterReward = new Dictionary<int, LevelChapter>();
        dicTblLevelData = new Dictionary<int, List<Table_LevelData>>();
        dicChapterLevel = new Dictionary<int, Dictionary<int, GameLevel>>();
    }

    /// <summary>
    /// Returns false for ids that were never created, and for finished levels holding zero or fewer
    /// stars. Open levels count as unlocked even with no stars.
    /// </summary>
    public bool IsUnLock(int levelId)
    {
        if(!dicLevel.ContainsKey(levelId))
            return false;
        GameLevel level = dicLevel[levelId];
        if (level._eLevelStatus == ENUM_LevelStatus.Finish && level._iCurStarNum <= 0)
            return false;
        return true;
    }

    //获得当前有权限的章节数据
    public abstract void CalCurLevelId();
    //第一次初始化数据
    public abstract void FirstInitDB();
    //取所有关卡的数据并存储
    public void AddLevelTable(Table_LevelData tmp)
    {
        List<Table_LevelData> tableList = null;
        // iChapterTotal ends as the largest chapter number seen, not the number of distinct
        // chapters. For example, rows from chapters 1 and 3 give 3.
        int iChapterNum = TableInit.LevelData.GetChapterByLevelId(tmp._iLevelId);
        if (iChapterNum > iChapterTotal)
            iChapterTotal = iChapterNum;
        // A chapter's list is created only together with its first row, so no stored list is ever
        // empty.
        if (!dicTblLevelData.ContainsKey(iChapterNum))
        {
            tableList = new List<Table_LevelData>();
            dicTblLevelData.Add(iChapterNum, tableList);
        }
        else dicTblLevelData.TryGetValue(iChapterNum, out tableList);
        tableList.Add(tmp);
    }

    /// <summary>
    /// A later record for the same chapter id replaces the earlier one.
    /// </summary>
    public void AddChapter(LevelChapter chapter)
    {
        int iKey = chapter._iChapterId;
        if(dicChapterReward.ContainsKey(iKey))
            dicChapterReward[iKey] = chapter;
        else dicChapterReward.Add(iKey, chapter);
    }

    public void AddLevel(GameLevel level)
    {
        // Registration happens before the type check, so Asset and PVP levels are stored as well,
        // but they leave the maximum id and chapter records untouched.
        setGameLevel(level);
        if (level.GetLevelType() == ELevelType.Level_Asset || level.GetLevelType() == ELevelType.Level_PVP)
        {
            //特殊关卡被引导打开后需要存储,不需要做最大值和是否打开章节判断
        }
        else
        {
            int iLevelId = level._iLevelTableId;
            if (level.GetLevelType() == ELevelType.Level_Boss)//Boss关特殊处理,界面做查找处理 
            {
                // finishChapter calls SetFinishChapter on what GetChapterInfo returns, so a
                // LevelChapter for this chapter must already be present in dicChapterReward.
                finishChapter(level);
            }
            if (iLevelId > iCurMaxLevelId)
                iCurMaxLevelId = iLevelId;
            // Ensures a reward record exists for the level's chapter. Records are only ever added
            // here, never removed.
            checkNewChapterOpen(iLevelId);
        }
    }

    public abstract bool CheckChapterIsOpen(int chapterNo);

    public abstract bool OpenLevel(int id);

    public abstract void CalFocusTableLevelId(int id);

    /// <summary>
    /// Saves every stored level and skips null entries.
    /// </summary>
    public void TimingSave()
    {
        foreach (KeyValuePair<int, GameLevel> kv in dicLevel)
        {
            if (kv.Value == null) continue;
            kv.Value.SaveData();
        }
    }

    /// <summary>
    /// 界面查询请求接口
    /// </summary>
    /// <param name="chapterNo"></param>
    /// <returns></returns>
    public List<Table_LevelData> GetAllLevelByChapterNum(int chapterNo)
    {
        if (!dicTblLevelData.ContainsKey(chapterNo))
            return null;
        return dicTblLevelData[chapterNo];
    }

    //通过iLevelTableId(章节未解锁:默认替换boss出来)
    public int GetCurrentBossLevelId(int iLevelTableId)
    {
        GameLevel level = GetGameLevelByTableId(iLevelTableId);
        if (level == null)
            return iLevelTableId;

        if (level.GetLevelType() != ELevelType.Level_Boss)
            return iLevelTableId;
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iLevelTableId);
        if (dicChapterLevel.ContainsKey(iChapter))
        {
            int iResLevelId = 0;
            Dictionary<int, GameLevel> dicListLeve = null;
            dicChapterLevel.TryGetValue(iChapter, out dicListLeve);
            foreach (KeyValuePair<int, GameLevel> kv in dicListLeve)
            {
                GameLevel gameLevel = GetGameLevelByTableId(kv.Key);
                if (gameLevel == null) continue;
                if (gameLevel.GetLevelType() != ELevelType.Level_Boss) continue;
                if (kv.Key > iLevelTableId)
                    iResLevelId = kv.Key;
            }
            if (iResLevelId != 0)
                iLevelTableId = iResLevelId;
        }
        return iLevelTableId;
    }

    //检测关卡当前最后可挑战的关卡列表(针对Boss)
    public bool CheckIsLastBossLevel(int iTableId)
    {
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iTableId);
        int iResLevelId = 0;
        if (dicTblLevelData.ContainsKey(iChapter))
        {
            List<Table_LevelData> liste = dicTblLevelData[iChapter];
            foreach (Table_LevelData tableLevelData in liste)
            {
                if (tableLevelData._eLevelType != ELevelType.Level_Boss) continue;
                if (tableLevelData._iLevelId > iResLevelId)
                    iResLevelId = tableLevelData._iLevelId;
            }
        }
        if (iTableId == iResLevelId)
            return true;
        return false;
    }

    //检测Boss关卡的index
    public int CheckBossLevelIndex(int iTableId)
    {
        int iResLevelId = 0;
        GameLevel gameLevelCur = GetGameLevelByTableId(iTableId);
        if (gameLevelCur == null || gameLevelCur.GetLevelType() != ELevelType.Level_Boss)
            return 1;
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iTableId);
        if (dicChapterLevel.ContainsKey(iChapter))
        {
            Dictionary<int, GameLevel> dicListLeve = null;
            dicChapterLevel.TryGetValue(iChapter, out dicListLeve);
            foreach (KeyValuePair<int, GameLevel> kv in dicListLeve)
            {
                GameLevel gameLevel = GetGameLevelByTableId(kv.Key);
                if (gameLevel == null || gameLevel.GetLevelType() != ELevelType.Level_Boss) continue;
                iResLevelId++;
            }
        }
        return iResLevelId;
    }

    public GameLevel GetGameLevelByTableId(int id)
    {
        if (dicLevel.ContainsKey(id))
            return dicLevel[id];
        return null;
    }

    /// <summary>
    /// The two ids checked first return true as soon as they are finished. The fallback expects a
    /// GameLevel for iCurMaxLevelId to exist. It returns false while that level is still Open, and
    /// otherwise true only when the input equals iCurMaxLevelId.
    /// </summary>
    public bool CheckIsMaxLevel(int iTableId)
    {
        GameLevel level = null;
        if (iTableId == 10010002) 
        {
            level = GetGameLevelByTableId(iTableId);
            if (level != null && level._eLevelStatus == ENUM_LevelStatus.Finish)
                return true;
        }

        if (iTableId == 10010003)
        {
            level = GetGameLevelByTableId(iTableId);
            if (level != null && level._eLevelStatus == ENUM_LevelStatus.Finish)
                return true;
        }
        level = GetGameLevelByTableId(iCurMaxLevelId);
        if (level._eLevelStatus == ENUM_LevelStatus.Open)
            return false;
        if (iCurMaxLevelId == iTableId)
            return true;
        return false;
    }

    public bool CheckIsOpenByLevelId(int iLevelTableId)
    {
        // A locked chapter wins over existence, so a created level in a chapter the player's grade
        // cannot reach reports closed.
        bool bResult = CheckIsLockState(iLevelTableId);
        if (bResult)
            return false;
        return dicLevel.ContainsKey(iLevelTableId);
    }

    public bool CheckIsFocusLevel(int iLevelTableId)
    {
        if (iLevelTableId == iFocusLevelId)
            return true;
        return false;
    }

    /// <summary>
    /// Compares against every table row of the chapter, whatever its type, and returns true when
    /// none has a larger id. The chapter must already have rows from AddLevelTable, because the
    /// dictionary indexer throws for a missing key. Ids of 0 or below return false.
    /// </summary>
    public bool CheckLevelIsLastBossLevel(int iLevelTableId)
    {
        bool bResult = true;
        if (iLevelTableId <= 0) return false;
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iLevelTableId);
        List<Table_LevelData> listLevelAll = dicTblLevelData[iChapter];
        if (listLevelAll == null || listLevelAll.Count <= 0)
            return bResult;
        foreach (Table_LevelData tableLevelData in listLevelAll)
        {
            if (tableLevelData._iLevelId > iLevelTableId)
                return false;
        }
        return bResult;
    }

    //检测关卡当前打开的和通关的最后一关
    public int GetFocusTableLevelId()
    {
        if (iFocusLevelId > 1)
            return iFocusLevelId;
        if (iCurLevelId > 1)
            return iCurLevelId;
        if (CheckIsLockState(iCurMaxLevelId))
        {
            int iChapterNo = TableInit.LevelData.GetChapterByLevelId(iCurMaxLevelId);
            return GetCurChapterLastLevel(iChapterNo - 1);
        }
        return iCurMaxLevelId;
    }
    //检测开启的章节数(用于外传章节打开数量检测)
    public int GetChapterOpenCount()
    {
        if (dicChapterLevel.Count <= 0)
            return 1;
        return dicChapterLevel.Count;
    }

    public void SetFocusLevelId(int iLevelId)
    {
        iFocusLevelId = iLevelId;
    }

    public void SetCurLevelId(int iLevelId)
    {
        // Requests for levels in a locked chapter are ignored, and the previous current id stays.
        if (!CheckIsLockState(iLevelId))
            iCurLevelId = iLevelId;
    }

    //打开最好的那一关
    public void EnterBestLevel()
    {
        int iResultId = 0;
        foreach (KeyValuePair<int, GameLevel> kv in dicLevel)
        {
            GameLevel gameLevel = kv.Value;
            if (gameLevel.GetLevelType() == ELevelType.Level_Asset || gameLevel.GetLevelType() == ELevelType.Level_PVP) continue;
            if (kv.Key > iResultId && !CheckIsLockState(kv.Key))
                iResultId = kv.Key;
        }

        SetFocusLevelId(iResultId);
        Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>();
    }

    /// <summary>
    /// Same selection as EnterBestLevel, but without the lock check, and it only returns the id.
    /// </summary>
    public int GetBestLevelId()
    {
        int iResultId = 0;
        foreach (KeyValuePair<int, GameLevel> kv in dicLevel)
        {
            GameLevel gameLevel = kv.Value;
            if (gameLevel.GetLevelType() == ELevelType.Level_Asset || gameLevel.GetLevelType() == ELevelType.Level_PVP) continue;
            if (kv.Key > iResultId)
                iResultId = kv.Key;
        }
        return iResultId;
    }
    //打开最好的Boss那一关卡
    public void EnterBestBossLevel()
    {
        int iResultId = 0;
        foreach (KeyValuePair<int, GameLevel> kv in dicLevel)
        {
            GameLevel gameLevel = kv.Value;
            if (gameLevel.GetLevelType() != ELevelType.Level_Boss) continue;
            if (kv.Key > iResultId)
                iResultId = kv.Key;
        }

        if (iResultId == 0)
        {
            EnterBestLevel();
            return;
        }

        SetFocusLevelId(iResultId);
        Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>();
    }

    //计算章节总星数
    public int CalChapterStarCount()
    {
        int iResCount = 0;
        foreach (KeyValuePair<int, LevelChapter> kv in dicChapterReward)
        {
            if (dicChapterLevel.ContainsKey(kv.Key))
                 iResCount = iResCount + kv.Value.CalStarCount(dicChapterLevel[kv.Key]);
        }
        return iResCount;
    }

    //取得章节
    public LevelChapter GetChapterInfo(int iChapterId)
    {
        if (dicChapterReward.ContainsKey(iChapterId))
            return dicChapterReward[iChapterId];
        CAppLogPrint.InfoFormat("该章节未解锁成功: " + iChapterId);
        return null;
    } 

    //检测是否有宝箱未领取(领取章节宝箱)
    public bool CheckCanReward()
    {
        bool bResult = false;
        foreach (KeyValuePair<int, LevelChapter> kv in dicChapterReward)
        {
            if (CheckIsLock(kv.Key))
                continue;
            if (kv.Value.bCanReward)
            {
                bResult = kv.Value.bCanReward;
                break;
            }
        }

        if (dicLevel != null)
        {
            foreach (GameLevel gameLevel in dicLevel.Values)
            {
                if (gameLevel == null) continue;
                if (gameLevel._tableLevelData == null) continue;
                if (gameLevel._tableLevelData._eLevelType == ELevelType.Level_Boss 
                    && gameLevel._eLevelStatus == ENUM_LevelStatus.Open
                    && !gameLevel.isRewarded)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }
    //检测左右是否有宝箱未领取(领取章节宝箱)
    public bool CheckCanReward(int iChapterId,bool bLeft)
    {
        bool bResult = false;
        if (!dicChapterReward.ContainsKey(iChapterId))
            return bResult;
        foreach (KeyValuePair<int, LevelChapter> kv in dicChapterReward)
        {
            if (CheckIsLock(kv.Key))
                continue;
            if (bLeft)
            {
                if (kv.Key < iChapterId && kv.Value.bCanReward)
                {
                    bResult = kv.Value.bCanReward;
                    break;
                }
            }
            else if (kv.Key > iChapterId && kv.Value.bCanReward)
            {
                bResult = kv.Value.bCanReward;
                break;
            }
        }

        if (dicLevel != null)
        {
            foreach (GameLevel gameLevel in dicLevel.Values)
            {
                if (gameLevel == null) continue;
                if (gameLevel._tableLevelData == null) continue;
                if (bLeft)
                {
                    if (TableInit.LevelData.GetChapterByLevelId(gameLevel._tableLevelData._iLevelId) < iChapterId
                        && gameLevel._tableLevelData._eLevelType == ELevelType.Level_Boss 
                        && gameLevel._eLevelStatus == ENUM_LevelStatus.Open
                        && !gameLevel.isRewarded)
                    {
                        bResult = true;
                        break;
                    }
                }
                else if (TableInit.LevelData.GetChapterByLevelId(gameLevel._tableLevelData._iLevelId) > iChapterId
                         && gameLevel._tableLevelData._eLevelType == ELevelType.Level_Boss
                         && gameLevel._eLevelStatus == ENUM_LevelStatus.Open
                         && !gameLevel.isRewarded)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }

	//创建新的关卡数据
	public bool createGameLevel(int iLevelTableid)
	{
        // Rejects ids of 0 or below and ids already stored. Any exception is logged and reported
        // as false.
        try
        {
            if (iLevelTableid <= 0 || dicLevel.ContainsKey(iLevelTableid))
                return false;
            GameLevel level = new GameLevel();
            bool bResult = level.CrateNewLevel(iLevelTableid);
            // The returned value comes from setGameLevel, which is true for any non-null level.
            bResult = setGameLevel(level);
            // Unlike AddLevel, this does not create a chapter record, so OpenLevel calls
            // checkNewChapterOpen before it.
            if (level.GetLevelType() != ELevelType.Level_Asset && level.GetLevelType() != ELevelType.Level_PVP)
            {
                if (iLevelTableid > iCurMaxLevelId)
                    iCurMaxLevelId = iLevelTableid;
            }
            return bResult;
        }
        catch (Exception ex)
        {
            CAppLogPrint.logicAnomalyToNet(ex, "LevelManagerModel.CreateGameLevel创建关卡失败:" + iLevelTableid);
            return false;
        }
	}

    //第三章完成后开启外传关卡
    public void CheckIsOpenAlam()
    {
        // The condition is a record under chapter key 3 whose bFinishChapter is set, for example
        // by finishChapter when a Boss level is added.
        if (dicChapterReward.ContainsKey(3) && dicChapterReward[3].bFinishChapter)
            levelModel.AlamLevel.FirstInitDB();
    }

    //检测关卡是否未解锁
    public bool CheckIsLock(int _iCurMaxLevelId)
    {
        LevelChapter levelChapter = levelModel.GetChapterInfo(_iCurMaxLevelId);
        int iChapterNumbe = 0;
        if (levelChapter != null)
            iChapterNumbe = levelChapter._iChapterId;
        Table_MapGroup tableChapter = TableInit.MapGroup.GetTableDataById(mapType, iChapterNumbe);
        int iCurGrade = playerModel.GetPlayerGrade();
        if (tableChapter == null || iCurGrade < tableChapter._iUnlockLevel)
            return true;
        return false;
    }
    //检测关卡是否解锁
    public virtual bool CheckIsLockState(int _iCurMaxLevelId)
	{
        int iChapterId = TableInit.LevelData.GetChapterByLevelId(_iCurMaxLevelId);
        Table_MapGroup tableChapter = TableInit.MapGroup.GetTableDataById(mapType, iChapterId);
        int iCurGrade = playerModel.GetPlayerGrade();
        if (tableChapter == null || iCurGrade < tableChapter._iUnlockLevel)
            return true;
		return false;
	}

    /// <summary>
    /// Resets the enter count of every stored level to 0.
    /// </summary>
    public void UpdateZeroTime()
    {
        foreach (KeyValuePair<int, GameLevel> kv in dicLevel)
        {
            kv.Value.ResetEnterTimes(0);
        }
    }

    #region other function
    //取得当前章节最后一关
    protected int GetCurChapterLastLevel(int chapter)
    {
        List<Table_LevelData> listLevelChapter = null;
        if (dicTblLevelData.TryGetValue(chapter, out listLevelChapter))
            return listLevelChapter[listLevelChapter.Count - 1]._iLevelId;
        return 0;
    }

    /// <summary>
    /// Ids below 1 return false, and any other id returns true whether or not a record was added. A
    /// new record is created as AlamLevel or NormalLevel depending on GlobalUI.CheckIsAlamLevel.
    /// </summary>
    protected bool checkNewChapterOpen(int iLevelId)
    {
        if (iLevelId < 1)
            return false;
        int iChapterId = TableInit.LevelData.GetChapterByLevelId(iLevelId);
        if (!dicChapterReward.ContainsKey(iChapterId))
        {
            LevelChapter chapter = new LevelChapter();
            if (GlobalUI.CheckIsAlamLevel(iLevelId))
                chapter.CreateDB(iChapterId, EMapType.AlamLevel);
            else
                chapter.CreateDB(iChapterId, EMapType.NormalLevel);
            dicChapterReward.Add(iChapterId, chapter);
        }
        return true;
    }

    /// <summary>
    /// The first object stored under an id is kept, and a duplicate id neither replaces it in
    /// dicLevel nor in its chapter's dictionary. A null level returns false.
    /// </summary>
    private bool setGameLevel(GameLevel level)
    {
        if (level == null)
            return false;
        int iLevelTableid = level._iLevelTableId;
        if (!dicLevel.ContainsKey(iLevelTableid))
            dicLevel.Add(iLevelTableid, level);
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iLevelTableid);
        if (dicChapterLevel.ContainsKey(iChapter))
        {
            Dictionary<int, GameLevel> dicLevelOfChapter = null;
            dicChapterLevel.TryGetValue(iChapter, out dicLevelOfChapter);
            if (!dicLevelOfChapter.ContainsKey(iLevelTableid))
                dicLevelOfChapter.Add(iLevelTableid, level);
        }
        else
        {
            Dictionary<int, GameLevel> dicLevelOfChapter = new Dictionary<int, GameLevel>();
            dicLevelOfChapter.Add(iLevelTableid, level);
            dicChapterLevel.Add(iChapter, dicLevelOfChapter);
        }
        return true;
    }

    private void finishChapter(GameLevel level)
    {
        int iChapterId = TableInit.LevelData.GetChapterByLevelId(level._iLevelTableId);
        LevelChapter levelChapter = GetChapterInfo(iChapterId);
        levelChapter.SetFinishChapter(true);
    }
    #endregion
}

/// <summary>
/// Drives the normal map. Its constructor fixes mapType, which the inherited lock checks depend on.
/// </summary>
public class NormalLevelManager : LevelManagerBase
{
    public NormalLevelManager()
    {
        mapType = EMapType.NormalLevel;
    }
    //第一次初始化数据
    public override void FirstInitDB()
    {
        // Starts progress at the initial id 10010000. createGameLevel does not change the maximum,
        // since the ids are already equal.
        iCurMaxLevelId = 10010000;
        createGameLevel(10010000);
        iCurLevelId = iCurMaxLevelId;
	}
    //重新计算当前有权限的章节数据
    public override void CalCurLevelId()
    {
        Client.ShowInfo("current" + iCurMaxLevelId.ToString());
        // While the maximum is still the initial id, the level CUrlManager.FirstLevel is created,
        // made the maximum, and given its chapter record.
        if (iCurMaxLevelId == 10010000)
        {
            createGameLevel(CUrlManager.FirstLevel);
            iCurMaxLevelId = CUrlManager.FirstLevel;
            checkNewChapterOpen(iCurMaxLevelId);
        }
        
        int iChapter = TableInit.LevelData.GetChapterByLevelId(iCurMaxLevelId);
        // The current id follows the maximum, unless that chapter is locked, in which case it
        // becomes the last row of the previous chapter.
        iCurLevelId = CheckIsLockState(iCurMaxLevelId) ? GetCurChapterLastLevel(iChapter - 1) 
        : iCurMaxLevelId;
    }
    //检测关卡是否解锁
    public new virtual bool CheckIsLockState(int _iCurMaxLevelId)
    {
        try
        {
            int iChapterId = TableInit.LevelData.GetChapterByLevelId(_iCurMaxLevelId);
            int iCurGrade = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
            int iUnlockLevel = TableInit.MapGroup.GetTableDataById(EMapType.NormalLevel, iChapterId)._iUnlockLevel;
            if (iCurGrade < iUnlockLevel)
                return true;
        }
        catch (Exception ex)
        {
            CAppLogPrint.logicAnomalyToNet(ex, "关卡解锁异常");
        }

        return false;
    }

    /// <summary>
    /// 网络请求数据
    /// </summary>
    /// <param name="it"></param>
    /// <returns></returns>
    public override bool OpenLevel(int it)
    {
        // Rejects ids already created and ids below 1. The chapter record is made before the
        // level.
        bool bResult = false;
        if (dicLevel.ContainsKey(it)) return bResult;
        if (it < 1) return bResult;
        checkNewChapterOpen(it);
        bResult = createGameLevel(it);
        if (!bResult)
            return bResult;
        // The level stays created even when this returns false. The check uses iCurMaxLevelId,
        // which createGameLevel may just have raised to the new id.
        if (CheckIsLockState(iCurMaxLevelId))
            bResult = false;
        return bResult;
    }

    //检测关卡当前打开的和通关的最后一关
    public override void CalFocusTableLevelId(int id)
    {
        // The level for id must exist, as its type is read without a null check. Only Boss, Key
        // and Normal levels can raise the maximum, and the current id follows it when the chapter
        // is unlocked.
        int iMaxLevelId = iCurMaxLevelId;
        GameLevel level = GetGameLevelByTableId(id);
        if (level.GetLevelType() == ELevelType.Level_Boss ||
            level.GetLevelType() == ELevelType.Level_Key || 
            level.GetLevelType() == ELevelType.Level_Normal)
        {
            if (id > iMaxLevelId)
                iMaxLevelId = id;
        }
        iCurMaxLevelId = iMaxLevelId;
        if(!CheckIsLockState(iCurMaxLevelId))
            iCurLevelId = iCurMaxLevelId;
    }

    public override bool CheckChapterIsOpen(int chapterNo)
    {
        // A chapter counts as open once the next chapter has a reward record. For example,
        // chapterNo 2 checks record 3, which appears when a chapter-3 level is opened.
        if (dicChapterReward.ContainsKey(chapterNo + 1))
            return true;
        return false;
    }
}
