/*
 * Screen for binding the account to a new phone number. The user enters a number, requests a
 * verification code, types the code and submits it. The submit request also sends the password
 * passed in through the launching intent. A 60-second countdown starts only after a successful
 * code request and drives the get-code button's label and clickability, with isInCountDown shared
 * between the timer callbacks and the phone text handler. Network calls block on background tasks
 * and post their UI updates back through XmRunOnUiThread.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;
using Obvono.Core;
using com.solredex.controls;
using Obvono.Shared;
using System.Threading.Tasks;
using Obvono.Shared.HttpRemote;
namespace com.solredex
{
    [Activity(Label = "activity_setnewphone", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
    public class activity_setnewphone : ActivityBaseRegClose
    {
        LinearLayout layoutnewphone;
        EditText etphone;
        LinearLayout layoutcode;
        EditText etcode;
        Button btngetcode;
        Button btnsubmit;
        ImageButton back;



        /// <summary>
        /// Countdown that paces repeated code requests; its tick and finish events update the
        /// get-code button.
        /// </summary>
        EventCountDownTimer time;
        /// <summary>
        /// Set true on every tick and false on finish, so editing the phone number mid-countdown
        /// does not overwrite the seconds label.
        /// </summary>
        bool isInCountDown;

        /// <summary>
        /// Read from the "pwd" intent extra and forwarded unchanged to ReBindPhone.
        /// </summary>
        string oldPwd;

        public activity_setnewphone()
        {
        }

        public activity_setnewphone(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_setnewphone);
            oldPwd = Intent.GetStringExtra("pwd");
            InitView();
            // Runs 60000 ms in total with a 1000 ms tick. It must be created before RegEvents,
            // which subscribes to its events on this instance.
            time = new EventCountDownTimer(60000, 1000);
            RegEvents();
        }


        private void InitView()
        {
            layoutnewphone = FindViewById<LinearLayout>(Resource.Id.layoutnewphone);
            etphone = FindViewById<EditText>(Resource.Id.etphone);
            layoutcode = FindViewById<LinearLayout>(Resource.Id.layoutcode);
            etcode = FindViewById<EditText>(Resource.Id.etcode);
            btngetcode = FindViewById<Button>(Resource.Id.btngetcode);
            btnsubmit = FindViewById<Button>(Resource.Id.btnsubmit);

            back = this.FindViewById<ImageButton>(Resource.Id.back);

            back.Click += back_Click;
        }

        void back_Click(object sender, EventArgs e)
        {
            XmFinish(false);
        }

        private void RegEvents()
        {
            etphone.TextChanged += etphone_TextChanged;
            etcode.TextChanged += etcode_TextChanged;
            etphone.FocusChange += etphone_FocusChange;
            etcode.FocusChange += etcode_FocusChange;
            btngetcode.Click += btngetcode_Click;
            btnsubmit.Click += btnsubmit_Click;
            time.OnTicked += time_OnTicked;
            time.OnFinished += time_OnFinished;
        }

        /// <summary>
        /// When the countdown ends, the button becomes clickable again, and its label and green
        /// border depend on whether the current number is still valid.
        /// </summary>
        void time_OnFinished(object sender, EventArgs e)
        {
            isInCountDown = false;
            if (this.validatePhoneNum()) { btngetcode.Text = "再次获取"; btngetcode.SetBackgroundResource(Resource.Drawable.greenroundborder); }
            else { btngetcode.Text = "获取验证码"; }
            btngetcode.Clickable = true;
        }

        private bool validatePhoneNum()
        {
            // Whitespace is trimmed before validation, so padded input still passes if the number
            // itself is valid.
            return Obvono.Shared.ValidateHelper.IsTelephone(etphone.Text.Trim());
        }

        void time_OnTicked(object sender, long e)
        {

            isInCountDown = true;
            // e is the remaining time in milliseconds, and integer division truncates it. For
            // example, 59000 shows 59 and 1500 shows 1.
            btngetcode.Text = (e / 1000) + "秒";
        }
        void btngetcode_Click(object sender, EventArgs e)
        {
            this.CloseInputMethod(etphone);
            if (this.validatePhoneNum())
            {
                ((Button)sender).Clickable = false;
                btngetcode.Text = "获取中...";

                Task.Run(() =>
                {
                    // Runs on a thread-pool thread and blocks on the result, so every view change
                    // below must go through XmRunOnUiThread.
                    var rst = WebServiceManager.Instance.UserManageServiceApi.GetReBindCode(etphone.Text).GetAwaiter().GetResult();
                    if (rst.Successed)
                    {
                        XmRunOnUiThread(() =>
                        {
                            // The countdown starts only on success, and the button stays
                            // unclickable until it finishes.
                            time.Start();
                            this.btngetcode.SetBackgroundResource(Resource.Drawable.toumingborder);
                        });
                    }
                    else
                    {
                        XmRunOnUiThread(() =>
                        {
                            // sender is the get-code button, since only btngetcode subscribes to
                            // this handler.
                            var v = ((Button)sender);
                            v.Clickable = true;
                            btngetcode.Text = "获取验证码"; this.btngetcode.SetBackgroundResource(Resource.Drawable.greenroundborder);
                            Toast.MakeText(this, rst.ErrorMessage, ToastLength.Short).Show();
                        });
                    }
                });
            }
            else { Toast.MakeText(this, "请填写正确的手机号码", ToastLength.Short).Show(); }
        }

        void btnsubmit_Click(object sender, EventArgs e)
        {

            // The phone and code are captured on the UI thread before the background task uses
            // them.
            var phone = etphone.Text.Trim();
            this.CloseInputMethod(etphone);
            bool phoneok = this.validatePhoneNum();
            string code = etcode.Text.Trim();
            // If the number is invalid or the code is empty, the click does nothing and shows no
            // message.
            if (phoneok && !string.IsNullOrEmpty(code))
            {
                this.ShowLoading("验证中...");
                Task.Run(() =>
                {
                    // The old password, the new phone and the entered code are all required by the
                    // rebind call.
                    var rst = WebServiceManager.Instance.UserManageServiceApi.ReBindPhone(phone, oldPwd, code).GetAwaiter().GetResult();
                    if (rst.Successed)
                    {
                        XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                            // The screen closes with true only after a successful rebind, while
                            // the back button closes it with false.
                            this.XmFinish(true);
                            Toast.MakeText(this, "绑定成功", ToastLength.Short).Show();
                        });
                    }
                    else
                    {
                        XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                            Toast.MakeText(this, rst.ErrorMessage, ToastLength.Short).Show();
                        });
                    }
                });
            }

        }

        /// <summary>
        /// Swaps the code row's border drawable to show which field has focus.
        /// </summary>
        void etcode_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                layoutcode.SetBackgroundResource(Resource.Drawable.greenroundborderup);
            }
            else { layoutcode.SetBackgroundResource(Resource.Drawable.greenroundborder); }
        }
        /// <summary>
        /// Does the same focus highlighting for the phone row.
        /// </summary>
        void etphone_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                layoutnewphone.SetBackgroundResource(Resource.Drawable.greenroundborderup);
            }
            else { layoutnewphone.SetBackgroundResource(Resource.Drawable.greenroundborder); }
        }

        void etcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.setBtnStatus();
        }
        void etphone_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Resets the label only when no countdown is running, so a stale retry label is
            // replaced after the number changes.
            if (!isInCountDown) { btngetcode.Text = "获取验证码"; }

            this.setBtnStatus();
        }


        private void setBtnStatus()
        {
            // Only checks that both fields are non-empty. Phone validity is checked later, when
            // the user clicks.
            if (string.IsNullOrEmpty(etphone.Text.Trim()) || string.IsNullOrEmpty(etcode.Text.Trim()))
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.toumingborder); btnsubmit.Enabled = false;
            }
            else { btnsubmit.SetBackgroundResource(Resource.Drawable.greenroundbg); btnsubmit.Enabled = true; }
        }

        protected override void OnDestroy()
        {

            // Cancelling stops further ticks from touching views of a destroyed activity. Any
            // exception is swallowed so base.OnDestroy still runs.
            if (time != null) { try { time.Cancel(); } catch { } }
            base.OnDestroy();
        }
    }
}
