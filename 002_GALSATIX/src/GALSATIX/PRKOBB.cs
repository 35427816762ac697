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

                    // There is separation when we find a casted projection whose range leaves a gap.
                    if (Mathf.Abs(leftProjLength) > ProjectedRadius(obb1, vAxis[i]) + ProjectedRadius(obb2, vAxis[i]))
                    {
                        return false;
                    }
                }
            }

            // No axis separated the boxes, so they are treated as overlapping.
            return true;
        }

        private static float ProjectedRadius(PRKOBB obb, Vector3 axis)
        {
            return 0.5f * (Mathf.Abs(Vector3.Dot(obb.right, axis) * obb.size.x)
                + Mathf.Abs(Vector3.Dot(obb.up, axis) * obb.size.y)
                + Mathf.Abs(Vector3.Dot(obb.forward, axis) * obb.size.z));
        }

        public bool Intersects(PRKOBB otherObb)
        {
            return Intersects(this, otherObb);
        }
    }
}
