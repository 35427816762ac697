using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// Base of the track nodes placed in a race scene (way points, branches, check points, spawn
    /// and finish points).
    /// </summary>
    public class ItemBase : MonoBehaviour
    {
    }
}
