// Stand-in for NGUI's UIPanel, UIDrawCall and UIRoot: a panel holds its depth, alpha, render queue
// and clip region (moved by its scroll view through clipOffset). Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    float m_alpha = 1f;
    int m_depth;
    Vector2 m_clipOffset;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    public override float alpha
    {
        get { return m_alpha; }
        set { m_alpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return m_depth; }
        set { m_depth = value; }
    }

    public Vector2 clipOffset
    {
        get { return m_clipOffset; }
        set { m_clipOffset = value; }
    }

    public float height
    {
        get { return GetViewSize().y; }
    }

    // The clip rectangle moved by the clip offset, or the screen when the panel doesn't clip.
    public override Vector4 localRect
    {
        get
        {
            Vector2 size = GetViewSize();
            float x = baseClipRegion.x + m_clipOffset.x, y = baseClipRegion.y + m_clipOffset.y;
            if (clipping == UIDrawCall.Clipping.None)
            {
                x = 0f;
                y = 0f;
            }
            return new Vector4(x - size.x * 0.5f, y - size.y * 0.5f, x + size.x * 0.5f, y + size.y * 0.5f);
        }
    }

    // The size of what the panel shows: the clip region less its soft edges.
    public Vector2 GetViewSize()
    {
        if (clipping == UIDrawCall.Clipping.None)
        {
            return NGUITools.screenSize;
        }
        Vector2 size = new Vector2(baseClipRegion.z, baseClipRegion.w);
        if (clipping == UIDrawCall.Clipping.SoftClip)
        {
            size.x -= clipSoftness.x * 2f;
            size.y -= clipSoftness.y * 2f;
        }
        return size;
    }

    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }

    // Nothing is drawn, so there are no draw calls to rebuild.
    public void Refresh()
    {
    }

    protected override void OnAnchor(float left, float bottom, float right, float top)
    {
        Vector3 pos = transform.localPosition;
        SetRect(left - pos.x - m_clipOffset.x, bottom - pos.y - m_clipOffset.y, right - left, top - bottom);
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }
}

// The root of the UI: the screen size that the layout is made for.
public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;

    // The height in UI pixels of the screen: the manual height, or what the manual width gives at
    // the screen's aspect when the width must fit.
    public int activeHeight
    {
        get
        {
            Vector2 screen = NGUITools.screenSize;
            float aspect = screen.y > 0f ? screen.x / screen.y : 1f;
            int byWidth = Mathf.RoundToInt(manualWidth / aspect);
            if (fitWidth && (!fitHeight || byWidth > manualHeight))
            {
                return byWidth;
            }
            return manualHeight;
        }
    }
}
