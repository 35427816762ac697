// Stand-in for NGUI's UIRect: the base of widgets and panels, with its four anchors. Anchors are
// worked out from their targets' rectangles; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart,
    }

    // One side of the rectangle: a point of the target's rectangle (0 = left/bottom, 1 = right/top)
    // plus a distance in pixels.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public UIRect parent
    {
        get { return transform.parent == null ? null : NGUITools.FindInParents<UIRect>(transform.parent.gameObject); }
    }

    public bool isAnchored
    {
        get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
    }

    // The rectangle (left, bottom, right, top) in this object's own space.
    public abstract Vector4 localRect { get; }

    public void SetAnchor(Transform t)
    {
        leftAnchor.Set(t, 0f, 0f);
        rightAnchor.Set(t, 1f, 0f);
        bottomAnchor.Set(t, 0f, 0f);
        topAnchor.Set(t, 1f, 0f);
        ResetAndUpdateAnchors();
    }

    public void ResetAndUpdateAnchors()
    {
        UpdateAnchors();
    }

    protected virtual void OnEnable()
    {
        if (updateAnchors == AnchorUpdate.OnEnable)
        {
            UpdateAnchors();
        }
    }

    protected virtual void Start()
    {
        UpdateAnchors();
    }

    protected virtual void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate)
        {
            UpdateAnchors();
        }
    }

    // Each anchored side is placed on its target's rectangle, in the parent's space.
    void UpdateAnchors()
    {
        if (!isAnchored)
        {
            return;
        }
        Vector4 rect = localRect;
        Vector3 pos = transform.localPosition;
        float left = pos.x + rect.x, bottom = pos.y + rect.y, right = pos.x + rect.z, top = pos.y + rect.w;
        left = AnchorSide(leftAnchor, left, true);
        right = AnchorSide(rightAnchor, right, true);
        bottom = AnchorSide(bottomAnchor, bottom, false);
        top = AnchorSide(topAnchor, top, false);
        OnAnchor(left, bottom, right, top);
    }

    float AnchorSide(AnchorPoint ap, float current, bool horizontal)
    {
        if (ap.target == null)
        {
            return current;
        }
        UIRect rt = ap.target.GetComponent<UIRect>();
        Vector4 r = rt != null ? rt.localRect : Vector4.zero;
        Vector3 min = ap.target.TransformPoint(new Vector3(r.x, r.y, 0f));
        Vector3 max = ap.target.TransformPoint(new Vector3(r.z, r.w, 0f));
        if (transform.parent != null)
        {
            min = transform.parent.InverseTransformPoint(min);
            max = transform.parent.InverseTransformPoint(max);
        }
        return horizontal ? Mathf.Lerp(min.x, max.x, ap.relative) + ap.absolute : Mathf.Lerp(min.y, max.y, ap.relative) + ap.absolute;
    }

    // Takes the anchored rectangle, in the parent's space.
    protected abstract void OnAnchor(float left, float bottom, float right, float top);
}
