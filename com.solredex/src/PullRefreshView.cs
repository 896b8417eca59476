/*
 * Implements a pull-to-refresh container. The header layout is inflated and added as the first
 * child, with a negative top margin equal to its height so that it sits hidden above the content.
 * Touch moves change that margin at 30% of the finger's travel. On release, a positive margin
 * starts a refresh: a Scroller animates the margin to 0 and the listener is called. finishRefresh
 * and a short pull instead animate the margin back to refreshTargetTop through ComputeScroll. The
 * public status blocks touch handling while it is REFRESHING, and lastY is shared by the intercept
 * and touch handlers.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Util;
using Java.Text;
using Java.Util;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Enums;
using Obvono.AndroidDriver;

namespace com.solredex
{
	public class PullRefreshView : LinearLayout
	{
		private static string TAG = "LILITH";

		private static string REFRESH_RELEASE_TEXT = "释放后执行刷新";

		private static string REFRESH_DOWN_TEXT = "下拉可准备执行刷新";

		private SimpleDateFormat dateFormat = new SimpleDateFormat("yyyy-MM-dd HH:mm:ss");

		/// <summary>
		/// Threshold in raw screen pixels that a downward move must exceed before
		/// OnInterceptTouchEvent takes the gesture from the content.
		/// </summary>
		private const float MIN_MOVE_DISTANCE = 5f;

		public Status status;
		/// <summary>
		/// Given in dp here and converted to pixels in init; afterwards it is both the hidden top
		/// margin and, negated, the header height.
		/// </summary>
		private int refreshTargetTop = -60;

		private Scroller scroller;

		private View refreshView;

		private ImageView refreshIndicatorView;

		private ProgressBar bar;

		private TextView timeTextView;

		private RefreshListener refreshListener;

		public string refreshTime;

		/// <summary>
		/// Last raw Y seen by either touch handler, so a drag taken over by interception continues
		/// from the intercepted position.
		/// </summary>
		private int lastY;

		private Context mContext;

		private RotateAnimation animation;

		private RotateAnimation reverseAnimation;

		private PageFrom _pfrom;
		private string _timeKey;
		/// <summary>
		/// This constructor calls init, so the header, scroller and animations are set up as with
		/// the attribute constructor.
		/// </summary>
		public PullRefreshView(Context context) : base(context)
		{
			mContext = context;
			init();
		}

		public PullRefreshView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			mContext = context;
			init();
		}


		private void init()
		{
			// Drives the margin animations; ComputeScroll reads its current Y on each frame.
			scroller = new Scroller(mContext);
			refreshView = LayoutInflater.From(mContext).Inflate(Resource.Layout.pull_to_refresh_header_vertical, null);

			// At density 2.0, -60 * 2 + 0.5 = -119.5, which the int cast truncates to -119, so the
			// header is 119 px tall and starts 119 px above the top.
			refreshTargetTop = getPixelByDip(mContext, refreshTargetTop);

			refreshIndicatorView = refreshView.FindViewById<ImageView>(Resource.Id.refresh_arrow);
			bar = refreshView.FindViewById<ProgressBar>(Resource.Id.progress);

			timeTextView = refreshView.FindViewById<TextView>(Resource.Id.last_refresh_time);

			LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LayoutParams.MatchParent, -refreshTargetTop);
			lp.TopMargin = refreshTargetTop;
			lp.Gravity = GravityFlags.Center;
			AddView(refreshView, lp);



			// Turns the arrow half a turn about its centre in 250 ms; FillAfter keeps the final
			// angle after the animation ends.
			animation = new RotateAnimation(0, -180, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
			animation.Duration = 250;
			animation.FillAfter = true;


			reverseAnimation = new RotateAnimation(-180, 0, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
			reverseAnimation.Duration = 200;
			reverseAnimation.FillAfter = true;
		}


		public void SetPageFrom(PageFrom pfrom)
		{
			_pfrom = pfrom;
			// Pages not listed here leave _timeKey as it was, and an unset key makes SetFreshTime
			// fall back to the location time preference.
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
		/// Truncates toward zero: 90 minutes ago gives TotalHours 1.5, so the hour text starts with
		/// 1. A time in the future gives a negative span and lands in the first branch.
		/// </summary>
		public static string LastTime(DateTime time)
		{
			var sp = DateTime.UtcNow - time;
			if (sp.TotalMinutes < 1)
			{
				return "小于1分钟";
			}
			if (sp.TotalMinutes < 60)
			{
				return (int)sp.TotalMinutes + "分钟前";
			}
			if (sp.TotalHours < 24)
			{
				return (int)sp.TotalHours + "小时前";
			}
			return (int)sp.TotalDays + "天前";
		}

		private void SetFreshTime()
		{
			// Reads the stored login user id, with 0 when it is absent, and passes it to each
			// preference lookup together with the key.
			var userId=ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
			var prefTime = "";
			if (string.IsNullOrEmpty(_timeKey))
			{
				prefTime=ComponentManager.PreferenceProviderInstance().GetString("LastLocationTime", userId);
			}
			else
			{
				prefTime = ComponentManager.PreferenceProviderInstance().GetString(_timeKey, userId);
			}

			

			// With no stored value the age is zero, so the shortest label is shown; a stored
			// string that Convert.ToDateTime cannot parse throws here.
			var lastDate = DateTime.UtcNow;
			if (!string.IsNullOrEmpty(prefTime))
			{
				lastDate =Convert.ToDateTime( prefTime);
			}

			timeTextView.Text = LastTime(lastDate) ?? "";
		}



		private void setRefreshText(String time)
		{
			timeTextView.Text= time;
		}






		public override bool OnTouchEvent(MotionEvent e)
		{

			// Returning false while refreshing leaves the events unconsumed, so dragging cannot
			// move the header during a refresh.
			if (status == Status.REFRESHING)
			{
				return false;
			}

			// RawY is in screen coordinates, so the deltas are not affected by this view's own
			// content shifting as the margin changes.
			int y = (int)e.RawY;


			switch (e.Action)
			{
				case MotionEventActions.Down:
					lastY = y;
					break;
				case MotionEventActions.Move:
					int m = y - lastY;

					doMovement(m);
					lastY = y;
					break;
				case MotionEventActions.Up:
					fling();
					break;
			}

			return true;
		}


		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			int y = (int)ev.RawY;
			switch (ev.Action)
			{

				case MotionEventActions.Down:
					lastY = y;
					break;

				case MotionEventActions.Move:
					int m = y - lastY;
					lastY = y;
					// Only a downward move of more than 5 px, made while the content is scrolled
					// to its top, is taken over; all other moves stay with the child.
					if (m > MIN_MOVE_DISTANCE && canScroll())
					{
						return true;
					}

					break;
			}

			return false;
		}






		private void fling()
		{

			LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;

			// A positive margin means the header was pulled fully into view and beyond; anything
			// less cancels the pull.
			if (lp.TopMargin > 0)
			{
				status = Status.REFRESHING;
				refresh();
			}
			else
			{
				status = Status.NORMAL;
				returnInitState();
			}
		}

		private void returnInitState()
		{
			LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;
			int i = lp.TopMargin;
			Log.Info(TAG, "returnInitState top = " + i);
			// The end point is i + refreshTargetTop, for example -50 + -119 = -169. ComputeScroll
			// clamps each step at refreshTargetTop, so the header stops exactly hidden.
			scroller.StartScroll(0, i, 0, refreshTargetTop);

			Invalidate();
		}


		public void refresh()
		{
			LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;
			int i = lp.TopMargin;

			refreshIndicatorView.Visibility = ViewStates.Gone;
			bar.Visibility = ViewStates.Visible;

			// Scrolls by -i, so for example a margin of 40 ends at 0 and the header stays fully
			// visible while the refresh runs.
			scroller.StartScroll(0, i, 0, -i);
			Invalidate();

			if (refreshListener != null)
			{
				// Called after the animation has started; the listener is expected to call
				// finishRefresh once its work ends.
				refreshListener.onRefresh(this);
			}


		}

		/// <summary>
		/// The framework calls this during drawing. PostInvalidate requests another frame until the
		/// scroller reports that it is finished, and Math.Max keeps the header from rising above
		/// its hidden position.
		/// </summary>
		public override void ComputeScroll()
		{
			if (scroller.ComputeScrollOffset())
			{
				int i = scroller.CurrY;
				LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;

				lp.TopMargin = Math.Max(i, refreshTargetTop);
				refreshView.LayoutParameters = lp;
				PostInvalidate();
			}
		}


		private void doMovement(int moveY)
		{
			status = Status.DRAGGING;
			LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;


			float topMargin = lp.TopMargin;

			// A 20 px finger move changes the margin by 6 px, so the header trails the finger.
			float f = moveY * 0.3f;

			int i = (int)(topMargin + f);

			lp.TopMargin = i;

			
			refreshView.LayoutParameters = lp;
			refreshView.Invalidate();
			Invalidate();

			timeTextView.Visibility = ViewStates.Visible;
			SetFreshTime();
			refreshIndicatorView.Visibility = ViewStates.Visible;
			bar.Visibility = ViewStates.Gone;

			// The arrow image changes once the header is more than 10 px past fully visible.
			if (lp.TopMargin > 10)
			{
				refreshIndicatorView.SetImageResource(Resource.Drawable.arrow2_down_gray);
			}
			else
			{
				refreshIndicatorView.SetImageResource(Resource.Drawable.arrow2_up_gray);
			}
		}



		public void setRefreshListener(RefreshListener listener)
		{
			refreshListener = listener;
		}


		/// <summary>
		/// 刷新系统时间
		/// </summary>
		private void refreshTimeBySystem()
		{
			String time = dateFormat.Format(new Java.Util.Date());
			setRefreshText("更新于:" + time);
		}


		/// <summary>
		/// Hides the progress bar and animates the header back to hidden. Resetting status
		/// re-enables touch handling, and the arrow stays hidden until the next drag shows it
		/// again.
		/// </summary>
		public void finishRefresh()
		{
			LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)refreshView.LayoutParameters;
			int i = lp.TopMargin;

			timeTextView.Visibility = ViewStates.Visible;
			bar.Visibility = ViewStates.Gone;

			scroller.StartScroll(0, i, 0, refreshTargetTop);
			Invalidate();

			status = Status.NORMAL;

		}


		/// <summary>
		/// Child 0 is the header added during construction, so the content is looked for at index
		/// 1. Views that are neither a ListView nor a ScrollView never allow a pull.
		/// </summary>
		private bool canScroll()
		{
			if (ChildCount > 1)
			{
				View childAt = GetChildAt(1);
				if (childAt is ListView)
				{
					View firstChild = ((ListView)childAt).GetChildAt(0);
					if (firstChild == null)
					{
						return true;
					}
					int t = firstChild.Top;
					int pad = ((ListView)childAt).ListPaddingTop;
					// The list counts as at its top when the first row lies within 3 px of the
					// list's top padding and is adapter position 0. An empty list also counts,
					// through the null check above.
					if (System.Math.Abs(t - pad) < 3 && ((ListView)childAt).FirstVisiblePosition == 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else if (childAt is ScrollView)
				{
					if (((ScrollView)childAt).ScrollY == 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			return false;
		}


		public static int getPixelByDip(Context c, int pix)
		{
			float density = c.Resources.DisplayMetrics.Density;
			float dip = pix;
			// The 0.5 rounds positive values; negative products are truncated toward zero instead.
			return (int)(density * dip + 0.5f);
		}
	}
}
