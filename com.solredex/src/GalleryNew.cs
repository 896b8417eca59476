/*
 * Replaces the Gallery's momentum fling with a one-item step: OnFling turns the fling's horizontal
 * direction into a D-pad key press that the base Gallery handles, and then returns false.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Util;
using Android.Views;
using Com.Nostra13.Universalimageloader.Core;
using Java.Lang;

namespace com.solredex
{
    public class GalleryNew : Gallery
    {
        public GalleryNew(Context context) : base(context)
        {

        }
        public GalleryNew(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }
        public GalleryNew(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }
        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A positive velocityX, a rightward fling, sends DpadLeft; zero or negative, which
            // includes a purely vertical fling, sends DpadRight.
            if (velocityX > 0)
            {
                base.OnKeyDown(Keycode.DpadLeft, null);
            }
            else
            {
                base.OnKeyDown(Keycode.DpadRight, null);
            }
            return false;
        }
    }

}
