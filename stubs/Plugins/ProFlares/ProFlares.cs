// Stand-in for the ProFlares lens-flare asset: flares keep their tint and the batch its camera;
// nothing is drawn.
using UnityEngine;

public class ProFlare : MonoBehaviour
{
    public Color GlobalTintColor = Color.white;
}

public class ProFlareBatch : MonoBehaviour
{
    public Camera GameCamera;
    public Transform GameCameraTrans;

    /// <summary>
    /// Rebuilds the flare mesh from the flares on the device; there is no mesh here.
    /// </summary>
    public void ForceRefresh()
    {
    }

    /// <summary>
    /// Places the flares for the current game camera on the device; nothing is placed here.
    /// </summary>
    public void UpdateFlares()
    {
    }
}
