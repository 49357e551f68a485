// Stands in for UnityEngine.GameObject: components, activation, tags, Find and the copy behind Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every live scene object in creation order (prefab templates are not in it).</summary>
        internal static readonly List<GameObject> s_scene = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isTemplate;
        internal bool m_dontDestroyOnLoad;
        Transform m_transform;

        /// <summary>
        /// Any string is kept as a tag here, with no list of defined tags behind it; Unity throws
        /// when a tag that is not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as a layer here, while Unity accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, false) { }

        /// <summary>A template is a prefab asset: not in the scene, never active, runs no callbacks.</summary>
        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_isTemplate = template;
            if (!template) s_scene.Add(this);
            m_transform = new Transform { m_gameObject = this };
            m_components.Add(m_transform);
        }

        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_isTemplate && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        internal override bool Gone => base.Gone || m_transform.parent != null && m_transform.parent.gameObject.Gone;

        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public void SetActive(bool value)
        {
            if (value == m_activeSelf) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) OnHierarchyActiveChanged(!was);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on the subtree whose active state just changed.</summary>
        internal void OnHierarchyActiveChanged(bool active)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                if (!active)
                {
                    CoroutineRunner.StopAll(mb);
                    mb.UpdateLive();
                }
                else if (!EngineHost.s_building) mb.Activate();
            }
            foreach (Transform child in m_transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) child.gameObject.OnHierarchyActiveChanged(active);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)New(type);
            c.m_gameObject = this;
            m_components.Add(c);
            if (m_isTemplate) return c;
            c.OnAddedInternal();
            if (c is MonoBehaviour mb)
            {
                MonoBehaviour.s_all.Add(mb);
                if (activeInHierarchy && !EngineHost.s_building) mb.Activate();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => m_components.Find(c => type.IsInstanceOfType(c));

        public T GetComponent<T>() => (T)(object)m_components.Find(c => c is T);

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            bool active = true;
            for (Transform t = m_transform; t != null; t = t.parent) active &= t.gameObject.m_activeSelf;
            if (active || includeInactive) Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            foreach (Component c in m_components)
                if (c is T t) found.Add(t);
            foreach (Transform child in m_transform.m_children)
                if (includeInactive || child.gameObject.m_activeSelf) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>
        /// This stub searches inactive objects on the way up as well, while Unity's
        /// GetComponentInParent without includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!MonoBehaviour.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_transform; t != null; t = t.parent) any |= MonoBehaviour.Send(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active scene objects, skipping those passed to Destroy.</summary>
        static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in s_scene.ToArray())
                if (!go.Gone && go.activeInHierarchy) yield return go;
        }

        /// <summary>An active object by name, or by a path "a/b/c" (a leading '/' anchors it at a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Live())
            {
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives null in this stub, the same as a tag that no live object
        /// carries, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Live())
                if (go.tag == tag) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => new List<GameObject>(Live()).FindAll(go => go.tag == tag).ToArray();

        /// <summary>Runs OnDisable/OnDestroy on the subtree, then marks it destroyed and takes it out of the scene.</summary>
        internal void DestroyTree()
        {
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb) mb.OnDestroying();
            m_transform.SetParent(null, false);
            foreach (Component c in m_components) c.m_destroyed = true;
            m_destroyed = true;
            s_scene.Remove(this);
        }

        /// <summary>The copy behind Instantiate: the tree with its components, references inside it remapped.</summary>
        internal static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneShape(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is MonoBehaviour src)
                {
                    CopyFields(src, pair.Value, typeof(MonoBehaviour), true, map);
                    ((MonoBehaviour)pair.Value).m_enabled = src.m_enabled;
                }
                else if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Component), false, map);
            }
            root.name = original.name + "(Clone)";
            Transform rt = root.m_transform, ot = original.m_transform;
            rt.localPosition = position ?? ot.position;
            rt.localRotation = rotation ?? ot.rotation;
            rt.localScale = ot.localScale;
            root.OnCloned();
            if (root.activeInHierarchy && !EngineHost.s_building) root.OnHierarchyActiveChanged(true);
            return root;
        }

        static GameObject CloneShape(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name, false) { tag = original.tag, layer = original.layer, m_activeSelf = original.m_activeSelf };
            map[original] = go;
            map[original.m_transform] = go.m_transform;
            go.m_transform.localPosition = original.m_transform.localPosition;
            go.m_transform.localRotation = original.m_transform.localRotation;
            go.m_transform.localScale = original.m_transform.localScale;
            foreach (Component c in original.m_components)
            {
                if (c is Transform) continue;
                Component copy = (Component)New(c.GetType());
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.m_transform.m_children)
                CloneShape(child.gameObject, map).m_transform.SetParent(go.m_transform, false);
            return go;
        }

        void OnCloned()
        {
            foreach (Component c in m_components)
            {
                c.OnAddedInternal();
                if (c is MonoBehaviour mb) MonoBehaviour.s_all.Add(mb);
            }
            foreach (Transform child in m_transform.m_children) child.gameObject.OnCloned();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
