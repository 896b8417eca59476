// Stand-in for Mono.Android's Android.Views.View: an in-memory view (no drawing, no geometry beyond what code sets)
// with id, visibility, enabled, tag, focus, click/long-click/touch events and the overridable hooks custom views use.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        ViewStates visibility;
        bool enabled = true;
        ViewTreeObserver observer;
        internal View FocusOwner; // kept on the root of a tree: the view that has focus in it

        public View(Context context) { Init(context, null); }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyle) { Init(context, attrs); }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Init(null, null); }

        /// <summary>The layout attributes this view was inflated with. Like the Java constructor Android's inflater calls,
        /// they are read by the base constructors whatever a project subclass hands on to its base.</summary>
        internal LayoutAttributes Attrs { get; private set; }

        void Init(Context context, IAttributeSet attrs)
        {
            var a = attrs as LayoutAttributes ?? LayoutAttributes.Inflating;
            LayoutAttributes.Inflating = null;
            Context = context ?? a?.Context;
            Attrs = a;
            if (a == null)
                return;
            Id = a.Id;
            IdName = a.IdName;
            switch (a.Get("visibility"))
            {
                case "gone": visibility = ViewStates.Gone; break;
                case "invisible": visibility = ViewStates.Invisible; break;
            }
            if (a.Get("enabled") == "false")
                enabled = false;
            // A background naming a drawable whose XML is an <animation-list> is that frame animation.
            var bg = a.Get("background");
            var file = bg != null && bg.StartsWith("@drawable/") ? Android.Host.AppModel.FindFile("Resources", "drawable", bg.Substring(10) + ".xml") : null;
            if (file != null && System.Xml.Linq.XDocument.Load(file).Root.Name.LocalName == "animation-list")
                Background = new Android.Graphics.Drawables.AnimationDrawable();
        }

        public Context Context { get; internal set; }

        public int Id { get; set; } = NoId;

        /// <summary>The id name written in the layout (for the screen dump when Resource.Id lacks it).</summary>
        internal string IdName { get; set; }

        public IViewParent Parent { get; internal set; }

        public Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool Clickable { get; set; }
        public bool Selected { get; set; }
        public float Alpha { get; set; } = 1f;
        public bool DrawingCacheEnabled { get; set; }
        public OverScrollMode OverScrollMode { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        // No layout pass runs here: sizes stay 0 unless code measures a view itself.
        public int Top { get; internal set; }
        public int Bottom { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public int ScrollY { get; set; }
        public int MeasuredHeight { get; private set; }
        public int MeasuredWidth { get; private set; }

        public IBinder WindowToken { get { return IsAttached ? WindowTokenImpl.Instance : null; } }
        public IBinder ApplicationWindowToken { get { return WindowToken; } }

        sealed class WindowTokenImpl : Java.Lang.Object, IBinder
        {
            internal static readonly WindowTokenImpl Instance = new WindowTokenImpl();
        }

        internal View Root
        {
            get
            {
                var v = this;
                while (v.Parent is View)
                    v = (View)v.Parent;
                return v;
            }
        }

        /// <summary>True when the tree is shown in a window (an activity, dialog or popup).</summary>
        internal bool IsAttached { get { return SystemServer.IsWindowRoot(Root); } }

        /// <summary>Visible itself and in every parent.</summary>
        internal bool IsShown
        {
            get
            {
                for (var v = this; v != null; v = v.Parent as View)
                    if (v.visibility != ViewStates.Visible)
                        return false;
                return true;
            }
        }

        public Drawable Background { get; set; }

        /// <summary>The drawable id last given (drawables stay ids here).</summary>
        internal int BackgroundResource { get; private set; }

        public void SetBackgroundResource(int resid) { BackgroundResource = resid; }
        public void SetBackgroundColor(Android.Graphics.Color color) { }
        public void SetFadingEdgeLength(int length) { }
        public void SetMinimumHeight(int minHeight) { }
        public void SetMinimumWidth(int minWidth) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void Invalidate() { }
        public void PostInvalidate() { MainLooper.Post(ComputeScroll); }
        public virtual void ComputeScroll() { }

        public void BuildDrawingCache(bool autoScale) { }

        /// <summary>
        /// Nothing is drawn here: with the cache enabled the view gives a blank bitmap of its size (the screen's when the
        /// stand-in has not sized it, as a laid-out screen on the device is); null otherwise, as Android does.
        /// </summary>
        public Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
        {
            if (!DrawingCacheEnabled)
                return null;
            var m = new Android.Util.DisplayMetrics();
            m.SetToDevice();
            return Android.Graphics.Bitmap.CreateBitmap(Width > 0 ? Width : m.WidthPixels, Height > 0 ? Height : m.HeightPixels, Android.Graphics.Bitmap.Config.Argb8888);
        }

        // Animations end at once here (nothing is drawn).
        public void StartAnimation(Animation animation) { }
        public void ClearAnimation() { }

        public ViewTreeObserver ViewTreeObserver { get { return observer ?? (observer = new ViewTreeObserver()); } }

        internal ViewTreeObserver ObserverIfAny { get { return observer; } }

        public View FindViewById(int id) { return FindViewTraversal(id); }

        public T FindViewById<T>(int id) where T : View { return (T)FindViewTraversal(id); }

        internal virtual View FindViewTraversal(int id) { return id == Id ? this : null; }

        // Measuring: custom views override OnMeasure and call SetMeasuredDimension.
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(widthMeasureSpec) : 0,
                MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(heightMeasureSpec) : 0);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (size & 0x3fffffff) | (int)mode; }
            public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
            public static MeasureSpecMode GetMode(int measureSpec) { return (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000)); }
        }

        // Focus
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool RequestFocus()
        {
            if (!IsShown || !enabled)
                return false;
            var root = Root;
            var old = root.FocusOwner;
            if (old == this)
                return true;
            root.FocusOwner = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        // Clicks
        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            var h = Click;
            if (h == null)
                return false;
            h(this, EventArgs.Empty);
            return true;
        }

        public event EventHandler<LongClickEventArgs> LongClick;

        public bool PerformLongClick()
        {
            var h = LongClick;
            if (h == null)
                return (Parent as Android.Widget.AdapterView)?.PerformItemLongClick(this) ?? false;
            var args = new LongClickEventArgs(true);
            h(this, args);
            return args.Handled;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        // Touch
        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>Touch listeners first, then OnTouchEvent (as Android's View.dispatchTouchEvent).</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var h = Touch;
            if (h != null && enabled)
            {
                var args = new TouchEventArgs(true, e);
                h(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view clicks when the finger goes up.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!(Clickable || Click != null))
                return false;
            if (enabled && e.Action == MotionEventActions.Up)
                PerformClick();
            return true;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) { return false; }

        /// <summary>Called by the screen dump: the text this view shows, if any.</summary>
        internal virtual string DumpText { get { return null; } }

        /// <summary>Called on the UI thread before the screen is read (adapter views fetch their rows).</summary>
        internal virtual void Layout() { }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> globalLayout = new List<IOnGlobalLayoutListener>();

        internal ViewTreeObserver() { }

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { globalLayout.Add(listener); }
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) { globalLayout.Remove(victim); }

        internal void DispatchOnGlobalLayout()
        {
            foreach (var l in globalLayout.ToArray())
                l.OnGlobalLayout();
        }
    }
}
