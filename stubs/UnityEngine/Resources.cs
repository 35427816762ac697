// Stand-in for the Unity engine: UnityEngine.Resources, loading assets from EngineHost.ResourcesFolder,
// and the kinds of asset a file gives (a prefab, a TextAsset, blank placeholders for art and sound).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // An empty path names no asset.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string dir = Path.Combine(EngineHost.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Object asset;
                if (!s_cache.TryGetValue(file, out asset) || asset == null)
                {
                    string f = file;
                    asset = Assets.FromBytes(name, Path.GetExtension(file), () => File.ReadAllBytes(f));
                    s_cache[file] = asset;
                }
                Object typed = Assets.As(asset, systemTypeInstance);
                if (!(typed is null))
                {
                    return typed;
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(() => Load(path));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(() => Load(path, typeof(T)));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // In this stub UnloadUnusedAssets completes at once and removes nothing from s_cache,
            // unlike Unity, which unloads the assets nothing references any more.
            return new AsyncOperation(() => true);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_cache))
            {
                if (ReferenceEquals(kv.Value, assetToUnload))
                {
                    s_cache.Remove(kv.Key);
                }
            }
        }
    }

    internal static class Assets
    {
        static readonly string[] s_text = { ".txt", ".bytes", ".json", ".xml", ".csv", ".tsv", ".tab" };
        static readonly string[] s_images = { ".png", ".jpg", ".jpeg", ".tga", ".bmp", ".psd", ".gif", ".exr", ".tif" };
        static readonly string[] s_sounds = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        // The asset a file gives by its extension; null for a kind the stand-in does not know.
        internal static Object FromBytes(string name, string ext, Func<byte[]> read)
        {
            ext = ext.ToLowerInvariant();
            Object asset;
            if (ext == ".prefab")
            {
                asset = Prefabs.Parse(TextAsset.Decode(read()), name);
            }
            else if (Array.IndexOf(s_text, ext) >= 0)
            {
                asset = new TextAsset(read());
            }
            else if (Array.IndexOf(s_images, ext) >= 0)
            {
                // In this stub an image file always gives a blank 2 by 2 texture whatever its
                // contents, and a sound file an empty AudioClip, unlike Unity, which loads the
                // pixels or samples the file holds.
                asset = new Texture2D(2, 2);
            }
            else if (Array.IndexOf(s_sounds, ext) >= 0)
            {
                asset = new AudioClip();
            }
            else if (ext == ".ttf" || ext == ".otf" || ext == ".fontsettings")
            {
                asset = new Font();
            }
            else if (ext == ".mat")
            {
                asset = new Material((Shader)null);
            }
            else
            {
                return null;
            }
            if (!(asset is GameObject))
            {
                asset.name = name;
            }
            return asset;
        }

        internal static Object As(Object asset, Type type)
        {
            if (asset is null || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            if (asset is Texture2D && type == typeof(Sprite))
            {
                return Sprite.Create((Texture2D)asset, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Decode(m_bytes); } }

        internal static string Decode(byte[] data)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
