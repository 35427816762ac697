// Replacement for the iTween asset: MoveTo moves an object to a position or along a path, RotateTo
// turns it, both over time on the frame loop; at the end the oncomplete message is sent to its
// target. Each running tween is an iTween component on the moved object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    private enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    private string m_name;
    private float m_time = 1;
    private float m_elapsed;
    private bool m_backwards;
    private LoopType m_loop;
    private Vector3[] m_path;
    private float[] m_lengths;
    private bool m_rotate;
    private Quaternion m_fromRotation;
    private Quaternion m_toRotation;
    private bool m_hasLookTarget;
    private Vector3 m_lookTarget;
    private string m_onComplete;
    private GameObject m_onCompleteTarget;
    private object m_onCompleteParams;

    /// <summary>
    /// Keys used: position or path (with movetopath), time, easeType, looktarget, loopType, name,
    /// oncomplete, oncompletetarget, oncompleteparams.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        List<Vector3> points = new List<Vector3>();
        if (args.Contains("path"))
        {
            if (!args.Contains("movetopath") || (bool)args["movetopath"])
            {
                points.Add(target.transform.position);
            }
            points.AddRange((Vector3[])args["path"]);
        }
        else
        {
            points.Add(target.transform.position);
            points.Add((Vector3)args["position"]);
        }
        tween.m_path = points.ToArray();
        tween.m_lengths = new float[points.Count];
        for (int i = 1; i < points.Count; i++)
        {
            tween.m_lengths[i] = tween.m_lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("time", time);
        iTween tween = Launch(target, args);
        tween.m_rotate = true;
        tween.m_fromRotation = target.transform.rotation;
        tween.m_toRotation = Quaternion.Euler(rotation);
    }

    /// <summary>
    /// Stops (without completion) every running tween of that name.
    /// </summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
        {
            if (tween.m_name == name)
            {
                Destroy(tween);
            }
        }
    }

    private static iTween Launch(GameObject target, Hashtable args)
    {
        // Each call adds another component, and earlier tweens on the object keep running beside
        // it, whereas iTween's conflict check stops an older tween of the same type on that
        // object.
        iTween tween = target.AddComponent<iTween>();
        tween.m_name = args["name"] as string;
        if (args.Contains("time"))
        {
            tween.m_time = System.Convert.ToSingle(args["time"]);
        }
        if (args.Contains("looktarget"))
        {
            tween.m_hasLookTarget = true;
            tween.m_lookTarget = (Vector3)args["looktarget"];
        }
        string loop = args["loopType"] as string;
        tween.m_loop = loop == "loop" ? LoopType.loop : loop == "pingPong" ? LoopType.pingPong : LoopType.none;
        tween.m_onComplete = args["oncomplete"] as string;
        tween.m_onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        tween.m_onCompleteParams = args["oncompleteparams"];
        return tween;
    }

    private void Apply(float t)
    {
        if (m_rotate)
        {
            transform.rotation = Quaternion.Slerp(m_fromRotation, m_toRotation, t);
            return;
        }
        float total = m_lengths[m_lengths.Length - 1];
        float at = (m_backwards ? 1 - t : t) * total;
        int i = 1;
        while (i < m_lengths.Length - 1 && m_lengths[i] < at)
        {
            i++;
        }
        float span = m_lengths[i] - m_lengths[i - 1];
        // Path points are joined by straight lines here, while iTween moves along a curved spline
        // through them.
        transform.position = Vector3.Lerp(m_path[i - 1], m_path[i], span > 0 ? (at - m_lengths[i - 1]) / span : 1);
        if (m_hasLookTarget)
        {
            transform.LookAt(m_lookTarget);
        }
    }

    void Update()
    {
        m_elapsed += Time.deltaTime;
        // Progress is linear in time whatever easeType says, whereas iTween eases by default with
        // easeOutExpo.
        float t = m_time > 0 ? Mathf.Clamp01(m_elapsed / m_time) : 1;
        Apply(t);
        if (t < 1)
        {
            return;
        }
        if (m_loop != LoopType.none)
        {
            m_elapsed = 0;
            m_backwards = m_loop == LoopType.pingPong && !m_backwards;
            return;
        }
        Destroy(this);
        if (!string.IsNullOrEmpty(m_onComplete) && m_onCompleteTarget != null)
        {
            m_onCompleteTarget.SendMessage(m_onComplete, m_onCompleteParams, SendMessageOptions.DontRequireReceiver);
        }
    }
}
