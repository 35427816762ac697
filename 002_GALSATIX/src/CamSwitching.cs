/*
 * Swaps rendering between two cameras by disabling the first and enabling the second, throws when
 * either is null, and returns the newly enabled camera.
 */
using UnityEngine;
using System;

	public class CamSwitching : MonoBehaviour
	{
		public static Camera StartSimpleCamSwitching(
			Camera befCam, 
			Camera aftCam)
		{
			if (null == befCam || null == aftCam)
			{
				throw new Exception("Camera is null!");
			}
			befCam.enabled = false;
			aftCam.enabled = true;
			return aftCam;
		}
	}
