/*
 * Turns a ListView into a pull-to-refresh list. Its header (arrow, spinner and last-updated label)
 * is hidden above the rows by a negative top padding equal to its measured height. OnTouchEvent
 * measures how far the finger has moved down from where it started, moves the state among DONE,
 * PULL_To_REFRESH and RELEASE_To_REFRESH, and shrinks that padding to reveal the header. Releasing
 * in RELEASE_To_REFRESH switches to REFRESHING and calls the listener, and the owner must call
 * onRefreshComplete to go back to DONE.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Text;
using Android.Views.Animations;
using Obvono.AndroidDriver;
using Android.Util;

namespace com.solredex
{
    public class MyListView : ListView, AbsListView.IOnScrollListener
    {

        public const int RELEASE_To_REFRESH = 0;
        public const int PULL_To_REFRESH = 1;
        public const int REFRESHING = 2;
        public const int DONE = 3;
        public const int LOADING = 4;

        // 实际的padding的距离与界面上偏移距离的比例
        public const int RATIO = 3;

        private LayoutInflater inflater;

        private LinearLayout headerView;
        private TextView lvHeaderLastUpdatedTv;
        private ImageView lvHeaderArrowIv;
        private ProgressBar lvHeaderProgressBar;

        /// <summary>
        /// Measured once in init, this value is both the hidden offset (padding
        /// -headerContentHeight) and the scaled pull distance needed to reach RELEASE_To_REFRESH.
        /// </summary>
        private int headerContentHeight;

        private RotateAnimation animation;
        private RotateAnimation reverseAnimation;

        private int startY;

        public int state;
        /// <summary>
        /// Set on entering RELEASE_To_REFRESH so that a later drop back to PULL_To_REFRESH plays
        /// the reverse arrow turn; that transition and finger-up both clear it.
        /// </summary>
        private bool isBack;
        private bool isRecored;

        private OnRefreshListener refreshListener;
        public bool isRefreshable;
        /// <summary>
        /// Preference key for the last-refresh time; when it is null or empty, SetFreshTime reads
        /// the default key instead.
        /// </summary>
        private string _timeKey;
        public MyListView(Context context) 
            : base(context)
        {
            init(context);
        }


        public MyListView(Context context,IAttributeSet attrs) 
            : base(context,attrs)
        {
            init(context);
        }

        private void init(Context context)
        {
            inflater = LayoutInflater.From(context);

            headerView = (LinearLayout)inflater.Inflate(Resource.Layout.refreshlistheader, null);
            lvHeaderLastUpdatedTv = headerView.FindViewById<TextView>(Resource.Id.lvHeaderLastUpdatedTv);
            lvHeaderArrowIv = headerView.FindViewById<ImageView>(Resource.Id.lvHeaderArrowIv);
            lvHeaderArrowIv.SetMinimumWidth(70);
            lvHeaderArrowIv.SetMinimumHeight(60);
            lvHeaderProgressBar = headerView.FindViewById<ProgressBar>(Resource.Id.lvHeaderProgressBar);

            // The header has not been laid out yet, so MeasuredHeight would be zero without this
            // manual measure pass.
            MeasureView(headerView);
            headerContentHeight = headerView.MeasuredHeight;

            // A top padding of minus the full height shifts the header content up out of view; for
            // example, a 60-pixel header gets padding -60.
            headerView.SetPadding(0,-1 * headerContentHeight, 0, 0);
            headerView.Invalidate();

            AddHeaderView(headerView, null, false);
            base.SetOnScrollListener(this);
            // The arrow turns half a turn about its centre in 250 ms when the pull passes the
            // threshold and turns back in 200 ms; FillAfter holds the end angle.
            animation = new RotateAnimation(0, -180,
            Dimension.RelativeToSelf,
            0.5f,Dimension.RelativeToSelf, 0.5f);
            animation.Duration = 250;
            animation.FillAfter = true;

            reverseAnimation = new RotateAnimation(-180, 0,
            Dimension.RelativeToSelf, 0.5f,
            Dimension.RelativeToSelf, 0.5f);
            reverseAnimation.Duration = 200;
            reverseAnimation.FillAfter = true;

            state = DONE;
            isRefreshable = false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Finger-up always gets through, so a pull is settled even after pulls were switched
            // off; Down and Move are tracked only while isRefreshable is true.
            if (isRefreshable || e.Action == MotionEventActions.Up)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        if (!isRecored)
                        {
                            isRecored = true;
                            startY = (int)e.GetY();
                        }
                        break;

                    // A release during REFRESHING or LOADING changes nothing. A short pull snaps
                    // back to hidden, and a pull past the threshold pins the header open and
                    // starts the refresh.
                    case MotionEventActions.Up:
                        if (state != REFRESHING && state != LOADING)
                        {
                            if (state == PULL_To_REFRESH)
                            {
                                state = DONE;
                                changeHeaderViewByState();
                            }
                            if (state == RELEASE_To_REFRESH)
                            {
                                state = REFRESHING;
                                changeHeaderViewByState();
                                onLvRefresh();
                            }
                        }
                        isRecored = false;
                        isBack = false;
                        break;

                    case MotionEventActions.Move:
                        int tempY = (int)e.GetY();
                        if (!isRecored)
                        {
                            isRecored = true;
                            startY = tempY;
                        }
                        
                        // This holds when the start point was just recorded or the finger is back
                        // on it, and it refreshes the last-updated text.
                        if (isRecored && startY == tempY)
                        {                            
                            SetFreshTime();
                        }
                        // Example with a 60-pixel header and RATIO 3: starting at y=100 and moving
                        // to 250 gives 150/3 = 50 < 60, so the state is PULL_To_REFRESH with
                        // padding -60+50 = -10. Moving to 280 gives 60 >= 60, so the state becomes
                        // RELEASE_To_REFRESH with padding 0. Integer division drops remainders.
                        if (state != REFRESHING && isRecored && state != LOADING)
                        {
                            if (state == RELEASE_To_REFRESH)
                            {
                                SetSelection(0);
 
                                // Dragging back under the threshold while still below the start
                                // point returns to PULL_To_REFRESH; reaching or passing the start
                                // point cancels the pull.
                                if (((tempY - startY) / RATIO < headerContentHeight) && (tempY - startY) > 0)
                                {
                                    state = PULL_To_REFRESH;
                                    changeHeaderViewByState();
                                }
                                else if (tempY - startY <= 0)
                                {
                                    state = DONE;
                                    changeHeaderViewByState();
                                }
                            }

                            else if (state == PULL_To_REFRESH)
                            {
                                SetSelection(0);

                                if ((tempY - startY) / RATIO >= headerContentHeight)
                                {
                                    state = RELEASE_To_REFRESH;
                                    isBack = true;

                                    changeHeaderViewByState();
                                }
                                else if (tempY - startY <= 0)
                                {
                                    state = DONE;
                                    changeHeaderViewByState();
                                }
                            }

                            else if (state == DONE)
                            {
                                if (tempY - startY > 0)
                                {
                                    state = PULL_To_REFRESH;
                                    changeHeaderViewByState();
                                }
                            }

                            // Both formulas give -headerContentHeight + delta/RATIO, so the header
                            // follows the finger at a third of its speed in either pull state.
                            if (state == PULL_To_REFRESH)
                            {
                                headerView.SetPadding(0, -1 * headerContentHeight + (tempY - startY) / RATIO, 0, 0);

                            }
                            if (state == RELEASE_To_REFRESH)
                            {
                                headerView.SetPadding(0, (tempY - startY) / RATIO - headerContentHeight, 0, 0);
                            }
                        }
                        break;
                }
            }
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Reads the stored last-refresh text for the logged-in user id, under _timeKey or the
        /// default key. With nothing stored it uses the current time, which is shown as under a
        /// minute. Convert.ToDateTime throws FormatException on text that is not a date.
        /// </summary>
        private void SetFreshTime()
        {
            var cuid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");
            string str;
            if (string.IsNullOrEmpty(_timeKey))
            {
                str = ComponentManager.PreferenceProviderInstance().GetString("LastLocationTime", cuid);
            }
            else
            {
                str = ComponentManager.PreferenceProviderInstance().GetString(_timeKey, cuid);
            }
            DateTime kt = DateTime.UtcNow;
            if (!string.IsNullOrEmpty(str))
            {
                kt = Convert.ToDateTime(str);
            }            
            lvHeaderLastUpdatedTv.Text = "最后刷新:" + LastTime(kt);
        }

        /// <summary>
        /// PULL_To_REFRESH and RELEASE_To_REFRESH leave the padding to OnTouchEvent. REFRESHING
        /// sets top padding 0 so the whole header stays visible, and DONE restores the hidden
        /// padding and resets the arrow image.
        /// </summary>
        public void changeHeaderViewByState()
        {
            switch (state)
            {
                case RELEASE_To_REFRESH:
                    lvHeaderArrowIv.Visibility= ViewStates.Visible;
                    lvHeaderProgressBar.Visibility = ViewStates.Gone;
                    lvHeaderLastUpdatedTv.Visibility = ViewStates.Visible;

                    lvHeaderArrowIv.ClearAnimation();
                    lvHeaderArrowIv.StartAnimation(animation); 
                    break;
                case PULL_To_REFRESH:
                    lvHeaderProgressBar.Visibility = ViewStates.Gone;
                    lvHeaderLastUpdatedTv.Visibility = ViewStates.Visible;
                    lvHeaderArrowIv.ClearAnimation();
                    lvHeaderArrowIv.Visibility = ViewStates.Visible;
                    // 是由RELEASE_To_REFRESH状态转变来的
                    if (isBack)
                    {
                        isBack = false;
                        lvHeaderArrowIv.ClearAnimation();
                        lvHeaderArrowIv.StartAnimation(reverseAnimation);
                    }
                    break;
                case REFRESHING:
                    headerView.SetPadding(0, 0, 0, 0);
                    lvHeaderProgressBar.Visibility = ViewStates.Visible;
                    lvHeaderArrowIv.ClearAnimation();
                    lvHeaderArrowIv.Visibility = ViewStates.Gone;
                    lvHeaderLastUpdatedTv.Visibility = ViewStates.Visible;

                    break;
                case DONE:
                    headerView.SetPadding(0, -1 * headerContentHeight, 0, 0);
                    lvHeaderProgressBar.Visibility = ViewStates.Gone;
                    lvHeaderArrowIv.ClearAnimation();
                    lvHeaderArrowIv.SetImageResource(Resource.Drawable.connectrefresh);
                    lvHeaderLastUpdatedTv.Visibility = ViewStates.Visible;

                    break;
            }
        }

        /// <summary>
        /// Measures a detached view: a positive layout height is used exactly, otherwise the height
        /// is unspecified so the view reports what its content needs. The width comes from a parent
        /// spec of 0, which means unspecified mode with size 0.
        /// </summary>
        private void MeasureView(View child)
        {
            ViewGroup.LayoutParams p = child.LayoutParameters;
            if (p == null)
            {
                p = new ViewGroup.LayoutParams(
                AbsListView.LayoutParams.FillParent,
                AbsListView.LayoutParams.WrapContent);
            }

            int childWidthSpec = ViewGroup.GetChildMeasureSpec(0,0, p.Width);
            int lpHeight = p.Height;
            int childHeightSpec;
            if (lpHeight > 0)
            {
                childHeightSpec = MeasureSpec.MakeMeasureSpec(lpHeight, MeasureSpecMode.Exactly);
            }
            else {
                childHeightSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            }
            child.Measure(childWidthSpec, childHeightSpec);
        }

        public void setonRefreshListener(OnRefreshListener refreshListener)
        {
            this.refreshListener = refreshListener;
            isRefreshable = true;
        }

        public void SetTimeKey(string timeKey)
        {
            _timeKey = timeKey;
        }
        
        /// <summary>
        /// The owner must call this once its refresh finishes; until then the state stays
        /// REFRESHING and touches leave the header pinned open.
        /// </summary>
        public void onRefreshComplete()
        {
            state = DONE;
            changeHeaderViewByState();
        }

        /// <summary>
        /// Buckets the time elapsed since the given time against UtcNow, rounding down. For
        /// example, 30 seconds gives the under-a-minute text, 90 minutes gives 1 hour ago, and 3
        /// days 5 hours gives 3 days ago. A future time gives a negative span and so the
        /// under-a-minute text.
        /// </summary>
        public static String LastTime(DateTime time)
        {
            var cha = DateTime.UtcNow - time;
            if (cha.TotalMinutes < 1) return "小于1分钟";
            if (cha.TotalMinutes < 60) return (int)cha.TotalMinutes + "分钟前";
            if (cha.TotalHours < 24) return (int)cha.TotalHours + "小时前";
            else return (int)cha.TotalDays + "天前";
        }
        private void onLvRefresh()
        {
            if (refreshListener != null)
            {
                refreshListener.onRefresh();
            }
        }

        /// <summary>
        /// Pulls are allowed only while position 0, which is the header row, is the top visible
        /// item. This runs on every scroll callback and overrides the value that
        /// setonRefreshListener set.
        /// </summary>
        public void OnScroll(AbsListView view, int firstVisibleItem,
                 int visibleItemCount, int totalItemCount)
        {
            if (firstVisibleItem == 0)
            {
                isRefreshable = true;
            }
            else {
                isRefreshable = false;
            }

        }

        public void OnScrollStateChanged(AbsListView view,
                      Android.Widget.ScrollState scrollState)
        {
        }
    }
}
