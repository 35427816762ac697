/*
 * Plain data holders for tire marks. MarkPoint stores one mark's centre, its left and right edge
 * points, normal, tangent, intensity and time. TireFxData keeps a tire's last renderer and mark
 * index.
 */
using UnityEngine;

public class MarkPoint
{
    public Vector3 pos = Vector3.zero;
    public Vector3 normal = Vector3.zero;
    public Vector4 tangent = Vector4.zero;
    public Vector3 posl = Vector3.zero;//left point
    public Vector3 posr = Vector3.zero;
    public float intensity = 0.0f;
    public int lastIndex;
    public int colorIndex;
    public float time;
};

public class TireFxData
{
    public TireMarksRenderer lastRenderer = null;
    public int lastMarksIndex = -1;
    public float marksDelta = 0.0f;
};
