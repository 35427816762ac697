// Stand-in for the Unity engine: UnityEngine.Plane.
namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal;
        public float distance;
    }
}
