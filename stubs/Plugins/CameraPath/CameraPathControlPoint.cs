// Stand-in for the Camera Path Animator asset's control point: a child object of the path, with
// its place on the path and the field of view there.
using UnityEngine;

public class CameraPathControlPoint : MonoBehaviour
{
    public float FOV = 60;

    public int index { get; internal set; }

    /// <summary>
    /// Share of the path's length from its start to this point.
    /// </summary>
    public float percentage { get; internal set; }

    public Vector3 worldPosition
    {
        get { return transform.position; }
    }
}
