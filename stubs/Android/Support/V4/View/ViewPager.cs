// Stand-in for Android Support v4's Android.Support.V4.View: ViewPager and PagerAdapter. The pager asks its adapter
// for the current page and OffscreenPageLimit pages either side (InstantiateItem), destroys the ones that fall out
// (DestroyItem), and raises PageSelected when the current page changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal readonly List<Action> Observers = new List<Action>();

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            throw new NotSupportedException("Required method destroyItem was not overridden");
        }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in Observers.ToArray())
                o();
        }
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current, offscreenLimit = 1;
        bool populatePosted;
        readonly SortedDictionary<int, Java.Lang.Object> items = new SortedDictionary<int, Java.Lang.Object>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>Pages are made on the next layout pass (the UI thread's next turn), as Android's pager does.</summary>
        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.Observers.Remove(DataChanged);
                    foreach (var kv in items.ToArray())
                        adapter.DestroyItem(this, kv.Key, kv.Value);
                    items.Clear();
                }
                adapter = value;
                current = 0;
                if (adapter != null)
                {
                    adapter.Observers.Add(DataChanged);
                    RequestPopulate();
                }
            }
        }

        public int OffscreenPageLimit
        {
            get { return offscreenLimit; }
            set
            {
                offscreenLimit = Math.Max(1, value);
                RequestPopulate();
            }
        }

        public int CurrentItem
        {
            get { return current; }
            set { SetCurrentItem(value, true); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count <= 0)
                return;
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            if (item == current)
                return;
            current = item;
            Populate();
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        void DataChanged()
        {
            // Pages already made stay in place by position here, whereas Android's pager asks the
            // adapter's GetItemPosition which pages moved or went away.
            if (adapter != null && current >= adapter.Count)
                current = Math.Max(0, adapter.Count - 1);
            RequestPopulate();
        }

        void RequestPopulate()
        {
            if (populatePosted)
                return;
            populatePosted = true;
            MainLooper.Post(() =>
            {
                populatePosted = false;
                Populate();
            });
        }

        internal override void Layout() { Populate(); }

        /// <summary>
        /// Only InstantiateItem and DestroyItem are called here, whereas Android's pager wraps the
        /// pass in StartUpdate and FinishUpdate and calls SetPrimaryItem for the current page.
        /// </summary>
        void Populate()
        {
            if (adapter == null)
                return;
            int count = adapter.Count;
            int from = Math.Max(0, current - offscreenLimit), to = Math.Min(count - 1, current + offscreenLimit);
            foreach (var kv in items.Where(kv => kv.Key < from || kv.Key > to).ToArray())
            {
                items.Remove(kv.Key);
                adapter.DestroyItem(this, kv.Key, kv.Value);
            }
            for (int i = from; i <= to; i++)
                if (!items.ContainsKey(i))
                    items[i] = adapter.InstantiateItem(this, i);
        }

        /// <summary>Only the current page is on screen.</summary>
        internal override IEnumerable<Android.Views.View> ShownChildren
        {
            get
            {
                Java.Lang.Object page;
                if (adapter == null || !items.TryGetValue(current, out page))
                    return Enumerable.Empty<Android.Views.View>();
                return Children.Where(c => adapter.IsViewFromObject(c, page)).ToArray();
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
