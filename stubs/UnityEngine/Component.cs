// Stands in for UnityEngine.Component: a part of a GameObject; forwards lookups and messages to it.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;

        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        internal override bool Gone => base.Gone || m_gameObject.Gone;

        /// <summary>Called when the component is added to a scene object, or copied by Instantiate.</summary>
        internal virtual void OnAddedInternal() { }

        internal void DestroyComponent()
        {
            if (this is MonoBehaviour mb) mb.OnDestroying();
            m_gameObject.m_components.Remove(this);
            m_destroyed = true;
        }

        public AudioSource audio => m_gameObject.audio;
        public Rigidbody rigidbody => m_gameObject.rigidbody;
        public Renderer renderer => m_gameObject.renderer;
        public ParticleEmitter particleEmitter => m_gameObject.particleEmitter;
        public Camera camera => m_gameObject.GetComponent<Camera>();
        public Collider collider => m_gameObject.GetComponent<Collider>();

        /// <summary>
        /// An undefined tag simply compares unequal here, while Unity logs an error for a tag the
        /// project does not define.
        /// </summary>
        public bool CompareTag(string t) => m_gameObject.tag == t;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_gameObject.SendMessage(methodName, value, options);

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_gameObject.SendMessageUpwards(methodName, value, options);
    }
}
