using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// EventType_UtilityCarCollision: a race car (DestroyingTransform) hit a traffic car
    /// (UtilityCarTransform), destroying it when IsDestroyed.
    /// </summary>
    public class GALSATIXUtilityCarCollisionParam : EventManager.EventParamInterface
    {
        public bool IsDestroyed;
        public Transform DestroyingTransform;
        public Transform UtilityCarTransform;
    }
}
