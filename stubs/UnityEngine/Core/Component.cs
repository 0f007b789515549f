// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and RequireComponent.
using System;
using System.Collections;
using Standin;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.m_transform; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        /// <summary>Turning a MonoBehaviour on or off on an active object sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if ((object)behaviour != null && behaviour.m_awoken && IsAlive && m_gameObject.activeInHierarchy)
                {
                    Runtime.Send(behaviour, value ? Message.OnEnable : Message.OnDisable);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        /// <summary>Runs the routine to its first yield now, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_done = true;
            }
        }
    }

    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
