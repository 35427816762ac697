using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// Small geometry helpers of the race.
    /// </summary>
    public static class GALSATIXMathUtils
    {
        /// <summary>
        /// Where value lies between from and to: from gives 0, to gives 1 (not clamped).
        /// </summary>
        public static float GetLerpValue(float from, float to, float value)
        {
            if (Mathf.Approximately(from, to))
            {
                return 0f;
            }
            return (value - from) / (to - from);
        }

        /// <summary>
        /// True when target is between minRadius and maxRadius from origin and within the cone
        /// around forward whose half-angle cosine is angleCos.
        /// </summary>
        public static bool IsInDesignatedRange(Vector3 origin, Vector3 forward, Vector3 target, float minRadius, float maxRadius, float angleCos)
        {
            Vector3 offset = target - origin;
            float distance = offset.magnitude;
            if (distance < minRadius || distance > maxRadius)
            {
                return false;
            }
            if (distance <= 0f)
            {
                return true;
            }
            return Vector3.Dot(forward.normalized, offset / distance) >= angleCos;
        }
    }
}
