using UnityEngine;

/// <summary>
/// NPC的车辆控制
/// </summary>
public class CarControl_NPC
{
	public CarControl_NPC()
	{

	}
}
