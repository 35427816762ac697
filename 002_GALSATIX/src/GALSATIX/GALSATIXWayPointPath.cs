/*
 * Tracks one racer's progress along a waypoint route held by RacingManager, and derives lap state,
 * remaining distance, wrong-way status and reset poses from it. InitData picks a route and adds
 * per-racer flags, keyed by DataID, to the shared waypoint data. After that, each DoUpdate tick
 * first advances the position index, which drives passed flags, checkpoint events, lap start and
 * finish, and LeftPathLength. It then advances the moving index, which detects leaving and
 * rejoining the right road, and finally updates the wrong-way timer. Branch selection and
 * RoadMapping can swap the current RouteItem and remap the indices into it, but only after a lap
 * has started. Two static dictionaries rank every racer that is off the right road by when it
 * left, and turn that rank into a distance penalty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GALSATIX;
using System.Linq;

namespace GALSATIX
{
    public class GALSATIXWayPointPath : GALSATIXRacerBase
    {
        /// <summary>
        /// When true, finishing a lap resets the position index to 0 and clears every passed flag
        /// of this racer, so the next lap is tracked from scratch.
        /// </summary>
        [SerializeField]
        private bool _isRecycle = false;
        /// <summary>
        /// Key this racer uses in every shared per-waypoint dictionary (HavePassedDic,
        /// HaveSelected) and in the static wrong-way tables; -1 until InitData assigns it. It also
        /// scales the pre-start offset added in UpdateLeftLength.
        /// </summary>
        [SerializeField]
        private int _dataID = -1;
        /// <summary>
        /// Index driven by UpdateMovingIndex; unlike _positionIndex it wraps on non-separated
        /// routes, and it is the index read by reset, prediction, lane projection and the wrong-way
        /// timer.
        /// </summary>
        [SerializeField]
        private int _crtMovingIndex = 0;
        /// <summary>
        /// Written through a ref argument by PRKAIUtils.MapPreDistanceToPointOnPath inside
        /// MapPreDistanceToPointOnPath, and exposed read-only as TargetIndex.
        /// </summary>
        [SerializeField]
        private int _targetIndex = 1;
        /// <summary>
        /// Set by CheckLap when a lap opens, and cleared after a lap finishes only if a
        /// FinishOneLap handler exists. While false, ReselectBranchUpdate ignores new routes and
        /// UpdateLeftLength never treats the end point as passed.
        /// </summary>
        [SerializeField]
        private bool _isStartNewLap = false;
        /// <summary>
        /// Starts true, and InitData sets it true again, so UpdatePositionIndex does nothing until
        /// CheckLap clears it at the start of the first lap.
        /// </summary>
        [SerializeField]
        private bool _isMovingInWrongWay = true;         //上一次是否是逆向行驶的    
        /// <summary>
        /// These are static, so they are shared by every racer instance. Entries are keyed by
        /// DataID, which must be unique per racer. An instance's OnDestroy removes only its own
        /// entries from them.
        /// </summary>
        private static Dictionary<int, float> TriggerWrongWayDic = new Dictionary<int, float>();         //逆向行驶的时间触发器
        /// <summary>
        /// Per-racer penalty rebuilt by UpdateWrongWayLength from the time ranking in
        /// TriggerWrongWayDic; UpdateLeftLength reads it only while this racer is flagged as off
        /// the right road.
        /// </summary>
        private static Dictionary<int, float> WrongWayLength = new Dictionary<int, float>();         //到目前为止包括当前所有逆向行驶的路段长度

        private ePathDirection _pathDirection;      //正向行驶 还是反向行驶

        /// <summary>
        /// Every path accessor (CurrentSelectedPath, PointsCount and the index-to-point getters)
        /// reads through this field. It is replaced by SelectRouteItem, UpdateReselectRoute or the
        /// setter, and disposed in OnDestroy.
        /// </summary>
        private RouteItem  _crtRouteItem = new RouteItem();          //当前的路块选择

        /// <summary>
        /// Moves only inside UpdatePositionIndex's window around its previous value, through the
        /// lap reset, or on a route switch; it is clamped to the list and never wraps.
        /// </summary>
        [SerializeField]
        private int _positionIndex;                    //最近点的索引  可能是因为多个点距离 Position 相近而时大时小
        [SerializeField]
        private bool _isAutoTrySelectBranch = true;        //是否自动选择多路块
        [SerializeField]
        private ePathBranchSelectModel _branchSelectModel = ePathBranchSelectModel.SelectRandom;    //多路段选择的模式  缺省为随机

        [SerializeField]
        private float _totalPathLength;         //总长度
        /// <summary>
        /// Recomputed by UpdateLeftLength from _p2pLeftLength, minus the distance already driven
        /// past the position point, plus the wrong-way penalty and the pre-start offset.
        /// </summary>
        [SerializeField]
        private float _leftPathLength;         // 路径剩余距离
        [SerializeField]
        private int _savePositionIndex = -1;        //当选择了新的路块 保持原有的位置信息 用于重映射  如果小于 0 则忽略

        /// <summary>
        /// Seconds, summed from Time.deltaTime, that the car has kept moving against the normal of
        /// the moving-index point; any tick in which it isn't resets it to zero.
        /// </summary>
        [SerializeField]
        private float _wrongSumTimer;
        
        /// <summary>
        /// Refreshed as a side effect of every PointsCount read.
        /// </summary>
        [SerializeField]
        private int _pointsCount;                   //点的数量  仅仅在路径切换的时候需要更新

        [SerializeField]
        private bool _isContinueAfterFinish;            //当玩家通过终点以后 是否保持继续计算直到终点？  如果仅仅用于赛段统计，则没必要继续 设置为 false. 如果 AI 代码未判断是否 Finish 则应该选择 true

        [SerializeField]
        private bool _pauseMoving;                      //是否暂停运动 ： AI 无处可以走 暂停判断
        /// <summary>
        /// StartAction fires from CheckLap when a lap opens; FinishOneLap fires when a lap
        /// completes, in UpdateLeftLength or FinishGameFinish.
        /// </summary>
        public Action StartAction;
        public Action FinishOneLap;

        /// <summary>
        /// Last right-road point before the racer left the right road. Rejoining is recognised only
        /// when the moving index reaches this same instance again, compared by reference.
        /// </summary>
        private GALSATIXWayPointData _leaveRightWayPoint = null;        //逆向行驶的时候记录离开的路段信息
        /// <summary>
        /// Becomes true the first time _positionIndex is above 0 and then stays true; until then
        /// UpdateLeftLength adds a DataID-scaled offset.
        /// </summary>
        private bool _bCrossFirstPoint = false;                   //是否已经通过了起始点
        /// <summary>
        /// Also the minimum look-ahead distance in PredicatePointOnPath. As used in
        /// UpdateLeftLength, DataID 3 adds 0.001 * 3 = 0.003 to LeftPathLength until the first
        /// point is crossed.
        /// </summary>
        private const float InitExtraStep = 0.001f;              //初始的修正步进值    DataID * 0.0001
        private const  float ChangeCurveSpeedBias = 10.0f;          //转向偏移

        /// <summary>
        /// Half-width of the index search windows: UpdatePositionIndex scans up to 5 points each
        /// side, and UpdateMovingIndex scans 5 behind and 5 ahead. CheckRemapResult also requires
        /// the old index to be beyond it.
        /// </summary>
        private const int PlaneCheckMaxCount = 5;
        private const int WayPointPredicatedCount = 25;
        private const int ChooseBranchPredicateCount = 5;       //预测一段路块选择路块

        /// <summary>
        /// Used twice: as a dot threshold in CheckIsWrongWay, where with a unit normal a dot below
        /// -0.5 means heading more than 120 degrees away from it, and as the seconds threshold in
        /// IsWrongWay.
        /// </summary>
        private const float WrongWayDotBias = 0.5f;          //逆向行驶的判断偏移值

        /// <summary>
        /// IsPastAllPoints and IsPastRangePoint accept at most this many unpassed key points: 2
        /// missed still passes, 3 fails.
        /// </summary>
        private const float AllowedUnPassedPointsCount = 2;             //允许未达到的点的数目

        /// <summary>
        /// After the end point is passed, a lap completes only once LeftPathLength has fallen below
        /// this value.
        /// </summary>
        private const float FinishBiasDisValue = 5f;               //完成一公圈以后剩下的偏移距离

        /// <summary>
        /// The earliest racer still off the right road gets this penalty, and each later one gets
        /// MovingWrongWayStep less. Example: racers triggering at times 10, 12 and 15 get 0.8, 0.79
        /// and 0.78.
        /// </summary>
        public const float MaxMovingWrongWayLength = 0.8f;       
        private const float MovingWrongWayStep = 0.01f;
        
        [SerializeField]
        private float _p2pLeftLength;           //从当前选择点到路径结束点剩余的距离

        /// <summary>
        /// Compared with the GameObject name in SelectRouteItem; every object with another name
        /// gets a randomised route from the full route list.
        /// </summary>
        const string PlayerName = "Racer_Player";

        public RouteItem CurrentRouteItem
        {
            get { return _crtRouteItem; }
            set { _crtRouteItem = value; }
        }

        /// <summary>
        /// Both route lists are read from the RacingManager singleton on every access, so that
        /// instance must exist before InitData runs.
        /// </summary>
        private List<RouteItem> _fullRouteList
        {
            get { return RacingManager.Instance.FullRouteList; }
        }

        private List<RouteItem> _drivableRouteList
        {
            get { return RacingManager.Instance.DrivableRouteList; }
        }

        public List<GALSATIXWayPointData> CurrentSelectedPath
        {
            get 
            {
                return _crtRouteItem == null ? null : _crtRouteItem.PointDataList ;
            }
        }

        /// <summary>
        /// 线路是否循环
        /// </summary>
        public bool IsRecycle
        {
            get { return _isRecycle; }
            set { _isRecycle = value; }
        }

        /// <summary>
        /// ID 作为 HavePassedDic 的唯一索引
        /// </summary>
        public int DataID
        {
            get { return _dataID; }
            set { _dataID = value; }
        }

        public int CrtMovingIndex
        {
            get { return _crtMovingIndex; }
            set { _crtMovingIndex = value; }
        }

        /// <summary>
        /// 位置索引
        /// </summary>
        public int PositionIndex
        {
            get { return _positionIndex; }
            set { _positionIndex = value; }
        }

        public int TargetIndex
        {
            get 
            {
                return _targetIndex;
            }
        }

        /// <summary>
        /// 大圈路径总长度
        /// </summary>
        public float TotalPathLength
        {
            get { return _totalPathLength; }
        }

        /// <summary>
        /// 路径剩余总长度  通过点后变少
        /// </summary>
        public float LeftPathLength
        {
            get { return _leftPathLength; }
        }

        public  bool IsWrongWay
        {
            // Compares accumulated seconds, not a dot product: half a second of uninterrupted
            // wrong-way motion turns it true.
            get { return _wrongSumTimer > WrongWayDotBias; }
        }

        /// <summary>
        /// 是否自动探测合适的路块选择
        /// </summary>
        public bool IsAutoTrySelectBranch
        {
            get { return _isAutoTrySelectBranch; }
            set { _isAutoTrySelectBranch = value; }
        }
        
        /// <summary>
        /// 位置索引 PathData
        /// </summary>
        public GALSATIXWayPointData PositionIndexWayPointDat
        {
            get
            {
                // The clamp keeps a stale index from a longer route inside the current list; for
                // example, index 40 on a 30-point route reads point 29.
                int idx = Mathf.Clamp(_positionIndex, 0, PointsCount - 1);
                return CurrentSelectedPath[idx];
            }
        }
        
        /// <summary>
        /// 智能动向 PathData
        /// </summary>
        public GALSATIXWayPointData MovingIndexWayPointDat
        {
            get
            {
                int idx = Mathf.Clamp(_crtMovingIndex, 0, PointsCount - 1);
                return CurrentSelectedPath[idx];
            }
        }

        /// <summary>
        /// 路块选择的方式
        /// </summary>
        public ePathBranchSelectModel PathBranchSelectModel
        {
            get { return _branchSelectModel; }
            set { _branchSelectModel = value; }
        }
        /// <summary>
        /// 点的数目
        /// </summary>
        public int PointsCount
        {
            get { 
                // A missing route counts as 1 point.
                _pointsCount = CurrentSelectedPath == null ? 1 : CurrentSelectedPath.Count ;
                return _pointsCount;
            }
        }

        /// <summary>
        /// 通过终点以后是否保持继续进行路径计算
        /// </summary>
        public bool IsContinueAfterFinish
        {
            get { return _isContinueAfterFinish; }
            set { _isContinueAfterFinish = value; }
        }

        /// <summary>
        /// 暂停路径运算 AI 车于此暂停路径自动切换和重映射 停车
        /// </summary>
        public bool PauseMoving
        {
            get { return _pauseMoving; }
            set { _pauseMoving = value; }
        }

        /// <summary>
        /// Stamps the racer with the current game time, re-stamping it if it is already present,
        /// which moves it later in the ranking. All penalties are then rebuilt.
        /// </summary>
        private static void AddTriggerWrongWayItemWithID(int dataID)
        {
            if (TriggerWrongWayDic == null)
            {
                return;
            }
            if (!TriggerWrongWayDic.ContainsKey(dataID))
            {
                TriggerWrongWayDic.Add(dataID, 0f);
            }
            TriggerWrongWayDic[dataID] = Utils.GetGameRunningTime();
            UpdateWrongWayLength();
        }

        /// <summary>
        /// Penalties are rebuilt only when an entry was actually removed, and the remaining racers
        /// move up one rank. With three racers, removing the earliest turns 0.79 and 0.78 into 0.8
        /// and 0.79.
        /// </summary>
        private static void RemoveTriggerWrongWayItemWithID(int dataID)
        {
            if (TriggerWrongWayDic == null)
            {
                return;
            }
            if (TriggerWrongWayDic.ContainsKey(dataID))
            {
                TriggerWrongWayDic.Remove(dataID);
                UpdateWrongWayLength();
            }
        }

        /// <summary>
        /// 算法逆行长度 如果逆行长度过长 则违背位置重定位条件
        /// </summary>
        private static void UpdateWrongWayLength()
        {
            // Rebuilt from scratch on every change, so a racer's penalty depends only on how many
            // others are still registered with an earlier time.
            WrongWayLength.Clear();
            // Sorting ascending by trigger time gives the earliest racer rank 0 and therefore the
            // largest penalty.
            TriggerWrongWayDic = TriggerWrongWayDic.OrderBy(entry => entry.Value)
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            int crt = 0;
            foreach (KeyValuePair<int, float> kv in TriggerWrongWayDic)
            {
                WrongWayLength.Add(kv.Key, MaxMovingWrongWayLength - (crt * MovingWrongWayStep));
                crt++;
            }
        }

        public void IndexUpdate()
        {
        }

        /// <summary>
        /// Each tick runs the trackers in this order: position first (lap state, passed flags, left
        /// length), then the moving index (forks, off-road detection, remapping), then the
        /// wrong-way timer, which reads the moving index just updated.
        /// </summary>
        protected override void DoUpdate()
        {
            base.DoUpdate();
            UpdatePositionIndex();
            UpdateMovingIndex();
            CheckIsWrongWay();
        }

        /// <summary>
        /// 初始化数据  主要是根据 ID 来指定不一样的 HavaPassed 信息
        /// </summary>
        /// <param name="id"></param>
        public void InitData(int id)
        {
            // DataID is set first because SelectRouteItem uses it for the AI route choice and
            // InitHavePassed keys every flag by it.
            DataID = id;
            _pathDirection = RacingManager.Instance.PathDirection;
            SelectRouteItem();
            Updating = true;
            TickInterval = 0.1f;
            InitHavePassed(id);
            _bCrossFirstPoint = false;
            showGizoms = true;
            // Keeping this true makes UpdatePositionIndex wait for CheckLap, which clears it once
            // it sees that no point has been passed.
            _isMovingInWrongWay = true;
        }
        
        protected void OnDestroy()
        {
            // The shared dictionaries stay alive for the other racers; only this racer's entries
            // are removed, and WrongWayLength is rebuilt without it.
            RemoveTriggerWrongWayItemWithID(DataID);

            if (_crtRouteItem != null)
            {
                _crtRouteItem.Dispose();
            }
            _crtRouteItem = null;
            _leaveRightWayPoint = null;
            StartAction = null;
            FinishOneLap = null;
        }

        /// <summary>
        /// 填充 下拉列表 HavePassed 方便将来 HavePassProperty 随时调用
        /// </summary>
        /// <param name="id"></param>
        private void InitHavePassed(int id)
        {
            // Adds a false entry for this DataID on every right-road point of every drivable
            // route. Existing entries are kept, so a second call does not erase progress. The
            // HavePassedDic indexers in IsPastAllPoints and IsPastRangePoint rely on these
            // entries.
            foreach (RouteItem item in _drivableRouteList)
            {
                foreach (GALSATIXWayPointData wpData in item.PointDataList)
                {
                    if (!wpData.IsRightRoadSegment)
                    {
                        continue;
                    }
                    if (!wpData.HavePassedDic.ContainsKey(DataID))
                    {
                        wpData.HavePassedDic.Add(DataID, false);
                    }
                }
            }
        }

        /// <summary>
        /// 选择开始路径
        /// </summary>
        private void SelectRouteItem()
        {
            // Both checks report through GALSATIXLogs.ThrowExceptionFormat. They validate only the
            // first drivable route, which the player keeps; AI racers then switch to an entry of
            // the full list.
            if (_drivableRouteList.Count < 1)
            {
                GALSATIXLogs.ThrowExceptionFormat("RouteItem is null!");
            }
            _crtRouteItem = _drivableRouteList[0];

            if (CurrentSelectedPath == null || CurrentSelectedPath.Count < 2)
            {
                GALSATIXLogs.ThrowExceptionFormat("List is null or only have one element!");
            }

            //玩家选择路径  AI选择随机路径
            if (gameObject.name != PlayerName)
            {
                // Example: rnd 123457, DataID 2 and 4 routes give (123457 + 2) % 4 = 3. The modulo
                // is taken over the full route list, not the drivable one.
                int rnd = Utils.Random(1, 1000000);
                //顺序 +  随机
                int crt = (rnd + DataID) % _fullRouteList.Count;
                _crtRouteItem = _fullRouteList[crt];
            }

            // Both indices start at the first right-road point. If no such point exists, they keep
            // their previous values and _leaveRightWayPoint is not set.
            for (int i = 0; i < PointsCount; i++)
            {
                if (CurrentSelectedPath[i].IsRightRoadSegment)
                {
                    _crtMovingIndex = _positionIndex = i;
                    _leaveRightWayPoint = CurrentSelectedPath[i];
                    break;
                }
            }

            // _leftPathLength starts equal to the route's effective length; _p2pLeftLength is
            // seeded from the start point for later UpdateLeftLength calls.
            ResetTotalLength();
            _leftPathLength = _totalPathLength;
            Update_p2p_Length(true);
        }

        /// <summary>
        /// 重置上次通过属性
        /// </summary>
        /// <param name="startIndex">从第几个点才开始重置</param>
        public void ResetHavePassedProperty(int startIndex=0)
        {
            // Clears this racer's passed flag on every right-road point of all drivable routes;
            // missing entries are created as false.
            foreach (RouteItem item in _drivableRouteList)
            {
                foreach (GALSATIXWayPointData wpData in item.PointDataList)
                {
                    if (!wpData.IsRightRoadSegment)
                    {
                       continue;
                    }
                    SetWayPointDataPassed(wpData, false);
                }
            }
        }

        /// <summary>
        /// 设置路块信息被过点 得走过几次才行  途中可能会出现中断
        /// </summary>
        /// <param name="wpData"></param>
        /// <param name="havePassed"></param>
        /// <returns></returns>
        private bool SetWayPointDataPassed(GALSATIXWayPointData wpData, bool havePassed)
        {
            // Returns the flag's previous value so callers can tell a change from a repeat.
            // Returns false for null or non-right-road points, and for a newly created entry,
            // which is stored with the requested value.
            if (wpData == null || !wpData.IsRightRoadSegment)
            {
                return false;
            }
            if (!wpData.HavePassedDic.ContainsKey(DataID))
            {
                wpData.HavePassedDic.Add(DataID, havePassed);
                return false;
            }
            bool lastPassed = wpData.HavePassedDic[DataID];
            wpData.HavePassedDic[DataID] = havePassed;

            return lastPassed;
        }

        private RouteItem GetNearestDistanceIncludePointSelectBranch(WayPointItem wpIt, List<RouteItem> routeList)
        {
            // Returns the first route in list order whose waypoint items include wpIt, or null if
            // none does; the lengths are only logged, not compared.
            foreach (RouteItem item in routeList)
            {
                int idx = item.IndexOfWayPointItem(wpIt);
                if (idx != -1)
                {
                    GALSATIXLogs.ErrorFormat("{0}  select index = {1},el = {2},fl = {3}", name, item.RouteIndex, item.EffectiveTotalLength, item.FullTotalLength);
                    return item;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 检查当前前5个点范围内是否出现叉路 如果出现叉路则 进行路径筛选
        /// </summary>
        public bool TrySelectBranch()
        {
            // Only AI racers branch, and only when at least two drivable routes exist.
            if (!_isAIMode || _drivableRouteList.Count < 2)
            {
                return false;
            }
            //从当前索引向前寻找叉路口
            for (int i = 0; i < ChooseBranchPredicateCount; i++)
            {
                // Scans the position point and the next four, wrapping modulo the point count: at
                // index 28 of 30 it checks 28, 29, 0, 1 and 2.
                int newIndex = (i + _positionIndex) % PointsCount; ;
                WayPointItem wpIt = CurrentSelectedPath[newIndex].LastWayPointItem;
                if (null != wpIt && wpIt.IsForkRoad)
                {
                    // Each fork is handled once per racer per lap: the HaveSelected flag is set
                    // before selecting, and only ResetNewLapProperties clears it. Returning true
                    // makes UpdateMovingIndex skip its scans for this tick.
                    if (!wpIt.HaveSelected.ContainsKey(DataID) || !wpIt.HaveSelected[DataID])
                    {
                        if (!wpIt.HaveSelected.ContainsKey(DataID))
                        {
                            wpIt.HaveSelected.Add(DataID, true);
                        }
                        wpIt.HaveSelected[DataID] = true;

                        DoSelectBranch(_branchSelectModel, wpIt);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 根据 wpID 的信息来选择变更路径
        /// </summary>
        /// <param name="pathModel"></param> 路块查找方式
        ///  <param name="wpID"></param> 需要探测的点
        public void DoSelectBranch(ePathBranchSelectModel pathModel, WayPointItem wpIt, WayPointItem notIncludeWPIt = null)
        {
            // notIncludeWPIt is read only by the not-include mode. Whatever route a mode picks
            // reaches this racer only through ReselectBranchUpdate, with its lap and lookup
            // checks.
            if (_drivableRouteList.Count < 2)
            {
                return;
            }
            switch (pathModel)
            {
                case ePathBranchSelectModel.SelectRandom:
                    RandomSelectBranch(wpIt);
                    break;
                case ePathBranchSelectModel.SelectByNearestDistance:
                    NearestDistanceSelectBranch(wpIt);
                    break;
                case ePathBranchSelectModel.SelectByIncludePointNearestDistance:
                    NearestDistanceIncludePointSelectBranch(wpIt);
                    break;
                case ePathBranchSelectModel.SelectByNotIncludePointNearestDistance:
                    NearestDistanceNotIncludePointSelectBranch(wpIt, notIncludeWPIt);
                    break;
            }
        }

        private void RandomSelectBranch(WayPointItem wpIt)
        {

        }

        /// <summary>
        /// 寻找当前车辆以剩余距离为最近的路块
        /// </summary>
        /// <param name="wpIt"></param>
        private void NearestDistanceSelectBranch(WayPointItem wpIt)
        {
            // Keeps the last route in list order whose effective length is below the current
            // route's: with current 500 and candidates 400, 300 and 450 it picks 450. No switch
            // happens when none is shorter.
            RouteItem selctedIt = null;
            foreach (RouteItem item in _drivableRouteList)
            {
                if (item.EffectiveTotalLength < CurrentRouteItem.EffectiveTotalLength)
                {
                    selctedIt = item;
                }
            }

            if (selctedIt != null)
            {
                ReselectBranchUpdate(selctedIt, wpIt);
            }
        }

        /// <summary>
        /// 当前路块包含特定的点的集合中寻找最近距离的那个
        /// </summary>
        /// <param name="item"></param>
        /// <param name="wpIt"></param>
        private void NearestDistanceIncludePointSelectBranch(WayPointItem wpIt)
        {
            RouteItem selctedIt = GetNearestDistanceIncludePointSelectBranch(wpIt, _drivableRouteList);
            ReselectBranchUpdate(selctedIt, wpIt);
        }

        /// <summary>
        /// 当前路块不包含特定点的路块集合中寻找最近距离的那个
        /// </summary>
        /// <param name="item"></param>
        /// <param name="wpIt"></param>
        private void NearestDistanceNotIncludePointSelectBranch(WayPointItem wpIt, WayPointItem notIncludeWPIt)
        {
            // Among drivable routes that contain wpIt but not notIncludeWPIt, keeps the one with
            // the smallest effective length. On equal lengths the earlier route wins because the
            // comparison is strict.
            RouteItem selctedIt = null;
            float minSumLen = float.MaxValue;
            foreach (RouteItem item in _drivableRouteList)
            {
                if (item != null && !item.WayPointList.Contains(notIncludeWPIt) && item.WayPointList.Contains(wpIt))
                {
                    if (item.EffectiveTotalLength < minSumLen)
                    {
                        selctedIt = item;
                        minSumLen = item.EffectiveTotalLength;
                    }
                }
            }
            ReselectBranchUpdate(selctedIt, wpIt);
        }

        /// <summary>
        /// 改变了路块以后的所有更新统一在此
        /// </summary>
        private void ReselectBranchUpdate(RouteItem newIt, WayPointItem wpIt)
        {
            if (null == wpIt || newIt == null)
            {
                return;
            }

            //先在新的路块中查找对应的索引
            int indexInNewRoute = -1;
            // Matching the current position point first keeps the racer at the same spot on the
            // new route. The waypoint item lookup is the fallback when that point data isn't in
            // it.
            if (PositionIndexWayPointDat != null)
            {
                indexInNewRoute = newIt.IndexOfPointData(PositionIndexWayPointDat);        //虽然是对应的点 但是不是同一个 需要重新映射
            }
            //如果没有找到对应索引的 那么就按普通方案做
            if (indexInNewRoute < 0)
            {
                indexInNewRoute = newIt.IndexOfWayPointItem(wpIt);        //虽然是对应的点 但是不是同一个 需要重新映射
            }
            if(indexInNewRoute == -1)
            {
                return;
            }
            // Pass state is measured on the old route at the old index before _crtRouteItem
            // changes, because UpdateReselectRoute needs it afterwards.
            int lastPosIndex = _positionIndex;
            
            bool pastCenter = IsPastCenterPoint(_crtRouteItem.PointDataList, lastPosIndex);
            bool pastAll = IsPastRangePoint(_crtRouteItem.PointDataList, lastPosIndex);
            GALSATIXLogs.ErrorFormat("pastCenter={0},pastAll = {1}", pastCenter, pastAll);

            //只能在新的起点和终点之间进行构造
            if (_isStartNewLap)
            {
                _crtRouteItem = newIt;

                UpdateReselectRoute(indexInNewRoute, lastPosIndex, pastAll, pastCenter);
            }

        }

        /// <summary>
        /// 检查重新映射之后的正确性
        /// </summary>
        /// <param name="lastPosIndex"></param>
        /// <param name="pastCenter"></param>
        private void CheckRemapResult(int lastPosIndex, bool pastCenter)
        {
            // Acts only when the centre of the old route's first right-road run was passed, the
            // new route is effective and the old index is beyond 5. It reads _positionIndex, which
            // still holds the old route's index, against the new route.
            if (pastCenter && _crtRouteItem.IsEffective && lastPosIndex > PlaneCheckMaxCount)
            {
                if (_positionIndex >= CurrentSelectedPath.Count)
                {
                    return;
                }
                if (CurrentSelectedPath[_positionIndex].LastWayPointItem.NodeID == RacingManager.Instance.EndPointName)
                {
                    Vector3 vPos = transform.position;
                    Vector3 vForward = _racerSetup.TheCarPhysics.VelocityVector;
                    bool foundEnd = false;
                    // Walks backwards from the tail. The first end-node point met sets foundEnd,
                    // and every earlier point is then tested; the first one the car is ahead of
                    // while moving along its normal becomes both indices.
                    for (int i = PointsCount - 1; i >= 0; i--)
                    {
                        if (!foundEnd && CurrentSelectedPath[i].LastWayPointItem.NodeID == RacingManager.Instance.EndPointName)
                        {
                            foundEnd = true;
                        }
                        else if (foundEnd)
                        {
                            Vector3 dir = CurrentSelectedPath[i].Normal;
                            float dot = Vector3.Dot(vForward, dir);

                            GALSATIXWayPointData pointData = CurrentSelectedPath[i];

                            if (pointData.IsForwardSide(vPos) && dot >= 0f)
                            {
                                GALSATIXLogs.ErrorFormat("{0}路块重映射正好为0,向后计算的最近点是 = {1}", name, i);
                                _crtMovingIndex = i;
                                _positionIndex = i;
                                break;
                            }
                        }
                    }
                }

            }
        }

        private void SetPassedProperties(int index)
        {
            // Marks points 0 through index inclusive as passed on the current route, so after a
            // remap the skipped start of the new route is not counted as missed in
            // IsPastAllPoints.
            for (int i = 0; i < CurrentRouteItem.PointDataList.Count && i <= index; i++)
            {
                SetWayPointDataPassed(CurrentRouteItem.PointDataList[i], true);
            }
        }

        private int RemapIndex(int index, int maxPointCount)
        {
            // Separated routes clamp, others wrap. With 20 points, -3 becomes 0 when clamped and
            // 17 when wrapped, and 22 becomes 19 or 2. Wrapping gives a valid index only for index
            // >= -maxPointCount.
            if (_crtRouteItem.IsSepratedRoute)
            {
                return Mathf.Clamp(index, 0, maxPointCount - 1);
            }
            else
            {
                return (index + maxPointCount) % maxPointCount;
            }
        }

        /// <summary>
        /// 检测是否在路面上     现在车辆高度没有能够突破路段的范围    所以取消此判断  只剩下车辆逆行判断
        /// </summary>
        /// <param name="wpIDArray"></param>
        protected void CheckIsOnRightRoadSegment(int lastIndex, int crtIndex)
        {
            // A finished racer, or one without car physics, is never treated as off the road.
            if (IsFinish() || null == RacerSetUp || null == RacerSetUp.TheCarPhysics)
            {
                _isMovingInWrongWay = false;
                return;
            }

            // Both indices must lie inside the list and SpeedCurrent must exceed 1; otherwise the
            // off-road state is left as it is.
            if (CurrentSelectedPath != null && CurrentSelectedPath.Count > Mathf.Max(lastIndex, crtIndex) && RacerSetUp.TheCarPhysics.SpeedCurrent > 1)
            {

                GALSATIXWayPointData lastWayPoint = CurrentSelectedPath[lastIndex];
                GALSATIXWayPointData crtWayPoint = CurrentSelectedPath[crtIndex];
                // Leaving is a step from a right-road point to one that isn't. UpdateLeftLength
                // runs before the flag is set, so that recalculation does not yet include the
                // wrong-way penalty.
                if (!_isMovingInWrongWay && lastWayPoint.IsRightRoadSegment && !crtWayPoint.IsRightRoadSegment)
                {
                    GALSATIXLogs.ErrorFormat("{0}驶入错误道路", name);
                    AddTriggerWrongWayItemWithID(DataID);
                    UpdateLeftLength();
                    _isMovingInWrongWay = true;
                    if (null != _racerSetup && null != _racerSetup.PathMapping)
                    {
                        _racerSetup.PathMapping.TryRemappingRoute(true);
                    }
                    _leaveRightWayPoint = lastWayPoint;
                }
                else if (_isMovingInWrongWay && _leaveRightWayPoint == crtWayPoint)
                {
                    // Rejoining needs the moving index back on the exact point left from, with the
                    // car moving along the last-to-current direction; the tiny negative tolerance
                    // still accepts perpendicular motion.
                    Vector3 v = crtWayPoint.CenterPosition - lastWayPoint.CenterPosition;
                    if (Vector3.Dot(v, RacerSetUp.TheCarPhysics.VelocityVector) >= -1e-06f)
                    {
                        GALSATIXLogs.ErrorFormat("{0}驶回正确道路", name);
                        RemoveTriggerWrongWayItemWithID(DataID);
                        UpdateLeftLength();
                        _isMovingInWrongWay = false;
                        if (null != _racerSetup && null != _racerSetup.PathMapping)
                        {
                            _racerSetup.PathMapping.TryRemappingRoute(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 预预演位置索引(前后各预演5个点) 用于检测是否驶入了另一条路段  惯性系统是关键  由于车辆惯性关系  会出现连续跨点 滞后的情况
        /// </summary>
        public void UpdateMovingIndex()
        {
            // Skips the tick when there is no AI character, the path is empty, or TrySelectBranch
            // has just handled a fork, which may have swapped the route.
            if (null == RacerSetUp || null == RacerSetUp.AICharacter || Utils.IsListNullOrEmpty(CurrentSelectedPath) || (_isAutoTrySelectBranch && TrySelectBranch()))
            {
                return;
            }
            // The first scan covers the five points behind, looking for points the car is behind
            // while moving against their normal. The second covers five ahead, for points it is in
            // front of while moving along it. The second scan starts from the index the first may
            // already have moved, and in each scan the last match wins.
            CheckMovingIndex(_crtMovingIndex - PlaneCheckMaxCount, _crtMovingIndex, true);
            CheckMovingIndex(_crtMovingIndex, _crtMovingIndex + PlaneCheckMaxCount, false);
        }

        public void CheckMovingIndex(int startIndex, int endIndex, bool isLeftHalf)
        {
            Vector3 vPos = RacerSetUp.AICharacter.Position;
            Vector3 vForward = _racerSetup.AICharacter.ForwardVelocityDirection();

            for (int i = startIndex; i < endIndex; i++)
            {
                int lastIndex = RemapIndex(i, PointsCount);
                int crtIndex = RemapIndex(i + 1, PointsCount);
                Vector3 dir = CurrentSelectedPath[lastIndex].Normal;
                float dot = Vector3.Dot(vForward, dir);

                GALSATIXWayPointData pointData = CurrentSelectedPath[lastIndex];
                // A point separated from its successor ends the scan, so the moving index never
                // steps across a gap in the route.
                if (pointData.IsSeperatedToNextPoint)
                {
                    break;
                }

                if (!isLeftHalf && pointData.IsForwardSide(vPos) && dot > 0)
                {
                    CheckIsOnRightRoadSegment(lastIndex, crtIndex);
                    _crtMovingIndex = lastIndex;
                }
                else if (isLeftHalf && !pointData.IsForwardSide(vPos) && dot < 0)
                {
                    CheckIsOnRightRoadSegment(lastIndex, crtIndex);
                    _crtMovingIndex = lastIndex;
                }
            }
        }

        /// <summary>
        /// 先顺延  再逆延   直接与车辆最近点的对比 
        /// </summary>
        public void UpdatePositionIndex()
        {
            if (IsFinish())
            {
                return;
            }

            // CheckLap runs before the wrong-way test because it is what clears
            // _isMovingInWrongWay when a lap opens.
            CheckLap();        //是否能够开始新的一圈了

            if (_isMovingInWrongWay)      //不可能只走逆向路段
            {
                return;
            }

            Vector3 vPos = transform.position;
            Vector3 vForward = _racerSetup.TheCarPhysics.VelocityVector;

            // The window is clamped to [0, PointsCount), so the position index never wraps; at
            // index 2 on a 30-point route it scans points 0 to 6.
            int minIndex = Mathf.Max(_positionIndex - PlaneCheckMaxCount, 0);
            int maxIndex = Mathf.Min(_positionIndex + PlaneCheckMaxCount, PointsCount);
            bool isPosIdxChanged = false;
            for (int i = minIndex; i < maxIndex; i++)
            {
                int idx = i;
                Vector3 dir = CurrentSelectedPath[idx].Normal;
                float dot = Vector3.Dot(vForward, dir);
                
                GALSATIXWayPointData pointData = CurrentSelectedPath[idx];

                if (!pointData.IsRightRoadSegment)
                {
                    continue;
                }

                // Points behind while reversing clear the flag and pull the index back; points
                // ahead while moving forward set it and push the index on. The loop runs to the
                // end of the window, so the last matching point decides the index.
                if (i <= _positionIndex && !pointData.IsForwardSide(vPos) && dot <= 0)
                {
                    bool backWard = SetWayPointDataPassed(pointData, false);      //退回的标志
                    _positionIndex = idx;
                    // SetWayPointDataPassed returned the old flag, so events fire here only when
                    // the point had been passed before, meaning the racer really went back over
                    // it.
                    if (backWard)       //如果是退回
                    {
                        CheckPointAtIndex(idx, backWard);
                    }
                    isPosIdxChanged = true;
                }
                else if (i >= _positionIndex && pointData.IsForwardSide(vPos) && dot >= 0)
                {
                    bool backward = SetWayPointDataPassed(pointData, true);
                    _positionIndex = idx;
                    // Reaching the end key point refreshes the left length at once, before the
                    // rest of the window is scanned.
                    if (pointData.IsKeyPoint && pointData.LastWayPointItem.NodeID == RacingManager.Instance.EndPointName)
                    {
                        UpdateLeftLength();
                    }
                    // Events fire only on the first pass, when the previous flag was false.
                    if (!backward)   //非退回返回
                    {
                        CheckPointAtIndex(idx, backward);
                    }
                    isPosIdxChanged = true;
                }
            }
            // Recomputed on every tick that gets this far, even when no index changed.
            UpdateLeftLength();

            if (isPosIdxChanged)
            {
                UpdateRoadLaneIndex();
            }
        }

        private void UpdateRoadLaneIndex()
        {
            // Only non-AI racers write their lane index here, and only a projection above -10000
            // is stored; lower values leave the previous lane in place.
            if (IsAIMode || !Updating || PointsCount < 1 || null == _racerSetup || null == _racerSetup.AICharacter)
            {
                return;
            }
            float crtLaneIndex = ProjectRoadLaneIndex();
            if (crtLaneIndex > -10000f)
            {
                _racerSetup.RacerAI.RoadLaneIndex = crtLaneIndex;
            }
        }
        /// <summary>
        /// 计算剩余的路径距离
        /// </summary>
        private void UpdateLeftLength()
        {
            if (!Updating || PointsCount < 1 || IsFinish())
            {
                return;
            }

            // The end key point switches to the end-point branch only after CheckLap has opened a
            // lap.
            bool isPassedEndPoint = _isStartNewLap && PositionIndexWayPointDat.IsKeyPoint &&
                          PositionIndexWayPointDat.LastWayPointItem.NodeID == RacingManager.Instance.EndPointName;
            Update_p2p_Length(isPassedEndPoint);

            if (!isPassedEndPoint)
            {
                // Between points, the distance driven past the position point is subtracted: a p2p
                // of 700 and a projection of 12 give 688, never below 0.
                float projectLength = PRKAIUtils.ProjectPathLengthToCurrentWayPoint(PositionIndexWayPointDat, _racerSetup.AICharacter.Position);
                _leftPathLength = Mathf.Max(0f, _p2pLeftLength - projectLength);
            }
            else
            {
                _leftPathLength = _p2pLeftLength;
            }

            // While off the right road, the rank-based penalty is added; a racer missing from the
            // table adds nothing.
            if (_isMovingInWrongWay)
            {
                _leftPathLength += WrongWayLength.ContainsKey(DataID) ? WrongWayLength[DataID] : 0f;
            }

            // Completing a lap needs the end point passed, under 5 units left and at most two
            // unpassed key points. When too many are missed, the method returns before the
            // pre-start offset below.
            if (isPassedEndPoint && _leftPathLength < FinishBiasDisValue)
            {
                GALSATIXLogs.ErrorFormat("{0}已经冲过了结束点:{1} 剩余距离误差:{2}", name, PositionIndexWayPointDat.ID, _leftPathLength);
                if (IsPastAllPoints())
                {
                    GALSATIXLogs.ErrorFormat("{0}完成一圈", name);
                    // _isStartNewLap is cleared only when a handler is attached; otherwise it
                    // stays true and CheckLap never opens another lap.
                    if(FinishOneLap != null){
                        FinishOneLap();
                        _isStartNewLap = false;
                    }
                    if (_isRecycle)   //完成一圈以后 重新开始运行
                    {
                        // Resetting the index and all flags makes IsUnPastAllPoints true again, so
                        // the next CheckLap opens a new lap.
                        _positionIndex = 0;
                        ResetHavePassedProperty();
                    }
                }
                else
                {
                    GALSATIXLogs.ErrorFormat("有太多点未通过,不能完成一圈 PositionIndex = {0} ,LeftPathLength= {1}", _positionIndex, _leftPathLength);
                    return;
                }
            }
            if (!_bCrossFirstPoint)
            {
                if (_positionIndex > 0)
                {
                    _bCrossFirstPoint = true;
                }
            }
            // The offset separates racers that are still level before the first point: DataID 0
            // adds nothing, and DataID 5 adds 0.005.
            if (!_bCrossFirstPoint)
            {
                _leftPathLength += InitExtraStep * DataID;   //每个人增加一点 让名次有所区别
            }
        }

        /// <summary>
        /// Performs the same lap-completion steps as UpdateLeftLength, but without checking the end
        /// point, the remaining distance or unpassed points.
        /// </summary>
        public void  FinishGameFinish()
        {
            GALSATIXLogs.ErrorFormat("{0} Finish Game Finish  完成一圈", name);
            if(FinishOneLap != null){
                FinishOneLap();
                _isStartNewLap = false;
            }
            if (_isRecycle)   //完成一圈以后 重新开始运行
            {
                _positionIndex = 0;
                ResetHavePassedProperty();
            }
        }

        private void Update_p2p_Length(bool forceUpdate = false)
        {
            //这一段必须及时更新  因为当车辆穿过终点的时候必须及时更新 以防有更近的点   
            _p2pLeftLength = CurrentRouteItem.EffectiveTotalLength - (PositionIndexWayPointDat.ToStartAlongPathLength - CurrentRouteItem.EffectiveStartPointLengthToFirstPoint);
        }
        /// <summary>
        /// 每过一圈都重新reset 状态
        /// </summary>
        private void CheckLap()
        {
            // A lap opens when this racer has passed no right-road point, which holds after
            // InitHavePassed and after a recycled lap's reset. It then clears the wrong-way flag,
            // fires StartAction and clears all fork selections.
            if (!_isStartNewLap && IsUnPastAllPoints())
            {
                _isMovingInWrongWay = false;      //每一圈开始重置为 false
                if (StartAction != null)
                {
                    StartAction();
                }
                ResetNewLapProperties();
                _isStartNewLap = true;
            }
        }

        private void CheckPointAtIndex(int cpIndex, bool isBackward)
        {
            // Only non-AI racers post these events, and point 0 never does.
            if (_isAIMode || null == RacingManager.Instance)
            {
                return;
            }
            //CheckPoint 维护的逻辑比较复杂 目前只检测单一的终点  需要 检查点类型 赛道分段处理 第几圈 进行全面检查 证明终点有效

            if (cpIndex > 0 && cpIndex < CurrentSelectedPath.Count)
            {
                WayPointItem wpIt = CurrentSelectedPath[cpIndex].LastWayPointItem;
                // The four checks are independent, so one key point can post several events in a
                // single call.
                if (CurrentSelectedPath[cpIndex].IsKeyPoint && wpIt != null && wpIt.CheckPointType != eCheckPointType.Unknown && wpIt.CheckPointIndex >= 0
                    && RacingManager.Instance.CheckPointIndex == wpIt.CheckPointIndex)     //如果 CheckPointIndex < 0 则不触发事件收集  触发这个事件以后会自动进行赛道分段操作 以发送开始新的一圈的消息
                {
                    // The last lap is detected by comparing the racer's current lap with
                    // RacingManager's lap count.
                    bool isLastLap = _racerSetup.RacerRegister.RacerData.CurrentLap == RacingManager.Instance.RaceLaps;
                    CheckPointParam param = new CheckPointParam();
                    param.Lap = _racerSetup.RacerRegister.RacerData.CurrentLap;
                    param.CheckPointType = wpIt.CheckPointType;
                    param.IsBackward = isBackward;
                    param.IsLastLap = isLastLap;
                    EventManager.PostEvent(eEventDefine.EventType_CheckPoint, param);
                }

                if (CurrentSelectedPath[cpIndex].IsKeyPoint && wpIt != null && wpIt.NewerGuideID >= 0)
                {
                    NewerGuideParam param = new NewerGuideParam();
                    param.GuideID = wpIt.NewerGuideID;
                    param.IsBackward = isBackward;
                    EventManager.PostEvent(eEventDefine.EventType_NewerGuideID, param);
                }

                if (CurrentSelectedPath[cpIndex].IsKeyPoint && wpIt != null && wpIt.TeachGuideId >= 0)
                {
                    NewerGuideParam param = new NewerGuideParam();
                    param.GuideID = wpIt.TeachGuideId;
                    param.IsBackward = isBackward;
                    EventManager.PostEvent(eEventDefine.EventType_TeachGuideID, param);
                }

                if (CurrentSelectedPath[cpIndex].IsKeyPoint && wpIt != null && wpIt.KeyPointHintID >=0
                    && RacingManager.Instance .CheckPointIndex == wpIt.KeyPointIndex)      //暂时用一套资源在所有的关键检查点
                {
                    KeyPointHintParam param = new KeyPointHintParam();
                    param.KeyPointHintID = wpIt.KeyPointHintID;
                    param.IsBackward = isBackward;
                    EventManager.PostEvent(eEventDefine.EventType_KeyPointHint, param);
                }
            }
        }

        /// <summary>
        /// 每过一圈做一次重置操作
        /// </summary>
        private void ResetNewLapProperties()
        {
            // Clears this racer's fork flags on every waypoint item of every drivable route,
            // creating missing entries, so TrySelectBranch can choose again at each fork.
            foreach (RouteItem item in _drivableRouteList)
            {
                foreach (WayPointItem wpIt in item.WayPointList)
                {
                    if (!wpIt.HaveSelected.ContainsKey(DataID))
                    {
                        wpIt.HaveSelected.Add(DataID, false);
                    }
                    wpIt.HaveSelected[DataID] = false;
                }
            }
        }

        /// <summary>
        /// 计算路径总长度  其实就是 (简短版本)Length;     用于展开 调节速度 入弯步骤
        /// </summary>
        private void ResetTotalLength()
        {
            _totalPathLength = CurrentRouteItem.EffectiveTotalLength;
        }

        public bool IsFinish()
        {
            // A racer with no registration or no racer data counts as not finished.
            return null != _racerSetup.RacerRegister && _racerSetup.RacerRegister.RacerData != null && _racerSetup.RacerRegister.RacerData.IsFinished;
        }

        private bool IsEndPoint(GALSATIXWayPointData wpData)
        {
            if (wpData.IsKeyPoint && wpData.LastWayPointItem.NodeID == RacingManager.Instance.EndPointName)
            {
                return true;
            }
            return false;
        }

        //通过的点的数目
        public bool IsPastAllPoints()
        {
            // With fewer than two points, a lap always counts as complete.
            if (PointsCount < 2)
            {
                return true;
            }

            int unPassedCount = 0;
            foreach (GALSATIXWayPointData wpData in CurrentSelectedPath)
            {
                //如果有一个关键点没通过 则不能算做完成一圈

                if (wpData.IsRightRoadSegment && wpData.IsKeyPoint && !wpData.HavePassedDic[DataID])
                {
                    GALSATIXLogs.ErrorFormat("{0}未通过点的点:{1}", name, wpData.ID);
                    unPassedCount++;
                }
            }
            GALSATIXLogs.ErrorFormat("未通过点的错误数目:{0}", unPassedCount);
            return unPassedCount <= AllowedUnPassedPointsCount;
        }
        /// <summary>
        /// 计算某个范围前面的点进行战果之和
        /// </summary>
        /// <param name="list"></param>
        /// <param name="wpIdx"></param>
        /// <returns></returns>
        public bool IsPastRangePoint(List<GALSATIXWayPointData> list, int posIndex)
        {
            // Same count as IsPastAllPoints, but only over points before posIndex. An empty list
            // or posIndex 0 returns false rather than true.
            if (Utils.IsListNullOrEmpty(list) || posIndex == 0)
            {
                return false;
            }

            int unPassedCount = 0;

            for (int i = 0; i < list.Count && i < posIndex; i++)
            {
                if (list[i].IsRightRoadSegment && list[i].IsKeyPoint && !list[i].HavePassedDic[DataID])
                {
                    GALSATIXLogs.ErrorFormat("{0}未通过点的点:{1}", name, list[i].ID);
                    unPassedCount++;
                }
            }
            return unPassedCount <= AllowedUnPassedPointsCount;
        }

        public bool IsPastCenterPoint(List<GALSATIXWayPointData> list, int posIndex)
        {
            if (Utils.IsListNullOrEmpty(list) || posIndex == 0)
            {
                return false;
            }

            // Finds the first run of right-road points and returns this racer's flag at its
            // middle. Example: points 0-1 off-road, 2-9 on-road and 10 off-road give centerIndex
            // (10 + 2) / 2 = 6. posIndex only gates the early return and the log.
            int leftIndex = -1;
            
            for (int i = 0; i < list.Count; i++)
            {
                
                if (list[i].IsRightRoadSegment && leftIndex < 0)
                {
                    leftIndex = i;
                }
                else if((leftIndex >=0 && !list[i].IsRightRoadSegment) || i==list.Count - 1)
                {
                    int centerIndex = (i + leftIndex) / 2;
                    GALSATIXLogs.ErrorFormat("centerIndex:{0} posIndex = {1}", centerIndex, posIndex);
                    return list[centerIndex].HavePassedDic[DataID];
                }
            }

            return false;
        }

        /// <summary>
        /// 检测是否通过了一次所有的点 包括结束的点 用于判断是否完成一圈
        /// </summary>
        /// <returns></returns>
        public bool IsUnPastAllPoints()
        {
            // The last point is never checked. A path with fewer than two points returns false, so
            // CheckLap never opens a lap on it.
            if (PointsCount < 2)
            {
                return false;
            }

            for (int i = 0; i < PointsCount - 1; i++)
            {
                GALSATIXWayPointData wpData = CurrentSelectedPath[i];
                
                if (wpData.IsRightRoadSegment && wpData.HavePassedDic.ContainsKey(DataID) && wpData.HavePassedDic[DataID])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检测是否是逆向行驶 当 _crtMtovingIndex 的方向与车辆的方向完全相反时为逆向行驶
        /// </summary>
        /// <param name="racerSetup"></param>
        /// <returns></returns>
        private void CheckIsWrongWay()
        {
            if (Utils.IsListNullOrEmpty(CurrentSelectedPath))
            {
                return;
            }

            // A finished race, a missing character or a moving index past the list resets the
            // timer.
            if (IsFinish() || null == RacerSetUp || null == RacerSetUp.AICharacter || _crtMovingIndex >= PointsCount)
            {
                _wrongSumTimer = 0;
                return;
            }
            float dot = Vector3.Dot(RacerSetUp.AICharacter.NormalizedForwardVelocityDirection(), CurrentSelectedPath[_crtMovingIndex].Normal);
            // Any tick that isn't against the normal resets the sum, so only uninterrupted
            // wrong-way motion accumulates.
            if (dot < -WrongWayDotBias)
            {
                _wrongSumTimer += Time.deltaTime;
            }
            else
            {
                _wrongSumTimer = 0f;
            }
        }

        private void UpdateReselectRoute(int indexInNewRoute, int lastPosIndex, bool pastAll, bool pastCenter)
        {
            //切换路块
            _crtMovingIndex = indexInNewRoute;
            //以下行为 必须保证 _crtRouteItem为有效的 IsEffictive

            if (CurrentRouteItem.IsEffective && pastAll)
            {
                _totalPathLength = CurrentRouteItem.EffectiveTotalLength;

                // CheckRemapResult may move both indices, but _positionIndex is overwritten with
                // the new-route index just below, so only its moving-index change remains.
                CheckRemapResult(lastPosIndex, pastCenter);    //检查

                SetPassedProperties(indexInNewRoute);               //重置信息  如果在外面容易出问题  Test without effect
                _positionIndex = indexInNewRoute;                   //必须在这里才行，否则排名错乱
                Update_p2p_Length(true);
                UpdateLeftLength();
            }
        }

        /// <summary>
        /// 预测路段映射到路径中的点
        /// </summary>
        /// <returns>映射的点</returns>
        public virtual Vector3 MapPreDistanceToPointOnPath()
        {
            // Passes _targetIndex by ref so the helper can update it. The look-ahead distance
            // comes from the character's predicted length, and the lane is the one the AI follows.
            return PRKAIUtils.MapPreDistanceToPointOnPath(CurrentSelectedPath, _racerSetup.AICharacter.Position, _crtMovingIndex, _racerSetup.AICharacter.GetPredictedLength(-1), ref _targetIndex, _racerSetup.RacerAI.FollowedRoadLaneIndex);
        }

        /// <summary>
        /// 预测一定时间内地点
        /// </summary>
        /// <returns>预测的点</returns>
        public Vector3 PredicatePointOnPath(Vector3 crtWorldPos, float roadLaneIndex, float speed, float preTime)
        {
            // Negative products clamp to 0; speed 20 over 0.5 seconds gives a 10-unit look-ahead.
            float dis = Mathf.Max(0, speed * preTime);
            return PredicatePointOnPath(crtWorldPos, roadLaneIndex, dis);
        }

        public Vector3 PredicatePointOnPath(Vector3 crtWorldPos, float roadLaneIndex, float dis)
        {
            // Distances under 0.001 return the input position unchanged. A local start index keeps
            // _targetIndex untouched.
            if (dis < InitExtraStep)
            {
                return crtWorldPos;
            }
            int startIdx = 0;
            return PRKAIUtils.MapPreDistanceToPointOnPath(CurrentSelectedPath, crtWorldPos, _crtMovingIndex, dis, ref startIdx, roadLaneIndex);
        }

        public Vector3 LimitPredicatedPositionToPath(Vector3 prePos)
        {
            return PRKAIUtils.LimitPredicatedPositionToPath(CurrentSelectedPath, prePos, _crtMovingIndex);
        }

        public float UpdateProjectRoadLaneIndex(Vector3 crtWorldPos)
        {
            float roadLaneIndex = PRKAIUtils.ProjectRoadLaneIndex(CurrentSelectedPath, _crtMovingIndex, crtWorldPos);
            // Results below -10000 mean no projection, and the AI's stored lane is returned
            // instead.
            if (roadLaneIndex < -10000f)
            {
                roadLaneIndex = _racerSetup.RacerAI.RoadLaneIndex;
            }
            return roadLaneIndex;
        }

        /// <summary>
        /// 玩家专用 重置功能
        /// </summary>
        /// <returns></returns>
        public Vector3 GetResetPosition()
        {
            if (CurrentSelectedPath != null)
            {
                int crtIdx = Mathf.Clamp(_crtMovingIndex, 0, PointsCount - 1);       //尊重智能索引信息  通过最新信息重置  不然容易靠路径映射
                return CurrentSelectedPath[crtIdx].CenterPosition;
            }
            return Vector3.zero;
        }

        public Quaternion GetResetQuaternion()
        {
            if (CurrentSelectedPath != null)
            {
                int crtIdx = Mathf.Clamp(_crtMovingIndex, 0, PointsCount - 1);
                // The reset rotation looks along the normal of the moving-index point.
                return Quaternion.LookRotation(CurrentSelectedPath[crtIdx].Normal);
            }
            return Quaternion.identity;
        }

        public void ResetRacer(Transform trans)
        {
            if (null != trans)
            {
                trans.position = GetResetPosition();
                trans.rotation = GetResetQuaternion();
            }

            if(null  != _racerSetup && null != _racerSetup.PathMapping)
            {
                _racerSetup.PathMapping.TryRemappingRoute(true);        //AI 和 player 均触发重映射
            }
        }

        /// <summary>
        /// 路段映射
        /// </summary>
        /// <param name="id">需要重映射的目标路块的 路块</param>
        public void RoadMapping(WayPointItem wpIt, WayPointItem item)
        {
            // Looks for a drivable route containing item first and falls back to the full list.
            // The switch still goes through ReselectBranchUpdate, so it applies only after a lap
            // has opened and the position point or wpIt is found in that route.
            if (null == wpIt || _fullRouteList.Count < 2)
            {
                return;
            }
            //检索一个路块数据是否存在于 已经选择过的路块中的点  如果存在则优先通过这个筛选   不存在则走原来的方案
            RouteItem selctedIt = GetNearestDistanceIncludePointSelectBranch(item, _drivableRouteList);
            if (selctedIt == null) {
                selctedIt = GetNearestDistanceIncludePointSelectBranch(item, _fullRouteList);
            }
            ReselectBranchUpdate(selctedIt, wpIt);
        }

        public float ProjectRoadLaneIndex()
        {
            // Projects the AI character's position around the moving index; callers treat results
            // below -10000 as no projection.
            return PRKAIUtils.ProjectRoadLaneIndex(CurrentSelectedPath, _crtMovingIndex, _racerSetup.AICharacter.Position);
        }
    }
}
