/*
 * Chase camera that each physics step eases toward a point behind and above m_Target and aims at a
 * point above the car, shifted sideways by a speed-based offset.
 */
using UnityEngine;


public class RacingCamera : MonoBehaviour
{
    public CarPhysics m_Target;

    public float m_TargetOffsetMin = 0.5f;
    public float m_TargetOffsetMax = 1.3f;

    public float m_CameraOffsetMin = 1.0f;
    public float m_CameraOffsetMax = 1.37f;

    public float m_Distance = 5f;

    public float m_ShakeFactor = 0.00005f;

    private float m_OffsetRight;
    private Vector3 m_TargetPoint;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (null != m_Target)
        {
            Vector3 forward = m_Target.transform.position - transform.position;
            forward.y = 0;
            forward.Normalize();

            Vector3 right = m_Target.transform.right;
            right.y = 0;
            right.Normalize();

            // At speed 150 with the car's right axis along the view direction, rightVal is 150 /
            // -300 * 1 = -0.5; while airborne the offset eases back toward zero.
            float rightVal = (m_Target.SpeedCurrent) / -300f * Vector3.Dot(right, forward);
            Vector3 dirval = Vector3.up;
            m_OffsetRight = Mathf.Lerp(m_OffsetRight, m_Target.IsGrounded ? (rightVal) : 0f, 0.2f);
            Vector3 normalRight = Vector3.Cross(Vector3.up, m_Target.VelocityVector);
            normalRight.Normalize();
            Vector3 Offset = normalRight * m_OffsetRight;

            if (m_Target.IsGrounded)
            {
                m_Distance = Mathf.Lerp(m_Distance, ((int)m_Target.NitroState) + 5.0f, Time.deltaTime * 2.0f);
            }
            else
            {
                m_Distance = Mathf.Lerp(m_Distance, 7.0f, Time.deltaTime);
            }



            // Mathf.Lerp clamps its factor, so any speed of 100 or more gives the full offsets; at
            // 50 the camera height is halfway, 1.185.
            float scale = Mathf.Min(m_Target.SpeedCurrent, 200f) * 0.01f;
            // Lerp from the goal toward the old position with 0.3 moves the camera 70% of the way
            // to the goal each step; the look point below moves 60%.
            transform.position = Vector3.Lerp(m_Target.transform.position + Vector3.up * Mathf.Lerp(m_CameraOffsetMin, m_CameraOffsetMax, scale) - forward * m_Distance, transform.position, 0.3f);
            m_TargetPoint = Vector3.Lerp(m_Target.transform.position + Vector3.up * Mathf.Lerp(m_TargetOffsetMin, m_TargetOffsetMax, scale) + Offset, m_TargetPoint, 0.4f);
            transform.LookAt(m_TargetPoint, dirval);
        }
    }
}
