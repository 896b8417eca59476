/*
 * Adapter for a grid of local images, each with a delete badge. A long press on any image turns
 * delete mode on for all rows. A tap opens ImagePagerActivity at that image over every cached
 * path, and a badge tap raises DelPic with the position before removing the item and refreshing.
 * Each view's position is kept in a Bundle tag, since recycled views move between positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Runtime;
using Obvono.Shared;
using Java.Lang;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.PlatformComponent;
using com.solredex.controls;
using Android.Graphics;

namespace com.solredex
{
    public class taskimg_itemadapter : Android.Widget.BaseAdapter<FileAttribute>
    {
        Activity context;
        public List<FileAttribute> imglist;
        DisplayImageOptions options;

        bool isshowdelete;

        /// <summary>
        /// Receives the position of a picture being deleted, raised before it is removed from
        /// imglist.
        /// </summary>
        public event Action<int> DelPic;
        public taskimg_itemadapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }


        public taskimg_itemadapter(Activity context, List<FileAttribute> list)
        {
            this.context = context;
            this.imglist = list;
            options = XmImageLoader.XmInstance.CreateHelpMeImg();
        }

        /// <summary>
        /// Refreshes all rows so every badge picks up the new visibility.
        /// </summary>
        public void SetIsShowDelete(bool isshow)
        {
            isshowdelete = isshow;
            this.NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return imglist.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override FileAttribute this[int index]
        {
            get { return imglist[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.loadimgitem, parent, false);
            }
            ImageView img = view.FindViewById<ImageView>(Resource.Id.img_pic);
            ImageView imgdel = view.FindViewById<ImageView>(Resource.Id.img_delete);
            if (position != imglist.Count)
            {
                var fa = imglist[position];

                XmImageLoader.XmInstance.DisplayPhotoUp(fa.LocalCachePath, img, options);
                imgdel.Visibility = ViewStates.Visible;

            }
            if (isshowdelete)
            {
                imgdel.Visibility = ViewStates.Visible;
            }
            else
            {
                imgdel.Visibility = ViewStates.Invisible;
            }
            // The position travels with the view in its tag, because recycled views are rebound to
            // other positions.
            var imgdelpos = new Bundle();
            imgdelpos.PutInt("position", position);
            imgdel.Tag = imgdelpos;
            // Removing a delegate for the same method first keeps a recycled view from collecting
            // duplicate handlers, since delegates for one method on one target compare equal.
            imgdel.Click -= new EventHandler(imgdelete_Click);
            imgdel.Click += new EventHandler(imgdelete_Click);
            var imgbundle = new Bundle();
            imgbundle.PutInt("position", position);
            img.Tag = imgbundle;
            img.Click -= new EventHandler(img_Click);
            img.Click += new EventHandler(img_Click);
            img.LongClick -= new EventHandler<View.LongClickEventArgs>(img_LongClick);
            img.LongClick += new EventHandler<View.LongClickEventArgs>(img_LongClick);
            return view;
        }

        void img_LongClick(object sender, View.LongClickEventArgs e)
        {
            // Once delete mode is on, further long presses do nothing.
            if (isshowdelete)
            {
                return;
            }
            SetIsShowDelete(true);
        }

        void img_Click(object sender, EventArgs e)
        {
            // The pager gets the full list of paths, so the tapped position indexes into it
            // directly.
            if (imglist != null && imglist.Count > 0)
            {
                var u = imglist.Select(o => o.LocalCachePath).ToList();
                var img = sender as ImageView;
                var bundle = (Bundle)img.Tag;
                ImageBrowser(position: bundle.GetInt("position"), urls2: u);
            }
        }



        public void ImageBrowser(int position, List<string> urls2)
        {
            var intent = new Intent(context, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            context.StartActivity(intent);
        }


        void imgdelete_Click(object sender, EventArgs e)
        {
            var img = sender as ImageView;
            var pos = ((Bundle)img.Tag).GetInt("position");
            // With three images, tapping the badge at position 1 raises DelPic(1) and then removes
            // that item, so the former item 2 becomes position 1.
            if (DelPic != null)
            {
                DelPic(pos);
            }
            imglist.Remove(imglist[pos]);
            this.NotifyDataSetChanged();
        }
    }
}
