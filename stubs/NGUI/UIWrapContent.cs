// Stand-in for NGUI's UIWrapContent: a few children laid out a row (or column) each, reused as the
// scroll view moves: a child that leaves the panel's view is moved to the other end and shown
// again for the index it now stands for (onInitializeItem). As NGUI's lists are laid out from the
// top of their view, which their children cover, none is moved until the view moves.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public delegate void OnItemNotAllInClip(GameObject go, int wrapIndex, bool bInClip);

    public int itemSize = 100;
    // The range of the real indices; equal means without limit. Rows go down from 0.
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;
    public OnItemNotAllInClip onItemNotAllInClip;

    readonly List<Transform> m_children = new List<Transform>();
    readonly Dictionary<Transform, bool> m_inClip = new Dictionary<Transform, bool>();
    UIPanel m_panel;
    bool m_horizontal;
    // The view's centre when the children were laid out.
    Vector3 m_laidCenter;

    void Start()
    {
        // Rows that the game laid out and showed before the first frame are kept as they are.
        if (m_children.Count == 0)
        {
            SortBasedOnScrollMovement();
        }
        WrapContent();
    }

    void LateUpdate()
    {
        WrapContent();
    }

    void CacheScrollView()
    {
        m_panel = NGUITools.FindInParents<UIPanel>(gameObject);
        UIScrollView scroll = m_panel != null ? m_panel.GetComponent<UIScrollView>() : null;
        m_horizontal = scroll != null && scroll.movement == UIScrollView.Movement.Horizontal;
    }

    public void SortBasedOnScrollMovement()
    {
        SortAlphabetically();
    }

    // Takes the children in the order of their names and lays them out from the start.
    public void SortAlphabetically()
    {
        CacheScrollView();
        m_children.Clear();
        foreach (Transform t in transform)
        {
            m_children.Add(t);
        }
        m_children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        UpdateItems();
    }

    // Places each child at its row (or column) from the start and shows it.
    public void UpdateItems()
    {
        for (int i = 0; i < m_children.Count; ++i)
        {
            Transform t = m_children[i];
            t.localPosition = m_horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
        m_laidCenter = m_panel != null ? ViewCenter() : Vector3.zero;
    }

    // The centre of the panel's view, in this object's space.
    Vector3 ViewCenter()
    {
        Vector4 r = m_panel.localRect;
        return transform.InverseTransformPoint(m_panel.transform.TransformPoint(new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f)));
    }

    // Moves the children that left the view to the other end, within the index range.
    public void WrapContent()
    {
        if (m_panel == null || m_children.Count == 0 || !enabled)
        {
            return;
        }
        float extents = itemSize * m_children.Count * 0.5f;
        Vector4 r = m_panel.localRect;
        // The middle of the children as laid out, moved as far as the view has moved since.
        Vector3 center = ViewCenter() - m_laidCenter + (m_horizontal ? new Vector3(extents - itemSize * 0.5f, 0f, 0f) : new Vector3(0f, itemSize * 0.5f - extents, 0f));
        Vector3 min = transform.InverseTransformPoint(m_panel.transform.TransformPoint(new Vector3(r.x, r.y, 0f)));
        Vector3 max = transform.InverseTransformPoint(m_panel.transform.TransformPoint(new Vector3(r.z, r.w, 0f)));
        for (int i = 0; i < m_children.Count; ++i)
        {
            Transform t = m_children[i];
            Vector3 pos = t.localPosition;
            float distance = m_horizontal ? pos.x - center.x : pos.y - center.y;
            float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
            if (shift != 0f)
            {
                if (m_horizontal)
                {
                    pos.x += shift;
                }
                else
                {
                    pos.y += shift;
                }
                int realIndex = Mathf.RoundToInt((m_horizontal ? pos.x : pos.y) / itemSize);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = pos;
                    UpdateItem(t, i);
                }
            }
            if (onItemNotAllInClip != null)
            {
                float lo = (m_horizontal ? t.localPosition.x : t.localPosition.y) - itemSize * 0.5f;
                float hi = lo + itemSize;
                bool inClip = m_horizontal ? lo >= min.x && hi <= max.x : lo >= min.y && hi <= max.y;
                bool before;
                if (!m_inClip.TryGetValue(t, out before) || before != inClip)
                {
                    m_inClip[t] = inClip;
                    onItemNotAllInClip(t.gameObject, i, inClip);
                }
            }
        }
    }

    void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            Vector3 pos = item.localPosition;
            int realIndex = Mathf.RoundToInt((m_horizontal ? pos.x : pos.y) / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
}
