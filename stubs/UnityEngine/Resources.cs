// Stands in for UnityEngine.Resources: loads placeholder art and JSON prefabs/assets from the Resources folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        /// <summary>The file under the resources folder whose name without extension is path; its type comes from the extension.</summary>
        public static Object Load(string path)
        {
            if (s_cache.TryGetValue(path, out Object cached) && cached != null) return cached;
            string full = Path.Combine(EngineHost.s_resourcesPath, path), dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            string found = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == file) : null;
            if (found == null) return null;
            Object o;
            switch (Path.GetExtension(found).ToLowerInvariant())
            {
                // Images become a fresh 2 by 2 texture with none of the file's pixels or size,
                // where Unity loads the image itself.
                case ".png": case ".jpg": o = new Texture2D(2, 2); break;
                // Audio files give an empty AudioClip whose samples are never read from the file,
                // unlike Unity.
                case ".wav": case ".ogg": o = new AudioClip(); break;
                // A .mat file gives a default material, so the file's contents are never read,
                // unlike Unity.
                case ".mat": o = new Material(); break;
                case ".guiskin": o = new GUISkin(); break;
                // Prefab files are read here in the JSON form that JsonAssets builds from, not in
                // Unity's own serialized prefab format.
                case ".prefab": o = JsonAssets.LoadPrefab(File.ReadAllText(found)); break;
                case ".asset": o = JsonAssets.LoadAsset(File.ReadAllText(found)); break;
                default: return null;
            }
            if (string.IsNullOrEmpty(o.name)) o.name = file;
            return s_cache[path] = o;
        }
    }

    /// <summary>Builds prefab templates and ScriptableObjects from JSON, and sets fields by reflection.</summary>
    internal static class JsonAssets
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>A game type, UnityEngine.X or Rewired.X, from any loaded assembly.</summary>
        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                t ??= a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("Rewired." + name);
            return s_types[name] = t ?? throw new ArgumentException("Unknown type in asset: " + name);
        }

        internal static GameObject LoadPrefab(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            List<(Component, JsonElement)> fields = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, fields);
            foreach ((Component c, JsonElement f) in fields) SetFields(c, f, root);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields)
        {
            GameObject go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "", true);
            go.transform.SetParent(parent, false);
            foreach (JsonProperty p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "tag": go.tag = p.Value.GetString(); break;
                    case "layer": go.layer = p.Value.GetInt32(); break;
                    case "active": go.m_activeSelf = p.Value.GetBoolean(); break;
                    case "position": go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                    case "rotation": go.transform.localRotation = (Quaternion)Convert(p.Value, typeof(Quaternion), null); break;
                    case "scale": go.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                }
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    Component existing = go.GetComponent(type);
                    Component comp = existing != null && existing.GetType() == type && !(existing is MonoBehaviour) ? existing : go.AddComponent(type);
                    if (c.TryGetProperty("fields", out JsonElement f)) fields.Add((comp, f));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, fields);
            return go;
        }

        internal static ScriptableObject LoadAsset(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            ScriptableObject so = ScriptableObject.CreateInstance(FindType(doc.RootElement.GetProperty("type").GetString()));
            if (doc.RootElement.TryGetProperty("fields", out JsonElement f)) SetFields(so, f, null);
            return so;
        }

        /// <summary>Sets fields (or settable properties) by name, base classes included. "#a/b" references resolve in prefabRoot, or in the scene without one.</summary>
        internal static void SetFields(object target, JsonElement fields, GameObject prefabRoot)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                MemberInfo m = null;
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = (MemberInfo)t.GetField(p.Name, Members) ?? t.GetProperty(p.Name, Members);
                if (m is FieldInfo f) f.SetValue(target, Convert(p.Value, f.FieldType, prefabRoot));
                else if (m is PropertyInfo pi && pi.CanWrite) pi.SetValue(target, Convert(p.Value, pi.PropertyType, prefabRoot));
                else Debug.LogError("No field " + p.Name + " on " + target.GetType().Name);
            }
        }

        static object Convert(JsonElement e, Type t, GameObject prefabRoot)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, prefabRoot);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, item, prefabRoot));
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(item, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            if (e.ValueKind == JsonValueKind.Array)
            {
                // Vector2/3/4, Quaternion, Color, Rect...: the constructor taking that many numbers.
                int count = e.GetArrayLength();
                ConstructorInfo ctor = Array.Find(t.GetConstructors(), c => c.GetParameters().Length == count && Array.TrueForAll(c.GetParameters(), p => p.ParameterType.IsPrimitive));
                object[] args = new object[count];
                for (int i = 0; i < count; i++) args[i] = System.Convert.ChangeType(e[i].GetDouble(), ctor.GetParameters()[i].ParameterType, CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            object o = Object.New(t);
            SetFields(o, e, prefabRoot);
            return o;
        }

        static Object Reference(string path, Type t, GameObject prefabRoot)
        {
            Object o;
            if (path.StartsWith("#"))
            {
                string p = path.Substring(1);
                o = prefabRoot == null ? GameObject.Find(p) : p == "" ? prefabRoot : prefabRoot.transform.Find(p)?.gameObject;
            }
            else o = Resources.Load(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(t)) o = go.GetComponent(t);
            if (o != null && t.IsInstanceOfType(o)) return o;
            Debug.LogError("Cannot resolve a " + t.Name + " from \"" + path + "\"");
            return null;
        }
    }
}
