/*
 * Shows a portrait transaction-records screen whose OnCreate only inflates its layout on top of
 * ActivityBaseRegClose, with no handlers registered here.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Java.IO;
using System.Timers;
using System.Collections.Concurrent;

using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;
using Com.Nostra13.Universalimageloader.Core;

namespace com.solredex
{
	[Activity (Label = "activity_transaction_records",Theme="@style/Theme.MyHoloLight",ScreenOrientation= Android.Content.PM.ScreenOrientation.Portrait)]			
	public class activity_transaction_records : ActivityBaseRegClose
	{
		public activity_transaction_records ()
		{
		}

		/// <summary>
		/// Xamarin.Android uses this constructor when it wraps an existing Java instance from a JNI
		/// handle.
		/// </summary>
		public activity_transaction_records (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_transaction_records);

		}
	}
}
