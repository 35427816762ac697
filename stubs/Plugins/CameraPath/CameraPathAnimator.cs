// Stand-in for the Camera Path Animator asset's animator: moves its object along the CameraPath
// of its own object at pathSpeed units a second, turns it to a target when asked, and raises its
// point-reached and finished events.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public enum animationModes
    {
        once,
        loop,
        reverse,
        reverseLoop,
        pingPong,
    }

    public enum orientationModes
    {
        none,
        custom,
        target,
    }

    public delegate void AnimationFinishedEventHandler();
    public delegate void AnimationPointReachedEventHandler();
    public delegate void AnimationPointReachedWithNumberEventHandler(int pointNumber);

    public event AnimationFinishedEventHandler AnimationFinishedEvent;
    public event AnimationPointReachedEventHandler AnimationPointReachedEvent;
    public event AnimationPointReachedWithNumberEventHandler AnimationPointReachedWithNumberEvent;

    public Transform animationObject;
    /// <summary>
    /// When set, the transform that is moved in place of animationObject.
    /// </summary>
    public Transform RealAnimatedTransform;
    public Transform orientationTarget;
    public Vector3 EularAngle;
    public bool playOnStart = true;
    public float pathSpeed = 10;
    public animationModes animationMode = animationModes.once;
    public orientationModes orientationMode = orientationModes.custom;

    private float m_percentage;
    private bool m_backwards;

    public bool isPlaying { get; private set; }

    public CameraPath cameraPath
    {
        get { return GetComponent<CameraPath>(); }
    }

    /// <summary>
    /// Seconds to run the whole path at pathSpeed.
    /// </summary>
    public float animationTime
    {
        get { return cameraPath != null && pathSpeed > 0 ? cameraPath.pathLength / pathSpeed : 0; }
    }

    public float CurrentFOV
    {
        get { return cameraPath != null ? cameraPath.GetPathFOV(m_percentage) : 60; }
    }

    private Transform Moved
    {
        get { return RealAnimatedTransform != null ? RealAnimatedTransform : animationObject; }
    }

    private bool Backwards
    {
        get { return m_backwards != (animationMode == animationModes.reverse || animationMode == animationModes.reverseLoop); }
    }

    void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        isPlaying = true;
    }

    public void Pause()
    {
        isPlaying = false;
    }

    public void Stop()
    {
        isPlaying = false;
        m_percentage = 0;
    }

    public void Reverse()
    {
        m_backwards = !m_backwards;
    }

    public void Seek(float percentage)
    {
        m_percentage = Mathf.Clamp01(percentage);
        Place();
    }

    private void Place()
    {
        Transform moved = Moved;
        if (moved == null || cameraPath == null)
        {
            return;
        }
        moved.position = cameraPath.GetPathPosition(m_percentage);
        // Only target mode turns the object here; custom mode leaves its rotation untouched, where
        // the asset turns it by the path's orientation points.
        if (orientationMode == orientationModes.target && orientationTarget != null)
        {
            moved.LookAt(orientationTarget);
        }
    }

    void Update()
    {
        CameraPath path = cameraPath;
        if (!isPlaying || path == null || path.pathLength <= 0)
        {
            return;
        }
        float step = Time.deltaTime * pathSpeed / path.pathLength;
        float from = m_percentage;
        float to = from + (Backwards ? -step : step);
        bool finished = false;
        if (to > 1 || to < 0)
        {
            float end = to > 1 ? 1 : 0;
            RaisePoints(path, from, end);
            switch (animationMode)
            {
                case animationModes.loop:
                case animationModes.reverseLoop:
                    from = 1 - end;
                    to = to > 1 ? to - 1 : to + 1;
                    break;
                case animationModes.pingPong:
                    m_backwards = !m_backwards;
                    from = end;
                    to = end - (to - end);
                    break;
                default:
                    from = to = end;
                    finished = true;
                    break;
            }
        }
        m_percentage = Mathf.Clamp01(to);
        Place();
        RaisePoints(path, from, m_percentage);
        if (finished)
        {
            isPlaying = false;
            if (AnimationFinishedEvent != null)
            {
                AnimationFinishedEvent();
            }
        }
    }

    // Raises the point events of the points passed going from one percentage to another.
    private void RaisePoints(CameraPath path, float from, float to)
    {
        if (from == to)
        {
            return;
        }
        for (int n = 0; n < path.realNumberOfPoints; n++)
        {
            int i = from < to ? n : path.realNumberOfPoints - 1 - n;
            float at = path.GetPoint(i).percentage;
            bool passed = from < to ? (at > from && at <= to) : (at < from && at >= to);
            if (passed)
            {
                if (AnimationPointReachedEvent != null)
                {
                    AnimationPointReachedEvent();
                }
                if (AnimationPointReachedWithNumberEvent != null)
                {
                    AnimationPointReachedWithNumberEvent(i);
                }
            }
        }
    }
}
