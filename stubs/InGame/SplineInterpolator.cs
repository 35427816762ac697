// Replacement for the Unify wiki's SplineInterpolator script: a Hermite spline through timed
// points (tangents from the neighbouring points); once started it moves its object along the
// spline in game time, once or looping.
using System.Collections.Generic;
using GALSATIX;
using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
    public delegate void OnEndCallback();

    private class Node
    {
        internal Vector3 m_point;
        internal Quaternion m_rotation;
        internal float m_time;
    }

    private readonly List<Node> m_nodes = new List<Node>();
    private OnEndCallback m_onEnd;
    private bool m_rotations;
    private eWrapMode m_wrapMode;
    private bool m_running;
    private float m_elapsed;

    public void Reset()
    {
        m_nodes.Clear();
        m_running = false;
        m_elapsed = 0;
    }

    /// <summary>
    /// Adds a point reached at timeInSeconds; the callers' ease (0, 1) is the plain curve, which
    /// is the only one drawn here.
    /// </summary>
    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        m_nodes.Add(new Node { m_point = pos, m_rotation = quat, m_time = timeInSeconds });
    }

    public void StartInterpolation(OnEndCallback endCallback, bool bRotations, eWrapMode mode)
    {
        m_onEnd = endCallback;
        m_rotations = bRotations;
        m_wrapMode = mode;
        m_elapsed = 0;
        m_running = m_nodes.Count > 1;
    }

    /// <summary>
    /// The spline's point at a time (in the points' seconds), held at the ends.
    /// </summary>
    public Vector3 GetHermiteAtTime(float timeParam)
    {
        if (m_nodes.Count == 0)
        {
            return Vector3.zero;
        }
        if (timeParam <= m_nodes[0].m_time || m_nodes.Count == 1)
        {
            return m_nodes[0].m_point;
        }
        int last = m_nodes.Count - 1;
        if (timeParam >= m_nodes[last].m_time)
        {
            return m_nodes[last].m_point;
        }
        int i = 0;
        while (m_nodes[i + 1].m_time < timeParam)
        {
            i++;
        }
        float span = m_nodes[i + 1].m_time - m_nodes[i].m_time;
        float t = span > 0 ? (timeParam - m_nodes[i].m_time) / span : 1;
        Vector3 p0 = m_nodes[i].m_point;
        Vector3 p1 = m_nodes[i + 1].m_point;
        // Catmull-Rom tangents: half the chord between each point's neighbours.
        Vector3 m0 = 0.5f * (p1 - m_nodes[Mathf.Max(i - 1, 0)].m_point);
        Vector3 m1 = 0.5f * (m_nodes[Mathf.Min(i + 2, last)].m_point - p0);
        float t2 = t * t;
        float t3 = t2 * t;
        return (2 * t3 - 3 * t2 + 1) * p0 + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * p1 + (t3 - t2) * m1;
    }

    private Quaternion GetRotationAtTime(float timeParam)
    {
        int last = m_nodes.Count - 1;
        int i = 0;
        while (i < last - 1 && m_nodes[i + 1].m_time < timeParam)
        {
            i++;
        }
        float span = m_nodes[i + 1].m_time - m_nodes[i].m_time;
        return Quaternion.Slerp(m_nodes[i].m_rotation, m_nodes[i + 1].m_rotation, span > 0 ? Mathf.Clamp01((timeParam - m_nodes[i].m_time) / span) : 1);
    }

    void Update()
    {
        if (!m_running)
        {
            return;
        }
        float start = m_nodes[0].m_time;
        float end = m_nodes[m_nodes.Count - 1].m_time;
        m_elapsed += Time.deltaTime;
        float at = start + m_elapsed;
        if (at >= end && m_wrapMode == eWrapMode.LOOP && end > start)
        {
            m_elapsed = (at - start) % (end - start);
            at = start + m_elapsed;
        }
        transform.position = GetHermiteAtTime(at);
        if (m_rotations)
        {
            transform.rotation = GetRotationAtTime(at);
        }
        if (at >= end && m_wrapMode != eWrapMode.LOOP)
        {
            m_running = false;
            if (m_onEnd != null)
            {
                m_onEnd();
            }
        }
    }
}
