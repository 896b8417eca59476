/*
 * Extension methods that fade a view in or out with a view AlphaAnimation. FillAfter keeps the
 * animation's end state. Both default to 0.75 opacity; showing takes 500 ms and hiding 250 ms.
 */
namespace com.solredex.controls
{
    using Android.Views;
    using Android.Views.Animations;

    public static class AnimationHelper
    {
        public static void ShowDh(this View view, float fullAlpha = 0.75f, int duration = 500)
        {
            if (view.Alpha != fullAlpha)
            {
                view.Alpha = fullAlpha;
            }
            var animation = new AlphaAnimation(0.0f, fullAlpha);
            animation.Duration = duration;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }

        public static void HideDh(this View view, float fullAlpha = 0.75f, int duration =250)
        {
            // A Gone view is not drawn, so no animation is started and only its Alpha is set to 0.
            if (view.Visibility == ViewStates.Gone)
            {
                view.Alpha = 0;
                return;
            }
            view.Alpha = fullAlpha;
            var animation = new AlphaAnimation(fullAlpha, 0.0f);
            animation.Duration = duration;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }
    }
}
