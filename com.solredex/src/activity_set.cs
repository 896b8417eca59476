/*
 * Settings screen. OnCreate inflates the layout, InitView looks up every row and the back button,
 * and RegEvents then wires their clicks, so InitView must run first. Most rows just open another
 * screen. The guide row asks for confirmation and then resets the per-user guide flags. The
 * sign-out row offers a two-entry menu that either logs the account out or closes the app through
 * MainActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using Obvono.AndroidDriver;

namespace com.solredex
{
    [Activity(Label = "activity_set", Theme = "@style/Theme.MyHoloLight")]
    public class activity_set : ActivityBaseRegClose
    {
        LinearLayout layoutaccount;
        LinearLayout layoutinvisible;
        LinearLayout layoutblack;
        LinearLayout layoutnewmsgremind;
        LinearLayout layoutabout;
        LinearLayout layoutsignout;
        ImageButton back;
        LinearLayout layoutguide;
        public activity_set() { }
        public activity_set(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here
            SetContentView(Resource.Layout.activity_set);


            InitView();
            RegEvents();
        }
        private void InitView()
        {
            layoutaccount = FindViewById<LinearLayout>(Resource.Id.layoutaccount);
            layoutinvisible = FindViewById<LinearLayout>(Resource.Id.layoutinvisible);
            layoutblack = FindViewById<LinearLayout>(Resource.Id.layoutblack);
            layoutnewmsgremind = FindViewById<LinearLayout>(Resource.Id.layoutnewmsgremind);
            layoutabout = FindViewById<LinearLayout>(Resource.Id.layoutabout);
            layoutsignout = FindViewById<LinearLayout>(Resource.Id.layoutsignout);
            back = FindViewById<ImageButton>(Resource.Id.headerBack);
            layoutguide = FindViewById<LinearLayout>(Resource.Id.layoutguide);
        }
        private void RegEvents()
        {
            layoutaccount.Click += layoutaccount_Click;
            layoutinvisible.Click += layoutinvisible_Click;
            layoutblack.Click += layoutblack_Click;
            layoutnewmsgremind.Click += layoutnewmsgremind_Click;
            layoutabout.Click += layoutabout_Click;
            layoutsignout.Click += layoutsignout_Click;
            back.Click += back_Click;
            layoutguide.Click += layoutguide_Click;
        }

        /// <summary>
        /// Only the yes button resets the guide flags; it also shows a toast whose leading word is
        /// coloured through HTML font markup.
        /// </summary>
        private void layoutguide_Click(object sender, EventArgs e)
        {
            SystemAlertDialogManager dm = new SystemAlertDialogManager(this);
            dm.ShowRecordingDialog("打开新手指引," +
                                   "在关键功能页面上,自动为您呈现操作指引,任何时候您对软件操作有疑问,都可以在此重新打开新手指引," +
                                   "要 现在打开吗?", "打开", "不用了");
            // Handlers are attached after the dialog is shown, and both buttons close it.
            dm.YesClicked += (a, de) =>
            {
                dm.CloseDialog();
                ResetGuard();
                ISpanned ss = Android.Text.Html.FromHtml("<font color=\"#24c176\">新手指引</font>已打开");
                Toast.MakeText(this, ss, ToastLength.Short).Show();
            };
            dm.NoClicked += (a, de) =>
            {
                dm.CloseDialog();
            };
        }

        /// <summary>
        /// Each flag is saved under the current XmUserId, so other accounts keep their own values;
        /// IsNewReg becomes true and the four IsShow flags become false.
        /// </summary>
        private void ResetGuard()
        {
            var preferencecourer = ComponentManager.PreferenceProviderInstance();
            var cuid = XmUserId;
            preferencecourer.SaveBool("IsNewReg", true, cuid);
            preferencecourer.SaveBool("IsShowMain", false, cuid);
            preferencecourer.SaveBool("IsShowRoomGuard", false, cuid);
            preferencecourer.SaveBool("IsShowTskDetail", false, cuid);
            preferencecourer.SaveBool("IsShowTskPub", false, cuid);
        }

        /// <summary>
        /// The back button only finishes this screen.
        /// </summary>
        void back_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Builds a list dialog from data, and the tapped index arrives in b.Which: 0 is the first
        /// entry and any other index is the second. Each entry asks again through its own
        /// confirmation dialog.
        /// </summary>
        void layoutsignout_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder builer = new AlertDialog.Builder(this);
            string[] data = {"退出当前账号","关闭小柚"};
            builer.SetItems(data, (a, b) =>
            {
                if (b.Which == 0)
                {
                    var dm = new SystemAlertDialogManager(this);
                    dm.ShowRecordingDialog("退出当前账号后不会删除任何历史数据,下次登录依然可以使用本账号", "退出", "取消");
                    // On confirm, the sign-out row (sender of the outer click) is disabled so it
                    // cannot start a second logout, then XmFinish and LoginOut run in that order.
                    dm.YesClicked += (d, de) =>
                    {
                        (sender as View).Enabled = false;
                        XmFinish(false);
                        BusinessManager.UserServiceInstance().LoginOut("", true);
                        dm.CloseDialog();
                    };
                    dm.NoClicked += (d, de) =>
                    {
                        dm.CloseDialog();
                    };
                }
                else
                {
                    var dm = new SystemAlertDialogManager(this);
                    dm.ShowRecordingDialog("关闭后,任何消息都不能及时接收,可能错过赚红包的机会,真的要关闭吗?", "关闭小柚", "取消");
                    dm.YesClicked += (d, de) =>
                    {
                        // Starts MainActivity with the exit extra set to true before calling
                        // XmFinish on this screen.
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("exit", true);
                        StartActivity(intent);
                        XmFinish(false);
                        dm.CloseDialog();
                    };
                    dm.NoClicked += (d, de) =>
                    {
                        dm.CloseDialog();
                    };
                }
            });
            builer.Show();
        }

        /// <summary>
        /// Each remaining row starts one other activity by type, with no extras.
        /// </summary>
        void layoutabout_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(activity_about));
        }


        void layoutnewmsgremind_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(activity_newmsgremind));
        }


        void layoutblack_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(activity_black));
        }


        void layoutinvisible_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(activity_invisible));
        }


        void layoutaccount_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(activity_accountwithsafe));
        }
    }
}
