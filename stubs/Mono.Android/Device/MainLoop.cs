// The device's main thread: a single-threaded loop with its SynchronizationContext; posted and delayed work, awaited continuations, and a count of outstanding operations (async void work, HTTP requests, threads) so that "idle" means really idle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace AndroidDevice
{
    sealed class MainLoop
    {
        /// <summary>How long the loop waits, with nothing queued or outstanding, for stray work to arrive before it counts as idle.</summary>
        const int QuietMillis = 50;

        /// <summary>How long outstanding work may go without progress before the loop stops waiting for it.</summary>
        static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(double.TryParse(Environment.GetEnvironmentVariable("ANDROID_DEVICE_WAIT"), out var s) ? s : 30);

        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<(long Due, long Seq, Action Action)> delayed = new List<(long, long, Action)>();
        long now, seq;
        int outstanding;
        int mainThreadId = -1;

        public MainLoop()
        {
            Context = new LoopContext(this);
            HttpWatch.Install();
        }

        public SynchronizationContext Context { get; }

        public bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        public void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public void PostDelayed(Action action, long delayMillis)
        {
            lock (gate)
            {
                delayed.Add((now + Math.Max(0, delayMillis), seq++, action));
                Monitor.PulseAll(gate);
            }
        }

        public void Started()
        {
            lock (gate)
                outstanding++;
        }

        public void Completed()
        {
            lock (gate)
            {
                outstanding = Math.Max(0, outstanding - 1);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs queued work; with nothing queued it waits for outstanding work, then runs delayed work in time order (no real waiting); returns when all is quiet.</summary>
        public void RunUntilIdle()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            var sinceProgress = Stopwatch.StartNew();
            int delayedRuns = 0;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    if (queue.Count > 0)
                        next = queue.Dequeue();
                    else if (outstanding > 0)
                    {
                        if (sinceProgress.Elapsed > MaxWait)
                        {
                            Device.Print("! still waiting for " + outstanding + " operation(s); going on");
                            outstanding = 0;
                        }
                        else
                            Monitor.Wait(gate, 100);
                        continue;
                    }
                    else
                    {
                        Monitor.Wait(gate, QuietMillis);
                        if (queue.Count > 0 || outstanding > 0)
                            continue;
                        if (delayed.Count == 0 || delayedRuns >= 100)
                            return;
                        var first = delayed.OrderBy(d => d.Due).ThenBy(d => d.Seq).First();
                        delayed.Remove(first);
                        now = Math.Max(now, first.Due);
                        delayedRuns++;
                        next = first.Action;
                    }
                }
                Invoke(next);
                sinceProgress.Restart();
            }
        }

        /// <summary>Runs one piece of work on the main thread; an exception is what would crash the app on a phone, so it is printed.</summary>
        public void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Crash(e);
            }
        }

        static void Crash(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Device.Print("! crash: " + e.GetType().FullName + ": " + e.Message);
            foreach (var frame in (e.StackTrace ?? "").Split('\n').Take(6))
                Device.Print("!  " + frame.Trim());
        }

        sealed class LoopContext : SynchronizationContext
        {
            readonly MainLoop loop;

            public LoopContext(MainLoop loop)
            {
                this.loop = loop;
            }

            public override void Post(SendOrPostCallback d, object state) => loop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (loop.IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    loop.Post(() =>
                    {
                        try { d(state); }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }
            }

            public override void OperationStarted() => loop.Started();

            public override void OperationCompleted() => loop.Completed();

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Counts HTTP requests in flight (HttpClient and HttpWebRequest both report to this listener).</summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            static int installed;

            public static void Install()
            {
                if (Interlocked.Exchange(ref installed, 1) == 0)
                    DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Device.OperationStarted();
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Device.OperationCompleted();
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }
    }
}
