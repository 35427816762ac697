using UnityEngine;

/// <summary>
/// Black overlay of a camera for fades: Alpha 0 shows the picture, 1 covers it.
/// </summary>
public class CameraAlpha : MonoBehaviour
{
    private float mAlpha;

    public float Alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
