// Stand-in for the Unity engine: GameObject (components, active state, Find).
using System;
using System.Collections.Generic;
using Standin;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal RectTransform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;            // a root that is an asset (prefab), not in the scene
        internal bool m_dontDestroyOnLoad;  // on roots
        internal bool m_isPlaceholder;      // missing art: GetComponent adds, fields get wired
        internal int m_placeholderDepth;

        public GameObject(string name) : this(name, null, false)
        {
        }

        /// <summary>A root in the scene, a root asset, or a child of parent.</summary>
        internal GameObject(string name, Transform parent, bool asset)
        {
            m_name = name;
            m_isAsset = asset;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if ((object)parent != null)
            {
                m_transform.Attach(parent);
            }
            else if (!asset)
            {
                Runtime.RootTransforms.Add(m_transform);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        /// <summary>Active itself and all its parents, and in the scene (assets are never active).</summary>
        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while (true)
                {
                    if (!go.m_activeSelf || !go.IsAlive)
                    {
                        return false;
                    }
                    Transform parent = go.m_transform.m_parent;
                    if ((object)parent == null)
                    {
                        return !go.m_isAsset;
                    }
                    go = parent.m_gameObject;
                }
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = m_transform;
                while ((object)t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t.m_gameObject;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            List<GameObject> wasActive = value ? null : Runtime.ActiveSubtree(this);
            m_activeSelf = value;
            if (value)
            {
                Runtime.Activate(this);
            }
            else
            {
                Runtime.Deactivate(wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Runtime.AddComponent(this, typeof(T));
        }

        /// <summary>The first component of the type; on a placeholder a missing one is added.</summary>
        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component) && !component.m_destroyed)
                {
                    return component;
                }
            }
            if (m_isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return Runtime.AddComponent(this, type);
            }
            return null;
        }

        /// <summary>An active object by name, or by path "a/b/c" ("/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            return Runtime.Find(name);
        }
    }
}
