/*
 * Shows nearby tasks in a pull-to-refresh list with a load-more footer. On first launch, a
 * background task loads the opening list and binds it, or shows a one-row placeholder.
 * CheckRefreshTime then decides whether to force a location-based refresh. A refresh asks the GPS
 * provider for a position, and its completion handler fetches tasks for that position and replaces
 * the adapter. A footer click appends another batch to the same list. The list is saved to and
 * restored from the bundle as JSON, and the needNotifyChanged flag delays adapter notification
 * until the fragment is visible again.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Locations;
using System.Threading.Tasks;

using System.Linq;
using Android.Content.PM;
using Android.Graphics;
using Obvono.Shared;
using Obvono.Core;
using Obvono.Enums;
using com.solredex.controls;
using Obvono.TransModel;

namespace com.solredex
{

    public class nearby_fragment : FragmentBase, IXListViewListener
    {
        /// <summary>
        /// Decides whether the footer is shown. A result with fewer than 15 items (for example 10)
        /// hides it, while 15 or more shows it.
        /// </summary>
        private int pagesize = 15;
        public XListView lv_tasklist;
        View view = null;
        View loadmore = null;
        LinearLayout layout_load = null;
        ProgressBar progress = null;
        TextView tv_load = null;
        public nearbytask_adapter da;
        public List<LNearByTask> tasklist;
        /// <summary>
        /// Created in OnCreate and disposed in OnDestroy. Its completion handler is attached again
        /// for each refresh.
        /// </summary>
        IGpsProvider gpsProvider = null;

        float scale = 0;
        /// <summary>
        /// Pixel height passed to updateHeaderHeight when a refresh is started from code.
        /// DisplayUtil.dip2px derives it from 60 and the screen density.
        /// </summary>
        int headerheight = 0;


        public nearby_fragment()
        { }

        public nearby_fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            gpsProvider = Obvono.AndroidDriver.ComponentManager.CreateGpsProvier();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.nearby, container, false);
            // Inflated with no parent so it can be added to the list as a footer.
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.load_more, null);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.layout_load);

            // InitView looks up views inside both inflated layouts, so it must run after both
            // inflations. RegEvents uses those views, so it must come after InitView.
            InitView();
            lv_tasklist.OverScrollMode = OverScrollMode.Never;
            // Passing false makes the footer non-selectable, so taps on it reach only the
            // layout_load click handler.
            lv_tasklist.AddFooterView(loadmore, null, false);
            RegEvents();

            DisplayMetrics metrics = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;

            headerheight = DisplayUtil.dip2px(60, scale);

            // Until this is set, CheckRefreshTime does nothing.
            isCreated = true;
            return view;
        }


        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);
            // Only a non-empty list is saved. With no key, the restore step finds an empty string
            // and shows the placeholder instead.
            if (tasklist != null && tasklist.Count > 0)
            {
                outState.PutString("tasklist", tasklist.ToJson());
            }
        }

        protected override void OnRestoreState(Bundle savedInstanceState)
        {
            base.OnRestoreState(savedInstanceState);
            try
            {
                string write = savedInstanceState.GetString("tasklist");
                if (!string.IsNullOrEmpty(write))
                {
                    // If the key is missing, tasklist keeps its current value, which may be null,
                    // and the null check below then picks the placeholder.
                    tasklist = write.ToObject<List<LNearByTask>>(true);
                }
                if (tasklist == null || tasklist.Count == 0)
                {
                    SetDefault("下拉刷新");
                }
                else
                {
                    BindData();
                }
            }
            catch (System.Exception ex)
            {
                Obvono.AndroidDriver.ComponentManager.ReportError(ex);
            }

        }

        /// <summary>
        /// Awaiting the background load means CheckRefreshTime runs only after the initial bind or
        /// placeholder has been queued. A forced refresh therefore replaces the adapter later
        /// rather than racing with it.
        /// </summary>
        protected async override void OnFirstTimeLaunched()
        {
            base.OnFirstTimeLaunched();
            await Task.Run(() =>
            {

                Obvono.Shared.Business.HelpTaskService businessInstance = Obvono.AndroidDriver.BusinessManager.HelpTaskServiceInstance();
                // The service call is blocked on inside Task.Run, so it waits on a pool thread and
                // not the UI thread.
                List<Obvono.Shared.LNearByTask> rList = businessInstance.LoadNearyTaskWhenOpen().GetAwaiter().GetResult();
                if (rList != null && rList.Count > 0)
                {
                    tasklist = rList;
                    BindData();
                }
                else
                {
                    SetDefault("下拉刷新");
                }

            });
            CheckRefreshTime();
        }


        private void BindData()
        {
            // BindData is called from background threads, so the adapter is built and assigned on
            // the UI thread. Mode 0 is the mode used for real task rows in this file.
            XmRunOnUiThread(() => {
                da = new nearbytask_adapter(this.Activity, tasklist, 0);
                if (!ActivityIsVisiable)
                {
                    // While the fragment is hidden the flag is set, so OnResume or CheckNotify
                    // call NotifyDataSetChanged later.
                    needNotifyChanged = true;
                }
                lv_tasklist.Adapter = da;
                if (tasklist.Count < pagesize)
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
            lv_tasklist = view.FindViewById<XListView>(Resource.Id.lv_tasklist);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.progress);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_load);
            lv_tasklist.ChoiceMode = ChoiceMode.Single;
        }

        private void RegEvents()
        {
            layout_load.Click += layout_load_Click;
            lv_tasklist.ItemClick += lv_tasklist_ItemClick;
            lv_tasklist.setXListViewListener(this);
            lv_tasklist.SetPageFrom(PageFrom.NearyBy);
        }


        /// <summary>
        /// Builds a one-item list whose only filled field is HelpSegmentText, shown with adapter
        /// mode 2. It ends any running refresh animation and hides the footer. tasklist itself is
        /// not changed here.
        /// </summary>
        private void SetDefault(string x)
        {
            List<LNearByTask> temDefaultTaskList = new List<LNearByTask>();
            LNearByTask t = new LNearByTask();
            t.HelpSegmentText = x;
            temDefaultTaskList.Add(t);
            da = new nearbytask_adapter(this.Activity, temDefaultTaskList, 2);
            if (!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread(() =>
            {
                lv_tasklist.Adapter = da;
                lv_tasklist.stopRefresh();
                layout_load.Visibility = ViewStates.Gone;
            });
        }


        public void CheckRefreshTime()
        {
            // Skips the check while a refresh is already running, so no second GPS request starts,
            // and before the view exists.
            if ((lv_tasklist != null && lv_tasklist.mPullRefreshing) || !isCreated)
            {
                return;
            }

            Task.Run(() =>
            {
                string lasttime = Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetString("LastReflushNearTaskTime", Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L));
                // A missing or empty stored time forces a refresh. A value that fails to parse
                // forces nothing.
                if (string.IsNullOrEmpty(lasttime))
                {
                    CompulsoryRefreshData(true);
                }
                else
                {
                    DateTime time;
                    if (DateTime.TryParse(lasttime, out time))
                    {
                        // The parsed time is compared directly with UtcNow. Stored 10:00 and now
                        // 10:25 gives 10:20 < 10:25, so a refresh starts; at 10:15 no refresh
                        // starts.
                        if (time.AddMinutes(20) < DateTime.UtcNow)
                        {
                            CompulsoryRefreshData(true);
                        }
                    }
                }
            });
        }

        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            // Any playing audio is stopped before the list is replaced.
            if (XmAudioPlayer.Instance.IsWorking)
            {
                XmAudioPlayer.Instance.Stop(null);
            }
            if (showRefreshing)
            {
                XmRunOnUiThread(() =>
                {
                    // Imitates a user pull: scrolls to the top, sets the header to state 2,
                    // expands it to headerheight and raises mPullRefreshing. The raised flag makes
                    // CheckRefreshTime, the footer click and item clicks ignore input until
                    // stopRefresh runs.
                    lv_tasklist.SetSelection(0);
                    lv_tasklist.mHeaderView.setState(2);
                    lv_tasklist.mPullRefreshing = true;
                    lv_tasklist.updateHeaderHeight(headerheight);
                });
            }

            // Removing before adding keeps a single subscription when this runs again before a
            // location arrives.
            gpsProvider.GetLocationCompleted -= new EventHandler<LocationEventArgs>(gpsProvider_GetLocationCompleted);
            gpsProvider.GetLocationCompleted += new EventHandler<LocationEventArgs>(gpsProvider_GetLocationCompleted);
            gpsProvider.GetLocation(true, true);
        }


        async void gpsProvider_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            // The handler unsubscribes itself, so each GetLocation call leads to at most one
            // fetch.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            List<LNearByTask> rList = null;
            try
            {
            // Yields null when positioning failed, when there are no WGS84 coordinates, or when
            // the fetch throws (the exception is reported and rList stays null).
            rList = await Task.Run<List<LNearByTask>>(() =>
             {
                 if (e.LocationedSucess)
                 {
                     if (e.LocationWs84 != null)
                     {
                         Obvono.Shared.Business.HelpTaskService businessInstance = Obvono.AndroidDriver.BusinessManager.HelpTaskServiceInstance();
                         List<LNearByTask> _tasklist = businessInstance.FreshNearBy(e.LocationWs84).GetAwaiter().GetResult();
                         return _tasklist;
                     }
                 }
                 return null;
             });
            }
            catch (Exception ex)
            {
                Obvono.AndroidDriver.ComponentManager.ReportError(ex);
            }
            // The fragment may have been destroyed during the await, so no views are touched after
            // OnDestroy.
            if (_isDestroyed)
            {
                return;
            }

            // A non-empty result rebinds the list. An empty list becomes tasklist and shows the
            // placeholder. Null only stops the animation and keeps the current rows.
            if (rList != null && rList.Count > 0)
            {
                tasklist = rList;
                da = new nearbytask_adapter(this.Activity, tasklist, 0);
                if (!ActivityIsVisiable)
                {
                    needNotifyChanged = true;
                }
                XmRunOnUiThread(() =>
                {
                    lv_tasklist.Adapter = da;
                    lv_tasklist.stopRefresh();
                    // Uses the same footer threshold as BindData.
                    if (rList.Count < pagesize)
                    {
                        layout_load.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        layout_load.Visibility = ViewStates.Visible;
                    }
                });
            }
            else if (rList != null)
            {
                tasklist = rList;
                SetDefault("附近空无一人,改变筛选条件试试");
            }
            else
            {
                XmRunOnUiThread(() => { lv_tasklist.stopRefresh(); });
            }



        }

        private void layout_load_Click(object sender, EventArgs e)
        {
            // Loading more is blocked while a refresh owns the list.
            if (lv_tasklist != null && lv_tasklist.mPullRefreshing)
            {
                return;
            }
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            Task.Run(() =>
            {
                List<LNearByTask> rList = new List<LNearByTask>();
                Obvono.Shared.Business.HelpTaskService businessInstance = Obvono.AndroidDriver.BusinessManager.HelpTaskServiceInstance();
                // QueryNearBy takes no location. The new batch is appended to tasklist on the UI
                // thread, and the existing adapter is told to redraw.
                rList = businessInstance.QueryNearBy().GetAwaiter().GetResult();
                if (rList != null && rList.Count > 0)
                {
                    if (!ActivityIsVisiable)
                    {
                        needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        tasklist.AddRange(rList);
                        da.NotifyDataSetChanged();
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        // An empty or null batch only resets the footer and shows a short toast.
                        Toast.MakeText(this.Activity, "当前没有更多数据啦", ToastLength.Short).Show();
                    });
                }
            });
        }

        private void lv_tasklist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the list header, so task i sits at position i+1. For example, Position
            // 3 maps to tasklist[2].
            if (lv_tasklist.mPullRefreshing || e.Position == 0)
            {
                return;
            }

            try
            {

                // The footer sits at position Count+1, so this check fails for it and the tap is
                // ignored.
                if (tasklist.Count > e.Position - 1)
                {
                    LNearByTask detail = tasklist[e.Position - 1];
                    Intent intent = new Intent(Activity, typeof(task_detail));
                    Bundle bundle = new Bundle();
                    bundle.PutString("nickname", detail.NickName);
                    bundle.PutString("headimg", detail.HeadImg);
                    bundle.PutInt("age", detail.Age);
                    // Any value other than ESex.Male gets the second label. HelperNum below is
                    // handled the same way with Single.
                    if (detail.Sex == ESex.Male)
                        bundle.PutString("sex", "男");
                    else
                        bundle.PutString("sex", "女");


                    bundle.PutString("distance", detail.Distance);
                    bundle.PutString("times", detail.PubTime.ToString());
                    bundle.PutString("amount", detail.Amount.ToString());
                    bundle.PutString("helptxt", detail.HelpSegmentText);
                    bundle.PutString("voice", detail.HelpSegmentVoice);
                    bundle.PutString("voiceurl", detail.HelpSegmentVoiceUrl);
                    if (detail.HelperNum == HelperNum.Single)
                        bundle.PutString("helpnum", "单人");
                    else
                        bundle.PutString("helpnum", "多人");

                    bundle.PutString("classyname", detail.ClassifyStr);
                    bundle.PutString("tasktate", detail.TaskState);
                    bundle.PutString("map", detail.TaskLocationStr);
                    bundle.PutLong("userid", detail.ObvoNoId);
                    // lat and lng are put only when a task location exists, so the detail screen
                    // can find them missing.
                    if (detail.TaskLocation != null)
                    {
                        bundle.PutDouble("lat", detail.TaskLocation.Latitude);
                        bundle.PutDouble("lng", detail.TaskLocation.Longitude);
                    }
                    bundle.PutString("taskid", detail.TaskId);
                    int nn = detail.HelpSegmentImage.Count;
                    string imgstring = null;
                    // Each image is followed by '#', so ["a","b"] gives "a#b#". With no images the
                    // string stays null.
                    for (int i = 0; i < detail.HelpSegmentImage.Count; i++)
                    {
                        imgstring += detail.HelpSegmentImage[i] + "#";
                    }
                    bundle.PutString("imgstring", imgstring);
                    bundle.PutBoolean("certification", detail.Certificate);
                    intent.PutExtras(bundle);
                    // Started through the parent fragment with request code 1, so the result goes
                    // to the parent.
                    this.ParentFragment.StartActivityForResult(intent, 1);
                }
            }
            catch (Exception)
            {

                Android.Util.Log.Info("附近刷新错误", "================");
            }


        }


        /// <summary>
        /// Refreshes without the header animation, because a user pull has already shown the
        /// header.
        /// </summary>
        public void setReflashData()
        {
            this.CompulsoryRefreshData(false);
        }


        public override void OnDestroy()
        {
            // Set before disposing, so a location handler still awaiting returns early.
            _isDestroyed = true;
            if (gpsProvider != null)
            {
                gpsProvider.Dispose();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Unlike OnResume, this leaves needNotifyChanged set, so a later resume notifies again.
        /// </summary>
        public void CheckNotify()
        {
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (XmAudioPlayer.Instance.IsWorking)
            {
                XmAudioPlayer.Instance.Stop(null);
            }
        }

        /// <summary>
        /// Called by XListView on a user pull. It waits 200 ms on a pool thread, then requests the
        /// location from that thread.
        /// </summary>
        public void onRefresh()
        {
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(200);
                setReflashData();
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
            get
            {
                return "nearyby_fragment";
            }
        }
    }
}
