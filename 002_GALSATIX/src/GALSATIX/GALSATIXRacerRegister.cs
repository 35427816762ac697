using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// A racer's entry in the race (RacingManager.RacerRegisters): it keeps the racer's
    /// GALSATIXRacerData up to date from the car's way point path, counts its laps and reports each
    /// lap crossing the finish line (EventType_OneRacerReachingFinishPoint).
    /// </summary>
    public class GALSATIXRacerRegister : MonoBehaviour
    {
        private GALSATIXRacerData m_racerData = new GALSATIXRacerData();
        private GALSATIXWayPointPath m_wayPointPath;
        private bool m_bIsRacerStarted = false;
        private float m_fStartTime = 0f;
        private float m_fLapStartTime = 0f;

        public GALSATIXRacerData RacerData
        {
            get { return m_racerData; }
        }

        public Character CharacterRef
        {
            get { return m_racerData.CharacterRef; }
        }

        /// <summary>
        /// The local player's car.
        /// </summary>
        public bool IsPlayer
        {
            get { return m_racerData.IsPlayer; }
        }

        public bool IsRacerStarted
        {
            get { return m_bIsRacerStarted; }
        }

        public bool IsRacerFinished
        {
            get { return m_racerData.IsFinished; }
        }

        /// <summary>
        /// Joins the racer to its character: the character's current data shares this racer data.
        /// </summary>
        public void Init(Character player, bool isPlayer)
        {
            m_wayPointPath = GetComponent<GALSATIXWayPointPath>();
            m_racerData.Reset();
            m_racerData.CharacterRef = player;
            m_racerData.IsPlayer = isPlayer;
            m_racerData.Name = gameObject.name;
            if (null != player)
            {
                m_racerData.ID = player._ulID.ToString();
                if (null != player._currentCharacterData)
                {
                    player._currentCharacterData._racerData = m_racerData;
                }
            }
            if (null != m_wayPointPath)
            {
                m_wayPointPath.FinishOneLap = OnFinishOneLap;
            }
        }

        /// <summary>
        /// The start signal: the clock runs from here and the first lap begins.
        /// </summary>
        public void RacerStart()
        {
            m_bIsRacerStarted = true;
            m_fStartTime = Time.time;
            m_fLapStartTime = m_fStartTime;
            m_racerData.TotalLap = null != RacingManager.Instance ? RacingManager.Instance.RaceLaps : 1;
            m_racerData.CurrentLap = 1;
        }

        /// <summary>
        /// Called each frame by RacingManager before it ranks the racers by the distance left.
        /// </summary>
        public void UpdateData()
        {
            if (!m_bIsRacerStarted || m_racerData.IsFinished || m_racerData.IsKnockout)
            {
                return;
            }
            m_racerData.ElapsedTime = Time.time - m_fStartTime;

            GALSATIXWayPointPath wayPointPath = m_wayPointPath;
            if (null != wayPointPath)
            {
                // The laps still to drive after this one count in full.
                int lapsAfterThis = Mathf.Max(0, m_racerData.TotalLap - m_racerData.CurrentLap);
                m_racerData.ThisLapLeftDistance = wayPointPath.LeftPathLength;
                m_racerData.TotalLapLeftDistance = wayPointPath.LeftPathLength + lapsAfterThis * wayPointPath.TotalPathLength;
                m_racerData.PassLength = (m_racerData.CurrentLap - 1) * wayPointPath.TotalPathLength + wayPointPath.TotalPathLength - wayPointPath.LeftPathLength;
                m_racerData.IsWrongWay = wayPointPath.IsWrongWay;
                if (m_racerData.IsWrongWay)
                {
                    m_racerData.BackwardMovingSumTime += Time.deltaTime;
                }
            }

            GameObject player = null != RacingManager.Instance ? RacingManager.Instance.HumanRacerInstance : null;
            m_racerData.DistanceToPlayer = (null == player || IsPlayer) ? 0f : Vector3.Distance(transform.position, player.transform.position);
        }

        public float GetDistanceToPlayer()
        {
            return m_racerData.DistanceToPlayer;
        }

        /// <summary>
        /// A lap ends at the finish line: its time is recorded, the next lap begins, and after the
        /// last lap the racer has finished.
        /// </summary>
        private void OnFinishOneLap()
        {
            if (!m_bIsRacerStarted || m_racerData.IsFinished)
            {
                return;
            }
            float lapTime = Time.time - m_fLapStartTime;
            m_fLapStartTime = Time.time;
            m_racerData.LastLapTime = lapTime;
            if (m_racerData.BestLapTime <= 0f || lapTime < m_racerData.BestLapTime)
            {
                m_racerData.BestLapTime = lapTime;
            }
            m_racerData.LapTimeList.Add(lapTime);

            if (m_racerData.CurrentLap >= m_racerData.TotalLap)
            {
                m_racerData.ElapsedTime = Time.time - m_fStartTime;
                m_racerData.RacerTotalTime = m_racerData.ElapsedTime;
                m_racerData.TotalLapLeftDistance = 0f;
                m_racerData.ThisLapLeftDistance = 0f;
                m_racerData.IsFinished = true;
            }
            else
            {
                m_racerData.CurrentLap++;
            }

            RacerReachingFinishPointParam param = new RacerReachingFinishPointParam();
            param.RacerData = m_racerData;
            param.RaceModal = null != RacingManager.Instance ? RacingManager.Instance.RacingGameType : eRacingGameType.Circuit;
            param.RacerGameObject = gameObject;
            EventManager.PostEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, param);
        }
    }
}
