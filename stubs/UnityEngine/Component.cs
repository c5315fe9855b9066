// Stand-in for the engine (UnityEngine), which is not rebuilt: components, behaviours and the
// scripts' base class with its lifecycle (Awake, OnEnable, OnDisable) and coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components pass lookups, names and messages to their GameObject, and a behaviour runs Awake
    /// once, then OnEnable or OnDisable as its enabled flag or its hierarchy's activity changes;
    /// disabling a behaviour alone leaves its coroutines running, as in Unity.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public Collider collider
        {
            get { return m_gameObject.collider; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// A message that no component answers passes silently here, whereas Unity's default
        /// RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            m_gameObject.SendMessage(methodName, value);
        }

        internal virtual void RefreshLifecycle()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    RefreshLifecycle();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awakeDone;
        internal bool m_enableDone;
        internal bool m_startDone;
        internal bool m_destroying;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        internal override void RefreshLifecycle()
        {
            if (s_building > 0 || m_destroyed)
            {
                return;
            }
            if (!m_awakeDone && gameObject.activeInHierarchy && !m_destroying)
            {
                m_awakeDone = true;
                Engine.Call(this, "Awake", 0, null);
            }
            bool running = m_awakeDone && isActiveAndEnabled && !m_destroying;
            if (running && !m_enableDone)
            {
                m_enableDone = true;
                Engine.Call(this, "OnEnable", 0, null);
            }
            else if (!running && m_enableDone)
            {
                m_enableDone = false;
                Engine.Call(this, "OnDisable", 0, null);
            }
            if (!gameObject.activeInHierarchy)
            {
                Engine.StopCoroutines(this);
            }
        }
    }
}
