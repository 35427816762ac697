/*
 * Applies the base class's renderQueue to the shared material of this object's Renderer on every
 * OnUpdate, or once in play mode when runOnlyOnce is set, after which the component disables
 * itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class XRenderQueue : XRenderQueueBase {

	private Renderer render;

	public bool runOnlyOnce = true;


	protected override void GetComponent()
	{
		base.GetComponent();
		render = GetComponent<Renderer>();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (render != null && render.sharedMaterial != null)
		{
		    // Changing sharedMaterial affects every renderer that uses the same material.
		    render.sharedMaterial.renderQueue = renderQueue;
		}

		if (runOnlyOnce && Application.isPlaying)
            this.enabled = false;
	}

	public override void Reset(int queue)
	{
		base.Reset(queue);
		if(render == null)
		{
			render = GetComponent<Renderer>();
			
		}
		// Applies the new queue at once, fetching the renderer first if it is not cached yet.
		OnUpdate();
	}
}
