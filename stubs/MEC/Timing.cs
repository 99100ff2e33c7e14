// Stand-in for More Effective Coroutines' Timing and CoroutineHandle (library not available here): IEnumerator<float> coroutines advanced on Host.Ticking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal readonly int id;

        internal CoroutineHandle(int id)
        {
            this.id = id;
        }
    }

    // A coroutine yields the LocalTime at which it wants to go on: 0f (or any time already
    // reached) means the next frame, Timing.WaitForSeconds(t) means t seconds of scaled time later.
    public class Timing : MonoBehaviour
    {
        private sealed class Routine
        {
            public int id;
            public IEnumerator<float> enumerator;
            public string tag;
            public float resumeAt;
            public bool paused;
            public bool done;
            public int lastFrame;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        private static int nextId;
        private static int frame;
        private static bool ticking;

        static Timing()
        {
            Host.Ticking += Tick;
            Host.Resetting += Clear;
        }

        // Scaled seconds counted by the loop since the start (or the last host reset).
        public static float LocalTime { get; private set; }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, null);
        }

        // Runs the coroutine at once up to its first yield.
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            if (coroutine == null)
            {
                return default(CoroutineHandle);
            }
            Routine routine = new Routine { id = ++nextId, enumerator = coroutine, tag = tag };
            routines.Add(routine);
            Step(routine);
            return new CoroutineHandle(routine.id);
        }

        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime))
            {
                waitTime = 0f;
            }
            return LocalTime + waitTime;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            Routine routine = Find(handle);
            if (routine == null)
            {
                return 0;
            }
            routine.done = true;
            return 1;
        }

        public static int KillCoroutines(string tag)
        {
            int count = 0;
            foreach (Routine routine in routines)
            {
                if (!routine.done && tag != null && routine.tag == tag)
                {
                    routine.done = true;
                    count++;
                }
            }
            return count;
        }

        // A paused coroutine keeps its resume time: seconds it waits for still pass while paused.
        public static int PauseCoroutines(CoroutineHandle handle)
        {
            Routine routine = Find(handle);
            if (routine == null)
            {
                return 0;
            }
            routine.paused = true;
            return 1;
        }

        public static int ResumeCoroutines(CoroutineHandle handle)
        {
            Routine routine = Find(handle);
            if (routine == null)
            {
                return 0;
            }
            routine.paused = false;
            return 1;
        }

        private static Routine Find(CoroutineHandle handle)
        {
            foreach (Routine routine in routines)
            {
                if (routine.id == handle.id && !routine.done)
                {
                    return routine;
                }
            }
            return null;
        }

        // An exception ends the coroutine and is logged, as Unity does for its own coroutines.
        private static void Step(Routine routine)
        {
            // A coroutine steps at most once a frame; one started outside the loop counts as
            // started in the frame to come.
            routine.lastFrame = ticking ? frame : frame + 1;
            bool more;
            try
            {
                more = routine.enumerator.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                routine.done = true;
                return;
            }
            routine.resumeAt = routine.enumerator.Current;
        }

        private static void Tick()
        {
            frame++;
            LocalTime += Time.deltaTime;
            ticking = true;
            try
            {
                foreach (Routine routine in routines.ToArray())
                {
                    if (!routine.done && !routine.paused && routine.lastFrame < frame && routine.resumeAt <= LocalTime)
                    {
                        Step(routine);
                    }
                }
            }
            finally
            {
                ticking = false;
                routines.RemoveAll(r => r.done);
            }
        }

        private static void Clear()
        {
            routines.Clear();
            LocalTime = 0f;
        }
    }
}
