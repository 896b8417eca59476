/*
 * A list adapter that shows TaskTime entries as two text views each, drawing the selected position
 * in white and the rest in grey. Row views are reused through convertView, with a TaskTimeHolder
 * kept in the view's Tag so the lookups run only once per inflated row. SetSelectedItem stores a
 * new index and refreshes the list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class task_item_adapter : BaseAdapter<TaskTime>
    {

        private Activity context;

        private List<TaskTime> list;

        /// <summary>
        /// Defaults to 0, so the first row is highlighted until SetSelectedItem is called.
        /// </summary>
        int selected;

        /// <summary>
        /// Used when the runtime wraps an existing Java object; it leaves context and list unset.
        /// </summary>
        public task_item_adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) 
            : base(handle, transfer)
        {
             
        }

        public task_item_adapter( Activity context, List<TaskTime> list)
        {
            this.context = context;
            this.list = list;

        }
        public override int Count
        {
            get { return list.Count; }
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so ids follow positions rather than items when the
            // list changes.
            return position;
        }

        public override TaskTime this[int index]
        {
            get { return list[index]; }
        }

        public void SetSelectedItem(int selecteditem)
        {
            if (selected != selecteditem)
            {
                this.selected = selecteditem;
            }
            // Notifies even when the selection is unchanged, so each call redraws the list.
            this.NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = list[position];  //子项目
            View view = convertView;
            TaskTimeHolder holder;
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.layout_tasktime_item, parent, false); //item布局
                holder = new TaskTimeHolder();
                holder.timedes = view.FindViewById<TextView>(Resource.Id.task_time_des);   //控件ID
                holder.time = view.FindViewById < TextView>(Resource.Id.task_time_time);   //控件ID
 
                view.Tag = holder;
            }
            else
            {
                // A recycled view must have come from this adapter, since its Tag is cast to
                // TaskTimeHolder.
                holder = (TaskTimeHolder)view.Tag;
            }

            holder.timedes.Text = item.TimeUnit;//列表项
            holder.time.Text = item.Time;   //列表项说明
            

            // Both branches set both colors because a recycled view keeps the colors of the row it
            // last showed.
            if (this.selected == position)
            {
                holder.timedes.SetTextColor(Android.Graphics.Color.White);
                holder.time.SetTextColor(Android.Graphics.Color.White);
            }
            else 
            {
                holder.time.SetTextColor(Android.Graphics.Color.Rgb(129, 129, 129));
                holder.timedes.SetTextColor(Android.Graphics.Color.Rgb(152, 152, 152));
            }

            
            return view;


        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class TaskTimeHolder : Java.Lang.Object
    {
        //列表数据对象属性无需每项都定义
        public TextView timedes;
        public TextView time;
    }


    public class TaskTime
    {
        public string TimeUnit { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// Not shown by the adapter; only TimeUnit and Time are displayed.
        /// </summary>
        public string TimeConfig { get; set; }

    }


}
