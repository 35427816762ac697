/*
 * Shared base for PVE level logic. Loading enters the battle scene. Ending a game switches off the
 * LOD limit update when a LOD manager exists, ends the rules, hides UI and checks guides.
 * calRankInfo builds the ranked player list that subclasses read.
 */
using System.Collections.Generic;
using UnityEngine;
using QuickLod;
public abstract class PVELogicBase : LevelLogicBase
{
    public PVELogicBase(EGameMatchType eType) : base(eType) { }

    protected override void OnUnInit() { base.OnUnInit(); }
    protected override void OnInit() { base.OnInit(); }
    protected override void OnEnter() { base.OnEnter(); }

    /// <summary>
    /// 加载场景
    /// </summary>
    protected override void OnLoadScene()
    {
        base.OnLoadScene();

        Singleton<SceneManager>.Instance.EnterBattleScene();
    }

    protected override void OnGameEnd()
    {
        base.OnGameEnd();
        if (LodManagerBase.Instance != null)
        {
            ((LodManagerCubic)LodManagerBase.Instance).bExecLimitUpdate = false;
        }
        rulesBase.GameEnd();
        Singleton<GUIManager>.Instance.OnHideNotShow(true);
        GuideStatic.checkOpenGuide();
    }

    /// <summary>
    /// 计算玩家排名
    /// </summary>
    protected void calRankInfo()
    {
        List<GALSATIX.GALSATIXRacerData> lstMyRank = inControl.GetAllCarRank(true);

        listAllCharacter = new List<PlayerRankInfo>();

        for (int i = 0, iLoopCount = lstMyRank.Count; i < iLoopCount; ++i)
        {
            PlayerRankInfo playerRank = ToPlayerRank(lstMyRank[i].CharacterRef);
            // Ranks are 1-based positions in GetAllCarRank's order, and mySelfRankInfo is set to
            // the entry for the player's own car.
            playerRank.iRank = i + 1;
            listAllCharacter.Add(playerRank);

            if (lstMyRank[i].CharacterRef.IsMyself())
            {
                mySelfRankInfo = playerRank;
            }
        }
    }
}
