// Stand-in for Mono.Android's Android.Widget adapters and adapter views: BaseAdapter(<T>), AdapterView(<T>),
// AbsListView, ListView (with header and footer views), GridView and Gallery. A view asks its adapter for every row
// (GetView, handing back the old row as convertView) on the UI thread after the adapter is set or notifies a change;
// the screen is taken to be large enough to show all rows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal readonly List<Action> Observers = new List<Action>();

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in Observers.ToArray())
                o();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) { return this[position] as Java.Lang.Object; }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        internal readonly List<View> Headers = new List<View>();
        internal readonly List<View> Footers = new List<View>();
        internal List<View> Rows = new List<View>();
        bool dirty, layoutPosted;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal abstract IAdapter RawAdapter { get; }

        /// <summary>Rows of the adapter plus header and footer views.</summary>
        public int Count { get { return Headers.Count + (RawAdapter?.Count ?? 0) + Footers.Count; } }

        /// <summary>
        /// Fixed at 0 in this stub; Android gives the adapter position of the first row on screen,
        /// which changes as the list scrolls.
        /// </summary>
        public int FirstVisiblePosition { get { return 0; } }

        public virtual int SelectedItemPosition { get { return InvalidPosition; } }

        /// <summary>
        /// Does nothing for lists in this stub; Android's ListView scrolls to the given position.
        /// </summary>
        public virtual void SetSelection(int position) { }

        public long GetItemIdAtPosition(int position)
        {
            int row = position - Headers.Count;
            var a = RawAdapter;
            return a != null && row >= 0 && row < a.Count ? a.GetItemId(row) : InvalidPosition;
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public bool PerformItemClick(View view, int position, long id)
        {
            var h = ItemClick;
            if (h == null)
                return false;
            h(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>A long press on a row (the stand-in routes View.PerformLongClick of a row here, as the list's touch handling does).</summary>
        internal bool PerformItemLongClick(View view)
        {
            var h = ItemLongClick;
            int position = Children.IndexOf(view);
            if (h == null || position < 0)
                return false;
            var args = new ItemLongClickEventArgs(true, this, view, position, GetItemIdAtPosition(position));
            h(this, args);
            return args.Handled;
        }

        internal void RaiseItemSelected(int position)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, GetItemIdAtPosition(position)));
        }

        internal void AdapterChanged(IAdapter old, IAdapter now)
        {
            if (old is BaseAdapter ob)
                ob.Observers.Remove(DataChanged);
            if (now is BaseAdapter nb)
                nb.Observers.Add(DataChanged);
            Rows = new List<View>();
            DataChanged();
        }

        void DataChanged()
        {
            dirty = true;
            if (layoutPosted)
                return;
            layoutPosted = true;
            MainLooper.Post(() =>
            {
                layoutPosted = false;
                Layout();
            });
        }

        /// <summary>Fetches every row from the adapter when the data changed.</summary>
        internal override void Layout()
        {
            if (!dirty)
                return;
            dirty = false;
            var a = RawAdapter;
            var rows = new List<View>();
            for (int i = 0; a != null && i < a.Count; i++)
            {
                // The old row at the same index is handed back as convertView, so a row is only
                // ever reused for its own position; Android may hand back a row scrapped from any
                // position of the same view type.
                var old = i < Rows.Count ? Rows[i] : null;
                if (old != null)
                    old.Parent = null;
                var row = a.GetView(i, old, this);
                if (row == null)
                    throw new InvalidOperationException(a.GetType().Name + ".GetView returned null for position " + i);
                rows.Add(row);
            }
            Rows = rows;
            foreach (var c in Children)
                c.Parent = null;
            Children.Clear();
            foreach (var v in Headers.Concat(rows).Concat(Footers))
            {
                v.Parent = this;
                if (v.LayoutParameters == null)
                    v.LayoutParameters = GenerateDefaultLayoutParams();
                Children.Add(v);
            }
            LaidOut();
        }

        internal virtual void LaidOut() { }

        internal void HeadersChanged()
        {
            dirty = true;
            Layout();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual T Adapter
        {
            get { return adapter; }
            set
            {
                var old = adapter;
                adapter = value;
                AdapterChanged(old, value);
            }
        }

        internal override IAdapter RawAdapter { get { return adapter; } }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IOnScrollListener scrollListener;

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ChoiceMode ChoiceMode { get; set; }

        public int ListPaddingTop { get { return 0; } }

        public virtual void SetOnScrollListener(IOnScrollListener l)
        {
            scrollListener = l;
            LaidOut();
        }

        /// <summary>After each layout the scroll listener hears the (unchanged) position, as Android reports it.</summary>
        internal override void LaidOut()
        {
            scrollListener?.OnScroll(this, FirstVisiblePosition, Count, Count);
        }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void AddHeaderView(View v) { AddHeaderView(v, null, true); }

        /// <summary>
        /// The data and isSelectable arguments are ignored in this stub, so every header acts as a
        /// plain row; on Android a header added with isSelectable false cannot be selected or
        /// clicked as an item.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable)
        {
            Headers.Add(v);
            HeadersChanged();
        }

        public void AddFooterView(View v) { AddFooterView(v, null, true); }

        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable)
        {
            Footers.Add(v);
            HeadersChanged();
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Column count and spacing are not stored here and nothing reads them; Android lays the
        /// grid's rows out in that many columns with those gaps.
        /// </summary>
        public void SetNumColumns(int numColumns) { }
        public void SetHorizontalSpacing(int horizontalSpacing) { }
        public void SetVerticalSpacing(int verticalSpacing) { }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        int selected = InvalidPosition;

        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AbsSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override int SelectedItemPosition { get { return selected; } }

        /// <summary>Selects the row and raises ItemSelected when it changes.</summary>
        public override void SetSelection(int position)
        {
            int count = RawAdapter?.Count ?? 0;
            if (position < 0 || position >= count || position == selected)
                return;
            selected = position;
            RaiseItemSelected(position);
        }

        /// <summary>The first row is selected once there are rows, as Android's spinner selects it.</summary>
        internal override void LaidOut()
        {
            int count = RawAdapter?.Count ?? 0;
            if (selected >= count)
                selected = InvalidPosition;
            if (selected == InvalidPosition && count > 0)
                SetSelection(0);
        }
    }

    public class Gallery : AbsSpinner, GestureDetector.IOnGestureListener
    {
        public Gallery(Context context) : base(context) { }
        public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Gallery(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected Gallery(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual bool OnDown(MotionEvent e) { return true; }

        /// <summary>A fling moves the selection one item (left fling: next), as the gallery settles on the next item.</summary>
        public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A fling moves exactly one item here whatever its velocity; Android's gallery scrolls
            // a distance set by the velocity and may pass several items before it settles.
            SetSelection(SelectedItemPosition + (velocityX < 0 ? 1 : -1));
            return true;
        }

        public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return true; }
    }
}
