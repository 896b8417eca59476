/*
 * Shows the user's blacklist in a pull-to-refresh list and lets the user remove an entry or open
 * that user's profile. Loading runs on a pool thread: LoadBlackList fetches the list, builds a
 * blackitemadapter and hands it to the list on the UI thread. An empty result or an exception
 * instead builds a one-row placeholder adapter whose text is the message to show. The adapter's
 * Wrong flag tells the click handlers whether the rows are real users. Removal calls the user
 * service in the background and deletes the row from the adapter's own list only when the call
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Shared.Business;
using com.solredex.controls;

namespace com.solredex
{
    /// <summary>
    /// Portrait-only screen that also acts as the XListView's refresh listener, so pull-to-refresh
    /// lands in onRefresh.
    /// </summary>
    [Activity(Label = "activity_black", Theme = "@style/Theme.MyHoloLight",ScreenOrientation= Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_black : ActivityBaseRegClose,IXListViewListener
    {
        public XListView lv;
        /// <summary>
        /// Replaced by each load, from a pool thread. The click handlers read blacklist and Wrong
        /// from whichever adapter was assigned last.
        /// </summary>
        private blackitemadapter da;
        private List<LBlack> list;

        public activity_black()
        {
        }

        public activity_black(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The layout must be set before InitView looks up views, and lv must exist before
        /// RegEvents attaches handlers. Only then does GetBaseData start the first load.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_black);
                
            InitView();

            RegEvents();

            GetBaseData();
        }

        void InitView()
        {
            lv = FindViewById<XListView>(Resource.Id.black_lv);
            
            FindViewById<ImageButton>(Resource.Id.back).Click +=activity_black_Click;
        }
        void activity_black_Click(object sender, EventArgs e)
        {
            XmFinish(false);
        }

        void RegEvents()
        {
            // Registers this activity so a pull on the list calls onRefresh. That refresh spinner
            // is later closed by stopRefresh in LoadBlackList or SetDefault.
            lv.setXListViewListener(this);
            lv.SetHideTime();

            lv.ItemClick += lv_ItemClick;
            lv.ItemLongClick += lv_ItemLongClick;
        }

        void lv_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // A nonzero Wrong means the only row is the placeholder message, so no menu is
            // offered.
            if (da.Wrong != 0) return;
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            string[] items = null;
            items = new string[] { "移除黑名单", "查看资料" };
            builder.SetItems(items, (de, a) =>
            {
                switch (a.Which)
                {
                    default:
                        return;
                    case 0:
                        // The list reports positions one higher than blacklist indices, so 1 is
                        // subtracted. For example, tapping the first user gives position 1, which
                        // maps to index 0. The same index is passed on so the row can be removed
                        // after the server call.
                        CancelPullBlack(da.blacklist[e.Position-1].ObvoNoId,e.Position-1);
                        break;
                    case 1:
                        LookUserInfo(e.Position-1);
                        break;
                }
            });
            builder.Show();
        }
        void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Same placeholder guard as the long click: tapping the message row does nothing.
            if (da.Wrong != 0) return;
            LookUserInfo(e.Position - 1);
        }
        /// <summary>
        /// Opens look_other_info with the id, head image and nickname of the user at this blacklist
        /// index, which is already shifted down by one from the list position.
        /// </summary>
        void LookUserInfo(int position)
        {
            Intent intent = new Intent(this, typeof(look_other_info));
            Bundle b = new Bundle();
            b.PutLong("obvonoid", da.blacklist[position].ObvoNoId);
            b.PutString("headimg", da.blacklist[position].HeadImg);
            b.PutString("nickname", da.blacklist[position].NickName);
            intent.PutExtras(b);
            this.StartActivity(intent);
        }
        /// <summary>
        /// Shows a loading dialog and runs the removal off the UI thread. Only on success is the
        /// row at position dropped from the adapter's list and the list redrawn. On failure a short
        /// toast is shown and the list stays as it is.
        /// </summary>
        void CancelPullBlack(long obvonoid,int position)
        {
            ShowLoading("提交请求中...", true);
            Task.Run(()=>{
                UserService serv = BusinessManager.UserServiceInstance();
                bool ret;
                try
                {
                    // Blocking on the task is acceptable here because this lambda runs on a pool
                    // thread. Any exception is folded into ret = false, so it reaches the same
                    // failure toast.
                    ret = serv.CancelPullBlack(obvonoid).GetAwaiter().GetResult();
                }
                catch (Exception)
                {
                    ret = false;
                }
                this.XmRunOnUiThread(() =>
                {
                    if (ret)
                    {
                         HideLoading();
                     
                      da.blacklist.RemoveAt(position);
                      da.NotifyDataSetChanged();
                    }
                    else
                    {
                          HideLoading();
                         Toast.MakeText(this,"移除黑名单失败",ToastLength.Short).Show();
                    }
                });
            });
        }

        /// <summary>
        /// Returns at once. LoadBlackList does the load on a pool thread, so calling this from the
        /// refresh thread adds a second hop.
        /// </summary>
        async void GetBaseData()
        {
            Task.Run(LoadBlackList);
        }
        /// <summary>
        /// Builds a one-item list whose BlackTime carries the message text. Mode 2 makes the
        /// adapter draw the message layout and makes the click handlers ignore taps. stopRefresh
        /// ends any pull-to-refresh in progress.
        /// </summary>
        void SetDefault(string x)
        {
            list = new List<LBlack>();
            LBlack b = new LBlack();
            b.BlackTime = x;
            list.Add(b);
            da = new blackitemadapter(this,list,2);
            this.XmRunOnUiThread(() =>
            {
                lv.stopRefresh();
                lv.Adapter = da;
            });
        }

        /// <summary>
        /// Waits 500 ms on a pool thread before reloading.
        /// </summary>
        public void onRefresh()
        {
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(500);
                GetBaseData();
            });
        }
        /// <summary>
        /// Runs on a pool thread and blocks on GetBlackList. A non-empty result gets a normal
        /// adapter (mode 0). A null or empty result gets the placeholder for no blacklisted users.
        /// Any exception gets the load-failure placeholder.
        /// </summary>
        void LoadBlackList()
        {
            try
            {
                UserService serv = BusinessManager.UserServiceInstance();
                var list = serv.GetBlackList().GetAwaiter().GetResult();
                if (list != null && list.Count > 0)
                {
                    da = new blackitemadapter(this, list, 0);
                    this.XmRunOnUiThread(() =>
                    {
                        // The adapter is swapped and the refresh indicator stopped on the UI
                        // thread, because list views must only be touched there.
                        lv.Adapter = da;    
                        lv.stopRefresh();
                    });
                }
                else
                    SetDefault("没有黑名单用户");
            }
            catch (Exception)
            {
                SetDefault("加载失败");
            }
        }
    }

    /// <summary>
    /// Binds LBlack items to rows. Depending on Wrong, every row uses either the user layout or the
    /// message layout.
    /// </summary>
    public class blackitemadapter : BaseAdapter<LBlack>
    {
       private Activity context;
        public List<LBlack> blacklist;
        private DisplayImageOptions option;
        private float scale;
        private int headimgwidth;

        /// <summary>
        /// 0 means blacklist holds real users. Any other value means each item is a message holder
        /// whose text sits in BlackTime.
        /// </summary>
        public int Wrong;
        public blackitemadapter(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
        public blackitemadapter(Activity context, List<LBlack> blacklist,int ifwrong)
        {
            this.blacklist = blacklist;
            this.context = context;
            this.Wrong = ifwrong;
            global::Android.Util.DisplayMetrics metric = new global::Android.Util.DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(metric);
            scale = metric.Density;
            // Head image size in pixels, obtained from DisplayUtil.dip2px with 104 and the display
            // density. Half of it is passed to the image options.
            headimgwidth = DisplayUtil.dip2px(104, scale);
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.default_head, headimgwidth / 2);
        }
        public override int Count
        {
            get { return blacklist.Count; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override LBlack this[int index]
        {
            get { return blacklist[index]; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = blacklist[position];

            var view = convertView;
            // Each adapter instance stays in one mode for its whole life. A recycled convertView
            // therefore always comes from the same layout as the one this branch expects.
            if (Wrong != 0)
            {
                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.list_item_wrong, parent, false);
                }

                var tvnowrong = view.FindViewById<TextView>(Resource.Id.list_wrong_nodata);
                tvnowrong.Visibility = Android.Views.ViewStates.Visible;
                tvnowrong.Text = item.BlackTime;
                var ll = view.FindViewById<LinearLayout>(Resource.Id.list_item_ok);
                // The message layout also holds a normal-item section, which is hidden so only the
                // message text shows.
                ll.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                BlackHolder holder;
                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.list_item_black_people, parent, false);
                    holder = new BlackHolder();
                    holder.tvnickname = view.FindViewById<TextView>(Resource.Id.item_black_nickname);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.black_headimg);
                    holder.tvblacktime = view.FindViewById<TextView>(Resource.Id.item_black_blacktime);

                    // The holder is stored in Tag so recycled rows skip the FindViewById lookups.
                    // It derives from Java.Lang.Object because View.Tag only takes Java objects.
                    view.Tag = holder;

                }
                else
                    holder = (BlackHolder)view.Tag;
                holder.tvnickname.Text = item.NickName;
                holder.tvblacktime.Text = item.BlackTime;
                XmImageLoader.XmInstance.DisplayHeader(item.HeadImg, holder.headimg, option, headimgwidth, headimgwidth);

            }
            return view;
        }
    }

    /// <summary>
    /// View holder for one blacklist row. It extends Java.Lang.Object so it can be stored in
    /// View.Tag.
    /// </summary>
    public class BlackHolder : Java.Lang.Object
    {
        public TextView tvnickname;
        public ImageView headimg;
        public TextView tvblacktime;
    }
}
