// Stand-in for Unity's engine: the player loop. One frame a call, a fixed time step, the life cycle,
// coroutines, Invoke, deferred Destroy and level loads; the start and the tests run it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Task> requests = new List<Task>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        /// <summary>Runs an action at the start of the next frame (the Java side's answers come this way).</summary>
        public static void Post(Action action)
        {
            lock (posted)
            {
                posted.Add(action);
            }
        }

        internal static void TrackRequest(Task task)
        {
            lock (requests)
            {
                requests.Add(task);
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.step));
            for (int i = 0; i < frames && !Application.quitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // A request under way finishes (or fails) before the frame runs, so game time never races it.
            Task[] pending;
            lock (requests)
            {
                pending = requests.ToArray();
                requests.Clear();
            }
            foreach (Task t in pending)
            {
                try
                {
                    t.Wait(TimeSpan.FromSeconds(60));
                }
                catch (AggregateException)
                {
                }
            }

            Action[] actions;
            lock (posted)
            {
                actions = posted.ToArray();
                posted.Clear();
            }
            foreach (Action a in actions)
            {
                Guard(a);
            }

            Time.Advance();
            System.Timers.Timer.Advance(Time.deltaTime);

            // No FixedUpdate, OnGUI or rendering step runs here, unlike Unity, which calls
            // FixedUpdate at its fixed time step and draws each frame.
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.Running)
                {
                    b.started = true;
                    Messages.Invoke(b, "Start", null, false);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.Running)
                {
                    Messages.Invoke(b, "Update", null, false);
                }
            }
            RunInvokes();
            StepCoroutines();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.Running)
                {
                    Messages.Invoke(b, "LateUpdate", null, false);
                }
            }
            RunDestroys();
            Input.EndFrame();
            Application.LoadPendingLevel();
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.LiveObjects())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.ComponentList)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        /// <summary>Clears the world: every object, coroutine, invoke and message; time starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.LiveObjects())
            {
                if (g.transform.parent == null)
                {
                    g.DestroyTree();
                }
            }
            GameObject.ForgetAll();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            lock (posted)
            {
                posted.Clear();
            }
            lock (requests)
            {
                requests.Clear();
            }
            Time.ResetClock();
            Application.ResetState();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            List<(Object, float)> due = destroys.FindAll(d => d.time <= Time.time);
            destroys.RemoveAll(d => d.time <= Time.time);
            foreach ((Object target, float time) d in due)
            {
                Object.DestroyNow(d.target);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.due > Time.time + 0.0001f || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    invokes.Remove(e);
                }
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.owner.gameObject.activeInHierarchy)
                {
                    Messages.Invoke(e.owner, e.method, null, false);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            // An inactive or destroyed owner gives a finished coroutine with no message; Unity
            // logs an error when a coroutine is started on an inactive game object.
            if (routine == null || owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object current = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            c.waitFor = current;
            if (current is WaitForSeconds)
            {
                c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
            }
            else if (current is IEnumerator)
            {
                c.waitFor = StartCoroutine(c.owner, (IEnumerator)current, null);
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is WaitForSeconds)
            {
                return Time.time >= c.resumeTime - 0.0001f;
            }
            if (w is WWW)
            {
                return ((WWW)w).isDone;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            // A yield value of any other type resumes on a later frame, so a WaitForEndOfFrame, if
            // yielded, waits a whole frame here; Unity resumes it at the end of the same frame.
            return Time.frameCount > c.yieldFrame;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c) || !Ready(c))
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                Advance(c);
            }
        }
    }

    public static class Time
    {
        internal static float step = 1f / 60f;
        static float timeValue;
        static float realtime;
        static int frames;

        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return step * timeScale; }
        }

        public static float time
        {
            get { return timeValue; }
        }

        public static float realtimeSinceStartup
        {
            get { return realtime; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void Advance()
        {
            // Each frame lasts exactly one step, 1/targetFrameRate seconds or 1/60 without a
            // target, in both game and real time; Unity measures deltaTime and
            // realtimeSinceStartup from the real clock.
            step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            frames++;
            timeValue += deltaTime;
            realtime += step;
        }

        internal static void ResetClock()
        {
            timeValue = 0f;
            realtime = 0f;
            frames = 0;
            timeScale = 1f;
        }
    }
}
