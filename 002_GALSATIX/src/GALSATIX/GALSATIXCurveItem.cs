/*
 * Pairs a string key with an animation curve, which defaults to a straight 0-to-1 ramp.
 */
using UnityEngine;

namespace GALSATIX
{
    [System.Serializable]
    public class GALSATIXCurveItem
    {
        public string  CurveID = string.Empty;
        public AnimationCurve Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }
}
