/*
 * Tracks AlamLevel map progress: the current and highest reached level ids, and whether progress
 * past a level is held back by a chapter that is not yet open. CheckIsLockState, CalCurLevelId and
 * OpenLevel all depend on CheckChapterIsOpen.
 */
using UnityEngine;

public class AlmaLevelManager : LevelManagerBase
{
	
	public AlmaLevelManager() : base()
	{
		mapType = EMapType.AlamLevel;
	}

	
	/// <summary>
	/// 新手第一次入游戏游戏，顺便给它创建关卡表
	/// </summary>
	public override void FirstInitDB()
	{
		// Only a player with no progress gets the first level; any stored max id above 1 leaves
		// everything unchanged.
		if (iCurMaxLevelId > 1) return;
		iCurMaxLevelId = 20010001;
		checkNewChapterOpen(iCurMaxLevelId);

		createGameLevel(iCurMaxLevelId);
		iCurLevelId			= iCurMaxLevelId;
	}

	/// <summary>
	/// 计算当前关卡
	/// </summary>
	public override void CalCurLevelId()
	{
		int iChapter = TableInit.LevelData.GetChapterByLevelId(iCurMaxLevelId);
		// When the max level is locked, the current level falls back to the last level of the
		// previous chapter.
		iCurLevelId	= (CheckIsLockState(iCurMaxLevelId))?GetCurChapterLastLevel(iChapter-1):iCurMaxLevelId;
	}
	
	/// <summary>
	/// 是否是锁下一关状态
	/// </summary>
	/// <param name="_iCurMaxLevelId">I current max level identifier.</param>
	public override bool CheckIsLockState(int _iCurMaxLevelId)
	{
		if (_iCurMaxLevelId < 1)
		{
			return false;
		}
		int chapterNo = TableInit.LevelData.GetChapterByLevelId(_iCurMaxLevelId) - 1;
		return !CheckChapterIsOpen(chapterNo);
	}

	public override bool OpenLevel(int it)
	{
		bool tIsSuccess = false;
		//已解锁
		if (dicLevel.ContainsKey(it))
		{
			return tIsSuccess;
		}
		if(it < 1)
		{			
			return tIsSuccess;
		}
		checkNewChapterOpen(it);
		
		tIsSuccess	= createGameLevel(it);
		if (!tIsSuccess)
		{
			return tIsSuccess;
		}
		
		//首先确定解封新关卡成功
		if (CheckIsLockState(iCurMaxLevelId))
		{
			tIsSuccess	= false;
		}
		
		return tIsSuccess;
	}

	public override void CalFocusTableLevelId(int id)
	{
		int lastMax		= iCurMaxLevelId;
		GameLevel gameLevel	= GetGameLevelByTableId(id);
		// Only boss, key and main levels can raise the max id, and only upward; the current level
		// is always reset to the max.
		if (gameLevel.GetLevelType() == ELevelType.Level_Boss
			|| gameLevel.GetLevelType() == ELevelType.Level_Key
			|| gameLevel.GetLevelType() == ELevelType.Level_Main)
		{
			if (id > lastMax)
			{
				lastMax		= id;
			}
		}
		iCurMaxLevelId	= lastMax;
		iCurLevelId		= iCurMaxLevelId;
	}

	public override bool CheckChapterIsOpen(int chapterNo)
	{
		// A chapter counts as open only when this chapter record is finished and dicChapterReward
		// also has an entry.
		LevelChapter chapter = levelModel.GetChapterInfo(chapterNo + 2, true);
		if (chapter == null)
		{
			return false;
		}
		//必须通关才能开放领取
		if(!chapter.bFinishChapter)
		{
			return false;
		}
		
		if (dicChapterReward.ContainsKey(chapterNo + 1))
		{
			
			return true;
		}
		return false;
	}
}
