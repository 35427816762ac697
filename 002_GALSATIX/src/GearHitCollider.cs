/*
 * Holds hit speed, destroy delay, lights and physics fields for a gear prop; adds no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearHitCollider : GearParent
{
	public float hitFlySpeed = 1f;
	public float delayDestroyTime = 2f;
	public List<GameObject> listLight;

	protected Collider _trigger;
	protected Rigidbody _rigidbody;
	protected float _mass;
}
