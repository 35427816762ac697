using UnityEngine;

/// <summary>
/// 自己的车辆控制
/// </summary>
public class CarControl_MySelf
{
	public CarControl_MySelf()
	{

	}
}
