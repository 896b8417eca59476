/*
 * Shows a screen whose layout holds a list; OnCreate inflates the layout and keeps a reference to
 * the list view, but nothing here fills the list or handles its events.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Obvono.Core;
using Obvono.AndroidDriver;
using com.solredex.controls;

namespace com.solredex
{
    [Activity(Label = "AtPerson", Theme = "@style/Theme.MyHoloLight")]
    public class AtPerson : Activity
    {
        private ListView lv_atperson;

        public AtPerson() { }
        /// <summary>
        /// Used by the Android runtime to wrap an existing Java-side instance; the ownership value
        /// says who releases the JNI reference.
        /// </summary>
        public AtPerson(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.activity_atnickperson);

            lv_atperson = FindViewById<ListView>(Resource.Id.atlist);
        }
    }
}
