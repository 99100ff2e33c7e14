// Stand-in for Unity's coroutine and Invoke schedulers and yield instructions (engine not available here): frame-stepped, on scaled time except WaitForSecondsRealtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Yielded as a nested enumerator: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                {
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < waitUntil - 1e-6f;
                if (!wait)
                {
                    waitUntil = -1f;
                }
                return wait;
            }
        }
    }

    /// <summary>
    /// Only isDone is modeled, and it changes only through its internal setter; Unity's
    /// AsyncOperation also reports progress, priority, allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Routine,
            Operation
        }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal AsyncOperation operation;
        internal int lastFrame;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && ReferenceEquals(co.routine, routine))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(running[i].owner, owner))
                {
                    Finish(running[i]);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running)
            {
                co.done = true;
            }
            running.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        // Steps the coroutine until it yields something that makes it wait.
        private static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is WaitForSeconds seconds)
                {
                    co.wait = Coroutine.Wait.Seconds;
                    co.resumeAt = Time.now + seconds.seconds;
                    return;
                }
                if (yielded is WaitForEndOfFrame)
                {
                    co.wait = Coroutine.Wait.EndOfFrame;
                    return;
                }
                if (yielded is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    co.wait = Coroutine.Wait.Routine;
                    co.waitFor = other;
                    return;
                }
                if (yielded is AsyncOperation op)
                {
                    co.wait = Coroutine.Wait.Operation;
                    co.operation = op;
                    return;
                }
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = Coroutine.Wait.Frame;
                return;
            }
        }

        internal static void RunFrame()
        {
            int frame = Time.frameCount;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.owner.destroyed)
                {
                    continue;
                }
                bool resume;
                switch (co.wait)
                {
                    case Coroutine.Wait.Seconds:
                        resume = co.lastFrame < frame && Time.now + 1e-6 >= co.resumeAt;
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        resume = false;
                        break;
                    case Coroutine.Wait.Routine:
                        resume = co.waitFor.done;
                        break;
                    case Coroutine.Wait.Operation:
                        resume = co.lastFrame < frame && co.operation.isDone;
                        break;
                    default:
                        resume = co.lastFrame < frame;
                        break;
                }
                if (resume)
                {
                    Advance(co);
                }
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && !co.owner.destroyed && co.wait == Coroutine.Wait.EndOfFrame)
                {
                    Advance(co);
                }
            }
        }
    }

    internal static class Invokes
    {
        private sealed class Timer
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal float rate;
            internal bool cancelled;
        }

        private static readonly List<Timer> timers = new List<Timer>();

        internal static void Add(MonoBehaviour target, string method, float time, float rate)
        {
            timers.Add(new Timer { target = target, method = method, due = Time.now + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            foreach (Timer t in timers)
            {
                if (ReferenceEquals(t.target, target) && (method == null || t.method == method))
                {
                    t.cancelled = true;
                }
            }
            timers.RemoveAll(t => t.cancelled);
        }

        internal static void Clear()
        {
            timers.Clear();
        }

        // Each due timer fires once per frame at most; timers added during this pass wait for the next frame.
        internal static void Run()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.cancelled)
                {
                    continue;
                }
                if (t.target.destroyed)
                {
                    t.cancelled = true;
                    continue;
                }
                if (Time.now + 1e-6 < t.due)
                {
                    continue;
                }
                // A rate of zero or less makes the call one-shot, which is how Invoke passes -1;
                // Unity's InvokeRepeating throws for a repeat rate that small instead of calling
                // once.
                if (t.rate > 0f)
                {
                    t.due += t.rate;
                }
                else
                {
                    t.cancelled = true;
                }
                MethodInfo m = Host.FindMethod(t.target.GetType(), t.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
                    continue;
                }
                object result = Host.Invoke(m, t.target, null);
                if (result is IEnumerator routine && !t.target.destroyed)
                {
                    t.target.StartCoroutine(routine);
                }
            }
            timers.RemoveAll(t => t.cancelled);
        }
    }
}
