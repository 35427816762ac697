using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// The scene object of the trigger system; each sensor looks it up when it wakes.
    /// </summary>
    public class GALSATIXTriggerSystemManager : MonoBehaviour
    {
    }
}
