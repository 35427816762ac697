/*
 * Base for components that apply renderQueue: Awake caches components, OnEnable and each Update
 * call OnUpdate, and Reset stores a new queue.
 */
using UnityEngine;

public abstract class XRenderQueueBase : MonoBehaviour {

	public int renderQueue = 4000;

	void Awake()
	{
		GetComponent();
	}
	
    protected virtual void OnEnable()
	{
		Update();
	}

	void Update()
	{
		OnUpdate();	
	}

    protected virtual void OnUpdate()
	{

	}
	
	protected virtual void GetComponent()
{
	
}

	public virtual void Reset(int queue)
	{
		renderQueue = queue;
	}
}
