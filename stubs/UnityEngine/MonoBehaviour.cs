// Part of the stand-in for the Unity engine: MonoBehaviour (a script component) with Invoke and
// coroutines. Both run on scaled game time (Time.time). Coroutines stop when their object is
// deactivated or destroyed; Invoke calls survive deactivation and stop only on destroy or CancelInvoke, as in Unity.
// `yield return null` (or any other value) resumes next frame, WaitForSeconds after its game seconds,
// a Coroutine or IEnumerator when that one has finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enableSent, started, pending;

        /// <summary>Calls the named method (whatever its access) after time game seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Invocations.list.Add(new Invocations.Call { owner = this, method = methodName, due = Time.After(time), seq = Invocations.seq++ });
        }

        /// <summary>Drops every Invoke still waiting on this behaviour.</summary>
        public void CancelInvoke() => Invocations.list.RemoveAll(c => ReferenceEquals(c.owner, this));

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        /// <summary>Starts the named IEnumerator method with the argument; StopCoroutine(methodName) stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = Host.Call(this, methodName, value, value != null) as IEnumerator;
            if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Coroutines.Start(this, r, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutines.list) if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true;
        }

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal object waitFor;
        internal double resumeAt;
        internal int steppedFrame;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> list = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner) || owner.go.isPrefab || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            list.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            object y = c.routine.Current;
            c.waitFor = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.After(w.seconds);
            else if (y is IEnumerator inner) c.waitFor = Start(c.owner, inner, null);
        }

        static bool Ready(Coroutine c)
        {
            if (c.steppedFrame == Time.frameCount) return false;
            if (c.waitFor is WaitForSeconds) return Time.Reached(c.resumeAt);
            if (c.waitFor is Coroutine inner) return inner.done;
            return true;
        }

        /// <summary>Resumes every waiting coroutine that is due (once a frame).</summary>
        internal static void Tick()
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = list[i];
                if (c.done) continue;
                if (Object.IsNull(c.owner)) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            list.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in list) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }
    }

    internal static class Invocations
    {
        internal class Call { public MonoBehaviour owner; public string method; public double due; public long seq; }
        internal static readonly List<Call> list = new List<Call>();
        internal static long seq;

        /// <summary>Calls the due Invokes in time order; ones added meanwhile wait for the next frame.</summary>
        internal static void Tick()
        {
            var due = list.FindAll(c => Time.Reached(c.due));
            if (due.Count == 0) return;
            list.RemoveAll(c => Time.Reached(c.due));
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (Call c in due)
            {
                if (Object.IsNull(c.owner)) continue;
                if (Host.FindMethod(c.owner.GetType(), c.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
                else Host.Call(c.owner, c.method, null, false);
            }
        }
    }
}
