// Stand-in for Mono.Android's Android.Views.Animations: an animation only holds its settings; it ends at once (nothing is drawn).
using Android.Content;

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
    }

    public enum Dimension
    {
        RelativeToSelf = 1,
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public interface IInterpolator : Android.Runtime.IJavaObject { }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { }

    public static class AnimationUtils
    {
        sealed class ResourceAnimation : Animation { }

        /// <summary>
        /// Any id gives an animation here, whereas Android throws Resources.NotFoundException for
        /// an id it cannot find.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) { return new ResourceAnimation(); }
    }
}
