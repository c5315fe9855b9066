// Stand-in for the engine (UnityEngine), which is not rebuilt: a scene object with its components,
// its active state and the lookups the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects register with Engine on creation, get a Transform first, and push changes of
    /// active state down their hierarchy so that each component runs its lifecycle; destroying one
    /// removes its children first, then its components, with OnDestroy only for behaviours that had
    /// awoken.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        // Set on a hierarchy's root by Resources.Add: the hierarchy is then outside the scene.
        internal bool m_asset;
        // Set by DontDestroyOnLoad: Application.LoadLevel leaves the hierarchy in place.
        internal bool m_keptOnLoad;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? !m_asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                RefreshLifecycle();
            }
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            component.RefreshLifecycle();
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (m_activeSelf || includeInactive)
            {
                found.AddRange(m_components.OfType<T>());
                foreach (Transform child in transform)
                {
                    child.gameObject.CollectInChildren(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, whatever its access, on every component that has one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in m_components.ToArray())
            {
                Engine.Call(component, methodName, 1, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here; Unity also takes a path of names joined by '/',
            // which finds nothing here.
            return Engine.s_objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, whereas Unity throws a
            // UnityException.
            return Engine.s_objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        // Runs Awake, OnEnable and OnDisable where this hierarchy's active state asks for them.
        internal void RefreshLifecycle()
        {
            foreach (Component component in m_components.ToArray())
            {
                component.RefreshLifecycle();
            }
            foreach (Transform child in transform)
            {
                child.gameObject.RefreshLifecycle();
            }
        }

        internal void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component component in m_components.ToArray())
            {
                RemoveComponent(component);
            }
            transform.SetParentRaw(null);
            Engine.s_objects.Remove(this);
            m_destroyed = true;
        }

        internal void RemoveComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.m_destroying = true;
                behaviour.RefreshLifecycle();
                if (behaviour.m_awakeDone)
                {
                    Engine.Call(behaviour, "OnDestroy", 0, null);
                }
                Engine.StopCoroutines(behaviour);
            }
            if (!(component is Transform))
            {
                m_components.Remove(component);
            }
            component.m_destroyed = true;
        }
    }
}
