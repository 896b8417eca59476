/*
 * Shows nearby people in an XListView with a tappable load-more footer. On first launch, the list
 * comes from the user service's cached open-time query. A pull refresh, a forced refresh, or a
 * stale time check gets a GPS fix and then loads fresh results, and the footer click appends
 * further pages. Service calls run on Task.Run and views are changed through XmRunOnUiThread.
 * Adapter changes made while the fragment is not visible set needNotifyChanged, which OnResume
 * consumes. The list is kept across state saves as JSON under the "peolist" key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Core;
using Obvono.Enums;

namespace com.solredex
{
    [Activity(Label = "nearby_peo")]
    public class nearby_peo : FragmentBase, IXListViewListener
    {
        private nearby_peo_itemadapter da;
        private List<LNearByPeo> peoList;
        public XListView lv_peolist;


        private View loadmore;
        private LinearLayout layout_load;
        private View view;
        private ProgressBar progress;
        private TextView tv_load;
        /// <summary>
        /// The footer is offered only when a loaded list reaches this size; for example 12 people
        /// hide it and 15 show it.
        /// </summary>
        private int pagesize = 15;

        private Obvono.Core.IGpsProvider gpsProvider;

        /// <summary>
        /// Screen density, used to convert the 60 dp header height needed by CompulsoryRefreshData.
        /// </summary>
        private float scale;
        private int headerheight;


        public nearby_peo()
        {
        }


        public nearby_peo(IntPtr jnPtr, JniHandleOwnership transfer)
            : base(jnPtr, transfer)
        {

        }



        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            gpsProvider = Obvono.AndroidDriver.ComponentManager.CreateGpsProvier();
        }




        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            view = inflater.Inflate(Resource.Layout.nearby_peo, container, false);
            // Inflated without a parent because it is attached as a non-selectable list footer
            // below.
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.List_Load, null);
            InitView();
            RegEvents();

            lv_peolist.OverScrollMode = OverScrollMode.Never;
            lv_peolist.AddFooterView(loadmore, null, false);
            DisplayMetrics dm = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;
            headerheight = DisplayUtil.dip2px(60, scale);
            // CheckRefreshTime does nothing until this is set, because it needs the list view.
            isCreated = true;
            return view;
        }


        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);
            // Only a non-empty list is saved, so restoring after an empty state falls into the
            // placeholder branch.
            if (peoList != null && peoList.Count > 0)
            {
                outState.PutString("peolist", peoList.ToJson());
            }
        }


        protected override void OnRestoreState(Bundle savedInstanceState)
        {
            base.OnRestoreState(savedInstanceState);
            try
            {
                var strpeolist = savedInstanceState.GetString("peolist");
                if (!string.IsNullOrEmpty(strpeolist))
                {
                    // When the key is missing, peoList keeps its current value, and a null or
                    // empty list shows the placeholder row instead.
                    peoList = strpeolist.ToObject<List<LNearByPeo>>(true);
                }

                if (peoList == null || peoList.Count == 0)
                {
                    SetDefault("下拉刷新");
                }
                else
                {
                    BindData();
                }
            }
            catch (Exception ex)
            {
                // A failure while parsing or binding is reported rather than thrown out of the
                // restore.
                ComponentManager.ReportError(ex);
            }
        }

        protected override async void OnFirstTimeLaunched()
        {
            base.OnFirstTimeLaunched();

            // The service task is waited on synchronously inside Task.Run. BindData and SetDefault
            // then marshal the view changes to the UI thread themselves.
            await Task.Run(() =>
            {
                var us = BusinessManager.UserServiceInstance();
                var result = us.LoadFreshNearByWhenOpen().GetAwaiter().GetResult();
                if (result != null && result.Count > 0)
                {
                    peoList = result;
                    BindData();
                    return;
                }
                SetDefault("下拉刷新");
            });

        }

        private void BindData()
        {
            XmRunOnUiThread(() =>
            {
                // Mode 0 binds real rows; SetDefault uses mode 2 for its single placeholder row.
                da = new nearby_peo_itemadapter(Activity, peoList, 0);
                if (ActivityIsVisiable == false)
                {
                    needNotifyChanged = true;
                }
                lv_peolist.Adapter = da;
                if (lv_peolist.Count < pagesize)
                {
                    layout_load.Visibility = ViewStates.Gone;
                }
                else
                {
                    layout_load.Visibility = ViewStates.Visible;
                }
            });
        }

        private void InitView()
        {
            lv_peolist = view.FindViewById<XListView>(Resource.Id.lv_peolist);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.btn_loadmore);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.bar_waiting);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_loadmore);
        }

        private void RegEvents()
        {
            lv_peolist.setXListViewListener(this);
            lv_peolist.SetPageFrom(PageFrom.NearByPeo);
            layout_load.Click += new EventHandler(layout_load_Click);
            lv_peolist.ItemClick += lv_peolist_ItemClick;

        }

        void lv_peolist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (lv_peolist.mPullRefreshing)
                return;
            // Position 0 is treated as the list header, and position p maps to peoList[p - 1]; for
            // example, tapping position 3 opens peoList[2].
            if (e.Position == 0)
                return;
            if (da != null && peoList != null && peoList.Count > e.Position - 1)
            {
                var info = peoList[e.Position - 1];
                if (info == null) return;
                var parambundle = new Bundle();
                parambundle.PutLong("obvonoid", info.ObvoNoId);
                parambundle.PutString("headimg", info.HeadImg);

                // Any value other than Male is sent as the second sex string.
                if (info.Sex == ESex.Male)
                {
                    parambundle.PutString("sex", "男");
                }
                else
                {
                    parambundle.PutString("sex", "女");
                }
                parambundle.PutString("nickname", info.NickName);
                parambundle.PutString("distance", info.Distance);
                parambundle.PutString("lastfreshtime", info.LastestTime);
                parambundle.PutInt("age", info.Age);
                var userid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L);


                // A tap on the logged-in user's own row opens the profile editor instead of the
                // other-user screen; both are started from the parent fragment with request code
                // 2.
                if (userid == info.ObvoNoId)
                {

                    var editprofile = new Intent(this.Activity, typeof(activity_profile));
                    editprofile.PutExtras(parambundle);
                    ParentFragment.StartActivityForResult(editprofile, 2);
                }
                else
                {

                    var lookinfo = new Intent(this.Activity, typeof(look_other_info));
                    lookinfo.PutExtras(parambundle);
                    ParentFragment.StartActivityForResult(lookinfo, 2);
                }

            }
        }


        public void CheckNotify()
        {
            // Unlike OnResume, this leaves needNotifyChanged set, so the next resume notifies the
            // adapter again.
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
            }
        }

        private void layout_load_Click(object sender, EventArgs e)
        {
            if (lv_peolist.mPullRefreshing)
                return;
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            // Each click fetches one more page off the UI thread; results are appended to peoList
            // and the existing adapter is notified, without building a new adapter.
            Task.Run(() =>
            {
                var queryPeoList = new List<LNearByPeo>();
                var userService = BusinessManager.UserServiceInstance();
                var qtask = userService.QueryNearBy().GetAwaiter().GetResult();
                if (qtask != null && qtask.Count > 0)
                {
                    if (ActivityIsVisiable == false)
                    {
                        needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() =>
                     {

                         tv_load.Text = "加载更多";
                         progress.Visibility = ViewStates.Gone;
                         peoList.AddRange(qtask);
                         da.NotifyDataSetChanged();
                     });
                }
                else
                {
                    // An empty or null result only restores the footer text and shows a toast,
                    // keeping the current rows.
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        Toast.MakeText(Activity, "没有更多数据啦", ToastLength.Short).Show();
                    });
                }
            });
        }


        /// <summary>
        /// 绑定默认数据
        /// </summary>
        private void SetDefault(string x)
        {
            // Builds a one-row list whose Signature carries the message; peoList itself is left
            // unchanged.
            var tempdata = new List<LNearByPeo>();

            var pi = new LNearByPeo();
            pi.Signature = x;
            tempdata.Add(pi);
            da = new nearby_peo_itemadapter(Activity, tempdata, 2);
            if (ActivityIsVisiable == false)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread(() =>
            {
                // Stops any running pull refresh, so this method also ends a refresh that found
                // nobody.
                lv_peolist.stopRefresh();
                layout_load.Visibility = ViewStates.Gone;
                lv_peolist.Adapter = da;
            });
        }

        public void CheckRefreshTime()
        {
            if ((lv_peolist != null && lv_peolist.mPullRefreshing) || (isCreated == false))
                return;
            Task.Run(() =>
            {
                // Reads the same per-user refresh time key that SetPageFrom(NearByPeo) selects.
                var nearbyPeoTimeStr = ComponentManager.PreferenceProviderInstance().GetString("LastReflushNearPeoTime", ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
                if (string.IsNullOrEmpty(nearbyPeoTimeStr))
                {
                    CompulsoryRefreshData();
                    return;
                }
                DateTime nearbyPeoTime;
                var parseResult = DateTime.TryParse(nearbyPeoTimeStr, out nearbyPeoTime);
                // A refresh is forced once the stored time is more than 20 minutes old; for
                // example, a stored time 30 minutes ago plus 20 is still 10 minutes in the past.
                // An unparseable value triggers nothing.
                if (parseResult && nearbyPeoTime.AddMinutes(20) < DateTime.UtcNow)
                {
                    CompulsoryRefreshData();
                }

            }).ConfigureAwait(continueOnCapturedContext: false); ;
        }

        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            if (showRefreshing)
            {
                // With showRefreshing set, puts the header into state 2 at full height and marks
                // the list as refreshing, as if the user had pulled.
                XmRunOnUiThread(() =>
                {
                    lv_peolist.SetSelection(0);
                    lv_peolist.mHeaderView.setState(2);
                    lv_peolist.mPullRefreshing = true;
                    lv_peolist.updateHeaderHeight((int)headerheight);
                });
            }
            // Removing the handler before adding it keeps exactly one subscription when refreshes
            // overlap.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocation(true, true);

        }

        private async void gpsProvider_GetLocationCompleted(object sender, Obvono.TransModel.LocationEventArgs e)
        {
            Action finishRefresh = null;
            // Unsubscribing first means each GetLocation request is handled once.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            var result = await Task.Run(() =>
            {
                if (e.LocationedSucess && e.LocationWs84 != null)
                {
                    var us = BusinessManager.UserServiceInstance();
                    var peoLst = us.FreshNearBy(e.LocationWs84).GetAwaiter().GetResult();
                    return peoLst;
                }
                else
                {
                    return null;
                }
            });
            // The await may finish after OnDestroy, and the views must not be touched then.
            if (_isDestroyed)
            {
                return;
            }
            // There are three outcomes. A non-empty result replaces the list with a new adapter.
            // An empty result shows the no-one placeholder through SetDefault. A null result, from
            // a failed fix or a null service reply, only stops the refresh and keeps the old rows.
            if (result != null && result.Count > 0)
            {
                peoList = result;
                da = new nearby_peo_itemadapter(Activity, peoList, 0);
                if (ActivityIsVisiable == false)
                {
                    needNotifyChanged = true;
                }
                finishRefresh = () =>
                {
                    lv_peolist.stopRefresh();
                    lv_peolist.Adapter = da;
                    if (peoList.Count < pagesize)
                    {
                        layout_load.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        layout_load.Visibility = ViewStates.Visible;
                    }
                };
            }
            else if (result != null)
            {
                peoList = result;
                SetDefault("附近空无一人,改变筛选条件试试");
            }
            else
            {
                finishRefresh = () =>
                {
                    lv_peolist.stopRefresh();
                };
            }

            if (finishRefresh != null)
            {
                XmRunOnUiThread(finishRefresh);
            }

        }

        public override void OnDestroy()
        {
            // Set before disposal so a location callback already in flight returns early.
            _isDestroyed = true;
            if (gpsProvider != null)
            {
                gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
                gpsProvider.Dispose();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// The listener callback for a user pull. The header already shows refreshing, so false
        /// skips setting it up again, and the GPS request starts off the UI thread.
        /// </summary>
        public void onRefresh()
        {
            Task.Run(() =>
            {
                CompulsoryRefreshData(false);
            });
        }
        public override void OnResume()
        {
            base.OnResume();
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }

        public override string SaveStateKey
        {
            get { return "nearyby_peo"; }
        }
    }
}
