/*
 * Adapter that shows a list of drawable resources, one image per row, together with the WallIMg
 * holder class that carries each resource id.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class wall_itemadapter : Android.Widget.BaseAdapter<WallIMg>
    {
        Activity context;
        List<WallIMg> wallimglist;

        public wall_itemadapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public wall_itemadapter(Activity context, List<WallIMg> list)
        {
            this.context = context;
            this.wallimglist = list;
        }

        public override int Count
        {
            get { return wallimglist.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override WallIMg this[int index]
        {
            get { return wallimglist[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            var wall = wallimglist[position];
            // Only inflates when no recycled row is given; the image is set again on every call.
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.wallitem, parent, false);
            }
            ImageView img = view.FindViewById<ImageView>(Resource.Id.img_wall);
            // Img must be a drawable resource id, because it is passed straight to
            // SetImageResource.
            img.SetImageResource(wall.Img);
            return view;
        }
    }

    /// <summary>
    /// Plain holder for one drawable resource id, set at construction and kept as a settable
    /// property.
    /// </summary>
    public class WallIMg
    {
        public WallIMg(int img)
        {
            Img = img;
        }

        public int Img { get; set; }
    }
}
