/*
 * An EditText that, once SetParentScrollView has given it a ScrollView, keeps that ScrollView from
 * intercepting touches from finger down until finger up on the field. With no parent set, touches
 * go straight to the normal EditText handling, and either way the base handler still processes
 * every event.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
	public class ScrollviewEditText : EditText
	{

		private ScrollView parentScrollView;

		public ScrollView GetParentScrollView()
		{
			return parentScrollView;
		}

		public void SetParentScrollView(ScrollView parent_scrollview)
		{
			this.parentScrollView = parent_scrollview;
		}

        public ScrollviewEditText(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{ }

        public ScrollviewEditText(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{ }

        public ScrollviewEditText(Context context)
			: base(context)
		{ }

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (this.parentScrollView == null)
			{
				return base.OnTouchEvent(e);
			}
			switch (e.Action)
			{
				case MotionEventActions.Down:
					this.SetParentScrollAble(false);
					return base.OnTouchEvent(e);
				case MotionEventActions.Up:
					SetParentScrollAble(true);
					break;
				default:
					break;
			}
			return base.OnTouchEvent(e);
		}

		private void SetParentScrollAble(bool flag)
		{
			// The flag is inverted so that SetParentScrollAble(false) on Down disallows
			// interception and SetParentScrollAble(true) on Up allows it again.
			this.parentScrollView.RequestDisallowInterceptTouchEvent(!flag);
		}
	}
}
