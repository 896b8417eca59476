// The stand-in's driving class (no Mono.Android counterpart; the only API of the stand-in that Android does not offer):
// boots the app, starts activities, runs code on the UI thread, waits, taps dialog buttons and the back key, and
// reads the screen, the toasts and the notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class Device
    {
        static readonly List<string> toasts = new List<string>();
        static readonly List<string> notifications = new List<string>();
        static readonly object bootGate = new object();

        /// <summary>Each screen dump (on every activity resume and dialog or popup shown), "TOAST: text",
        /// "NOTIFICATION: title: text", "CRASH: ..." and other device events, as they happen.</summary>
        public static event Action<string> Log;

        internal static void Emit(string line)
        {
            try { Log?.Invoke(line); }
            catch (Exception) { }
        }

        internal static void ShowToast(string text)
        {
            lock (toasts)
                toasts.Add(text);
            Emit("TOAST: " + text);
        }

        internal static void PostNotification(string title, string text)
        {
            var line = title + ": " + text;
            lock (notifications)
                notifications.Add(line);
            Emit("NOTIFICATION: " + line);
        }

        /// <summary>Finds the [Application] class among the loaded app assemblies (and those the entry assembly references),
        /// creates it once and runs its OnCreate on the UI thread.</summary>
        public static void Boot()
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
                AppModel.Load(entry);
            foreach (var a in AppModel.Assemblies.ToArray())
                AppModel.Load(a);
            lock (bootGate)
            {
                if (Application.Current != null)
                    return;
                var type = AppModel.TypesWith<ApplicationAttribute>().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t));
                Run(() =>
                {
                    var app = type == null ? new Application() : SystemServer.Create<Application>(type);
                    Application.Current = app;
                    app.OnCreate();
                });
            }
        }

        public static void Boot(Assembly app)
        {
            AppModel.Load(app);
            Boot();
        }

        /// <summary>Starts the activity (as from the launcher) and returns it once its OnCreate/OnStart/OnResume ran.</summary>
        public static Activity Start(Type activityType, Intent intent = null)
        {
            intent = intent == null ? new Intent() : new Intent(intent);
            intent.ComponentType = activityType;
            return Start(intent);
        }

        public static Activity Start(Intent intent)
        {
            var activity = Run(() =>
            {
                var type = SystemServer.Resolve(intent);
                if (type == null)
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                return SystemServer.Launch(type, intent.AddFlags(ActivityFlags.NewTask), null, null, -1);
            });
            Run(() => { }); // let the posted layout and screen report run
            return activity;
        }

        public static Activity Current { get { return SystemServer.Top; } }

        /// <summary>The activity stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities { get { return SystemServer.Activities; } }

        /// <summary>Runs on the UI thread and waits; an exception comes back here.</summary>
        public static void Run(Action action) { MainLooper.Invoke(action); }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            MainLooper.Invoke(() => result = func());
            return result;
        }

        /// <summary>Checks the condition on the UI thread until it holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = Environment.TickCount64 + timeoutMs;
            while (true)
            {
                if (Run(condition))
                    return true;
                if (Environment.TickCount64 >= end)
                    return false;
                Thread.Sleep(25);
            }
        }

        public static bool WaitUntilNoActivity(int timeoutMs) { return WaitFor(() => SystemServer.Top == null && !SystemServer.LaunchPending, timeoutMs); }

        public static IReadOnlyList<string> Toasts { get { lock (toasts) return toasts.ToArray(); } }

        /// <summary>"title: text" of each notification posted, oldest first.</summary>
        public static IReadOnlyList<string> Notifications { get { lock (notifications) return notifications.ToArray(); } }

        /// <summary>The Dialog or PopupWindow on top of the current activity, or null.</summary>
        public static object TopDialog { get { return SystemServer.TopWindow?.Owner; } }

        /// <summary>Taps a button or list item of the top dialog or popup: by its text, "#idname", or which
        /// ("positive"/"negative" or the number) for an AlertDialog.</summary>
        public static void TapDialogButton(string textOrWhich)
        {
            Run(() =>
            {
                var w = SystemServer.TopWindow;
                if (w == null)
                    throw new InvalidOperationException("No dialog or popup is showing");
                if (w.Owner is Dialog d)
                {
                    foreach (var b in d.Buttons)
                        if (b.Key == textOrWhich)
                        {
                            d.Tap(b.Value);
                            return;
                        }
                    int which;
                    if (textOrWhich == "positive" || textOrWhich == "negative" || int.TryParse(textOrWhich, out which))
                    {
                        d.Tap(textOrWhich == "positive" ? AlertDialog.ButtonPositive : textOrWhich == "negative" ? AlertDialog.ButtonNegative : int.Parse(textOrWhich));
                        return;
                    }
                }
                SystemServer.LayoutTree(w.Root);
                var target = SystemServer.Walk(w.Root).FirstOrDefault(v => v.IsShown
                    && (textOrWhich.StartsWith("#") ? IdName(v) == textOrWhich.Substring(1) : (v as TextView)?.Text == textOrWhich));
                if (target == null)
                    throw new InvalidOperationException("No \"" + textOrWhich + "\" in the top " + w.Owner.GetType().Name + "\n" + DumpScreen());
                target.PerformClick();
            });
        }

        /// <summary>The back key: cancels a cancelable dialog or closes a popup on top, else goes to the activity
        /// (OnKeyDown, then OnBackPressed when the key was left to the activity).</summary>
        public static void Back()
        {
            Run(() =>
            {
                var w = SystemServer.TopWindow;
                if (w?.Owner is Dialog d)
                {
                    if (d.Cancelable)
                        d.Cancel();
                    return;
                }
                if (w?.Owner is PopupWindow p)
                {
                    p.Dismiss();
                    return;
                }
                var a = SystemServer.Top;
                if (a == null)
                    return;
                a.BackTracking = false;
                a.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
                if (a.BackTracking)
                {
                    a.BackTracking = false;
                    a.OnBackPressed();
                }
            });
        }

        /// <summary>A text picture of the screen: the current activity's visible views, then a dialog or popup on top.</summary>
        public static string Dump() { return Run(DumpScreen); }

        internal static string DumpScreen()
        {
            var sb = new StringBuilder();
            var a = SystemServer.Top;
            if (a == null)
                return "(no activity)";
            sb.Append("== ").Append(a.GetType().FullName).Append('\n');
            SystemServer.LayoutTree(a.Window.Content);
            DumpView(sb, a.Window.Content, 1);
            var w = SystemServer.TopWindow;
            if (w != null)
            {
                sb.Append("-- ").Append(w.Owner is Dialog d ? d.DumpHeader : "PopupWindow").Append('\n');
                SystemServer.LayoutTree(w.Root);
                DumpView(sb, w.Root, 1);
                if (w.Owner is Dialog dialog && dialog.Buttons.Any())
                    sb.Append("  buttons: ").Append(string.Join(" ", dialog.Buttons.Select(b => "[" + b.Key + "]"))).Append('\n');
            }
            return sb.ToString();
        }

        static string IdName(View v)
        {
            if (v.Id == View.NoId)
                return null;
            return AppModel.ResourceName("Id", v.Id) ?? v.IdName ?? v.Id.ToString();
        }

        static void DumpView(StringBuilder sb, View v, int depth, string prefix = null)
        {
            if (v.Visibility != ViewStates.Visible)
                return;
            var id = IdName(v);
            var text = v.DumpText;
            bool show = id != null || !string.IsNullOrEmpty(text) || prefix != null || v is AdapterView
                || !(v is ViewGroup) || v.GetType().Assembly != typeof(View).Assembly;
            if (show)
            {
                sb.Append(new string(' ', depth * 2)).Append(prefix).Append(v.GetType().Name);
                if (id != null)
                    sb.Append(" #").Append(id);
                if (!string.IsNullOrEmpty(text))
                    sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (!v.Enabled)
                    sb.Append(" [disabled]");
                if (v.Selected)
                    sb.Append(" [selected]");
                sb.Append('\n');
                depth++;
            }
            if (!(v is ViewGroup g))
                return;
            if (v is AdapterView list)
            {
                int h = list.Headers.Count, r = list.Rows.Count;
                for (int i = 0; i < g.Children.Count; i++)
                    DumpView(sb, g.Children[i], depth, i < h ? "header: " : i < h + r ? "row " + (i - h) + ": " : "footer: ");
                return;
            }
            foreach (var c in g.ShownChildren.ToArray())
                DumpView(sb, c, depth);
        }

        /// <summary>Finishes every activity, stops services, cancels alarms and forgets toasts, notifications and
        /// cached preferences (the Application and the data folder stay), for the next test in the same process.</summary>
        public static void Reset()
        {
            Run(() =>
            {
                SystemServer.FinishAll();
                ForgetSystemState();
            });
            Run(() => { });
            lock (toasts)
                toasts.Clear();
            lock (notifications)
                notifications.Clear();
        }

        static void ForgetSystemState()
        {
            lock (Context.Services)
            {
                (Context.Services.Values.OfType<AlarmManager>().FirstOrDefault())?.CancelAll();
                Context.Services.Clear();
            }
            PendingIntent.Forget();
            lock (SharedPreferences.Cache)
                SharedPreferences.Cache.Clear();
        }

        /// <summary>Process.KillProcess on the app's own process: everything ends without callbacks.</summary>
        internal static void KillApp()
        {
            SystemServer.Kill();
            ForgetSystemState();
            Emit("PROCESS KILLED");
        }
    }
}
