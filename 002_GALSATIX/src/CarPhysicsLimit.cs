/*
 * Runs each physics step to clamp the car's chassis speed and to turn DontGoThroughThings on only
 * while the car control reports the wrecked state. Start creates or fetches that helper and caches
 * CarPhysics, and LimitNormalMaxSpeed also fetches CarPhysics itself while the cache is still
 * empty. The collision callbacks do nothing while the component is disabled.
 */
using UnityEngine;

public class CarPhysicsLimit : MonoBehaviour
{

    CarPhysics _carPhysics;
    DontGoThroughThings _dontGoThroughThings;

    //滴滴车和超车被撞车辆减速比例
    Vector3 _deccelratedPercentage = new Vector3(0, -1f, 0);
    public Vector3 DeccelratedPercentag
    {
        get
        {
            return _deccelratedPercentage;
        }
        set
        {
            _deccelratedPercentage = value;
        }
    }

    public void FixedUpdate()
    {
        LimitNormalMaxSpeed();
        if (_carPhysics.getCarControl()._eCarState == CarControl.eCarState.wrecked)
        {
            _dontGoThroughThings.OpenDontGoThrough = true;
             
        }
        else
        {
            _dontGoThroughThings.OpenDontGoThrough = false;
        }
        
    }

    /// <summary>
    /// 额外约束车辆速度
    /// </summary>
    public void LimitNormalMaxSpeed()
    {
        if (null == _carPhysics)
        {
            _carPhysics = this.GetComponent<CarPhysics>();
        }

        if (null != _carPhysics && null != _carPhysics.m_Chassis)
        {
            // LimitedMaxSpeed is divided by 3.6, the km/h to m/s factor, so a limit of 180 caps
            // the chassis velocity at 50 m/s while keeping its direction.
            _carPhysics.m_Chassis.velocity = Vector3.ClampMagnitude(_carPhysics.m_Chassis.velocity, _carPhysics.LimitedMaxSpeed / 3.6f);
        }  

    }

    void OnCollisionEnter(Collision other)
    {
        if (!enabled)
        {
            return;
        }
        LimitCollisionMaxSpeed(other);
    }
    void OnCollisionStay(Collision other)
    {
        if (!enabled)
        {
            return;
        }
        LimitCollisionMaxSpeed(other);
    }
    void OnCollisionExit(Collision other)
    {
        if (!enabled)
        {
            return;
        }
        LimitCollisionMaxSpeed(other);
    }

    // Use this for initialization
    void Start()
    {
        // Starts with OpenDontGoThrough off; FixedUpdate then overwrites it every step from the
        // car state.
        _dontGoThroughThings = Utils.AddComponentIfNotExist<DontGoThroughThings>(this.gameObject);
        _dontGoThroughThings.OpenDontGoThrough = false;
        _carPhysics = this.GetComponent<CarPhysics>();
    }

    /// <summary>
    /// 额外约束车辆速度
    /// </summary>
    /// <param name="other">Other.</param>
    void LimitCollisionMaxSpeed(Collision other)
    {
        
    }

    bool CollisionWithCars(Collision other)
    {
        Transform trans = other.transform.root;

        if (null == trans)
        {
            return false;
        }
        return trans.CompareTag("AI") || trans.CompareTag("Player") || trans.CompareTag("UtilityCar");
    }
}
