/*
 * Each frame, copies this object's forward direction into LightDir on the main camera's
 * AmplifyColorBase, with w set to 0 and the vector normalized.
 */
using UnityEngine;

public class GetLightDirToAmplify : MonoBehaviour
{
	AmplifyColorBase mAmplifyColorBase;

	// Use this for initialization
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{
		// The lookup repeats each frame until the camera exists, and is then cached.
		if (mAmplifyColorBase == null && SingletonManagers.InGameMainCamera != null)
		{
			mAmplifyColorBase = SingletonManagers.InGameMainCamera.GetComponent<AmplifyColorBase>();
		}

		if( null != mAmplifyColorBase )
		{
			mAmplifyColorBase.LightDir.x = this.transform.forward.x;
			mAmplifyColorBase.LightDir.y = this.transform.forward.y;
			mAmplifyColorBase.LightDir.z = this.transform.forward.z;
			// With w at 0, normalizing scales by the length of x, y and z alone.
			mAmplifyColorBase.LightDir.w = 0.0f;

			mAmplifyColorBase.LightDir = mAmplifyColorBase.LightDir.normalized;
		}
	}
}
