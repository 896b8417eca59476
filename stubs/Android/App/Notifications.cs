// Stand-in for Mono.Android's Android.App notifications and alarms: NotificationManager records what it is asked to
// show; AlarmManager fires its PendingIntents by timer; PendingIntent sends its intent to an activity, service or
// broadcast as Android would.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.OS;

namespace Android.App
{
    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;

        public PendingIntent ContentIntent { get; set; }
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public Bitmap LargeIcon { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public long[] Vibrate { get; set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title)
            {
                n.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                n.Text = text;
                return this;
            }

            public Builder SetContentText(Java.Lang.ICharSequence text) { return SetContentText(text?.ToString()); }

            public Builder SetSmallIcon(int icon) { return this; }

            public Notification Build() { return n; }
        }
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<int, Notification> shown = new Dictionary<int, Notification>();

        NotificationManager() { }

        public static NotificationManager FromContext(Context context)
        {
            return (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        public void Notify(int id, Notification notification)
        {
            lock (shown)
                shown[id] = notification;
            // Only the title and text are passed on. The defaults, flags, sound, vibration, large
            // icon and content intent are ignored here.
            Device.PostNotification(notification.Title, notification.Text);
        }

        /// <summary>
        /// This only clears the stub's record; notifications already passed to
        /// Device.PostNotification are not withdrawn, whereas Android removes them.
        /// </summary>
        public void CancelAll()
        {
            lock (shown)
                shown.Clear();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
    }

    /// <summary>One instance per (kind, request code, target), so a later Get* finds (and updates) the same one.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        static readonly Dictionary<string, PendingIntent> all = new Dictionary<string, PendingIntent>();
        readonly char kind;
        Intent intent;

        PendingIntent(char kind, Intent intent)
        {
            this.kind = kind;
            this.intent = intent;
        }

        static PendingIntent Get(char kind, int requestCode, Intent intent)
        {
            // The key leaves out the intent's type and categories, which Android's
            // Intent.filterEquals also compares. The flags are ignored: a matching Get always
            // replaces the stored intent, as UpdateCurrent would.
            var key = kind + "|" + requestCode + "|" + intent.Action + "|" + intent.ComponentType?.FullName + "|" + intent.Data;
            lock (all)
            {
                PendingIntent p;
                if (all.TryGetValue(key, out p))
                    p.intent = new Intent(intent);
                else
                    all[key] = p = new PendingIntent(kind, new Intent(intent));
                return p;
            }
        }

        internal static void Forget() { lock (all) all.Clear(); }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('a', requestCode, intent); }
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('s', requestCode, intent); }
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('b', requestCode, intent); }

        public void Send()
        {
            var i = new Intent(intent);
            switch (kind)
            {
                case 'a': SystemServer.StartActivity(i.AddFlags(ActivityFlags.NewTask), null, null, -1); break;
                case 's': SystemServer.StartService(i); break;
                default: SystemServer.SendBroadcast(i); break;
            }
        }
    }

    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2,
    }

    public sealed class AlarmManager : Java.Lang.Object
    {
        readonly Dictionary<PendingIntent, Timer> alarms = new Dictionary<PendingIntent, Timer>();

        AlarmManager() { }

        public static AlarmManager FromContext(Context context)
        {
            return (AlarmManager)context.GetSystemService(Context.AlarmService);
        }

        /// <summary>Fires once at the time (SystemClock.ElapsedRealtime based); setting the same PendingIntent again replaces it.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // The alarm fires at the exact time here; Android may defer an alarm set by Set on
            // newer API levels.
            long delay = Math.Max(0, triggerAtMillis - SystemClock.ElapsedRealtime());
            lock (alarms)
            {
                Cancel(operation);
                Timer t = null;
                t = new Timer(_ =>
                {
                    lock (alarms)
                    {
                        Timer current;
                        if (!alarms.TryGetValue(operation, out current) || current != t)
                            return;
                        alarms.Remove(operation);
                    }
                    t.Dispose();
                    try { operation.Send(); }
                    catch (Exception e) { Device.Emit("ALARM failed: " + e.Message); }
                }, null, Timeout.Infinite, Timeout.Infinite);
                alarms[operation] = t;
                t.Change(delay, Timeout.Infinite);
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                Timer t;
                if (alarms.TryGetValue(operation, out t))
                {
                    alarms.Remove(operation);
                    t.Dispose();
                }
            }
        }

        internal void CancelAll()
        {
            lock (alarms)
            {
                foreach (var t in alarms.Values)
                    t.Dispose();
                alarms.Clear();
            }
        }
    }
}
