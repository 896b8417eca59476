// Stand-in for Universal Image Loader's core.assist (listener, fail reason) and core.display (displayers).
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Com.Nostra13.Universalimageloader.Core.Assist
{
    public interface IImageLoadingListener
    {
        void OnLoadingStarted(string imageUri, View view);
        void OnLoadingFailed(string imageUri, View view, FailReason failReason);
        void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage);
        void OnLoadingCancelled(string imageUri, View view);
    }

    public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener
    {
        public virtual void OnLoadingStarted(string p0, View p1) { }
        public virtual void OnLoadingFailed(string p0, View p1, FailReason p2) { }
        public virtual void OnLoadingComplete(string p0, View p1, Bitmap p2) { }
        public virtual void OnLoadingCancelled(string p0, View p1) { }
    }

    public class FailReason : Java.Lang.Object
    {
        /// <summary>
        /// Real Universal Image Loader also has NetworkDenied and OutOfMemory fail types; this stub
        /// has only these three.
        /// </summary>
        public enum FailType { IoError, DecodingError, Unknown }

        public FailReason(FailType type, Exception cause)
        {
            Type = type;
            Cause = cause;
        }

        public FailType Type { get; }
        public Exception Cause { get; }
    }
}

namespace Com.Nostra13.Universalimageloader.Core.Display
{
    public interface IBitmapDisplayer
    {
        void Display(Bitmap bitmap, ImageView imageView);
    }

    /// <summary>Sets the bitmap; the corner radius is kept (the stand-in host draws nothing).</summary>
    public class RoundedBitmapDisplayer : Java.Lang.Object, IBitmapDisplayer
    {
        public RoundedBitmapDisplayer(int roundPixels) { RoundPixels = roundPixels; }

        public int RoundPixels { get; }

        public void Display(Bitmap bitmap, ImageView imageView)
        {
            imageView.SetImageBitmap(bitmap);
        }
    }
}
