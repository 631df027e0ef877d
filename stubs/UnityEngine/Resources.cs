// Stand-in for Unity's UnityEngine.Resources, TextAsset and ScriptableObject (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads from the folder "Resources" next to the assemblies: .bytes/.txt (and .json asked as
    /// text) give a TextAsset; .json gives a prefab or an asset in the stand-in's JSON format; art
    /// missing on disk gives a blank placeholder; anything else missing gives null. Loads are
    /// cached per path, and a loaded prefab stays an inert asset until it is instantiated.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Where Unity's Resources.Load returns null for a path with no asset, art types here get a
        /// blank object of the asked type instead. ArtTypes lists those types, and the blank is
        /// named after the last part of the path. It is cached per type and path, so repeated loads
        /// give the same blank.
        /// </summary>
        private static readonly string[] ArtTypes = { "Texture", "Sprite", "Material", "AudioClip", "Font" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        internal static Object Load(string path, Type type)
        {
            bool text = type == typeof(TextAsset);
            string key = (text ? "text:" : "asset:") + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                asset = Read(path, text);
                if (asset != null)
                {
                    cache[key] = asset;
                }
            }
            if (asset is GameObject prefab && type != typeof(GameObject) && type != typeof(Object))
            {
                return typeof(Component).IsAssignableFrom(type) ? prefab.FindComponent(type) : null;
            }
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (!IsArt(type))
            {
                return null;
            }
            key = "art:" + type.FullName + ":" + path;
            if (!cache.TryGetValue(key, out Object blank))
            {
                blank = (Object)ObjectCopier.Create(type);
                blank.name = Path.GetFileName(path);
                cache[key] = blank;
            }
            return blank;
        }

        private static Object Read(string path, bool text)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            // Unity also imports .csv, .xml, .yaml, .html and other text files as TextAssets. For
            // text, this stub looks only for .bytes, .txt and .json, in that order, and takes the
            // first that exists.
            foreach (string ext in text ? new[] { ".bytes", ".txt", ".json" } : new[] { ".json" })
            {
                if (!File.Exists(file + ext))
                {
                    continue;
                }
                if (text)
                {
                    return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
                }
                return JsonAssets.Load(File.ReadAllText(file + ext), name);
            }
            return null;
        }

        private static bool IsArt(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine" && Array.IndexOf(ArtTypes, t.Name) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Forget()
        {
            cache.Clear();
        }
    }

    /// <summary>
    /// Unity's TextAsset also offers its contents as a string through text; this stub keeps only
    /// the bytes.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }
    }

    /// <summary>
    /// Unity's ScriptableObject has a static CreateInstance; this empty stub has none.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// The stand-in's JSON assets (see the team notes): a prefab tree of
    /// {name, active, rect, position, rotation, scale, components:[{type, fields}], children} or an
    /// asset {type, fields}. A string in an object-typed field is a path inside the same file
    /// ("" = root, "Child/Grandchild") or "res:" plus a Resources path.
    /// </summary>
    internal static class JsonAssets
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Object Load(string json, string name)
        {
            JObject root = JObject.Parse(json);
            if (root["type"] != null && root["components"] == null && root["children"] == null)
            {
                var asset = (Object)ObjectCopier.Create(FindType((string)root["type"]));
                asset.name = name;
                ObjectCopier.InitNulls(asset);
                if (root["fields"] is JObject assetFields)
                {
                    SetFields(asset, assetFields, null);
                }
                return asset;
            }
            var pending = new List<KeyValuePair<object, JObject>>();
            GameObject prefab = Build(root, null, pending);
            prefab.name = (string)root["name"] ?? name;
            foreach (KeyValuePair<object, JObject> p in pending)
            {
                SetFields(p.Key, p.Value, prefab);
            }
            return prefab;
        }

        private static GameObject Build(JObject node, Transform parent, List<KeyValuePair<object, JObject>> pending)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", true);
            go.m_ActiveSelf = (bool?)node["active"] ?? true;
            if ((bool?)node["rect"] == true)
            {
                EngineCore.AddComponent(go, typeof(RectTransform), false);
            }
            Transform t = go.m_Transform;
            if (node["position"] is JArray p)
            {
                t.m_LocalPosition = Vector(p);
            }
            if (node["rotation"] is JArray r)
            {
                t.m_LocalRotation = Quaternion.Euler(Vector(r));
            }
            if (node["scale"] is JArray s)
            {
                t.m_LocalScale = Vector(s);
            }
            t.SetParent(parent, false);
            var listed = new HashSet<Component>();
            foreach (JObject entry in node["components"] ?? new JArray())
            {
                Type type = FindType((string)entry["type"]);
                // One that [RequireComponent] already added is the one the file lists.
                Component c = go.FindComponent(type);
                if (c == null || c.GetType() != type || listed.Contains(c))
                {
                    c = EngineCore.AddComponent(go, type, true);
                }
                listed.Add(c);
                if (entry["fields"] is JObject fields)
                {
                    pending.Add(new KeyValuePair<object, JObject>(c, fields));
                }
            }
            foreach (JObject child in node["children"] ?? new JArray())
            {
                Build(child, t, pending);
            }
            return go;
        }

        private static Vector3 Vector(JArray a)
        {
            return new Vector3((float)a[0], (float)a[1], (float)a[2]);
        }

        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = assembly.GetType(name);
                if (found != null)
                {
                    types[name] = found;
                    return found;
                }
            }
            throw new InvalidOperationException("Resources: unknown type '" + name + "'");
        }

        private static void SetFields(object target, JObject fields, GameObject root)
        {
            foreach (JProperty f in fields.Properties())
            {
                Type type = ObjectCopier.MemberType(target.GetType(), f.Name)
                    ?? throw new InvalidOperationException("Resources: " + target.GetType().FullName + " has no field '" + f.Name + "'");
                ObjectCopier.SetMember(target, f.Name, Convert(f.Value, type, root));
            }
        }

        private static object Convert(JToken token, Type type, GameObject root)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference((string)token, type, root);
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            }
            if (type.IsArray)
            {
                var items = (JArray)token;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                }
                return array;
            }
            if (ObjectCopier.IsList(type))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (JToken item in (JArray)token)
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            if (token is JObject members)
            {
                object value = ObjectCopier.Create(type);
                ObjectCopier.InitNulls(value);
                SetFields(value, members, root);
                return value;
            }
            return token.ToObject(type);
        }

        private static Object Reference(string path, Type type, GameObject root)
        {
            if (path.StartsWith("res:", StringComparison.Ordinal))
            {
                return Resources.Load(path.Substring(4), type);
            }
            if (root == null)
            {
                return null;
            }
            GameObject go = root;
            if (path.Length > 0)
            {
                foreach (string part in path.Split('/'))
                {
                    GameObject next = null;
                    foreach (Transform child in go.m_Transform.m_Children)
                    {
                        if (child.m_GameObject.name == part)
                        {
                            next = child.m_GameObject;
                            break;
                        }
                    }
                    go = next ?? throw new InvalidOperationException("Resources: no object '" + path + "' in prefab " + root.name);
                }
            }
            return type == typeof(GameObject) || type == typeof(Object) ? go : go.FindComponent(type);
        }
    }
}
