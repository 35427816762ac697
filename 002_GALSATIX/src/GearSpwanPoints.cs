/*
 * Spawns a moving vehicle along a path when its gear event fires. While enabled, the spawner
 * listens for gear trigger events. An event whose targetId equals this eventId creates a BusParent
 * from the prefab under this transform, sets its move and turn speeds, and hands it the path's
 * children as waypoints, with each waypoint's collider made a trigger along the way.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearSpwanPoints : GearParent, EventManager.EventProcessInterface
{
	public GameObject prefab;	//需要初始化的模型
	public bool canHitTurnOver = true;	//是否可以撞倒行人
	public Transform path;	//行走路线

	//NPC车辆配置
	public float moveSpeed = 5f;
	public float rotationSpeed = 0.1f;
	public float rotationDistance = 3f;

	protected override void OnEnable()
	{
		base.OnEnable();
	    EventManager.RegisterEvent(eEventDefine.EventType_GearEventTrigger, this);
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.UnRegisterEvent(eEventDefine.EventType_GearEventTrigger, this);
	}

    private void OnSpwan(GearEventParam param)
    {
        List<Transform> listPath = GetChild(path);
        BusParent bus = new BusParent(prefab, transform);
        bus.busControl.Init(moveSpeed, rotationSpeed, rotationDistance);
        bus.Init(listPath, canHitTurnOver);
    }

    /// <summary>
    /// Only direct children are used, in hierarchy order, which becomes the waypoint order.
    /// </summary>
    private List<Transform> GetChild(Transform transf)
    {
        int count = transf.childCount;
        List<Transform> listPath = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            Transform child = transf.GetChild(i);
            listPath.Add(child);
            Collider col = child.GetComponent<Collider>();
            if (col != null)
                col.isTrigger = true;
        }
        return listPath;
    }

    #region EventManager.EventProcessInterface

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt != eEventDefine.EventType_GearEventTrigger) return;
        GearEventParam eventParam = param as GearEventParam;
        // Every spawner hears every trigger; only a matching eventId spawns, and each matching
        // event spawns another vehicle.
        if (eventId != eventParam.targetId) return;
        OnSpwan(eventParam);
    }

    #endregion
}
