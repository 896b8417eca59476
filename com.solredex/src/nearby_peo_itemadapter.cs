/*
 * Feeds LNearByPeo entries into list rows. The constructor reads the screen density once to size
 * the header image and build the image loader's display options. GetView either inflates an error
 * row showing the entry's Signature when Wrong is nonzero, or fills a row through a
 * NearByPeoHolder kept in the view's Tag, inflating a new row only when the recycled view has no
 * such holder. The holder remembers the last header URL and sex it showed, and text fields are
 * compared with the entry, so unchanged values are not rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Obvono.Shared;
using Android.Util;
using com.solredex.controls;
namespace com.solredex
{
    public class nearby_peo_itemadapter : BaseAdapter<LNearByPeo>
    {
        private Activity context;
        public List<LNearByPeo> nearbylist;
        /// <summary>
        /// Any nonzero value makes every row use the error layout, and zero gives normal person
        /// rows.
        /// </summary>
        public int Wrong;
        private float scale;
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions options;
        /// <summary>
        /// Header image size in pixels, from DisplayUtil.dip2px of 104 dp at the screen density;
        /// half of it is passed into the header display options.
        /// </summary>
        private int headerwidth;


        /// <summary>
        /// Leaves the list, context and options unset; Count then returns 0 and the indexer returns
        /// null.
        /// </summary>
        public nearby_peo_itemadapter()
        {

        }
        /// <summary>
        /// Used by the Xamarin.Android runtime to wrap an existing Java peer from its JNI handle.
        /// </summary>
        public nearby_peo_itemadapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {

        }
        public nearby_peo_itemadapter(Activity context, List<LNearByPeo> list, int num)
        {
            this.context = context;
            nearbylist = list;
            Wrong = num;

            // Density is read from the activity's default display, which is why the constructor
            // takes an Activity rather than any Context.
            DisplayMetrics dm2 = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm2);
            scale = dm2.Density;
            headerwidth = DisplayUtil.dip2px(104, scale);

            options = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.defaultheader, headerwidth / 2);
        }

        public override int Count
        {
            get
            {
                if (nearbylist == null)
                {
                    return 0;
                }
                else
                {
                    return nearbylist.Count;
                }
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override LNearByPeo this[int index]
        {
            get
            {
                // An index past the end yields null rather than throwing; e.g. with 3 items, index
                // 3 fails the test 3 < 4 and returns null.
                if (nearbylist == null || (nearbylist.Count < index + 1))
                {
                    return null;
                }
                else
                {
                    return nearbylist[index];
                }
            }
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            NearByPeoHolder holder;
            // Unlike the indexer, this reads the list directly, so position has to be a valid
            // index.
            var npeoinfo = nearbylist[position];
            View view = convertView;

            if (Wrong != 0)
            {
                // The error row is inflated fresh on every call and its Tag is not set to a
                // NearByPeoHolder, so the reuse check below never takes it as a normal row.
                view = context.LayoutInflater.Inflate(Resource.Layout.errorlayout_text, parent, false);
                //data
                var tvpage = view.FindViewById<TextView>(Resource.Id.tv_error);
                tvpage.Text = npeoinfo.Signature;
            }
            else
            {
                // A recycled view is reused only if its Tag already holds a NearByPeoHolder;
                // otherwise a new row is inflated and its child views are looked up once.
                if (convertView == null || convertView.Tag == null || !(convertView.Tag is NearByPeoHolder))
                {
                    holder = new NearByPeoHolder();
                    view = context.LayoutInflater.Inflate(Resource.Layout.nearbypeoiitem, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.iv_header);
                    holder.nickname = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.distance = view.FindViewById<TextView>(Resource.Id.tv_distance);
                    holder.times = view.FindViewById<TextView>(Resource.Id.tv_times);
                    holder.signature = view.FindViewById<TextView>(Resource.Id.tv_signature);
                    holder.iv_sex = view.FindViewById<ImageView>(Resource.Id.iv_sex);
                    holder.layout_sex = view.FindViewById<LinearLayout>(Resource.Id.layout_sex);
                    holder.age = view.FindViewById<TextView>(Resource.Id.tv_age);
                    holder.layoutsignature = view.FindViewById<LinearLayout>(Resource.Id.layout_signature);
                    holder.layoutverfy = view.FindViewById<LinearLayout>(Resource.Id.layout_verfy);
                    view.Tag = holder;
                }
                else
                {
                    holder = (NearByPeoHolder)convertView.Tag;
                }
                

                if (npeoinfo.Certificate)
                {
                    holder.layoutverfy.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.layoutverfy.Visibility = ViewStates.Gone;
                }
                // A new holder starts with a null imgUrl, so the first bind loads any non-null
                // URL, while a recycled row that already shows the same URL skips reloading.
                if (holder.imgUrl != npeoinfo.HeadImg)
                {
                 XmImageLoader.XmInstance.DisplayPhoto(npeoinfo.HeadImg,holder.headimg,options,headerwidth,headerwidth);
                    holder.imgUrl = npeoinfo.HeadImg;
                }
                // Each text is assigned only when it differs from what the view already shows.
                if (holder.nickname.Text != npeoinfo.NickName)
                {
                   
                    holder.nickname.Text = (npeoinfo.NickName);
                }
                if (holder.distance.Text != npeoinfo.Distance)
                {
                   
                    holder.distance.Text = (npeoinfo.Distance);
                }
                if (holder.times.Text != npeoinfo.LastestTime)
                {
                    holder.times.Text = (npeoinfo.LastestTime);
                }
                if (holder.age.Text != npeoinfo.Age.ToString())
                {
                    holder.age.Text = (npeoinfo.Age.ToString());
                }
                if (holder.signature.Text != npeoinfo.Signature)
                {
                    holder.signature.Text = (npeoinfo.Signature);

                    // An empty or null signature is replaced by a fixed placeholder text; that
                    // placeholder then differs from the next empty signature, so such rows
                    // re-enter this branch on every bind.
                    if (!string.IsNullOrEmpty(npeoinfo.Signature))
                    {
                        holder.signature.Visibility = ViewStates.Visible;
                        holder.layoutsignature.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.signature.Text ="我很忙,没时间签名";
                    } 
                }
                if (holder.sex != npeoinfo.Sex)
                {
                    // Any Sex other than Male gets the female flag and background.
                    if (npeoinfo.Sex == Obvono.Enums.ESex.Male)
                    {
                        holder.iv_sex.SetImageResource(Resource.Drawable.flag_man);
                        holder.layout_sex.SetBackgroundResource(Resource.Drawable.layout_man);
                    }
                    else
                    {
                        holder.iv_sex.SetImageResource(Resource.Drawable.flag_gril);
                        holder.layout_sex.SetBackgroundResource(Resource.Drawable.layout_woman);
                    }
                    holder.sex = npeoinfo.Sex;
                }
                
              


            }
            return view;
        }

    }

    /// <summary>
    /// Extends Java.Lang.Object so it can be stored in View.Tag; besides the row's child views it
    /// keeps imgUrl and sex, the last header URL and sex drawn into them.
    /// </summary>
    public class NearByPeoHolder : Java.Lang.Object
    {
        public ImageView headimg;
        public TextView nickname;   
        public TextView distance;
        public TextView times;
        public TextView signature;
        public TextView age;
        public ImageView iv_sex;
        public LinearLayout layout_sex;
        public LinearLayout layoutsignature;
        public string imgUrl;
        public Obvono.Enums.ESex sex;
        public LinearLayout layoutverfy;
    }


}
