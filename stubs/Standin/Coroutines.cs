// Stand-in for the Unity engine: the coroutine scheduler (yield null, WaitForSeconds in game
// time, WaitUntil, nested routines and coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Standin
{
    internal static partial class Runtime
    {
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            if (!owner.IsAlive || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_stack.Push(routine);
            s_coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_coroutines)
            {
                if ((object)coroutine.m_owner == owner)
                {
                    coroutine.m_done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (coroutine.m_done)
                {
                    continue;
                }
                if (!coroutine.m_owner.IsAlive || !coroutine.m_owner.m_gameObject.activeInHierarchy)
                {
                    coroutine.m_done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = IsReady(coroutine);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.m_done = true;
                    continue;
                }
                if (ready)
                {
                    Advance(coroutine);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        private static bool IsReady(Coroutine coroutine)
        {
            if (coroutine.m_waitFor != null)
            {
                return coroutine.m_waitFor.m_done;
            }
            if (coroutine.m_until != null)
            {
                return coroutine.m_until();
            }
            if (coroutine.m_resumeFrame > 0)
            {
                return FrameCount >= coroutine.m_resumeFrame;
            }
            return Now >= coroutine.m_resumeTime - 1e-5;
        }

        /// <summary>Runs the routine to its next wait; nested routines run at once.</summary>
        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.m_done)
            {
                IEnumerator top = coroutine.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.m_done = true;
                    return;
                }
                if (coroutine.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.m_stack.Pop();
                    coroutine.m_done = coroutine.m_stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                coroutine.m_waitFor = null;
                coroutine.m_until = null;
                coroutine.m_resumeFrame = 0;
                IEnumerator nested = yielded as IEnumerator;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                WaitUntil until = yielded as WaitUntil;
                Coroutine other = yielded as Coroutine;
                if (nested != null)
                {
                    coroutine.m_stack.Push(nested);
                    continue;
                }
                if (seconds != null)
                {
                    coroutine.m_resumeTime = Now + seconds.m_Seconds;
                }
                else if (until != null)
                {
                    coroutine.m_until = until.m_Predicate;
                    bool met;
                    try
                    {
                        met = until.m_Predicate();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        coroutine.m_done = true;
                        return;
                    }
                    if (met)
                    {
                        continue;
                    }
                }
                else if (other != null)
                {
                    if (other.m_done)
                    {
                        continue;
                    }
                    coroutine.m_waitFor = other;
                }
                else
                {
                    // Every other yielded value resumes on the next frame, while Unity resumes
                    // WaitForEndOfFrame later in the same frame and waits for an AsyncOperation to
                    // finish.
                    coroutine.m_resumeFrame = FrameCount + 1;
                }
                return;
            }
        }
    }
}
