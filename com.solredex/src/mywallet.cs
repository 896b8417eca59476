/*
 * Shows a balance and a paged transaction list loaded from the user service, with buttons that
 * open the activity_recharge, activity_withdrawals and activity_payset screens. Loading runs on
 * background tasks, and every view change is posted back through XmRunOnUiThread. OnCreate first
 * shows cached first-page rows. RefrshData then reloads page one, BindPage builds a new adapter,
 * and pageIndex goes back to 0. The load-more footer appends later pages to that same adapter.
 * Data that arrives while the activity is hidden sets needNotifyChanged, and OnResume or
 * OnActivityResult notifies the list later.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Obvono.Shared;
using Obvono.Shared.Business;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Core;
using com.solredex.controls;
using Android.Util;

namespace com.solredex
{
    [Activity(Label = "mywallet", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class mywallet : ActivityBaseRegClose,IXListViewListener
    {
        ImageButton back;
        Button btnrecharge, btnwithdrawals;
        TextView tvcardnum;
        ImageButton set;

        PopupWindow popmenu;
        TextView tvbalance;

        transaction_item_adapter da;
        XListView lv;
        View loadmore;
        LinearLayout layout_load;
        TextView tv_load;
        ProgressBar progress;
        /// <summary>
        /// Rows per request; each load-more asks for the page after pageIndex, so after a refresh
        /// (pageIndex 0) the first footer tap requests page 1.
        /// </summary>
        int pageSize = 20;
        int pageIndex = 0;
        /// <summary>
        /// Blocks a second footer tap while a page is loading; it is cleared on the UI thread when
        /// the load ends, with or without rows.
        /// </summary>
        bool loadingMore;
        /// <summary>
        /// Set when the adapter's data changes while the activity is not visible; OnResume and
        /// OnActivityResult then call NotifyDataSetChanged once and clear it.
        /// </summary>
        protected bool needNotifyChanged;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.activity_mywallet);
            // The footer must be inflated before InitView, which looks up the progress bar and
            // text view inside it; in the other order loadmore would still be null there.
            this.loadmore = (LinearLayout)this.LayoutInflater.Inflate(Resource.Layout.layout_listview_load_more, null);
            layout_load = this.loadmore.FindViewById<LinearLayout>(Resource.Id.layout_load);
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            // scale and headerheight are set before any load starts because RefrshData(true) opens
            // the pull header to headerheight.
            scale = metrics.Density;
            headerheight = DisplayUtil.dip2px(60, scale);

            InitView();
            RegEvents();

            lv.OverScrollMode = OverScrollMode.Never;
            // Added as a non-selectable footer, so taps are handled by layout_load's click handler
            // rather than as a list item.
            this.lv.AddFooterView(this.loadmore,null,false);
            InitData();
        }
        void InitView()
        {
            back = FindViewById<ImageButton>(Resource.Id.back);
            btnrecharge = FindViewById<Button>(Resource.Id.imgbtnrecharge);
            btnwithdrawals = FindViewById<Button>(Resource.Id.imgbtnwithdrawals);
            tvcardnum = FindViewById<TextView>(Resource.Id.tv_cardnum);
            set = FindViewById<ImageButton>(Resource.Id.imgbtnset);
            tvbalance = FindViewById<TextView>(Resource.Id.tv_balance);
            lv = FindViewById<XListView>(Resource.Id.lvallrecord);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.progress);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.wg_listview_load_more_text);
            
        }
        void RegEvents()
        {
            back.Click += back_Click;
            btnrecharge.Click += btnrecharge_Click;
            btnwithdrawals.Click += btnwithdrawals_Click;

            set.Click += set_Click;
            // Routes the list's pull-to-refresh to onRefresh below.
            lv.setXListViewListener(this);
            lv.SetHideTime();
            layout_load.Click+=layout_load_Click;
        }
        void layout_load_Click(object sender, EventArgs e)
        {
            if (loadingMore) return;
            loadingMore = true;
            // The current adapter is captured so that, if a refresh replaces da while this page
            // loads, the page is dropped instead of appended to the new list, and pageIndex stays
            // unchanged.
            var target = da;
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            Task.Run(() =>
            {
                List<LTransactionItem> transactions = new List<LTransactionItem>();
                var service = BusinessManager.UserServiceInstance();
                // Example: with pageIndex 2 and pageSize 20 this requests page 3; pageIndex
                // becomes 3 only after the rows are appended on the UI thread, so an empty or
                // failed load leaves the same page to be requested again.
                int nextpageindex = pageIndex + 1;
                List<LTransactionItem> list = service.LoadNextPageTransaction(pageSize, nextpageindex);
                if (list != null&&list.Count>0)
                {
                    if(!ActivityIsVisiable)
                    {
                        needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() => { tv_load.Text = "加载更多"; progress.Visibility = ViewStates.Gone; loadingMore = false;
                        if (target == da) { pageIndex = nextpageindex; da.list.AddRange(list); da.NotifyDataSetChanged(); } });
                    return;
                }
                // A null or empty page only restores the footer and shows a toast; pageIndex does
                // not advance.
                XmRunOnUiThread(() => { tv_load.Text = "加载更多"; progress.Visibility = ViewStates.Gone; loadingMore = false;
                Toast.MakeText(this, "当前没有更多数据啦", ToastLength.Short).Show();
                });
                return;
            });
        }
        void ShowRightMenu()
        {
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            View moreview = LayoutInflater.Inflate(Resource.Layout.layout_right, null);
            var layout_delete = moreview.FindViewById<LinearLayout>(Resource.Id.layoutdelete);
            var layoutpayset = moreview.FindViewById<LinearLayout>(Resource.Id.layoutfriwallect);
            layoutpayset.Click += layoutpayset_Click;
            // A new popup is built on every tap of the set button, and popmenu keeps the latest
            // one so layoutpayset_Click can dismiss it; its width comes from DisplayUtil.dip2px
            // with 140 and the screen density.
            popmenu = new PopupWindow(moreview, DisplayUtil.dip2px(140, metrics.Density), ViewGroup.LayoutParams.WrapContent);
            // A background drawable, together with Focusable and OutsideTouchable, lets a touch
            // outside the popup close it.
            popmenu.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            popmenu.Focusable = true;
            popmenu.OutsideTouchable = true;
            popmenu.ContentView = moreview;
            popmenu.ShowAsDropDown(set, 10, 0);
        }
        void InitData()
        {
            Task.Run(() => 
            {
                
                var lfservice = BusinessManager.UserServiceInstance();
                int amounbt;
                int gfamount;
                // Cached rows are shown only when the cache holds at least one row; either way
                // fresh data is then requested, and it replaces the cached adapter.
                List<LTransactionItem> ltlist = lfservice.LoadFristTransactionFromCache(out amounbt, out gfamount);
                if (ltlist != null && ltlist.Count > 0)
                {
                    BindPage(amounbt, gfamount, ltlist, true);
                    RefrshData(false);
                    return;
                }
                RefrshData(false);
                return;
            });
        }
        float scale;
        int headerheight;
        /// <summary>
        /// OnActivityResult passes true to open the header in its refreshing state before loading;
        /// InitData and the pull gesture pass false.
        /// </summary>
        private void RefrshData(bool showAnimation = false)
        {
            if (showAnimation)
            {
                XmRunOnUiThread(() => { 
                    lv.mHeaderView.setState(2);
                    lv.mPullRefreshing = true;
                    lv.updateHeaderHeight((float)headerheight);
                });//执行动画
            }
            Task.Run(() =>
            {
                var lfservice = BusinessManager.UserServiceInstance();
                int amounbt, gfamount;
                List<LTransactionItem> ltlist= lfservice.LoadFirstTransaction(pageSize, out amounbt, out gfamount);
                // An empty but non-null list still rebinds, showing the new balance and an empty
                // list; only null keeps the old adapter and just closes the header.
                if (ltlist != null )
                {
                    BindPage(amounbt, gfamount, ltlist, true);
                    // Reset after BindPage so the next load-more asks for page 1 of the fresh
                    // data.
                    this.pageIndex = 0;
                    return;
                }
                XmRunOnUiThread(()=>{ 
                    lv.stopRefresh();
                });
                return;
            });
        }

        private void BindPage(    int amount, int giftamount,List<LTransactionItem> items,bool stopRefresh)
        {
            // Every bind creates a new adapter; layout_load_Click compares against this reference
            // to drop pages fetched for an older one. Both callers run this on a background task,
            // and only the view updates below are posted to the UI thread.
            da = new transaction_item_adapter(this, items);
            if(!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread(() => {
                tvbalance.Text = amount.ToMoneyStr();
                lv.Adapter = da;
                if(stopRefresh)
                {
                    lv.stopRefresh();
                }
            });
        }
        #region events
        void layoutpayset_Click(object sender, EventArgs e)
        {
            this.StartActivity(typeof(activity_payset));
            popmenu.Dismiss();
        }
        void set_Click(object sender, EventArgs e)
        {
            ShowRightMenu();
        }
        void btnwithdrawals_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_withdrawals));
            // An Ok result from this screen reaches OnActivityResult, which refreshes only for
            // request codes 300 and 301.
            StartActivityForResult(intent, CashMoney_REQUEST);
        }
        void btnrecharge_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_recharge));
            StartActivityForResult(intent, ChargeMoney_REQUEST);
        }
        void back_Click(object sender, EventArgs e)
        {
            XmFinish(false);
        }
        #endregion
        public void onRefresh()
        {
            RefrshData(false);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The deferred notification runs first, before any refresh that the result starts.
            if(needNotifyChanged)
            {
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
            if (resultCode == Result.Ok)
            {
                switch (requestCode)
                {
                    // Both request codes reload page one with the header animation; other codes
                    // and non-Ok results get only the deferred notification.
                    case 300:
                        {
                            RefrshData(true);
                            break;
                        }
                    case 301:
                        {
                            
                            RefrshData(true);
                            break;
                        }
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Delivers data changes that arrived while the activity was hidden.
            if (needNotifyChanged)
            {
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }
    }
}
