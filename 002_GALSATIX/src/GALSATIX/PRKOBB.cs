using UnityEngine;

namespace GALSATIX
{
    // Orient Bounding Box
    public class PRKOBB
    {
        /// <summary>
        /// Pose and extents for the overlap test. size holds full edge lengths, not half extents.
        /// </summary>
        public Vector3 pos;
        public Vector3 forward;
        public Vector3 right;
        public Vector3 up;
        public Vector3 size;

        public PRKOBB()
        {
        }

        /// <summary>
        /// Snapshots the Transform's current pose; later movement of ts is not reflected, so build
        /// a fresh box each frame.
        /// </summary>
        public PRKOBB(Transform ts, Vector3 sizeValue)
        {
            pos = ts.position;
            forward = ts.forward;
            right = ts.right;
            up = ts.up;
            size = sizeValue;
        }

        /// <summary>
        /// Separating-axis test over 15 axes: the three face axes of each box plus the nine edge
        /// cross products. Axes are assumed to be unit length and orthogonal, as a Transform gives.
        /// </summary>
        public static bool Intersects(PRKOBB obb1, PRKOBB obb2)
        {
            // Get the forward, right, upward axis values for the 2 OBB's that will be checked.
            Vector3[] vAxis = { obb1.forward, obb1.right, obb1.up, obb2.forward, obb2.right, obb2.up, 
                               Vector3.Cross (obb1.forward, obb2.forward).normalized, Vector3.Cross (obb1.forward, obb2.right).normalized, Vector3.Cross (obb1.forward, obb2.up).normalized,
                               Vector3.Cross (obb1.right, obb2.forward).normalized, Vector3.Cross (obb1.right, obb2.right).normalized, Vector3.Cross (obb1.right, obb2.up).normalized,
                               Vector3.Cross (obb1.up, obb2.forward).normalized, Vector3.Cross (obb1.up, obb2.right).normalized, Vector3.Cross (obb1.up, obb2.up).normalized
                           };
            // Get the distance vector between the centers of the 2 OBB's
            Vector3 vDistance = obb1.pos - obb2.pos;

            // Two corner diagonals per box, one with +forward and one with -forward. Each projects
            // the box's half width onto a test axis.
            Vector3 obb1RightOffsetVec3 = 0.5f * (obb1.right * obb1.size.x + obb1.up * obb1.size.y + obb1.forward * obb1.size.z);
            Vector3 obb1LeftOffsetVec3 = 0.5f * (obb1.right * obb1.size.x + obb1.up * obb1.size.y - obb1.forward * obb1.size.z);
            Vector3 obb2RightOffsetVec3 = 0.5f * (obb2.right * obb2.size.x + obb2.up * obb2.size.y + obb2.forward * obb2.size.z);
            Vector3 obb2LeftOffsetVec3 = 0.5f * (obb2.right * obb2.size.x + obb2.up * obb2.size.y - obb2.forward * obb2.size.z);

            // A cross product of parallel axes normalizes to zero, and the check below skips
            // those.
            for (uint i = 0; i < 15; ++i)
            {
                // Parallel axes give no separating axis, skip them
                if (vAxis[i] == Vector3.zero)
                {
                    continue;
                }

                {
                    float leftProjLength = Vector3.Dot(vDistance, vAxis[i]);
                    float rightProjLength2 = Vector3.Dot(obb1RightOffsetVec3, vAxis[i]);
                    float leftProjLength2 = Vector3.Dot(obb1LeftOffsetVec3, vAxis[i]);
                    float rightProjLength3 = Vector3.Dot(obb2RightOffsetVec3, vAxis[i]);
                    float leftProjLength3 = Vector3.Dot(obb2LeftOffsetVec3, vAxis[i]);

                    // There is separation when we find a casted projection whose range leaves a gap.
                    if (Mathf.Abs(leftProjLength) > Mathf.Abs(rightProjLength2) + Mathf.Abs(rightProjLength3)
                        && Mathf.Abs(leftProjLength) > Mathf.Abs(leftProjLength2) + Mathf.Abs(leftProjLength3))
                    {
                        return false;
                    }
                }
            }

            // No axis separated the boxes, so they are treated as overlapping.
            return true;
        }

        public bool Intersects(PRKOBB otherObb)
        {
            return Intersects(this, otherObb);
        }
    }
}
