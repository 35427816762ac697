/*
 * Swaps a target's "normal" and "icon" children so that exactly one shows, and hides the target
 * while this object is pressed. The swap follows whether a watched object is active. Start sets it
 * once from trace, and ProcessEvent repeats it for enable events carried by a
 * GameObjectEnabledParam of type 1. The component is registered for those events only while it is
 * enabled.
 */
using UnityEngine;

public class TaskBtn : MonoBehaviour,EventManager.EventProcessInterface
{
	public GameObject trace;
	public GameObject target;

	GameObject normal;
	GameObject select;

	bool pressed = false;

	void Start()
	{
		UIEventListener.Get (gameObject).onPress = onPress;
		UIEventListener.Get (gameObject).onDragOut = onOut;
		UIEventListener.Get (gameObject).onDragOver = onOver;

		// The lookups run in Start, so an enable event that arrives before Start runs would work
		// on null references.
		normal = UIUtils.FindGameObectByChild(target.transform,"normal");
		select = UIUtils.FindGameObectByChild(target.transform,"icon");

		// With no trace set, both children keep the state they were built with until the first
		// matching event arrives.
		if(trace != null)
		{
			UIUtils.SetActive(normal,false);
			UIUtils.SetActive(select,false);
			if(trace.activeSelf)
			{
				UIUtils.SetActive(select,true);
			}
			else
			{
				UIUtils.SetActive(normal,true);
			}
		}
	}

	void OnEnable()
	{
		EventManager.RegisterEvent (eEventDefine.EventType_GameObjectEnable,this);
	}

	void OnDisable()
	{
		EventManager.UnRegisterEvent (eEventDefine.EventType_GameObjectEnable,this);
	}

	void onPress(GameObject go,bool p)
	{
		// While the finger is down the target is hidden. On release it shows again, and pressed
		// records the state for the drag handlers below.
		UIUtils.SetActive(target,!p);
		pressed = p;
	}


	void onOut(GameObject go)
	{
		// Drag in and out only matter during a press that began on this object, so the target can
		// be toggled back and forth while the finger moves.
		if(!pressed)
			return;
		
		UIUtils.SetActive(target,true);
	}

	void onOver(GameObject go)
	{
		if(!pressed)
			return;
		
		UIUtils.SetActive(target,false);
	}

	public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		if(param == null)
			return;
		
		if(evt == eEventDefine.EventType_GameObjectEnable)
		{
			if(!(param is GameObjectEnabledParam))
				return;
			
			GameObjectEnabledParam gParam = param as GameObjectEnabledParam;
			// Events of any other type are ignored, as are parameters of another class or null
			// ones.
			if(gParam.type != 1)
				return;

			UIUtils.SetActive(normal,false);
			UIUtils.SetActive(select,false);
			if(gParam.target.activeSelf)
			{
				UIUtils.SetActive(select,true);
			}
			else
			{
				UIUtils.SetActive(normal,true);
			}
		}
	}
}
