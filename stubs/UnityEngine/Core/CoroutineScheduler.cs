// Stand-in for Unity's coroutine scheduling. A routine runs at once to its first yield; then:
// null (or any other value) resumes next frame after Update, WaitForSeconds when scaled Time.time reaches the
// end, a yielded Coroutine when it has finished, WaitForEndOfFrame after LateUpdate, and a yielded IEnumerator
// (CustomYieldInstruction included) runs nested until it ends. A routine dies with its host's deactivation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
        private static int endOfFramePasses;

        internal static void Start(Coroutine coroutine)
        {
            running.Add(coroutine);
            Step(coroutine);
        }

        /// <summary>The pass after Update: resumes the routines whose wait is over.</summary>
        internal static void ResumeAfterUpdate()
        {
            int count = running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = running[i];
                if (c.done || c.waitingFor == EndOfFrame)
                {
                    continue;
                }
                if (!HostAlive(c))
                {
                    c.Stop();
                    continue;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        /// <summary>The pass after LateUpdate: resumes the routines that yielded WaitForEndOfFrame before it.</summary>
        internal static void ResumeAtEndOfFrame()
        {
            int pass = endOfFramePasses++;
            int count = running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = running[i];
                if (!c.done && c.waitingFor == EndOfFrame && c.endOfFramePass == pass)
                {
                    if (HostAlive(c))
                    {
                        Step(c);
                    }
                    else
                    {
                        c.Stop();
                    }
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Reset()
        {
            foreach (Coroutine c in running)
            {
                c.Stop();
            }
            running.Clear();
            endOfFramePasses = 0;
        }

        private static bool HostAlive(Coroutine c)
        {
            return !c.host.destroyed && c.host.gameObjectField.activeInHierarchy;
        }

        private static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.yieldFrame)
            {
                return false;
            }
            if (c.waitingFor is WaitForSeconds)
            {
                return Time.timeAsDouble >= c.resumeTime;
            }
            if (c.waitingFor is Coroutine other)
            {
                return other.done;
            }
            return true;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine c)
        {
            IEnumerator pushedNow = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    if (top == pushedNow)
                    {
                        // A nested routine that ended without waiting still costs its parent a frame.
                        Wait(c, null);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    pushedNow = nested;
                    continue;
                }
                Wait(c, yielded);
                return;
            }
        }

        private static void Wait(Coroutine c, object yielded)
        {
            c.yieldFrame = Time.frameCount;
            c.waitingFor = yielded;
            if (yielded is WaitForEndOfFrame)
            {
                c.waitingFor = EndOfFrame;
                c.endOfFramePass = endOfFramePasses;
            }
            else if (yielded is WaitForSeconds seconds)
            {
                c.resumeTime = Time.timeAsDouble + seconds.seconds;
            }
        }
    }
}
