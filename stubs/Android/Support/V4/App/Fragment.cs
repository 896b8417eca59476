// Stand-in for Android Support v4's Android.Support.V4.App: Fragment, FragmentActivity, FragmentManager and the
// fragment pager adapters. A fragment added by a pager adapter gets OnCreate, OnCreateView, OnActivityCreated, then
// OnStart/OnResume while its host runs; pause, stop and destroy follow the host activity.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    internal enum FragmentState
    {
        Initial,
        Created,
        ActivityCreated,
        Started,
        Resumed,
    }

    public class Fragment : Java.Lang.Object
    {
        FragmentManager childManager;
        internal FragmentState State;
        internal FragmentManager Manager;
        internal ViewGroup Container;
        internal bool Detached;

        public Fragment() { }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity { get; internal set; }

        public Bundle Arguments { get; set; }

        public Fragment ParentFragment { get; internal set; }

        public View View { get; private set; }

        /// <summary>
        /// Before the fragment is added, Activity is null and this throws NullReferenceException,
        /// where Android's fragment throws IllegalStateException saying it is not attached.
        /// </summary>
        public Resources Resources { get { return Activity.Resources; } }

        public FragmentManager ChildFragmentManager { get { return childManager ?? (childManager = new FragmentManager(Activity, this)); } }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public void StartActivity(Intent intent) { Activity.StartActivity(intent); }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Android.Host.SystemServer.StartActivity(intent, Activity, this, requestCode);
        }

        internal void PerformActivityResult(int requestCode, int resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        /// <summary>Moves this fragment (and its children) up or down to the state, calling the lifecycle methods in Android's order.</summary>
        internal void MoveTo(FragmentState target)
        {
            while (State < target)
            {
                switch (State)
                {
                    case FragmentState.Initial:
                        // OnCreate and OnCreateView always get null here and the bundle filled by
                        // OnSaveInstanceState below is dropped, whereas Android hands a recreated
                        // fragment its saved state.
                        OnCreate(null);
                        State = FragmentState.Created;
                        break;
                    case FragmentState.Created:
                        View = OnCreateView(Activity.LayoutInflater, Container, null);
                        if (View != null && Container != null && View.Parent == null)
                            Container.AddView(View);
                        OnActivityCreated(null);
                        State = FragmentState.ActivityCreated;
                        break;
                    case FragmentState.ActivityCreated:
                        OnStart();
                        State = FragmentState.Started;
                        break;
                    case FragmentState.Started:
                        OnResume();
                        State = FragmentState.Resumed;
                        break;
                }
                childManager?.DispatchTo(State);
            }
            while (State > target)
            {
                childManager?.DispatchTo(State - 1 < target ? target : State - 1);
                switch (State)
                {
                    case FragmentState.Resumed:
                        OnPause();
                        State = FragmentState.Started;
                        break;
                    case FragmentState.Started:
                        OnStop();
                        State = FragmentState.ActivityCreated;
                        break;
                    case FragmentState.ActivityCreated:
                        OnSaveInstanceState(new Bundle());
                        OnDestroyView();
                        if (View != null)
                            (View.Parent as ViewGroup)?.RemoveView(View);
                        View = null;
                        State = FragmentState.Created;
                        break;
                    case FragmentState.Created:
                        OnDestroy();
                        State = FragmentState.Initial;
                        break;
                }
            }
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager manager;

        public FragmentActivity() { }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager { get { return manager ?? (manager = new FragmentManager(this, null)); } }

        internal FragmentManager ManagerIfAny { get { return manager; } }

        /// <summary>Called when a fragment is added to this activity's manager.</summary>
        public virtual void OnAttachFragment(Fragment fragment) { }
    }

    /// <summary>Keeps the fragments of one host (an activity, or a fragment for its children) in step with it.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity host;
        readonly Fragment parent;
        readonly List<Fragment> active = new List<Fragment>();
        FragmentState hostState;

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            this.host = host;
            this.parent = parent;
            hostState = parent != null ? parent.State : StateOf(host.State);
        }

        internal static FragmentState StateOf(Android.App.ActivityState s)
        {
            switch (s)
            {
                case Android.App.ActivityState.Started:
                case Android.App.ActivityState.Paused: return FragmentState.Started;
                case Android.App.ActivityState.Resumed: return FragmentState.Resumed;
                case Android.App.ActivityState.Stopped: return FragmentState.ActivityCreated;
                case Android.App.ActivityState.Destroyed: return FragmentState.Initial;
                default: return FragmentState.Created;
            }
        }

        internal void Add(Fragment f, ViewGroup container)
        {
            f.Activity = host;
            f.ParentFragment = parent;
            f.Manager = this;
            f.Container = container;
            f.Detached = false;
            // Adding a fragment that is already in the list does not throw here, unlike Android's
            // fragment manager, which rejects a fragment added twice.
            if (!active.Contains(f))
            {
                active.Add(f);
                if (parent == null)
                    host.OnAttachFragment(f);
            }
            f.MoveTo(hostState);
        }

        internal void Detach(Fragment f)
        {
            f.Detached = true;
            if (f.State > FragmentState.Created)
                f.MoveTo(FragmentState.Created);
        }

        internal void Attach(Fragment f)
        {
            f.Detached = false;
            f.MoveTo(hostState);
        }

        internal void Remove(Fragment f)
        {
            active.Remove(f);
            f.MoveTo(FragmentState.Initial);
        }

        internal void DispatchTo(FragmentState state)
        {
            hostState = state;
            foreach (var f in active.ToArray())
                if (!f.Detached || state < f.State)
                    f.MoveTo(state);
        }

        /// <summary>The activity went away: every fragment is destroyed.</summary>
        internal void DispatchDestroy()
        {
            foreach (var f in active.ToArray())
                f.MoveTo(FragmentState.Initial);
            active.Clear();
        }
    }

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> made = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        /// <summary>A fragment made once per position is attached again when its page comes back.</summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f;
            if (made.TryGetValue(position, out f))
                manager.Attach(f);
            else
            {
                f = GetItem(position);
                made[position] = f;
                manager.Add(f, container);
            }
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            manager.Detach((Fragment)objectValue);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return ((Fragment)objectValue).View == view;
        }
    }

    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> live = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        /// <summary>A page's fragment is removed when the page goes and made anew (GetItem) when it comes back.</summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f;
            if (live.TryGetValue(position, out f))
                return f;
            f = GetItem(position);
            live[position] = f;
            manager.Add(f, container);
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            live.Remove(position);
            // No state is kept for the page here, whereas Android's state adapter saves the
            // fragment's instance state and gives it to the fragment made when the page comes
            // back.
            manager.Remove((Fragment)objectValue);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return ((Fragment)objectValue).View == view;
        }
    }
}
