/*
 * Renders the chosen layers from the current camera's position and rotation into a square render
 * texture and publishes it as the global shader texture reflectionMap. Reflection cameras are
 * created on demand, one per source camera, and kept in a Hashtable keyed by that camera. The
 * texture is rebuilt whenever m_TextureSize changes.
 */
using System;
using System.Collections;
using UnityEngine;

public class RenderReflectionObjects : MonoBehaviour
{
	public int m_TextureSize = 256;

	public LayerMask m_ReflectLayers = -1;

	private Hashtable m_ReflectionCameras = new Hashtable();

	private RenderTexture m_ReflectionTexture;

	private int m_OldReflectionTextureSize;

	private static int lastRecalculation = -1;

	private Rect normalizedRect;

	public Material[] ReflexMaterialArray;

	public void Start()
	{
		this.normalizedRect = new Rect(0f, 0f, 1f, 1f);
	}

	public void OnPreRender()
	{
		Camera current = Camera.current;
		if (!current)
		{
			return;
		}
		// lastRecalculation is static and shared by every instance. Only the first camera and
		// instance to reach this point in a frame renders, so at most one reflection render
		// happens per frame.
		if (RenderReflectionObjects.lastRecalculation == Time.frameCount)
		{
			return;
		}
		RenderReflectionObjects.lastRecalculation = Time.frameCount;
		Camera camera;
		this.CreateMirrorObjects(current, out camera);
		this.UpdateCameraModes(current, camera);
		camera.cullingMask = (int)this.m_ReflectLayers;
		camera.targetTexture = this.m_ReflectionTexture;
		// The pose is copied as is, not mirrored, so the reflection camera views the scene exactly
		// as the current camera does, limited to m_ReflectLayers.
		camera.transform.position = current.transform.position;
		camera.transform.rotation = current.transform.rotation;
		camera.Render();
		Shader.SetGlobalTexture("reflectionMap", this.m_ReflectionTexture);
	}

	private void OnDisable()
	{
		if (this.m_ReflectionTexture)
		{
			UnityEngine.Object.DestroyImmediate(this.m_ReflectionTexture);
			this.m_ReflectionTexture = null;
		}
	}

	private void CreateMirrorObjects(Camera currentCamera, out Camera reflectionCamera)
	{
		reflectionCamera = null;
		// For example, changing m_TextureSize from 256 to 512 at runtime destroys the old texture
		// on the next render and builds a 512x512 one with a 16-bit depth buffer.
		if (!this.m_ReflectionTexture || this.m_OldReflectionTextureSize != this.m_TextureSize)
		{
			if (this.m_ReflectionTexture)
			{
				UnityEngine.Object.DestroyImmediate(this.m_ReflectionTexture);
			}
			this.m_ReflectionTexture = new RenderTexture(this.m_TextureSize, this.m_TextureSize, 16);
			this.m_ReflectionTexture.name = "__MirrorReflection" + base.GetInstanceID();
			this.m_ReflectionTexture.isPowerOfTwo = true;
			this.m_ReflectionTexture.hideFlags = HideFlags.DontSave;
			this.m_OldReflectionTextureSize = this.m_TextureSize;
		}
		// A camera seen for the first time is not in the table, so the lookup gives null and a new
		// camera is built below.
		reflectionCamera = (this.m_ReflectionCameras[currentCamera] as Camera);
		if (!reflectionCamera)
		{
			GameObject gameObject = new GameObject(string.Concat(new object[]
			{
				"Mirror Refl Camera id",
				base.GetInstanceID(),
				" for ",
				currentCamera.GetInstanceID()
			}), new Type[]
			{
				typeof(Camera),
				typeof(Skybox)
			});
			reflectionCamera = gameObject.GetComponent<Camera>();
			// The camera is disabled so it draws only through the explicit Render call in
			// OnPreRender.
			reflectionCamera.enabled = false;
			reflectionCamera.transform.position = base.transform.position;
			reflectionCamera.transform.rotation = base.transform.rotation;
			this.m_ReflectionCameras[currentCamera] = reflectionCamera;
		}
	}

	private void UpdateCameraModes(Camera src, Camera dest)
	{
		if (dest == null)
		{
			return;
		}
		dest.clearFlags = src.clearFlags;
		dest.backgroundColor = Color.black;
		if (src.clearFlags == CameraClearFlags.Skybox)
		{
			Skybox skybox = src.GetComponent(typeof(Skybox)) as Skybox;
			Skybox destSkybox = dest.GetComponent(typeof(Skybox)) as Skybox;
			// When the source camera has its own Skybox with a material, the reflection camera's
			// Skybox is switched off.
			if (skybox && skybox.material)
			{
				destSkybox.enabled = false;
			}
		}
		// The clip range is fixed at 1 to 500 whatever the source camera uses. Projection, field
		// of view and aspect are copied from the source.
		dest.farClipPlane = 500f;
		dest.nearClipPlane = 1f;
		dest.orthographic = src.orthographic;
		dest.fieldOfView = src.fieldOfView;
		dest.aspect = src.aspect;
		dest.orthographicSize = src.orthographicSize;
		dest.renderingPath = src.renderingPath;
	}
}
