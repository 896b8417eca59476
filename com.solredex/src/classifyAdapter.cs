/*
 * Supplies grid cells for a list of help categories, each with a name and an icon loaded through
 * the app's image loader. Cells are recycled with a ClasifyHolder stored in the view's Tag. Text
 * and image are rewritten only when they differ from what the recycled cell already shows, so
 * scrolling does not reload unchanged icons.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using System;
using System.Collections.Generic;
using Obvono.Shared;

namespace com.solredex
{
    public class classifyAdapter : BaseAdapter<HelpClassify>
    {
        Activity context;
        List<HelpClassify> clist;
        DisplayImageOptions option;
        float scale;
        int classifywidth;
        public classifyAdapter(IntPtr a, Android.Runtime.JniHandleOwnership h) :base(a, h)
        {

        }
        /// <summary>
        /// Icon size is 66 dp converted to pixels at the screen density, and half of it is given to
        /// the display option. The list is kept by reference rather than copied.
        /// </summary>
        public classifyAdapter(Activity context, List<HelpClassify> list)
        {
            this.context = context;
            this.clist = list;
            DisplayMetrics metrics = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;
            classifywidth = DisplayUtil.dip2px(66, scale);
            option = XmImageLoader.XmInstance.CreateClassyOption(Resource.Drawable.defaultuser, classifywidth / 2);

        }

        public override int Count
        {
            get
            {
                return clist.Count;
            }
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the item id, so ids do not follow items when the list
            // changes.
            return position;
        }

        public override HelpClassify this[int index]
        {
            get
            {

                return clist[index];
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            HelpClassify item = clist[position];
            ClasifyHolder vhHolder;
            View buttonview = convertView;
            if(convertView == null)
            {
                buttonview = context.LayoutInflater.Inflate(Resource.Layout.gridview_item_classify,parent,false);
                vhHolder = new ClasifyHolder();
                vhHolder.cimg = buttonview.FindViewById<ImageView>(Resource.Id.classifyimg);
                vhHolder.ctext = buttonview.FindViewById<TextView>(Resource.Id.classifyname);
                buttonview.Tag = vhHolder;
            }
            else
            {
                vhHolder = (ClasifyHolder)buttonview.Tag;
            }
            // Compares with the text already on a recycled cell to skip a redundant update.
            if(vhHolder.ctext.Text!=item.Name)
            {
                vhHolder.ctext.Text = item.Name;
            }
            // imgUrl remembers the last icon requested for this cell. A new URL triggers a load
            // and a fade-in, while the same URL does nothing.
            if (vhHolder.imgUrl != item.Img)
            {
                vhHolder.imgUrl = item.Img;
                XmImageLoader.XmInstance.DisplayIcon(item.Img, vhHolder.cimg, option, classifywidth, classifywidth);
                Animation anim = AnimationUtils.LoadAnimation(context,Android.Resource.Animation.FadeIn); 
                vhHolder.cimg.StartAnimation(anim);
            }
           
            return buttonview;
        }





    }

    /// <summary>
    /// Extends Java.Lang.Object so it can be stored in a view's Tag.
    /// </summary>
    public class ClasifyHolder : Java.Lang.Object
    {
        public string imgUrl;
        public TextView ctext;
        public ImageView cimg;

    }
}
