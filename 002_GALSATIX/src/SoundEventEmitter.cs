/*
 * Turns Unity lifecycle, trigger, collision and click callbacks into EmitterGameEvent values, and
 * plays or stops a sound when one matches PlayEvent or StopEvent. With CreateNew off, it only
 * posts a sound event through EventManager for another handler to act on. With CreateNew on, it
 * manages its own FMOD event instance, created lazily from a cached event description. TriggerOnce
 * blocks any play after the first.
 */
using System;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

[AddComponentMenu("FMOD Studio/添加声音")]
public class SoundEventEmitter : MonoBehaviour
{
	[EventRef]
	public string Event;
	
	public bool CreateNew;
	
	public bool AllowFadeout = true;
	
	public EmitterGameEvent PlayEvent;
	
	public EmitterGameEvent StopEvent;
	
	public string CollisionTag;
	
	public bool TriggerOnce;
	
	public ParamRef[] Params;
	
	public GameObject target;
	
	private bool hasTriggered;
	
	private bool isQuitting;
	
	private EmitterGameEvent currentEvent;
	
	private global::FMOD.Studio.EventDescription eventDescription;
	
	private global::FMOD.Studio.EventInstance instance;
	
	private void Start()
	{
		RuntimeUtils.EnforceLibraryOrder();
		HandleGameEvent(EmitterGameEvent.ObjectStart);
	}
	
	private void OnApplicationQuit()
	{
		isQuitting = true;
	}
	
	private void OnDestroy()
	{
		// No ObjectDestroy sound is handled while the application is quitting.
		if (!isQuitting)
		{
			HandleGameEvent(EmitterGameEvent.ObjectDestroy);
		}
		this.eventDescription = null;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// An empty CollisionTag accepts any collider.
		if (string.IsNullOrEmpty(CollisionTag) || other.CompareTag(CollisionTag))
		{
			HandleGameEvent(EmitterGameEvent.TriggerEnter);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (string.IsNullOrEmpty(CollisionTag) || other.CompareTag(CollisionTag))
		{
			HandleGameEvent(EmitterGameEvent.TriggerExit);
		}
	}
	
	private void OnCollisionEnter()
	{
		HandleGameEvent(EmitterGameEvent.CollisionEnter);
	}
	
	private void OnCollisionExit()
	{
		HandleGameEvent(EmitterGameEvent.CollisionExit);
	}
	
	private void OnClick()
	{
		HandleGameEvent(EmitterGameEvent.MouseClick);
	}
	
	private void OnEnable()
	{
		// Enable and disable are handled only when configured as a play or stop event. The event
		// is kept in currentEvent, which invokeEvent replays once and then clears.
		if (PlayEvent != EmitterGameEvent.ObjectEnable && StopEvent != EmitterGameEvent.ObjectEnable)
		{
			return;
		}
		currentEvent = EmitterGameEvent.ObjectEnable;
		HandleGameEvent(currentEvent);
	}
	
	private void OnDisable()
	{
		if (StopEvent != EmitterGameEvent.ObjectDisable && PlayEvent != EmitterGameEvent.ObjectDisable)
		{
			return;
		}
		currentEvent = EmitterGameEvent.ObjectDisable;
		HandleGameEvent(currentEvent);
	}
	
	private void invokeEvent()
	{
		if (currentEvent == EmitterGameEvent.None)
		{
			return;
		}
		HandleGameEvent(currentEvent);
		currentEvent = EmitterGameEvent.None;
	}
	
	private void HandleGameEvent(EmitterGameEvent gameEvent)
	{
		// Both checks run, so an event set as both PlayEvent and StopEvent plays and then stops.
		if (PlayEvent == gameEvent)
		{
			Play();
		}
		if (StopEvent == gameEvent)
		{
			Stop();
		}
	}
	
	private void Lookup()
	{
		eventDescription = RuntimeManager.GetEventDescription(this.Event);
	}
	
	public void Play()
	{
		if (TriggerOnce && hasTriggered)
		{
			return;
		}
		if (string.IsNullOrEmpty(this.Event))
		{
			return;
		}
		if (!CreateNew)
		{
			SoundEventParam soundEventParam = new SoundEventParam(this.Event, true, false);
			soundEventParam.allowFadeout = AllowFadeout;
			EventManager.PostEvent(eEventDefine.EventType_SoundEvent, soundEventParam);
			// Marks this emitter as triggered, so TriggerOnce blocks later plays.
			hasTriggered = true;
		}
		else
		{
			if (eventDescription == null)
			{
				Lookup();
			}
			bool isOneshot;
			// Events whose path starts with "snapshot", ignoring case, are never treated as
			// one-shot, so their instance is reused.
			if (!Event.StartsWith(new string(new char[]{'s', 'n', 'a', 'p', 's', 'h', 'o', 't'}), StringComparison.CurrentCultureIgnoreCase))
			{
				eventDescription.isOneshot(out isOneshot);
			}
			else
			{
				isOneshot = false;
			}
			bool is3D;
			eventDescription.is3D(out is3D);
			// A handle that FMOD no longer reports as valid is dropped so that a new instance gets
			// created.
			if (this.instance != null && !this.instance.isValid())
			{
				this.instance = null;
			}
			// One-shot events get a fresh instance on every play; the old one is released rather
			// than stopped.
			if (isOneshot && this.instance != null)
			{
				this.instance.release();
				this.instance = null;
			}
			if (this.instance == null)
			{
				eventDescription.createInstance(out this.instance);
				// 3D events take their position from this GameObject and are attached so they
				// follow it.
				if (is3D)
				{
					var rigidbody = GetComponent<Rigidbody>();
					var transform = GetComponent<Transform>();
					this.instance.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject, rigidbody));
					RuntimeManager.AttachInstanceToGameObject(this.instance, transform, rigidbody);
				}
			}
			// Params are applied again on every play, including on a reused instance.
			foreach (ParamRef paramRef in Params)
			{
				this.instance.setParameterValue(paramRef.Name, paramRef.Value);
			}
			this.instance.start();
			hasTriggered = true;
		}
	}
	
	public void Stop()
	{
		// In post mode a stop is posted even if nothing has played, and hasTriggered stays set, so
		// TriggerOnce still blocks replays.
		if (!CreateNew)
		{
			SoundEventParam soundEventParam = new SoundEventParam(this.Event, false, false);
			soundEventParam.allowFadeout = AllowFadeout;
			EventManager.PostEvent(eEventDefine.EventType_SoundEvent, soundEventParam);
		}
		else if (instance != null)
		{
			// Stops with fade-out when allowed, then releases and clears the instance so the next
			// Play creates a new one.
			instance.stop(AllowFadeout ? STOP_MODE.ALLOWFADEOUT : STOP_MODE.IMMEDIATE);
			instance.release();
			instance = null;
		}
	}
}
