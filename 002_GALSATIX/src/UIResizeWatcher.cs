/*
 * Polls the widget's size each frame and calls onResize once after Start, then again whenever
 * width or height changes, but only while a callback is assigned.
 */
using UnityEngine;
using System;

public class UIResizeWatcher : MonoBehaviour {
	public System.Action onResize;
	
	private UIWidget widget;
	private int widgetWidth;
	private int widgetHeight;
	private bool dirty;
	
	void Start ()
	{
		widget = GetComponent<UIWidget>();
		
		dirty = true;
		widgetWidth = widget.width;
		widgetHeight = widget.height;
	}
	
	void Update () {
		if (onResize == null)
			return;
		
		if(widgetHeight != widget.height || widget.width != widgetWidth)
		{
			dirty = true;
		}
		
		if (!dirty)
			return;
			
		dirty = false;
		widgetHeight = widget.height;
		widgetWidth = widget.width;
		
		onResize();
	}
}
