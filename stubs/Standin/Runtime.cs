// Stand-in for the Unity engine: the player loop behind Standin.Engine (lifecycle messages,
// frames, deferred destroy, scene loads, instantiate, hierarchy search).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Standin
{
    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        Update,
        OnDisable,
        OnDestroy,
        OnApplicationPause
    }

    internal static partial class Runtime
    {
        /// <summary>
        /// Time advances by this fixed step every frame, and Now is the frame count divided by this
        /// rate. In Unity, frame time varies with the real frame rate.
        /// </summary>
        internal const int FramesPerSecond = 30;
        internal const float Step = 1f / FramesPerSecond;

        // Objects made before the last reset are dead (compare == null).
        internal static int Generation;
        internal static long FrameCount;
        internal static float MouseWheel;
        internal static float NextMouseWheel;
        internal static Camera MainCamera;
        internal static string ActiveScene;

        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Transform> RootTransforms = new List<Transform>();

        private static string s_sceneRequest;
        private static readonly List<Object> s_pendingDestroy = new List<Object>();
        private static List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_updates = new List<MonoBehaviour>();
        private static readonly Dictionary<Type, MethodInfo[]> s_messages = new Dictionary<Type, MethodInfo[]>();

        internal static double Now
        {
            get { return FrameCount / (double)FramesPerSecond; }
        }

        #region Reset and frames

        internal static void Reset()
        {
            Generation++;
            FrameCount = 0;
            MouseWheel = 0f;
            NextMouseWheel = 0f;
            MainCamera = null;
            ActiveScene = null;
            s_sceneRequest = null;
            RootTransforms.Clear();
            s_pendingDestroy.Clear();
            s_pendingStart.Clear();
            s_updates.Clear();
            s_coroutines.Clear();
            Resources.s_prefabs.Clear();
            PlayerPrefs.s_store = null;
            UnityEngine.Random.s_random = new System.Random(UnityEngine.Random.Seed);
            // Reachability is set to a fixed value here rather than measured, unlike Unity, which
            // reports the device's actual network state.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static void Frame()
        {
            FrameCount++;
            MouseWheel = NextMouseWheel;
            NextMouseWheel = 0f;

            RunStarts();
            RunUpdates();
            RunCoroutines();
            try
            {
                if (Hooks.TweenUpdate != null)
                {
                    Hooks.TweenUpdate(Step);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            EndOfFrame();
            MouseWheel = 0f;
        }

        /// <summary>A requested scene load, then the destroy flush.</summary>
        internal static void EndOfFrame()
        {
            if (s_sceneRequest != null)
            {
                LoadSceneNow(s_sceneRequest);
            }
            FlushDestroys();
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> pending = s_pendingStart;
            s_pendingStart = new List<MonoBehaviour>();
            List<MonoBehaviour> waiting = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in pending)
            {
                if (!behaviour.IsAlive || behaviour.m_started)
                {
                    continue;
                }
                if (behaviour.m_enabled && behaviour.m_gameObject.activeInHierarchy)
                {
                    behaviour.m_started = true;
                    Send(behaviour, Message.Start);
                }
                else
                {
                    waiting.Add(behaviour);
                }
            }
            waiting.AddRange(s_pendingStart);
            s_pendingStart = waiting;
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour behaviour in s_updates.ToArray())
            {
                if (behaviour.m_started && behaviour.m_enabled && behaviour.IsAlive && behaviour.m_gameObject.activeInHierarchy)
                {
                    Send(behaviour, Message.Update);
                }
            }
            s_updates.RemoveAll(b => !b.IsAlive);
        }

        #endregion

        #region Lifecycle

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return go.m_transform;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent: '" + type + "' is not a component type");
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if ((object)go.GetComponent(require.m_Type0) == null)
                {
                    AddComponent(go, require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = go;
            go.m_components.Add(component);
            if (go.m_isPlaceholder)
            {
                Prefabs.Wire(component);
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null && go.activeInHierarchy)
            {
                Wake(behaviour);
            }
            return component;
        }

        /// <summary>Awake the first time (and queue Start), then OnEnable when enabled.</summary>
        private static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                s_pendingStart.Add(behaviour);
                if (Messages(behaviour.GetType())[(int)Message.Update] != null)
                {
                    s_updates.Add(behaviour);
                }
                Send(behaviour, Message.Awake);
            }
            if (behaviour.m_enabled && behaviour.IsAlive && behaviour.m_gameObject.activeInHierarchy)
            {
                Send(behaviour, Message.OnEnable);
            }
        }

        /// <summary>Wakes every behaviour in the subtree that is now active.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if ((object)behaviour != null && behaviour.IsAlive && go.activeInHierarchy)
                    {
                        Wake(behaviour);
                    }
                }
            }
        }

        /// <summary>OnDisable and coroutine stop for the objects that were active and no longer are.</summary>
        internal static void Deactivate(List<GameObject> wasActive)
        {
            foreach (GameObject go in wasActive)
            {
                if (go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if ((object)behaviour != null && behaviour.IsAlive)
                    {
                        StopCoroutines(behaviour);
                        if (behaviour.m_awoken && behaviour.m_enabled)
                        {
                            Send(behaviour, Message.OnDisable);
                        }
                    }
                }
            }
        }

        internal static void ActiveStateChanged(GameObject go, List<GameObject> wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active && wasActive.Count == 0)
            {
                Activate(go);
            }
            else if (!active && wasActive.Count > 0)
            {
                Deactivate(wasActive);
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> active = new List<GameObject>();
            if (root.activeInHierarchy)
            {
                AddActive(root, active);
            }
            return active;
        }

        private static void AddActive(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    AddActive(child.m_gameObject, into);
                }
            }
        }

        /// <summary>The object and all its descendants, parents first.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            AddAll(root, all);
            return all;
        }

        private static void AddAll(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                AddAll(child.m_gameObject, into);
            }
        }

        internal static void Send(MonoBehaviour behaviour, Message message, params object[] args)
        {
            MethodInfo method = Messages(behaviour.GetType())[(int)message];
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, args.Length == 0 ? null : args);
                IEnumerator routine = result as IEnumerator;
                if (message == Message.Start && routine != null)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>The message methods of a type, private and inherited ones too (most derived wins).</summary>
        private static MethodInfo[] Messages(Type type)
        {
            MethodInfo[] methods;
            if (s_messages.TryGetValue(type, out methods))
            {
                return methods;
            }
            // Only the seven methods named in Message are looked up. A behaviour's LateUpdate,
            // FixedUpdate, collision and trigger callbacks, and Unity's other messages are never
            // called here.
            string[] names = Enum.GetNames(typeof(Message));
            methods = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                Type[] parameters = i == (int)Message.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && methods[i] == null; t = t.BaseType)
                {
                    methods[i] = t.GetMethod(names[i], BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
                }
            }
            s_messages[type] = methods;
            return methods;
        }

        internal static void SendPause(bool paused)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Object found in FindObjects(typeof(MonoBehaviour), false))
            {
                behaviours.Add((MonoBehaviour)found);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_awoken && behaviour.IsAlive && behaviour.m_gameObject.activeInHierarchy)
                {
                    Send(behaviour, Message.OnApplicationPause, paused);
                }
            }
        }

        #endregion

        #region Destroy and scenes

        internal static void RequestDestroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (!s_pendingDestroy.Contains(obj))
            {
                s_pendingDestroy.Add(obj);
            }
        }

        internal static void FlushDestroys()
        {
            for (int pass = 0; s_pendingDestroy.Count > 0 && pass < 100; pass++)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj.IsAlive)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                HashSet<GameObject> active = new HashSet<GameObject>(ActiveSubtree(go), ReferenceEqualityComparer.Instance);
                List<GameObject> all = Subtree(go);
                foreach (GameObject each in all)
                {
                    foreach (Component component in each.m_components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if ((object)behaviour != null && behaviour.IsAlive)
                        {
                            StopCoroutines(behaviour);
                            if (behaviour.m_awoken && behaviour.m_enabled && active.Contains(each))
                            {
                                Send(behaviour, Message.OnDisable);
                            }
                        }
                    }
                }
                foreach (GameObject each in all)
                {
                    foreach (Component component in each.m_components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if ((object)behaviour != null && behaviour.m_awoken && behaviour.IsAlive)
                        {
                            Send(behaviour, Message.OnDestroy);
                        }
                    }
                }
                go.m_transform.SiblingList().Remove(go.m_transform);
                foreach (GameObject each in all)
                {
                    each.m_destroyed = true;
                    foreach (Component component in each.m_components)
                    {
                        component.m_destroyed = true;
                    }
                }
                return;
            }
            Component single = obj as Component;
            if ((object)single != null)
            {
                MonoBehaviour behaviour = single as MonoBehaviour;
                if ((object)behaviour != null)
                {
                    StopCoroutines(behaviour);
                    if (behaviour.m_awoken && behaviour.m_enabled && single.m_gameObject.activeInHierarchy)
                    {
                        Send(behaviour, Message.OnDisable);
                    }
                    if (behaviour.m_awoken)
                    {
                        Send(behaviour, Message.OnDestroy);
                    }
                }
                single.m_gameObject.m_components.Remove(single);
            }
            obj.m_destroyed = true;
        }

        internal static void RequestSceneLoad(string name)
        {
            s_sceneRequest = name;
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the scene.</summary>
        internal static void LoadSceneNow(string name)
        {
            s_sceneRequest = null;
            Action build = null;
            foreach (KeyValuePair<string, Action> scene in Scenes)
            {
                if (scene.Key == name)
                {
                    build = scene.Value;
                }
            }
            if (build == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (Transform root in RootTransforms.ToArray())
            {
                if (!root.m_gameObject.m_dontDestroyOnLoad)
                {
                    DestroyNow(root.m_gameObject);
                }
            }
            ActiveScene = name;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #endregion

        #region Instantiate and find

        internal static Object Instantiate(Object original, Transform parent, Vector3? position)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
            {
                source = ((Component)original).m_gameObject;
            }
            // Only GameObjects and components are cloned here. Unity's Instantiate also clones
            // other objects, such as ScriptableObjects and materials.
            if ((object)source == null)
            {
                throw new NotSupportedException("Instantiate: only GameObjects and components are cloned here");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Prefabs.Clone(source, map);
            clone.m_name = source.m_name + "(Clone)";
            clone.m_transform.Attach(parent);
            if (position.HasValue)
            {
                clone.m_transform.position = position.Value;
            }
            Activate(clone);
            return map[original];
        }

        /// <summary>Active scene objects (or their components) of the type, in hierarchy order.</summary>
        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (Transform root in RootTransforms.ToArray())
            {
                if (FindIn(root.m_gameObject, type, firstOnly, found))
                {
                    break;
                }
            }
            return found;
        }

        private static bool FindIn(GameObject go, Type type, bool firstOnly, List<Object> found)
        {
            if (!go.m_activeSelf || !go.IsAlive)
            {
                return false;
            }
            if (type.IsInstanceOfType(go))
            {
                found.Add(go);
            }
            foreach (Component component in go.m_components)
            {
                if (type.IsInstanceOfType(component) && component.IsAlive)
                {
                    found.Add(component);
                }
            }
            if (firstOnly && found.Count > 0)
            {
                return true;
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (FindIn(child.m_gameObject, type, firstOnly, found))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The first active object named so, or whose path ends with "a/b/c" ("/a/b": from a root).</summary>
        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (Object obj in FindObjects(typeof(GameObject), false))
            {
                Transform t = ((GameObject)obj).m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && (object)t != null && t.m_gameObject.m_name == parts[i])
                {
                    t = t.m_parent;
                    i--;
                }
                if (i < 0 && (!rooted || (object)t == null))
                {
                    return (GameObject)obj;
                }
            }
            return null;
        }

        #endregion
    }
}
