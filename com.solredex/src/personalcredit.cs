/*
 * Shows the user's credit level as text and five star images. OnCreate binds the views first
 * because RegEvents and InitData both use them. InitData shows the cached credit info, then
 * LoadDataFromServer fetches a fresh copy and replaces the display only when the server returns
 * something. Each fetch runs its blocking call inside Task.Run and awaits it, so the view updates
 * resume on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Obvono.AndroidDriver;
using Obvono.Core;
using Android.Content.PM;
using Obvono.Shared;

namespace com.solredex {
    [Activity(Label = "personalcredit", Theme = "@style/Theme.MyHoloLight", LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Portrait)]
    public class personalcredit : ActivityBaseRegClose {
        public personalcredit() { }
        public personalcredit(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }
        TextView tvsorce;
        TextView tvlevel;
        /// <summary>
        /// Star images in display order; their count, five, is also the top star level that
        /// BindCredit compares against.
        /// </summary>
        List<ImageView> starIvs;
        TextView upstar;
        TextView reducestar;
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_personalcredit);
            var backBtn = FindViewById<ImageButton>(Resource.Id.welcomeBack);
            backBtn.Click += personalcredit_Click;
            InitView();
            RegEvents();
            InitData();
        }
        void personalcredit_Click(object sender, EventArgs e) {
            XmFinish(false);
        }
        private void InitView() {
            tvsorce = FindViewById<TextView>(Resource.Id.txt_credit_sorce);
            tvlevel = FindViewById<TextView>(Resource.Id.txt_credit_level);
            starIvs = new List<ImageView>();
            starIvs.Add(FindViewById<ImageView>(Resource.Id.img_star1));
            starIvs.Add(FindViewById<ImageView>(Resource.Id.img_star2));
            starIvs.Add(FindViewById<ImageView>(Resource.Id.img_star3));
            starIvs.Add(FindViewById<ImageView>(Resource.Id.img_star4));
            starIvs.Add(FindViewById<ImageView>(Resource.Id.img_star5));
            upstar = FindViewById<TextView>(Resource.Id.txt_creadit_up);
            reducestar = FindViewById<TextView>(Resource.Id.txt_creadit_down);
        }

        async void InitData() {
            var info = await Task.Run(() => BusinessManager.UserServiceInstance().GetCreditInfoFromCache().GetAwaiter().GetResult());
            // A null cache result is still bound, which clears the texts and puts the default
            // image on every star.
            Reputation data = info;
            BindCredit(data);
            LoadDataFromServer();
        }

        async void LoadDataFromServer() {
            var info = await Task.Run(() => BusinessManager.UserServiceInstance().GetCreditInfo().GetAwaiter().GetResult());
            Reputation data = info;
            // A null server result leaves whatever the cache showed.
            if (data != null) {
                BindCredit(data);
            }
        }

        /// <summary>
        /// With full stars the score text names the current level and the level is fixed to M5.
        /// Otherwise it shows the points still needed and the next level: Stars 2 with
        /// PointsForUpgrade 30 shows 30 and M3, with stars 1–2 selected and 3–5 default. A value
        /// above five matches neither case, so 6 shows M7 with all five stars selected.
        /// </summary>
        private void BindCredit(Reputation info) {
            if (info == null) {
                tvsorce.Text = "";
                tvlevel.Text = "";
                foreach (var star in starIvs) {
                    star.SetImageResource(Resource.Drawable.icontask1stardefalut);
                }
            }
            else {
                if (info.Stars == starIvs.Count) {
                    tvsorce.Text = string.Format("当前等级:");
                    tvlevel.Text = "M5";
                }
                else {
                    tvsorce.Text = string.Format("还差{0}分 升到", info.PointsForUpgrade);
                    tvlevel.Text = "M" + (info.Stars + 1);
                }
                for (int i = 0; i < starIvs.Count; i++) {
                    if (info.Stars > i) {
                        starIvs[i].SetImageResource(Resource.Drawable.icontask1starselect);
                    }
                    else {
                        starIvs[i].SetImageResource(Resource.Drawable.icontask1stardefalut);
                    }
                    // At full level, the complete image overrides the selected image set earlier
                    // in the same iteration.
                    if (info.Stars == starIvs.Count) {
                        starIvs[i].SetImageResource(Resource.Drawable.icontask1starcomlpete);
                    }
                }
            }
        }

        private void RegEvents() {
            upstar.Click += upstar_Click;
            reducestar.Click += reducestar_Click;
        }


        /// <summary>
        /// Both credit links open another activity by type, with no extras.
        /// </summary>
        void reducestar_Click(object sender, EventArgs e) {
            StartActivity(typeof(activity_reduce_credit));
        }


        void upstar_Click(object sender, EventArgs e) {
            StartActivity(typeof(activity_incress_credit));
        }

    }
}
