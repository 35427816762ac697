/*
 * Switches a car's glow meshes on or off by their distance to the in-game main camera, and can set
 * their colour scale. Awake collects every child MeshRenderer and passes each of its materials to
 * ResourceManager.RefMaterialShader. Once GALSATIXCamera exists, LateUpdate subscribes UpdateLOD
 * to its lateUpdateAction, and OnDestroy removes it.
 */
using UnityEngine;
using GALSATIX;

public class carGlowLights : MonoBehaviour {
	private MeshRenderer[] MeshRendererArray;
	public bool bIsTurnOn = false;
	public float carGlowLightDistance = 10f;
	private bool isInit = false;

	public void TurnOn() {
		// The guard avoids rewriting every renderer each frame; it relies on bIsTurnOn matching
		// the renderers.
		if (bIsTurnOn) {
			return;
		}
		bIsTurnOn = true;
		for (int i = 0; i < MeshRendererArray.Length; i++) {
			MeshRendererArray[i].enabled = true;
		}
	}

	public void TurnOff() {
		if (!bIsTurnOn) {
			return;	
		}
		for (int i = 0; i < MeshRendererArray.Length; i++) {
			MeshRendererArray[i].enabled = false;
		}
		bIsTurnOn = false;
	}

	void Awake () {
		MeshRendererArray = transform.GetComponentsInChildren<MeshRenderer>();
		Material[] materials = null;
		for(int i = 0; i < MeshRendererArray.Length ; i ++)
		{
			materials = MeshRendererArray[i].materials;
			foreach( Material material in materials)
            {
                Resource.ResourceManager.RefMaterialShader(material);
			}
		}
		//判读 作为instiate父物体时如何启动
		for (int i = 0; i < MeshRendererArray.Length; i++) {
			// The flag ends up holding the last renderer's state; with no renderers it stays
			// false.
			bIsTurnOn = MeshRendererArray[i].enabled;
		}
	}

	void LateUpdate () {
		// isInit makes the subscription happen once.
		if (GALSATIXCamera.Instance != null && !isInit) {
			isInit = true;
			GALSATIXCamera.Instance.lateUpdateAction += this.UpdateLOD;
		}
	}

	void OnDestroy () {
		if (isInit && GALSATIXCamera.Instance != null) {
			GALSATIXCamera.Instance.lateUpdateAction -= this.UpdateLOD;
		}
	}

	public void SetLightValue(float fValue)
	{
		for (int i = 0; i < MeshRendererArray.Length; i++) {
			if ( MeshRendererArray[i].enabled )
			{
				// Only enabled renderers are updated, so hidden lights keep their old value;
				// reading .material gives each renderer its own material instance.
				MeshRendererArray[i].material.SetFloat("colorScale",fValue);
			}
		}
	}

	private void UpdateLOD () {
		float dis = Vector3.Distance(transform.position, SingletonManagers.InGameMainCamera.transform.position);
		// With the default distance of 10, a camera 12 away turns the lights off and one 10 away
		// turns them on.
		if (dis > carGlowLightDistance) {
			TurnOff();
		} else {
			TurnOn();
		}
	}
}
