/*
 * Declares an empty camera tween path item type that has only a constructor.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCameraTweenPath : GALSATIXBaseItem
    {
        public GALSATIXCameraTweenPath()
        {

        }
    }
}
