// Stand-in for Unity's GameObject: components, activation, layer and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object in the world: a Transform plus the components added to it.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_KeepOnLoad;
        internal string m_PrefabPath;
        bool m_Active = true;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (template) m_Active = false;
            else Host.Objects.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        /// <summary>
        /// True when this object and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || m_Destroyed) return false;
                Transform parent = m_Transform.parent;
                return (object)parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Activates or deactivates the object; an object that becomes active in the hierarchy
        /// wakes its components (Awake once, then OnEnable).
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed || m_PrefabPath != null) return;
            bool before = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy != before) Host.ActiveChanged(this);
        }

        /// <summary>
        /// Adds a component, and first the ones its [RequireComponent] names if missing.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                foreach (var field in attribute.GetType().GetFields())
                {
                    object value = field.GetValue(attribute);
                    var required = value is Type ? new[] { (Type)value } : value as Type[];
                    if (required == null) continue;
                    foreach (Type t in required)
                    {
                        if (t != null && GetComponent(t) == null) AddComponent(t);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            // As Unity's serializer does, a behaviour's public text, array and list fields start empty, not null.
            if (component is MonoBehaviour)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (field.IsNotSerialized || field.GetValue(component) != null) continue;
                    Type t = field.FieldType;
                    if (t == typeof(string)) field.SetValue(component, "");
                    else if (t.IsArray) field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(t));
                }
            }
            m_Components.Add(component);
            Host.ComponentAdded(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return Cast<T>(GetComponent(typeof(T)));
        }

        /// <summary>
        /// Every component of the type (a class or an interface), in the order added.
        /// </summary>
        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), Cast<T>);
        }

        /// <summary>
        /// The first component of the type on this object or below it (depth first), looking at
        /// active objects only.
        /// </summary>
        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component found = GetComponent(type);
            if ((object)found != null) return found;
            foreach (Transform child in m_Transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren(type);
                if ((object)found != null) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return Cast<T>(GetComponentInChildren(typeof(T)));
        }

        /// <summary>
        /// Every component of the type on this object and below it, on active objects only.
        /// </summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            CollectInChildren(type, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T)), Cast<T>);
        }

        void CollectInChildren(Type type, List<Component> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.CollectInChildren(type, found);
            }
        }

        static T Cast<T>(Component c)
        {
            return (object)c == null ? default(T) : (T)(object)c;
        }

        /// <summary>
        /// The first active object with that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects)
            {
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
