/*
 * Shows a list of image URIs, one task_image layout per item, and loads each through the Universal
 * Image Loader singleton. A null list is replaced by an empty one, so Count is 0 rather than
 * failing.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Text;
using Java.Util;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.LocalDb;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.AndroidDriver;
using com.solredex.controls;

namespace com.solredex
{
	public class task_imgadapter: BaseAdapter<string>
	{   
		private float scale;
		private int imgwidth;
		public task_imgadapter (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
		Activity context;  
		System.Collections.Generic.List<string> imglist; 

		public task_imgadapter (Activity contex,System.Collections.Generic.List<string> list)
		{
			this.context = contex;
			this.imglist = list;
			if (list == null) {
				imglist = new System.Collections.Generic.List<string> ();
			}
			DisplayMetrics dm = new DisplayMetrics(); 
			context.WindowManager.DefaultDisplay.GetMetrics(dm); 
			scale = dm.Density;
		}  
		public override int Count {
			get { 
				return imglist.Count; 
			}
		}

		public override long GetItemId (int position)
		{
			return position;
		}
		public override string this [int index] {
			get { 
				return  imglist[index];
			}
		}
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{

			var item = imglist[position];
			View view = convertView;
			// A recycled view is reused as is; only the content of its ImageView is replaced.
			if (convertView == null) {
				view = context.LayoutInflater.Inflate (Resource.Layout.task_image, parent, false);
			}
			ImageView albumimgview = view.FindViewById<ImageView> (Resource.Id.myalbom_image); 
			// The loader singleton is initialized with a default configuration before each display
			// call.
			ImageLoader.Instance.Init (ImageLoaderConfiguration.CreateDefault (context));
			// Images are cached in memory and on disk and decoded as RGB_565, which uses two bytes
			// per pixel instead of four.
			DisplayImageOptions options = new DisplayImageOptions.Builder()
			    .CacheInMemory(true)
			    .CacheOnDisc(true)
			    .BitmapConfig(Bitmap.Config.Rgb565)
			    .Build();
			ImageLoader.Instance.DisplayImage(item,albumimgview,options);
			return view;
		}

	}
}
