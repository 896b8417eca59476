/*
 * Shows a portrait pay-settings screen. OnCreate inflates the layout, InitView looks up the back
 * button, two row layouts and a switch, and RegEvents then attaches click handlers to the button
 * and both rows. The back button closes the activity with Finish.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
	[Activity (Label = "activity_payset",Theme="@style/Theme.MyHoloLight",ScreenOrientation= Android.Content.PM.ScreenOrientation.Portrait)]			
	public class activity_payset : ActivityBaseRegClose
	{
		ImageButton back;
		LinearLayout layoutresetpwd,layoutpayway;
		Switch ifopenpaypwd;

		public activity_payset ()
		{
		}

		public activity_payset (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.activity_payset);
			// InitView must follow SetContentView, because FindViewById searches the inflated
			// layout; RegEvents then relies on the fields InitView filled.
			InitView ();
			RegEvents ();
		}

		void InitView()
		{
			back = this.FindViewById<ImageButton> (Resource.Id.back);
			layoutresetpwd = this.FindViewById<LinearLayout> (Resource.Id.layoutresetpwd);
			layoutpayway = this.FindViewById<LinearLayout> (Resource.Id.layoutpayway);
			ifopenpaypwd = this.FindViewById<Switch> (Resource.Id.ifopenpaypwd);
		}

		void RegEvents()
		{
			this.back.Click += back_Click;
			this.layoutresetpwd.Click += layoutresetpwd_Click;
			this.layoutpayway.Click += layoutpayway_Click;
		}

		void layoutpayway_Click(object sender,EventArgs e)
		{

		}

		void layoutresetpwd_Click(object sender,EventArgs e)
		{

		}

		void back_Click(object sender,EventArgs e)
		{
			this.Finish ();
		}

	}
}
