/*
 * Holds one racer's race state and two orderings of racers. GALSATIXRacerData is a plain data
 * object whose properties wrap private fields. Reset returns the per-race values to their start
 * state, while identity, lap count and the player and knockout flags keep their values.
 * GALSATIXRacerCompareByTotalLeftDistance puts knocked-out racers first, then sorts by remaining
 * distance in ascending order. GALSATIXRacerCompareByStanding sorts by RacerStanding. Both treat
 * distances within GALSATIXConstDefines.MiniDistanceDeviation of each other as equal and then fall
 * back to IntID, lower first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// Racer比较
    /// </summary>
    class GALSATIXRacerCompareByTotalLeftDistance : IComparer<GALSATIXRacerData>
    {
        /// <summary>
        /// A negative result puts rdFir first. Example: neither racer is knocked out, and 120.0 and
        /// 350.0 are left, which differ by more than the deviation, so 120.0.CompareTo(350.0)
        /// returns -1 and the racer nearer the end ranks ahead.
        /// </summary>
        public int Compare(GALSATIXRacerData rdFir, GALSATIXRacerData rdSec)
        {
            // A knocked-out racer sorts before one that is not; two knocked-out racers go by distance like the rest.
            if (rdFir.IsKnockout != rdSec.IsKnockout)
            {
                return rdFir.IsKnockout ? -1 : 1;
            }

            //范围太大了无法再细了，只有靠路切分的部分取绝对值来比较从而先分名次才可以--不过这只能比较同一个大区块内的比赛物体
            //靠全局位置判定的话始终有误差--不信走一圈检查一下远离大路但是靠近小路的物体是啥结果
            if (Mathf.Abs(rdFir.TotalLapLeftDistance - rdSec.TotalLapLeftDistance) < GALSATIXConstDefines.MiniDistanceDeviation)
            {
                //完全相同的距离优先ID小的前
                return rdFir.IntID.CompareTo(rdSec.IntID);
            }
            return rdFir.TotalLapLeftDistance.CompareTo(rdSec.TotalLapLeftDistance);
        }
    }

    /// <summary>
    /// Unlike the comparer above, this one ignores IsKnockout. Distance is only used to detect a
    /// near tie; otherwise the stored RacerStanding decides, lower first.
    /// </summary>
    internal class GALSATIXRacerCompareByStanding : IComparer<GALSATIXRacerData>
    {
        public int Compare(GALSATIXRacerData rdFir, GALSATIXRacerData rdSec)
        {
            //范围太大了无法再细了，只有靠路切分的部分取绝对值来比较从而先分名次才可以--不过这只能比较同一个大区块内的比赛物体
            //靠全局位置判定的话始终有误差--不信走一圈检查一下远离大路但是靠近小路的物体是啥结果
            if (Mathf.Abs(rdFir.TotalLapLeftDistance - rdSec.TotalLapLeftDistance) < GALSATIXConstDefines.MiniDistanceDeviation)
            {
                //完全相同的距离优先ID小的前
                return rdFir.IntID.CompareTo(rdSec.IntID);
            }
            else
            {
                return rdFir.RacerStanding.CompareTo(rdSec.RacerStanding);
            }
        }
    }

    /// <summary>
    /// Unity's serializer takes public fields and fields marked SerializeField. Of the fields here,
    /// only _racerStanding and CharacterRef are public; the rest are reached through the
    /// properties.
    /// </summary>
    [System.Serializable]
    public class GALSATIXRacerData
    {
        //ID
        private int _intID;
        private string _id = string.Empty;
        private string _name = string.Empty;

        //数据信息
        /// <summary>
        /// 比赛过程中的总时间
        /// </summary>
        private float _elapsedTime;
        /// <summary>
        /// 最近一次完成计次圈的所用时间
        /// </summary>
        private float _lastLapTime;
        /// <summary>
        /// 最佳计次圈
        /// </summary>
        private float _bestLapTime;
        /// <summary>
        /// 完成比赛的Racer总时间
        /// </summary>
        private float _totalCompleteTime;
        /// <summary>
        /// Racer往后开的总时间
        /// </summary>
        private float _backwardMovingSumTime;

        /// <summary>
        /// Public field behind RacerStanding, so writes through either the field or the property
        /// change the same value.
        /// </summary>
        public int _racerStanding;
        /// <summary>
        /// 最近一次计次圈耗用的剩余距离
        /// </summary>
        private float _thisLapLeftDistance;
        /// <summary>
        /// 当前总距离 = (totalLap - curLap + 1) * lapDistance + (lapDistance - 计次圈行走的距离)
        /// </summary>
        private float _totalLapLeftDistance;
        /// <summary>
        /// Starts at float.MaxValue, and Reset restores it, so a racer with no estimate sorts after
        /// any real estimate in an ascending order on this value.
        /// </summary>
        private float _predicatedLeftTime = float.MaxValue;

        //是否经过当前节点
        private float _passLength;
        private int _totalLap;
        private int _currentLap;
        private bool _isFinished;
        private eRacingEndType _racingEndType;
        private bool _isPlayer;
        //比赛结束后不计入排名
        private bool _isKnockout;
        //比赛结束后不计入排名
        private bool _isDestroyed;
        /// <summary>
        /// 是否在逆行 
        /// </summary>
        private bool _isWrongWay;

        //坐标信息
        /// <summary>
        /// 小地图位置
        /// </summary>
        private Vector3 _positionOnMap = Vector3.zero;
        /// <summary>
        /// 小地图朝向
        /// </summary>
        private Quaternion _rotationOnMap = Quaternion.identity;
        /// <summary>
        /// 距离玩家的距离
        /// </summary>
        private float _distanceToPlayer = 0;
        /// <summary>
        /// 3D空间转换为2D的位置
        /// 屏幕坐标
        /// </summary>
        private Vector3 _projectScreenPos = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Both lists are created once with the object. Reset clears them in place rather than
        /// replacing them, so a list obtained earlier through LapTimeList or SectorSpeedAndTime is
        /// emptied too.
        /// </summary>
        private List<float> _lapTimeList = new List<float>(); private List<SectorSpeedAndTime> _sectionSpeedAndTime = new List<SectorSpeedAndTime>();

        public Character CharacterRef;

        /// <summary>
        /// Field initializers run before this body, so both lists already exist when Reset clears
        /// them.
        /// </summary>
        public GALSATIXRacerData()
        {
            Reset();
        }

        #region 基础数据

        /// <summary>
        /// ID转数字
        /// </summary>
        public int IntID { get => _intID; set => _intID = value; }
        /// <summary>
        /// 玩家Actor等类可以使用的ID
        /// </summary>
        public string ID { get => _id; set => _id = value; }
        public string Name { get => _name; set => _name = value; }

        #endregion

        #region 数据

        /// <summary>
        /// 比赛过程中的总时间
        /// </summary>
        public float ElapsedTime { get => _elapsedTime; set => _elapsedTime = value; }

        /// <summary>
        /// 最近一次完成计次圈的所用时间
        /// </summary>
        public float LastLapTime { get => _lastLapTime; set => _lastLapTime = value; }

        /// <summary>
        /// 最佳计次圈
        /// </summary>
        public float BestLapTime { get => _bestLapTime; set => _bestLapTime = value; }

        /// <summary>
        /// 完成比赛的Racer总时间
        /// </summary>
        public float RacerTotalTime { get => _totalCompleteTime; set => _totalCompleteTime = value; }

        /// <summary>
        /// Racer往后开的总时间
        /// </summary>
        public float BackwardMovingSumTime { get => _backwardMovingSumTime; set => _backwardMovingSumTime = value; }
        #endregion

        #region 计算数据

        public int RacerStanding { get => _racerStanding; set => _racerStanding = value; }
        /// <summary>
        /// 最近一次计次圈耗用的剩余距离
        /// </summary>
        public float ThisLapLeftDistance { get => _thisLapLeftDistance; set => _thisLapLeftDistance = value; }
        /// <summary>
        /// 当前总距离 = (totalLap - curLap + 1) * lapDistance + (lapDistance - 计次圈行走的距离)
        /// </summary>
        public float TotalLapLeftDistance { get => _totalLapLeftDistance; set => _totalLapLeftDistance = value; }

        public float PredicatedLeftTime { get => _predicatedLeftTime; set => _predicatedLeftTime = value; }
        #endregion

        #region 赛道相关
        /// <summary>
        /// 是否经过当前节点
        /// </summary>
        public float PassLength { get => _passLength; set => _passLength = value; }

        public int TotalLap { get => _totalLap; set => _totalLap = value; }
        public int CurrentLap { get => _currentLap; set => _currentLap = value; }

        public bool IsFinished { get => _isFinished; set => _isFinished = value; }

        public eRacingEndType RacingEndType { get => _racingEndType; set => _racingEndType = value; }
        public bool IsPlayer { get => _isPlayer; set => _isPlayer = value; }

        /// <summary>
        /// 小地图位置
        /// </summary>
        public Vector3 PositionOnMap { get => _positionOnMap; set => _positionOnMap = value; }
        /// <summary>
        /// 小地图朝向
        /// </summary>
        public Quaternion RotationOnMap { get => _rotationOnMap; set => _rotationOnMap = value; }


        /// <summary>
        /// 比赛结束后不计入排名
        /// </summary>
        public bool IsKnockout { get => _isKnockout; set => _isKnockout = value; }
        /// <summary>
        /// 比赛结束后不计入排名
        /// </summary>
        public bool IsDestroyed { get => _isDestroyed; set => _isDestroyed = value; }

        /// <summary>
        /// The setter replaces the list object, and Reset then clears whichever list is current at
        /// that time.
        /// </summary>
        public List<float> LapTimeList { get => _lapTimeList; set => _lapTimeList = value; }
        #endregion

        /// <summary>
        /// 是否在逆行 
        /// </summary>
        public bool IsWrongWay { get => _isWrongWay; set => _isWrongWay = value; }

        #region 3D2D项目

        /// <summary>
        /// 距离玩家的距离
        /// </summary>
        public float DistanceToPlayer { get => _distanceToPlayer; set => _distanceToPlayer = value; }

        /// <summary>
        /// 3D空间转换为2D的位置
        /// 屏幕坐标
        /// </summary>
        public Vector3 ProjectScreenPos { get => _projectScreenPos; set => _projectScreenPos = value; }
        #endregion

        /// <summary>
        /// 本圈所有路段的时间与速度
        /// </summary>
        public List<SectorSpeedAndTime> SectorSpeedAndTime { get => _sectionSpeedAndTime; set => _sectionSpeedAndTime = value; }
        /// <summary>
        /// Sum of SectorSpeed over every stored sector, or 0 for an empty list. For example,
        /// sectors at 40, 55 and 48 give 143.
        /// </summary>
        public float SumOfSpeeds
        {
            get
            {
                float sum = 0;
                foreach (var item in _sectionSpeedAndTime)
                {
                    sum += item.SectorSpeed;
                }
                return sum;
            }
        }  
        /// <summary>
        /// Starts from 0, so an empty list gives 0, and so would a list holding only negative
        /// speeds. With 40, 55 and 48 it returns 55.
        /// </summary>
        public float RacerHighestSpeed
        {
            get
            {
                float highest = 0;
                foreach (var item in _sectionSpeedAndTime)
                {
                    if (item.SectorSpeed > highest)
                    {
                        highest = item.SectorSpeed;
                    }
                }
                return highest;
            }
        }

        /// <summary>
        /// ProjectScreenPos returns a copy of the struct, so calling Set on the property would
        /// change only that copy. This method calls Set on the field itself.
        /// </summary>
        public void SetScreenPos(float x, float y, float z)
        {
            _projectScreenPos.Set(x, y, z);
        }

        /// <summary>
        /// IntID, ID, Name, TotalLap, IsPlayer, IsKnockout, RacingEndType, PassLength,
        /// DistanceToPlayer, ProjectScreenPos and CharacterRef are not touched here and keep their
        /// values across a Reset.
        /// </summary>
        public void Reset()
        {
            _backwardMovingSumTime = 0;

            _elapsedTime = 0;
            _lastLapTime = 0;
            _bestLapTime = 0;
            _totalCompleteTime = 0;

            _racerStanding = 0;
            _thisLapLeftDistance = 0f;
            _totalLapLeftDistance = 0f;
            _predicatedLeftTime = float.MaxValue;
            _currentLap = 0;
            _isFinished = false;
            _positionOnMap = Vector3.zero;
            _rotationOnMap = Quaternion.identity;
            _isDestroyed = false;
            _lapTimeList.Clear();

            _isWrongWay = false;
            _sectionSpeedAndTime.Clear();
        }
    }

}
