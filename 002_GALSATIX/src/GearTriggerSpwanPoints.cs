/*
 * Fires a gear event once. The first Player-tagged collider to enter, on the required lap when
 * matchLap is set, posts a gear trigger event carrying this eventId, which GearSpwanPoints with
 * the same eventId answer.
 */
using UnityEngine;

/// <summary>
/// 触发 出现 东西
/// </summary>
public class GearTriggerSpwanPoints : GearParent
{
    public int matchLap;

	protected Collider _trigger;
	protected override void OnAwake()
	{
		base.OnAwake();
		_trigger = GetComponent<Collider>();
		_trigger.isTrigger = true;
	}

	protected virtual void OnTriggerEnter(Collider other)
    {
		if (enabled == false) return;
		if (other.gameObject.tag != targetTag) return;
        if (_btrigger) return;
        // A matchLap of zero or less means any lap; with matchLap 2, only an entry while the local
        // player's lap index is 2 fires.
        if (matchLap > 0)
        {
            int index = ControlManager.GetControl<InGamingControl>().sceneModel._MySelf.GetLapIndex();
            if (matchLap != index)
            {
                return;
            }
        }
        _btrigger = true;
		GearEventParam param = new GearEventParam();
		param.targetId = eventId;
		EventManager.PostEvent(eEventDefine.EventType_GearEventTrigger, param);

    }
}
