// Stand-in for the Unity engine: the coroutine scheduler behind MonoBehaviour.StartCoroutine (not a Unity name).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    public static partial class Engine
    {
        enum Phase { Fixed, Frame, EndOfFrame }

        static readonly object s_NextFrame = new object();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine up to its next yield and parks it on what it yielded.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                object current;
                try
                {
                    if (!co.m_Routine.MoveNext()) { Finish(co); return; }
                    current = co.m_Routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    var top = co;
                    while (top.m_Parent != null) top = top.m_Parent;
                    Stop(top);
                    return;
                }
                if (co.m_Done) return;
                co.m_WaitFrame = Frame;
                switch (current)
                {
                    case WaitForSeconds w:
                        co.m_Wait = w;
                        co.m_WaitUntil = s_Time + Exact(w.m_Seconds);
                        return;
                    case WaitForEndOfFrame _:
                    case WaitForFixedUpdate _:
                        co.m_Wait = current;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        co.m_Wait = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_Wait = op;
                        return;
                    case IEnumerator nested:
                        var child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested, m_Parent = co };
                        co.m_Child = child;
                        co.m_Wait = child;
                        s_Coroutines.Add(child);
                        Advance(child);
                        return;
                    default:
                        co.m_Wait = s_NextFrame;
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = null;
            if (co.m_Child != null) Stop(co.m_Child);
            foreach (var w in s_Coroutines.ToArray())
                if (!w.m_Done && w.m_Wait == co)
                {
                    w.m_Wait = null;
                    if (w.m_Child == co) w.m_Child = null;
                    Advance(w);
                }
        }

        static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Wait = null;
            if (co.m_Child != null) Stop(co.m_Child);
        }

        static void RunCoroutines(Phase phase)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                bool due;
                switch (co.m_Wait)
                {
                    case WaitForSeconds _: due = phase == Phase.Frame && co.m_WaitFrame < Frame && s_Time >= co.m_WaitUntil - 1e-7; break;
                    case WaitForEndOfFrame _: due = phase == Phase.EndOfFrame; break;
                    case WaitForFixedUpdate _: due = phase == Phase.Fixed; break;
                    case AsyncOperation op: due = phase == Phase.Frame && op.isDone; break;
                    default: due = co.m_Wait == s_NextFrame && phase == Phase.Frame && co.m_WaitFrame < Frame; break;
                }
                if (!due) continue;
                co.m_Wait = null;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co == null) return;
            var parent = co;
            while (parent.m_Parent != null) parent = parent.m_Parent;
            Stop(parent);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Owner == (object)owner && co.m_Routine == routine && co.m_Parent == null) StopCoroutine(owner, co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Owner == (object)owner && co.m_MethodName == methodName) StopCoroutine(owner, co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner) Stop(co);
        }
    }
}
