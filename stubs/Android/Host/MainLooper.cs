// Stand-in for Android's main looper (no Mono.Android counterpart in the used surface): one UI thread with a
// SynchronizationContext; lifecycle calls, taps, RunOnUiThread and await continuations started on it run on it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.Host
{
    internal static class MainLooper
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread thread;
        static readonly object gate = new object();

        sealed class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { MainLooper.Post(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state) { MainLooper.Invoke(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        internal static bool IsCurrent { get { return Thread.CurrentThread == thread; } }

        static void EnsureStarted()
        {
            lock (gate)
            {
                if (thread != null)
                    return;
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
            foreach (var a in queue.GetConsumingEnumerable())
            {
                try { a(); }
                catch (Exception e) { Crash(e); }
            }
        }

        /// <summary>An exception escaping a UI callback: logged, given to AndroidEnvironment's handlers and, when none
        /// handles it, to Java's default uncaught-exception handler (as Xamarin rethrows it into Java).</summary>
        internal static void Crash(Exception e)
        {
            Device.Emit("CRASH: " + e);
            try
            {
                if (!Android.Runtime.AndroidEnvironment.RaiseUnhandled(e))
                    Java.Lang.Thread.DefaultUncaughtExceptionHandler?.UncaughtException(null, Java.Lang.Throwable.FromException(e));
            }
            catch (Exception e2) { Device.Emit("CRASH in handler: " + e2.Message); }
        }

        internal static void Post(Action a)
        {
            EnsureStarted();
            queue.Add(a);
        }

        /// <summary>Runs on the UI thread and waits; exceptions come back to the caller.</summary>
        internal static void Invoke(Action a)
        {
            if (IsCurrent)
            {
                a();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { a(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
