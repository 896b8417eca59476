// Stands in for Tencent Bugly's crash report SDK (Xamarin binding, Com.Tencent.Bugly.Crashreport),
// which is not served here. Reported exceptions are recorded in memory and written to stderr
// instead of being uploaded.
using System;
using System.Collections.Generic;

namespace Com.Tencent.Bugly.Crashreport
{
    public static class CrashReport
    {
        private static readonly List<Java.Lang.Throwable> _reported = new List<Java.Lang.Throwable>();

        /// <summary>
        /// Exceptions reported so far, oldest first.
        /// </summary>
        public static IReadOnlyList<Java.Lang.Throwable> Reported
        {
            get { lock (_reported) { return _reported.ToArray(); } }
        }

        public static void InitCrashReport(Android.Content.Context context, string appId, bool isDebug)
        {
        }

        public static void PostCatchedException(Java.Lang.Throwable throwable)
        {
            lock (_reported)
            {
                _reported.Add(throwable);
            }
            Console.Error.WriteLine("[Bugly] " + throwable);
        }
    }
}
