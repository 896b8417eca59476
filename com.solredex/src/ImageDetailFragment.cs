/*
 * Shows a single image by URL inside a pager page. newInstance stores the URL in the arguments,
 * OnCreate reads it back, OnCreateView inflates the layout and wires the image events, and
 * OnActivityCreated starts the load through XmImageLoader. MySimpleListener shows the progress bar
 * while a load runs and hides it when the load ends. A click on the image raises OnClose.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using Com.Privaren.Android;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using com.solredex.controls;

namespace com.solredex
{
    [Activity(Label = "ImageDetailFragment")]
    public class ImageDetailFragment : Android.Support.V4.App.Fragment
    {
        private string mImageUrl;
        private ImageView mImageView;
        private ProgressBar progressBar;
        private DisplayImageOptions option;
        /// <summary>
        /// The URL goes into the arguments Bundle under "url", so a fragment the framework
        /// recreates through the parameterless constructor still finds it in OnCreate.
        /// </summary>
        public static ImageDetailFragment newInstance(string imageUrl)
        {
            var f = new ImageDetailFragment();

            var args = new Bundle();
            args.PutString("url", imageUrl);
            f.Arguments = args;

            return f;
        }
        public ImageDetailFragment() : base() { }
        public ImageDetailFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Null when the fragment was built without newInstance.
            mImageUrl = Arguments != null ? Arguments.GetString("url") : null;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.image_detail_fragment, container, false);
            // The layout's view is a GestureImageView, held through its ImageView base type.
            mImageView = v.FindViewById<GestureImageView>(Resource.Id.image);
            mImageView.Touch += mImageView_Touch;
            mImageView.Click += mImageView_Click;
            progressBar = v.FindViewById<ProgressBar>(Resource.Id.loading);
            option = XmImageLoader.XmInstance.CreateNearByTaskBigImage();
            return v;
        }
        private void mImageView_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
        private void mImageView_Touch(object sender, View.TouchEventArgs e)
        {
            // Leaving Handled false lets the view's own touch processing and click detection run,
            // so mImageView_Click can still fire.
            e.Handled = false;
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // URLs containing the package name go through DisplayPhotoUp with no listener, so the
            // progress bar is left untouched. All other URLs use DisplayPhoto with
            // MySimpleListener.
            if (mImageUrl.Contains("com.solredex.androidmain"))
            {
                XmImageLoader.XmInstance.DisplayPhotoUp(mImageUrl, mImageView, option);
                return;
            }
            MySimpleListener myListener = new MySimpleListener(progressBar);
            XmImageLoader.XmInstance.DisplayPhoto(mImageUrl, mImageView, option, myListener);
        }



        /// <summary>
        /// Raised when the image is clicked; the click handler checks for null, so having no
        /// subscriber is allowed.
        /// </summary>
        public event Action OnClose;


    }
    /// <summary>
    /// Drives the progress bar it was given: visible when loading starts, gone on failure or
    /// completion.
    /// </summary>
    public class MySimpleListener : SimpleImageLoadingListener
    {
        private ProgressBar progressbar;
        public MySimpleListener(ProgressBar progressbar)
        {
            this.progressbar = progressbar;
        }
        public override void OnLoadingStarted(string p0, View p1)
        {
            progressbar.Visibility = ViewStates.Visible;
        }
        public override void OnLoadingFailed(string p0, View p1, FailReason p2)
        {

            progressbar.Visibility = ViewStates.Gone;
        }
        public override void OnLoadingComplete(string p0, View p1, Android.Graphics.Bitmap p2)
        {
            progressbar.Visibility = ViewStates.Gone;
        }
    }
}
