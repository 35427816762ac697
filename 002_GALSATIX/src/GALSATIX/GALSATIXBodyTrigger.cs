/*
 * Trigger on a car body. It finds the car's CarControl through a CarPhysics in its parents and
 * passes utility-car exits on to that control's OnFreeHit with a nitro amount and an id.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXBodyTrigger : GALSATIXLockTriggerBase
    {
        private CarControl _carControl;

        public CarControl TheCarControl
        {
            get
            {
                // The control is cached on the first successful lookup, and a failed lookup is
                // tried again on the next access.
                if (null == _carControl)
                {
                    var crtPhy = GetComponentInParent<CarPhysics>();
                    if (null != crtPhy)
                    {
                        _carControl = crtPhy.getCarControl();
                    }
                }
                return _carControl;
            }
        }

        /// <summary>
        /// This skips the base Awake, so isTrigger is not forced here, and the lock lasts one
        /// second.
        /// </summary>
        protected override void Awake()
        {
            TriggerLockTime = 1f;
        }

        public void TriggerFromUtilityCar(bool isEnter, float addNitroValue, uint Ids)
        {
            if (null == TheCarControl)
            {
                return;
            }
            if (!isEnter)
            {
                //主车，AI使用
                TheCarControl.OnFreeHit(addNitroValue, Ids);
            }
        }
    }
}
