/*
 * A ListView that measures itself to the full height of all its rows, so it can sit inside a
 * ScrollView.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class ListViewForScrollView : ListView
    {
        public ListViewForScrollView(Context context)
            : base(context)
        {
        }

        public ListViewForScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ListViewForScrollView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Shifting by two keeps the size inside the 30 bits a measure spec leaves below its
            // two mode bits.
            int expandSpec = View.MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost);
            base.OnMeasure(widthMeasureSpec, expandSpec);
        }
    }
}
