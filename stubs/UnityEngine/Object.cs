// Stand-in for the engine (UnityEngine), which is not rebuilt: the base of everything the engine
// owns, with its equality (a destroyed object equals null), instantiation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // While above zero, new objects and components wait to be woken (a clone being built).
        internal static int s_building;

        private string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_destroyed;
            bool bNull = (object)b == null || b.m_destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && m_destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// Clones the hierarchy with its components; references into the hierarchy point at the clones.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> map = Copy(original);
            ((GameObject)map[Root(original)]).RefreshLifecycle();
            return map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = Copy(original);
            GameObject root = (GameObject)map[Root(original)];
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.RefreshLifecycle();
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.s_toDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject)
            {
                ((GameObject)obj).DestroyNow();
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            }
            else if (obj != null)
            {
                obj.m_destroyed = true;
            }
        }

        // Keeps the object (a root of the scene) when a level loads.
        public static void DontDestroyOnLoad(Object target)
        {
            Root(target).m_keptOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.s_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_components.FindAll(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        private static GameObject Root(Object original)
        {
            // A component resolves to its own GameObject and is not walked up to the top of the
            // hierarchy. Any other Object, such as a Mesh or a Material, fails this cast with an
            // InvalidCastException in this stub, unlike Unity, whose Instantiate also clones such
            // assets.
            return original is GameObject ? (GameObject)original : ((Component)original).gameObject;
        }

        private static Dictionary<Object, Object> Copy(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject source = Root(original);
            s_building++;
            try
            {
                CopyObject(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                    }
                }
            }
            finally
            {
                s_building--;
            }
            map[source].name = source.name + "(Clone)";
            return map;
        }

        private static void CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.m_activeSelf = source.activeSelf;
            copy.transform.SetParentRaw(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyObject(child.gameObject, copy.transform, map);
            }
        }

        // Copies what the engine serializes: public and [SerializeField] fields, not static,
        // readonly or [NonSerialized] ones.
        private static void CopyFields(object source, object copy, Type type, Dictionary<Object, Object> map)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        field.SetValue(copy, CloneValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return array;
            }
            Type type = value == null ? null : value.GetType();
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CloneValue(item, map));
                }
                return list;
            }
            // The game's own [Serializable] classes are copied member by member, as the engine does.
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Any other reference, such as a dictionary or an instance of a class without
            // [Serializable], is given to the clone as the very instance the original holds. Unity
            // does not serialize such fields, so its clone keeps whatever the field initializer
            // produces.
            return value;
        }
    }
}
