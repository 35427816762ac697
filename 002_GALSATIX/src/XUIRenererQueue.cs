/*
 * Sets the render queue of the materials NGUI draws a UIWidget with, through the widget's onRender
 * callback.
 */
using UnityEngine;

public class XUIRenererQueue : XRenderQueueBase {

	private UIWidget widget;

	protected override void GetComponent()
	{
		base.GetComponent();
		widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.onRender = (mat) => { mat.renderQueue = renderQueue; };
	}


	public override void Reset(int queue)
	{
		base.Reset(queue);
		widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.onRender = null;
            // This lambda holds queue itself; the field got the same value from base.Reset.
            widget.onRender = (mat) => { mat.renderQueue = queue; };
			widget.UpdateVisibility(true, true);
		}
	}


	protected override void OnEnable()
	{
		base.OnEnable();
		// Re-runs GetComponent, so each enable puts back the field-reading callback in place of
		// the one set by Reset.
		GetComponent();
		if (widget != null)
			widget.UpdateVisibility(true, true);
	}

 }
