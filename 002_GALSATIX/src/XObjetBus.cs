/*
 * Caches a Unity object's components on wake and forwards its per-frame update and first collision
 * to assignable callbacks. Awake fills the cached properties, including child mesh renderers; the
 * collision callback fires at most once per component instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
public class XObjetBus : MonoBehaviour
{
    public BusParent busParent;
 
    public int instanceId { get; private set; }
    public Transform mTransform { get; private set; }
    public GameObject mGameObject { get; private set; }
    public Rigidbody mRigidbody { get; private set; }
    public List<MeshRenderer> listMeshRender { get; private set; }
 
    public Action onUpdate;
    public Action<Collision> onCollisionEnter;
 
    private bool bCollider = false;
 
    private void Awake()
    {
        instanceId = GetInstanceID();
 
        mTransform = transform;
        mGameObject = gameObject;
        // Null when no Rigidbody is attached.
        mRigidbody = GetComponent<Rigidbody>();
 
        MeshRenderer[] arrayMeshRender = GetComponentsInChildren<MeshRenderer>();
        listMeshRender = new List<MeshRenderer>();
        listMeshRender.AddRange(arrayMeshRender);
    }
 
    private void Update()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
    }
 
    private void OnCollisionEnter(Collision collision)
    {
        if (bCollider)
        {
            return;
        }

        // Latched before the callback runs, so every later collision returns early.
        bCollider = true;

        if (onCollisionEnter != null)
        {
            onCollisionEnter.Invoke(collision);
        }
    }
}
