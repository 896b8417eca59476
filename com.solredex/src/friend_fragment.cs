/*
 * Shows the current user's friends in a pull-to-refresh list with a tap-to-load-more footer, and
 * opens a profile screen when a row is tapped. Creating the view loads a first page on a
 * background thread, then calls CheckRefreshTime. If the stored refresh time is missing or more
 * than 20 minutes old, a full refresh runs: it requests a GPS fix, and the location completion
 * handler calls GetData with that position. Pull-to-refresh takes the same location-then-GetData
 * path. Background work changes list, da and pageindex, and posts view changes through
 * XmRunOnUiThread; needNotifyChanged defers adapter notification to OnResume while the page is
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

using Obvono.Enums;
using Obvono.TransModel;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.Business;

namespace com.solredex
{
    /// <summary>
    /// Implementing IXListViewListener lets lv call onRefresh when the user pulls the list down.
    /// </summary>
    public class friend_fragment : FragmentBase, IXListViewListener
    {
        public View view;
        private XListView lv;//好友列表

        private friend_adapter da;
        private List<LAttention> list;//好友数据
        /// <summary>
        /// Page number passed to FriendPaged on the next load-more tap; GetData resets it to 1
        /// after a full refresh.
        /// </summary>
        private int pageindex = 1;
        /// <summary>
        /// Used only to decide whether the load-more footer is shown; it is never sent to the
        /// service.
        /// </summary>
        private int pagesize = 15;
        /// <summary>
        /// Set while a load-more request is running, so repeated footer taps are ignored until it
        /// completes.
        /// </summary>
        private bool isLoadingMore;

        private IGpsProvider gpsProvider;
        private float scale;
        /// <summary>
        /// 60dp in pixels for this display, used to open the header when a refresh is started from
        /// code.
        /// </summary>
        private int headerheight;

        private View loadmore;//加载更多
        private LinearLayout layout_load;
        private ProgressBar progress;
        private TextView tv_load;

        public friend_fragment()
            : base()
        {
        }

        public friend_fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider lives as long as the fragment and is disposed in OnDestroy.
            gpsProvider = ComponentManager.CreateGpsProvier();              
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view=inflater.Inflate(Resource.Layout.neighboringview, container, false);
            loadmore = (LinearLayout)inflater.Inflate(Resource.Layout.loadmore, null);
            layout_load = loadmore.FindViewById<LinearLayout>(Resource.Id.layout_load);
            InitView();
            lv.OverScrollMode = Android.Views.OverScrollMode.Never;
            // The last argument false makes the footer row non-selectable, so only layout_load's
            // own Click handler reacts to it.
            lv.AddFooterView(loadmore, null, false);
           
            RegEvents();
           
            // DefaultPage runs in the background and ends by calling CheckRefreshTime, which does
            // nothing until isCreated is set below.
            DefaultPage();
            DisplayMetrics dn = new DisplayMetrics();
            this.Activity.WindowManager.DefaultDisplay.GetMetrics(dn);
            scale = dn.Density;
            headerheight = DisplayUtil.dip2px(60, scale);
            isCreated = true;

            return view;
        }

        /// <summary>
        /// 初始化View
        /// </summary>
        private void InitView()
        {
            lv = view.FindViewById<XListView>(Resource.Id.main_lv);
            progress = loadmore.FindViewById<ProgressBar>(Resource.Id.loadmore_progress);
            tv_load = loadmore.FindViewById<TextView>(Resource.Id.tv_load);
            lv.ChoiceMode = ChoiceMode.Single;
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegEvents()
        {
            lv.ItemClick += lv_ItemClick;
            layout_load.Click += layout_load_Click;
            lv.setXListViewListener(this);
            lv.SetPageFrom(PageFrom.Friend);
        } 

        private async void layout_load_Click(object sender, EventArgs e)
        {
            // Skip while a pull refresh is showing or an earlier page is still loading.
            if (lv.mPullRefreshing || isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            progress.Visibility = ViewStates.Visible;
            tv_load.Text = "正在加载";
            await Task.Run(() =>
            {
                UserService manager = BusinessManager.UserServiceInstance();
                List<LAttention> friends;

                // Blocks the worker thread until the page arrives, so the UI thread is never held.
                friends = manager.FriendPaged(pageindex).GetAwaiter().GetResult();
                if (friends != null && friends.Count > 0)
                {
                    XmRunOnUiThread(() =>
                    {   
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        list.AddRange(friends);
                        da.NotifyDataSetChanged();
                        // The page number advances only after a non-empty page, so an empty result
                        // asks for the same page on the next tap.
                        pageindex++;
                        isLoadingMore = false;
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        tv_load.Text = "加载更多";
                        progress.Visibility = ViewStates.Gone;
                        Toast.MakeText(this.Activity, "当前没有更多数据啦", ToastLength.Short).Show();
                        isLoadingMore = false;
                    });                     
                }
            });
        }

        /// <summary>
        /// item点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            //标题不处理
            if (e.Position == 0 || (lv!=null && lv.mPullRefreshing))
            {
                return;
            }
            // The list header takes position 0, so row n maps to list[n-1]. With 15 friends, the
            // footer sits at position 16, and 15 is not less than 15, so the footer row is
            // ignored.
            if (list != null && list.Count>(e.Position - 1))
            {
                LAttention attention = list[e.Position-1];
                Intent intent = new Intent(this.Activity, typeof(look_other_info));
                Bundle bundle = new Bundle();

                bundle.PutString("headimg",attention.HeadImg);
                bundle.PutString("nickname",attention.NickName);
                bundle.PutInt("age",attention.Age);
                bundle.PutString("distance",attention.Distance);
                bundle.PutString("lastfreshtime",attention.LastestTime);

                // Every value other than Male is sent with the female label.
                if (attention.Sex == ESex.Male)
                {
                    bundle.PutString("sex","男");
                }
                else
                {
                    bundle.PutString("sex", "女");
                }
                bundle.PutLong("obvonoid", attention.ObvoNoId);

                intent.PutExtras(bundle);
                this.Activity.StartActivity(intent);
            }
        }

        private void DefaultPage()
        {
            Task.Run(() =>
            {
                UserService manager = BusinessManager.UserServiceInstance();
                List<LAttention> data = manager.LoadFriendWhenOpen().GetAwaiter().GetResult();
                if (data != null && data.Count > 0)
                {
                    list = data;
                    // The adapter is built on the worker thread but attached to lv only on the UI
                    // thread below.
                    da = new friend_adapter(base.Activity, list, (int)EFriendType.GUANZHU);
                    da.SetIsEmpty(false);
                    // When the page is hidden, OnResume calls NotifyDataSetChanged later.
                    if (!ActivityIsVisiable)
                    {
                        needNotifyChanged = true;
                    }
                    XmRunOnUiThread(() =>
                    {                         
                        lv.Adapter = da;
                        // A first page shorter than a full page hides the footer, e.g. 10 friends
                        // (10 < 15). Exactly 15 keeps it visible.
                        if (list.Count<pagesize)
                        {
                            layout_load.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            layout_load.Visibility = ViewStates.Visible;
                        }
                    });
                }
                else
                {
                    // An empty or null first load leaves list unchanged, so row clicks are ignored
                    // by the null check.
                    SetEmpty();
                }
                // Runs whether or not the first load returned data, so an empty screen can still
                // trigger a full refresh.
                CheckRefreshTime();
            });
        }

        /// <summary>
        /// 界面为空
        /// </summary>
        public void SetEmpty()
        {
            // A single blank LAttention with SetIsEmpty(true) makes the adapter draw its empty
            // state in place of friend rows.
            List<LAttention> l_empty = new List<LAttention>();
            LAttention attention = new LAttention();
            l_empty.Add(attention);

            da = new friend_adapter(base.Activity, l_empty, (int)EFriendType.GUANZHU);
            da.SetIsEmpty(true);
            if (!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }
            XmRunOnUiThread(() =>
            {
                lv.Adapter = da;
                // Closes the header for either refresh path, since both can end here.
                lv.stopRefresh();
                layout_load.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// 检查刷新时间是否超过20分钟,若超过20分钟强制刷新
        /// </summary>
        public void CheckRefreshTime()
        {
            // Avoids starting a second refresh while one is shown, and before OnCreateView has
            // finished.
            if ((this.lv != null && this.lv.mPullRefreshing )|| !isCreated)
            {
                return;
            }
            Task.Run(() =>
            {
                string str_time;
                DateTime last_fresh;

                // Reads the stored last-refresh time string, passing the logged-in user id read
                // from preferences.
                str_time = ComponentManager.PreferenceProviderInstance().GetString(
                    "LastReflushFriendTime",
                    ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0));
                // No stored time counts as stale and forces a refresh.
                if (string.IsNullOrEmpty(str_time))
                {
                    CompulsoryRefreshData();
                }
                else
                {
                    // A string that does not parse leaves the list as is. A parsed time of 10:00
                    // against a UTC now of 10:25 gives 10:20 < 10:25, so a refresh runs.
                    if (DateTime.TryParse(str_time, out last_fresh))
                    {
                        if (last_fresh.AddMinutes(20) < DateTime.UtcNow)
                        {
                            CompulsoryRefreshData();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 强制刷新数据
        /// </summary>
        public void CompulsoryRefreshData(bool showRefreshing = true)
        {
            // Automatic refreshes scroll to the top and open the header by hand. Setting
            // mPullRefreshing makes the guards elsewhere treat this like a pull. onRefresh passes
            // false because the user's pull already opened the header.
            if (showRefreshing)
            {
                XmRunOnUiThread(() =>
                {
                    //滚动到顶部
                    lv.SetSelection(0);
                    lv.mHeaderView.setState(XListViewHeader.STATE_REFRESHING);
                    lv.mPullRefreshing = true;
                    lv.updateHeaderHeight(headerheight);
                });
            }
            // The handler detaches itself on the first completion, so each location request leads
            // to at most one GetData call.
            gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            gpsProvider.GetLocation(true, true);
        }
        //定位完成后执行
        private void gpsProvider_GetLocationCompleted(object sender, Obvono.TransModel.LocationEventArgs e)
        {
            //获取好友列表
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            Task.Run(() =>
            {
                if (e.LocationedSucess)
                {
                    // The friend request needs a successful fix; a failed fix only closes the
                    // header and shows a toast.
                    GetData(e.LocationWs84);
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        lv.stopRefresh();
                        //定位不成功
                        Toast.MakeText(this.Activity, "定位失败", ToastLength.Short).Show();
                    });
                }
            });
        }

        private async void GetData(Location2D location)
        {
            await Task.Run(() =>
            {
                UserService manager = BusinessManager.UserServiceInstance();
                // The try below covers only the handling of the result, not this call.
                List<LAttention> friends = manager.FreshFriend(location).GetAwaiter().GetResult();
                try
                {
                    if (friends != null && friends.Count > 0)
                    {
                        list = friends;
                        // A fresh list restarts paging from the first page.
                        pageindex = 1;
                        da = new friend_adapter(base.Activity, list, (int)EFriendType.GUANZHU);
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
                    else if (friends != null)
                    {
                        // An empty but non-null result clears the stored friends and shows the
                        // empty placeholder.
                        list = friends;
                        SetEmpty();
                    }
                    else
                    {
                        // A null result keeps the current rows and only closes the header.
                        XmRunOnUiThread(() =>
                        {
                            lv.stopRefresh();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Log.Info("异常信息", ex.GetMessage());
                }
            });
        }

        public override void OnDestroy()
        {
            // Set before the provider is disposed and before the base teardown.
            _isDestroyed = true;

            if (gpsProvider != null)
            {
                gpsProvider.Dispose();
            }
            

            base.OnDestroy();
        }

        public void onRefresh()
        {
            Task.Run(() =>
            {
                // Runs off the UI thread, waits 200 ms, then refreshes without touching the header
                // the pull already opened.
                System.Threading.Thread.Sleep(200);
                CompulsoryRefreshData(false); 
            });            
        }

        public override void OnResume()
        {
            base.OnResume();

            //页面可见的时候才刷新
            if (needNotifyChanged)
            {
                // The flag is cleared only when an adapter exists to notify, so a still-null
                // adapter keeps the request pending.
                if (da != null)
                {
                    da.NotifyDataSetChanged();
                    needNotifyChanged = false;
                }
            }
        }

        public override string SaveStateKey
        {
            // Fixed key returned by SaveStateKey for this fragment.
            get { return "friend_fragment"; }
        }
    }
}
