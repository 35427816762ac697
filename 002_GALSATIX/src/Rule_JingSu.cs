/*
 * Racing match rule: each playing frame checks for finished racers, then for overtime; Init sets
 * the end warning time and returns 0 whatever the base Init returned.
 */
using UnityEngine;

public class Rule_JingSu : CompetitionRulesBase
{
	public Rule_JingSu():base() 
	{
	
	}
	
	public override int Init ()
	{
		base.Init ();
		
		_iEndTimer = inControl._initMatch.levelInfoData.iGameEndFrontWarnTime;
		
		return 0;
	}
	
	public override EMatchType GetEnumGameMode ()
	{
		return EMatchType.Match_Racing;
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
