/*
 * Two-pass camera post effect: pass 0 (Threshold) of the Hidden/CarMotionBlur shader writes a
 * half-resolution copy of the frame, then pass 1 (Compose) draws the full frame using that copy, a
 * dirtiness texture and the factor and nitroFactor values. Start builds the material, so it has to
 * run before the first OnRenderImage.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CarMotionBlur : MonoBehaviour
{
	private Shader Shader_Dirtiness;

	private Material Material_Dirtiness;

	public Texture2D DirtinessTexture;

	private int ScreenX = 1280;

	private int ScreenY = 720;

	public float factor = 1.3f;

	public float nitroFactor = 0.5f;

	private void Start()
	{
		this.Shader_Dirtiness = Shader.Find("Hidden/CarMotionBlur");
		if (this.Shader_Dirtiness == null)
		{
			Debug.Log("#ERROR# Hidden/CarMotionBlur Shader not found");
		}
		this.Material_Dirtiness = new Material(this.Shader_Dirtiness);
		this.Material_Dirtiness.hideFlags = HideFlags.HideAndDontSave;
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// The size is halved from each incoming frame. For example, 1920x1080 gives a 960x540
		// temporary, so the starting values 1280 and 720 are always replaced.
		this.ScreenX = source.width / 2;
		this.ScreenY = source.height / 2;
		RenderTextureFormat format = source.format;
		// The 16-bit RGB565 format is used when the device supports it; otherwise the temporary
		// keeps the source format.
		if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565))
		{
			format = RenderTextureFormat.RGB565;
		}
		RenderTexture renderTexture = RenderTexture.GetTemporary(this.ScreenX, this.ScreenY, 0, format);
		Graphics.Blit(source, renderTexture, this.Material_Dirtiness, 0);
		this.Material_Dirtiness.SetTexture("_DirtinessTexture", this.DirtinessTexture);
		this.Material_Dirtiness.SetTexture("_Bloom", renderTexture);
		this.Material_Dirtiness.SetFloat("factor", this.factor);
		this.Material_Dirtiness.SetFloat("nitroFactor", this.nitroFactor);
		Graphics.Blit(source, destination, this.Material_Dirtiness, 1);
		// The temporary is released only after the compose pass, because pass 1 samples it as
		// _Bloom.
		RenderTexture.ReleaseTemporary(renderTexture);
	}

	private void OnDestroy()
	{
		Utils.SafeDestroyGameObject(this.Material_Dirtiness);
		this.Shader_Dirtiness = null;
		this.DirtinessTexture = null;
	}

	private enum Pass
	{
		Threshold,
		Compose
	}
}
