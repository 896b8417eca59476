/*
 * Adapter that shows a list of image URLs, one per row, each loaded by XmImageLoader into a square
 * sized from the screen density. The constructor reads the display density and builds the load
 * options once. GetView reuses recycled rows and only re-targets their image view.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Runtime;
using Obvono.Shared;
using Java.Lang;
using Android.App;
using Android.Views;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;

namespace com.solredex
{
    public class detailimg_itemadapter : Android.Widget.BaseAdapter<string>
    {
        Activity context;
        List<string> imglist;

        DisplayImageOptions option;



        /// <summary>
        /// Target width and height in pixels for every image, converted from 110 dp with the screen
        /// density.
        /// </summary>
        int taskimgwidth;
        float scale;
        public detailimg_itemadapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }


        public detailimg_itemadapter(Activity contex, List<string> list)
        {
            this.context = contex;
            this.imglist = list;
            var metrics = new Android.Util.DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;
            taskimgwidth = DisplayUtil.dip2px(110f, this.scale);

            // Built once with a placeholder drawable and shared by all rows.
            option = XmImageLoader.XmInstance.CreateNearByTaskDetailImage(Resource.Drawable.default_headimg_of_man);
        }

        public override int Count
        {
            get { return imglist.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int index]
        {
            get { return imglist[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var url = imglist[position];
            var view = convertView;
            // Only inflate when no recycled row is offered; a reused row still gets its image
            // reloaded below.
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.detailimgitem, parent, false);

            }
            ImageView img = view.FindViewById<ImageView>(Resource.Id.img_pic);
            XmImageLoader.XmInstance.DisplayPhoto(url, img, option, taskimgwidth, taskimgwidth);
            return view;
        }
    }
}
