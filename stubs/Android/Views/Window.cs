// Stand-in for Mono.Android's Android.Views.Window, IWindowManager and Display: a window holds the content view tree
// of an activity or dialog; the display is the fixed one of Android.Util.DisplayMetrics.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { Content = new FrameLayout(context); }

        /// <summary>The content frame the activity's or dialog's views go into.</summary>
        internal FrameLayout Content { get; }

        public void SetSoftInputMode(SoftInput mode) { }

        public void AddContentView(View view, ViewGroup.LayoutParams @params) { Content.AddView(view, @params); }

        internal void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        internal Display() { }

        public void GetMetrics(DisplayMetrics outMetrics) { outMetrics.SetToDevice(); }
    }
}
