/*
 * Binds a list of UserHolder entries to room member cards. The constructor turns fixed dp sizes
 * into pixels using the display density and builds the image-loading options. GetView inflates or
 * reuses a card and fills it from the entry's Info. It also stores a Bundle with the user id and
 * flags in the Tag of each clickable view. The click handlers read that Bundle back. They then
 * open a profile screen or pass remove and select requests to the IRoomUserChange callback.
 * Because the Bundle is rebuilt on every bind, a handler sees the state from the last time that
 * row was drawn.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using System;
using Android.Views;
using Android.Content;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using com.solredex.controls;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Enums;
using Android.Graphics;
using System.Linq;

namespace com.solredex
{
    public class room_peoinfo_itemadapter : BaseAdapter<UserHolder>
    {

        Activity context;
        /// <summary>
        /// Shared list supplied by the caller. Count counts only entries whose Info is set, while
        /// the indexer and GetView index the full list by position.
        /// </summary>
        public List<UserHolder> peoinfolist;
        DisplayImageOptions cardbgoption;
        DisplayImageOptions headoption;
        /// <summary>
        /// Display density, used to turn the dp sizes below into pixels.
        /// </summary>
        float scale;
        int bgwidth;
        int headwidth;
        /// <summary>
        /// When true, the operation row is hidden on every card, as it is on the master's card.
        /// </summary>
        bool forOtherUser;

        int bgheight;

        /// <summary>
        /// May be null; the remove and select handlers then skip the call and only toggle the
        /// view's Enabled state.
        /// </summary>
        IRoomUserChange _roomUserChange;

        /// <summary>
        /// When true, the operation row is set to Gone on every card, which overrides the
        /// Visible/Invisible choice made from IsMaster and forOtherUser.
        /// </summary>
        bool isuserroom;
        /// <summary>
        /// The runtime uses this constructor when it wraps an existing Java instance; it leaves
        /// every field unset.
        /// </summary>
        public room_peoinfo_itemadapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {

        }
        public room_peoinfo_itemadapter(Activity context,bool isuserroom, List<UserHolder> list, IRoomUserChange iroomUserChange, bool forotheruser = false)
        {
            this.context = context;
            peoinfolist = list;

            // Fills the metrics from the activity's default display so that Density can convert dp
            // to px.
            Android.Util.DisplayMetrics dm = new Android.Util.DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;


            bgwidth = DisplayUtil.dip2px(275, scale);
            bgheight = DisplayUtil.dip2px(275, scale);
            // The head size is stored once; half of it goes to the header option, and the full
            // value is used as both the width and the height when each head is displayed.
            headwidth = DisplayUtil.dip2px(104, scale);
            headoption = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.default_header_big, headwidth / 2);
            cardbgoption = XmImageLoader.XmInstance.CreateRoomUserCardBg(DisplayUtil.dip2px(5, scale));
            forOtherUser = forotheruser;
            _roomUserChange = iroomUserChange;
            this.isuserroom = isuserroom;
        }

        /// <summary>
        /// Read from preferences on each access, giving 0 when no login id is stored; GetView reads
        /// it twice per row.
        /// </summary>
        protected long XmUserId{ get { return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0); } }

        public override int Count
        {
            get
            {
				// Runs a LINQ pass over the whole list on every call, so the count changes as soon
				// as an entry's Info is set or cleared.
				return peoinfolist.Where(o => o.Info != null).Count();
            }
        }

        public override UserHolder this[int index]
        {
            get
            {
                return peoinfolist[index];
            }
        }

        /// <summary>
        /// The id is just the position, so ids are not stable across list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Expects the entry at position to have a non-null Info, because its fields are read
        /// without checks. Every view is rewritten on each bind, so a reused row does not keep
        /// values from a previous user.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            UserHolder user = peoinfolist[position];

            View view = convertView;
            LRoomUserProfileHolder holder;
            if (convertView == null)
            {
                // Inflating with the parent but attachToRoot false applies the parent's layout
                // params while leaving attachment to the list.
                view = context.LayoutInflater.Inflate(Resource.Layout.layout_item_roompeoinfo, parent, false);

                holder = new LRoomUserProfileHolder();
                holder.layoutbg = view.FindViewById<ImageView>(Resource.Id.layoutbg);
                holder.ivdelete = view.FindViewById<ImageView>(Resource.Id.ivdelete);
                holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                holder.tvnickname = view.FindViewById<TextView>(Resource.Id.tvnickname);
                holder.layoutsex = view.FindViewById<LinearLayout>(Resource.Id.layoutsex);
                holder.tvage = view.FindViewById<TextView>(Resource.Id.tvage);
                holder.ivsex = view.FindViewById<ImageView>(Resource.Id.ivsex);
                holder.tvdistance = view.FindViewById<TextView>(Resource.Id.tvdistance);
                holder.tvtime = view.FindViewById<TextView>(Resource.Id.tvtime);
                holder.tvtohimcenter = view.FindViewById<TextView>(Resource.Id.tvtohimcenter);
                holder.tvsignature = view.FindViewById<TextView>(Resource.Id.tvsignature);
                holder.ivcredit1 = view.FindViewById<ImageView>(Resource.Id.ivcredit1);
                holder.ivcredit2 = view.FindViewById<ImageView>(Resource.Id.ivcredit2);
                holder.ivcredit3 = view.FindViewById<ImageView>(Resource.Id.ivcredit3);
                holder.ivcredit4 = view.FindViewById<ImageView>(Resource.Id.ivcredit4);
                holder.ivcredit5 = view.FindViewById<ImageView>(Resource.Id.ivcredit5);
                holder.liveaddress = view.FindViewById<TextView>(Resource.Id.liveaddress);
                holder.btnchosehime = view.FindViewById<LinearLayout>(Resource.Id.btnchosehime);
                holder.layoutverifiedrealname = view.FindViewById<LinearLayout>(Resource.Id.layoutverifiedrealname);
                holder.btnout = view.FindViewById<LinearLayout>(Resource.Id.btnout);
                holder.tvchoise = view.FindViewById<TextView>(Resource.Id.tvchoise);
                holder.layoutinfo = view.FindViewById<LinearLayout>(Resource.Id.layoutinfo);
                holder.layoutoper = view.FindViewById<LinearLayout>(Resource.Id.layoutoper);
                holder.layoutgocenter = view.FindViewById<LinearLayout>(Resource.Id.layoutgocenter);


                // Caching the holder in the Tag avoids repeated FindViewById calls when the row is
                // reused.
                view.Tag = holder;
            }
            else
            {
                holder = (LRoomUserProfileHolder)view.Tag;
            }

            // Example: a master's card gets Invisible, which keeps its space, while an ordinary
            // member gets Visible; the isuserroom check below then overrides both with Gone.
            if (user.IsMaster || forOtherUser)
            {
                holder.layoutoper.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.layoutoper.Visibility = ViewStates.Visible;
            }

            if (isuserroom)
            {
                holder.layoutoper.Visibility = ViewStates.Gone;
            }

            holder.tvage.Text = user.Info.Age.ToString();
            XmImageLoader.XmInstance.DisplayPhoto(user.Info.CardBackgroundImageUrl, holder.layoutbg, cardbgoption, bgwidth, bgheight);
            // Removing before adding keeps exactly one subscription on a recycled view; on a
            // freshly inflated view the removal does nothing.
            holder.ivdelete.Click -= ivdelete_Click;
            holder.ivdelete.Click += ivdelete_Click;
            // A single Bundle serves as the Tag of the delete, profile, select and leave controls,
            // capturing the id and the selected, master and own-card flags at bind time.
            Bundle bundledelete = new Bundle();
            bundledelete.PutLong("userid", user.Info.ObvoNoId);
            bundledelete.PutBoolean("selected", user.IsSelected);
            bundledelete.PutBoolean("ismaster", user.IsMaster);
            // isme is true only when the card shows the logged-in user; the profile handler uses
            // it to choose which screen to open.
            if (XmUserId == user.Info.ObvoNoId)
            {
                bundledelete.PutBoolean("isme", true);
            }
            else
            {
                bundledelete.PutBoolean("isme", false);
            }
            holder.ivdelete.Tag = bundledelete;

            XmImageLoader.XmInstance.DisplayHeader(user.Info.HeadImageUrl, holder.headimg, headoption, headwidth, headwidth);
            holder.tvnickname.Text = user.Info.NickName;
            if (user.Info.Sex == ESex.Male)
            {
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.room_people_age_man_bg);
                holder.ivsex.SetImageResource(Resource.Drawable.nearby_man);
            }
            else
            {
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.room_people_age_woman_bg);
                holder.ivsex.SetImageResource(Resource.Drawable.nearby_woman);
            }
            holder.tvdistance.Text = user.Info.Distance;
            holder.tvtime.Text = user.Info.LastRefreshTime;
            holder.layoutgocenter.Tag = bundledelete;
            holder.layoutgocenter.Click -= layoutgocenter_Click;
            holder.layoutgocenter.Click += layoutgocenter_Click;
            // When the signature is null or empty, the text is cleared so that the placeholder
            // hint shows instead.
            if (!string.IsNullOrEmpty(user.Info.Signature))
            {
                holder.tvsignature.Text = user.Info.Signature;
            }
            else
            {
                holder.tvsignature.Text = string.Empty;
                holder.tvsignature.Hint = "TA还没有个性签名";
            }
            // Stars 2 to 5 are hidden first, and each rating then turns on and sets the image of
            // the stars it shows.
            holder.ivcredit2.Visibility = ViewStates.Gone;
            holder.ivcredit3.Visibility = ViewStates.Gone;
            holder.ivcredit4.Visibility = ViewStates.Gone;
            holder.ivcredit5.Visibility = ViewStates.Gone;
            // Stars 1 to 4 use nearby_star, and 5 uses nearby_star_light for all five. Any other
            // value, such as 0, a negative number or 6, shows only the first star with the
            // nearby_star_nobody image. Example: Stars of 3 makes stars 1 to 3 visible, and 4 and
            // 5 stay Gone.
            if (user.Info.Stars == 1)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit1.Visibility = ViewStates.Visible;
            }
            else if (user.Info.Stars == 2)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit2.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
            }
            else if (user.Info.Stars == 3)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit2.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit3.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
            }
            else if (user.Info.Stars == 4)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit2.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit3.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit4.SetImageResource(Resource.Drawable.nearby_star);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
                holder.ivcredit4.Visibility = ViewStates.Visible;
            }
            else if (user.Info.Stars == 5)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star_light);
                holder.ivcredit2.SetImageResource(Resource.Drawable.nearby_star_light);
                holder.ivcredit3.SetImageResource(Resource.Drawable.nearby_star_light);
                holder.ivcredit4.SetImageResource(Resource.Drawable.nearby_star_light);
                holder.ivcredit5.SetImageResource(Resource.Drawable.nearby_star_light);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
                holder.ivcredit4.Visibility = ViewStates.Visible;
                holder.ivcredit5.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit1.SetImageResource(Resource.Drawable.nearby_star_nobody);
                holder.ivcredit2.Visibility = ViewStates.Gone;
                holder.ivcredit3.Visibility = ViewStates.Gone;
                holder.ivcredit4.Visibility = ViewStates.Gone;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }

            // The real-name badge shows only when Certificate is false.
            if (user.Info.Certificate)
            {
                holder.layoutverifiedrealname.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.layoutverifiedrealname.Visibility = ViewStates.Visible;
            }

            // The button label and colour reflect the selection at bind time. An unselected card
            // has its info background cleared with resource 0.
            if (user.IsSelected)
            {
                holder.tvchoise.Text = "不选TA";
                holder.btnchosehime.SetBackgroundColor(context.Resources.GetColor(Resource.Color.xm_blue));
                holder.layoutinfo.SetBackgroundResource(Resource.Drawable.room_item_bg);
            }
            else
            {
                holder.tvchoise.Text = "选择TA";
                holder.btnchosehime.SetBackgroundColor(context.Resources.GetColor(Resource.Color.xm_blue_deepcolor));
                holder.layoutinfo.SetBackgroundResource(0);
            }

            // The logged-in user's own card always gets the highlighted background, even when
            // unselected, and is the only card whose profile link text is set here.
            if (user.Info.ObvoNoId == XmUserId)
            {
                holder.layoutinfo.SetBackgroundResource(Resource.Drawable.room_item_bg);
                holder.tvtohimcenter.SetText(Resource.String.xm_profile_tomycenter, TextView.BufferType.Normal);
            }
            holder.btnchosehime.Click -= btnchosehime_Click;
            holder.btnchosehime.Click += btnchosehime_Click;
            holder.btnchosehime.Tag = bundledelete;

            holder.btnout.Click -= btnout_Click;
            holder.btnout.Click += btnout_Click;
            holder.btnout.Tag = bundledelete;

            // Province and city are joined with no separator; if either is null, string
            // concatenation treats it as empty. When both are empty, the placeholder hint is
            // shown.
            if (!string.IsNullOrEmpty(user.Info.LiveProvince) || !string.IsNullOrEmpty(user.Info.LiveCity))
            {
                holder.liveaddress.Text = user.Info.LiveProvince + user.Info.LiveCity;
            }
            else
            {
                holder.liveaddress.Text = string.Empty;
            }
            holder.liveaddress.Hint = "保密";
            return view;

        }
        /// <summary>
        /// Opens activity_profile for the user's own card and look_other_info for anyone else,
        /// passing the id under the "obvonoid" extra in both cases.
        /// </summary>
        private void layoutgocenter_Click(object sender, EventArgs e)
        {
            LinearLayout layout = sender as LinearLayout;
            Bundle bundle = (Bundle)layout.Tag;
            var xmid = bundle.GetLong("userid");
            var isme = bundle.GetBoolean("isme");
            if (isme)
            {
                Intent intent = new Intent(context, typeof(activity_profile));
                intent.PutExtra("obvonoid", xmid);
                context.StartActivity(intent);
                return;
            }
            Intent intentother = new Intent(context, typeof(look_other_info));
            intentother.PutExtra("obvonoid", xmid);
            context.StartActivity(intentother);


        }

        /// <summary>
        /// The view is disabled while the callback runs, so repeated taps cannot start overlapping
        /// removals. If the awaited call throws, the line that re-enables the view is not reached.
        /// </summary>
        private async void btnout_Click(object sender, EventArgs e)
        {
            var layout = sender as View;
            layout.Enabled = false;
            Bundle bundledelete = (Bundle)layout.Tag;
            var xmid = bundledelete.GetLong("userid");
            if (_roomUserChange != null)
            {
                await _roomUserChange.OnRemoveUser(xmid);
            }
            layout.Enabled = true;
        }

        /// <summary>
        /// The "selected" flag is read into isme and passed inverted, so the button toggles.
        /// Example: a user bound with IsSelected true leads to OnSelectUser(id, false).
        /// </summary>
        private async void btnchosehime_Click(object sender, EventArgs e)
        {
            var layout = sender as View;
            layout.Enabled = false;
            Bundle bundledelete = (Bundle)layout.Tag;
            var xmid = bundledelete.GetLong("userid");
            var isme = bundledelete.GetBoolean("selected");
            if (_roomUserChange != null)
            {
                await _roomUserChange.OnSelectUser(xmid, !isme);
            }
            layout.Enabled = true;
        }

        /// <summary>
        /// Behaves the same as the leave button: it disables the icon, asks the callback to remove
        /// the user, and re-enables the icon after the await.
        /// </summary>
        private async void ivdelete_Click(object sender, EventArgs e)
        {
            var layout = sender as ImageView;
            layout.Enabled = false;
            Bundle bundledelete = (Bundle)layout.Tag;
            var xmid = bundledelete.GetLong("userid");
            if (_roomUserChange != null)
            {
                await _roomUserChange.OnRemoveUser(xmid);
            }
            layout.Enabled = true;
        }
    }

}
