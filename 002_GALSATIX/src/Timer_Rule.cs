/*
 * Timed match rule: a countdown from the level's end time drives the match. When it runs out,
 * every car still racing is forced to end and the game ends as overtime. During the last iWarnTime
 * seconds a warning with the remaining whole seconds is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using GALSATIX;

/// <summary>
/// 计时赛
/// </summary>
public class Timer_Rule : CompetitionRulesBase
{
	int					iWarnTime;			//警告
	
	public Timer_Rule():base()
	{
	
	}
	
	public override int Init ()
	{
		
		base.Init ();
		
		// The end time is divided by 1000 into seconds, so 90000 gives a 90 second countdown.
		fEndTimer		= inControl._initMatch.levelInfoData.iGameEndTime / 1000.0f;
		
		iWarnTime		= 10;
		
		return 0;
	}
	
	public override EMatchType GetEnumGameMode ()
	{
		return EMatchType.Match_Timer;
	}
	
	protected override void MatchPlaying ()
	{
		CheckFinishMatch();
		
		fEndTimer = fEndTimer - Time.deltaTime;
		
		if(fEndTimer <= 0)
		{
			_eGameState			= EMatchState_Type.MatchState_End;

			List<GALSATIXRacerData> listCar	= inControl.GetAllCarRank(false);
			for (int i=0,max=listCar.Count;i<max;i++)
			{
				if(listCar[i].CharacterRef.bEndGame)
				{
					continue;
				}
				
				listCar[i].CharacterRef.GameEnd(0, false);					//强制结束赛车比赛
				
			}
			
			inControl.GameEnd(EGameEndState.OverTimeEnd);
			return;
		}
		
		OpenTimer();
	}
	
	private void OpenTimer()
	{
		if(fEndTimer > iWarnTime)
		{
			return;
		}
		
		if(mySelf._carControl.wrongWay.isTrue)
		{
			return;
		}
		
		string sContext	= Language.ValueForKey("FightPanel_Timer_outTime");
		// Floored, so 9.7 seconds left shows 9; no warning appears while driving the wrong way.
		int iTime		= Mathf.FloorToInt(fEndTimer);
		fightPanel.EndGameTimer.OpenTimerNotTimer(WarnType.OverTime, iTime,sContext, Color.red);
	}
}
