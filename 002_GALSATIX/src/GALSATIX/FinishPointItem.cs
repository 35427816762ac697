/*
 * Marker component for a track finish point; it adds no behaviour.
 */
using UnityEngine;

namespace GALSATIX
{
    [ExecuteInEditMode]
    [AddComponentMenu("Racing Game Kit/Start Finish/Finish Point")]
    public class FinishPointItem : ItemBase
    {

    }
}
