/*
 * ToolBoxs match rule with the racing rule's flow: Init sets the end warning time and returns 0,
 * and each playing frame checks finishing, then overtime.
 */
using UnityEngine;

public class Rule_ToolBoxs : CompetitionRulesBase
{
	public Rule_ToolBoxs():base()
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
		return EMatchType.Match_ToolBoxs;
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
