// Stand-in for the Camera Path Animator asset's path: the control points are the
// CameraPathControlPoint components of the path's children, in order, joined by straight lines;
// a percentage is the share of the path's length from its start.
using System.Collections.Generic;
using UnityEngine;

public class CameraPath : MonoBehaviour
{
    private CameraPathControlPoint[] m_points;

    private CameraPathControlPoint[] Points
    {
        get
        {
            if (m_points == null)
            {
                m_points = GetComponentsInChildren<CameraPathControlPoint>(true);
                Measure();
            }
            return m_points;
        }
    }

    public int realNumberOfPoints
    {
        get { return Points.Length; }
    }

    internal float pathLength { get; private set; }

    private void Measure()
    {
        float length = 0;
        for (int i = 0; i < m_points.Length; i++)
        {
            m_points[i].index = i;
            if (i > 0)
            {
                length += Vector3.Distance(m_points[i - 1].worldPosition, m_points[i].worldPosition);
            }
            m_points[i].percentage = length;
        }
        pathLength = length;
        foreach (CameraPathControlPoint point in m_points)
        {
            point.percentage = length > 0 ? point.percentage / length : 0;
        }
    }

    public CameraPathControlPoint GetPoint(int index)
    {
        CameraPathControlPoint[] points = Points;
        return index >= 0 && index < points.Length ? points[index] : null;
    }

    public float GetPathPercentage(int index)
    {
        CameraPathControlPoint point = GetPoint(index);
        return point != null ? point.percentage : 0;
    }

    /// <summary>
    /// Percentages here are already shares of the length, so they stay as they are.
    /// </summary>
    public float DeNormalisePercentage(float percentage)
    {
        return percentage;
    }

    // The segment that holds the percentage, and how far along it.
    private int Segment(float percentage, out float t)
    {
        CameraPathControlPoint[] points = Points;
        percentage = Mathf.Clamp01(percentage);
        for (int i = 1; i < points.Length; i++)
        {
            if (percentage <= points[i].percentage || i == points.Length - 1)
            {
                float span = points[i].percentage - points[i - 1].percentage;
                t = span > 0 ? Mathf.Clamp01((percentage - points[i - 1].percentage) / span) : 0;
                return i - 1;
            }
        }
        t = 0;
        return 0;
    }

    public Vector3 GetPathPosition(float percentage)
    {
        CameraPathControlPoint[] points = Points;
        if (points.Length < 2)
        {
            return points.Length == 1 ? points[0].worldPosition : transform.position;
        }
        float t;
        int i = Segment(percentage, out t);
        // Straight Lerp between two neighbouring points; the Camera Path Animator asset can follow
        // curves between its points by its interpolation setting, so positions between points can
        // differ from it.
        return Vector3.Lerp(points[i].worldPosition, points[i + 1].worldPosition, t);
    }

    public float GetPathFOV(float percentage)
    {
        CameraPathControlPoint[] points = Points;
        if (points.Length < 2)
        {
            return points.Length == 1 ? points[0].FOV : 60;
        }
        float t;
        int i = Segment(percentage, out t);
        return Mathf.Lerp(points[i].FOV, points[i + 1].FOV, t);
    }

    /// <summary>
    /// Percentage of the path point nearest to a position.
    /// </summary>
    public float GetNearestPoint(Vector3 position)
    {
        CameraPathControlPoint[] points = Points;
        if (points.Length < 2)
        {
            return 0;
        }
        float best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 1; i < points.Length; i++)
        {
            Vector3 a = points[i - 1].worldPosition;
            Vector3 ab = points[i].worldPosition - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude) : 0;
            float distance = Vector3.Distance(position, a + ab * t);
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = Mathf.Lerp(points[i - 1].percentage, points[i].percentage, t);
            }
        }
        return best;
    }
}
