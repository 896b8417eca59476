/*
 * A GridView that measures its height with an AT_MOST spec of a very large size, so it lays out
 * all rows at full height and can sit inside a scrolling parent.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace com.solredex
{
	public class GridForScrollView : GridView
	{
		public GridForScrollView (Context context) : base (context)
		{ 
		}

		public GridForScrollView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public GridForScrollView (Context context, IAttributeSet attrs, int defstyle) : base (context, attrs, defstyle)
		{ 
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			// The top two bits of a measure spec hold the mode, so the size is shifted right by
			// two to fit in the remaining bits.
			int expandSpec = View.MeasureSpec.MakeMeasureSpec (Int32.MaxValue >> 2, MeasureSpecMode.AtMost);
			base.OnMeasure (widthMeasureSpec, expandSpec);
		} 
	}
}
