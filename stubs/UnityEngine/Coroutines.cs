// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and AsyncOperation (Unity engine), with the scheduler that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double resumeAt;
        internal object waitFor;
        internal List<Coroutine> waiters;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
    }

    internal static class Scheduler
    {
        private sealed class Timer
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal bool done;
        }

        internal static readonly List<Coroutine> Running = new List<Coroutine>();
        private static readonly List<Timer> timers = new List<Timer>();

        internal static void Reset()
        {
            Running.Clear();
            timers.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (Object.IsNull(owner) || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Running.Add(c);
            Step(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in Running)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            timers.Add(new Timer { target = target, method = method, due = Time.Now + delay });
        }

        private static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.waitFor = null;
            c.resumeAt = 0;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (c.done)
            {
                return;
            }
            if (!more)
            {
                c.done = true;
                foreach (Coroutine w in c.waiters ?? new List<Coroutine>())
                {
                    if (!w.done && ReferenceEquals(w.waitFor, c))
                    {
                        Step(w);
                    }
                }
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator nested)
            {
                y = Start(c.owner, nested);
            }
            if (y is WaitForSeconds w2)
            {
                c.resumeAt = Time.Now + w2.seconds;
            }
            else if (y is Coroutine child && !child.done)
            {
                c.waitFor = child;
                (child.waiters ??= new List<Coroutine>()).Add(c);
            }
            else if (y is AsyncOperation)
            {
                c.waitFor = y;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine c in Running.ToArray())
            {
                if (c.done || c.frame == Time.frameCount)
                {
                    continue;
                }
                if (c.waitFor is Coroutine child ? !child.done : c.waitFor is AsyncOperation op ? !op.isDone : Time.Now < c.resumeAt)
                {
                    continue;
                }
                Step(c);
            }
            Running.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.done || Time.Now < t.due)
                {
                    continue;
                }
                t.done = true;
                if (t.target.destroyed)
                {
                    continue;
                }
                System.Reflection.MethodInfo m = Engine.FindMethod(t.target.GetType(), t.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
                }
                else
                {
                    Engine.Invoke(t.target, m);
                }
            }
            timers.RemoveAll(t => t.done);
        }
    }
}
