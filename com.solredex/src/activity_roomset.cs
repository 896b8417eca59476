/*
 * Portrait-only Android screen that inflates the activity_roomset layout and holds a background
 * layout and a switch with click handlers. The views must be looked up before their clicks are
 * subscribed.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace com.solredex
{
    [Activity(Label = "activity_roomset", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_roomset : Activity
    {

        LinearLayout layoutbg;//背景
        Switch switchs;//开关

        public activity_roomset()
        {
        }

        /// <summary>
        /// Constructor the Android binding runtime uses to wrap an existing Java-side instance.
        /// </summary>
        public activity_roomset(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here
            SetContentView(Resource.Layout.activity_roomset);
        }
        private void InitView()
        {

            // These lookups need SetContentView to have run, so the layout's ids exist.
            layoutbg = FindViewById<LinearLayout>(Resource.Id.layout_bg);
            switchs = FindViewById<Switch>(Resource.Id.switchs);

        }
        /// <summary>
        /// Run InitView first, or layoutbg is null here.
        /// </summary>
        private void RegEvent()
        {
            layoutbg.Click += layoutbg_Click;
            switchs.Click += switchs_Click;

        
        }

  

        void switchs_Click(object sender, EventArgs e)
        {
        }

        void layoutbg_Click(object sender, EventArgs e)
        {
        }
    }
}
