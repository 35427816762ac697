/*
 * Drives a spawned bus object along a list of waypoint transforms and removes it when the route
 * ends or it is hit. BusParent owns the path index and hooks the bus object's per-frame and
 * collision callbacks. BusControlParent does the steering, the forward stepping and the timed
 * blink-out. Each frame, once Init has supplied a path, Move turns the bus toward the current
 * waypoint and steps it forward; inside the arrival distance it calls ResetTarget, which hands
 * over the next waypoint or null. A null target, whether from the end of the path or from any
 * collision, starts a one-time delayed removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BusControlParent
{
    protected BusParent _busParent;
    protected XObjetBus _objBus;
    protected Transform _targetPos;
    protected float _moveSpeed;

    private float _fRotationTimer;
    private float _fRotationSpeed;
    /// <summary>
    /// Arrival radius: once the bus is closer than this to its target, Move asks BusParent for the
    /// next waypoint.
    /// </summary>
    private float _fRotationDistance;

    private float _fAnimDelay;
    private float _fLoopTime;

    /// <summary>
    /// Counts runs of the removal callback; _iAnimTimer (10) is the run count at which the bus is
    /// destroyed.
    /// </summary>
    private int _ideadAnim;
    private int _iAnimTimer;
    private int _fTurnOverTimer;
    private bool _bDead;

    public BusControlParent(BusParent parent)
    {
        _busParent = parent;
        _fRotationTimer = 0f;

        _iAnimTimer = 10;
        
        _fAnimDelay = 1;
        _fLoopTime = 0.01f;
    }

    public void Init(float moveSpeed, float rotationSpeed, float distance)
    {
        _moveSpeed = moveSpeed;
        _fRotationSpeed = rotationSpeed;
        _fRotationDistance = distance;
    }

    public XObjetBus CreateBus(GameObject prefab, Transform transf)
    {
        GameObject busObject = GameObject.Instantiate(prefab);
        _objBus = UIUtils.GetCustomComponent<XObjetBus>(busObject);
        _objBus.busParent = _busParent;
        // The spawn height is forced to 0; only x and z come from the spawn point.
        busObject.transform.position = new Vector3(transf.position.x, 0, transf.position.z);
        busObject.transform.rotation = transf.rotation;
        busObject.transform.localScale = Vector3.one;
        return _objBus;
    }

    public void SetTarget(Transform target)
    {
        _targetPos = target;
        if (target == null)
        {
            // A null target means the route is over, so removal starts after a 3-second delay.
            Dead(3);
        }
    }

    /// <summary>
    /// 公交物体移动
    /// </summary>
    public void Move()
    {
        //平滑转向
        if (_bDead == true) return;
        if (_targetPos == null) return;
        // The lerped point lies on the line to the target, so the bus faces the target directly;
        // keeping its own y means it turns only about the vertical axis and never pitches.
        Vector3 lookVec = Vector3.Lerp(_objBus.mTransform.position, _targetPos.position, 0.1f);
        _objBus.mTransform.LookAt(new Vector3(lookVec.x, _objBus.mTransform.position.y, lookVec.z));


        // The distance is measured before this frame's step.
        float distant = Vector3.Distance(_objBus.mTransform.position, _targetPos.position);
        // Translate works in the bus's own space here, so the bus moves along its new facing.
        _objBus.mTransform.Translate(Vector3.forward * _moveSpeed * Time.deltaTime);
        if (distant < _fRotationDistance)
        {
            _fRotationTimer = 0;
            _busParent.ResetTarget();
        }

    }
    public void GravityMove()
    { 
        
    }

    private void Dead(float delay)
    {
        // The guard makes removal happen only once, even though both the end of the path and
        // collisions call SetTarget(null).
        if (_bDead) return;
        _bDead = true;
        // Each run counts up: run 1 disables colliders and shows the meshes, even runs hide them
        // and odd runs show them, and run 10 hides them and destroys the bus.
        vp_Timer.In(delay, () =>
        {
            _ideadAnim++;
            if(_ideadAnim==1)
            {
                CloseCollider();
            }
            if (_ideadAnim % 2 == 0)
            {
                SetRendererState(false);
            }
            else
            {
                SetRendererState(true);
            }
            if (_ideadAnim == _iAnimTimer)
            {
                GameObject.Destroy(_objBus.mGameObject);
            }
            
        }, _iAnimTimer, _fLoopTime);
    }

    void SetRendererState(bool state)
    {
        foreach (var m in _objBus.listMeshRender)
        {
            m.enabled = state;
        }
    }
    void CloseCollider()
    {
        Collider[] coll = _objBus.mTransform.GetComponentsInChildren<Collider>();
        if (coll != null&&coll.Length>0)
        {
            foreach (var c in coll)
            {
                c.enabled = false;
            }
        }
    }

    private Quaternion CalRotation()
    {
        Vector3 dir = (_targetPos.position - _objBus.mTransform.position);
        dir.y = 0;
        dir.Normalize();
        Vector3 v3Forward = Vector3.forward;
        v3Forward.y = 0;
        v3Forward.Normalize();
        return Quaternion.FromToRotation(v3Forward, dir);
    }
}

public class BusParent
{
    public BusParent(GameObject prefab, Transform spwanpoint)
    {
        busControl = new BusControlParent(this);
        objBus = busControl.CreateBus(prefab, spwanpoint);
        objBus.onUpdate = this.Update;
        
        objBus.onCollisionEnter = this.OnCollisionEnter;
        _bInitDont = false;
        _curPathId = 0;
    }

    protected bool _bInitDont;
    protected bool _bCanHitTurnOver;
    protected int _curPathId;

    public List<Transform> listPath { get; private set; }
    public XObjetBus objBus { get; private set; }
    public BusControlParent busControl { get; private set; }

    public void Init(List<Transform> path, bool canhit)
    {
        this.listPath = path;
        _bInitDont = true;
        _bCanHitTurnOver = canhit;
        // The path must hold at least one transform, because index 0 is read at once.
        busControl.SetTarget(listPath[_curPathId]);
    }

    public void ResetTarget()
    {
        // With 3 waypoints, arriving at index 2 moves the index to 3, which is not less than
        // Count, so the target becomes null and the bus is removed.
        _curPathId++;
        if (_curPathId >= listPath.Count)
        {
            busControl.SetTarget(null);
        }
        else
        {
            busControl.SetTarget(listPath[_curPathId]);
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        // Every collision ends the route: without CarPhysics directly, and with CarPhysics through
        // CalHitPos, which also calls StopAnim.
        var carPhysics = other.gameObject.GetComponent<CarPhysics>();

        if (carPhysics == null)
        {
            StopAnim();
            return;
        }

        CalHitPos(other, carPhysics);

    }

    private void Update()
    {
        // The bus stays still until Init has supplied a path.
        if (!_bInitDont) return;
        busControl.Move();
        busControl.GravityMove();
    }

    private void StopAnim()
    {
        busControl.SetTarget(null);
    }

    private void CalHitPos(Collision other, CarPhysics physics)
    {
        Vector3 hitPos = other.contacts[0].point;
        hitPos = this.objBus.mTransform.InverseTransformPoint(hitPos);
        StopAnim();
    }
}
