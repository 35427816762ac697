/*
 * Keeps the last two movement snapshots received for another car and blends them into one smoothed
 * target state. AddMsg moves the newest snapshot into the previous slot and records when it
 * arrived. GetCurrentSyncRevisePos then runs LerpTheTargetPos, which projects both snapshots
 * forward along their velocities and mixes the two results by how long the newest one has waited.
 * m_sPredictPosInfo holds a speed and direction that PredictCalc sets from the list's first entry
 * and PredictSpeed slows down each frame. Times come from Unity's Time.time, converted to
 * milliseconds where integers are used.
 */
using System.Collections.Generic;
using UnityEngine;


namespace CarMovingSync {
    /// <summary>
    /// Speed magnitude plus unit direction for dead reckoning; PredictSpeed lowers m_fSpeed toward
    /// zero each frame.
    /// </summary>
    public class SPredictPosInfo {
        public float m_fSpeed;
        public Vector3 m_vLastSpeed;
        public bool m_bIsLastPackOK = true;
    }

    public struct CarControlStatus {
        public float m_fThrottle;
        public bool m_bBreak;
        public float m_fSteer;
        public int m_bN2O;
        public byte m_byteCarState;
    }

    public struct CarDynamicStatus {
        public Quaternion m_qRot; // 旋转    
        public Vector3 m_vPos; // 位置
        public Vector3 m_vLinearVelocity; // 线速度
        public Vector3 m_vAngularVelocity; // 角速度
        public bool needPredicte; // 是否需要插值预测
        public float receiveMsgTime; // 接受消息时间
    
        public float carRPM;
    }

    public struct CarStatusFrameCalc {
        public CarDynamicStatus m_DynamicStatus;
        public CarControlStatus m_ControlStatus;
    };

    /// <summary>
    /// m_nTimeStamp is the integer stamp that PredictCalc reads. m_fMsgStamp is what
    /// LerpTheTargetPos uses, and a value of zero or below there means the slot has not been filled
    /// yet.
    /// </summary>
    public struct CarSyncMsg {
        public int m_nTimeStamp;
        public float m_fMsgStamp;
        public CarStatusFrameCalc m_carStatusFrame;
    };


    public class CCarMoveStateSyncManager {
        uint m_idOption;

        int m_nLastTimeStamp = 0;
        int m_nTimeStart = 0;
        int m_nTimeAdjust = 0;
        int m_nWaiting = 0;

        int m_nTimeNow;
        int m_nFrameInterval;
        float m_fLastUpdateTime = -1;

        float m_fSpeed = 1.0f;

        List<CarSyncMsg> m_ListOption = new List<CarSyncMsg>();
        public SPredictPosInfo m_sPredictPosInfo = new SPredictPosInfo();

        /// <summary>
        /// Milliseconds that GetNowTime subtracts, so playback time runs this far behind the
        /// current time.
        /// </summary>
        public int _nSyncBackTime = 200;

        public CCarMoveStateSyncManager() {

        }

        public bool Initial() {
            return true;
        }

        /// <summary>
        /// The cast truncates, so 1.2345 s becomes 1234.
        /// </summary>
        int GetMsTime() { // 获取游戏流逝的绝对时间,单位MS
            return (int) (Time.time*1000);
        }

        public void UpdateOtherCarRealTime(float fTime) {
            quest_mouseTime = fTime;
        }

        /// <summary>
        /// Only two snapshots are kept, so each call drops the older one. The arrival time recorded
        /// here later sets the blend weight.
        /// </summary>
        public bool AddMsg(CarSyncMsg msgMoveState) {
            preMsg = recentMsg;
            recentMsg = msgMoveState;
            recMsgTime = Time.time;
            return true;
        }

        public void ResetPosition(Vector3 vecPos) {
            moveToVec = vecPos;
        }

        public void UpdatePredictedPosAndDir(Vector3 vecPos, Vector3 vecSpeed) {
            predictedPos = vecPos;
            predictedSpeed = vecSpeed;
        }

        /// <summary>
        /// Clamps to [0,1]. It is used both for blend weights and to cap how far positions are
        /// projected forward.
        /// </summary>
        private float Process(float x) {
            x = Mathf.Clamp(x, 0, 1);
            return x;
        }

        /// <summary>
        /// Static, so the error is logged once across all instances.
        /// </summary>
        private static bool printError = true;

        void LerpTheTargetPos(float curDiffTime) {
            // Until both slots have positive stamps, the method returns early and targetMsg keeps
            // its earlier value, which is the default on the first calls.
            if (preMsg.m_fMsgStamp <= 0 || recentMsg.m_fMsgStamp <= 0) {
                return;
            }

            // Starts from the newest snapshot, so control status and every field not overwritten
            // below come from it.
            targetMsg = recentMsg;

            float fSampleTime = curDiffTime;
            float fFromFarTime; // fCurRevisePos老点开始过了多久
            float fToNearTime; // fCurRevisePos目标新点过了多久
            fFromFarTime = fSampleTime - preMsg.m_fMsgStamp;
            fToNearTime = fSampleTime - recentMsg.m_fMsgStamp;

            float waitingPackTime = Time.time - recMsgTime; // 等待消息间隔 


            // t rises from 0 to 1 over 0.0666666 s after arrival. For example, a 33 ms wait gives
            // about 0.5, so t = q = 0.5: the velocity is the average of the two and the position
            // is the midpoint of the two projections.
            float lerpModleParam = waitingPackTime / 0.0666666f;
            float t = Process(lerpModleParam);
            float q = 1 - t;

            float tempX = Process(fToNearTime);
            // Projects the newest position along its velocity for the stamp time since it was
            // sent, capped at 1. A negative elapsed time gives no movement.
            Vector3 predPosA = recentMsg.m_carStatusFrame.m_DynamicStatus.m_vPos + recentMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity * tempX;


            Vector3 velocity;
            // The velocity starts at the previous snapshot's value and reaches the newest one as t
            // approaches 1.
            velocity.x = t * recentMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.x + q * preMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.x;
            velocity.y = t * recentMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.y + q * preMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.y;
            velocity.z = t * recentMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.z + q * preMsg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity.z;

            tempX = Process(fFromFarTime);
            Vector3 predPosB;
            // Projects the older position along the blended velocity for its clamped elapsed stamp
            // time.
            predPosB.x = preMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.x + velocity.x * tempX;
            predPosB.y = preMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.y + velocity.y * tempX;
            predPosB.z = preMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.z + velocity.z * tempX;

            // At t = 1 the target equals predPosA, and at t = 0 it equals predPosB.
            targetMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.x = t * predPosA.x + q * predPosB.x;
            targetMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.y = t * predPosA.y + q * predPosB.y;
            targetMsg.m_carStatusFrame.m_DynamicStatus.m_vPos.z = t * predPosA.z + q * predPosB.z;
            // RPM takes the raw ratio, while rotation takes the clamped t, so once the wait passes
            // the window the rotation holds at recentMsg. At 100 ms the slerp stays at the newest
            // rotation.
            targetMsg.m_carStatusFrame.m_DynamicStatus.carRPM = Mathf.Lerp(preMsg.m_carStatusFrame.m_DynamicStatus.carRPM, recentMsg.m_carStatusFrame.m_DynamicStatus.carRPM, lerpModleParam);
            tempX = t;
            targetMsg.m_carStatusFrame.m_DynamicStatus.m_qRot = Quaternion.SlerpUnclamped(preMsg.m_carStatusFrame.m_DynamicStatus.m_qRot, recentMsg.m_carStatusFrame.m_DynamicStatus.m_qRot, tempX);
        }

        private CarSyncMsg recentMsg;
        private CarSyncMsg preMsg; // 前一个同步不到的点
        private CarSyncMsg targetMsg;


        private float recMsgTime;

        private Plane plane;

        private int moveAfterNSyncPos = 0;
        private float recentDistance;

        private Vector3 predictedPos;
        private Vector3 predictedSpeed;

        private Vector3 predictGround;
        private Vector3 moveToVec;
        private float predictGround2Ballon;
        private Vector3 vecTerrian;
        private Vector3 eularRot;
        private Quaternion quatRot;
        private bool alignToGround;
        private int pre2now;

        private float moveInterval;
        private int pre2NowTime;

        private CarSyncMsg waiitingToLerp; // 正在等待
        

        public float fOtherCarDiffTime;
        float quest_mouseTime;

        private int adjustFrames = 60;
        private int adjustTime = -1;

        bool showFixTerrain = false;

        private float recentSpeed = -25;

        /// <summary>
        /// The argument is the sample time that is compared against the message stamps.
        /// </summary>
        public CarSyncMsg? GetCurrentSyncRevisePos(float fPlayerServerTime) {
            LerpTheTargetPos(fPlayerServerTime);
            return targetMsg;
        }

        /// <summary>
        /// Empties the list and zeroes the start and current times. recentMsg, preMsg and targetMsg
        /// are left as they are.
        /// </summary>
        public void ClearSyncMsg() {
            m_ListOption.Clear();
            m_nTimeStart = 0;
            m_nTimeNow = 0;
        }

        public int GetStartTime() {
            return m_nTimeStart;
        }

        public int GetCurrentTime() {
            return m_nTimeNow;
        }

        public void ResetPos() {
            ClearSyncMsg();
        }

        /// <summary>
        /// Empties only the list; the timing fields keep their values.
        /// </summary>
        public void Release() {
            m_ListOption.Clear();
        }

        public int GetNowTime() {
            int nTime = GetMsTime();
            if (nTime < 0 && printError) {
                printError = false;
                Debug.LogError("GetNowTime error !!!");
            }

            // For example, at Time.time 5 s with start 0: 5000 - 0 - 200 = 4800.
            nTime = nTime - m_nTimeStart - this._nSyncBackTime;

            return nTime;
        }

        public Vector3 PredictSpeed() {
            // Slows down by recentSpeed, -25 per second. For example, speed 10 with deltaTime 0.02
            // becomes 9.5. The floor below keeps it from going negative.
            m_sPredictPosInfo.m_fSpeed += recentSpeed*Time.deltaTime;
            if (m_sPredictPosInfo.m_fSpeed < 0) {
                m_sPredictPosInfo.m_fSpeed = 0;
            }

            // Returns a velocity vector (direction times speed), not a position.
            Vector3 predictedPos = m_sPredictPosInfo.m_vLastSpeed*m_sPredictPosInfo.m_fSpeed;
            return predictedPos;
        }

        private void PredictCalc(CarSyncMsg newPos) {
            // Needs at least two entries; fewer makes the indexer throw
            // ArgumentOutOfRangeException.
            CarSyncMsg cms = m_ListOption[0];
            CarSyncMsg csm1 = m_ListOption[1];

            float diff = cms.m_nTimeStamp - csm1.m_nTimeStamp;
            m_sPredictPosInfo.m_fSpeed = (cms.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity).magnitude;
            // Unity normalizes a zero vector to zero, so a stopped car predicts zero velocity.
            m_sPredictPosInfo.m_vLastSpeed = (cms.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity).normalized;
            if (!m_sPredictPosInfo.m_bIsLastPackOK) {
                m_sPredictPosInfo.m_bIsLastPackOK = true;
            }
        }
    }
}
