// Stand-in for the Unity engine: UnityEngine.Object (identity, destroy, instantiate, find) and the
// inspector attributes.
using System;
using System.Collections.Generic;
using Standin;

namespace UnityEngine
{
    public class Object
    {
        internal string m_name;
        internal bool m_destroyed;
        internal readonly int m_generation = Runtime.Generation;

        /// <summary>False once destroyed (at the end of the frame) or after an engine reset.</summary>
        internal bool IsAlive
        {
            get { return !m_destroyed && m_generation == Runtime.Generation; }
        }

        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && (object)component.m_gameObject != null ? component.m_gameObject.m_name : m_name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && (object)component.m_gameObject != null)
                {
                    component.m_gameObject.m_name = value;
                }
                else
                {
                    m_name = value;
                }
            }
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || !x.IsAlive;
            bool yNull = ReferenceEquals(y, null) || !y.IsAlive;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (other != null && otherObject == null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region Static

        /// <summary>Destroys the object at the end of the frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            Runtime.RequestDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).m_gameObject;
            }
            if ((object)go != null)
            {
                // For a child this marks its root, unlike Unity, which only warns and keeps
                // nothing when the object is not a root.
                go.Root.m_dontDestroyOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Runtime.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Runtime.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Runtime.Instantiate(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Runtime.Instantiate(original, parent, position);
        }

        /// <summary>Active objects in the scene (not assets) of the type, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object obj in Runtime.FindObjects(typeof(T), false))
            {
                found.Add((T)obj);
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Runtime.FindObjects(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
