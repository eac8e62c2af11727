// Stand-in for the Unity engine (headless, draws nothing): scripts, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Start((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);

        Coroutine Start(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Stops only the coroutine that runs this same enumerator.</summary>
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);
        public void StopAllCoroutines() => Stop(c => true);

        void Stop(Func<Coroutine, bool> match)
        {
            foreach (var c in Engine.coroutines)
                if (c.owner == this && match(c)) c.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, endOfFrame;
        internal int dueFrame;
        internal double dueTime;

        /// <summary>
        /// null waits for the next frame, WaitForSeconds for its time to pass (and at least the
        /// next frame), WaitForEndOfFrame for the end of this frame.
        /// </summary>
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            object wait = routine.Current;
            endOfFrame = wait is WaitForEndOfFrame;
            dueFrame = Time.frameCount + (endOfFrame && !Engine.inEndOfFrame ? 0 : 1);
            dueTime = wait is WaitForSeconds w ? Engine.time + w.seconds - 1e-6 : 0;
        }

        internal bool Due(bool endOfFramePhase) =>
            !done && endOfFrame == endOfFramePhase && Time.frameCount >= dueFrame && Engine.time >= dueTime;
    }
}
