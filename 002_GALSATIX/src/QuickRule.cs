/*
 * Quick match rule: Init keeps the base result and sets the end warning time from the level data,
 * and each playing frame checks for finished racers, then for overtime.
 */
using UnityEngine;

public class QuickRule :  CompetitionRulesBase
{
	public QuickRule():base()
	{
		
	}
	
	public override int Init ()
	{
		int iRet = base.Init ();
		
		_iEndTimer = inControl._initMatch.levelInfoData.iGameEndFrontWarnTime;
		return iRet;
	}
	
	
	public override EMatchType GetEnumGameMode ()
	{
		return EMatchType.Match_Quick;
	}
	/// <summary>
	/// 竞速比赛，过线结束，其余无死亡
	/// </summary>
	protected override void MatchPlaying ()
	{
			CheckFinishMatch();
			OverTimeError();
		
	}
}
