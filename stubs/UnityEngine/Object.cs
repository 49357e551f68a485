// Stands in for UnityEngine.Object: fake null, deferred Destroy, Instantiate (deep copy), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<(Object obj, float time)> s_pendingDestroys = new List<(Object, float)>();

        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroyPending;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Objects passed to Destroy (pending) or destroyed; Find and FindObjectsOfType skip them.</summary>
        internal virtual bool Gone => m_destroyed || m_destroyPending;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys the object at the end of the frame in which t seconds (scaled time) have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) obj.m_destroyPending = true;
            s_pendingDestroys.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) c.DestroyComponent();
            else obj.m_destroyed = true;
        }

        /// <summary>End of frame: destroys everything whose Destroy time has come.</summary>
        internal static void ProcessPendingDestroys()
        {
            List<(Object obj, float time)> due = s_pendingDestroys.FindAll(p => p.time <= Time.time);
            s_pendingDestroys.RemoveAll(p => p.time <= Time.time);
            foreach ((Object obj, float time) p in due) DestroyImmediate(p.obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_scene)
            {
                if (go.Gone || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (!c.Gone && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object Instantiate(Object original) => Instantiate(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (Vector3?)position, rotation);

        static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return GameObject.CloneTree(go, position, rotation);
            Object copy;
            if (original is ScriptableObject)
            {
                copy = ScriptableObject.CreateInstance(original.GetType());
                CopyFields(original, copy, typeof(ScriptableObject), true, null);
            }
            else
            {
                // Cloning a component copies only that component object here, creating no
                // GameObject and ignoring position and rotation; Unity instead clones the whole
                // GameObject it is attached to and returns the clone's matching component.
                copy = (Object)original.MemberwiseClone();
                copy.m_destroyPending = false;
                CopyFields(original, copy, typeof(Object), false, null);
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Copies the fields declared between the object's type and stop (exclusive). With serializedOnly, only
        /// the fields Unity serializes are copied (the rest keep their initial values). Arrays, lists and
        /// [Serializable] classes are copied deeply; references to objects in map are remapped.
        /// </summary>
        internal static void CopyFields(object src, object dst, Type stop, bool serializedOnly, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (serializedOnly && (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    if (CopyValue(f.GetValue(src), serializedOnly, map, out object v)) f.SetValue(dst, v);
                }
        }

        /// <summary>A new instance by its parameterless constructor (any visibility), else an uninitialised one.</summary>
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool CopyValue(object v, bool serializedOnly, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            Type t = v?.GetType();
            // A null value is copied as null here, while Unity's serialized copy turns a null
            // array, list or [Serializable] class field into an empty or new one.
            if (v == null || v is string || t.IsValueType) return true;
            if (v is Object o)
            {
                if (map != null && map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            if (v is Array a)
            {
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (CopyValue(a.GetValue(i), serializedOnly, map, out object e)) c.SetValue(e, i);
                copy = c;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                    c.Add(CopyValue(item, serializedOnly, map, out object e) ? e : null);
                copy = c;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                copy = New(t);
                CopyFields(v, copy, typeof(object), serializedOnly, map);
                return true;
            }
            return !serializedOnly;
        }
    }
}
