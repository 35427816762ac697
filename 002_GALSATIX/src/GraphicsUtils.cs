using UnityEngine;

public class GraphicsUtils
{
    public GraphicsUtils()
    {
    }

    /// <summary>
    /// Returns whether the target's collider box intersects the main camera's frustum. The box
    /// centre is taken as the target's world position, and the planes come from the camera in
    /// world space. Requires a Collider on the target's transform, otherwise this throws.
    /// </summary>
    public static bool IsCharacterInsideCamera(Character target)
    {
        Camera cam = SingletonManagers.InGameMainCamera;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);
        Bounds bounds;
        bounds = new Bounds();

        Transform targetTransform = target.GetTransform();
        bounds.center = targetTransform.position;
        Collider collider_characterTarget = targetTransform.GetComponent<Collider>();
        bounds.extents = collider_characterTarget.bounds.extents;
        bounds.size = collider_characterTarget.bounds.size;
        bool isIn = GeometryUtility.TestPlanesAABB(planes, bounds);
        return isIn;
    }

    public static bool IsPointInsideCamera(Vector3 point)
    {
        Camera cam = SingletonManagers.InGameMainCamera;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);
        bool isIn = true;
        for (int i = 0; i < planes.Length; i++)
        {
            // A point counts as visible only if it lies on the positive side of all frustum
            // planes.
            isIn &= planes[i].GetSide(point);
        }

        return isIn;
    }
}
