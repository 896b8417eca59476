/*
 * Shows a menu screen with two rows that each open another screen, and a back button that closes
 * this one. OnCreate inflates the layout, then InitView looks the three views up before RegEvents
 * attaches click handlers. That order matters, because attaching handlers before the lookup would
 * dereference null fields.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using System;
using Android.Content.PM;

namespace com.solredex
{
    [Activity(Label = "activity_accountwithsafe",ScreenOrientation=ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
    public class activity_accountwithsafe : ActivityBaseRegClose
    {
        private LinearLayout layoutmodfypwd;
        private LinearLayout layoutphonebind;
        private ImageButton back;
        public activity_accountwithsafe()
        {
        }
        /// <summary>
        /// Constructor used by the Android runtime to wrap an existing Java-side instance; it only
        /// forwards to the base class.
        /// </summary>
        public activity_accountwithsafe(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_accountwithsafe);
            InitView();
            RegEvents();
        }

        private void InitView()
        {
            layoutmodfypwd = this.FindViewById<LinearLayout>(Resource.Id.layoutmodfypwd);
            layoutphonebind = this.FindViewById<LinearLayout>(Resource.Id.layoutphonebind);
            back = this.FindViewById<ImageButton>(Resource.Id.back);
        }
        /// <summary>
        /// Requires InitView to have run first, since every field used here is assigned there.
        /// </summary>
        private void RegEvents()
        {
            layoutmodfypwd.Click += this.layoutmodfypwd_Click;
            layoutphonebind.Click += this.layoutphonebind_Click;
            back.Click += this.back_Click;
        }
        /// <summary>
        /// Closes the screen with the platform Finish, while the other screens in this folder close
        /// through XmFinish.
        /// </summary>
        private void back_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        private void layoutphonebind_Click(object sender, EventArgs e)
        {
            // Started without a request code, so this screen never sees what the phone-binding
            // screen returns.
            this.StartActivity(typeof(activity_phonebind));
        }

        private void layoutmodfypwd_Click(object sender, EventArgs e)
        {
            // Also started without a request code; activity_modifypassword's own results go to its
            // own OnActivityResult, not here.
            this.StartActivity(typeof(activity_modifypassword));
        }
    }
}
