/*
 * Renders a ranking of LTaskUser entries in list order: each row shows an avatar, nickname, praise
 * count and harvest. The first three rows get medal images, and the logged-in user's row is
 * highlighted. Rows are recycled through a TaskUserHolder kept in the view's Tag, so both the
 * medal and highlight code set the views they touch in every branch. Tapping an avatar opens
 * activity_profile for the logged-in user or look_other_info for anyone else, with the user's head
 * image, nickname and id in a Bundle. The logged-in id comes from preferences under LoginXmUserId,
 * with default 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;
using Android.Views;
using Android.Widget;
using Obvono.Shared;
using Obvono.AndroidDriver;
using com.solredex.controls;
using Android.Content;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Util;
using Com.Nostra13.Universalimageloader.Core;
namespace com.solredex
{
    public class payment_item_adapter : BaseAdapter<LTaskUser>
    {
        Activity context;
        List<LTaskUser> userlist;
        private float scale;
        /// <summary>
        /// Read from preferences on each access, so rows pick up a changed login without rebuilding
        /// the adapter.
        /// </summary>
        protected long XmUserId
        {
            get { return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0); }
        }
        private int headerwidth;
        //头像的ImageLoader
        DisplayImageOptions option;

        /// <summary>
        /// Constructor used by the Xamarin.Android runtime when wrapping an existing Java object;
        /// it leaves context and list unset.
        /// </summary>
        public payment_item_adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        : base(handle, transfer)
        {
        }
        public payment_item_adapter(Activity context, List<LTaskUser> list)
        {
            this.context = context;
            userlist = list;

            // headerwidth is 104 dp converted to pixels with the screen density; half of it goes
            // to the avatar image options together with the default avatar drawable.
            DisplayMetrics dm = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;

            headerwidth = DisplayUtil.dip2px(104, scale);

            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.defaultuser, headerwidth / 2);
        }

        public override int Count
        {
            get { return userlist.Count; }
        }
        public override LTaskUser this[int index]
        {
            get { return userlist[index]; }
        }
        public override long GetItemId(int position)
        {
            // The position doubles as the item id.
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            var user = userlist[position];
            
            View view = convertView;
            TaskUserHolder holder;
            // Views are inflated and looked up only for a new row; a recycled row reuses the
            // holder stored in its Tag.
            if (convertView ==null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.user_praised, parent, false);
                holder = new TaskUserHolder();
                holder.golden = view.FindViewById<ImageView>(Resource.Id.goldenimg);
                holder.nickname = view.FindViewById<TextView>(Resource.Id.userpraised_nickname);
                holder.headimg = view.FindViewById<ImageView>(Resource.Id.userpraised_headimg);
                holder.money = view.FindViewById<TextView>(Resource.Id.userpraised_money);
                holder.praise = view.FindViewById<TextView>(Resource.Id.userpraised_number);
                holder.layoutmain = view.FindViewById<LinearLayout>(Resource.Id.userpraised_layoutmain);
                holder.praiseimg = view.FindViewById<ImageView>(Resource.Id.userpraised_img);
                holder.moneyimg = view.FindViewById<ImageView>(Resource.Id.userpraised_moneyimg);
                view.Tag = holder;
            }
            else
            {
                holder = (TaskUserHolder)view.Tag;
            }
            // Positions 0, 1 and 2 get the three ranking drawables; later rows use Invisible,
            // which keeps the image's space so rows stay aligned.
            if (position == 0)
            {
                holder.golden.Visibility = ViewStates.Visible;
                holder.golden.SetImageResource(Resource.Drawable.jin_ranking);
            }
            else
                if (position == 1)
                {
                    holder.golden.Visibility = ViewStates.Visible;
                    holder.golden.SetImageResource(Resource.Drawable.yin_ranking);
                }
                else
                    if (position == 2)
                    {
                        holder.golden.Visibility = ViewStates.Visible;
                        holder.golden.SetImageResource(Resource.Drawable.tong_ranking);
                    }
                    else
                    {
                        holder.golden.Visibility = ViewStates.Invisible;
                    }
            XmImageLoader.XmInstance.DisplayHeader(user.HeadImg, holder.headimg,option,headerwidth,headerwidth);
            holder.nickname.Text = user.NickName;
            // Praise is wrapped in parentheses, e.g. 12 shows as (12); harvest is shown as its
            // plain string.
            holder.praise.Text = "(" + user.Praise + ")";
            holder.money.Text = user.Harvest+"";

            // Highlight for the logged-in user's own row; the else branch restores colours,
            // background and icons so a recycled highlighted row does not keep them.
            if (XmUserId == user.UserId)
            {
                holder.nickname.SetTextColor(Android.Graphics.Color.White);
                holder.money.SetTextColor(Android.Graphics.Color.White);
                holder.praise.SetTextColor(Android.Graphics.Color.White);
                holder.layoutmain.SetBackgroundColor(context.Resources.GetColor(Resource.Color.abalonehallowthirds));
                holder.praiseimg.SetImageResource(Resource.Drawable.iconfont_wodedianzan);
                holder.moneyimg.SetImageResource(Resource.Drawable.jine_eye);
            }
            else {
                holder.nickname.SetTextColor(context.Resources.GetColor(Resource.Color.userpraisetext));
                holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.userpraisemoney));
                holder.praise.SetTextColor(context.Resources.GetColor(Resource.Color.abalonehallowthirds));
                holder.layoutmain.SetBackgroundResource(Resource.Drawable.condition_normal);
                holder.praiseimg.SetImageResource(Resource.Drawable.iconfont_dianzan);
                holder.moneyimg.SetImageResource(Resource.Drawable.jine_close);
            }

            // The row position travels in the avatar's Tag; removing the handler before adding it
            // leaves a recycled view with exactly one subscription.
            SeeUserDetail bean = new SeeUserDetail();
            bean.position = position;
            holder.headimg.Tag = bean;
            holder.headimg.Click -= headimg_Click;
            holder.headimg.Click += headimg_Click;
            return view;
        }
        /// <summary>
        /// Resolves the user at click time from the Tag's position, ignoring clicks with a missing
        /// Tag or a position no longer inside the list.
        /// </summary>
        private void headimg_Click(object sender, EventArgs e)
        {
            long loginid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
            ImageView image = (ImageView)sender;
            if (image.Tag != null && image.Tag is SeeUserDetail)
            {
                SeeUserDetail bean = (SeeUserDetail)image.Tag;
                int position = bean.position;
                if (userlist.Count <= position)
                {
                    return;
                }
                Bundle datas = new Bundle();
                datas.PutString("headimg", userlist[position].HeadImg);
                datas.PutString("nickname", userlist[position].NickName);
                datas.PutLong("obvonoid", userlist[position].UserId);
                // Both targets receive the same Bundle; only the activity differs between the
                // user's own avatar and anyone else's.
                if (loginid == userlist[position].UserId)
                {
                    Intent i = new Intent(context, typeof(activity_profile));
                    i.PutExtras(datas);
                    context.StartActivity(i);
                }
                else
                {
                    Intent i = new Intent(context, typeof(look_other_info));
                    i.PutExtras(datas);
                    context.StartActivity(i);
                }
            }
        }
        /// <summary>
        /// 分为单位转换
        /// </summary>
        /// <param name="moneyint"></param>
        /// <returns></returns>
        public string moneystr(int moneyint)
        {
            // Divides by 100 as a decimal and formats with the current culture, so 1234 becomes
            // 12.34 and 5 becomes 0.05.
            decimal a = Convert.ToDecimal(moneyint);
            return (a / 100).ToString();
        }
    }
    /// <summary>
    /// Extends Java.Lang.Object so it can be stored in a View's Tag, which holds a Java object.
    /// </summary>
    public class TaskUserHolder : Java.Lang.Object
    {
        public ImageView golden, headimg;
        public TextView nickname, praise, money;
        public ImageView praiseimg;
        public LinearLayout layoutmain;
        public ImageView moneyimg;
    }
}
