/*
 * Runs the Hidden/Shadow/PostShadowProcess shader over every frame of the camera. The material is
 * built lazily in OnEnable and destroyed in OnDisable, and the component turns itself off at Start
 * on devices without image-effect support.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CarShadowPCH : MonoBehaviour
{
	private Shader Shader_Item;

	private Material Material_CarShadowPCHEffect;

	private void Start()
	{
		if (!SystemInfo.supportsImageEffects)
		{
			base.enabled = false;
		}
	}

	private void OnEnable()
	{
		if (Shader_Item == null)
		{
			this.Shader_Item = Shader.Find("Hidden/Shadow/PostShadowProcess");
		}
		if (Material_CarShadowPCHEffect == null)
		{
			this.Material_CarShadowPCHEffect = new Material(this.Shader_Item);
		}
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (Shader_Item != null)
		{
			Graphics.Blit(source, destination, this.Material_CarShadowPCHEffect);
		}
	}

	private void OnDisable()
	{
		// The field is not cleared, but Unity's null check treats a destroyed material as null, so
		// OnEnable creates a new material when the component is re-enabled.
		if (Material_CarShadowPCHEffect)
		{
			UnityEngine.Object.DestroyImmediate(Material_CarShadowPCHEffect);
		}
	}
}
