/*
 * Supplies the looked-at car's renderer with an environment texture on every pre-render. In
 * real-time mode the texture is a 512x512 ARGB32 render made from the car's reference transform
 * with a paraboloid replacement shader; otherwise it is the assigned refTexture. Start chooses the
 * shader and reads the look character, Update makes it the target, and OnPreRender resolves the
 * car transforms once and then reuses them.
 */
using System;
using UnityEngine;

public class Renderdp : MonoBehaviour
{
	private int m_TextureSize = 512;

	public LayerMask m_ReflectLayers = -1;

	private Transform trreflectionCameraGO;

	private Transform trreflectionCameraGORef;

	private Camera reflectionCamera;

	private RenderTexture m_ReflectionTexture;

	public Texture refTexture;

	private int m_OldReflectionTextureSize;

	private Shader refShader;

	private Vector4 CamPos = new Vector4(1f, 1f, 1f, 1f);

	private Character mTargetCharacter;

	public bool bUseRealTime;

	private Texture mTex;

	private Character lookCharacter;

	private static int lastRecalculation = -1;

	public void Start()
	{
		// OpenGL-family devices get the ParaboloidReflection shader, and every other graphics API
		// gets the ParaboloidReflectionCB variant.
		if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2 || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3 || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGL2 || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLCore)
		{
			this.refShader = Shader.Find("PuppetsShader/UNLIT/ParaboloidReflection");
		}
		else
		{
			this.refShader = Shader.Find("PuppetsShader/UNLIT/ParaboloidReflectionCB");
		}
		// The look character is read only here. A character assigned to the model after Start is
		// not picked up.
		this.lookCharacter = ModelManager.GetModel<SceneObjManagerModel>().LookCharacter;
	}

	private void Update()
	{
		if (this.lookCharacter != null && this.mTargetCharacter != this.lookCharacter)
		{
			this.mTargetCharacter = this.lookCharacter;
		}
	}

	private void OnPreRender()
	{
		Camera current = Camera.current;
		if (!current)
		{
			return;
		}
		// Nothing happens until the target character exists and its render car has a non-null
		// mcCar.
		if (this.mTargetCharacter == null || this.mTargetCharacter._carControl._renderCar.mcCar == null)
		{
			return;
		}
		// The transforms are looked up only while the center transform is still unset. After that
		// they stay cached even if the target character changes.
		if (this.trreflectionCameraGO == null)
		{
			this.trreflectionCameraGO = this.mTargetCharacter.GetCenterTransform();
			this.trreflectionCameraGORef = this.mTargetCharacter.GetCombineCarRefTransform();
		}
		if (this.trreflectionCameraGO == null)
		{
			return;
		}
		if (this.trreflectionCameraGORef != null)
		{
			// The Vector3 position is widened to a Vector4, so w becomes 0.
			this.CamPos = this.trreflectionCameraGORef.position;
		}
		if (this.bUseRealTime)
		{
			this.UpdateDP();
			// If UpdateDP skipped rendering this frame, the car still receives the existing
			// texture with its last contents.
			this.mTex = this.m_ReflectionTexture;
		}
		else
		{
			this.mTex = this.refTexture;
		}
		// The texture is reassigned on every pre-render in both modes, so switching bUseRealTime
		// takes effect on the next frame.
		this.mTargetCharacter._carControl.GetRenderCar().SetEnvTexture(this.mTex);
	}

	private void OnDisable()
	{
		if (this.m_ReflectionTexture)
		{
			UnityEngine.Object.DestroyImmediate(this.m_ReflectionTexture);
			this.m_ReflectionTexture = null;
		}
	}

	private void UpdateDP()
	{
		Camera current = Camera.current;
		if (!current)
		{
			return;
		}
		// The static lastRecalculation is shared across instances, so at most one paraboloid
		// render runs per frame.
		if (Renderdp.lastRecalculation == Time.frameCount)
		{
			return;
		}
		Renderdp.lastRecalculation = Time.frameCount;
		this.CreateMirrorObjects(current);
		// The combined car reference transform is preferred, and the center transform is the
		// fallback.
		Transform refTransform = (this.trreflectionCameraGORef != null) ? this.trreflectionCameraGORef : this.trreflectionCameraGO;
		this.reflectionCamera.transform.position = refTransform.position;
		// localRotation is used here, so this matches the world rotation only when the parents of
		// that transform add no rotation.
		this.reflectionCamera.transform.rotation = refTransform.localRotation;
		// The view matrix is published before rendering so the replacement shader can read it
		// during the render.
		Shader.SetGlobalMatrix("inParaboloidViewMatrix", this.reflectionCamera.worldToCameraMatrix);
		// An empty replacement tag makes every visible object render with refShader.
		this.reflectionCamera.RenderWithShader(this.refShader, string.Empty);
	}

	private void CreateMirrorObjects(Camera currentCamera)
	{
		// m_TextureSize is private and fixed at 512, so this branch runs only on the first call or
		// after OnDisable has destroyed the texture.
		if (!this.m_ReflectionTexture || this.m_OldReflectionTextureSize != this.m_TextureSize)
		{
			if (this.m_ReflectionTexture)
			{
				UnityEngine.Object.DestroyImmediate(this.m_ReflectionTexture);
			}
			this.m_ReflectionTexture = new RenderTexture(this.m_TextureSize, this.m_TextureSize, 16, RenderTextureFormat.ARGB32);
			this.m_ReflectionTexture.name = "__dpReflection" + base.GetInstanceID();
			this.m_ReflectionTexture.isPowerOfTwo = true;
			this.m_ReflectionTexture.hideFlags = HideFlags.DontSave;
			this.m_ReflectionTexture.wrapMode = TextureWrapMode.Clamp;
			this.m_OldReflectionTextureSize = this.m_TextureSize;
		}
		if (!this.reflectionCamera)
		{
			GameObject gameObject = new GameObject(string.Concat(new object[]
			{
				"dp Refl Camera id 123",
				base.GetInstanceID(),
				" for ",
				currentCamera.GetInstanceID()
			}), new Type[]
			{
				typeof(Camera)
			});
			this.reflectionCamera = gameObject.GetComponent<Camera>();
			this.reflectionCamera.enabled = false;
			// Camera settings and culling mask are applied only when the camera is created; the
			// target texture is reassigned on every call.
			this.UpdateCameraModes(currentCamera, this.reflectionCamera);
		}
		this.reflectionCamera.targetTexture = this.m_ReflectionTexture;
	}

	private void UpdateCameraModes(Camera src, Camera dest)
	{
		if (dest == null)
		{
			return;
		}
		dest.clearFlags = src.clearFlags;
		dest.backgroundColor = Color.black;
		// The settings are fixed at a 100 degree field of view and a 1 to 10000 clip range instead
		// of being copied from the source camera.
		dest.farClipPlane = 10000f;
		dest.nearClipPlane = 1f;
		dest.orthographic = src.orthographic;
		dest.fieldOfView = 100f;
		dest.aspect = src.aspect;
		dest.orthographicSize = src.orthographicSize;
		dest.renderingPath = src.renderingPath;
		dest.cullingMask = (int)this.m_ReflectLayers;
		dest.targetTexture = this.m_ReflectionTexture;
	}
}
