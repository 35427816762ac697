/*
 * Base for work items that AbsAsynchModule's worker runs through Execute; a subclass calls
 * Callback to hand itself to the optional delegate, and IsOK carries a success flag.
 */
using UnityEngine;

public delegate void AsynchTaskDelegate(AbsAsynchTask asynchTask);

public abstract partial class AbsAsynchTask
{
    protected AsynchTaskDelegate asynchTaskDelegate;
    protected bool isOK = false;
	
	public abstract void Execute();
	
	public AbsAsynchTask(AsynchTaskDelegate asynchTaskDelegate)
	{
		this.asynchTaskDelegate = asynchTaskDelegate;
	}
	
	protected void Callback()
	{
		if(asynchTaskDelegate != null)
		{
			asynchTaskDelegate(this);
		}
	}
	
	public bool IsOK {
		get {
			return isOK;
		}
		set {
			isOK = value;
		}
	}
}
