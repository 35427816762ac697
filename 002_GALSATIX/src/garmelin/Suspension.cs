/*
 * Simulates one wheel's suspension: UpdateSelf casts a ray down from the attachment point on every
 * third call, stores the hit, places the suspension, and works out wheel spin and the skid flag;
 * ApplyForce then pushes the chassis at the resulting contact point with a spring-like
 * acceleration. The transform setter must run first, since it records the attachment point and
 * finds the Wheel child, and wheelRadius sets the ray length.
 */
using UnityEngine;

namespace garmelin
{
    /// <summary>
    /// 悬架碰撞管理和车轮自转(14-02-23增加远程玩家)
    /// </summary>
    public class Suspension
    {
        //悬架的Transform组件
        private Transform m_Suspension;
        //轮胎的Transform组件
        private Transform m_Wheel;

        //最近一帧射线碰撞信息
        private RaycastHit m_RaycastHit;
        //绑定点的本地坐标
        private Vector3 m_ConnectionPointCS;
        //射线长度
        private float m_RayLength;
        //车轮半径
        private float m_Radius;
        //悬挂修正值
        private float m_Height;
        //轮胎碰撞点的世界坐标
        private Vector3 m_ConnectionPointWS;
        //轮胎方向角
        private float m_SteerAngle;
        //车轮转动的角速度
        private float m_AngularVelocity;

        //悬架长度的一半
        private float m_TravelDistanceHalf = 0.05f;
        //悬架侧向长度
        private float m_SideDistance = 0.05f;
        //悬架前长度
        private float m_ForwardDistance = 0.025f;

        private float m_Rotation;//车轮转动角度
        private bool m_IsGrounded;//轮胎是否落地
        private bool m_IsSkidding;//轮胎是否处于漂移中

        private BoxCollider _simpleBoxCollider;//GroundCheck

        //每3帧更新一次碰撞计算
        private int _countIndex = 0;
        //更新间隔
        private const int _updateStep = 3;
        /// <summary>
        /// Grounded, this is the hit point raised by radius plus height; airborne, the attachment
        /// point, lowered while the chassis falls. ApplyForce pushes here.
        /// </summary>
        public Vector3 ConnectionPoint
        {
            get { return m_ConnectionPointWS; }
        }
        public Vector3 contactPoint
        {
            get { return m_RaycastHit.point; }
        }
        public float steerAngle
        {
            get { return m_SteerAngle; }
            set { m_SteerAngle = value; }
        }
        public bool isGrounded
        {
            get { return m_IsGrounded; }
        }
        public RaycastHit rayCastHit
        {
            get { return m_RaycastHit; }
        }
        public bool isSkidding
        {
            get { return m_IsSkidding; }
        }

        public Collider contactCollider
        {
            get { return m_RaycastHit.collider; }
        }
        public float wheelRadius
        {
            get { return m_Radius; }
            // Non-positive radii fall back to 0.34 with an error log; the ray length restarts at
            // the radius and UpdateSelf eases it back out.
            set 
            {
                if (value > 0)
                {
                    m_Radius = value;
                    m_RayLength = m_Radius;

                }
                else
                {
                    m_Radius = 0.34f;
                    m_RayLength = m_Radius;
                    CAppLogPrint.ErrorFormat("车轮半径为0");
                } 
            }
        }

        public bool IsContactJumping
        {
            get
            {
                return m_IsGrounded && (m_RaycastHit.collider).CompareTag("jumping");
            }
        }
        public Transform transform
        {
            // Records the attachment point and signs the stored offsets by name: a third character
            // 'R' gives a positive side distance, a first character 'B' a negative forward one.
            // The offsets are multiplied in place, so assigning twice applies the signs twice.
            set
            {
                m_Suspension = value;
                m_ConnectionPointCS = this.transform.localPosition;
                char[] suspensionName = m_Suspension.name.ToCharArray();
                m_SideDistance = m_SideDistance * (suspensionName[2] == 'R' ? 1 : -1);
                m_ForwardDistance = m_ForwardDistance * (suspensionName[0] == 'B' ? -1 : 1);
                m_Wheel = value.Find("Wheel");
                m_Suspension.localEulerAngles = Vector3.zero;
            }
            get
            {
                return m_Suspension;
            }
        }

        /// <summary>
        /// 更新车轮用于ai自己模拟的视觉效果
        /// </summary>
        /// <param name="car"></param>
        /// <param name="carSimulateSpeed"></param>
        public void OnlyUpdateRotation(CarPhysics car, Vector3 carSimulateSpeed)
        {
            if (car.IsNetCtrl)
            {

                float throttleScale = car.m_ControlStatus.m_fThrottle;

                //用ai的加速度系数来设置车轮转速
                if (car.m_ControlStatus.m_fThrottle < 0 || carSimulateSpeed.sqrMagnitude <= 1f)
                {
                    throttleScale = 0;
                }

                m_AngularVelocity = Mathf.Lerp(0f, 100f, throttleScale);

                m_Rotation += m_AngularVelocity * Time.deltaTime;

                if (car.DriveState != eDriveState.Locked)
                {
                    m_Wheel.localRotation = Quaternion.AngleAxis(360f / (2f * Mathf.PI) * m_Rotation, Vector3.right);
                    this.transform.localRotation = Quaternion.AngleAxis(m_SteerAngle, Vector3.up);
                }
            }
        }
        /// <summary>
        /// 更新悬架的碰撞情况
        /// </summary>
        public bool UpdateSelf(Rigidbody chassis, CarPhysics car)
        {
            // Runs the full update on calls 1, 4, 7 and so on: the index climbs 1, 2, 3, is reset
            // to 0 and bumped to 1 at the end; between runs the last grounded flag is returned and
            // nothing moves.
            if (_countIndex % _updateStep != 0)
            {
                _countIndex++;

                return m_IsGrounded;
            }
            _countIndex = 0;



            //悬架的Transform的y轴向标向量 即悬架的上方向
            Vector3 suspensionUp = m_Suspension.parent.up;
            //悬架和车身连接点位置
            Vector3 connectionPointWS = m_Suspension.parent.TransformPoint(m_ConnectionPointCS);
            //悬架与地面碰撞系统
            m_IsGrounded = Physics.Raycast(connectionPointWS, -suspensionUp, out m_RaycastHit, m_RayLength, 1 << LayerMask.NameToLayer("wall"));

            //车辆撞上墙壁的时候往往判断为碰撞上地面
            if (m_IsGrounded && m_RaycastHit.collider.CompareTag("Wall"))
            {
                m_IsGrounded = false;
            }

            //碰撞点发生碰撞
            if (m_IsGrounded)
            {
                m_Suspension.position = connectionPointWS - suspensionUp * m_Height;
                float addedHeight = m_Radius + m_Height;
                m_ConnectionPointWS = m_RaycastHit.point + suspensionUp * addedHeight;

                //根据速度计算碰撞力的大小
                float velocity = Vector3.Dot(m_Suspension.parent.forward, chassis.GetPointVelocity(connectionPointWS));
                if (m_Radius > 0)
                {
                    m_AngularVelocity = velocity / m_Radius;
                }
                else
                {
                    m_AngularVelocity = velocity;
                }
                // Network-controlled cars ignore that: throttle maps onto 0 to 100, with reverse
                // throttle fixed at 0.5, giving 50.
                if (car.IsNetCtrl)
                {
                    float throttleScale = car.m_ControlStatus.m_fThrottle;
                    if (car.m_ControlStatus.m_fThrottle < 0)
                    {
                        throttleScale = 0.5f;
                    }

                    m_AngularVelocity = Mathf.Lerp(0f, 100f, throttleScale);
                }

                //判断车辆是否处于Skidding状态
                if (car.IsDrifting)//处于漂移中
                {
                    m_IsSkidding = true;
                }
                else
                {
                    //高速转弯 或者 低速刹车
                    m_IsSkidding = ((car.SpeedCurrent > 80f && Mathf.Abs(car.SteeringValue) > 0.4f) || (car.SpeedCurrent > 30f && car.IsBraking));
                }
            }
            else
            {
                //没有发生碰撞时更新状态(处于Air状态模拟点)
                //为了下坡的时候拉力不变树连续不间断的下落蠕动效果
                m_RaycastHit.point = connectionPointWS - suspensionUp * m_RayLength + Physics.gravity * Time.fixedDeltaTime * 0.3f;

                //悬架悬架处于压缩状态
                m_Suspension.position = connectionPointWS - suspensionUp * m_TravelDistanceHalf;

                //碰撞连接点和悬架挂载点位置一致
                m_ConnectionPointWS = connectionPointWS;
                if (chassis.velocity.y < 0)
                {
                    m_ConnectionPointWS.y = m_ConnectionPointWS.y + chassis.velocity.y * Time.deltaTime * 1.4f;
                }
                m_Height = 0;

                //车轮慢慢停止
                m_AngularVelocity *= 0.98f;
                m_IsSkidding = false;
            }

            //跳车修复
            if (IsContactJumping)
            {
                // On a jumping surface the ray is cut to the radius; elsewhere it eases 20% toward
                // radius + 0.6 per run, e.g. radius 0.34: 0.34, 0.46, 0.556.
                m_RayLength = m_Radius;
            }
            else
            {
                m_RayLength = Mathf.Lerp(m_RayLength, m_Radius + 0.6f, 0.2f);
            }
            m_Rotation += m_AngularVelocity * Time.deltaTime;
            //更新轮胎转动方式
            if (car.DriveState != eDriveState.Locked)
            {
                m_Wheel.localRotation = Quaternion.AngleAxis(360f / (2f * Mathf.PI) * m_Rotation, Vector3.right);
                this.transform.localRotation = Quaternion.AngleAxis(m_SteerAngle, Vector3.up);
            }

            _countIndex++;
            return m_IsGrounded;
        }

        //设置轮胎的高度
        public void SetHeight(float steering, float acc)
        {
            // With steering 1 and acc 0 on a wheel whose side distance is +0.05, the height is
            // 0.05; the next grounded UpdateSelf lowers the suspension by it, and an airborne one
            // clears it.
            m_Height = steering * m_SideDistance + acc * m_ForwardDistance;
        }
        //使悬架施力
        public void ApplyForce(Rigidbody chassis, bool isGround)
        {
            if (m_IsGrounded == true)
            {
                //求解此时悬架分享的作用力
                float compressedDis = m_RaycastHit.distance - m_Radius;
                float rayCastForceValue = compressedDis < 0 ? -200.0f * compressedDis : -100.0f * compressedDis;
                chassis.AddForceAtPosition(m_Suspension.parent.up * rayCastForceValue, m_ConnectionPointWS, ForceMode.Acceleration);
            }
            else if (isGround)
            {
                float rayCastForceValue = (m_RayLength - m_Radius) * -100.0f;
                chassis.AddForceAtPosition(m_Suspension.parent.up * rayCastForceValue, m_ConnectionPointWS, ForceMode.Acceleration);
            }
        }

        public void InitSimpleBoxCollider(Vector3 size)
        {
            // Created only once, centred half its width toward negative x, and always left
            // disabled; ToggleSimpleBoxCollider turns it on and does nothing before this call.
            if (null == _simpleBoxCollider)
            {
                _simpleBoxCollider = Utils.AddComponentIfNotExist<BoxCollider>(transform);
                _simpleBoxCollider.isTrigger = false;
                _simpleBoxCollider.center = new Vector3(-size.x / 2, 0, 0);
                _simpleBoxCollider.size = size;
            }
            ToggleSimpleBoxCollider(false);
        }

        public void ToggleSimpleBoxCollider(bool isOpen)
        {
            if (null == _simpleBoxCollider)
            {
                return;
            }
            _simpleBoxCollider.enabled = isOpen;
        }

        public void SetLayer(int nLayer)
        {
            m_Suspension.gameObject.layer = nLayer;
        }
    }
}
