/*
 * Scales a target transform uniformly so that it follows the size of the UIWidget on this object,
 * and works in the editor as well as in play mode. Start caches the widget and its size and marks
 * the state dirty. Update recomputes only after Start or when the widget's width or height differs
 * from the cached values. The scale is the widget's width over the configured width, or its height
 * over the configured height when lockWidth is false, and is dropped when it falls outside a
 * non-zero limit.
 */
using UnityEngine;

///<summary>
///scale NGUI Widget
///</summary>
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class UIScaleWidget : MonoBehaviour
{

    ///<summary>
    ///若此项为空，则为自身的transform
    ///</summary>
    public Transform target;
    ///<summary>
    ///是否通过修改宽度进行scale
    ///</summary>
    public bool lockWidth = true;
    ///<summary>
    ///max width
    ///</summary> 
    public float width;
    ///<summary>
    ///max height
    ///</summary>
    public float height;

    ///<summary>
    ///if scale < lessLimit, neglect
    ///</summary>
    public float lessLimit;
    ///<summary>
    ///if scale > greatLimit, neglect
    ///</summary>
    public float greatLimit;

    private UIWidget widget;
    /// <summary>
    /// Widget size seen at the last recompute; Update compares against these to notice a resize.
    /// </summary>
    private int widgetWidth;
    private int widgetHeight;

    private bool dirty;

    void Start()
    {
        if (target == null)
            target = this.transform;

        widget = GetComponent<UIWidget>();
        dirty = true;

        widgetWidth = widget.width;
        widgetHeight = widget.height;
    }

    void Update()
    {
        if (target == null)
            return;

        if (widgetHeight != widget.height || widget.width != widgetWidth)
        {
            dirty = true;
        }

        // The flag is cleared before the checks below, so a skipped case such as width <= 0 is not
        // retried until the widget is resized again.
        if (!dirty)
            return;
        else
            dirty = false;

        widgetHeight = widget.height;
        widgetWidth = widget.width;
        
        float scale = 0;

        if (lockWidth)
        {
            if (width <= 0)
                return;
            // Example: widget width 200 with width 400 gives scale 0.5, which goes to x, y and z.
            scale = (float)widgetWidth / width;
        }
        else
        {
            if (height <= 0)
                return;
            scale = (float)widgetHeight / height;
        }

        // A limit of 0 turns that bound off, so with both at 0 every computed scale is applied.
        if (lessLimit != 0 && scale < lessLimit)
            return;
        if (greatLimit != 0 && scale > greatLimit)
            return;

        target.localScale = new Vector3(scale, scale, scale);
    }
}
