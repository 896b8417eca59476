/*
 * Makes a ScrollView intercept a touch only when its base logic would and the gesture detector
 * reports mostly vertical movement, so horizontal drags stay with child views.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class CustomScrollView : ScrollView
    {
        private GestureDetector mGestureDetector;

        public CustomScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            mGestureDetector = new GestureDetector(context, new YScrollDetector());
            // A zero length draws no fading edges.
            SetFadingEdgeLength(0);
        }

        // Return false if we're scrolling in the x direction
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return base.OnInterceptTouchEvent(ev) && mGestureDetector.OnTouchEvent(ev);
        }
    }

    public class YScrollDetector : GestureDetector.SimpleOnGestureListener
    {
        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
              // Equal distances count as horizontal; for example, distanceX 5 and distanceY 12
              // gives true.
              return Math.Abs(distanceY) > Math.Abs(distanceX);
        }
    }
}
