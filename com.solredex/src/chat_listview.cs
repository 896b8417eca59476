/*
 * Pull-to-refresh ListView for the chat screen with the same header, scroll-back and listener
 * forwarding scheme as XListView, using a 1.8 drag ratio and a 400 ms scroll-back. Dragging down
 * at the top grows chat_listview_header, and releasing past its measured height marks a refresh
 * and calls onRefresh. resetHeaderHeight then animates the header back through the Scroller that
 * ComputeScroll applies. Unlike XListView, touch handling is skipped entirely when pull refresh is
 * off, drags are not blocked during a refresh, and it has no refresh-time label.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Obvono.AndroidDriver;
using Android.Views.Animations;

namespace com.solredex
{
    /// <summary>  
    /// 聊天界面下拉刷新
    ///  </summary>  

    public class chat_listview : ListView, AbsListView.IOnScrollListener
    {

        private const int SCROLLBACK_HEADER = 0;
        private const int SCROLLBACK_FOOTER = 1;
        private const int SCROLL_DURATION = 400; // scroll back duration  
        private const float OFFSET_RADIO = 1.8f; // support iOS like 2.5  
        private Scroller mScroller; // used for scroll back  
        private AbsListView.IOnScrollListener mScrollListener; // user's scroll listener  

        private IXListViewListener mListViewListener; // for refresh completed  

        public chat_listview_header mHeaderView;
        public LinearLayout mHeaderViewContent;
        /// <summary>
        /// Zero until MyGolbalLayoutListener2 measures the header content after the first layout.
        /// </summary>
        public int mHeaderViewHeight; // mHeaderViewContent height  
        public bool mPullRefreshing = false; // is refreashing.  


        private int mTotalItemCount; // total list items, used to detect is at the bottom of listview.  
        private int mScrollBack;


        private float mLastY = -1; // save event y  
        /// <summary>
        /// Public, so assigning it directly skips the visibility change made by
        /// setPullRefreshEnable.
        /// </summary>
        public bool mEnablePullRefresh = true;

        public chat_listview(Context context) : base(context)
        {
            initWithContext(context);
        }

        public chat_listview(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            initWithContext(context);
        }

        public chat_listview(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            initWithContext(context);
        }

        private void initWithContext(Context context)
        {
            // The base.SetOnScrollListener call below is required: the override only stores a
            // listener, so calling it would never register this list with ListView.
            mScroller = new Scroller(context, new DecelerateInterpolator());

            // XListView need the scroll event, and it will dispatch the event to  
            // user's listener (as a proxy).  
            base.SetOnScrollListener(this);

            // init header view  
            mHeaderView = new chat_listview_header(context);
            mHeaderViewContent = mHeaderView.FindViewById<LinearLayout>(Resource.Id.header_content);
            AddHeaderView(mHeaderView);

            mHeaderView.ViewTreeObserver.AddOnGlobalLayoutListener(
                 new MyGolbalLayoutListener2(this)
                 );

        }

     


        public void setPullRefreshEnable(bool enable)
        {
            mEnablePullRefresh = enable;
            if (!mEnablePullRefresh)
            { // disable, hide the content  
                // Gone removes the header content from layout so it takes no space, unlike
                // XListView, which only hides it.
                mHeaderViewContent.Visibility = ViewStates.Gone;
            }
            else
            {
                mHeaderViewContent.Visibility = ViewStates.Visible;
            }
        }



        /// <summary>  
        /// 停止刷新，恢复视图  
        /// </summary>  
        public void stopRefresh()
        {
            // Only acts while refreshing, clearing the flag first so resetHeaderHeight collapses
            // the header to 0 instead of holding it at full height.
            if (mPullRefreshing == true)
            {
                mPullRefreshing = false;
                resetHeaderHeight();
            }

        }



        private void invokeOnScrolling()
        {
            // Only a listener that also implements OnXScrollListener is notified; others get the
            // standard scroll callbacks only.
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
            // Delta is truncated to int and added to the current visible height, so moves under
            // one pixel are dropped.
            mHeaderView.setVisiableHeight((int)delta + mHeaderView.getVisiableHeight());
            // During a refresh the header can still be resized, but its state is left unchanged.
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
            // SetSelection(0) keeps the list pinned to its first row while the header is being
            // dragged.
            this.SetSelection(0);
        }
        /// <summary>  
        ///  恢复视图  
        /// </summary>  
        private void resetHeaderHeight()
        {
            // Example with header height 100: released at 160 without a refresh, it scrolls by
            // -160 to 0; with a refresh starting, it scrolls by -60 to rest at 100.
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
            // The animation starts from the current height, and ComputeScroll feeds each step to
            // the header over 400 ms.
            mScroller.StartScroll(0, height, 0, finalHeight - height,
                    SCROLL_DURATION);
            Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                // With pull refresh off, all events go straight to the base list and mLastY is
                // left untouched.
                if (mEnablePullRefresh)
                {
                    if (mLastY == -1)
                    {
                        mLastY = e.RawY;
                    }

                    switch (e.Action)
                    {
                        case MotionEventActions.Down:
                            mLastY = e.RawY;
                            break;
                        case MotionEventActions.Move:
                            // Example: a 36 px downward move at the top grows the header by 20 px
                            // (36 / 1.8).
                            float deltaY = e.RawY - mLastY;
                            mLastY = e.RawY;
                            // the first item is showing, header has shown or pull  
                            // down.  
                            if (this.FirstVisiblePosition == 0 && (mHeaderView.getVisiableHeight() > 0 || deltaY > 0))
                            {

                                updateHeaderHeight(deltaY / OFFSET_RADIO);
                                invokeOnScrolling();
                            }
                            break;
                        default:
                            // Every action other than Down and Move ends the drag here, including
                            // second-pointer events, which XListView ignores.
                            mLastY = -1; // reset  
                            if (this.FirstVisiblePosition == 0)
                            {
                                // invoke refresh  
                                if (mEnablePullRefresh && mHeaderView.getVisiableHeight() > mHeaderViewHeight)
                                {
                                    // A refresh can start only when released at the top past the
                                    // full header height; onRefresh is called only if a listener
                                    // was set.
                                    mPullRefreshing = true;
                                    mHeaderView.setState(2);
                                    if (mListViewListener != null)
                                    {
                                        mListViewListener.onRefresh();
                                    }
                                }
                                // Runs for every such action at the top, collapsing the header or
                                // snapping it to full height if refreshing.
                                resetHeaderHeight();
                            }
                            break;
                    }//end switch
                }

                return base.OnTouchEvent(e);
            }
            catch (Exception ex)
            {
                // Failures are logged with their stack trace and the event is reported as
                // consumed.
                ComponentManager.Logger.Error("chat_listview_OnTouchEvent", ex.StackTrace);
                return true;
            }

        }

        public override void ComputeScroll()
        {
            // Each redraw applies the scroller's current Y as the header height and posts another
            // redraw until the animation ends.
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
        /// Keeps the caller's listener for forwarding; this list stays the one registered with the
        /// base ListView.
        /// </summary>
        public override void SetOnScrollListener(AbsListView.IOnScrollListener l) {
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


        public void setXListViewListener(IXListViewListener l) {
            mListViewListener = l;
        }

    }
}
