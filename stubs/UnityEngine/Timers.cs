// Stand-in for System.Timers (Timer, ElapsedEventHandler, ElapsedEventArgs) as the game's scripts use them:
// a timer counts the engine's game time, so its Elapsed comes in the frame where its interval ends and a
// typed `wait` carries it as it carries everything else. Game.csproj leaves the framework's own out.
using System.Collections.Generic;

namespace System.Timers
{
    public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);

    public class ElapsedEventArgs : EventArgs
    {
        public DateTime SignalTime { get; }

        internal ElapsedEventArgs(DateTime signalTime)
        {
            SignalTime = signalTime;
        }
    }

    public class Timer : IDisposable
    {
        static readonly List<Timer> running = new List<Timer>();

        bool enabled;
        double left;

        public Timer() : this(100)
        {
        }

        public Timer(double interval)
        {
            Interval = interval;
        }

        /// <summary>Milliseconds of game time.</summary>
        public double Interval { get; set; }
        public bool AutoReset { get; set; } = true;
        public event ElapsedEventHandler Elapsed;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                lock (running)
                {
                    if (value && !enabled)
                    {
                        left = Interval;
                        running.Add(this);
                    }
                    else if (!value)
                    {
                        running.Remove(this);
                    }
                    enabled = value;
                }
            }
        }

        public void Start()
        {
            Enabled = true;
        }

        public void Stop()
        {
            Enabled = false;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Counts a frame's game time off every running timer and raises those that are due.</summary>
        internal static void Advance(float seconds)
        {
            Timer[] timers;
            lock (running)
            {
                timers = running.ToArray();
            }
            foreach (Timer t in timers)
            {
                if (!t.enabled)
                {
                    continue;
                }
                t.left -= seconds * 1000.0;
                if (t.left > 0)
                {
                    continue;
                }
                if (t.AutoReset)
                {
                    t.left += t.Interval;
                }
                else
                {
                    t.Enabled = false;
                }
                ElapsedEventHandler handler = t.Elapsed;
                if (handler != null)
                {
                    UnityEngine.PlayerLoop.Guard(() => handler(t, new ElapsedEventArgs(DateTime.Now)));
                }
            }
        }
    }
}
