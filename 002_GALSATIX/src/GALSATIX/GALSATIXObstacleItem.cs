/*
 * A stationary obstacle seen by detection code. It reports zero speed and velocity, its current
 * position for any prediction time, a fixed lane index of -10000, and no path: a null way-point
 * list, index 0 and no loop. Setters of these overridden properties throw NotSupportedException,
 * so their values can't be changed through them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Resource;

namespace GALSATIX
{
    [ExecuteInEditMode]
    public class GALSATIXObstacleItem : GALSATIXDetectableObject
    {
        public override float Speed
        {
            get
            {
                return 0.0f;
            }
        }

        public override Vector3 Velocity
        {
            get
            {
                return Vector3.zero;
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }

        public override float RefRoadLaneIndex
        {
            get
            {
                // Constant, wherever the obstacle stands.
                return -10000.0f;
            }
        }

        //预测未来别的车的位置(无速度概念)
        public override Vector3 PredictFuturePosition(float predictionTime)
        {
            return transform.position;
        }

        /// <summary>
        /// Null, so callers must check before walking the path.
        /// </summary>
        public override List<GALSATIXWayPointData> CurrentPathWayPointDataList
        {
            get
            {
                return null;
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }

        public override int PositionIndex
        {
            get
            {
                return 0;
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }

        public override bool IsPathLoop
        {
            get
            {
                return false;
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }
    }
}
