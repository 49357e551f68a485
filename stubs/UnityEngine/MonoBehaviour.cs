// Stands in for UnityEngine.Behaviour and MonoBehaviour: the script lifecycle by reflection, SendMessage, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                (this as MonoBehaviour)?.UpdateLive();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Every live behaviour on a scene object, in creation order.</summary>
        internal static readonly List<MonoBehaviour> s_all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal bool m_awoken, m_started, m_live, m_dying;

        public bool useGUILayout = true;

        /// <summary>
        /// The most derived method of that name, any visibility, base classes included, with that many
        /// parameters (-1: none or one, as SendMessage accepts).
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int arity)
        {
            if (s_methods.TryGetValue((type, name, arity), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && (arity < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == arity));
            return s_methods[(type, name, arity)] = found;
        }

        /// <summary>Calls a script callback by name if the class has it; exceptions are logged as Unity does.</summary>
        internal object Call(string name) => CallMethod(FindMethod(GetType(), name, 0), null);

        internal object CallMethod(MethodInfo m, object arg)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>SendMessage to every behaviour of an active object; false when none has the method.</summary>
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && FindMethod(mb.GetType(), name, -1) is MethodInfo m)
                {
                    any = true;
                    mb.CallMethod(m, arg);
                }
            return any;
        }

        /// <summary>Awake on first activation, then OnEnable if enabled.</summary>
        internal void Activate()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Call("Awake");
            }
            UpdateLive();
        }

        /// <summary>OnEnable/OnDisable when being awake, enabled, not destroyed and active changes as a whole.</summary>
        internal void UpdateLive()
        {
            bool live = m_awoken && m_enabled && !m_destroyed && !m_dying && gameObject.activeInHierarchy;
            if (live == m_live) return;
            m_live = live;
            Call(live ? "OnEnable" : "OnDisable");
        }

        /// <summary>Start, once, before the first Update; an IEnumerator Start runs as a coroutine.</summary>
        internal void RunStart()
        {
            m_started = true;
            if (Call("Start") is IEnumerator routine) StartCoroutine(routine);
        }

        internal void OnDestroying()
        {
            m_dying = true;
            UpdateLive();
            if (m_awoken) Call("OnDestroy");
            CoroutineRunner.StopAll(this);
            s_all.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);
    }
}
