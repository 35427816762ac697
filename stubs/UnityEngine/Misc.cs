// Stand-in for the Unity engine: terrains (no terrain is loaded), the immediate-mode GUI (draws nothing)
// and the UnityEngine.UI namespace (none of its controls is used).
using System;

namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        public int alphamapWidth { get; set; }
        public int alphamapHeight { get; set; }
        public int alphamapLayers { get; set; }
        public Vector3 size { get; set; }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            return new float[height, width, alphamapLayers];
        }
    }

    public sealed class Terrain : Behaviour
    {
        public static Terrain activeTerrain
        {
            get { return FindObjectOfType<Terrain>(); }
        }

        public TerrainData terrainData { get; set; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return clientRect;
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void DragWindow()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }
}
