// Stand-in for Thinksquirrel's Camera Shake: a shake keeps its settings and counts its shakes down
// on the frame loop at its speed; the view is not moved.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        public enum ShakeType
        {
            CameraMatrix,
            LocalPosition,
        }

        public ShakeType shakeType;
        public int numberOfShakes;
        public Vector3 shakeAmount;
        public Vector3 rotationAmount;
        public float distance;
        public float speed;
        public float decay;
        public float uiShakeModifier;
        public bool multiplyByTimeScale;

        private float m_shakesLeft;

        public void Shake(ShakeType shakeType, int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float uiShakeModifier, bool multiplyByTimeScale)
        {
            this.shakeType = shakeType;
            this.numberOfShakes = numberOfShakes;
            this.shakeAmount = shakeAmount;
            this.rotationAmount = rotationAmount;
            this.distance = distance;
            this.speed = speed;
            this.decay = decay;
            this.uiShakeModifier = uiShakeModifier;
            this.multiplyByTimeScale = multiplyByTimeScale;
            m_shakesLeft = numberOfShakes;
        }

        public void CancelShake()
        {
            m_shakesLeft = 0;
        }

        void Update()
        {
            if (m_shakesLeft > 0)
            {
                // Only the countdown runs here: shakeAmount, rotationAmount, distance and decay
                // are kept but never read, whereas the asset uses the amounts to move the view.
                m_shakesLeft -= Time.deltaTime * speed;
            }
        }
    }
}
