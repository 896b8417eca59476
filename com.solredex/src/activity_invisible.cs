/*
 * Lets the user pick one of three location-visibility settings and marks the active one with one
 * of three check images. On creation the screen reads the stored setting from the user service on
 * a worker thread, then shows the matching mark on the UI thread. Each option row sends its
 * setting the same way and moves the mark only when the service reports success. ivone, ivtwo and
 * ivthree act as a one-of-three indicator for All, HidingToStranger and HideAll in that order, and
 * every branch that touches them sets exactly one visible.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Enums;
using Obvono.Core;
using Android.Content.PM;
using System.Threading.Tasks;

namespace com.solredex
{
    [Activity(Label = "activity_invisible",ScreenOrientation=ScreenOrientation.Portrait,Theme = "@style/Theme.MyHoloLight")]
    public class activity_invisible : ActivityBaseRegClose
    {
        /// <summary>
        /// Clickable option rows, one per ELocationVisible value used below.
        /// </summary>
        private LinearLayout layoutallcansee;
        private LinearLayout layoutstrangerhide;
        private LinearLayout layoutinvisible;

        /// <summary>
        /// Check marks paired in order with the three rows above; only their Visibility changes in
        /// this class.
        /// </summary>
        private ImageView ivone;
        private ImageView ivtwo;
        private ImageView ivthree;
        public activity_invisible()
        {
        }
        public activity_invisible(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_invisible);
            InitView();
            RegEvents();
            // Runs after InitView, so the check images exist when the worker's UI callback sets
            // them; until the service answers, the marks show whatever the layout declares.
            GetLocationVisible();
        }

        private void InitView()
        {
            layoutallcansee = this.FindViewById<LinearLayout>(Resource.Id.layoutallcansee);
            layoutstrangerhide = this.FindViewById<LinearLayout>(Resource.Id.layoutstrangerhide);
            layoutinvisible = this.FindViewById<LinearLayout>(Resource.Id.layoutinvisible);

            ivone = this.FindViewById<ImageView>(Resource.Id.ivone);
            ivtwo = this.FindViewById<ImageView>(Resource.Id.ivtwo);
            ivthree = this.FindViewById<ImageView>(Resource.Id.ivthree);

            // Kept as a local because the back button is only needed to attach its handler.
            ImageButton back = this.FindViewById<ImageButton>(Resource.Id.ib_back);
            back.Click += this.activity_invisible_Click;
        }
        private void activity_invisible_Click(object sender, EventArgs e)
        {
            this.XmFinish();
        }
        private void RegEvents()
        {
            layoutallcansee.Click += this.layoutallcansee_Click;
            layoutstrangerhide.Click += this.layoutstrangerhide_Click;
            layoutinvisible.Click += this.layoutinvisible_Click;
        }

        private void layoutinvisible_Click(object sender, EventArgs e)
        {
            // The service call is async but is waited on with GetAwaiter().GetResult(), so it is
            // moved to a pool thread to keep that blocking wait off the UI thread.
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                var ret = userser.SetLocationVisible(ELocationVisible.HideAll).GetAwaiter().GetResult();
                // Views may only be touched on the UI thread, so the result is carried back
                // through XmRunOnUiThread before the marks change.
                this.XmRunOnUiThread(() =>
                {
                    // On a false result the marks are left as they were, so the screen keeps
                    // showing the last confirmed setting rather than the tapped one.
                    if (ret)
                    {
                        // HideAll: only the third mark is shown.
                        ivone.Visibility = ViewStates.Gone;
                        ivtwo.Visibility = ViewStates.Gone;
                        ivthree.Visibility = ViewStates.Visible;
                    }
                });
            });
        }

        private void layoutstrangerhide_Click(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                var ret = userser.SetLocationVisible(ELocationVisible.HidingToStranger).GetAwaiter().GetResult();
                this.XmRunOnUiThread(() =>
               {
                   if (ret)
                   {
                       // HidingToStranger: only the second mark is shown.
                       ivone.Visibility = ViewStates.Gone;
                       ivtwo.Visibility = ViewStates.Visible;
                       ivthree.Visibility = ViewStates.Gone;
                   }
               });
            });
        }


        private void layoutallcansee_Click(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                var ret = userser.SetLocationVisible(ELocationVisible.All).GetAwaiter().GetResult();
                this.XmRunOnUiThread(() =>
                {
                    if (ret)
                    {
                        // All: only the first mark is shown.
                        ivone.Visibility = ViewStates.Visible;
                        ivtwo.Visibility = ViewStates.Gone;
                        ivthree.Visibility = ViewStates.Gone;
                    }
                });
            });

        }


        /// <summary>
        /// Loads the saved setting once, when the screen is created; later changes are reflected
        /// only through the click handlers' own updates.
        /// </summary>
        private void GetLocationVisible()
        {
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                var ret = userser.GetLocationVisisble().GetAwaiter().GetResult();
                this.XmRunOnUiThread(() =>
                {
                    // Any value outside the three handled cases matches no branch and leaves the
                    // marks untouched.
                    switch (ret)
                    {
                        case ELocationVisible.All:
                            ivone.Visibility = ViewStates.Visible;
                            ivtwo.Visibility = ViewStates.Gone;
                            ivthree.Visibility = ViewStates.Gone;
                            break;
                        case ELocationVisible.HidingToStranger:
                            ivone.Visibility = ViewStates.Gone;
                            ivtwo.Visibility = ViewStates.Visible;
                            ivthree.Visibility = ViewStates.Gone;
                            break;
                        case ELocationVisible.HideAll:
                            ivone.Visibility = ViewStates.Gone;
                            ivtwo.Visibility = ViewStates.Gone;
                            ivthree.Visibility = ViewStates.Visible;
                            break;

                    }
                });
            });
            
        }
    }
}
