/*
 * Tracks one car's passive skills during a match. GALSATIXPassiveSkillEvent carries a key event, a
 * car and a float to the manager, which registers for that event type when constructed.
 * TriggerCountDic keeps a count per skill, where zero means free and above zero means used. Init
 * binds the car and its braking callback. During play, Update then checks expiry, distance to the
 * end, time airborne, ranking changes and braking time each frame. Clear unregisters the manager
 * and empties its state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;

namespace GALSATIX
{
    /// <summary>
    /// The constructor does not set fParamValue; the manager reads it only for TriggerNitro.
    /// </summary>
    public class GALSATIXPassiveSkillEvent : EventManager.EventParamInterface
    {
        public ePassiveSkillKeyEvent keyEvent;
        public PRKAICarCharacter carCharacter;
        public float fParamValue;

        public GALSATIXPassiveSkillEvent(ePassiveSkillKeyEvent keyEvent, PRKAICarCharacter carCharacter)
        {
            this.keyEvent = keyEvent;
            this.carCharacter = carCharacter;
        }
    }

    public class GALSATIXPassiveSkillTriggerMgr : EventManager.EventProcessInterface
    {
        private PRKAICarCharacter carCharacter;
        private InGamingControl _inControl;
        
        private bool _toEndThresholdValReleased = true;
        private float _risingTime = 0.0f;
        /// <summary>
        /// Zero means no ranking has been recorded yet.
        /// </summary>
        private int _lastRanking = 0;
        private int _crtRanking = 0;

        public List<eGALSATIXPassiveSkill> Keys;

        public Dictionary<eGALSATIXPassiveSkill, int> TriggerCountDic = new Dictionary<eGALSATIXPassiveSkill, int>();

        public GALSATIXPassiveSkillTriggerMgr()
        {
            // Registration happens in the constructor, before Init binds a car; Clear undoes it.
            EventManager.RegisterEvent(eEventDefine.EventType_PassiiveSkillKey, this);
            foreach (eGALSATIXPassiveSkill item in Enum.GetValues(typeof(eGALSATIXPassiveSkill)))
            {
                // INVALID and MAXCOUNT are markers, not skills. Keys is a copy of the list, so the
                // loop below can change dictionary values safely.
                if (eGALSATIXPassiveSkill.INVALID!=item && eGALSATIXPassiveSkill.MAXCOUNT!=item)
                {
                    TriggerCountDic.Add(item, 0);
                }
            }
            Keys = TriggerCountDic.Keys.ToList();
            
        }
        
        public InGamingControl InControl
        {
            get
            {
                if (_inControl==null)
                {
                    // The control is fetched lazily and cached; while GetControl returns null, it
                    // is asked again on each access.
                    _inControl = ControlManager.GetControl<InGamingControl>();
                }
                
                return _inControl;
            }
        }

        #region BaseFunc
        public void Init (PRKAICarCharacter carCharacter)
        {
            this.carCharacter = carCharacter;
            // The assignment replaces any handler already on BrakingAction, so the brake callback
            // belongs to the latest Init.
            this.carCharacter.RacerSetup.TheCarPhysics.BrakingAction = BrakeAction;
        }

        public void Update(float dt)
        {
            // Every check needs a bound car and the playing state; in any other match state
            // nothing advances, not even the airborne timer.
            if (null == carCharacter||InControl == null || InControl.GetGameState() != EMatchState_Type.MatchState_Playing) 
				return;
            
            //检查是否有过期的被动技能
            CheckAndResetPassiveSkillRecord();

            //检查至终点时间
            CheckDistanceToEndPassiveSkill();
            
            //检查处于飞跃状态的持续时间
            CheckRissingPassiveSkill(dt);

            // This must run before UpdateBehindPassiveSkill, which compares the new ranking with
            // the last one.
            GetCrtRanking();

            //检查后方多一辆车被动技能
            UpdateBehindPassiveSkill();
            
            // 持续不刹车的持续时间
            UpdateBrakePassiveSkill();
            
        }
        
        public void UsePassiveSkillWithID(eGALSATIXPassiveSkill skillID)
        {
            if (InControl.GetGameState () == EMatchState_Type.MatchState_Playing) 
            {
                return;
            }
        }

        void EventManager.EventProcessInterface.ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
        {
            if (evt == eEventDefine.EventType_PassiiveSkillKey)
            {
                GALSATIXPassiveSkillEvent evtParam = param as GALSATIXPassiveSkillEvent;
                // Events for other cars are dropped, so each manager reacts only to its own car.
                if (evtParam == null || evtParam.carCharacter != carCharacter)
                    return;

                switch (evtParam.keyEvent)
                {
                    case ePassiveSkillKeyEvent.RunningStart:
                        GALSATIXLogs.SkillLog("进入起步:");
                        TryUseOneTimeSkill(eGALSATIXPassiveSkill.RACING_START_LESS_THAN_XX_SECOND);
                        break;
                    case ePassiveSkillKeyEvent.SlightCollision:
                        GALSATIXLogs.SkillLog("进入轻微碰撞");
                        // UnitCount is set to 1 before the skill is expired and used again, so a
                        // new collision restarts the skill even while it is active.
                        carCharacter.RacerSetup.TheCarPhysics.CarPhyEffect.BoostAccProperty.UnitCount = 1;
                        ReplaceOneTimeSkill(eGALSATIXPassiveSkill.TRIGGER_CAR);
                        break;
                    case ePassiveSkillKeyEvent.Destroyed:
                        break;
                    case ePassiveSkillKeyEvent.TriggerNitro:
                        GALSATIXLogs.SkillLog("进入碰撞氮气");
                        if (carCharacter != null && carCharacter.RacerSetup != null && carCharacter.RacerSetup.TheCarPhysics != null && 
                            carCharacter.RacerSetup.TheCarPhysics.CarPhyEffect != null && carCharacter.RacerSetup.TheCarPhysics.CarPhyEffect.BoostFillProperty != null)
                        {
                            carCharacter.RacerSetup.TheCarPhysics.CarPhyEffect.BoostFillProperty.PrimaryValue = evtParam.fParamValue;
                            TryUseOneTimeSkill(eGALSATIXPassiveSkill.TRIGGER_NITRO_BOTTLE);
                            // The count is reset to zero right after use, so every later nitro
                            // event can trigger the skill again.
                            TriggerCountDic[eGALSATIXPassiveSkill.TRIGGER_NITRO_BOTTLE] = 0;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        
        public void Clear()
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_PassiiveSkillKey, this);
            TriggerCountDic.Clear();
            // With the car set to null, Update returns before it reads the emptied dictionary.
            carCharacter = null;
            _inControl = null;
        }
        #endregion

        private void GetCrtRanking()
        {
            _crtRanking = carCharacter.RacerSetup.TheCarPhysics.getCarControl()._ObjCharacterRef.GetCarRanking();
        }

        private void UpdateBehindPassiveSkill ()
        {
            // A ranking of zero or less is treated as not yet known and skipped.
            if (_crtRanking <= 0)
            {
                return;
            }

            // Seeding from the first valid ranking keeps the starting place from counting as a
            // change.
            if (_lastRanking==0)
            {
                _lastRanking = _crtRanking;
            }
            
            if (_lastRanking != _crtRanking)
            {
                // Counts the cars behind: 8 racers at rank 3 gives 5, which is set as UnitCount
                // before the skill restarts. Any change, whether gaining or losing places,
                // triggers this.
                int behindNum = RacingManager.Instance.RacePlayersCount - _crtRanking;
                if (behindNum>0)
                {
                    carCharacter.RacerSetup.TheCarPhysics.CarPhyEffect.BoostAccProperty.UnitCount=behindNum;
                    GALSATIXLogs.SkillLog("后方多【"+behindNum+"】辆车");
                    ReplaceOneTimeSkill(eGALSATIXPassiveSkill.BEHIND_PLUS_ONE_CAR);
                }
                
                // At last place behindNum is 0, so nothing restarts, and an active skill is
                // expired instead.
                if (TriggerCountDic[eGALSATIXPassiveSkill.BEHIND_PLUS_ONE_CAR]>0 && _crtRanking == RacingManager.Instance.RacePlayersCount)
                {
                    GALSATIXLogs.SkillLog("最后一名，退出后方多一辆车逻辑");
                    TrySetSkillExpired(eGALSATIXPassiveSkill.BEHIND_PLUS_ONE_CAR);
                }
                
                _lastRanking = _crtRanking;
            }
        }
        
        private void UpdateBrakePassiveSkill()
        {
            // Skill ids are row keys into SkillBaseData. A missing row throws here every frame.
            float thresholdVal = TableInit.SkillBaseData[(int)eGALSATIXPassiveSkill.NO_BRAKING_MORE_THAN_XX_SECOND].fThresholdValue;
            // Fires once the no-brake timer passes the table threshold, for example above 5 s when
            // the threshold is 5, and then zeroes the timer; BrakeAction expires the skill when
            // the brakes are used.
            if ((float)(carCharacter.RacerSetup.TheCarPhysics.NoBrakingTime) > thresholdVal &&
                TriggerCountDic[eGALSATIXPassiveSkill.NO_BRAKING_MORE_THAN_XX_SECOND] <= 0)
            {
                GALSATIXLogs.SkillLog("进入持续不刹车超过{0}秒", thresholdVal);
                TryUseOneTimeSkill(eGALSATIXPassiveSkill.NO_BRAKING_MORE_THAN_XX_SECOND);
                carCharacter.RacerSetup.TheCarPhysics.NoBrakingTime = 0.0f;
            }
        }

        private void CheckDistanceToEndPassiveSkill()
        {
            //距离终点
            float distanceThresholdVal = TableInit.SkillBaseData[(int)eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER].fThresholdValue;
            // Worked case with a 300 m threshold: 250 m left fires an unused skill, 350 m left
            // expires an active one, and exactly 300 m matches neither branch.
            float leftDistance = carCharacter.RacerSetup.RacerRegister.RacerData.TotalLapLeftDistance;
            // Compared with the leftover race distance. The skill fires when inside the threshold
            // and expires when outside it again.
            if (_toEndThresholdValReleased&& distanceThresholdVal < leftDistance &&
                TriggerCountDic[eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER] > 0)
            {
                GALSATIXLogs.SkillLog("退出距离终点{0}米", distanceThresholdVal);
                TriggerCountDic[eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER] = 0;
                TrySetSkillExpired(eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER);
                carCharacter.StartCoroutine(DelayRelease(_toEndThresholdValReleased, 0.5f));
            }
            else if (_toEndThresholdValReleased&& distanceThresholdVal > leftDistance &&
                TriggerCountDic[eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER] <= 0)
            {
                GALSATIXLogs.SkillLog("进入距离终点{0}米", distanceThresholdVal);
                TryUseOneTimeSkill(eGALSATIXPassiveSkill.RACING_END_LESS_THAN_XX_METER);
                carCharacter.StartCoroutine(DelayRelease(_toEndThresholdValReleased, 0.5f));
            }
        }

        private void CheckRissingPassiveSkill(float dt)
        {
            //进入飞跃状态
            float risingThresholdVal = TableInit.SkillBaseData[(int)eGALSATIXPassiveSkill.CAR_FLYING_MORE_THAN_XX_SECOND].fThresholdValue;

            // Airborne time accumulates only while bRiseSky holds and resets on landing; landing
            // does not clear the count, only expiry does.
            if (carCharacter.RacerSetup.TheCarPhysics.getCarControl().bRiseSky)
            {
                _risingTime += dt;
                // With a threshold of 1.5, the skill fires on the first frame past 1.5 s aloft and
                // does not fire again until its count is reset.
                if (_risingTime > risingThresholdVal && TriggerCountDic[eGALSATIXPassiveSkill.CAR_FLYING_MORE_THAN_XX_SECOND] <= 0)
                {
                    GALSATIXLogs.SkillLog("进入飞跃超过{0}秒", risingThresholdVal);
                    TryUseOneTimeSkill(eGALSATIXPassiveSkill.CAR_FLYING_MORE_THAN_XX_SECOND);
                }
            }
            else
            {
                _risingTime = 0;
            }
        }
        #region InnerFunctions

        private System.Collections.IEnumerator DelayRelease(bool lockVal, float dt)
        {
            lockVal = false;
			yield return new WaitForSeconds (dt);
			lockVal = true;
        }
        
        public void ReplaceOneTimeSkill(eGALSATIXPassiveSkill skillID)
        {
            // Expiring first sets the count to zero, so the use that follows always goes through.
            TrySetSkillExpired(skillID);
            TryUseOneTimeSkill(skillID);
        }

        public void TryUseOneTimeSkill(eGALSATIXPassiveSkill skillID)
        {
            // A skill has at most one use at a time: the count goes from 0 to 1, and further calls
            // do nothing until expiry or a reset sets it back to 0. INVALID or MAXCOUNT have no
            // entry, so passing either throws KeyNotFoundException.
            if (TriggerCountDic[skillID] > 0)
                return;

            UsePassiveSkillWithID(skillID);
            TriggerCountDic[skillID] += 1;
        }

        public void TrySetSkillExpired(eGALSATIXPassiveSkill skillID)
        {
            TriggerCountDic[skillID] = 0;
            // Expiry is applied to the SkillManager of the scene model's _MySelf entry.
            InControl.sceneModel._MySelf.SkillManager.SetSkillExpired((int)skillID);
        }

        private void CheckAndResetPassiveSkillRecord()
        {
            foreach (eGALSATIXPassiveSkill key in Keys)
            {
                // Only counts above zero are checked; when the skill manager reports the effect
                // expired, the count returns to 0 so the trigger can fire again.
                if (TriggerCountDic[key] > 0 && InControl.sceneModel._MySelf.SkillManager.IsPassiveSkillEffectExpired((int)key))
                {
                    TriggerCountDic[key] = 0;
                    GALSATIXLogs.SkillLog("{0}过期", key);
                }
            }
        }
        #endregion
        #region
        private void BrakeAction()
        {
            // This runs through BrakingAction; only an active no-brake skill is expired, and any
            // other braking is ignored.
            if (TriggerCountDic[eGALSATIXPassiveSkill.NO_BRAKING_MORE_THAN_XX_SECOND] > 0)
            {
                GALSATIXLogs.SkillLog("退出持续不刹车");
                TrySetSkillExpired(eGALSATIXPassiveSkill.NO_BRAKING_MORE_THAN_XX_SECOND);
            }
        }
        #endregion
    }
}
