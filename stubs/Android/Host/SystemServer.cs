// Stand-in for Android's system side (ActivityManager, WindowManager; no Mono.Android counterpart): the activity stack
// and its lifecycle, started services, broadcast delivery and the dialog/popup windows above activities. Every
// lifecycle call runs on the UI thread (MainLooper).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    internal static class SystemServer
    {
        internal sealed class WindowRecord
        {
            internal object Owner; // Dialog or PopupWindow
            internal Activity Activity;
            internal View Root;
        }

        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<WindowRecord> windows = new List<WindowRecord>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;
        static int pendingLaunches;

        /// <summary>Activity launches posted and not yet run.</summary>
        internal static bool LaunchPending { get { return Volatile.Read(ref pendingLaunches) > 0; } }

        internal static Activity[] Activities { get { lock (stack) return stack.ToArray(); } }

        internal static Activity Top { get { lock (stack) return stack.LastOrDefault(); } }

        internal static Context AppContext
        {
            get
            {
                if (Application.Current == null)
                    Application.Current = new Application();
                return Application.Current;
            }
        }

        /// <summary>Makes an app class through its default constructor, else through its (IntPtr, JniHandleOwnership) one.</summary>
        internal static T Create<T>(Type type) where T : class
        {
            try
            {
                var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                    return (T)ctor.Invoke(null);
                ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                if (ctor == null)
                    throw new MissingMethodException(type.FullName + " has no default or (IntPtr, JniHandleOwnership) constructor");
                return (T)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static IEnumerable<IntentFilterAttribute> Filters(Type t) { return t.GetCustomAttributes<IntentFilterAttribute>(false); }

        static bool Matches(Type t, Intent intent)
        {
            if (intent.ComponentType != null)
                return intent.ComponentType == t;
            var scheme = intent.Data?.ToString();
            scheme = scheme != null && scheme.Contains(":") ? scheme.Substring(0, scheme.IndexOf(':')) : null;
            // Only the action and the scheme of Data are compared here; the filter's categories,
            // MIME types, hosts and paths are not, while Android matches an intent against all of
            // them.
            return intent.Action != null && Filters(t).Any(f => f.Actions.Contains(intent.Action) && (f.DataScheme == null || f.DataScheme == scheme));
        }

        // Activities

        /// <summary>Resolves the intent now (an unregistered class throws, as Android does) and launches on the UI thread.</summary>
        internal static void StartActivity(Intent intent, Activity caller, Fragment callerFragment, int requestCode)
        {
            var type = Resolve(intent);
            if (type == null && intent.Action == CameraCrop.Action && requestCode >= 0 && caller != null)
            {
                var cropped = CameraCrop.Run(intent);
                MainLooper.Post(() => DeliverResult(caller, callerFragment, requestCode, cropped, null));
                return;
            }
            if (type == null)
            {
                Device.Emit("EXTERNAL ACTIVITY: " + intent);
                if (requestCode >= 0 && caller != null)
                    MainLooper.Post(() => DeliverResult(caller, callerFragment, requestCode, Result.Canceled, null));
                return;
            }
            Interlocked.Increment(ref pendingLaunches);
            MainLooper.Post(() =>
            {
                Interlocked.Decrement(ref pendingLaunches);
                Launch(type, intent, caller, callerFragment, requestCode);
            });
        }

        internal static Type Resolve(Intent intent)
        {
            var explicitType = intent.ComponentType;
            if (explicitType != null)
            {
                if (explicitType.GetCustomAttribute<ActivityAttribute>(false) == null)
                    throw new ActivityNotFoundException("Unable to find explicit activity class {" + explicitType.FullName
                        + "}; have you declared this activity in your AndroidManifest.xml?");
                return explicitType;
            }
            // The first matching activity class wins here; where several activities match an
            // implicit intent, Android asks the user to choose between them.
            return AppModel.TypesWith<ActivityAttribute>().FirstOrDefault(t => Matches(t, intent));
        }

        /// <summary>Creates (or, by launch mode, reuses) the activity and brings it to the front. Runs on the UI thread.</summary>
        internal static Activity Launch(Type type, Intent intent, Activity caller, Fragment callerFragment, int requestCode)
        {
            var attr = type.GetCustomAttribute<ActivityAttribute>(false);
            var top = Top;
            Activity existing;
            lock (stack)
                existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            // SingleInstance is handled like SingleTask here, so activities above the existing one
            // in this single stack are destroyed; Android keeps a singleInstance activity alone in
            // its own task, and launching it finishes nothing.
            if (existing != null && (attr.LaunchMode == LaunchMode.SingleTask || attr.LaunchMode == LaunchMode.SingleInstance
                || (attr.LaunchMode == LaunchMode.SingleTop && existing == top)))
            {
                foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
                {
                    above.IsFinishing = true;
                    Destroy(above, false);
                }
                if (existing.State == ActivityState.Resumed)
                    Pause(existing);
                existing.PerformNewIntent(intent);
                BringUp(existing, null);
                return existing;
            }

            if (top != null && top.State == ActivityState.Resumed)
                Pause(top);
            var a = Create<Activity>(type);
            a.Intent = intent;
            a.Caller = caller;
            a.CallerFragment = callerFragment;
            a.RequestCode = requestCode;
            lock (stack)
                stack.Add(a);
            try { a.PerformCreate(null); }
            catch (Exception)
            {
                // The app would crash here; the broken activity does not stay on the stack.
                lock (stack)
                    stack.Remove(a);
                a.State = ActivityState.Destroyed;
                throw;
            }
            a.State = ActivityState.Created;
            Fragments(a, ActivityState.Created);
            if (a.IsFinishing)
                return a; // Finish() in OnCreate: the posted finish destroys it and resumes the one below
            BringUp(a, null);
            if (top != null && top.State == ActivityState.Paused && a.State == ActivityState.Resumed)
            {
                Stop(top);
                if (top.GetType().GetCustomAttribute<ActivityAttribute>(false)?.NoHistory == true)
                    top.Finish();
            }
            return a;
        }

        static void Fragments(Activity a, ActivityState state)
        {
            var fm = (a as FragmentActivity)?.ManagerIfAny;
            if (fm == null)
                return;
            if (state == ActivityState.Destroyed)
                fm.DispatchDestroy();
            else
                fm.DispatchTo(state == ActivityState.Created ? FragmentState.ActivityCreated : Android.Support.V4.App.FragmentManager.StateOf(state));
        }

        static void Pause(Activity a)
        {
            Fragments(a, ActivityState.Paused);
            a.PerformPause();
            a.State = ActivityState.Paused;
        }

        static void Stop(Activity a)
        {
            // The state goes into a Bundle that nothing keeps, and Launch always creates with a
            // null bundle; Android keeps this state and passes it to OnCreate when it recreates
            // the activity.
            a.PerformSaveInstanceState(new Android.OS.Bundle());
            Fragments(a, ActivityState.Stopped);
            a.PerformStop();
            a.State = ActivityState.Stopped;
        }

        /// <summary>Restart/start as needed, hand over a result, resume; then the screen is reported.</summary>
        static void BringUp(Activity a, Action beforeResume)
        {
            if (a.State == ActivityState.Stopped)
                a.PerformRestart();
            if (a.State == ActivityState.Stopped || a.State == ActivityState.Created)
            {
                a.PerformStart();
                a.State = ActivityState.Started;
                Fragments(a, ActivityState.Started);
            }
            beforeResume?.Invoke();
            if (a.IsFinishing || a.State == ActivityState.Resumed)
                return;
            a.PerformResume();
            a.State = ActivityState.Resumed;
            Fragments(a, ActivityState.Resumed);
            if (a.Window.Content.FocusOwner == null)
                Walk(a.Window.Content).OfType<EditText>().FirstOrDefault()?.RequestFocus();
            a.OnWindowFocusChanged(true);
            MainLooper.Post(() =>
            {
                if (a.State == ActivityState.Resumed && Top == a)
                    Device.Emit(Device.DumpScreen());
            });
        }

        internal static void Finish(Activity a)
        {
            if (a.IsFinishing)
                return;
            a.IsFinishing = true;
            MainLooper.Post(() => Destroy(a));
        }

        static void Destroy(Activity a, bool bringUpNext = true)
        {
            if (a.State == ActivityState.Destroyed)
                return;
            bool wasTop = Top == a;
            if (wasTop && bringUpNext && LaunchPending)
            {
                // finish() then startActivity(): the new activity comes up before this one goes.
                MainLooper.Post(() => Destroy(a, bringUpNext));
                return;
            }
            if (a.State == ActivityState.Resumed)
            {
                a.OnWindowFocusChanged(false);
                Pause(a);
            }
            lock (stack)
                stack.Remove(a);
            lock (windows)
                windows.RemoveAll(w => w.Activity == a);
            var next = Top;
            if (bringUpNext && wasTop && next != null && next.State != ActivityState.Resumed)
                BringUp(next, () => DeliverResult(a.Caller, a.CallerFragment, a.RequestCode, a.ResultCode, a.ResultData));
            else
                DeliverResult(a.Caller, a.CallerFragment, a.RequestCode, a.ResultCode, a.ResultData);
            if (a.State == ActivityState.Started || a.State == ActivityState.Paused)
                Stop(a);
            a.PerformDestroy();
            Fragments(a, ActivityState.Destroyed);
            a.State = ActivityState.Destroyed;
            if (Top == null && !LaunchPending)
                Device.Emit("NO ACTIVITY LEFT");
        }

        static void DeliverResult(Activity caller, Fragment fragment, int requestCode, Result resultCode, Intent data)
        {
            if (requestCode < 0 || caller == null || caller.State == ActivityState.Destroyed)
                return;
            if (fragment != null)
                fragment.PerformActivityResult(requestCode, (int)resultCode, data);
            else
                caller.PerformActivityResult(requestCode, resultCode, data);
        }

        /// <summary>Every activity, window and service is dropped without callbacks (a killed process gets none).</summary>
        internal static void Kill()
        {
            foreach (var a in Activities)
            {
                a.IsFinishing = true;
                a.State = ActivityState.Destroyed;
            }
            lock (stack)
                stack.Clear();
            lock (windows)
                windows.Clear();
            lock (services)
                services.Clear();
        }

        /// <summary>Finishes every activity and stops every service, with their callbacks (UI thread).</summary>
        internal static void FinishAll()
        {
            foreach (var a in Activities.Reverse())
            {
                a.IsFinishing = true;
                try { Destroy(a, false); }
                catch (Exception e) { Device.Emit("CRASH while finishing " + a.GetType().Name + ": " + e); }
            }
            lock (windows)
                windows.Clear();
            Service[] running;
            lock (services)
            {
                running = services.Values.ToArray();
                services.Clear();
            }
            foreach (var s in running)
                s.OnDestroy();
        }

        // Services and broadcasts

        internal static ComponentName StartService(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || type.GetCustomAttribute<ServiceAttribute>(false) == null)
            {
                Device.Emit("SERVICE NOT FOUND: " + intent);
                return null;
            }
            var copy = new Intent(intent);
            MainLooper.Post(() =>
            {
                Service s;
                bool created;
                lock (services)
                {
                    created = !services.TryGetValue(type, out s);
                    if (created)
                        services[type] = s = Create<Service>(type);
                }
                if (created)
                    s.OnCreate();
                // startId counts across all services and is not reset by Kill or FinishAll,
                // whereas Android numbers start requests per service instance from 1.
                s.OnStart(copy, ++startId);
            });
            return new ComponentName(AppModel.PackageName, type.FullName);
        }

        /// <summary>Each [BroadcastReceiver] whose [IntentFilter] names the action gets a new instance and OnReceive.</summary>
        internal static void SendBroadcast(Intent intent)
        {
            var copy = new Intent(intent);
            MainLooper.Post(() =>
            {
                foreach (var t in AppModel.TypesWith<BroadcastReceiverAttribute>().Where(t => Matches(t, copy)).ToArray())
                    Create<BroadcastReceiver>(t).OnReceive(AppContext, copy);
            });
        }

        // Windows

        internal static void AddWindow(object owner, Activity activity, View root)
        {
            lock (windows)
                windows.Add(new WindowRecord { Owner = owner, Activity = activity ?? Top, Root = root });
            MainLooper.Post(() =>
            {
                if (TopWindow?.Owner == owner)
                    Device.Emit(Device.DumpScreen());
            });
        }

        internal static void RemoveWindow(object owner)
        {
            lock (windows)
                windows.RemoveAll(w => w.Owner == owner);
        }

        /// <summary>The dialog or popup on top of the current activity, if any.</summary>
        internal static WindowRecord TopWindow
        {
            get
            {
                var top = Top;
                lock (windows)
                    return windows.LastOrDefault(w => w.Activity == top);
            }
        }

        internal static bool IsWindowRoot(View root)
        {
            lock (stack)
                if (stack.Any(a => a.Window.Content == root))
                    return true;
            lock (windows)
                return windows.Any(w => w.Root == root);
        }

        internal static View FocusedView(View root) { return root.FocusOwner; }

        // The view tree

        internal static IEnumerable<View> Walk(View v)
        {
            yield return v;
            if (v is ViewGroup g)
                foreach (var c in g.Children.ToArray())
                    foreach (var d in Walk(c))
                        yield return d;
        }

        /// <summary>The layout pass: adapter views fetch rows, pagers make pages, then global-layout listeners run.</summary>
        internal static void LayoutTree(View root)
        {
            LayoutViews(root);
            foreach (var v in Walk(root).ToArray())
                v.ObserverIfAny?.DispatchOnGlobalLayout();
        }

        static void LayoutViews(View v)
        {
            v.Layout();
            if (v is ViewGroup g)
                foreach (var c in g.Children.ToArray())
                    LayoutViews(c);
        }
    }
}
