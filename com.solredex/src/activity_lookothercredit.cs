/*
 * Credit screen with two text links, one opening activity_incress_credit and the other
 * activity_reduce_credit, plus a back button that finishes the screen. Unlike the other screens,
 * it derives directly from Activity.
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
    /// <summary>
    /// SingleTask launch mode means a repeated start reuses the existing instance instead of
    /// stacking a new one.
    /// </summary>
    [Activity(Label = "activity_lookothercredit", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class activity_lookothercredit : Activity
    {
        //定义控件
        private TextView tvreducestar;
        private ImageButton back;
        private TextView tvupstar;

        /// <summary>
        /// Views must be looked up before RegEvents attaches handlers, because the Click
        /// subscriptions use the fields that InitView fills.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_lookcredit);
            InitView();
            RegEvents();
        }

        private void InitView()
        {
            this.tvreducestar = FindViewById<TextView>(Resource.Id.lookothercredit_tvreducestar);
            this.back = FindViewById<ImageButton>(Resource.Id.imgbtn_about_back);
            this.tvupstar = FindViewById<TextView>(Resource.Id.lookothercredit_tvupstar);
        }

        private void RegEvents()
        {
            this.tvreducestar.Click += tvreducestar_Click;
            this.back.Click += back_Click;
            this.tvupstar.Click += tvupstar_Click;
        }

        /// <summary>
        /// Launched by type alone, with no extras passed.
        /// </summary>
        void tvupstar_Click(object sender, EventArgs e)
        {
            this.StartActivity(typeof(activity_incress_credit));
        }

        void back_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// Mirrors tvupstar_Click for the reduce screen, also without extras.
        /// </summary>
        private void tvreducestar_Click(object sender, EventArgs e)
        {
            this.StartActivity(typeof(activity_reduce_credit));
        }
    
    }
}
