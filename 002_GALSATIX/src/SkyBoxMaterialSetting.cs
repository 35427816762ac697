/*
 * At start, turns off the IOS_MAC_ON keyword on the renderer's shared material, which affects
 * every object using that material.
 */
using UnityEngine;

public class SkyBoxMaterialSetting : MonoBehaviour
{
	private Material renderingMaterial;

	private MeshRenderer meshRenderer;

	private void Start()
	{
		if (base.GetComponent<Renderer>() != null)
		{
			this.renderingMaterial = base.GetComponent<Renderer>().sharedMaterial;
			this.renderingMaterial.DisableKeyword("IOS_MAC_ON");
		}
	}
}
