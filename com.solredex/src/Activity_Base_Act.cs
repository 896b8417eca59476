/*
 * Shows the entry screen with login and registration buttons and sends the user on to MainActivity
 * once either flow succeeds. Each button starts its activity for a result with request code 10
 * (login) or 20 (registration). OnActivityResult either finishes this screen on success or
 * switches to the other flow when the child returns a redirectCode. While the activity lives it is
 * subscribed to message type 10002 through LocalMsgCenter, and ReceiveMsg turns that message into
 * an optional or a forced update prompt. The subscription token taken in OnCreate is released in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Views;
using Java.Lang;
using Android.Widget;
using Obvono.Shared.Messages;
using System.Threading.Tasks;
using Android.Util;
using Android.Net;
using com.solredex;
using Obvono.AndroidDriver;
using Android.Provider;
using Obvono.Shared;
using Obvono.Enums;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Text.Method;

namespace com.solredex
{
    [Activity(Label = "小芒", Theme = "@style/Theme.MyHoloLight", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Activity_Base_Act : Activity, IMsgReceiver
    {
        private Button btn_login;
        private Button btn_register;
        /// <summary>
        /// Token returned by RegistMsgReceiver; OnDestroy passes it to RemoveReceiver so the
        /// message center stops calling this activity after it is gone.
        /// </summary>
        private Guid regId;//消息监听id
        public Activity_Base_Act() : base() { }
        public Activity_Base_Act(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_base_act);
            btn_login = FindViewById<Button>(Resource.Id.btn_login);
            btn_register = FindViewById<Button>(Resource.Id.btn_signup);
            btn_login.Click += delegate
            {
                Intent intent = new Intent(this, typeof(Activity_Login_Act));
                // Request code 10 is what OnActivityResult matches to route the login outcome.
                this.StartActivityForResult(intent, 10);                
            };
            btn_register.Click += delegate
            {
                Intent intent = new Intent(this, typeof(Activity_Register_Frist_Act));
                this.StartActivityForResult(intent, 20);
            };
            ComponentManager.InitMainActivityContext(this);
            // Subscribes only to message type 10002; ReceiveMsg ignores any other type it is
            // handed.
            regId = LocalMsgCenter.Instance.RegistMsgReceiver(this, new int[] { 10002 });
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            // Lets the user bounce between flows: login returning a non-Ok result with
            // redirectCode 20 opens registration under code 20, and registration returning
            // redirectCode 10 reopens login under code 10.
            switch (requestCode)
            {
                case 10:
                    if (resultCode == Result.Ok)
                    {
                        // SetResult passes success back to whoever started this screen for a
                        // result, and Finish removes it before MainActivity is shown, so back does
                        // not return here.
                        this.SetResult(Result.Ok);
                        this.Finish();
                        StartActivity(typeof(MainActivity));
                        return;
                    }
                    // The result Intent is null when the child finished without setting data, for
                    // example on back, and then nothing further happens.
                    if (data != null)
                    {
                        // The default 0 matches neither 10 nor 20, so a missing extra means no
                        // redirect.
                        int code = data.GetIntExtra("redirectCode", 0);
                        if (code == 20)
                        {
                            Intent newIntent = new Intent(this, typeof(Activity_Register_Frist_Act));
                            StartActivityForResult(newIntent, 20);
                        }
                    }
                    break;
                case 20:
                    if (resultCode == Result.Ok)
                    {
                        this.SetResult(Result.Ok);
                        this.Finish();
                        Intent newIntent = new Intent(this, typeof(MainActivity));
                        this.StartActivity(newIntent);
                        return;
                    }
                    if (data != null)
                    {
                        int code = data.GetIntExtra("redirectCode", 0);
                        if (code == 10)
                        {
                            Intent newIntent = new Intent(this, typeof(Activity_Login_Act));
                            StartActivityForResult(newIntent, 10);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The first receiver to see a 10002 message marks it Handled and raises HandLevel, and a
        /// message already marked Handled is skipped. Every path returns null.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            if (msgIntent.Msg.MessageType == 10002)
            {
                if (msgIntent.Handled) return null;
                msgIntent.Handled = true;
                msgIntent.HandLevel += 1;

                // Data must be a boxed bool, because the cast throws otherwise. True leads to the
                // optional update dialog, and false leads to the forced update that also closes
                // this screen.
                if ((bool)(msgIntent.Msg as LocalMessage).Data)
                {
                    // The dialog and toast work is posted through RunOnUiThread, so it runs on the
                    // UI thread whichever thread delivers the message.
                    this.RunOnUiThread(() => showupdate());
                    return null;
                }
                else
                {
                    this.RunOnUiThread(() => showupdate2());
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Constant priority reported through IMsgReceiver; LocalMsgCenter decides what it means
        /// for ordering.
        /// </summary>
        public int Priority
        {
            get
            {
                return 1;
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            LocalMsgCenter.Instance.RemoveReceiver(regId);
            System.GC.Collect();
        }

        /// <summary>
        /// Optional update: "yes" closes the dialog and opens the store page via a market: URI. If
        /// starting that throws, for instance because no app handles the scheme, a web page opens
        /// instead. "No" only closes the dialog.
        /// </summary>
        private void showupdate()
        {
            SystemAlertDialogManager systemAlertDialogManager = new SystemAlertDialogManager(this);
            systemAlertDialogManager.ShowRecordingDialog("发现新版本\r\n要现在更新小芒吗?", "马上下载", "稍候更新");
            systemAlertDialogManager.YesClicked += (a, b) =>
            {
                systemAlertDialogManager.CloseDialog();

                    try
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=com.solredex.androidmain");
                        Intent intent = new Intent(Intent.ActionView, uri);
                        intent.SetFlags(ActivityFlags.NewTask);
                        this.StartActivity(intent);

                    }
                    catch (System.Exception)
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse("http://update.product.example");
                        Intent intent = new Intent(Intent.ActionView, uri);
                        this.StartActivity(intent);
                    }
            };
            systemAlertDialogManager.NoClicked += (a, b) => { systemAlertDialogManager.CloseDialog(); };
        }

        /// <summary>
        /// Forced update: shows a long toast, tries the store URI with the same web fallback, then
        /// finishes the activity.
        /// </summary>
        private void showupdate2()
        {
            Toast.MakeText(this, "请更新到小芒最新版本", ToastLength.Long).Show();
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=com.solredex.androidmain");
                Intent intent = new Intent(Intent.ActionView, uri);
                intent.SetFlags(ActivityFlags.NewTask);
                this.StartActivity(intent);
            }
            catch
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://update.product.example");
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);
            }
            // Finish runs after either branch, so the user cannot continue on this screen.
            this.Finish();
        }
    }
}
