/*
 * Declares an empty component that adds only a menu entry.
 */
using UnityEngine;

namespace GALSATIX
{
    [AddComponentMenu ("Racing Game Kit/CheckPoints/CheckPoint Manager")]
    [ExecuteInEditMode]
    public class CheckPointManager : MonoBehaviour
    {
    }
}
