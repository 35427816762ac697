/*
 * Marker component for a track start point, with no behaviour.
 */
using UnityEngine;

namespace GALSATIX
{
    [ExecuteInEditMode]
    [AddComponentMenu("Racing Game Kit/Start Finish/Start Point")]
    public class StartPointItem : MonoBehaviour
    {
    }
}
