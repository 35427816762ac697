// Stand-in for the Unity engine: Input, Screen, SystemInfo, Random. There is no device: nothing is
// pressed or touched; the screen and system report the values a run sets or the machine's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> s_touches = new List<Touch>();

        public static int touchCount { get { return s_touches.Count; } }
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = width;
                r.height = height;
                return r;
            }
        }

        /// <summary>
        /// The fullscreen argument is ignored; only the size is stored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This always reports Android, whatever machine the code runs on.
        /// </summary>
        public static string operatingSystem { get { return "Android OS (" + Environment.OSVersion + ")"; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }
        public static int systemMemorySize { get; set; } = 2048;
        public static bool supportsImageEffects { get { return true; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.OpenGLES3; } }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return true;
        }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();
        static int s_seed;

        public static int seed
        {
            get { return s_seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            s_seed = seed;
            s_random = new System.Random(seed);
        }

        public static float value { get { return (float)s_random.NextDouble(); } }

        /// <summary>
        /// NextDouble never returns 1, so max itself is never returned. Unity's float Range can
        /// return max. The same holds for value above, which never reaches 1 here.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }
    }
}
