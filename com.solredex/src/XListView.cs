/*
 * Extends ListView with pull-to-refresh: a header view grows as the user drags down at the top of
 * the list, and releasing past the header's measured height starts a refresh through
 * IXListViewListener. Touch moves feed updateHeaderHeight, and release calls resetHeaderHeight,
 * which starts a Scroller animation that ComputeScroll plays back frame by frame into the header's
 * visible height. The list registers itself as its own scroll listener and forwards events to the
 * listener the caller sets. The header also shows how long ago the last refresh happened, read
 * from preferences under a key chosen by SetPageFrom or SetTimeKey.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Obvono.AndroidDriver;

namespace com.solredex
{/// <summary>  
/// 下拉刷新列表  
///  </summary>  

    public class XListView : ListView, AbsListView.IOnScrollListener
    {

        private const int SCROLL_DURATION = 200; // scroll back duration  
        private const float OFFSET_RADIO = 2.5f; // 显示高度 = mheaderviewheight + _height / OFFSET_RADIO  
        /// <summary>
        /// -1 is a sentinel meaning no previous touch position; OnTouchEvent reseeds it from the
        /// next event.
        /// </summary>
        private float mLastY = -1; // save event y  
        private const int SCROLLBACK_HEADER = 0;


        private IXListViewListener mListViewListener;
        private AbsListView.IOnScrollListener mScrollListener;


        public XListViewHeader mHeaderView;
        /// <summary>
        /// Stays 0 until the global layout listener records the real height, so before that any
        /// visible header height counts as past the refresh threshold.
        /// </summary>
        public int mHeaderViewHeight; // mHeaderViewContent height  
        public RelativeLayout mHeaderViewContent;
        private TextView mHeaderTimeView;
        private LinearLayout layouttime;



        private Scroller mScroller; // used for scroll back  
        public bool mPullRefreshing; // 判断是否讲在刷新  
        private int mTotalItemCount;
        private int mScrollBack;

        private bool mEnablePullRefresh = true;
        private PageFrom _pfrom;
        private string _timeKey;

        public XListView(Context context) : base(context)
        {
            initWithContext(context);
        }

        public XListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            initWithContext(context);
        }

        public XListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            initWithContext(context);
        }

        private void initWithContext(Context context)
        {

            // The scroller drives the header scroll-back; the base call below must bypass the
            // overridden SetOnScrollListener, which would only store the listener instead of
            // registering this list with ListView.
            mScroller = new Scroller(context, new DecelerateInterpolator());

            // XListView need the scroll event, and it will dispatch the event to  
            // user's listener (as a proxy).  
            base.SetOnScrollListener(this);

            // init header view  
            mHeaderView = new XListViewHeader(context);

            mHeaderViewContent = mHeaderView.FindViewById<RelativeLayout>(Resource.Id.xlistview_header_content);
            mHeaderTimeView = mHeaderView.FindViewById<TextView>(Resource.Id.xlistview_header_time);
            layouttime = mHeaderView.FindViewById<LinearLayout>(Resource.Id.layouttime);
            

            AddHeaderView(mHeaderView);
            mHeaderView.ViewTreeObserver.AddOnGlobalLayoutListener(
                new MyGolbalLayoutListener(this)
                );

        }

       


        public void setPullRefreshEnable(bool enable)
        {
            mEnablePullRefresh = enable;
            if (!mEnablePullRefresh)
            { // disable, hide the content  
                // Invisible hides the header content but keeps its layout space.
                mHeaderViewContent.Visibility = ViewStates.Invisible;
            }
            else
            {
                mHeaderViewContent.Visibility = ViewStates.Visible;
            }
        }



        public void SetHideTime()
        {
            layouttime.Visibility = ViewStates.Gone;
        }
        /// <summary>  
        /// 停止刷新，恢复视图  
        /// </summary>  
        public void stopRefresh()
        {
            // Only acts while refreshing, clearing the flag first so resetHeaderHeight collapses
            // the header to 0 instead of returning early or holding it at full height.
            if (mPullRefreshing == true)
            {
                mPullRefreshing = false;
                resetHeaderHeight();
            }

        }

        public void setRefreshTime(String time)
        {
            mHeaderTimeView.Text = (time);
        }

        private void invokeOnScrolling()
        {
            // Only listeners that also implement OnXScrollListener are told about header
            // scrolling; plain scroll listeners are skipped.
            if (mScrollListener is OnXScrollListener)
            {
                OnXScrollListener l = (OnXScrollListener)mScrollListener;
                l.onXScrolling(this);
            }
        }

        /// <summary>  
        /// 更新HeaderView高度  
        /// </summary>  
        /// <param name="delta"></param>  
        public void updateHeaderHeight(float delta)
        {
            // Delta is truncated to int before adding; for example 7.6 adds 7 pixels and -7.6
            // removes 7.
            mHeaderView.setVisiableHeight((int)delta + mHeaderView.getVisiableHeight());

            // The state is only switched while pull refresh is enabled and no refresh is running,
            // so an active refresh keeps its state.
            if (mEnablePullRefresh && !mPullRefreshing)
            {
                if (mHeaderView.getVisiableHeight() > mHeaderViewHeight)
                {
                    mHeaderView.setState(1);
                }
                else
                {
                    mHeaderView.setState(0);
                }
            }
            // 滑动到第一项
            this.SetSelection(0);
        }

        /// <summary>  
        ///  恢复视图  
        /// </summary>  
        private void resetHeaderHeight()
        {
            // Example with mHeaderViewHeight 120: not refreshing and height 200 scrolls from 200
            // by -200 down to 0; refreshing and height 200 scrolls by -80 to rest at 120.
            int height = mHeaderView.getVisiableHeight();

            /*
             *  return if 可显示高度为 0
             */
            if (height == 0)
                return;

            /*
             * return & 显示高度小于等于headerViewHeight & 正在刷新
             */
            if (mPullRefreshing && height <= mHeaderViewHeight)
            {
                return;
            }
            int finalHeight = 0;
            if (mPullRefreshing && height > mHeaderViewHeight)
            {
                finalHeight = mHeaderViewHeight;
            }
            mScrollBack = (SCROLLBACK_HEADER);
            // StartScroll only records the animation; ComputeScroll applies CurrY to the header on
            // each redraw that Invalidate triggers.
            mScroller.StartScroll(0, height, 0, finalHeight - height,
                    SCROLL_DURATION);
            Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                // The first event after a reset seeds the last Y, so the first delta is zero
                // rather than measured from -1.
                if (mLastY == -1)
                {
                    mLastY = e.RawY;
                }
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        // While a refresh is running, Down and Move return false at once and skip
                        // both header dragging and base list handling.
                        if (mPullRefreshing)
                            //false交给toucheevent处理
                            return false;
                        mLastY = e.RawY;
                        break;

                    case MotionEventActions.Move:
                        if (mPullRefreshing)
                            return false;
                        // The header's relative time text is refreshed from preferences on every
                        // Move event.
                        SetFreshTime();
                        float deltaY = e.RawY - mLastY;
                        mLastY = e.RawY;
                        // Example: a 50 px downward move at the top grows the header by 20 px (50
                        // / 2.5); upward moves only shrink it while part of it is still visible.
                        if (this.FirstVisiblePosition == 0 && (mHeaderView.getVisiableHeight() > 0 || deltaY > 0))
                        {
                            // the first item is showing, header has shown or pull  
                            // down.  
                            updateHeaderHeight(deltaY / OFFSET_RADIO);
                            invokeOnScrolling();
                        }
                        break;

                    default:
                        // Up, Cancel and other actions end the drag here; second-pointer down and
                        // up are ignored so a second finger does not end it.
                        if (e.Action != MotionEventActions.Pointer2Down && e.Action != MotionEventActions.Pointer2Up)
                        {
                            mLastY = -1; // reset  

                            if (this.FirstVisiblePosition == 0)
                            {
                                // invoke refresh  
                                if (mEnablePullRefresh
                                        && mHeaderView.getVisiableHeight() > mHeaderViewHeight)
                                {
                                    // A refresh starts only when released at the top, with pull
                                    // refresh enabled and the header dragged past its full height.
                                    mPullRefreshing = true;
                                    mHeaderView.setState(2);
                                    if (mListViewListener != null)
                                    {
                                        mListViewListener.onRefresh();
                                    }
                                }
                                // Runs whether or not a refresh started: it snaps the header back
                                // to full height when refreshing, otherwise collapses it to 0.
                                resetHeaderHeight();
                            }
                        }
                        break;
                }
                return base.OnTouchEvent(e);
            }
            catch (Exception ex)
            {
                // Errors are logged and the event is reported as consumed.
                ComponentManager.Logger.Error("XListView_OnTouchEvent", ex.StackTrace);
                return true;
            }

        }

        public override void ComputeScroll()
        {
            // ComputeScrollOffset is true while the animation runs; PostInvalidate requests
            // another frame, which calls ComputeScroll again until it finishes.
            if (mScroller.ComputeScrollOffset())
            {
                if (mScrollBack == SCROLLBACK_HEADER)
                {
                    mHeaderView.setVisiableHeight(mScroller.CurrY);
                }
                PostInvalidate();
                invokeOnScrolling();
            }
            base.ComputeScroll();
        }


        /// <summary>
        /// Stores the caller's listener instead of replacing this list as the registered one;
        /// OnScroll and OnScrollStateChanged forward to it.
        /// </summary>
        public override void SetOnScrollListener(AbsListView.IOnScrollListener l)
        {
            mScrollListener = l;
        }

        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            if (mScrollListener != null)
            {
                mScrollListener.OnScrollStateChanged(view, scrollState);
            }
        }

        public void OnScroll(AbsListView view, int firstVisibleItem,
                int visibleItemCount, int totalItemCount)
        {
            mTotalItemCount = totalItemCount;
            if (mScrollListener != null)
            {
                mScrollListener.OnScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
            }
        }

        /** 
         * you can listen ListView.OnScrollListener or this one. it will invoke 
         * onXScrolling when header/footer scroll back. 
         */


        public void setXListViewListener(IXListViewListener l)
        {
            mListViewListener = l;
        }

        public void SetPageFrom(PageFrom pfrom)
        {
            _pfrom = pfrom;
            // PageFrom values not listed here leave the previous time key unchanged.
            switch (pfrom)
            {
                case PageFrom.NearyBy:
                    SetTimeKey("LastReflushNearTaskTime");
                    break;
                case PageFrom.NearByPeo:
                    SetTimeKey("LastReflushNearPeoTime");
                    break;
                case PageFrom.AttentionTask:
                    SetTimeKey("LastReflushAttentionTaskTime");
                    break;
                case PageFrom.Friend:
                    SetTimeKey("LastReflushFriendTime");
                    break;
                case PageFrom.Attention:
                    SetTimeKey("LastReflushAttentionTime");
                    break;
                case PageFrom.Fans:
                    SetTimeKey("LastReflushFansTime");
                    break;
            }

        }

        public void SetTimeKey(string timeKey)
        {
            _timeKey = timeKey;
        }


        /// <summary>
        /// Buckets the age against the current UTC time and truncates: 90 minutes gives 1 hour and
        /// 30 hours gives 1 day. A time in the future gives a negative span and falls into the
        /// under-one-minute label.
        /// </summary>
        public static string LastTime(DateTime time)
        {
            //2013-06-04T06:48:20.28Z
            TimeSpan ts = DateTime.UtcNow - time;
            if (ts.TotalMinutes < 1)
            {
                return "小于1分钟";
            }
            if (ts.TotalMinutes < 60)
            {
                return ((int)ts.TotalMinutes) + "分钟前";
            }

            if (ts.TotalHours < 24)
            {
                return (int)ts.TotalHours + "小时前";
            }

            return (int)ts.TotalDays + "天前";


        }

        private void SetFreshTime()
        {
            // The stored login user id, defaulting to 0, is passed along with the key to the
            // preference lookup.
            var lastUser = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
            string lastTime;
            // Without a key from SetPageFrom or SetTimeKey, the location time key is used.
            if(string.IsNullOrEmpty(_timeKey))
            {
                lastTime = ComponentManager.PreferenceProviderInstance().GetString("LastLocationTime", lastUser);
            }
            else
            {
                lastTime = ComponentManager.PreferenceProviderInstance().GetString(_timeKey, lastUser);
                
            }
            DateTime time = DateTime.UtcNow;
            // No stored value leaves time at now, so the label shows under one minute;
            // Convert.ToDateTime throws on an unparsable string, which the catch in OnTouchEvent
            // then logs.
            if (!string.IsNullOrEmpty(lastTime))
            {
                time = Convert.ToDateTime(lastTime);
            }

            mHeaderTimeView.Text = LastTime(time);
        }
    }   }
