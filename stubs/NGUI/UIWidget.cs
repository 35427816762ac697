// Stand-in for NGUI's UIWidget: a rectangle with a size, pivot, depth and colour. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnRenderCallback(Material mat);

    Color m_color = Color.white;
    Pivot m_pivot = Pivot.Center;
    int m_width = 100;
    int m_height = 100;
    int m_depth;
    public float aspectRatio = 1f;
    public bool autoResizeBoxCollider;
    public OnRenderCallback onRender;
    public string _clickSoundName;

    public Color color
    {
        get { return m_color; }
        set
        {
            m_color = value;
            MarkAsChanged();
        }
    }

    public override float alpha
    {
        get { return m_color.a; }
        set
        {
            m_color.a = value;
            MarkAsChanged();
        }
    }

    public Pivot pivot
    {
        get { return m_pivot; }
        set { m_pivot = value; }
    }

    public virtual int width
    {
        get { return m_width; }
        set { m_width = Mathf.Max(value, 2); }
    }

    public virtual int height
    {
        get { return m_height; }
        set { m_height = Mathf.Max(value, 2); }
    }

    public int depth
    {
        get { return m_depth; }
        set { m_depth = value; }
    }

    // The point of the rectangle that the pivot names: (0,0) bottom-left to (1,1) top-right.
    Vector2 pivotOffset
    {
        get
        {
            int p = (int)m_pivot;
            return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
        }
    }

    public override Vector4 localRect
    {
        get
        {
            Vector2 po = pivotOffset;
            float x = -po.x * m_width, y = -po.y * m_height;
            return new Vector4(x, y, x + m_width, y + m_height);
        }
    }

    // Bottom-left, top-left, top-right, bottom-right, in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = localRect;
            return new[]
            {
                transform.TransformPoint(new Vector3(r.x, r.y, 0f)),
                transform.TransformPoint(new Vector3(r.x, r.w, 0f)),
                transform.TransformPoint(new Vector3(r.z, r.w, 0f)),
                transform.TransformPoint(new Vector3(r.z, r.y, 0f)),
            };
        }
    }

    // The widget changed; the box collider follows its size when asked to.
    public virtual void MarkAsChanged()
    {
        if (autoResizeBoxCollider)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null)
            {
                Vector4 r = localRect;
                box.center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
                box.size = new Vector3(m_width, m_height, 0f);
            }
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    // Nothing is drawn, so no draw call and no material: the visibility is always up to date.
    public void UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
    }

    protected override void OnAnchor(float left, float bottom, float right, float top)
    {
        Vector2 po = pivotOffset;
        width = Mathf.RoundToInt(right - left);
        height = Mathf.RoundToInt(top - bottom);
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Lerp(left, right, po.x), Mathf.Lerp(bottom, top, po.y), pos.z);
        MarkAsChanged();
    }
}

// Stand-in for NGUI's UIBasicSprite: a widget that shows an image, of a type, maybe filled in part.
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    Type m_type = Type.Simple;
    float m_fillAmount = 1f;

    public Type type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = Mathf.Clamp01(value); }
    }
}
