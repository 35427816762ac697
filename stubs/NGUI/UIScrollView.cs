// Stand-in for NGUI's UIScrollView, UIDragScrollView, SpringPanel and UICenterOnClick. A scroll
// view moves its panel: the panel's object moves one way and its clip offset the other, so the
// clip region stays in place while the content under it moves.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float scrollWheelFactor = 0.25f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    // Moves the bounds of the content.
    public Vector2 boundsOffset;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    // True while the content is dragged.
    public bool mShouldMove;
    UIPanel m_panel;

    public UIPanel panel
    {
        get
        {
            if (m_panel == null)
            {
                m_panel = GetComponent<UIPanel>();
            }
            return m_panel;
        }
    }

    // The box of the content's widgets, in the panel's space.
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Bounds b = new Bounds(Vector3.zero, Vector3.zero);
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                foreach (Vector3 corner in w.worldCorners)
                {
                    Vector3 p = transform.InverseTransformPoint(corner);
                    if (!any)
                    {
                        b = new Bounds(p, Vector3.zero);
                        any = true;
                    }
                    b.Encapsulate(p);
                }
            }
            b.center += new Vector3(boundsOffset.x, boundsOffset.y, 0f);
            return b;
        }
    }

    public bool GetSholdMove()
    {
        return mShouldMove;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    // Places the view on the content: 0 shows its left (top) edge, 1 its right (bottom) edge.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b = bounds;
        Vector4 view = panel.localRect;
        float vw = view.z - view.x, vh = view.w - view.y;
        Vector3 rel = Vector3.zero;
        if (movement != Movement.Vertical)
        {
            rel.x = view.x - Mathf.Lerp(b.min.x, b.max.x - vw, x);
        }
        if (movement != Movement.Horizontal)
        {
            rel.y = view.w - Mathf.Lerp(b.max.y, b.min.y + vh, y);
        }
        MoveRelative(rel);
        if (updateScrollbars)
        {
            if (horizontalScrollBar != null)
            {
                horizontalScrollBar.value = x;
            }
            if (verticalScrollBar != null)
            {
                verticalScrollBar.value = y;
            }
        }
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }

    // Stops the spring that moves the panel.
    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    // Moves the content as the mouse wheel does: a unit is scrollWheelFactor of the view.
    public void Scroll(float delta)
    {
        if (!enabled)
        {
            return;
        }
        Vector2 size = panel.GetViewSize();
        float d = delta * scrollWheelFactor;
        MoveRelative(movement == Movement.Horizontal ? new Vector3(-d * size.x, 0f, 0f) : new Vector3(0f, d * size.y, 0f));
    }

    /// <summary>
    /// Here a release only calls onDragFinished. NGUI's scroll view also pulls content that was
    /// dragged past its bounds back inside, which never happens in this stub.
    /// </summary>
    public void Press(bool pressed)
    {
        if (!enabled)
        {
            return;
        }
        mShouldMove = pressed;
        if (pressed)
        {
            DisableSpring();
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }
        else if (onDragFinished != null)
        {
            onDragFinished();
        }
    }

    /// <summary>
    /// Moves the panel by the raw delta at once, with no momentum after release, whatever
    /// dragEffect is. NGUI's scroll view keeps the content moving after release when dragEffect
    /// allows it.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !mShouldMove)
        {
            return;
        }
        MoveRelative(new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f));
    }
}

// Hands the presses and drags of an item to its scroll view.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }

    void OnPress(bool pressed)
    {
        if (scrollView != null && enabled)
        {
            scrollView.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (scrollView != null && enabled)
        {
            scrollView.Drag(delta);
        }
    }
}

// Moves a scroll view's panel to a target position over the frames, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;
    public bool isOpenDisable;

    void Awake()
    {
        target = transform.localPosition;
    }

    /// <summary>
    /// An onFinished callback left from an earlier Begin stays set here and runs at the end of this
    /// move. NGUI's Begin sets onFinished to null.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
        }
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null && sv.panel != null)
        {
            sv.MoveRelative(after - before);
        }
        else
        {
            transform.localPosition = after;
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}

// Centers the scroll view on the clicked item.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        Vector4 r = panel.localRect;
        Vector3 center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
        Vector3 offset = panel.transform.InverseTransformPoint(transform.position) - center;
        UIScrollView sv = panel.GetComponent<UIScrollView>();
        if (sv != null)
        {
            if (sv.movement == UIScrollView.Movement.Horizontal)
            {
                offset.y = 0f;
            }
            else if (sv.movement == UIScrollView.Movement.Vertical)
            {
                offset.x = 0f;
            }
        }
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, 10f);
    }
}
