// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool isAsset;
        internal bool dontDestroy;

        public GameObject(string name) : this(name, false)
        {
        }

        // An asset (a prefab loaded from Resources) is inert: no life cycle until it is instantiated.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_Transform = new Transform { m_GameObject = this };
            components.Add(m_Transform);
            if (!asset)
            {
                EngineCore.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        /// <summary>Activating wakes (first time) and enables the scripts below; deactivating disables them.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineCore.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components named by [RequireComponent] first, as Unity does.</summary>
        public Component AddComponent(Type componentType)
        {
            return EngineCore.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>Depth first over this object and its children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            return activeInHierarchy ? FindInChildren<T>(this) : default;
        }

        private static T FindInChildren<T>(GameObject go)
        {
            if (!go.m_ActiveSelf)
            {
                return default;
            }
            T own = go.GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                T found = FindInChildren<T>(child.m_GameObject);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Calls the named method (with the value, or without arguments) on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // This stub calls the method even when the object is inactive, but Unity sends no
            // messages to inactive objects.
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb))
                {
                    continue;
                }
                MethodInfo method = EngineCore.FindMethod(mb.GetType(), methodName, 1) ?? EngineCore.FindMethod(mb.GetType(), methodName, 0);
                if (method != null)
                {
                    received = true;
                    EngineCore.Invoke(mb, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
