/*
 * Shows a paged list of LAttention entries in an XListView, with a footer for loading more and a
 * pull-to-refresh header. On creation it fetches the first batch in the background. A pull, or a
 * stale refresh timestamp found by CheckRefreshTime, requests a GPS fix, and the location result
 * drives a server refresh. The footer appends further pages. Background work runs on Task.Run and
 * touches views only through XmRunOnUiThread, sharing list, da, pageindex and isLoadingMore with
 * those callbacks. needNotifyChanged defers adapter notification until OnResume when the activity
 * is not visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using Obvono.Shared;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.TransModel;
using Obvono.Core;

namespace com.solredex
{
    public class flowpeo_fragment : FragmentBase, IXListViewListener
    {
        public View view;
        /// <summary>
        /// Page number passed to AttentionPaged on the next footer click; it advances only after a
        /// non-empty page and goes back to 1 after a successful refresh.
        /// </summary>
        int pageindex = 1;
        /// <summary>
        /// Set while a footer load is in flight so repeated clicks start no second request; cleared
        /// on the UI thread whichever way the load ends.
        /// </summary>
        bool isLoadingMore;
        /// <summary>
        /// Threshold for showing the footer: a batch of 9 items hides it, while a batch of 15 or
        /// more shows it.
        /// </summary>
        int pagesize = 15;
        private XListView lv;
        private friend_adapter da;
        private List<LAttention> list;
        IGpsProvider gpsProvider;

        float scale;
        /// <summary>
        /// Header height in pixels for 60 dip at the display density, used to open the header when
        /// a refresh is forced from code.
        /// </summary>
        int headerheight;
        public flowpeo_fragment() { }

        public flowpeo_fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The provider is created here so CompulsoryRefreshData can subscribe to it before any
            // view exists.
            gpsProvider = ComponentManager.CreateGpsProvier();
        }
        private View loadmore;
        private LinearLayout layout_load;
        private ProgressBar progress;
        private TextView tv_load;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.get_attetion_listview, container, false);
            // loadmore must be inflated before InitView, which looks up the progress bar and label
            // inside it.
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.loadmore, null);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.layout_load);
            InitView();
            lv.OverScrollMode = OverScrollMode.Never;
            // The footer is added as non-selectable, so tapping it fires only layout_load's Click
            // and not the list's ItemClick.
            lv.AddFooterView(loadmore, null, false);

            RegEvents();

            DefaultPage();
            var dm = new Android.Util.DisplayMetrics();
            this.Activity.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;
            headerheight = DisplayUtil.dip2px(60, scale);
            // Set last so CheckRefreshTime ignores calls made before lv and headerheight are
            // ready.
            isCreated = true;
            return view;
        }
        void InitView()
        {
            lv = view.FindViewById<XListView>(Resource.Id.get_friend_lv01);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.progress);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_load);
            lv.ChoiceMode = ChoiceMode.Single;
        }
        void RegEvents()
        {
            lv.ItemClick += lv_ItemClick;
            layout_load.Click += layout_load_Click;
            // Registers this fragment for the XListView callbacks; onRefresh is the
            // pull-to-refresh entry point.
            lv.setXListViewListener(this);
            lv.SetPageFrom(PageFrom.Attention);
        }

        private void layout_load_Click(object sender, EventArgs e)
        {
            // A footer load during a pull refresh could append an old page to the fresh list, so
            // both cases are refused.
            if (lv.mPullRefreshing || isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            Task.Run(() =>
            {
                var nearby = new List<LNearByTask>();
                var service = BusinessManager.UserServiceInstance();
                var result = service.AttentionPaged(pageindex).GetAwaiter().GetResult();
                // A null or empty page leaves pageindex unchanged, so the same page is requested
                // again on the next click.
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

                        list.AddRange(result);
                        da.NotifyDataSetChanged();
                        pageindex++;
                        isLoadingMore = false;
                    });

                    return;
                }

                XmRunOnUiThread(() =>
                {
                    tv_load.Text = "加载更多";
                    progress.Visibility = ViewStates.Gone;
                    Toast.MakeText(this.Activity, "当前没有更多数据啦", ToastLength.Short).Show();
                    isLoadingMore = false;
                });
            });
        }
        /// <summary>
        /// Swaps in an adapter holding one blank placeholder flagged as empty, stops any refresh
        /// and hides the footer. The local list shadows the field, so the list field is not changed
        /// here.
        /// </summary>
        public void SetEmpty()
        {
            var list = new List<LAttention>();
            var favor = new LAttention();
            list.Add(favor);
            da = new friend_adapter(Activity, list, 2);
            da.SetIsEmpty(true);
            if (!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread(() =>
            {

                lv.Adapter = da;
                lv.stopRefresh();
                layout_load.Visibility = ViewStates.Gone;
              
            });
        }
        void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the list header, so data items sit one position later: a tap at
            // position 3 opens list[2]. Taps during a refresh are ignored.
            if (e.Position == 0 || (lv != null && lv.mPullRefreshing))
            {
                return;
            }
            if (list != null && list.Count > (e.Position - 1))
            {
                var item = list[e.Position - 1];
                Intent in_lookothers = new Intent(this.Activity, typeof(look_other_info));
                Bundle bundle = new Bundle();
                bundle.PutString("headimg", item.HeadImg);
                bundle.PutString("nickname", item.NickName);
                bundle.PutInt("age", item.Age);
                bundle.PutString("distance", item.Distance);
                bundle.PutString("lastfreshtime", item.LastestTime);
                // Any value other than Male is passed on as the female label.
                if (item.Sex == Obvono.Enums.ESex.Male)
                {
                    bundle.PutString("sex", "男");
                }
                else
                {
                    bundle.PutString("sex", "女");
                }
                bundle.PutLong("obvonoid", item.ObvoNoId);
                in_lookothers.PutExtras(bundle);
                this.Activity.StartActivity(in_lookothers);
            }
        }

        private void DefaultPage()
        {
            Task.Run(() =>
                {
                    var service = BusinessManager.UserServiceInstance();
                    // The opening load uses LoadAttentionWhenOpen and not the paged call, so
                    // pageindex stays 1 for the first footer click.
                    var response = service.LoadAttentionWhenOpen().GetAwaiter().GetResult();
                    if (response != null && response.Count > 0)
                    {
                        list = response;
                        da = new friend_adapter(Activity, list, 2);
                        da.SetIsEmpty(false);
                        if (!ActivityIsVisiable)
                        {
                            needNotifyChanged = true;
                        }
                        XmRunOnUiThread(() =>
                        {
                            lv.Adapter = da;
                            if (list.Count < pagesize)
                            {
                                layout_load.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                layout_load.Visibility = ViewStates.Visible;
                            }
                        });

                        return;
                    }
                    // A null or empty response falls through to the placeholder view.
                    SetEmpty();
                });
        }

        public void CheckRefreshTime()
        {
            // Skips the check while a refresh is running or before the view is built.
            if ((lv != null && lv.mPullRefreshing) || !isCreated)
            {
                return;
            }
            Task.Run(() =>
                {
                    var lasttime = ComponentManager.PreferenceProviderInstance().GetString("LastReflushAttentionTime", ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
                    // A missing time forces a refresh. A time that does not parse triggers none.
                    // For example, a stored 10:00 against a UTC time of 10:25 gives 10:20 < 10:25,
                    // so a refresh runs.
                    if (string.IsNullOrEmpty(lasttime))
                    {
                        CompulsoryRefreshData(true);
                    }
                    else
                    {
                        DateTime timestamp;
                        if (DateTime.TryParse(lasttime, out timestamp))
                        {
                            if (timestamp.AddMinutes(20) < DateTime.UtcNow)
                            {
                                CompulsoryRefreshData(true);
                            }
                        }
                    }
                });
        }
        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            // When triggered from code, this scrolls to the top, opens the header to headerheight
            // and sets mPullRefreshing. Item clicks and footer loads then stay blocked until
            // stopRefresh.
            if (showRefreshing)
            {
                XmRunOnUiThread(() =>
                {
                    lv.SetSelection(0);
                    lv.mHeaderView.setState(2);
                    lv.mPullRefreshing = true;
                    lv.updateHeaderHeight(headerheight);
                });

            }

            // Removing the handler before adding it keeps at most one subscription when refreshes
            // overlap.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocation(true, true);
        }

        async void gpsProvider_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            // Detaching at once means each GetLocation call leads to a single FreshAttention
            // request.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            var res = await Task.Run(() =>
                {
                    if (e.LocationedSucess && e.LocationWs84 != null)
                    {

                        var service = BusinessManager.UserServiceInstance();
                        var response = service.FreshAttention(e.LocationWs84).GetAwaiter().GetResult();
                        return response;

                    }
                    // A failed fix or a missing WGS84 point yields null, which only closes the
                    // header below.
                    return null;
                });
            // The await can finish after OnDestroy, and the views must not be touched then.
            if (_isDestroyed)
            {
                return;
            }
            if (res != null && res.Count > 0)
            {
                list = res;
                // A fresh result replaces the list, so paging restarts from the first page.
                pageindex = 1;
                da = new friend_adapter(Activity, list, 2);
                da.SetIsEmpty(false);
                if (!ActivityIsVisiable)
                {
                    needNotifyChanged = true;
                }
                XmRunOnUiThread(() =>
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
                });
            }
            else if (res != null)
            {
                list = res;
                SetEmpty();
            }
            else
            {
                XmRunOnUiThread(() =>
                {
                    lv.stopRefresh();

                });
            }
        }

        public override void OnDestroy()
        {
            _isDestroyed = true;
            base.OnDestroy();
        }
        public void onRefresh()
        {
            Task.Run(() =>
                {
                    // Runs off the UI thread; a pull already shows the header, so the refresh is
                    // started without forcing it open.
                    Thread.Sleep(200);
                    CompulsoryRefreshData(false);
                });
        }
        public override void OnResume()
        {
            base.OnResume();
            // Applies a data change that arrived while the activity was not visible, once, then
            // clears the flag.
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }
        public override string SaveStateKey
        {
            get { return "flowpeo_fragment"; }
        }
    }
}
