/*
 * Trigger on a car part that resets the parent CarPhysics when it touches a collider tagged
 * Ground, at most once per two seconds of game time, skipping network-controlled cars and cars
 * whose drive state is Locked.
 */
using UnityEngine;

public class SideCheck : MonoBehaviour
{

    static float _resetLockTime = 2f;  //车辆复位间隔

    public CarPhysics cPhy;
    float _lastResetTime = 0;
    void Start()
    {
        cPhy = GetComponentInParent<CarPhysics>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }
        if (cPhy == null || cPhy.DriveState == eDriveState.Locked)
        {
            return;
        }
        TryReset(other);
    }
    void OnCollisionStay(Collision other)
    {

    }

    void OnCollisionExit(Collision other)
    {
    }

    void TryReset(Collider other)
    {

        if (Utils.GetGameRunningTime() - _lastResetTime > _resetLockTime
            && null != cPhy && null != other
            && (other).gameObject.CompareTag("Ground")
            && !cPhy.IsNetCtrl)//Ai会自动复位，就不需要走客户端动力学复位了
        {
            // The time is recorded first, so further triggers within _resetLockTime are ignored;
            // the reset car is also braked.
            _lastResetTime = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("Side Check,Reset :{0}", cPhy.name);
            cPhy.Reset();
            cPhy.GetCarCharacter().HitBrake();
        }
    }

}
