// Stand-in for Mono.Android's Android.Widget.PopupWindow: a shown popup sits above the activity of its anchor in the
// stand-in's window list, with its content view tree.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Views;

namespace Android.Widget
{
    public class PopupWindow : Java.Lang.Object
    {
        View contentView;

        public PopupWindow() { }

        public PopupWindow(Context context) { }

        public PopupWindow(View contentView, int width, int height) { ContentView = contentView; }

        public View ContentView
        {
            get { return contentView; }
            set
            {
                if (!IsShowing)
                    contentView = value;
            }
        }

        public bool IsShowing { get; private set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }

        /// <summary>
        /// Ignored here, as is SetWindowLayoutMode; Android draws the popup on this background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable background) { }

        public void SetWindowLayoutMode(int widthSpec, int heightSpec) { }

        /// <summary>
        /// Offsets here, and gravity and position in ShowAtLocation, are ignored; Android places
        /// the popup by them.
        /// </summary>
        public void ShowAsDropDown(View anchor, int xoff, int yoff) { Show(anchor); }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { Show(parent); }

        void Show(View anchor)
        {
            if (IsShowing || contentView == null)
                return;
            IsShowing = true;
            SystemServer.AddWindow(this, anchor?.Context as Android.App.Activity, contentView);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            SystemServer.RemoveWindow(this);
        }
    }
}
