/*
 * Binds emotion strings to a grid of text cells. Count fixes how many cells the grid asks for,
 * GetView fills each cell from the list by position or blanks it, and the indexer reads the list
 * directly.
 */
namespace com.solredex
{
    using Android.App;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using System;
    using System.Collections.Generic;

    public class emotions_adapter : BaseAdapter<string>
    {
        private Activity context;
        private List<string> emotionlist;

        public emotions_adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public emotions_adapter(Activity context, List<string> emotionlist)
        {
            this.context = context;
            this.emotionlist = emotionlist;
        }

        /// <summary>
        /// Always 21 cells regardless of list size; the last cell (position 20) and any position
        /// past the list end get no text from here.
        /// </summary>
        public override int Count
        {
            get
            {
                return 21;
            }
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so an id names a cell slot rather than a particular
            // emotion string.
            return position;
        }
        public override string this[int index]
        {
            get
            {
                // Unlike GetView, this reads the list with no range check, so an index at or past
                // the list's count throws ArgumentOutOfRangeException.
                return emotionlist[index];
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Only a missing view is inflated; a recycled one is reused, and tvname is looked up
            // again on every call because no holder is cached.
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.emotions_grid_item, parent, false);
            }
            TextView tv = view.FindViewById<TextView>(Resource.Id.tvname);
            // Skipped cells are cleared so a recycled view shows no earlier text.
            if (position != 20 && position < emotionlist.Count)
            {
                string emotion = emotionlist[position];
                tv.SetText(emotion, TextView.BufferType.Normal);
            }
            else
            {
                tv.SetText(string.Empty, TextView.BufferType.Normal);
            }
            return view;
        }
    }
 
}
