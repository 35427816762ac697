// Stand-in for NGUI's UIGrid and UITable: they place their active children in rows and columns
// when told to (Reposition, or repositionNow on the next frame).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    // The children that the grid places, in the order of the hierarchy.
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        return list;
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int pos = maxPerLine > 0 ? i % maxPerLine : i;
            int x = arrangement == Arrangement.Horizontal ? pos : line;
            int y = arrangement == Arrangement.Horizontal ? line : pos;
            float z = list[i].localPosition.z;
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
        }
    }
}

// The table's cells take the size of the largest widget of its children.
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        Vector2 cell = Vector2.zero;
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf)
            {
                list.Add(t);
                UIWidget w = t.GetComponent<UIWidget>();
                if (w != null)
                {
                    cell = new Vector2(Mathf.Max(cell.x, w.width), Mathf.Max(cell.y, w.height));
                }
            }
        }
        cell += padding * 2f;
        for (int i = 0; i < list.Count; ++i)
        {
            int x = columns > 0 ? i % columns : 0;
            int y = columns > 0 ? i / columns : i;
            list[i].localPosition = new Vector3(x * cell.x, -y * cell.y, list[i].localPosition.z);
        }
    }
}
