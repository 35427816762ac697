// Stand-in for the Unity engine: textures, materials, shaders, meshes, renderers, cameras and lights.
// Nothing is drawn: each keeps the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only stored values and CPU-side arithmetic can be observed. Texture2D keeps a lazily sized
    /// Color array, and Material keeps a name-keyed value table that a renderer copies on first use
    /// of material. Mesh concatenates vertex and triangle arrays, and Camera maps points through
    /// its transform with a pinhole or orthographic projection.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] m_data;
        Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Unlike Unity, the bytes are not decoded: width, height and pixels stay as they were, and
        /// any non-empty array counts as success.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            m_data = data;
            return data != null && data.Length > 0;
        }

        public bool LoadRawTextureData(byte[] data)
        {
            return LoadImage(data);
        }

        // The bytes of the image last loaded (no encoder: nothing is drawn).
        public byte[] EncodeToPNG()
        {
            return m_data ?? new byte[0];
        }

        /// <summary>
        /// Returns the same stored bytes as EncodeToPNG, not JPEG-encoded data.
        /// </summary>
        public byte[] EncodeToJPG()
        {
            return EncodeToPNG();
        }

        Color[] Pixels
        {
            get
            {
                if (m_pixels == null || m_pixels.Length != width * height)
                {
                    m_pixels = new Color[width * height];
                }
                return m_pixels;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(Pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(colors, j * blockWidth, Pixels, (y + j) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// The pixel array is dropped, so after a resize every pixel reads as an all-zero Color
        /// until it is set again.
        /// </summary>
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = null;
            return true;
        }

        /// <summary>
        /// Nothing is uploaded: SetPixels already changes what GetPixels returns, with or without
        /// Apply.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        /// <summary>
        /// Unlike Unity, nothing is read from the active render target; the pixels stay unchanged.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format)
        {
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.ARGB32)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.name = texture is null ? "" : texture.name;
            return s;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();

        /// <summary>
        /// Unity gives null for a shader it cannot find; this stub always returns a new Shader with
        /// the name asked for.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            s_globals[name] = value;
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
            s_globals[name] = value;
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value)
        {
            s_globals[name] = value;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_values = new Dictionary<string, object>(source.m_values);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        T Get<T>(string name)
        {
            object v;
            return m_values.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetFloat(string name, float value) { m_values[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { m_values[name] = value; }
        public int GetInt(string name) { return Get<int>(name); }
        public void SetColor(string name, Color value) { m_values[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetVector(string name, Vector4 value) { m_values[name] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public void SetTexture(string name, Texture value) { m_values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void DisableKeyword(string keyword) { m_values.Remove("#" + keyword); }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int subMeshCount { get; set; } = 1;
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv2 = new Vector2[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            CombineMeshes(combine, true, true);
        }

        /// <summary>
        /// Only vertices and triangles are merged, and mergeSubMeshes and subMeshIndex are ignored.
        /// Normals and uv2 keep whatever this mesh held before, whereas Unity also combines the
        /// other vertex data.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh is null)
                {
                    continue;
                }
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices)
                {
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint(v) : v);
                }
                foreach (int i in ci.mesh.triangles)
                {
                    tris.Add(i + offset);
                }
            }
            vertices = verts.ToArray();
            triangles = tris.ToArray();
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
        public int subMeshIndex { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        public bool enabled { get; set; } = true;
        /// <summary>
        /// In Unity this means seen by some camera; here it is true for any enabled renderer on an
        /// active object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        /// <summary>
        /// This is a stored value, zero until set; Unity derives it from the mesh in world space.
        /// </summary>
        public Bounds bounds { get; set; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { m_materials = new[] { value }; }
        }

        bool m_instanced;

        // As in Unity, the first use of material or materials gives this renderer its own copies.
        void Instance()
        {
            if (!m_instanced)
            {
                m_instanced = true;
                m_materials = Array.ConvertAll(m_materials, m => m is null ? null : new Material(m));
            }
        }

        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_instanced = true;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = (Material[])value.Clone(); }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                m_instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public bool motionVectors { get; set; } = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Unity's mesh getter gives the filter its own copy of the shared mesh on first use; here
        /// it returns the shared mesh itself.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // The camera rendering at the moment: none, nothing is drawn.
        public static Camera current
        {
            get { return null; }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// This is always measured against Screen, even when targetTexture is set, where Unity uses
        /// the texture's size.
        /// </summary>
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        float? m_aspect;

        public float aspect
        {
            get { return m_aspect ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); }
            set { m_aspect = value; }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix; }
        }

        public void RenderWithShader(Shader shader, string replacementTag)
        {
        }

        public void RemoveAllCommandBuffers()
        {
        }

        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return h == 0 ? new Vector3(0.5f, 0.5f, v.z) : new Vector3(0.5f + v.x / (h * aspect) * 0.5f, 0.5f + v.y / h * 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 v = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * v;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            Vector3 origin = orthographic ? ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
            return new Ray(origin, far - origin + (orthographic ? transform.forward : Vector3.zero));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public void Render()
        {
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing: dest keeps its contents.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static float reflectionIntensity { get; set; } = 1f;
        public static int reflectionBounces { get; set; } = 1;
        public static float haloStrength { get; set; }
        public static float flareStrength { get; set; }
        public static float flareFadeSpeed { get; set; }
        public static int defaultReflectionResolution { get; set; }
        public static Rendering.DefaultReflectionMode defaultReflectionMode { get; set; }
        public static Material skybox { get; set; }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// Unlike Unity, no frustum is computed: the six planes are left at their default value.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            return new Plane[6];
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 corner = bounds.center + Vector3.Scale(bounds.extents, new Vector3(Math.Sign(p.normal.x), Math.Sign(p.normal.y), Math.Sign(p.normal.z)));
                if (p.normal != Vector3.zero && p.GetDistanceToPoint(corner) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public sealed class LightmapData
    {
    }
}

namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
