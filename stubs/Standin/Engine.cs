// Stand-in for the Unity engine: the driver that the start program and the tests use in place of
// the Unity player (scenes, boot, frames of 1/30 s, taps, pause, the screen dump, the log).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Standin
{
    public static class Engine
    {
        /// <summary>Debug.Log lines (errors prefixed "Error: ") and the stand-ins' records.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Adds (or replaces) a scene; the first registered one is the one Boot loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            for (int i = 0; i < Runtime.Scenes.Count; i++)
            {
                if (Runtime.Scenes[i].Key == name)
                {
                    Runtime.Scenes[i] = new KeyValuePair<string, Action>(name, build);
                    return;
                }
            }
            Runtime.Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Reset, then build the first registered scene (Awake/OnEnable run; Start on the first frame).</summary>
        public static void Boot()
        {
            if (Runtime.Scenes.Count == 0)
            {
                throw new InvalidOperationException("Engine.Boot: no scene registered");
            }
            Reset();
            Runtime.LoadSceneNow(Runtime.Scenes[0].Key);
            Runtime.FlushDestroys();
        }

        /// <summary>Drops every object, coroutine and pending request, time 0, empty log; PlayerPrefs re-read.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Log.Clear();
            if (Hooks.Resetting != null)
            {
                Hooks.Resetting();
            }
        }

        /// <summary>One frame: Start, Update, coroutines, tweens, a scene load, the destroy flush.</summary>
        public static void Frame()
        {
            Runtime.Frame();
        }

        /// <summary>Frames of 1/30 s covering the seconds (rounded up).</summary>
        public static void Run(float seconds)
        {
            long frames = (long)Math.Ceiling(seconds * Runtime.FramesPerSecond - 1e-4);
            for (long i = 0; i < frames; i++)
            {
                Runtime.Frame();
            }
        }

        /// <summary>Taps the active object found by name or path; false (with the reason logged) when it can't.</summary>
        public static bool Tap(string nameOrPath)
        {
            GameObject target = Runtime.Find(nameOrPath);
            if ((object)target == null)
            {
                return Refuse("tap: no active object '" + nameOrPath + "'");
            }
            ITappable tappable = null;
            foreach (Component component in target.m_components.ToArray())
            {
                if (component is ITappable)
                {
                    tappable = (ITappable)component;
                    break;
                }
            }
            if (tappable == null)
            {
                return Refuse("tap: '" + nameOrPath + "' has nothing to tap");
            }
            bool tapped = false;
            try
            {
                tapped = tappable.Tap();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                tapped = true;
            }
            Runtime.EndOfFrame();
            return tapped || Refuse("tap: '" + nameOrPath + "' is not interactable");
        }

        /// <summary>Sends OnApplicationPause(paused) to every MonoBehaviour on an active object.</summary>
        public static void Pause(bool paused)
        {
            Runtime.SendPause(paused);
            Runtime.EndOfFrame();
        }

        /// <summary>
        /// The screen: each active object on a line, indented two spaces a level, with the dump info
        /// of its enabled IDumpable components. Only the subtree at path when one is given.
        /// </summary>
        public static string Dump(string path = null)
        {
            StringBuilder text = new StringBuilder();
            if (path == null)
            {
                foreach (Transform root in Runtime.RootTransforms.ToArray())
                {
                    DumpObject(root.m_gameObject, 0, text);
                }
                return text.ToString();
            }
            GameObject target = Runtime.Find(path);
            if ((object)target == null)
            {
                return "no active object '" + path + "'\n";
            }
            DumpObject(target, 0, text);
            return text.ToString();
        }

        /// <summary>A blank placeholder object in the scene (for scene art such as "Loading").</summary>
        public static GameObject CreatePlaceholder(string name)
        {
            return Prefabs.Create(name, null, false);
        }

        /// <summary>Input.GetAxis("Mouse ScrollWheel") gives delta during the next frame only.</summary>
        public static void SetMouseWheel(float delta)
        {
            Runtime.NextMouseWheel = delta;
        }

        /// <summary>Prints the line and keeps it in the log; detail (a stack trace) goes to stderr.</summary>
        internal static void Record(string line, string detail = null)
        {
            Console.WriteLine(line);
            Log.Add(line);
            if (detail != null)
            {
                Console.Error.WriteLine(detail);
            }
        }

        private static bool Refuse(string reason)
        {
            Record(reason);
            return false;
        }

        private static void DumpObject(GameObject go, int depth, StringBuilder text)
        {
            if (!go.m_activeSelf || !go.IsAlive)
            {
                return;
            }
            text.Append(' ', depth * 2).Append(go.m_name);
            foreach (Component component in go.m_components)
            {
                IDumpable dumpable = component as IDumpable;
                Behaviour behaviour = component as Behaviour;
                if (dumpable != null && ((object)behaviour == null || behaviour.m_enabled) && !string.IsNullOrEmpty(dumpable.DumpInfo))
                {
                    text.Append(' ').Append(dumpable.DumpInfo);
                }
            }
            text.Append('\n');
            foreach (Transform child in go.m_transform.m_children)
            {
                DumpObject(child.m_gameObject, depth + 1, text);
            }
        }
    }
}
