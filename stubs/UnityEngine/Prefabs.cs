// Stand-in for the Unity engine: prefabs. A prefab is a plain text layout (one object a line, two more
// spaces a level, components on '+' lines with field values) built into a template tree of real objects
// kept out of the scene; Instantiate copies a tree with its components' fields, references inside the
// tree pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class Prefabs
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        // Builds the template tree of a layout; name is the prefab's name for messages.
        internal static GameObject Parse(string text, string name)
        {
            List<KeyValuePair<GameObject, int>> stack = new List<KeyValuePair<GameObject, int>>();
            List<Action> assignments = new List<Action>();
            GameObject root = null;
            EngineHost.s_building++;
            try
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    string line = raw.TrimEnd();
                    string body = line.TrimStart(' ');
                    if (body.Length == 0 || body.StartsWith("#"))
                    {
                        continue;
                    }
                    int depth = (line.Length - body.Length) / 2;
                    List<string> tokens = Tokenize(body);
                    if (body.StartsWith("+"))
                    {
                        GameObject owner = stack.FindLast(e => e.Value < depth).Key;
                        if (owner is null)
                        {
                            throw new FormatException("prefab " + name + ": component without object: " + body);
                        }
                        Type type = FindType(tokens[0].Substring(1));
                        if (type == null)
                        {
                            Debug.LogError("prefab " + name + ": no component type " + tokens[0].Substring(1));
                            continue;
                        }
                        Component c = owner.AddComponent(type);
                        for (int i = 1; i < tokens.Count; i++)
                        {
                            string token = tokens[i];
                            assignments.Add(() => Assign(c, token, root, name));
                        }
                        continue;
                    }
                    stack.RemoveAll(e => e.Value >= depth);
                    GameObject go = new GameObject(Unquote(tokens[0]));
                    if (stack.Count > 0)
                    {
                        go.transform.SetParent(stack[stack.Count - 1].Key.transform, false);
                    }
                    else if (root is null)
                    {
                        root = go;
                    }
                    else
                    {
                        throw new FormatException("prefab " + name + ": a second root: " + body);
                    }
                    stack.Add(new KeyValuePair<GameObject, int>(go, depth));
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        SetObjectKey(go, tokens[i]);
                    }
                }
                foreach (Action a in assignments)
                {
                    a();
                }
            }
            finally
            {
                EngineHost.s_building--;
            }
            return root;
        }

        static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted && ch == '\\' && i + 1 < line.Length)
                {
                    sb.Append(ch).Append(line[++i]);
                    continue;
                }
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                if (ch == ' ' && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        tokens.Add(sb.ToString());
                        sb.Length = 0;
                    }
                    continue;
                }
                sb.Append(ch);
            }
            if (sb.Length > 0)
            {
                tokens.Add(sb.ToString());
            }
            return tokens;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
            {
                return s;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1)
                {
                    char e = s[++i];
                    sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static void SetObjectKey(GameObject go, string token)
        {
            int eq = token.IndexOf('=');
            string key = eq < 0 ? token : token.Substring(0, eq);
            string value = eq < 0 ? "" : Unquote(token.Substring(eq + 1));
            switch (key)
            {
                case "active":
                    go.m_activeSelf = bool.Parse(value);
                    break;
                case "tag":
                    go.tag = value;
                    break;
                case "layer":
                    go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "pos":
                    go.transform.m_localPosition = (Vector3)Parse(value, typeof(Vector3), null);
                    break;
                case "rot":
                    go.transform.m_localRotation = Quaternion.Euler((Vector3)Parse(value, typeof(Vector3), null));
                    break;
                case "scale":
                    go.transform.m_localScale = (Vector3)Parse(value, typeof(Vector3), null);
                    break;
                default:
                    throw new FormatException("prefab object key " + key);
            }
        }

        internal static Type FindType(string typeName)
        {
            Type found;
            if (s_types.TryGetValue(typeName, out found) && found != null)
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        if (found == null || (found.IsNested && !t.IsNested))
                        {
                            found = t;
                        }
                    }
                }
            }
            s_types[typeName] = found;
            return found;
        }

        static void Assign(Component c, string token, GameObject root, string prefab)
        {
            int eq = token.IndexOf('=');
            if (eq < 0)
            {
                throw new FormatException("prefab " + prefab + ": no value in " + token);
            }
            string key = token.Substring(0, eq);
            string value = token.Substring(eq + 1);
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, Fields);
                if (f != null)
                {
                    f.SetValue(c, Parse(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(key, Fields);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Parse(value, p.PropertyType, root), null);
                    return;
                }
            }
            throw new FormatException("prefab " + prefab + ": " + c.GetType().Name + " has no field " + key);
        }

        static object Parse(string value, Type type, GameObject root)
        {
            string text = Unquote(value);
            if (type == typeof(string))
            {
                return text;
            }
            if (text == "null" && !type.IsValueType)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(text, type, root);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Replace('|', ','), true);
            }
            if (type.IsArray)
            {
                string[] parts = SplitList(text);
                Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    a.SetValue(Parse(parts[i], type.GetElementType(), root), i);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in SplitList(text))
                {
                    list.Add(Parse(part, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            float[] n = null;
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Color) || type == typeof(Color32) || type == typeof(Rect))
            {
                n = Array.ConvertAll(text.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
                Array.Resize(ref n, 4);
            }
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], text.Split(',').Length > 3 ? n[3] : 1f);
            if (type == typeof(Color32)) return new Color32((byte)n[0], (byte)n[1], (byte)n[2], text.Split(',').Length > 3 ? (byte)n[3] : (byte)255);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static string[] SplitList(string text)
        {
            return text.Length == 0 ? new string[0] : text.Split(',');
        }

        static object Reference(string text, Type type, GameObject root)
        {
            if (!text.StartsWith("@"))
            {
                throw new FormatException("prefab reference must begin with @: " + text);
            }
            string path = text.Substring(1);
            Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t is null && (path == root.name || path.StartsWith(root.name + "/")))
            {
                t = path == root.name ? root.transform : root.transform.Find(path.Substring(root.name.Length + 1));
            }
            if (t is null)
            {
                throw new FormatException("prefab reference to no object: " + text);
            }
            if (type == typeof(GameObject))
            {
                return t.gameObject;
            }
            return t.GetComponent(type);
        }

        // Instantiate: the copy of a GameObject tree (or of the tree of a component, giving the copy's
        // component), of an asset otherwise.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source is null)
            {
                // Any other asset is copied with MemberwiseClone, so its array fields stay shared
                // with the original: changing an element of a copied Mesh's vertices array changes
                // both. Unity's Instantiate gives the copy its own arrays.
                Object copy = original is Material ? new Material((Material)original)
                    : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.NewInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new IdentityComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            EngineHost.s_building++;
            GameObject clone;
            try
            {
                clone = CopyTree(source, map, pairs);
            }
            finally
            {
                EngineHost.s_building--;
            }
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Transform ct = clone.transform;
            if (!(parent is null))
            {
                ct.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation.Value;
            }
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                GameObject go = kv.Value as GameObject;
                if (!(go is null))
                {
                    go.m_template = false;
                    go.m_scene = EngineHost.s_activeScene;
                    EngineHost.Register(go);
                }
            }
            EngineHost.Refresh(clone);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform;
            Transform t = go.transform;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            map[st] = t;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.m_parent = t;
                t.m_children.Add(cc.transform);
            }
            return go;
        }

        // Copies the fields of a serializable type (private ones too, so that a value a prefab line put
        // on a property's backing field carries over); arrays, lists and plain serializable classes are
        // copied deep, references into the copied tree are pointed at the copy.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour)
            {
                ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
            }
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                    {
                        f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            return t.IsValueType || (t.IsSerializable && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null);
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            Object o = value as Object;
            if (!(o is null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (depth > 8)
            {
                return value;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, depth + 1));
                }
                return copy;
            }
            if (!Serializable(value.GetType()) || (value.GetType().IsValueType && value.GetType().Namespace == "UnityEngine"))
            {
                return value;
            }
            object clone = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType());
            for (Type t = value.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!f.IsNotSerialized && Serializable(f.FieldType))
                    {
                        f.SetValue(clone, Copy(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return clone;
        }

        sealed class IdentityComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return o.GetInstanceID();
            }
        }
    }
}
