using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Multimedia
{
    /// <summary>
    /// Period timer on one background thread (no winmm). Ticks never overlap; with a
    /// SynchronizingObject each tick is posted to it, and a tick is skipped while the previous
    /// one is still queued or when it has no handle. Stop never waits, so it is safe inside Tick.
    /// </summary>
    public class Timer
    {
        private readonly object stateLock = new object();
        private readonly object tickLock = new object();
        private int generation;
        private bool running;
        private int pending;

        public Timer()
        {
            Period = 1;
            Mode = TimerMode.Periodic;
        }

        /// <summary>Milliseconds between ticks; a change applies from the next tick.</summary>
        public int Period { get; set; }

        /// <summary>Kept for callers; has no effect.</summary>
        public int Resolution { get; set; }

        public TimerMode Mode { get; set; }

        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            lock (stateLock)
            {
                if (running)
                    return;
                running = true;
                int gen = ++generation;
                new Thread(() => Run(gen)) { IsBackground = true, Name = "Multimedia.Timer" }.Start();
            }
        }

        public void Stop()
        {
            lock (stateLock)
            {
                running = false;
                generation++;
            }
        }

        private bool IsCurrent(int gen)
        {
            return Volatile.Read(ref generation) == gen;
        }

        private void Run(int gen)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long next = 0;
            while (IsCurrent(gen))
            {
                next += Math.Max(1, Period);
                long wait = next - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
                else if (wait < -1000)
                    next = clock.ElapsedMilliseconds; // far behind: drop the missed ticks
                if (!IsCurrent(gen))
                    return;

                ISynchronizeInvoke target = SynchronizingObject;
                if (target == null)
                {
                    try
                    {
                        Raise(gen);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                    }
                }
                else if (Interlocked.CompareExchange(ref pending, 1, 0) == 0)
                {
                    try
                    {
                        target.BeginInvoke((Action)(() => { pending = 0; Raise(gen); }), null);
                    }
                    catch (InvalidOperationException) // no handle yet, or disposed
                    {
                        pending = 0;
                    }
                }

                if (Mode == TimerMode.OneShot)
                {
                    lock (stateLock)
                    {
                        if (IsCurrent(gen))
                            running = false;
                    }
                    return;
                }
            }
        }

        private void Raise(int gen)
        {
            lock (tickLock)
            {
                EventHandler handler = Tick;
                if (IsCurrent(gen) && handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
