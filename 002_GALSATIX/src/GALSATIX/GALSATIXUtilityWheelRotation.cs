/*
 * Spins a utility car's wheel at its car's speed once StartRotation is set and uCarCharacter is
 * assigned. It can also raycast down from the wheel's parent to tell whether the wheel is near
 * ground.
 */
using UnityEngine;
namespace GALSATIX
{
    /// <summary>
    /// 轮胎旋转
    /// </summary>
    public class GALSATIXUtilityWheelRotation : GALSATIXBaseItem
    {
        protected MeshRenderer _render = null;
        private const float ErrorMaxLength = 0.1F;
        protected float CircleLength = 1.0F;
        protected Vector3 _wheelSize = Vector3.one;
        public bool StartRotation = false;
        //用来获取相对地面的高度
        private Transform _parTransform;
        private float _rayLength = 0.0F;
        private LayerMask _groundLayer;
        public GALSATIXUtilityCarCharacter uCarCharacter = null;

        void Start()
        {
            _groundLayer = (int)1 << Layers.WallLayerMask;
            _render = GetComponentInChildren<MeshRenderer>();
            if (null != _render)
            {
                _wheelSize = _render.bounds.size;
            }
            // The circumference comes from the height of the renderer's world bounds: a wheel 0.6
            // high gives about 1.885 and a ray length of 0.4; with no renderer the size stays at
            // one, giving π and 0.6.
            CircleLength = Mathf.PI * _wheelSize.y; 
            _parTransform = transform.parent;
            _rayLength = _wheelSize.y / 2.0F + ErrorMaxLength;
        }

        protected override void Update()
        {
            base.Update();
            if (!StartRotation || null == uCarCharacter)
            {
                return;
            }
            // The angle is in degrees per frame and is not scaled by deltaTime: Speed 20 over a
            // circumference of 1.885 turns the wheel about 10.6 degrees each frame.
            transform.Rotate(Vector3.right, uCarCharacter.Speed / CircleLength, Space.Self);

        }

        public bool RayCastGround()
        {
            if (null == _parTransform)
            {
                return false;
            }
            Vector3 raydirection = _parTransform.TransformDirection(Vector3.down);
            Debug.DrawLine(_parTransform.position, _parTransform.position + raydirection.normalized * _rayLength, Color.green);
            // The ray starts at the parent and follows the parent's down axis, so the spinning
            // wheel does not tilt it; before Start, or with no parent, the method returns false.
            return Physics.Raycast(_parTransform.position, raydirection, _rayLength, _groundLayer);
        }
    }
}
