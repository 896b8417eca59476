// Stand-in for Mono.Android's Android.OS: Build, CountDownTimer, IBinder, Process, SystemClock, Vibrator.
using System;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Kitkat; } }
        }
    }

    public interface IBinder : IJavaObject { }

    /// <summary>Ticks and finishes on the UI thread, first tick right after Start, as Android's handler does.</summary>
    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long millisInFuture, interval;
        int generation;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            this.millisInFuture = millisInFuture;
            interval = countDownInterval;
        }

        public abstract void OnFinish();
        public abstract void OnTick(long millisUntilFinished);

        public void Cancel() { Interlocked.Increment(ref generation); }

        public CountDownTimer Start()
        {
            int gen = Interlocked.Increment(ref generation);
            long stopAt = Environment.TickCount64 + millisInFuture;
            Timer timer = null;
            timer = new Timer(_ => MainLooper.Post(() =>
            {
                if (gen != generation)
                {
                    timer.Dispose();
                    return;
                }
                long left = stopAt - Environment.TickCount64;
                if (left <= 0)
                {
                    timer.Dispose();
                    generation++;
                    OnFinish();
                    return;
                }
                OnTick(left);
                timer.Change(Math.Min(interval, left), Timeout.Infinite);
            }), null, Timeout.Infinite, Timeout.Infinite);
            timer.Change(0, Timeout.Infinite);
            return this;
        }
    }

    public static class Process
    {
        public static int MyPid() { return Environment.ProcessId; }

        /// <summary>Killing this process ends the app's activities and services (the test process itself lives on).</summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                Device.KillApp();
        }
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() { return Environment.TickCount64; }
    }

    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator() { }

        public static Vibrator FromContext(Context context)
        {
            return (Vibrator)context.GetSystemService(Context.VibratorService);
        }

        public void Vibrate(long[] pattern, int repeat)
        {
            HostPaths.Record("vibrate " + string.Join(",", pattern) + " repeat " + repeat);
        }
    }
}
