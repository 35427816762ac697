/*
 * Elimination match rule: after an initial delay, a countdown of one loop length repeats. Each
 * time it reaches zero, the car ranked last is reported, scored with the elapsed time and kicked.
 * The match ends once one player or fewer remains. The last-ranked car is re-read every frame and
 * drives both the elimination and the countdown display and sounds.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GALSATIX;

public class Rule_Elimination : CompetitionRulesBase
{
	private float 		fEliminstionTime;		//淘汰时间
	/// <summary>
	/// Holds the loop length; OpenTimer compares the running countdown against it.
	/// </summary>
	private float 		fTimer;					//倒计时对比计量器
	private float 		fEliminTimer;			//每轮淘汰最后一个车
	private float 		fStartTime;
	
	/// <summary>
	/// Whether the countdown display is showing, so it is closed only once when the time runs out.
	/// </summary>
	private bool		bOpenTimer;				//打开记时
	private bool		bHadPlayStartSound;
	
	private bool 		isFinishOne;
	
	private Character 	waitElimination;		//待淘汰角色
	
	private bool		isOnePlay;
	
	public Rule_Elimination():base()
	{
		
	}
	
	public override int Init ()
	{
		base.Init ();
						
		fStartTime			= inControl._initMatch.levelInfoData.fElimination_Delay;
		fEliminstionTime	= inControl._initMatch.levelInfoData.fElimination_Loop;
		fTimer				= fEliminstionTime;
		fEliminTimer		= fEliminstionTime;
		
		
		
		bHadPlayStartSound	= false;
		
		isFinishOne			= false;
		isOnePlay			= false;
		
		
		waitElimination		= null;
		
		
		return 0;
	}
	
	public override EMatchType GetEnumGameMode ()
	{
		return EMatchType.Match_Elimination;
	}
	
	protected override void MatchPlaying ()
	{
		if(curPlayerCount <= 1 && !isFinishOne)
		{
			isFinishOne = true;
			ForeFinishGame();
			inControl.GameEnd(EGameEndState.SuccessEnd);
			return;
		}
		// The start warning shows once, five seconds before the first elimination; a delay of 30
		// shows it after 25 seconds.
		if(GamePassedTime > fStartTime - 5 && !isOnePlay)
		{
			isOnePlay = true;
			fightPanel.EndGameTimer.OpenTimerElim_Warn("Fight_tip_Elim_Start");
		}
		// Until the delay passes, the elimination countdown does not run.
		if(GamePassedTime < fStartTime)
		{
			return;
		}
		OverTimeError();
		fEliminTimer -= Time.deltaTime;
		
		waitElimination = UpdateEliminTimer();	//每帧获取待淘汰的赛车；
		// Outside PVP, in AI matches or on the host, the timer decides eliminations; other PVP
		// clients only update the countdown display.
		if(!pvpControl.IsPVPMode || pvpControl.bIsAI || pvpControl.mbHostMaster)
		{
			if(fEliminTimer <= 0)
			{
				
				// With no last-ranked car nothing happens and the timer is not reset, so the
				// attempt repeats next frame.
				StartEliminstion(waitElimination);		//倒计时结束开始执行淘汰功能
				
			}
		}
		
		OpenTimer(waitElimination);						//开启倒计时功能
		
		
	}
	
	public void Elim_Character_PVP(Character character)
	{
		StartEliminstion(character);
		
		if(character.IsMyself())
		{
			inControl.GameEnd(EGameEndState.SuccessEnd);
		}
	}
	
	//--------------------
	
	
	public override void ForeFinishGame ()
	{
		FinishGame(true);
	}
	
	public override int GetAllCar ()
	{
		return curPlayerCount;
	}
	
	public override float GetPVPWaitTime ()
	{
		// Allows one loop per car still to eliminate, at least one: 5 players with a 20 second
		// loop wait 80 seconds.
		int iCount = curPlayerCount - 1;
		if(iCount < 1)
			iCount = 1;
		
		return iCount * fEliminstionTime;
	}
	
	public override bool IsBroadTimer ()
	{		
		return false;
	}
	
	public override bool IsFinishGame ()
	{
		if(curPlayerCount <= 1)
		{
			ForeFinishGame();
			return true;
		}
		
		return false;
	}
	
	public override List<Character> Sort (List<Character> listCharacter)
	{
		List<Character> listNoScore	= new List<Character>();
		List<Character> listHadScore= new List<Character>();
		//1、去掉没有创建好的，添加一个没有信息的列表
		foreach (Character character in listCharacter)
		{
			// Cars with no distance yet go after the ranked ones in their given order. For lengths
			// 300, 0 and 500 in that order, the ranks are 2, 3 and 1.
			if(character.PassLength <= 0)
			{
				listNoScore.Add(character);
				continue;
			}
			listHadScore.Add(character);
		}
		//2、按照路点距离排序
		listHadScore.Sort((Character t1, Character t2) => {return t2.PassLength.CompareTo(t1.PassLength);});
		if(listNoScore.Count>0)
			listHadScore.AddRange(listNoScore);
		for (int i = 0,max = listHadScore.Count; i < max; i++)
			listHadScore[i].SetCarRanking(i+1);
		
		return listHadScore;
	}
	
	//-----------------------------------------
	private Character UpdateEliminTimer()
	{
		List<GALSATIXRacerData> listCar	= inControl.GetAllCarRank(false);
		for (int i=0,max=listCar.Count;i<max;i++)
		{
			// Last place is the ranking equal to the player count; null when no car holds it.
			if (listCar[i].CharacterRef.GetCarRanking() == curPlayerCount)
			{
				return listCar[i].CharacterRef;
			}
		}
		return null;
	}
	
	
	private void StartEliminstion(Character character)
	{
		if(character == null)
		{
			return;
		}
		// The player is reported to PVP before being kicked, and the countdown restarts at the
		// full loop length.
		pvpControl.Send_EliminationRole(character.InitRoleData.ulPlayerId);
		
		string ClaimString = Language.ValueForKey("Fight_tip_Elim",character.InitRoleData.sPlayerName);
		fightPanel.EndGameTimer.OpenTimerElim_Warn(ClaimString);
		
		CAppLogPrint.WarnFormat("第 " + curPlayerCount + " 结束比赛的赛车； " + character.GetTransform().gameObject.name);

		fEliminTimer = fEliminstionTime;								//倒计时重新开始
		SetCharacterScore(character, GamePassedTime);					//添加分数 	

		if(null != RacingManager.Instance)								//淘汰角色
		{
			RacingManager.Instance.KickOneCharacter(character);
		}

	}
	
	
	//打开倒计时
	private void OpenTimer(Character character)
	{
		if(fEliminTimer > fTimer)
		{
			return;
		}
		
		if(curPlayerCount <= 1)
		{
			fightPanel.EndGameTimer.CloseTimerElim();
			return;
		}
		
		if(!bHadPlayStartSound)
		{
			bHadPlayStartSound = true;
			SoundManager.Instance.PlaySoundSfx(SoundManager.sfx_countdown_elimanation_start);

		}
		
		if(character == null)
		{
			return;
		}
		
		// No countdown is shown for a car without a controller or one going the wrong way.
		if(character._carControl == null || character._carControl.wrongWay.isTrue)
		{
			return;
		}
		
		// Rounded to the nearest second, so 2.6 shows 3; once it rounds to 0 the display is
		// closed.
		int iTime	= Mathf.RoundToInt(fEliminTimer);
		if(iTime<=0)
		{
			if(bOpenTimer)
			{
				bOpenTimer	= false;
				fightPanel.EndGameTimer.CloseTimerElim();
			}
			return;
		}
		bOpenTimer	= true;
		
		if(character.IsMyself())
		{
			fightPanel.EndGameTimer.OpenTimerElim_My(iTime, character.GetCarRanking());
		}
		else
		{
			fightPanel.EndGameTimer.OpenTimerElim_Other(iTime, character.GetCarRanking());
		}
		
		PlaySound(iTime, character);
	}
	
	
	void PlaySound(int time, Character character)
	{
		// Sounds play only for the local player while time is between 0 and the loop length. Above
		// 4 seconds the regular countdown loops, and from 4 down it switches to the final sound.
		// Any other case stops both sounds.
		if(time > 0 && time < fEliminstionTime && character.IsMyself())
		{
			if(time > 4)
			{
				if(!SoundManager.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation))
				{
					SoundManager.Instance.PlaySoundSfx(SoundManager.sfx_countdown_elimanation);
				}
			}
			else
			{
				if(SoundManager.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation))
				{
					SoundManager.Instance.StopSoundSfx(SoundManager.sfx_countdown_elimanation);
				}
				if(!SoundManager.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation_3210))
				{
					SoundManager.Instance.PlaySoundSfx(SoundManager.sfx_countdown_elimanation_3210);
				}
			}
		}
		else
		{
			if(SoundManager.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation))
			{
				SoundManager.Instance.StopSoundSfx(SoundManager.sfx_countdown_elimanation);
			}
			
			if(SoundManager.Instance.IsPlaying(SoundManager.sfx_countdown_elimanation_3210))
			{
				SoundManager.Instance.StopSoundSfx(SoundManager.sfx_countdown_elimanation_3210);
			}
		}
	}
}
