/*
 * A ViewPager whose touch interception catches any exception thrown by the base implementation
 * instead of letting it escape.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using com.solredex.controls;
using Com.Privaren.Android;
using Android.Graphics.Drawables;

namespace com.solredex
{
	public class HackyViewPager : ViewPager
	{
		public HackyViewPager (Context context) : base(context)
		{
		}
		
		public HackyViewPager (Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			
			try {
				return base.OnInterceptTouchEvent (ev);
			} catch (Exception) {
				
				// Returning false means the pager does not intercept this event, so it stays with
				// the child view, such as a zoomable image.
				return false;
			}
		}
		
	}
}
