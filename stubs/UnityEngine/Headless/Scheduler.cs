// Stand-in for Unity's coroutine and Invoke scheduling (headless player): resumes yields as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
    internal static class Scheduler
    {
        sealed class Timer { public MonoBehaviour owner; public string name; public float time; public float rate; public bool dead; }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();

        public static void Reset() { coroutines.Clear(); timers.Clear(); }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "?") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more || c.done)
            {
                c.done = true;
                foreach (Coroutine parent in coroutines.ToArray())   // a waiting parent goes on in the same frame
                    if (ReferenceEquals(parent.wait, c) && Alive(parent)) Advance(parent);
                return;
            }
            object y = c.routine.Current;
            c.wait = y;
            c.waitFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (y is IEnumerator e && !(y is CustomYieldInstruction)) c.wait = Start(c.owner, e, null);
        }

        static bool Alive(Coroutine c)
        {
            if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
            return !c.done;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return false;
            if (w is Coroutine other) return other.done;
            if (w is WaitForSeconds) return Time.time >= c.waitUntil && Time.frameCount > c.waitFrame;   // a zero wait too resumes next frame
            if (w is CustomYieldInstruction cy) { bool keep = true; try { keep = cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); keep = false; } return !keep; }
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.waitFrame;
        }

        // After Update: everything except WaitForEndOfFrame.
        public static void ResumeAfterUpdate()
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine c = coroutines[i];
                if (Alive(c) && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void ResumeEndOfFrame()
        {
            foreach (Coroutine c in coroutines.FindAll(c => c.wait is WaitForEndOfFrame))
                if (Alive(c) && c.wait is WaitForEndOfFrame) Advance(c);
            coroutines.RemoveAll(c => c.done);
        }

        public static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, owner) && match(c)) c.done = true;
        }

        public static void Invoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            timers.Add(new Timer { owner = owner, name = name, time = Time.time + delay, rate = rate });
        }

        public static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.dead) continue;
                if (!t.owner) { t.dead = true; continue; }
                if (Time.time < t.time) continue;
                if (t.rate > 0f) t.time += t.rate; else t.dead = true;
                MethodInfo m = Messages.Find(t.owner.GetType(), t.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                else Messages.Invoke(t.owner, m, null);
            }
            timers.RemoveAll(t => t.dead);
        }

        public static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Timer t in timers) if (ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) t.dead = true;
        }
    }
}
