/*
 * Watches the transform's x scale and re-anchors the widget when it changes. At scale 1 the right
 * and bottom anchor offsets are reset to zero; otherwise they are derived from width and height.
 * With lockWidth false nothing changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaleViewScale : MonoBehaviour
{
    public bool lockWidth = true;
	private UIWidget target;
	private float scale;

    public float width;
    public float height;

    void Start()
    {
        target = GetComponent<UIWidget>();
		scale = 1f;
    }

    void Update()
    {
        if(transform.localScale.x != scale)
		{
			scale = transform.localScale.x;
			refresh();
		}
    }

    void OnEnable()
    {
    }

    private void refresh()
    {
        if (target == null)
        {
            target = GetComponent<UIWidget>();
        }
        if (lockWidth)
        {
            if(Mathf.Abs(transform.localScale.x - 1) < 0.001f)
            {
                target.rightAnchor.Set(1, 0);
				target.bottomAnchor.Set(0f, 0f);
            }
            else if(target.width != width)
            {
                target.rightAnchor.Set(1, (int)(width - target.width) + target.rightAnchor.absolute);
				// For example, height 100 at scale 2 gives a bottom offset of 100 - 50 = 50.
				target.bottomAnchor.Set(0f, (int)(height - height/transform.localScale.x));
            }
        }
        else
        {

        }
    }
}
