// Stand-in for the Unity engine: UnityEngine.AssetBundle. A bundle is a zip archive whose entries are
// its assets (found by name with or without extension and folder, case-insensitive). Its manifest is
// an entry named AssetBundleManifest: one bundle a line, "name<TAB>hash<TAB>dependency,dependency".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                return LoadFromMemory(WWW.Read(path, null, null));
            }
            catch (IOException e)
            {
                Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")");
                return null;
            }
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.Name.Length == 0)
                        {
                            continue;
                        }
                        using (Stream s = entry.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            bundle.m_entries[entry.FullName] = ms.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The AssetBundle can't be loaded because it is not a valid archive.");
                return null;
            }
            return bundle;
        }

        string Entry(string name)
        {
            if (m_entries.ContainsKey(name))
            {
                return name;
            }
            foreach (string key in m_entries.Keys)
            {
                string file = key.Substring(key.LastIndexOf('/') + 1);
                if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.ChangeExtension(key, null), name, StringComparison.OrdinalIgnoreCase))
                {
                    return key;
                }
            }
            return null;
        }

        Object Asset(string key)
        {
            Object asset;
            if (!m_assets.TryGetValue(key, out asset) || asset == null)
            {
                string file = key.Substring(key.LastIndexOf('/') + 1);
                byte[] data = m_entries[key];
                asset = Path.GetFileNameWithoutExtension(file) == "AssetBundleManifest" ? new AssetBundleManifest(TextAsset.Decode(data))
                    : Assets.FromBytes(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), () => data);
                if (asset is AssetBundleManifest)
                {
                    asset.name = "AssetBundleManifest";
                }
                m_assets[key] = asset;
            }
            return asset;
        }

        public bool Contains(string name)
        {
            return Entry(name) != null;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            string key = Entry(name);
            return key == null ? null : Assets.As(Asset(key), type);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(() => LoadAsset(name, type));
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o);
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> all = new List<Object>();
            foreach (string key in new List<string>(m_entries.Keys))
            {
                Object asset = Assets.As(Asset(key), type);
                if (!(asset is null))
                {
                    all.Add(asset);
                }
            }
            return all.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            List<string> names = new List<string>();
            foreach (string key in m_entries.Keys)
            {
                names.Add(key.ToLowerInvariant());
            }
            return names.ToArray();
        }

        /// <summary>
        /// The entries stay in m_entries, so LoadAsset still finds assets after Unload here.
        /// Unity's unloaded bundle no longer loads anything.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_assets.Values)
                {
                    EngineHost.DestroyNow(asset);
                }
            }
            m_assets.Clear();
            m_destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Func<Object> m_load;
        Object m_asset;
        bool m_loaded;

        internal AssetBundleRequest(Func<Object> load) : base(() => true)
        {
            m_load = load;
        }

        public Object asset
        {
            get
            {
                if (!m_loaded)
                {
                    m_loaded = true;
                    m_asset = m_load();
                }
                return m_asset;
            }
        }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> m_dependencies = new Dictionary<string, string[]>();

        /// <summary>
        /// The hash column, parts[1], is passed over and kept nowhere, and this class has no
        /// GetAssetBundleHash or GetAllAssetBundles. Unity's manifest answers both from that data.
        /// </summary>
        internal AssetBundleManifest(string text)
        {
            foreach (string line in text.Replace("\r", "").Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts[0].Length > 0)
                {
                    m_dependencies[parts[0]] = parts.Length > 2 && parts[2].Length > 0 ? parts[2].Split(',') : new string[0];
                }
            }
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Stack<string> todo = new Stack<string>();
            todo.Push(assetBundleName);
            while (todo.Count > 0)
            {
                string[] deps;
                if (!m_dependencies.TryGetValue(todo.Pop(), out deps))
                {
                    continue;
                }
                foreach (string d in deps)
                {
                    if (!all.Contains(d))
                    {
                        all.Add(d);
                        todo.Push(d);
                    }
                }
            }
            return all.ToArray();
        }
    }

    public struct Hash128
    {
        readonly string m_hex;

        Hash128(string hex)
        {
            m_hex = hex;
        }

        /// <summary>
        /// This keeps the text lower-cased without checking that it is hex or 32 digits long. Unity
        /// parses the hex into a 128-bit value. Here ToString pads a short string with leading
        /// zeros but passes a longer or non-hex one through unchanged.
        /// </summary>
        public static Hash128 Parse(string hashString)
        {
            return new Hash128((hashString ?? "").ToLowerInvariant());
        }

        public override string ToString()
        {
            return (m_hex ?? "").PadLeft(32, '0');
        }
    }
}
