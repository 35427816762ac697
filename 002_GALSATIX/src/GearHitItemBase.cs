/*
 * Base for props that break once when a car drives into them fast enough. OnAwake makes the first
 * collider the hit trigger, collects the Rigidbody of every other collider and sets those bodies
 * to mass 1. The first car entering at or above hitFlySpeed marks the item finished and calls
 * onHitBroken. That drops the bodies to mass 0.1 so the car knocks them away, turns off the listed
 * lights, schedules destruction and notifies the local player's car control.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearHitItemBase : GearParent
{
    public float hitFlySpeed = 1f;
    public float delayDestroyTime = 2f;
    public List<GameObject> listLight;

    protected Collider _checkHit;
    protected List<Rigidbody> _listRigibody;
    protected List<float> _listCurMass;
    protected bool _bHitFinish;  //标识 碰撞一次就可以删除
    protected const int MaxMass = int.MaxValue;

    protected override void OnAwake()
    {
        base.OnAwake();
        _bHitFinish = false;
        _listCurMass = new List<float>();
        _listRigibody = new List<Rigidbody>();

        Collider[] arrCollier = transform.GetComponentsInChildren<Collider>();
        if (arrCollier != null && arrCollier.Length > 0)
        {
            _checkHit = arrCollier[0];
            for (int i = 1, length = arrCollier.Length; i < length; i++)
            {
                Rigidbody rb = arrCollier[i].GetComponent<Rigidbody>();
                // Each collider after the first must have a Rigidbody on its own object, since its
                // mass is read here; the original masses are recorded alongside.
                _listCurMass.Add(rb.mass);
                _listRigibody.Add(rb);
            }
            _checkHit.isTrigger = true;
        }
        setRigibodyMass(false);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (enabled == false) return;
        if (_bHitFinish) return;

        // Uses the root, so any child collider of the car counts as the car.
        CarPhysics carPhysics = other.transform.root.GetComponent<CarPhysics>();
        if (carPhysics == null) return;

        if (carPhysics.SpeedCurrent < hitFlySpeed) return;
        // Set before breaking, so every later entry is ignored, even by faster cars.
        _bHitFinish = true;
        onHitBroken(carPhysics);
    }

    //当被汽车撞烂之后，执行的动作
    protected virtual void onHitBroken(CarPhysics carPhysics)
    {
        setRigibodyMass(true);
        onCloseLight();
        onDelayDestroy(delayDestroyTime);
        onCityDestroy(carPhysics);
    }

    protected void onCityDestroy(CarPhysics carPhysics)
    {
        // Only the local player's car is told about the destruction.
        if (carPhysics.GetCarCharacter().IsMyself())
        {
            carPhysics.GetCarCharacter()._carControl.OnCityDestroy();
        }
    }
    protected void onDelayDestroy(float delay)
    {
        if (delay <= 0) return;
        GameObject.Destroy(_gameobject, delay);
    }
    protected void onCloseLight()
    {
        if (listLight == null)
        {
            return;
        }
        foreach (GameObject go in listLight)
        {
            go.SetActive(false);
        }
    }

    protected void setRigibodyMass(bool canHit)
    {
        for (int i = 0, length = _listRigibody.Count; i < length; i++)
        {
            // Fixed values: 0.1 while breaking, 1 otherwise, regardless of the recorded originals.
            if (canHit) 
                _listRigibody[i].mass = 0.1f; //设置击中时候的质量
            else _listRigibody[i].mass = 1f;	//设置普通的质量
        }
    }
}
