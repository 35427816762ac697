using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// Puts the racing kit's components together on a race car (RacingManager adds one to each
    /// racer) and gives them to each other: the register with the racer data, the AI character and
    /// its path steering, the way point path, the radar, the AI brain with its state machine, the
    /// road mapping and the side collision check. On each tick it runs the AI brain and the state
    /// machine of a car that AI drives.
    /// </summary>
    public class GALSATIXRacerSetup : GALSATIXBaseItem
    {
        /// <summary>
        /// Seconds between two ticks of the AI brain and its state machine.
        /// </summary>
        private const float m_fAITickInterval = 0.1f;

        public CarPhysics TheCarPhysics { get; private set; }
        public GALSATIXRacerRegister RacerRegister { get; private set; }
        public PRKAICarCharacter AICharacter { get; private set; }
        public GALSATIXSteeringFollowPath SteeringFollowPath { get; private set; }
        public GALSATIXWayPointPath WayPointPath { get; private set; }
        public GALSATIXRadar Radar { get; private set; }
        public GALSATIXRacerAI RacerAI { get; private set; }
        public GALSATIXRacingCarFMS CarFMS { get; private set; }
        public GALSATIXPathMapping PathMapping { get; private set; }
        public GALSATIXCarCollision CarCollision { get; private set; }

        /// <summary>
        /// isPlayer: the local player's car. isHuman: a person drives it (the local player or a
        /// player over the network); the other cars are driven by AI. aiIndex: the AI car's number
        /// in the race, used in its name.
        /// </summary>
        public void InitComponents(Character player, bool isPlayer, bool isHuman, int aiIndex)
        {
            GameObject go = gameObject;
            TheCarPhysics = null != player ? player.GetCarPhysics() : null;
            if (null == TheCarPhysics)
            {
                TheCarPhysics = GetComponent<CarPhysics>();
            }

            RacerRegister = GALSATIXUtils.AddComponentIfNotExist<GALSATIXRacerRegister>(go);
            WayPointPath = GALSATIXUtils.AddComponentIfNotExist<GALSATIXWayPointPath>(go);
            Radar = GALSATIXUtils.AddComponentIfNotExist<GALSATIXRadar>(go);
            AICharacter = GALSATIXUtils.AddComponentIfNotExist<PRKAICarCharacter>(go);
            SteeringFollowPath = GALSATIXUtils.AddComponentIfNotExist<GALSATIXSteeringFollowPath>(go);
            RacerAI = GALSATIXUtils.AddComponentIfNotExist<GALSATIXRacerAI>(go);
            CarFMS = GALSATIXUtils.AddComponentIfNotExist<GALSATIXRacingCarFMS>(go);
            PathMapping = GALSATIXUtils.AddComponentIfNotExist<GALSATIXPathMapping>(go);
            CarCollision = GALSATIXUtils.AddComponentIfNotExist<GALSATIXCarCollision>(go);

            if (!isHuman)
            {
                go.name = string.Format("AIRacer_{0}", aiIndex);
            }
            RacerRegister.Init(player, isPlayer);

            bool isAIMode = !isHuman;
            WayPointPath.IsAIMode = isAIMode;
            Radar.IsAIMode = isAIMode;
            RacerAI.IsAIMode = isAIMode;

            // The character must know its setup before its Init; the steering's Init initialises
            // the character, and the brain reads both.
            AICharacter.RacerSetup = this;
            AICharacter.IsPlayer = isPlayer;
            Radar.Init();
            SteeringFollowPath.Init();
            RacerAI.Init();
            CarFMS.Init();

            SetPlayerAIComponents(isAIMode, false);
            TickInterval = m_fAITickInterval;
        }

        /// <summary>
        /// The racer's slot on the start grid; it also numbers the racer for ties in the ranking.
        /// </summary>
        public void SetWayPoint(int index)
        {
            RacerRegister.RacerData.IntID = index;
            WayPointPath.InitData(index);
        }

        /// <summary>
        /// The lane of the spawn point the racer starts on.
        /// </summary>
        public void SetInitRoadLaneIndex(float roadLaneIndex)
        {
            RacerAI.RoadLaneIndex = roadLaneIndex;
            RacerAI.FollowedRoadLaneIndex = roadLaneIndex;
            RacerAI.TargetRoadLaneIndex = roadLaneIndex;
        }

        /// <summary>
        /// Hands the car to the AI (toAIControl) or back to its driver. openAIThinking keeps the
        /// state machine thinking while the driver drives.
        /// </summary>
        public void SetPlayerAIComponents(bool toAIControl, bool openAIThinking)
        {
            RacerAI.IsAIMode = toAIControl;
            WayPointPath.IsAIMode = toAIControl;
            Radar.IsAIMode = toAIControl;
            SteeringFollowPath.enabled = toAIControl;
            CarFMS.Updating = toAIControl || openAIThinking;
            if (null != TheCarPhysics)
            {
                TheCarPhysics.IsAI = toAIControl;
            }
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();
            if (null == RacerAI || null == RacingManager.Instance || RacingManager.Instance.GamingState != eGamingState.Going)
            {
                return;
            }
            if (RacerAI.IsAIMode)
            {
                RacerAI.IndexUpdate();
            }
            CarFMS.IndexUpdate();
        }
    }
}
