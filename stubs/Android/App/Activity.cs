// Stand-in for Mono.Android's Android.App.Activity and Application. The stand-in's system (Host/SystemServer.cs)
// drives the lifecycle on the UI thread; the content view tree lives in the activity's Window.
using System;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Activity : Context
    {
        LayoutInflater inflater;

        public Activity() { Window = new Window(this); }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Window = new Window(this); }

        // Kept by the stand-in's system.
        internal ActivityState State;
        internal Activity Caller;
        internal Android.Support.V4.App.Fragment CallerFragment;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool BackTracking;

        public Intent Intent { get; set; }

        public Window Window { get; }

        public IWindowManager WindowManager { get { return (IWindowManager)GetSystemService(WindowService); } }

        public LayoutInflater LayoutInflater { get { return inflater ?? (inflater = new LayoutInflater(this)); } }

        public Application Application { get { return Application.Current; } }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get { return State == ActivityState.Destroyed; } }

        /// <summary>The view that has focus in this window, if any.</summary>
        public View CurrentFocus { get { return SystemServer.FocusedView(Window.Content); } }

        public View FindViewById(int id) { return Window.Content.FindViewById(id); }

        public T FindViewById<T>(int id) where T : View { return Window.Content.FindViewById<T>(id); }

        public void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.Content, true);
        }

        public void SetContentView(View view) { Window.SetContentView(view); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }

        /// <summary>Back starts being tracked here; the key's release then calls OnBackPressed (see Device.Back).</summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            BackTracking = true;
            return true;
        }

        public virtual void OnBackPressed() { Finish(); }

        internal void PerformCreate(Bundle b) { OnCreate(b); }
        internal void PerformStart() { OnStart(); }
        internal void PerformRestart() { OnRestart(); }
        internal void PerformResume() { OnResume(); }
        internal void PerformPause() { OnPause(); }
        internal void PerformStop() { OnStop(); }
        internal void PerformDestroy() { OnDestroy(); }
        internal void PerformNewIntent(Intent i) { OnNewIntent(i); }
        internal void PerformSaveInstanceState(Bundle b) { OnSaveInstanceState(b); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        /// <summary>
        /// Does nothing in this stub, so no transition animation is chosen; Android uses the two
        /// resources as the enter and exit animations of the next transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        /// <summary>
        /// Does nothing here, so no context menu is ever built or shown; Android opens one on the
        /// view's long press.
        /// </summary>
        public void RegisterForContextMenu(View view) { }

        /// <summary>Runs at once on the UI thread, else is posted to it.</summary>
        public void RunOnUiThread(Action action)
        {
            if (MainLooper.IsCurrent)
                action();
            else
                MainLooper.Post(action);
        }

        public void SetResult(Result resultCode) { SetResult(resultCode, null); }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public override void StartActivity(Intent intent) { SystemServer.StartActivity(intent, this, null, -1); }

        public void StartActivityForResult(Intent intent, int requestCode) { SystemServer.StartActivity(intent, this, null, requestCode); }

        public void StartActivityForResult(Type activityType, int requestCode) { StartActivityForResult(new Intent(this, activityType), requestCode); }

        public virtual void Finish() { SystemServer.Finish(this); }

        /// <summary>No content providers run here, so a query finds nothing (as Android answers for a uri without one).</summary>
        public Android.Database.ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }
    }

    internal enum ActivityState
    {
        New,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public class Application : Context
    {
        internal static Application Current;

        /// <summary>The application's context (Xamarin's Application.Context).</summary>
        public static Context Context { get { return Current; } }

        public Application() { }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override Context ApplicationContext { get { return this; } }

        public virtual void OnCreate() { }
    }
}
