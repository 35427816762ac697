/*
 * Drives one computer-controlled racer by choosing a lateral road-lane target each tick and easing
 * toward it. Radar data feeds a prioritised decision chain: overtake, grab nitro, react to side
 * contact, then escape a car sitting right ahead. The chain writes one shared decision record that
 * OperateDecision later copies into TargetRoadLaneIndex. CalculateRoute then blends the followed
 * lane from the car's real projected lane toward that target. Movement stays off until the
 * race-progress event reports the game is running, and the debug keys X and S hand the player car
 * to AI control and back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GALSATIX
{
	/// <summary>
	/// Lane indices are fractional: negative values lie on the left of the waypoint centre line and
	/// positive values on the right, in units of lanes.
	/// </summary>
	public class GALSATIXRacerAI : PRKAIBrainBase, EventManager.EventProcessInterface
	{
		/// <summary>
		/// Row of the AI level table picked in LoadAICoefsFromFile; nitro and scrape probabilities
		/// read from it, and SearchNitro and SearchObstruct do nothing while it is null.
		/// </summary>
		protected Table_AIBrainLevelData				_aiConfigData = null; 
        /// <summary>
        /// Blend factor for lane following, rewritten by CalculateRoute from the current speed.
        /// </summary>
        [SerializeField]protected float 				_rlSwitchingLerpValue = 0.1f;
        [SerializeField] protected eTrafficRuleType 	_trafficRuleType;
        [SerializeField] protected float 				_roadLaneIndex = 0.0f; 								/// 当前赛车所在RoadLaneIndex
        [SerializeField] protected float 				_followedRoadLaneIndex = 0.0f; 						/// 当前跟随RoadLaneIndex
        [SerializeField] protected float 				_targetRoadLaneIndex = 0.0f; 						/// 目标RoadLaneIndex     
        /// <summary>
        /// Bit mask tested by PassOpenAIDecisionMaskTesting; the default int.MaxValue sets every
        /// bit except the sign bit.
        /// </summary>
        [SerializeField] protected int					_openAIDecisionMask = int.MaxValue;                 ///< 远程AI 决策重要度顺序->【超越、抓nitro、躲避、紧急转向、直线转弯】
        [SerializeField] protected bool				    _isChangingRoadLane = false; 						/// 当前是否正在车道横跨
        [SerializeField] protected bool				    _openpenVisibleLimited = false; 					/// 远程AI
		
		/// <summary>
		/// Single decision record reused on every pass; it is reset and refilled whenever
		/// DecisionItem is read.
		/// </summary>
		protected PRKAIDecisionItem						_decisionItem = new PRKAIDecisionItem();      		/// 车辆AI决策
		protected float									_changingRoadLaneTimer = 0.0f;      				/// 横轨时刻    
        protected float                                 _changingRoadLaneCostTime = 0.0f;                   /// 上次横轨所用时间
        protected float                                 _relaxedRoadLaneFineTuringTimer = 0.0f;             /// 当做车道平滑计时器
		/// <summary>
		/// Lazily resolved anchor returned by CacheTransform.
		/// </summary>
		protected Transform 							_cacheTransform = null;
		
        // 更换NOS后，在当前Nitro消失前拾取将会导致当前Nitro的计量被中断。周围如果没有Nitro且玩家为最前车辆时，NPC会进入停滞状态。
        // 现象修复：保证任意时刻最多只会有一辆车会接近一个nitro，不然有其他车检测到了已经被接近的nitro，也会去头铁（原来的做法是检测到nitro就去吃，可以修改为满足吃nitro条件但是nitro没被其他车靠近后方能去吃nitro）
        private GameObject                              _targetNitroGameObject; 
        
        #region Newly
		/// <summary>
		/// Blocked lateral ranges, stored as consecutive (low, high) pairs of lane indices;
		/// TestingEmptyRoadLane reads them two at a time.
		/// </summary>
		private List<float> 							_busyRoadLaneIndex		        = new List<float>(80);
		/// <summary>
		/// Free candidate lane centres found by TestingEmptyRoadLane, refilled on every
		/// TestingCarEvaion call.
		/// </summary>
		private List<float> 							_emptyRoadLaneIndex		        = new List<float>(4);
		/// <summary>
		/// Cars judged to block the current lane, mapped to their lane index; GetEvasionTarget
		/// searches it.
		/// </summary>
		private Dictionary<GALSATIXDetectableObject,float> _detObjDic				        = new Dictionary<GALSATIXDetectableObject, float>(20);
		
        /// <summary>
        /// Car currently blocking straight ahead, tracked across calls so SearchRelaxedTurning can
        /// time how long it has stayed there.
        /// </summary>
        private GALSATIXDetectableObject						_relaxedDetObj			        = null;
		/// <summary>
		/// Set by TestingCarEvaion when a utility car is in the forward range; while true,
		/// SearchRelaxedTurning makes no decision.
		/// </summary>
		private bool									_forwardRangeHaveUtilityCar		= false;
		/// <summary>
		/// Game time at which _relaxedDetObj was first seen; -1 means no timing is running.
		/// </summary>
		private float 									_relaxStartTime					= -1.0f;
		
		/// <summary>
		/// Shadow, hang point and flare objects whose active state UpdateEffect toggles by camera
		/// distance; any of them may be null.
		/// </summary>
		private LostPolygon.SwiftShadows.SwiftShadow            _planeShadow            = null;
		private GameObject                                      _hangPoint              = null;
		private GameObject                                      _flareSetUp             = null;
        #endregion

		#region Property Encapsulation
		public Table_AIBrainLevelData   AIConfigData
		{
			get{return this._aiConfigData;}
		}
		
		/// <summary>
		/// Gets or sets the traffic rule type.
		/// </summary>
		/// <value>The traffic rule type.</value>
		public eTrafficRuleType	TrafficRuleType
		{
			get { return  this._trafficRuleType; }
			set { this._trafficRuleType  = value; } 
		}
		
		public float RoadLaneIndex 
		{
			get { return this._roadLaneIndex; }
            set
            {
                this._roadLaneIndex = value;
            }
		}
		
		public float FollowedRoadLaneIndex
		{
			get{ return this._followedRoadLaneIndex; } 
			set{ this._followedRoadLaneIndex = value; }
		}
		
		public float TargetRoadLaneIndex
		{
			get { return this._targetRoadLaneIndex; } 
			set { this._targetRoadLaneIndex = value; } 
		}
		
		public float RLSwitchingLerpValue
		{
			get{ return this._rlSwitchingLerpValue; }
		}
		
		public bool IsChangingRoadLane
		{
			get { return this._isChangingRoadLane; }
			set{ this._isChangingRoadLane = value; }
		}
		
		public bool OpenpenVisibleLimited
		{
			get { return this._openpenVisibleLimited; }
			set { this._openpenVisibleLimited = value; }
		}
		
		public int OpenAIDecisionMask
		{
			get { return this._openAIDecisionMask; }
			set{ this._openAIDecisionMask = value; }
		}
		
		/// <summary>
		/// Reading this property has side effects: it resets the record and runs the whole decision
		/// chain again, including random rolls and the remembered nitro target. Read it once per
		/// tick before calling OperateDecision, which works from the same record.
		/// </summary>
		public PRKAIDecisionItem DecisionItem
		{
			get 
			{
				this._decisionItem.Reset();
				MakeBestDecision();
				return this._decisionItem;
			}
		}
		
		public float ChangingRoadLaneTimer
		{
			get { return this._changingRoadLaneTimer; }
		}
		
		public float ChangingRoadLaneCostTime
        {
            get { return this._changingRoadLaneCostTime; }
        }

        /// <summary>
        /// Returns the "DecalAnchorPoint" child, lifted 0.6 units above its parent, or the racer's
        /// own transform when that child is missing. While the child is missing the lookup runs
        /// again on every access.
        /// </summary>
        public Transform CacheTransform
		{
            get
            {
                if (null == _cacheTransform)
                {
                    _cacheTransform = transform.Find("DecalAnchorPoint");
                    if (null != _cacheTransform)
                    {
                        _cacheTransform.transform.localPosition = Vector3.up * 0.6f;
                    }
                }

                return null == _cacheTransform ? transform : _cacheTransform;
            }
        }

		
		#endregion
		
		
		/// <summary>
		/// 初始化;
		/// </summary>
		
		public override void Init ()
		{
			// The base Init runs first so the setup below can override what it set.
			base.Init();
			// Obstacle detection only considers the "wall" layer.
			ObstacleDedectionLayer = 1 << LayerMask.NameToLayer("wall");
			
			_racerSetup = this.GetComponent<GALSATIXRacerSetup>();
			// Held still until ProcessEvent sees the race state switch to Going.
			_racerSetup.AICharacter.CanMove = false;
			
			_racerSetup.TheCarPhysics.IsAI = this._isAIMode;
			TickInterval = _racerSetup.AICharacter.TickInterval;
			
			// m_MaxSpeed is in km/h; dividing by 3.6 gives m/s, e.g. 180 km/h becomes 50 m/s.
			float speed =(float)_racerSetup.TheCarPhysics.m_MaxSpeed / 3.6f;
			_racerSetup.AICharacter.MaxSpeed = speed;
			
			// Force limit derived from the car's maximum acceleration attribute; a zero attribute
			// would make this division produce infinity.
			_racerSetup.AICharacter.MaxForce = 100.0f / (3.6f * _racerSetup.TheCarPhysics.GetCarCharacter().GetMaxAttributeValue(ECarAttributeType.EAttribute_ACC));
			
			// Custom must be set before the load call, because only that branch fills
			// _aiConfigData, which the nitro and side-contact decisions need.
			AILevel = eAILevel.Custom;
			LoadAICoefsFromFile(string.Empty);
			
			// The shadow, hang point and flare found here are what UpdateEffect toggles.
			_planeShadow = GetComponentInChildren<LostPolygon.SwiftShadows.SwiftShadow>();
			
			Transform hangPointTransform = transform.Find("HangPoint");
			_hangPoint = null == hangPointTransform ? null : hangPointTransform.gameObject;
			
			hangPointTransform = transform.Find("FlareSetup");
			_flareSetUp = null == hangPointTransform ? null : hangPointTransform.gameObject;
		}
		
		/// <summary>
		/// 焦点移动更新；
		/// </summary>
		public void IndexUpdate()
		{
			/// 1.获取雷达探测数据；
			this.ExcuteRader();
			/// 2.计算投影；
			this.CalculateRoute();
			
			// Shadow and attachment visibility is refreshed after the radar sweep and route
			// update.
			UpdateEffect();
		}
		
		/// <summary>
		/// Only the followed lane is changed here; TargetRoadLaneIndex is set from outside or by
		/// OperateDecision.
		/// </summary>
		public override void CalculateRoute()
		{
			base.CalculateRoute();

            // Human-driven cars keep the base route calculation but no lane blending.
            if (!IsAIMode) return;

			if (null != _racerSetup && null != _racerSetup.AICharacter && null != this.CurrentRefWayPointData)
			{
				// Faster cars blend harder: at speed 20 the factor is 0.1 + 0.2 = 0.3. Mathf.Lerp
				// clamps its factor to 1, so from speed 90 upward the followed lane jumps straight
				// to the target.
				_rlSwitchingLerpValue = 0.1f + 0.01f *_racerSetup.AICharacter.Speed;

				// Within 0.02 lanes of the target, the followed lane and the fine-tuning timer are
				// left alone.
				if (Mathf.Abs(_followedRoadLaneIndex - _targetRoadLaneIndex) > 0.02f)
				{
					float projRoadLaneIndex = CalculateRealProjectRoadLaneIndex();                  // 当前真实的投影RLIndex
					_relaxedRoadLaneFineTuringTimer = 0.0f;
					
					// The projection is clamped to the road so the blend never starts outside the
					// waypoint's lanes.
					projRoadLaneIndex = Mathf.Clamp(projRoadLaneIndex,
					                                -CurrentRefWayPointData.LeftRoadlaneCount, 
					                                CurrentRefWayPointData.RightRoadlaneCount);
					
					// Blends from where the car really is, not from the previous followed value.
					// Example: projection -1.0, target 1.0, factor 0.3 gives -0.4.
					_followedRoadLaneIndex = Mathf.Lerp(projRoadLaneIndex, TargetRoadLaneIndex, _rlSwitchingLerpValue);

					_followedRoadLaneIndex = Mathf.Clamp(_followedRoadLaneIndex,
					                                     -CurrentRefWayPointData.LeftRoadlaneCount, 
					                                     CurrentRefWayPointData.RightRoadlaneCount);
				}
			}
		}
		
		/// <summary>
		/// The neighbour and utility-car radar radii grow with speed: max(20, 2 × speed), so 15
		/// gives 30 and anything below 10 stays at 20.
		/// </summary>
		public override void CalculateDedection()
		{
			base.CalculateDedection();
			
			if (null != _racerSetup && null != _racerSetup.Radar && null != _racerSetup.AICharacter)
			{
				float length = Mathf.Max(20.0f, _racerSetup.AICharacter.Speed * 2.0f);
				_racerSetup.Radar.MaxUtilityCarRadius = _racerSetup.Radar.MaxNeighborRadius = length;
			}
		}

		private void UpdateEffect()
		{
			if (null == _planeShadow || null == _racerSetup
				|| null == _racerSetup.AICharacter || null == SingletonManagers.InGameMainCamera) return;
			
			// True when the car is more than 80 units from the main camera; the squared compare
			// avoids a square root.
			bool isActive = Vector3.SqrMagnitude(_racerSetup.AICharacter.Position - SingletonManagers.InGameMainCamera.transform.position) > 80.0f * 80.0f;
			// The state changes only when it disagrees with the distance: a far car with a visible
			// shadow hides it, and a near car with a hidden shadow shows it. The hang point and
			// flare copy the shadow's new state.
			if (isActive == _planeShadow.gameObject.activeSelf)
			{
				bool toActive = !_planeShadow.gameObject.activeSelf;
				Utils.SetGameObjectActive(_planeShadow.gameObject, toActive);
				Utils.SetGameObjectActive(_hangPoint, toActive);
				Utils.SetGameObjectActive(_flareSetUp, toActive);
				
				// Logs every toggle through the error channel.
				GALSATIXLogs.ErrorFormat("{0}----->{1}", this.name,toActive.ToString());
			}
		}
		
		/// <summary>
		/// The Novice level always loads a fixed resource path and ignores fileName; the other
		/// levels pass fileName through.
		/// </summary>
		protected override void LoadAICoefsFromFile(string fileName)
		{
			switch (AILevel)
			{
				case eAILevel.Novice:
				{
					base.LoadAICoefsFromFile("AILevels/ai_level_novice");
				}
				break;

				case eAILevel.Intermediate:
				{
					base.LoadAICoefsFromFile(fileName);
				}
				break;

				case eAILevel.Pro:
				{
					base.LoadAICoefsFromFile(fileName);
				}
				break;

				// Init passes an empty file name and then reads this racer's row from the AI brain
				// table, indexed by the role data's AI level.
				case eAILevel.Custom:
				{
					base.LoadAICoefsFromFile(fileName);

					_aiConfigData = TableInit.AIBrainLevel[_racerSetup.RacerRegister.CharacterRef.InitRoleData.iAILevel];
				}
				break;
			}
		}
		
		#region New Declared
		/// <summary>
		/// Registration and removal are paired with enable and disable, so a disabled racer
		/// receives no race-state events.
		/// </summary>
		void OnEnable()
		{
			EventManager.RegisterEvent(eEventDefine.EventType_GamingProgressState, this);
		}
		
		void OnDisable()
		{
			EventManager.UnRegisterEvent(eEventDefine.EventType_GamingProgressState, this);
		}
		
		/// <summary>
		/// Only the Going state acts: the car is pointed toward its starting lane on the first
		/// waypoint and then allowed to move.
		/// </summary>
		public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
		{
			if (evt == eEventDefine.EventType_GamingProgressState)
			{
				RacingGameProgressState progressState = param as RacingGameProgressState;
				// Movement is enabled here even if the path or waypoint is missing, in which case
				// the initial acceleration is skipped.
				if (progressState != null && progressState.GamingState == eGamingState.Going)
				{
					if (null != _racerSetup && null != _racerSetup.WayPointPath)
					{
						if (!Utils.IsListNullOrEmpty<GALSATIXWayPointData>(_racerSetup.WayPointPath.CurrentSelectedPath))
						{
							GALSATIXWayPointData wayPoint = _racerSetup.WayPointPath.CurrentSelectedPath[0];
							if (wayPoint != null)
							{
								Vector3 wPosition = wayPoint.CenterPosition;
								// Converts the lane index to metres on the side it lies on.
								// Example: index -1 with a left width of 7 and 2 left lanes gives
								// -3.5, so the point moves 3.5 along -RightNormal, to the left of
								// centre.
								float left = (RoadLaneIndex < 0) ? (RoadLaneIndex * wayPoint.LeftRoadWidth / wayPoint.LeftRoadlaneCount) : (RoadLaneIndex * wayPoint.RightRoadWidth / wayPoint.RightRoadlaneCount);
								wPosition += left * wayPoint.RightNormal;
								
								Vector3 directionVector = wPosition - _racerSetup.AICharacter.Position;
								// The initial acceleration points from the car toward that lane
								// point.
								_racerSetup.AICharacter.InitAccelertation(directionVector);
							}
						}
					}
					
					_racerSetup.AICharacter.CanMove = true;
				}
			}
		}
		#endregion
		
		#region Declared Methods
		/// <summary>
        /// 实时侦测；
        /// </summary>
		protected virtual void MakeBestDecision()
		{
			// 重要度：【突破-》抓取氮气-》躲避-》侧面硬碰-》直线转向】
			if (SearchCar() > 0.0f)		return;
			// The chain stops at the first search that leaves a positive earning value; SearchCar
			// and SearchNitro return the shared record's value, so this order is the priority
			// order.
			if (SearchNitro() > 0.0f)	return;
			if (SearchObstruct() > 0.0f)return;
			// Last in line. The utility-car flag it checks is only refreshed when SearchCar
			// reaches TestingCarEvaion; otherwise the value from an earlier pass still applies.
			if (SearchRelaxedTurning() > 0.0f)return;
		}
		
		/// <summary>
		/// 侦测对手车辆；
        /// </summary>
		protected virtual float SearchCar()
		{
			// The decision is skipped when its bit is cleared in the mask.
			if (!PassOpenAIDecisionMaskTesting(eAIDecisionType.TargetToOvertake) || !IsDetectedListValid()) return 0.0f;
			
			List<GALSATIXDetectableObject> neighborsList = _racerSetup.Radar.GetResortedCarsList();
			if (Utils.IsListNullOrEmpty<GALSATIXDetectableObject>(neighborsList))
			{
				return 0;
			}
			
			//// 超车测试；
			TestingCarEvaion(neighborsList);
			
			// Positive only if TestingEmptyRoadLane stored an overtake decision.
			return _decisionItem.EarningValue;
		}
		
		/// <summary>
        /// 侦测周围是否有Nitro
		/// 由于这里发现Nitro是相对距离的，意味着可能我走过去吃的时候，那个Nitro已经消失，返回了是否可以吃Nitro，而不是吃Nitro的决策，修改为发决策（后续可能还要修改为检查朝该方向走不会撞墙）；
		/// 这里还需要解决Nitro后续还存在着，但是已经进入视野，导致本该去吃这个Nitro的检测，因为进入视野而无法通过，导致该Nitro不会被吃掉（目前有做进入视野的RayCast,存在的问题：如果存在地形多段差异，导致按视野顺序可以看见中间段，但会战胜射线）；
        /// </summary>
		protected virtual float SearchNitro()
		{
			// No decision without physics, radar or the level table, since the nitro probability
			// comes from that table.
			if (null == _racerSetup 		||
				null == _racerSetup.TheCarPhysics ||
				null == _racerSetup.Radar		||
				null == _aiConfigData)
				return 0.0f;
			
			List<GameObject> nitroList = _racerSetup.Radar.GetDetectedNitroList();
			if (Utils.IsListNullOrEmpty<GameObject>(nitroList))
			{
				return 0;
			}

			// Room left in the tank. Below one unit, no nitro is worth chasing.
			float nitroRemainCapacity = (float) _racerSetup.TheCarPhysics.NitrogenMax - (float) _racerSetup.TheCarPhysics.NitrogenCurrent;
			if (null != _racerSetup.TheCarPhysics && nitroRemainCapacity < 1.0f) return 0.0f;
			
			if (Utils.IsListNullOrEmpty<GameObject>(nitroList)) return 0.0f;
		
			// maxCapacity tracks the best usable amount; minEvationRLIndex tracks the smallest
			// lane gap among accepted pickups.
			float maxCapacity = 0.0f, minEvationRLIndex = float.MaxValue;   // 车流计量的大小
			// A sentinel below -10000 means no nitro has been picked yet.
			float targetRLIndex = -99999.0f;                                    // 一定注意是浮点运算
			GameObject targetNitro = null;
			
			foreach (GameObject iNitro in nitroList)
			{
				if (null == iNitro) continue;
				GALSATIXNitroData nitroData = GALSATIXNitroContainer.Instance.TryGetNitroCapacity(iNitro);
				
				if (nitroData == null || nitroData.NitroCapacity < 1.0f)
					continue;
				
				// Usable amount is capped by the tank room: a 50-unit pickup with 30 units of room
				// counts as 30.
				float capacity = Mathf.Min(nitroData.NitroCapacity, nitroRemainCapacity); 
				// A pickup is accepted when its usable amount is at least the best so far, with
				// 0.001 tolerance for ties. It replaces the pick only if its lane gap is smaller
				// than every gap accepted before, including gaps from lower-capacity pickups.
				if (capacity > maxCapacity - 0.001f)
				{
					maxCapacity = capacity;
					// Lane gap is measured from the followed lane, not the projected one.
					float evationRLIndex = Mathf.Abs(nitroData.RoadLaneIndex - _followedRoadLaneIndex);
					if (evationRLIndex < minEvationRLIndex)
					{
						minEvationRLIndex = evationRLIndex;
						targetRLIndex = nitroData.RoadLaneIndex;
						targetNitro = iNitro;
					}
				}
			}
			
			// 概率判断  且不能重复状态决策，否则车子会停在原地动弹不得
            if (targetRLIndex > -10000.0f && _targetNitroGameObject != targetNitro && GALSATIXRandom.IsHitProbability(_aiConfigData._fGrabNitroPossibility))
            {
                // Decisions only happen when a pickup was found, it differs from the one chosen
                // last time, and the probability roll hits. Choosing the same pickup again could
                // leave the car stuck on the same target.
                _decisionItem.EarningValue = 1.0f;
                _decisionItem.TargetGameObject = targetNitro;
                _decisionItem.DecisionType = eAIDecisionType.TargetToNitro;
                _decisionItem.TargetRoadLaneIndex = targetRLIndex;
                _decisionItem.DecisionObjectType = eRadarDetectedObjectType.Nitro;

                // Remembered so the next pass will not choose this pickup again immediately.
                _targetNitroGameObject = targetNitro;
            }
			
			return _decisionItem.EarningValue;
		}
		
		/// <summary>
        /// 紧急转向，减少损失；
        /// </summary>
		protected float SearchObstruct()
		{
			if (null == _racerSetup 			||
				null == _racerSetup.AICharacter	||
				null == _racerSetup.Radar		||
				null == _aiConfigData)
			{
				return 0.0f;
			}

            // Reacts only to left or right contact; front and rear collisions are ignored here.
            if (null != _racerSetup && null != _racerSetup.CarCollision && _racerSetup.CarCollision.IsCollisionState)
            {
				if (_racerSetup.CarCollision.CollisionPositionType == eCollisionPositionType.Left ||
					_racerSetup.CarCollision.CollisionPositionType == eCollisionPositionType.Right)
					{
						// The level table's scrape probability decides whether this contact
						// produces a side-stuck decision. No target lane is written, so
						// OperateDecision leaves the lane unchanged unless the record's lane value
						// is valid.
						if (GALSATIXRandom.IsHitProbability(_aiConfigData._fScrapePossibility))
						{
							GALSATIXLogs.ErrorFormat("{0}与玩家侧面接触!!!!", name);
							_decisionItem.EarningValue = 1.0f;
							_decisionItem.DecisionType = eAIDecisionType.TargetToSideStuck;
							_decisionItem.DecisionObjectType = eRadarDetectedObjectType.Player_NPCCar;
						}
					}
            }
			
			// Returns 0 unless the side-contact branch ran or an earlier search already set the
			// value.
			return _decisionItem.EarningValue;
		}
		
		/// <summary>
        /// 有限增加车周测的探测范围；
        /// </summary>
		public void TestingCarEvaion(List<GALSATIXDetectableObject> neighborsList)
		{
			// Leaves the previous lists untouched when anything needed is missing.
			if (null == _racerSetup 	 || null == _racerSetup.AICharacter ||
				Utils.IsListNullOrEmpty<GALSATIXDetectableObject>(neighborsList) || null == _racerSetup.WayPointPath ||
				null == CurrentRefWayPointData)
				return;
				
			// All three collections are rebuilt on every call, so they describe only this sweep.
			_busyRoadLaneIndex.Clear();
			_emptyRoadLaneIndex.Clear();
			_detObjDic.Clear();
			
			_forwardRangeHaveUtilityCar = false;
			
            /// 由短到长进入Valence；
			neighborsList.Sort((a, b) => Mathf.RoundToInt(Vector3.SqrMagnitude(_racerSetup.AICharacter.Position - a.Position) - Vector3.SqrMagnitude(_racerSetup.AICharacter.Position - b.Position)));
			
			// The neighbour list is now sorted nearest first. The comparator rounds the
			// squared-distance difference, so cars within 0.5 of each other compare equal.
			float projRoadLaneIndex = CalculateRealProjectRoadLaneIndex();
			
			foreach (GALSATIXDetectableObject iDetObj in neighborsList)
            {
				// Only cars in the forward range count; null or destroyed entries are skipped.
				if (null == iDetObj || null == iDetObj.gameObject || !_racerSetup.AICharacter.IsInForwardRange(iDetObj.Position))
				{
					continue;
				}

                if (iDetObj.DetectedObjectType == eRadarDetectedObjectType.UtilityCar && !_forwardRangeHaveUtilityCar)
				{
					_forwardRangeHaveUtilityCar = true;
				}
                
				// Each neighbour is measured against its own nearest waypoint, because its lane
				// widths can differ from ours.
				GALSATIXWayPointData detRefWayPoint = ProjectRoadLaneIndex(iDetObj.Position);
				
				float dealingRLIndex		= PRKAIUtils.CalculateRoadLaneIndexByBackwardWayPointItem(iDetObj.Position, detRefWayPoint);
				// Lateral clearance in metres: both half widths plus a fixed error margin.
				float necessaryRoadWidth 	= _racerSetup.AICharacter.InitHalfSize.x + iDetObj.InitHalfSize.x + PRKAIConstData.CarExtraErrorSizeVector.x;
				
				// Lanes per metre on each side, used to convert metres into lane units.
				float leftMultiDivideRatio 		= detRefWayPoint.LeftRoadlaneCount / detRefWayPoint.LeftRoadWidth;			/// recipro
				float rightMultiDivideRatio 	= detRefWayPoint.RightRoadlaneCount / detRefWayPoint.RightRoadWidth;		/// recipro
				
				// Along-path distance from this car to the neighbour: the difference of the two
				// waypoints' start offsets, corrected by each car's progress past its waypoint.
				// Negative results become 0, so cars beside or behind count as touching.
				float paLength = detRefWayPoint.ToStartAlongPathLength - CurrentRefWayPointData.ToStartAlongPathLength
					- PRKAIUtils.ProjectPathLengthToCurrentWayPoint(CurrentRefWayPointData, _racerSetup.AICharacter.Position)
					+ PRKAIUtils.ProjectPathLengthToCurrentWayPoint(detRefWayPoint, iDetObj.Position);
				paLength = Mathf.Max(0.0f, paLength);
				
				// 如果下一个位置将会与检测结果重叠;;
				if (PRKAIUtils.GetRoadWidthBetweenRoadLanes(projRoadLaneIndex, dealingRLIndex, detRefWayPoint) < necessaryRoadWidth && CanChasingToOtherCar(_racerSetup.AICharacter, iDetObj, paLength))
				{
					// Reached only when the lateral gap is too small and this car would close the
					// gap within about two seconds, per CanChasingToOtherCar.
					_detObjDic.Add(iDetObj, dealingRLIndex);		/// Dictionary的key是惟一的;
					
					// A blocked range of one clearance width is added around the neighbour's lane,
					// as a (low, high) pair.
					if (dealingRLIndex < 0.0f)
					{
						// Example: 2 left lanes over 7 m give 2/7 lanes per metre, so a 2.5 m
						// clearance is about 0.714 lanes.
						float standardWidth = necessaryRoadWidth * leftMultiDivideRatio;
						
						_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(dealingRLIndex - standardWidth, detRefWayPoint));
						// The left offset in metres is compared with the clearance. At index -1.5
						// (5.25 m) the range stays on the left: about -2.214 to -0.786 before
						// clamping.
						if (Mathf.Abs(dealingRLIndex / leftMultiDivideRatio) > necessaryRoadWidth)
						{
							_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(dealingRLIndex + standardWidth, detRefWayPoint));
						}
						else
						{
							// Otherwise the range crosses the centre line. At index -0.5 (1.75 m),
							// the 0.75 m left over is converted with the right side's ratio, e.g.
							// 0.214 lanes at 2/7.
							float remainWidth = (necessaryRoadWidth - Mathf.Abs(dealingRLIndex / leftMultiDivideRatio)) * rightMultiDivideRatio;
							_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(remainWidth, detRefWayPoint));
						}
					}
					else
					{
						// Mirror of the left case: the low end is computed first and the high end
						// second, so the pair order stays (low, high).
						float standardWidth = necessaryRoadWidth * rightMultiDivideRatio;
						// The neighbour is far enough right of centre that the range stays on the
						// right side.
						if (Mathf.Abs(dealingRLIndex / rightMultiDivideRatio) > necessaryRoadWidth)
						{
							_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(dealingRLIndex - standardWidth, detRefWayPoint));
						}
						else
						{
							// The left over clearance spills onto the left side, converted with
							// the left ratio and negated.
							float remainWidth = (necessaryRoadWidth - Mathf.Abs(dealingRLIndex / rightMultiDivideRatio)) * leftMultiDivideRatio;
							_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(-remainWidth, detRefWayPoint));
						}
						_busyRoadLaneIndex.Add(PRKAIUtils.ClampRoadLaneIndex(dealingRLIndex + standardWidth, detRefWayPoint));
					}
				}
			}
			
			// Chooses a free lane from the ranges gathered above and may store an overtake
			// decision.
			TestingEmptyRoadLane(projRoadLaneIndex);
		}
		
		/// <summary>
		/// Passes the open AI decision mask testing; 
		/// Determine whether the decision have a higher priority over the other;
		/// </summary>
		/// <returns><c>true</c>, if open AI decision mask testing was passed, <c>false</c> otherwise.</returns>
		/// <param name="aiDecision">Ai decision.</param>
		protected bool PassOpenAIDecisionMaskTesting(eAIDecisionType aiDecision)
		{
			// Passes when any bit of the decision value is set in the mask. Example: mask 5 passes
			// a decision worth 4 but fails one worth 2.
			return (this._openAIDecisionMask & (int) aiDecision) > 0;
		}
		
		/// <summary>
		/// 对决策结果进行响应；
		/// </summary> 
		public virtual void OperateDecision()
		{
			// Lane values below -10000 are the "no target" sentinel, and the current target is
			// kept.
			if (_decisionItem.TargetRoadLaneIndex < -10000.0f) return;
			
			// The lane is copied exactly as decided; CalculateRoute blends toward it over later
			// ticks.
			TargetRoadLaneIndex = _decisionItem.TargetRoadLaneIndex;
		}
		
		/// <summary>
        /// 判断侦测列表是否可以刷新；
        /// 一般在调试的时候通过固定
        /// </summary>
		protected bool IsDetectedListValid()
		{
			// Used by SearchCar to refuse work when the radar or the moving character is missing.
			return null != _racerSetup &&
					null != _racerSetup.AICharacter &&
					null != _racerSetup.Radar;
		}

        /// <summary>
        /// 获取当前的WayPoint;
        /// </summary>
        /// <value>The current ref way point data.</value>
        public GALSATIXWayPointData CurrentRefWayPointData
        {
            get
            {
                // The waypoint at the path's current moving index, or null without a path.
                return null == _racerSetup || null == _racerSetup.WayPointPath ? null : _racerSetup.WayPointPath.MovingIndexWayPointDat;
            }
        }
		
		/// <summary>
		/// Overtake decisions record the target car's speed as the speed to match.
		/// </summary>
		protected void SetOverTakeDecision(float resRLIndex, GALSATIXDetectableObject npc, bool forceOverTake = false)
		{
			SetDecisionItem(resRLIndex, npc, eAIDecisionType.TargetToOvertake, eRadarDetectedObjectType.Player_NPCCar, npc.Speed, forceOverTake);
		}
		
		/// <summary>
		/// Fills every field the decisions use and fixes the earning value at 1, so the chain stops
		/// after this decision.
		/// </summary>
		protected void SetDecisionItem(float resRLIndex, GALSATIXDetectableObject npc, eAIDecisionType decisionType, eRadarDetectedObjectType detectedObjType, float targetSpeed = 0.0f, bool forceOverTake = false)
		{
			_decisionItem.TargetRoadLaneIndex = resRLIndex;
			_decisionItem.DecisionDetableObject = npc;
			_decisionItem.EarningValue = 1.0f;
			_decisionItem.DecisionType = decisionType;
			_decisionItem.DecisionObjectType = detectedObjType;
			_decisionItem.TargetSpeed = targetSpeed;
			_decisionItem.ForceOverTake = forceOverTake;
		}
		
		/// <summary>
        /// 获取当前WayPoint;
        /// </summary>
        /// <returns>The current way point data.</returns>
        /// <param name="crtWorldPos">Crt world position.</param>
		public GALSATIXWayPointData ProjectRoadLaneIndex(Vector3 crtWorldPos)
		{
			// Despite its name, this method returns waypoint data. The index is searched around
			// the current moving index, with looping taken from the character.
			int projectedMovingIndex = PRKAIUtils.RemapNewPositionIndex(_racerSetup.WayPointPath.CurrentSelectedPath,
			                                                                crtWorldPos,
			                                                                _racerSetup.WayPointPath.CrtMovingIndex,
			                                                                _racerSetup.AICharacter.IsPathLoop);
			
			// The remapped index is used directly, so it must fall inside the selected path.
			return _racerSetup.WayPointPath.CurrentSelectedPath[projectedMovingIndex];
		}

		protected virtual float SearchRelaxedTurning()
		{
			// Also skipped when TestingCarEvaion saw a utility car ahead.
			if (null == _racerSetup || null == _racerSetup.AICharacter ||
				null == _racerSetup.WayPointPath || null == CurrentRefWayPointData ||
				_forwardRangeHaveUtilityCar)
				return 0.0f;

			// Keeps the nearest qualifying blocker when several cars are ahead.
			float detDis = float.MaxValue;

			// Compared against every other character's lane; a match needs a gap under 0.1 lanes.
			float projRoadLaneIndex = CalculateRealProjectRoadLaneIndex();
			foreach (PRKAICarCharacter detCharacter in _racingMgr.AllCharacters)
			{
				if (null == detCharacter || detCharacter == _racerSetup.AICharacter ||
					!_racerSetup.AICharacter.IsInForwardRange(detCharacter.Position))
				{
					continue;
				}

				GALSATIXWayPointData detRefWayPoint = ProjectRoadLaneIndex(detCharacter.Position);
				float dealingRLIndex = PRKAIUtils.CalculateRoadLaneIndexByBackwardWayPointItem(detCharacter.Position, detRefWayPoint);

				// A blocker must be nose-to-tail close: squared distance under the squared sum of
				// both half lengths plus 1.5.
				float dis = Vector3.SqrMagnitude(_racerSetup.AICharacter.Position - detCharacter.Position);
				float necessaryDis = _racerSetup.AICharacter.InitHalfSize.z + detCharacter.InitHalfSize.z + 1.5f;
				if (dis < necessaryDis * necessaryDis && Mathf.Abs(projRoadLaneIndex - dealingRLIndex) < 0.1f && dis < detDis)
				{
					detDis = dis;
					// A different nearest blocker restarts the two-second timer, and so does a
					// closer one found later in the same pass.
					if (_relaxedDetObj != detCharacter)
					{
						_relaxedDetObj = detCharacter;
						_relaxStartTime = Utils.GetGameRunningTime();
					}
					else if (_relaxStartTime > 0.0f && Utils.GetGameRunningTime() - _relaxStartTime > 2.0f)
					{
						// Runs only after the same car has blocked this lane for more than two
						// seconds.
						float rlIndexDistance = float.MaxValue;
						float resRLIndex = -10001f;
						
						// Tries each lane centre from the far left to the far right. With 2 lanes
						// per side the candidates are -1.5, -0.5, 0.5 and 1.5.
						for (int i = -(int)detRefWayPoint.LeftRoadlaneCount; i < (int)detRefWayPoint.RightRoadlaneCount; ++i)
						{
							float newRLIndex = i + 0.5f;
							
							float newRLIndexDistance = Mathf.Abs(newRLIndex - projRoadLaneIndex);
							// The car's own lane (gap ≤ 0.5) is excluded, and ties keep the
							// leftmost. From -0.5, both -1.5 and 0.5 are 1.0 away, so -1.5 wins.
							if (newRLIndexDistance < rlIndexDistance && newRLIndexDistance > 0.5f && IsRoadLaneRelax(newRLIndex, detCharacter))
							{
								rlIndexDistance = newRLIndexDistance;
								resRLIndex = newRLIndex;
							}
						}
						
						// A forced overtake around the blocker is stored only when some lane is
						// clear.
						if (resRLIndex > -10000.0f)
						{
							SetOverTakeDecision(resRLIndex, _relaxedDetObj, true);
							GALSATIXLogs.ErrorFormat("{0}车头是:{1} resRLIndex = {2}", name, _relaxedDetObj.name, resRLIndex);
						}
						
						// The timer and blocker are cleared whether or not a lane was found, so a
						// still-blocked car waits another two seconds.
						_relaxStartTime = -1.0f;
						_relaxedDetObj = null;
						
						// Returns 1 even when no lane was set, which stops the chain.
						return 1.0f;
					}
				}
			}

			// No blocker has lasted two seconds yet.
			return 0.0f;
		}
		
		/// <summary>
		/// A lane counts as clear when no other forward character, ignoring this car and the given
		/// blocker, sits within 0.1 lanes of it.
		/// </summary>
		private bool IsRoadLaneRelax(float rlIndex, PRKAICarCharacter targetAICharacter)
		{
			foreach (PRKAICarCharacter detCharacter in _racingMgr.AllCharacters)
			{
				if (null == detCharacter || 
					detCharacter == _racerSetup.AICharacter ||
					!_racerSetup.AICharacter.IsInForwardRange(detCharacter.Position) || 
					detCharacter == targetAICharacter)
				{
					continue;
				}
				
				GALSATIXWayPointData detRefWayPoint = ProjectRoadLaneIndex(detCharacter.Position);
				float dealingRLIndex = PRKAIUtils.CalculateRoadLaneIndexByBackwardWayPointItem(detCharacter.Position, detRefWayPoint);
				
				// 处于同一车道测试点，则认为这个不通;
				if (Mathf.Abs(rlIndex - dealingRLIndex) < 0.1f)
				{
					// One car in that lane is enough to reject it.
					return false;
				}
			}
			
			return true;
		}
		
        /// <summary>
        /// 获得真实投影车道号；
        /// </summary>
        /// <returns>The projection road lane index.</returns>
		protected float CalculateRealProjectRoadLaneIndex()
		{
			/// 与上一个refWaypoint进行比对;
			if (null != CurrentRefWayPointData && null != _racerSetup && null != _racerSetup.WayPointPath)
			{
				// The path projection is trusted only within the waypoint's lane span, plus a tiny
				// tolerance for floating-point error.
				float realProjRoadLaneIndex = _racerSetup.WayPointPath.ProjectRoadLaneIndex();
				if (realProjRoadLaneIndex > - CurrentRefWayPointData.LeftRoadlaneCount - 0.000001f && realProjRoadLaneIndex < CurrentRefWayPointData.RightRoadlaneCount + 0.000001f)
				{
					return realProjRoadLaneIndex;
				}
			}
			// Outside that span, or without path data, the stored RoadLaneIndex is used instead.
			return RoadLaneIndex;
		}
		
		/// <summary>
		/// Checks whether self would reach other within about two seconds, given the along-path gap
		/// length and the speeds.
		/// </summary>
		public bool CanChasingToOtherCar(GALSATIXDetectableObject self, GALSATIXDetectableObject other, float length)
		{
			if (null == self || null == other) return false;
			
			// A positive velocity dot product counts the cars as moving the same way.
			bool isSameDrive = Vector3.Dot(self.Velocity, other.Velocity) > 0;
			// A slower car cannot catch one moving the same way.
			if (isSameDrive && self.Speed < other.Speed) 
				return false;
			
			// Gap allowance in length units: both half lengths plus 3.
			float device = self.InitHalfSize.z + other.InitHalfSize.z + 3.0f;
			
			float relatedSpeed = isSameDrive ? self.Speed - other.Speed : self.Speed + other.Speed;
			// True when the closing speed covers the remaining gap in two seconds. Example: speeds
			// 30 and 20 the same way, half lengths 2 and 2, length 25: closing 10 × 2 = 20, which
			// beats 25 - 7 = 18.
			return (relatedSpeed * 2.0f) > Math.Max(0.0f, (length - device));
		}
		
		/// <summary>
		/// Returns the recorded blocker whose lane is nearest rlIndx, or null when none was
		/// recorded this sweep.
		/// </summary>
		public GALSATIXDetectableObject GetEvasionTarget(float rlIndx)
		{
			if (Utils.IsDictionaryNullOrEmpty<GALSATIXDetectableObject, float>(_detObjDic))
			{
				return null;
			}
			
			float distance = float.MaxValue;
			GALSATIXDetectableObject target = null;
			
			foreach (KeyValuePair<GALSATIXDetectableObject,float> kvPair in _detObjDic)
			{
				// On equal distances, whichever entry the dictionary enumerates first is kept.
				float rlDistance = Mathf.Abs(kvPair.Value - rlIndx);
				if (rlDistance < distance)
				{
					distance = rlDistance;
					target = kvPair.Key;
				}
			}
			
			return target;
		}
		
		/// <summary>
		/// 
		/// 按最佳躲避模式：找到距离目标点最近的无阻挡车道;
		/// 无最佳躲避模式：Greedy weight i+1 -> 可以根据冲刺Nitro的价值来决定是否Greedy;
		/// </summary>
		/// <param name="selfProjRLIndex">Self proj RL index.</param>
		public bool TestingEmptyRoadLane(float selfProjRLIndex)
		{
			// With no blocked ranges there is nothing to steer around, and the method returns
			// false without logging.
			if (_busyRoadLaneIndex.Count > 0)
			{
				for (int i = 0; i < 4; ++i)
				{
					// Candidates are fixed at the four centres -1.5, -0.5, 0.5 and 1.5, whatever
					// the waypoint's lane counts.
					float candidateRLIndex = i-1.5f;
					bool isFreeLane = true;
					// Ranges are read as pairs; a candidate inside any open range (low, high) is
					// blocked. A candidate exactly on an end point stays free.
					for (int j = 0; j < _busyRoadLaneIndex.Count / 2; ++j)
					{
						if (_busyRoadLaneIndex[j * 2] < candidateRLIndex && candidateRLIndex < _busyRoadLaneIndex[j * 2 + 1])
						{
							isFreeLane = false;
						}
					}
					
					if (isFreeLane)
					{
						_emptyRoadLaneIndex.Add(candidateRLIndex);
					}
				}
				
				if (_emptyRoadLaneIndex.Count > 0)
				{
					// Nearest free lane first, measured from this car's projected lane.
					_emptyRoadLaneIndex.Sort((a, b) => {return Mathf.Abs(a-selfProjRLIndex).CompareTo(Mathf.Abs(b-selfProjRLIndex)); });
					// 主判，向最近的创建taskObject;
					
					foreach (float iEmptyVision in _emptyRoadLaneIndex)
					{
						// Ties the free lane to the blocker whose lane is closest to it.
						GALSATIXDetectableObject detObj = GetEvasionTarget(iEmptyVision);
						if (null != detObj)
						{
						    // Finds which side of this car's heading line the blocker lies on.
						    eTurnDirection turnDirection = PRKAIUtils.GetPointSideForSegment(_racerSetup.AICharacter.Position, _racerSetup.AICharacter.Position
						                                                                          + _racerSetup.AICharacter.ForwardVelocityDirection(), detObj.Position);

						    // Steer right only when the blocker is on the left, and left only when
						    // it is on the right, so the move leads away from it.
						    if (iEmptyVision > selfProjRLIndex && turnDirection == eTurnDirection.Left)
							{
								GALSATIXLogs.ErrorFormat("name = {0} 通过最优【右转】测试:{1} 超越:{2}", name, iEmptyVision, detObj.name);
								SetOverTakeDecision(iEmptyVision, detObj);
								return true;
							}
							else if (iEmptyVision < selfProjRLIndex && turnDirection == eTurnDirection.Right)
							{
								GALSATIXLogs.ErrorFormat("name = {0} 通过最优【左转】测试:{1}  超越:{2}", name, iEmptyVision, detObj.name);
								SetOverTakeDecision(iEmptyVision, detObj);
								return true;
							}
						}
					}
					
					// 由于最优模式存在浮点数错误，需要进行冗余的次优模式 -> 按照射线检测进行回车;
					eTurnDirection turningDirection = PRKAIUtils.RaycastTurnDirection(selfProjRLIndex, this.CurrentRefWayPointData);
					// Fallback: a raycast picks the turning side, and the nearest free lane on
					// that side is taken.
					if (turningDirection == eTurnDirection.Right)
					{
						foreach (float iEmptyVision in _emptyRoadLaneIndex)
						{
							if (iEmptyVision > selfProjRLIndex)
							{
								GALSATIXLogs.ErrorFormat("name = {0} 通过次优【右转】测试:{1}", name, iEmptyVision);
								SetOverTakeDecision(iEmptyVision, GetEvasionTarget(iEmptyVision));
								return true;
							}
						}
					}
					else
					{
						// Any result other than Right takes the left-hand search.
						foreach (float iEmptyVision in _emptyRoadLaneIndex)
						{
							if (iEmptyVision < selfProjRLIndex)
							{
								GALSATIXLogs.ErrorFormat("name = {0} 通过次优【左转】测试:{1}", name, iEmptyVision);
								SetOverTakeDecision(iEmptyVision, GetEvasionTarget(iEmptyVision));
								return true;
							}
						}
					}
				}
				
				// Logged when free lanes are absent or none lie on a usable side.
				GALSATIXLogs.ErrorFormat("{0}未通过测试——————）————————————————————", name);
			}
			
			return false;
		}

		/// <summary>
		/// 判定车道是否可用，防止因为没有抓住车辆的正确位置而让NPC重复测试导致切回车道失败
		/// </summary>
		/// <returns></returns>
		public bool CanAvoidDetectedObject(GALSATIXDetectableObject detObj)
		{
			// Repeats the TestingCarEvaion overlap test for one car: false while it still overlaps
			// laterally and would be caught within two seconds.
			float projRoadLaneIndex = CalculateRealProjectRoadLaneIndex();
			if (null != detObj)
			{
				GALSATIXWayPointData detRefWayPoint = ProjectRoadLaneIndex(detObj.Position);
				float dealingRLIndex = PRKAIUtils.CalculateRoadLaneIndexByBackwardWayPointItem(detObj.Position, detRefWayPoint);
				
				float necessaryRoadWidth = _racerSetup.AICharacter.InitHalfSize.x + detObj.InitHalfSize.x + PRKAIConstData.CarExtraErrorSizeVector.x;

				float leftMultiDivideRatio = detRefWayPoint.LeftRoadlaneCount / detRefWayPoint.LeftRoadWidth;			/// recipro
				float rightMultiDivideRatio = detRefWayPoint.RightRoadlaneCount / detRefWayPoint.RightRoadWidth;		/// recipro

				float paLength = detRefWayPoint.ToStartAlongPathLength - CurrentRefWayPointData.ToStartAlongPathLength
					- PRKAIUtils.ProjectPathLengthToCurrentWayPoint(CurrentRefWayPointData, _racerSetup.AICharacter.Position)
					+ PRKAIUtils.ProjectPathLengthToCurrentWayPoint(detRefWayPoint, detObj.Position);
				paLength = Mathf.Max(0.0f, paLength);

				// 如果下一个位置将会与检测结果重叠;;		
				if (PRKAIUtils.GetRoadWidthBetweenRoadLanes(projRoadLaneIndex, dealingRLIndex, detRefWayPoint) < necessaryRoadWidth && CanChasingToOtherCar(_racerSetup.AICharacter, detObj, paLength))
				{
					// The previously avoided car is still in the way, so the lane change should
					// not be undone yet.
					GALSATIXLogs.ErrorFormat("name = {0} 还不能躲开上一次要躲避的车辆:{1}", name, detObj.name);
					return false;
				}
			}
			
			// A null object or a cleared gap allows the change.
			return true;
		}
		
		/// <summary>
		/// Stops path progress, zeroes velocity and freezes position and all rotation axes. Nothing
		/// happens unless physics, chassis and path are all present.
		/// </summary>
		public void PauseMoving()
		{
			if (null != _racerSetup &&
					null != _racerSetup.TheCarPhysics &&
					null != _racerSetup.TheCarPhysics.m_Chassis &&
					null != _racerSetup.WayPointPath)
				{
					_racerSetup.WayPointPath.PauseMoving = true;
					_racerSetup.TheCarPhysics.m_Chassis.velocity = Vector3.zero;
					// Both position and rotation are frozen, so collisions cannot push the paused
					// car.
					_racerSetup.TheCarPhysics.m_Chassis.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
				}
		}
		
		/// <summary>
		/// Clears every constraint and unpauses the path; velocity is not restored, so the car
		/// starts again from rest.
		/// </summary>
		public void ResumeMoving()
		{
			if (null != _racerSetup &&
					null != _racerSetup.TheCarPhysics &&
					null != _racerSetup.TheCarPhysics.m_Chassis &&
					null != _racerSetup.WayPointPath)
				{
					_racerSetup.WayPointPath.PauseMoving = false;
					_racerSetup.TheCarPhysics.m_Chassis.constraints = RigidbodyConstraints.None;
				}
		}
		
		/// <summary>
		/// Hands a car between human and AI control; toAIControl picks the new owner, and
		/// openAIThinking is passed on to the component switch.
		/// </summary>
		public void SwitchingControlStyle(bool toAIControl, bool openAIThinking = false)
		{
			if (null != _racerSetup && null != _racerSetup.RacerRegister &&
				null != _racerSetup.AICharacter && null != _racerSetup.WayPointPath)
			{
				// For the player car the AI state is primed before the components switch, so
				// control continues smoothly.
				if (_racerSetup.RacerRegister.IsPlayer)
				{	
					// The AI's acceleration starts along the car's current forward direction.
					_racerSetup.AICharacter.InitAccelertation(_racerSetup.AICharacter.ForwardVelocityDirection());
					
					// The target lane becomes the current projected lane, clamped to ±1.5, the
					// outer lane centres used by TestingEmptyRoadLane.
					TargetRoadLaneIndex = Mathf.Clamp(_racerSetup.WayPointPath.UpdateProjectRoadLaneIndex(_racerSetup.AICharacter.Position), -1.5f, 1.5f);

                    _racerSetup.SetPlayerAIComponents(toAIControl, openAIThinking);
					
					if (null != _racerSetup.TheCarPhysics) _racerSetup.TheCarPhysics.SetDriveState(eDriveState.Normal);
					// Path mapping runs only while a human drives.
					if (null != _racerSetup.PathMapping) _racerSetup.PathMapping.enabled = !toAIControl;
				}
				else
				{
					// Non-player cars are only ever switched away from AI here; a request to give
					// them AI is ignored.
					if (!toAIControl)
					{
						_racerSetup.SetPlayerAIComponents(toAIControl, openAIThinking);
					}
				}
			}
		}
				
		/// <summary>
		/// Debug hooks polled in FixedUpdate: releasing X puts the car under AI control without
		/// thinking, and releasing S returns it to manual control.
		/// </summary>
		public void FixedUpdate()
		{
			#region 开启远程监控逻辑;
			// Each key handler returns at once, so only one switch happens per step.
			if (Input.GetKeyUp(KeyCode.X))
			{
				SwitchingControlStyle(true, false);
				
				return;
			}
			
			if (Input.GetKeyUp(KeyCode.S))
			{
				SwitchingControlStyle(false);
				
				return;
			}
			#endregion
		}
		#endregion
	}
}
