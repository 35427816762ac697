/*
 * Blinks a light's child objects while the camera's active car is near. The children show for
 * BlinkTime seconds, then hide for one frame as the timer restarts. All of them stay hidden while
 * the car is farther away than BlinkActiveDistance.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GALSATIX
{
    public class GALSATIXUtilityLightBlink : GALSATIXBaseItem
    {
        //每次距离远近和setquality都会导致闪烁状态和开始闪烁时间变化，所以需要外部手动控制
        public bool StartBlink = true;
        //闪烁间隔时间
        public float BlinkTime = 0.5F;
        //相对camera的距离
        public float BlinkActiveDistance = 50F;
        //是否闪烁
        public bool IsBlinkingLight = true;
        private float _blinkTimer = 0F;
        List<Transform> _childrenTrans = new List<Transform>();
        private bool _isActive = true;

        protected override void Awake()
        {
            base.Awake();
            _blinkTimer = 0F;
            // GetComponentsInChildren without arguments skips inactive objects, so only
            // descendants active at Awake are collected; the root is then removed so that only
            // children are toggled.
            _childrenTrans.AddRange(GetComponentsInChildren<Transform>());
            _childrenTrans.Remove(transform);
        }

        protected override void Update()
        {
            base.Update();
            // Returns only when both flags are false; either flag alone keeps the blink running.
            if (!IsBlinkingLight &&
                !StartBlink)
            {
                return;
            }
            // Squared distances avoid a square root; with a distance of 50 the limit is 2500. With
            // no camera or no active car, the check is skipped and blinking continues.
            if (null != GALSATIXCamera.Instance&&
                null != GALSATIXCamera.Instance.ActiveCarPhysics &&
                Vector3.SqrMagnitude(GALSATIXCamera.Instance.ActiveCarPhysics.transform.position - transform.position) >
                BlinkActiveDistance * BlinkActiveDistance)
            {
                if (_isActive)
                {
                    SetChildrenActive(false);
                    _blinkTimer = 0F;
                }
                return;
            }
            _blinkTimer += Time.deltaTime;
            if (_blinkTimer > BlinkTime)
            {
                SetChildrenActive(false);
                _blinkTimer = 0F;
            }
            else
            {
                SetChildrenActive(true);
            }
        }

        private void SetChildrenActive(bool isActive)
        {
            // Children are toggled only when the state changes, so repeated calls with the same
            // value touch nothing.
            if (_isActive != isActive &&
                !Utils.IsListNullOrEmpty(_childrenTrans))
            {
                foreach (Transform trans in _childrenTrans)
                {
                    trans.gameObject.SetActive(isActive);
                }
            }
            _isActive = isActive;
        }
    }
}
