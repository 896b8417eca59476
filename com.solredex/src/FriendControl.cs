/*
 * Binds a list of LAttention records to list rows. In normal mode each record becomes one row with
 * avatar, nickname, age, distance, last-active time, signature, a new-follow badge and sex
 * styling; in empty mode each row shows an empty-state layout. The constructor reads the screen
 * density once to size avatar requests. GetView reuses rows through a FriendHolder kept in each
 * view's Tag, so child views are looked up only when a row is inflated. SetIsEmpty switches
 * between the two modes, and the state given at construction picks the badge wording and the empty
 * hint.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.Res;
using Com.Nostra13.Universalimageloader.Core;
using com.solredex.controls;
using Obvono.Shared;
using Obvono.Enums;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Text.Method;
using Obvono.AndroidDriver;
using Java.Text;
using Java.Util;

namespace com.solredex
{
    public class friend_adapter : BaseAdapter<LAttention>
    {
        private Activity context;
        /// <summary>
        /// Public and read directly by GetView; Count and the indexer allow it to be null, giving 0
        /// rows and a null item.
        /// </summary>
        public List<LAttention> friendlist;
        private DisplayImageOptions option;
        private float scale;
        private int headerwidth;
        /// <summary>
        /// Set by the caller: 2 and 3 choose the badge text, 3 also changes the empty-state hint,
        /// and any other value shows no badge.
        /// </summary>
        private int state;
        private bool isempty;
        /// <summary>
        /// Called by the runtime when wrapping an existing Java peer; no field is set here.
        /// </summary>
        public friend_adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer) { }
        public friend_adapter(Activity context, List<LAttention> list, int state)
        {
            this.context = context;
            this.friendlist = list;
            DisplayMetrics outMetrics = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(outMetrics);
            scale = outMetrics.Density;
            // 104 dip header; at density 3 that is 312 px, and half of it (156) goes to the header
            // image option.
            headerwidth = DisplayUtil.dip2px(104f, scale);
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.touxiang, headerwidth / 2);
            this.state = state;
        }
        public void SetIsEmpty(bool isempty)
        {
            // While isempty is set, every row shows the empty-state layout instead of friend
            // items.
            this.isempty = isempty;
        }
        /// <summary>
        /// Follows the list size even while isempty is set, so empty mode shows one empty-state row
        /// per list entry and none for an empty list.
        /// </summary>
        public override int Count
        {
            get
            {
                if (friendlist != null)
                {
                    return friendlist.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// Ids are positions, so a row's id changes whenever items are inserted or removed before
        /// it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A null list gives null, but an index outside a non-null list still throws from List.
        /// </summary>
        public override LAttention this[int index]
        {
            get
            {
                if (friendlist == null)
                {
                    return null;
                }
                return friendlist[index];
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // The empty-state view is inflated each time and never reused; state 3 changes its
            // hint text.
            if (isempty)
            {
                // Passing parent with attachToRoot false keeps its layout params while leaving it
                // to the list to attach the row.
                view = context.LayoutInflater.Inflate(Resource.Layout.friend__find_empty, parent, false);
                if (state == 3)
                {
                    TextView find_empty_text = view.FindViewById<TextView>(Resource.Id.friend_notify_text);
                    find_empty_text.Text = "去个人中心修改资料提升魅力值吧";
                }
                return view;
            }
            // Outside empty mode, friendlist must be non-null and position in range.
            var item = friendlist[position];
            FriendHolder holder = null;
            // Recycled rows without a FriendHolder tag, such as empty-state rows, are inflated
            // again instead of reused.
            if (convertView == null || convertView.Tag == null || !(convertView.Tag is FriendHolder))
            {
                // A fresh row gets a new holder with every child view found once, then stored in
                // the Tag for later reuse.
                view = context.LayoutInflater.Inflate(Resource.Layout.friend_item_lvcell, parent, false);
                holder = new FriendHolder();
                holder.headimg = view.FindViewById<ImageView>(Resource.Id.friend_item_biger_img_header);
                holder.nickname = view.FindViewById<TextView>(Resource.Id.friend_item_biger_tv_nickname);
                holder.sex = view.FindViewById<ImageView>(Resource.Id.friend_item_biger_img_sex);
                holder.age = view.FindViewById<TextView>(Resource.Id.friend_item_biger_tv_age);
                holder.notice = view.FindViewById<TextView>(Resource.Id.attention_notice);
                holder.dot = view.FindViewById<ImageView>(Resource.Id.attention_dot);
                holder.signature = view.FindViewById<TextView>(Resource.Id.friend_item_biger_tv_signature);
                holder.distance = view.FindViewById<TextView>(Resource.Id.friend_item_biger_tv_address);
                holder.lastfreshtime = view.FindViewById<TextView>(Resource.Id.friend_item_biger_tv_freshtime);
                holder.layoutsex = view.FindViewById<LinearLayout>(Resource.Id.friend_item_lvcell_layout_sex);
                holder.layoutverfy = view.FindViewById<LinearLayout>(Resource.Id.friend_item_biger_layout_verfy);
                view.Tag = holder;
            }
            else
            {
                // A reused row already holds its views, so only the data binding below runs.
                holder = (FriendHolder)convertView.Tag;
            }
            // Age is turned into text here, while Distance and LastestTime are shown exactly as
            // the record supplies them.
            holder.nickname.Text = item.NickName;
            holder.age.Text = item.Age.ToString();
            holder.distance.Text = item.Distance;
            holder.lastfreshtime.Text = item.LastestTime;
            // Visibility is only set here; a recycled row keeps whatever visibility it had before.
            if (!string.IsNullOrEmpty(item.Signature))
            {
                holder.signature.Text = item.Signature;
                holder.signature.Visibility = ViewStates.Visible;
            }
            else
            {
                // An empty or null signature shows fixed placeholder text instead.
                holder.signature.Text = "我很忙,没时间签名";
            }
            // Requests the avatar at the full header width in both directions, with the
            // default-image option built in the constructor.
            XmImageLoader.XmInstance.DisplayHeader(item.HeadImg, holder.headimg, option, headerwidth, headerwidth);
            // state 2 labels new entries as new follows and state 3 as new fans; any other state
            // always hides the dot.
            if ((item.NewAttention) && state == 2)
            {
                holder.dot.Visibility = ViewStates.Visible;
                holder.notice.Text = "新关注";
            }
            else if ((item.NewAttention) && state == 3)
            {
                holder.dot.Visibility = ViewStates.Visible;
                holder.notice.Text = "新粉丝";
            }
            else
            {
                holder.dot.Visibility = ViewStates.Gone;
                // Text and dot are always reset so recycled rows do not keep an old label.
                holder.notice.Text = "";
            }
            // Any value other than Male gets the girl icon and background.
            if (item.Sex == ESex.Male)
            {
                holder.sex.SetImageResource(Resource.Drawable.sex_boy_icon);
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.boy_checkek);
            }
            else
            {
                holder.sex.SetImageResource(Resource.Drawable.sex_girl_icon);
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.btn_girl);
            }
            return view;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class FriendHolder : Java.Lang.Object
    {
        /// <summary>
        /// Each field points at one child of the friend_item_lvcell layout and is filled once, when
        /// the row is first inflated.
        /// </summary>
        public ImageView headimg;
        public TextView nickname;
        public ImageView sex;
        public TextView age;
        public TextView notice;
        public ImageView dot;
        public TextView signature;
        public TextView distance;
        public TextView lastfreshtime;
        public LinearLayout layoutsex;
        public LinearLayout layoutverfy;
    }
}
