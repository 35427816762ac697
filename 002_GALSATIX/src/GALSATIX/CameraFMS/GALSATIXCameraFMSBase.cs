/*
 * Base camera state-machine component with empty virtual Awake, Update, LateUpdate and MakeFMS
 * hooks for subclasses to override.
 */
using UnityEngine;

namespace GALSATIX.CameraFMS
{
    public class GALSATIXCameraFMSBase : MonoBehaviour
    {
        #region methods
        protected virtual void Awake()
        {

        }
        protected virtual void Update()
        {

        }

        protected virtual void LateUpdate()
        {

        }

        protected virtual void MakeFMS()
        {

        }
        #endregion
    }
}
