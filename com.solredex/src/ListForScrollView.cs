/*
 * A ListView that always measures its height to fit all of its rows.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

namespace com.solredex
{
    public class ListForScrollView : ListView
    {
        public ListForScrollView(Context context)
            : base(context) { }
        public ListForScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs) { }
        public ListForScrollView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle) { }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // MeasureSpec keeps its mode in the top two bits, so the size must fit in the other 30
            // bits. int.MaxValue >> 2 is 536870911, and AtMost lets the list grow up to that size
            // to cover every row.
            int expandSpec = View.MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost);
            base.OnMeasure(widthMeasureSpec, expandSpec);
        } 
    }
}
