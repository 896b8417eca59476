/*
 * Adapter that shows a list of tags, each row a button whose text is the tag's name. The list is
 * public and is read on each Count and GetView call, so changes made through it appear after
 * NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Obvono.Shared;

namespace com.solredex
{
    public class label_itemadapter : Android.Widget.BaseAdapter<LTag>
    {
        Activity context;
        public List<LTag> taglist;

        public label_itemadapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public label_itemadapter(Activity context, List<LTag> list)
        {
            this.context = context;
            this.taglist = list;
        }

        public override int Count
        {
            get { return taglist.Count; }
        }

        /// <summary>
        /// The row position is used as the id, so ids do not stay with an item when the list
        /// changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override LTag this[int index]
        {
            get { return taglist[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var tag = taglist[position];
            var view = convertView;
            // A recycled row is reused as it is, and only its button text is reset.
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.labelitem, parent, false);
            }
            Button btn = view.FindViewById<Button>(Resource.Id.btn_label);
            btn.Text = tag.TagName;
            return view;
        }
    }
}
