// Stand-in for the Unity engine: prefabs without art. Placeholder objects get their serialized
// object fields filled with blank children, sprites and clips; Instantiate clones a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Standin
{
    internal static class Prefabs
    {
        // Placeholders nested deeper than this get no wiring (their fields stay null).
        private const int MaxDepth = 5;

        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, List<FieldInfo>> s_serialized = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Dictionary<Type, List<FieldInfo>> s_copied = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>A blank placeholder object: a scene root, an asset root (prefab), or a child.</summary>
        internal static GameObject Create(string name, Transform parent, bool asset)
        {
            GameObject go = new GameObject(name, parent, asset);
            go.m_isPlaceholder = true;
            go.m_placeholderDepth = (object)parent == null ? 0 : parent.m_gameObject.m_placeholderDepth + 1;
            return go;
        }

        #region Wiring

        /// <summary>Fills each null serialized UnityEngine.Object field (and null array slot) with a blank.</summary>
        internal static void Wire(Component component)
        {
            // Unity leaves an unassigned serialized reference null, but here each one on a
            // placeholder gets a blank sprite, clip, child object or child component.
            GameObject owner = component.m_gameObject;
            if (owner.m_placeholderDepth >= MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                Type type = field.FieldType;
                if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                {
                    Type element = type.GetElementType();
                    Array array = (Array)field.GetValue(component);
                    if (array == null)
                    {
                        array = Array.CreateInstance(element, 1);
                        array.SetValue(Blank(element, field.Name, owner), 0);
                        field.SetValue(component, array);
                        continue;
                    }
                    for (int i = 0; i < array.Length; i++)
                    {
                        if ((Object)array.GetValue(i) == null)
                        {
                            array.SetValue(Blank(element, field.Name + i, owner), i);
                        }
                    }
                }
                else if (typeof(Object).IsAssignableFrom(type) && (Object)field.GetValue(component) == null)
                {
                    field.SetValue(component, Blank(type, field.Name, owner));
                }
            }
        }

        private static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(Sprite))
            {
                return new Sprite(name);
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip(name);
            }
            if (type == typeof(GameObject))
            {
                return Create(name, owner.m_transform, false);
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour))
            {
                return Create(name, owner.m_transform, false).GetComponent(type);
            }
            return null;
        }

        /// <summary>Public or [SerializeField] instance fields, base class fields first.</summary>
        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (s_serialized.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            foreach (FieldInfo field in OwnFields(type))
            {
                if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                {
                    fields.Add(field);
                }
            }
            s_serialized[type] = fields;
            return fields;
        }

        /// <summary>Instance fields declared below the engine's own base classes, base class first.</summary>
        private static List<FieldInfo> OwnFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (!field.IsLiteral)
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        private static bool IsEngineBase(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(RectTransform);
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Clones the hierarchy as a detached asset root (no lifecycle yet): same names, active
        /// states, rect values and component types. map takes each source object to its copy.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = CloneObjects(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component original = pair.Key as Component;
                if ((object)original != null && !(original is Transform))
                {
                    CopyFields(original, (Component)pair.Value, map);
                }
            }
            return clone;
        }

        private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.m_name, parent, (object)parent == null);
            go.m_activeSelf = source.m_activeSelf;
            go.m_isPlaceholder = source.m_isPlaceholder;
            go.m_placeholderDepth = source.m_placeholderDepth;
            go.m_transform.CopyFrom(source.m_transform);
            map[source] = go;
            map[source.m_transform] = go.m_transform;
            foreach (Component component in source.m_components)
            {
                if (component is Transform || !component.IsAlive)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                CloneObjects(child.m_gameObject, go.m_transform, map);
            }
            return go;
        }

        /// <summary>
        /// Values, strings and object references (pointed into the clone when they point into the
        /// source) are copied; arrays and lists are copied element by element. Other references
        /// (events, dictionaries, delegates) keep what the clone's constructor made, as Unity does
        /// not copy runtime listeners or unserialized state.
        /// </summary>
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            Behaviour behaviour = source as Behaviour;
            if ((object)behaviour != null)
            {
                ((Behaviour)target).m_enabled = behaviour.m_enabled;
            }
            // CopiedFields also keeps private fields without [SerializeField] and [NonSerialized]
            // fields, so their values, strings, arrays and lists reach the clone. Unity's
            // Instantiate copies only serialized fields. A field holding a [Serializable] class
            // instance is not copied here and keeps what the constructor made, whereas Unity
            // copies its serialized contents.
            foreach (FieldInfo field in CopiedFields(source.GetType()))
            {
                object value = field.GetValue(source);
                Type type = field.FieldType;
                if (value == null)
                {
                    if (typeof(Object).IsAssignableFrom(type))
                    {
                        field.SetValue(target, null);
                    }
                }
                else if (value is Object)
                {
                    field.SetValue(target, Remap((Object)value, map));
                }
                else if (type.IsValueType || value is string)
                {
                    field.SetValue(target, value);
                }
                else if (value is Array)
                {
                    Array array = (Array)((Array)value).Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Remap(array.GetValue(i), map), i);
                    }
                    field.SetValue(target, array);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in (IList)value)
                    {
                        list.Add(Remap(item, map));
                    }
                    field.SetValue(target, list);
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object mapped;
            if ((object)obj != null && map.TryGetValue(obj, out mapped))
            {
                return mapped;
            }
            return value;
        }

        private static List<FieldInfo> CopiedFields(Type type)
        {
            List<FieldInfo> fields;
            if (!s_copied.TryGetValue(type, out fields))
            {
                fields = OwnFields(type);
                fields.RemoveAll(f => f.IsInitOnly);
                s_copied[type] = fields;
            }
            return fields;
        }

        #endregion
    }
}
