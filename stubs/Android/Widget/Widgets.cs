// Stand-in for Mono.Android's Android.Widget single views and helpers: ImageView, ImageButton, ProgressBar, SeekBar,
// DatePicker, Scroller and Toast (shown toasts are recorded by the stand-in's Device).
using System;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The drawable id last set (0 when a bitmap was set instead).</summary>
        internal int ImageResource { get; private set; }

        internal Bitmap ImageBitmap { get; private set; }

        public Matrix ImageMatrix { get; set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            ImageBitmap = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            ImageResource = 0;
            ImageBitmap = bm;
        }

        /// <summary>
        /// Ignored here, as is SetScaleType; Android's ImageView changes how the image is sized and
        /// scaled by them.
        /// </summary>
        public void SetAdjustViewBounds(bool adjustViewBounds) { }

        public void SetScaleType(ScaleType scaleType) { }

        internal override string DumpText
        {
            get
            {
                if (ImageResource != 0)
                    return "image " + (AppModel.ResourceName("Drawable", ImageResource) ?? ImageResource.ToString());
                return ImageBitmap != null ? "image bitmap " + ImageBitmap.Width + "x" + ImageBitmap.Height : null;
            }
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }

            public static ScaleType CenterCrop { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Lowering Max here leaves a larger Progress as it is; Android's setMax pulls the progress
        /// down to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Progress
        {
            get { return progress; }
            set { progress = Math.Max(0, Math.Min(Max, value)); }
        }

        internal override string DumpText { get { return progress + "/" + Max; } }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// MaxDate below defaults to long.MaxValue here; Android's DatePicker defaults its maximum
        /// to the end of 2100.
        /// </summary>
        public DateTime DateTime { get; set; } = DateTime.Today;

        /// <summary>Milliseconds since 1970 (UTC).</summary>
        public long MaxDate { get; set; } = long.MaxValue;

        internal override string DumpText { get { return DateTime.ToString("yyyy-MM-dd"); } }
    }

    /// <summary>Moves a value from start to start+delta over the duration, read by ComputeScrollOffset.</summary>
    public class Scroller : Java.Lang.Object
    {
        int startX, startY, dx, dy, duration;
        long startTime;

        public Scroller(Context context) { IsFinished = true; }
        /// <summary>
        /// The interpolator is ignored here, so ComputeScrollOffset moves linearly in time;
        /// Android's Scroller eases with its own default curve when none is given.
        /// </summary>
        public Scroller(Context context, IInterpolator interpolator) : this(context) { }

        public bool IsFinished { get; private set; }
        public int CurrX { get; private set; }
        public int CurrY { get; private set; }

        public void StartScroll(int startX, int startY, int dx, int dy) { StartScroll(startX, startY, dx, dy, 250); }

        public void StartScroll(int startX, int startY, int dx, int dy, int duration)
        {
            this.startX = CurrX = startX;
            this.startY = CurrY = startY;
            this.dx = dx;
            this.dy = dy;
            this.duration = Math.Max(1, duration);
            startTime = Environment.TickCount64;
            IsFinished = false;
        }

        public bool ComputeScrollOffset()
        {
            if (IsFinished)
                return false;
            double t = Math.Min(1.0, (Environment.TickCount64 - startTime) / (double)duration);
            CurrX = startX + (int)Math.Round(dx * t);
            CurrY = startY + (int)Math.Round(dy * t);
            if (t >= 1.0)
                IsFinished = true;
            return true;
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// The context and duration are ignored here; Show only hands the text to Device.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) { return new Toast(text?.ToString()); }

        public void Show() { Device.ShowToast(text); }
    }
}
