/*
 * Event parameter holding a camera path stop-index type and reached index.
 */
using UnityEngine;

public class CameraPathChangeParam : EventManager.EventParamInterface
{
    public eCPMovingStopIndexType CPMovingStopIndexTp = eCPMovingStopIndexType.MaxIndex;
    public int ReachedIndex = -1;

    public CameraPathChangeParam()
    {
    }
}
