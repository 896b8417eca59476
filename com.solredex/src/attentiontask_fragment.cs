/*
 * Shows a pull-to-refresh list of attention tasks and opens a task's details when a row is tapped.
 * On first launch a background load fills the list, and saved state can restore it as JSON. A
 * refresh asks the GPS provider for a location, and its completion handler fetches fresh tasks and
 * swaps in a new adapter. A footer row appends further results on demand. Work runs on Task.Run
 * threads and marshals view changes through XmRunOnUiThread, and the needNotifyChanged flag defers
 * adapter notifications until OnResume when the activity is not visible.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Util;
using Obvono.Shared;
using Obvono.AndroidDriver;
using Obvono.Enums;
using com.solredex.controls;
using Obvono.Core;

namespace com.solredex
{
    /// <summary>
    /// Implements IXListViewListener so the list's pull gesture calls back into onRefresh.
    /// </summary>
    public class attentiontask_fragment :  FragmentBase,IXListViewListener
    {
        public XListView lv_tasklist;
        /// <summary>
        /// Shared with the adapter built in BindData and the GPS handler, so AddRange in the footer
        /// handler shows up after NotifyDataSetChanged without a new adapter.
        /// </summary>
        private List<LNearByTask> tasklist;
        private nearbytask_adapter da;
        private View loadmore;
        private LinearLayout layout_load;
        private View view;
        private ProgressBar progress;
        private TextView tv_load;
        private Obvono.Core.IGpsProvider gpsProvider;
        /// <summary>
        /// Threshold for showing the load-more footer: with 14 tasks it is hidden, with 15 or more
        /// it is shown.
        /// </summary>
        private int pagesize = 15;
        private float scale;
        /// <summary>
        /// Pixel height of the list header, computed once in OnCreateView and used when a refresh
        /// opens the header programmatically.
        /// </summary>
        private int headerheight;
        public attentiontask_fragment() { }
        public attentiontask_fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider lives as long as the fragment and is disposed in OnDestroy.
            this.gpsProvider = ComponentManager.CreateGpsProvier();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.tasklist, container, false);
            // Inflated without a parent because InitView attaches it to the list as a footer.
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.load_more_list, null);
            this.InitView();
            this.RegEvents();

            DisplayMetrics dm = new DisplayMetrics();
            this.Activity.WindowManager.DefaultDisplay.GetMetrics(dm);
            this.scale = dm.Density;



            // Converts 60 dp to pixels using the density read just above.
            this.headerheight = DisplayUtil.dip2px(60f, scale);


            // CheckRefreshTime does nothing until this is set, because it needs the views built
            // above.
            this.isCreated = true;
            return view;
        }


        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);
            // Only a non-empty list is written, so OnRestoreState finds no key and falls back to
            // the placeholder row.
            if (this.tasklist != null && this.tasklist.Count > 0)
            {
                outState.PutString("tasklist", this.tasklist.ToJson());
            }
        }

        protected override void OnRestoreState(Bundle savedInstanceState)
        {
            base.OnRestoreState(savedInstanceState);

            try
            {
                string tasklistString = savedInstanceState.GetString("tasklist");
                if (!string.IsNullOrEmpty(tasklistString))
                {
                    this.tasklist = tasklistString.ToObject<List<LNearByTask>>(true);
                }
                // Covers a missing key, a failed parse and an empty list alike, showing the
                // pull-to-refresh hint instead of an empty list.
                if (this.tasklist == null || this.tasklist.Count == 0)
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
                ComponentManager.ReportError(ex);
            }
        }

        protected override void OnFirstTimeLaunched()
        {
            base.OnFirstTimeLaunched();
            Task.Run(() =>
            {
                var helpService = BusinessManager.HelpTaskServiceInstance();
                // Blocks the background thread until the service returns, so the UI thread is
                // never waited on.
                List<LNearByTask> list = helpService.LoadFreshAttentionTaskWhenOpen().GetAwaiter().GetResult();
                if (list != null && list.Count > 0)
                {
                    tasklist = list;
                    this.BindData();
                }
                else
                {
                    SetDefault("下拉刷新");
                }
            });
        }

        private void BindData()
        {
            // The adapter and footer visibility are changed on the UI thread because BindData is
            // also called from Task.Run.
            XmRunOnUiThread(() =>
            {
                da = new nearbytask_adapter(this.Activity, tasklist, 0);
                // When the activity is hidden, OnResume later calls NotifyDataSetChanged and
                // clears this flag.
                if (!this.ActivityIsVisiable)
                {
                    this.needNotifyChanged = true;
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
            lv_tasklist = view.FindViewById<XListView>(Resource.Id.lv_listtask);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.layout_load);

            // The footer is passed with isSelectable false, so it is not reported as a list item;
            // its taps reach layout_load_Click instead.
            lv_tasklist.AddFooterView(loadmore, null, false);

            lv_tasklist.OverScrollMode = OverScrollMode.Never;
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.progress);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_load);
        }

        private void RegEvents()
        {
            layout_load.Click += layout_load_Click;
            lv_tasklist.ItemClick += lv_tasklist_ItemClick;
            lv_tasklist.setXListViewListener(this);
            lv_tasklist.SetPageFrom(PageFrom.AttentionTask);
        }

        void layout_load_Click(object sender, EventArgs e)
        {
            // Ignored while a pull refresh is running, so a page append cannot mix with a list
            // replacement.
            if (lv_tasklist.mPullRefreshing)
            {
                return;
            }
            this.progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            Task.Run(() =>
            {
                List<LNearByTask> loadlist = new List<LNearByTask>();
                var helpService = BusinessManager.HelpTaskServiceInstance();
                // The call passes no page arguments, and its results are appended to the current
                // list.
                List<LNearByTask> list = helpService.QueryAttetionTask().GetAwaiter().GetResult();
                if (list != null && list.Count > 0)
                {
                    if (!this.ActivityIsVisiable)
                    {
                        this.needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() =>
                    {
                        // Both branches reset the footer label and hide the spinner; only the
                        // success branch changes the list.
                        tv_load.Text = "加载更多";
                        this.progress.Visibility = ViewStates.Gone;
                        tasklist.AddRange(list);
                        da.NotifyDataSetChanged();
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        this.progress.Visibility = ViewStates.Gone;
                        Toast.MakeText(Activity, "当前没有更多数据啦", ToastLength.Short).Show();
                    });
                }
            });
        }
        void lv_tasklist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the list header row, so data rows start at 1 and the task index is
            // Position - 1: a tap at position 3 opens tasklist[2].
            if (lv_tasklist.mPullRefreshing || e.Position == 0)
            {
                return;
            }
            // Also rejects taps on the footer, whose position equals the task count plus one.
            if (tasklist != null && tasklist.Count > e.Position - 1)
            {
                LNearByTask t = tasklist[e.Position - 1];
                Intent intent = new Intent(this.Activity, typeof(task_detail));
                Bundle bundle = new Bundle();
                bundle.PutString("nickname", t.NickName);
                bundle.PutString("headimg", t.HeadImg);
                bundle.PutInt("age", t.Age);
                if (t.Sex == ESex.Male)
                {
                    bundle.PutString("sex", "男");
                }
                else
                {
                    bundle.PutString("sex", "女");
                }
                bundle.PutString("distance", t.Distance);
                bundle.PutString("times", t.PubTime + "");
                bundle.PutString("amount", t.Amount + "");
                bundle.PutString("helptxt", t.HelpSegmentText);
                bundle.PutString("voice", t.HelpSegmentVoice);
                bundle.PutString("voiceurl", t.HelpSegmentVoiceUrl);
                if (t.HelperNum == HelperNum.Single)
                {
                    bundle.PutString("helpnum", "单人");
                }
                else
                {
                    bundle.PutString("helpnum", "多人");
                }
                
                bundle.PutString("classyname", t.ClassifyStr);
                bundle.PutString("tasktate", t.TaskState);
                bundle.PutString("map", t.TaskLocationStr);
                bundle.PutLong("userid",t.ObvoNoId);
                if (t.TaskLocation != null)
                {

                    bundle.PutDouble("lat", t.TaskLocation.Latitude);
                    bundle.PutDouble("lng", t.TaskLocation.Longitude);
                }
                bundle.PutString("taskid", t.TaskId);

                var imgs = t.HelpSegmentImage.Count;

                string arraystring = null;

                for (int i = 0; i < t.HelpSegmentImage.Count; i++)
                {
                    // Each image name is followed by '#', so images "a" and "b" give "a#b#"; with
                    // no images the value stays null.
                    arraystring = arraystring + t.HelpSegmentImage[i] + "#";
                }

                bundle.PutString("imgstring", arraystring);
                bundle.PutBoolean("certification", t.Certificate);
               
                intent.PutExtras(bundle);
                // Started through the parent fragment with request code 3, so the result is
                // delivered to the parent.
                ParentFragment.StartActivityForResult(intent, 3);
            }
        }

        public void CheckNotify()
        {
            // Unlike OnResume, this leaves needNotifyChanged set.
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
            }
        }
        public void CheckRefreshTime()
        {
            // Skipped during an active pull refresh or before the views exist.
            if ((lv_tasklist != null && lv_tasklist.mPullRefreshing) || this.isCreated == false)
            {
                return;
            }
            Task.Run(() =>
            {
                // Reads the last refresh time with the logged-in user id from preferences passed
                // alongside the key.
                string lastreflashtime = ComponentManager.PreferenceProviderInstance().GetString("LastReflushAttentionTaskTime", ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
                if (string.IsNullOrEmpty(lastreflashtime))
                {
                    CompulsoryRefreshData();
                }
                else
                {
                    DateTime time;
                    if (DateTime.TryParse(lastreflashtime, out time))
                    {
                        // Refreshes when the stored time is more than 20 minutes old: stored
                        // 10:00, now 10:25 UTC triggers a refresh, 10:15 does not. An unparsable
                        // value triggers nothing.
                        if (time.AddMinutes(20) < DateTime.UtcNow)
                        {
                            CompulsoryRefreshData();
                        }
                    }

                }
            });
        }

        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            // Playback is stopped before the list is replaced.
            if (XmAudioPlayer.Instance.IsWorking)
            {
                XmAudioPlayer.Instance.Stop(null);
            }
            if (showRefreshing)
            {
                // Scrolls to the top and puts the header into its refreshing state at full header
                // height, as if the user had pulled.
                XmRunOnUiThread(() =>
                {
                    lv_tasklist.SetSelection(0);
                    lv_tasklist.mHeaderView.setState(2);
                    lv_tasklist.mPullRefreshing = true;
                    lv_tasklist.updateHeaderHeight(headerheight);
                });
            }


            // Removing before adding keeps exactly one subscription when refreshes overlap; the
            // handler also removes itself, so each GetLocation request is answered once.
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocation(true, true);
        }

        async void gpsProvider_GetLocationCompleted(object sender, Obvono.TransModel.LocationEventArgs e)
        {
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            // The location check and service call run on a worker thread; the awaited result comes
            // back to this handler for the steps below.
            List<LNearByTask> list = await Task.Run<List<LNearByTask>>(() =>
            {
                if (e.LocationedSucess)
                {
                    var helpService = BusinessManager.HelpTaskServiceInstance();
                    var d = helpService.FreshAttentionTask(e.LocationWs84).GetAwaiter().GetResult();
                    return d;
                }
                return null;
            });
            // The fragment may have been destroyed while the location and fetch were pending, so
            // the views are left alone.
            if (_isDestroyed)
            {
                return;
            }
            if (list != null && list.Count > 0)
            {
                tasklist = list;
                // A new adapter is built for the new list because tasklist now refers to a
                // different object than the old adapter held.
                da = new nearbytask_adapter(this.Activity, tasklist, 0);
                if (!this.ActivityIsVisiable)
                {
                    this.needNotifyChanged = true;
                }
                XmRunOnUiThread(() =>
                {
                    lv_tasklist.Adapter = da;
                    lv_tasklist.stopRefresh();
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
            else if(list!=null)
            {
                tasklist = list;
                SetDefault("去附近看看，多关注些好友再试试");
            }
            else
            {
                XmRunOnUiThread(() =>{
                    lv_tasklist.stopRefresh();
                });
            }
        }

        public override void OnDestroy()
        {
            this._isDestroyed = true;
            // Unsubscribes before disposing so a late location callback does not run the handler.
            if (this.gpsProvider != null)
            {
                this.gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
                this.gpsProvider.Dispose();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Shows the given text as a single-row list in adapter mode 2, built from its own list, so
        /// tasklist is left unchanged here.
        /// </summary>
        private  void SetDefault(string x)
        {
            List<LNearByTask> list = new List<LNearByTask>();
            LNearByTask t = new LNearByTask();
            t.HelpSegmentText = x;
            list.Add(t);

            da = new nearbytask_adapter(this.Activity, list, 2);
            XmRunOnUiThread(() =>
            {
                lv_tasklist.Adapter = da;
                lv_tasklist.stopRefresh();
                // The footer is hidden because the placeholder has nothing to page through.
                layout_load.Visibility = ViewStates.Gone;
            });
        }

        public void setReflashData()
        {
            // Passes false so the header setup in CompulsoryRefreshData is skipped on this path,
            // which starts from the list's pull listener.
            this.CompulsoryRefreshData(false);
        }

        public void onRefresh()
        {
            Task.Run(() =>
            {
                // Waits 200 ms on a worker thread before starting the location request.
                System.Threading.Thread.Sleep(200);
                setReflashData();
            });
        }
        public override void OnResume()
        {
            base.OnResume();
            // Handles notifications deferred while the activity was hidden, then clears the flag
            // so they are not repeated.
            if (needNotifyChanged && da != null)
            {
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }

        public override string SaveStateKey
        {
            // Fixed name returned for this fragment's saved state.
            get { return "attentiontask_fragment"; }
        }
    }
}
