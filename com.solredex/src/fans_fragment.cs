/*
 * Fragment that lists the user's fans in an XListView with a tap-to-load-more footer. The first
 * launch loads fans once. Pull-to-refresh and CompulsoryRefreshData fetch a fresh list after a GPS
 * fix, and the footer appends the next page. Each of these runs service work on a background task
 * and touches views through XmRunOnUiThread. While the fragment is hidden, needNotifyChanged is
 * set so OnResume refreshes the adapter later, and the list is saved to and restored from the
 * state bundle as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
using Obvono.Enums;
using Obvono.TransModel;
using Android.Util;

namespace com.solredex
{
    public class fans_fragment : FragmentBase,IXListViewListener
    {

        public View view;//fragment视图
        XListView lv;//列表
        friend_adapter da;//数据适配器
        List<LAttention> list;//数据源,关注对象列表

        /// <summary>
        /// Next page to ask FansPaged for; it advances after each page that returns rows and is
        /// reset to 1 when a fresh list replaces the data.
        /// </summary>
        private int pageindex = 1;
        /// <summary>
        /// Set while a footer load is running so further footer taps are ignored until it finishes.
        /// </summary>
        private bool isLoadingMore;
        /// <summary>
        /// A list shorter than this is taken to have no further pages, so the load-more footer is
        /// hidden.
        /// </summary>
        private int pagesize = 15;

        private IGpsProvider gpsProvider;
        private float scale;
        /// <summary>
        /// Height in pixels the header is expanded to when a refresh is shown by code, converted
        /// from 60 dp with the screen density.
        /// </summary>
        private int headerheight;
        private View loadmore;
        private LinearLayout layout_load;
        private ProgressBar progress;
        private TextView tv_load;

        public fans_fragment()
            : base()
        {

        }
        public fans_fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            gpsProvider = ComponentManager.CreateGpsProvier();
        }

        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.near_by_people, container, false);
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.list_footview, null);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.layout_loadmore);
            InitView();
            lv.OverScrollMode = OverScrollMode.Never;
            // The footer is added as not selectable, so taps reach only its own click handler.
            lv.AddFooterView(loadmore, null, false);

            RegEvents();

            var metric = new DisplayMetrics();
            this.Activity.WindowManager.DefaultDisplay.GetMetrics(metric);
            scale = metric.Density;
            headerheight = DisplayUtil.dip2px(60f, scale);
            // CheckRefreshTime does nothing until this is set, so it cannot touch the list before
            // the views exist.
            this.isCreated = true;
            return view;
        }

        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);
            // Nothing is saved for a null or empty list, so a restore then shows the empty
            // placeholder.
            if (list != null && list.Count > 0)
            {
                outState.PutString("peolist", list.ToJson());
            }
        }
        protected override void OnRestoreState(Bundle savedInstanceState)
        {
            base.OnRestoreState(savedInstanceState);
            try
            {
                var peolist_string = savedInstanceState.GetString("peolist");
                if (!string.IsNullOrEmpty(peolist_string))
                {
                    list = peolist_string.ToObject<List<LAttention>>(true);
                }
                // Covers both a missing key and a saved list that deserialized to nothing.
                if (list == null || list.Count == 0)
                {
                    SetEmpty();
                }
                else
                {
                    BindData();
                }
            }
            catch (Exception ep)
            {
                ComponentManager.ReportError(ep);
            }
        }

        protected override void OnFirstTimeLaunched()
        {
            base.OnFirstTimeLaunched();
            // Runs the blocking service call off the UI thread; BindData and SetEmpty switch back
            // to it for view work.
            Task.Run(() =>
            {
                var service = BusinessManager.UserServiceInstance();
                var reponse = service.LoadFansWhenOpen();
                var result = reponse.GetAwaiter().GetResult();
                if (result != null && result.Count > 0)
                {
                    list = result;
                    BindData();
                }
                else
                {
                    SetEmpty();
                }
            });
        }
        private void BindData()
        {
            XmRunOnUiThread(() =>
            {
                da = new friend_adapter(this.Activity, list, state: 3);
                da.SetIsEmpty(false);
                // A hidden fragment still gets its adapter; the flag makes OnResume notify it once
                // it is shown again.
                if (!ActivityIsVisiable)
                {
                    needNotifyChanged = true;
                }
                XmRunOnUiThread(() =>
                {
                    lv.Adapter = da;
                    // With a page size of 15, a first load of 9 fans hides the footer and a load
                    // of 15 shows it.
                    if (list.Count < pagesize)
                    {
                        layout_load.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        layout_load.Visibility = ViewStates.Visible;
                    }
                });
            });
        }

        private void InitView()
        {
            lv = view.FindViewById<XListView>(Resource.Id.lv_near_people);
            lv.setXListViewListener(this);
            lv.SetPageFrom(PageFrom.Fans);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.progressBar1);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_loadmore);
        }

        private void RegEvents()
        {
            lv.ItemClick += lv_ItemClick;
            layout_load.Click += layout_load_Click;
        }
        void layout_load_Click(object sender, EventArgs e)
        {
            // Taps are refused during a pull refresh, which replaces the list, and during another
            // page load.
            if (lv.mPullRefreshing || isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            Task.Run(() =>
            {

                UserService service = BusinessManager.UserServiceInstance();
                var response = service.FansPaged(pageindex);
                var result = response.GetAwaiter().GetResult();
                if (result != null && result.Count > 0)
                {
                    if (!ActivityIsVisiable)
                    {
                        needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        // Rows are appended to the list the adapter already holds, so
                        // NotifyDataSetChanged is enough to show them.
                        list.AddRange(result);
                        da.NotifyDataSetChanged();
                        pageindex++;
                        isLoadingMore = false;
                    });
                    return;
                }
                // Reached on a null or empty page: the footer is restored and pageindex stays, so
                // the next tap asks for the same page.
                XmRunOnUiThread(() =>
                {
                    tv_load.Text = "加载更多";
                    progress.Visibility = ViewStates.Gone;
                    Toast.MakeText(this.Activity, "当前没有更多数据啦", ToastLength.Short).Show();
                    isLoadingMore = false;
                });
            });


        }
        private void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the list header, so data rows start at 1 and map to list index
            // Position - 1.
            if (e.Position == 0)
            {
                return;
            }
            if (lv != null && lv.mPullRefreshing)
            {
                return;
            }
            // Also skips the footer row, whose position is one past the last item.
            if (list != null && list.Count > e.Position - 1)
            {
                var item = list[e.Position - 1];
                var it = new Intent(this.Activity, typeof(look_other_info));
                var bundle = new Bundle();
                bundle.PutString("headimg", item.HeadImg);
                bundle.PutString("nickname", item.NickName);
                bundle.PutInt("age", item.Age);
                bundle.PutString("distance", item.Distance);
                bundle.PutString("lastfreshtime", item.LastestTime);
                // Any sex other than Male is passed as the female label.
                if (item.Sex == ESex.Male)
                {
                    bundle.PutString("sex", "男");

                }
                else
                {
                    bundle.PutString("sex", "女");

                }
                bundle.PutLong("obvonoid", item.ObvoNoId);
                it.PutExtras(bundle);
                this.Activity.StartActivity(it);
            }
        }
        /// <summary>
        /// Shows an empty state by giving the adapter a single blank item flagged as empty, and
        /// hides the footer since there is nothing to page.
        /// </summary>
        public void SetEmpty()
        {
            List<LAttention> tlist = new List<LAttention>();
            LAttention attention = new LAttention();
            tlist.Add(attention);
            da = new friend_adapter(this.Activity, tlist, state: 3);
            da.SetIsEmpty(true);
            if (!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread((() =>
            {
                lv.Adapter = da;
                // Ends any running pull refresh as well.
                lv.stopRefresh();
                layout_load.Visibility = ViewStates.Gone;
            }));
        }
        public void CheckRefreshTime()
        {
            // Skipped while a refresh is running or before the views are created.
            if ((lv != null && lv.mPullRefreshing) || (!isCreated))
            {
                return;
            }
            Task.Run(() =>
            {
                // The last refresh time is read with the logged-in user id, or 0 if none is
                // stored, passed alongside the key.
                var s = ComponentManager.PreferenceProviderInstance().GetString("LastReflushFansTime", ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
                if (string.IsNullOrEmpty(s))
                {
                    CompulsoryRefreshData();
                }
                else
                {
                    var time = default(DateTime);
                    // An unparsable value triggers nothing; a missing one forces a refresh above.
                    if (DateTime.TryParse(s, out time))
                    {
                        // A stored time of 10:00 checked at 10:25 UTC is over 20 minutes old, so
                        // the list is refreshed; at 10:15 it is not.
                        if (time.AddMinutes(20) < DateTime.UtcNow)
                        {
                            CompulsoryRefreshData();
                        }
                    }
                }
            });

        }
        /// <summary>
        /// 强行刷新数据
        /// </summary>
        /// <param name="showRefreshing"></param>
        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            // When a refresh is not started by a pull, the header is put in its refreshing state
            // here and the list is scrolled to the top.
            if (showRefreshing)
            {
                XmRunOnUiThread(() =>
                {
                    lv.SetSelection(0);
                    lv.mHeaderView.setState(XListViewHeader.STATE_REFRESHING);
                    lv.mPullRefreshing = true;
                    lv.updateHeaderHeight(headerheight);
                });
            }
            // Removing before adding keeps one subscription even if refreshes are started
            // repeatedly.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocation(true, true);
        }


        private async void gpsProvider_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            // Unsubscribes at once so each GetLocation request is answered by a single handler
            // run.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            List<LAttention> temp = await Task.Run(() =>
            {
                // A failed fix or a missing WGS84 position yields null, which the last branch
                // below handles by only stopping the refresh and keeping the current list.
                if (e.LocationedSucess && e.LocationWs84 != null)
                {
                    UserService service = BusinessManager.UserServiceInstance();
                    var reponse = service.FreshFans(e.LocationWs84);
                    var result = reponse.GetAwaiter().GetResult();
                    return result;

                }
                return null;
            });
            // The await may resume after OnDestroy, and view work is skipped in that case.
            if (_isDestroyed)
            {
                return;
            }
            if (temp != null && temp.Count > 0)
            {
                list = temp;

                // Built off the UI thread after the await; AttachAdapter attaches it on the UI
                // thread.
                da = new friend_adapter(this.Activity, list, 3);
                da.SetIsEmpty(false);
                if (!ActivityIsVisiable)
                {
                    needNotifyChanged = true;
                }
                XmRunOnUiThread(() =>
                {
                    // A fresh list starts paging again from page 1.
                    pageindex = 1;
                    AttachAdapter();
                });
            }
            else if (temp != null)
            {
                list = temp;
                SetEmpty();
            }
            else
            {
                XmRunOnUiThread(() =>
                {
                    StopRefresh();
                });
            }
        }

        /// <summary>
        /// Must run on the UI thread: swaps in the adapter held in da, ends the refresh and applies
        /// the same footer rule as BindData.
        /// </summary>
        void AttachAdapter()
        {
            lv.Adapter = da;
            lv.stopRefresh();
            if (list.Count < pagesize)
            {
                layout_load.Visibility = ViewStates.Gone;
            }
            else
            {
                layout_load.Visibility = ViewStates.Visible;
            }
        }
        void StopRefresh()
        {
            lv.stopRefresh();
        }


        public override void OnDestroy()
        {
            // Set before base teardown so a pending location handler sees it.
            _isDestroyed = true;
            base.OnDestroy();
        }



        #region IXListViewListener 成员


        public void onRefresh()
        {
            Task.Run(() =>
            {
                // The refresh runs after a 200 ms pause on a background task, with showRefreshing
                // false so the header state is not set again here.
                System.Threading.Thread.Sleep(200);
                CompulsoryRefreshData(showRefreshing: false);
            });
        }

        #endregion
        public override void OnResume()
        {
            base.OnResume();
            // Applies a data change that arrived while the fragment was hidden; the flag stays set
            // until an adapter exists.
            if (needNotifyChanged)
            {
                if (da != null)
                {
                    da.NotifyDataSetChanged();
                    needNotifyChanged = false;
                }
            }
        }

        /// <summary>
        /// Fixed name returned to the base class as this fragment's state key.
        /// </summary>
        public override string SaveStateKey
        {
            get
            {
                return "fans_fragment";
            }
        }
    }
}
