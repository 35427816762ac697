/*
 * Base for props that a car can push. The first collider found becomes a trigger, and the
 * remaining colliders start disabled. A car with CarPhysics that enters the trigger below
 * hitFlySpeed enables those colliders, so it bumps into the prop. At or above that speed, only the
 * trigger is switched off. Helpers add a Rigidbody using this mass and drag, destroy the object
 * after a delay, and report a city destroy for cars that are not AI.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GearCollider : GearParent
{
    protected Collider _trigger;
    protected List<Collider> _listCollider;
    public float hitFlySpeed = 1f;
    public float mass = 50f;
    public float drag = 0.06f;
    protected override void OnAwake()
    {
        base.OnAwake();

        Collider[] arrCollier = gameObject.GetComponentsInChildren<Collider>();
        if (arrCollier != null && arrCollier.Length > 0)
        {
            // The first collider returned is the trigger; every later one goes into the list that
            // OnChangeColliderState toggles.
            _trigger = arrCollier[0];
            _listCollider = new List<Collider>();
            for (int i = 1, length = arrCollier.Length; i < length; i++)
            {
                _listCollider.Add(arrCollier[i]);
            }
            _trigger.isTrigger = true;
        }
        // Also runs when no collider exists; the null list then makes it a no-op.
        OnChangeColliderState(false);
    }
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (enabled == false)
        {
            return;
        }
        // CarPhysics is looked up on the entering collider's own object, not on its root.
        CarPhysics carPhysics = other.gameObject.GetComponent<CarPhysics>();
        if (carPhysics == null)
        {
            return;
        }
        if (carPhysics.SpeedCurrent < hitFlySpeed)
        {
            OnChangeColliderState(true);
            return;
        }
        _trigger.enabled = false;
       
    }
    protected virtual void OnCollisionExit(Collision other)
    {
    }
    protected Rigidbody AddRigidbody(GameObject go)
    {
        Rigidbody rigidbody = UIUtils.GetCustomComponent<Rigidbody>(go);
        rigidbody.mass = mass;
        rigidbody.drag = drag;
        return rigidbody;
    }
    protected void OnChangeColliderState(bool state)
    {
        if (_listCollider == null)
        {
            return;
        }
        foreach (Collider col in _listCollider)
        {
            col.enabled = state;
        }
    }
    protected void OnDelayDestroy(float delay)
    {
        // A zero or negative delay keeps the object alive.
        if (delay <= 0)
        {
            return;
        }
        GameObject.Destroy(_gameobject, delay);
    }

    protected void OnCityDestroy(CarPhysics carPhysics)
    {
        if (carPhysics.IsAI)
        {
            return;
        }
        carPhysics.GetCarCharacter()._carControl.OnCityDestroy();
    }
}
