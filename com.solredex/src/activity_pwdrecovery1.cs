/*
 * First step of password recovery: the user enters a phone number and an SMS code, asks the server
 * to send the code, then has the code checked before moving on. The TextChanged handlers keep
 * trimmed copies of both inputs in etphone and etcode, and validation, button state and both
 * server calls read those copies. A successful code request starts a 60-second countdown that
 * keeps the code button locked until the timer finishes. A successful check opens
 * activity_pwdrecovery2 with request code 51, and an Ok result from it closes this screen and
 * hands back the phone number.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.Diagnostics;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.HttpRemote;
using com.solredex.controls;


namespace com.solredex
{
    [Activity(Label = "activity_pwdrecovery1", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, Theme = "@style/Theme.MyHoloLight")]
    public class activity_pwdrecovery1 : ActivityBase
    {
        #region 回退按钮
        private ImageButton ib_back;
        #endregion

        private Button next; //下一步

        #region 手机验证码相关
        private Button btnCode; // 倒计时

        private EditText etPhone;

        private EditText etCode; // 输入的验证码

        /// <summary>
        /// Set true on every tick and false on finish, not at Start, so it stays false until the
        /// first tick arrives. etPhone_TextChanged reads it so that typing does not overwrite the
        /// seconds label.
        /// </summary>
        private bool isInCountDown = false; // 读秒开启

        /// <summary>
        /// Created once in OnCreate and restarted on each successful code request; OnDestroy
        /// cancels it.
        /// </summary>
        EventCountDownTimer time;

        #endregion

        /// <summary>
        /// Trimmed phone text, refreshed on every edit. It is null until the first edit, and
        /// setBtnStatus and validatePhoneNum both read it.
        /// </summary>
        string etphone;

        string etcode;

        public activity_pwdrecovery1()
        {
        }

        public activity_pwdrecovery1(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_pwdrecovery1);
            etPhone = FindViewById<EditText>(Resource.Id.etPhone);

            etCode = FindViewById<EditText>(Resource.Id.etCode);
            btnCode = FindViewById<Button>(Resource.Id.btnCode);


            etPhone.TextChanged += etPhone_TextChanged;

            etCode.TextChanged += etCode_TextChanged;

            // Total of 60000 ms with a tick every 1000 ms.
            time = new EventCountDownTimer(60000, 1000);

            time.OnTicked += time_OnTicked;

            time.OnFinished += time_OnFinished;

            btnCode.Click += btnCode_Click;

            ib_back = FindViewById<ImageButton>(Resource.Id.btn_back);
            ib_back.Click += delegate
            {
                XmFinish(false, null);
            };

            next = FindViewById<Button>(Resource.Id.bt_next);
            next.Click += next_Click;

        }




        /// <summary>
        /// Unlocks the code button when the countdown ends. The label depends on whether the phone
        /// number currently typed still validates.
        /// </summary>
        private void time_OnFinished(object sender, EventArgs e)
        {
            isInCountDown = false;
            if (validatePhoneNum())
            {
                btnCode.Text = "再次获取";
                btnCode.SetBackgroundResource(Resource.Drawable.fragment_btn_yellow);
            }
            else
            {
                btnCode.Text = "获取验证码";
            }
            btnCode.Clickable = true;
        }


        private void time_OnTicked(object sender, long e)
        {
            isInCountDown = true;
            // Treats the tick value as milliseconds. Integer division truncates, so 59999 shows as
            // 59 and 1500 as 1.
            btnCode.Text = string.Format("{0}秒", e / 1000);
        }

        private void etCode_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            etcode = etCode.Text.Trim();
            setBtnStatus();
        }

        private void etPhone_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            etphone = etPhone.Text.Trim();

            // While a countdown runs, the label keeps showing the seconds left instead of being
            // reset.
            if (!isInCountDown)
            {
                btnCode.Text = "获取验证码";
            }
            setBtnStatus();
        }

        /// <summary>
        /// Enables the next button only when both cached strings are non-empty. Phone format is not
        /// checked here; next_Click checks it.
        /// </summary>
        private void setBtnStatus()
        {
            if (string.IsNullOrEmpty(etphone) || string.IsNullOrEmpty(etcode))
            {
                next.SetBackgroundResource(Resource.Drawable.btn_gray);

                next.Enabled = false;
                return;
            }

            // 两个输入框都满足条件

            next.SetBackgroundResource(Resource.Drawable.btn_click_style);
            next.Enabled = true;


        }


        #region 获取验证码
        /// <summary>
        /// Locks the button first so that repeated taps cannot send parallel requests. The server
        /// call blocks a thread-pool thread through GetAwaiter().GetResult(), and every view change
        /// is marshalled back with XmRunOnUiThread. After a successful request the button stays
        /// non-clickable until time_OnFinished.
        /// </summary>
        private void btnCode_Click(object sender, EventArgs e)
        {
            if (validatePhoneNum())
            {

                this.btnCode.Clickable = false;
                this.btnCode.Text = "获取中...";

                Task.Run(() =>
                {
                    var rst = WebServiceManager.Instance.UserManageServiceApi.GetResetPwCode(etphone).GetAwaiter().GetResult();
                    if (rst.Successed)
                    {
                        XmRunOnUiThread(() =>
                        {
                            // Starting the timer is the only step that unlocks the button again on
                            // this path, through time_OnFinished about 60 seconds later.
                            time.Start();

                            btnCode.SetBackgroundResource(Resource.Drawable.btn_gray);
                        });
                    }
                    else
                    {
                        // On failure the button is unlocked immediately so that the user can
                        // retry.
                        XmRunOnUiThread(() =>
                        {
                            btnCode.Clickable = true;
                            btnCode.Text = "获取验证码";
                            btnCode.SetBackgroundResource(Resource.Drawable.fragment_btn_yellow);
                            if (!string.IsNullOrEmpty(rst.ErrorMessage))
                            {
                                // The server's error text is rendered as HTML, with a generic
                                // retry message when it is empty.
                                Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage), ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "稍候重试", ToastLength.Short).Show();
                            }

                        });

                    }

                });

            }
            else
            {
                Toast.MakeText(this, "请填写正确的手机号码", ToastLength.Short).Show();
            }
        }




        /// <summary>
        /// Checks the cached etphone, so the result reflects the last TextChanged rather than the
        /// live view text.
        /// </summary>
        private bool validatePhoneNum()
        {
            return Obvono.Shared.ValidateHelper.IsTelephone(etphone);
        }
        #endregion


        #region 下一步
        /// <summary>
        /// Hides the keyboard, then proceeds only with a valid phone number and a non-empty code;
        /// otherwise the click does nothing further.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            CloseInputMethod(etPhone);

            var pwd = validatePhoneNum();

            if (pwd)
            {
                if (!string.IsNullOrEmpty(etcode))
                {
                    this.ShowLoading("验证中...");
                    Task.Run(() =>
                    {
                        var rst = WebServiceManager.Instance.UserManageServiceApi
                            .CheckResetPwCode(etphone, etcode).GetAwaiter().GetResult();

                        if (rst != null && rst.Successed)
                        {
                            XmRunOnUiThread(() =>
                            {
                                this.HideLoading();
                                var intent = new Intent(this, typeof(activity_pwdrecovery2));
                                // The extra keys "etcode" and "etphone" must match the keys that
                                // activity_pwdrecovery2.OnCreate reads.
                                intent.PutExtra("etcode", etcode);
                                intent.PutExtra("etphone", etphone);
                                // Request code 51 is the value that OnActivityResult matches.
                                StartActivityForResult(intent, 51);
                                this.OverridePendingTransition(Resource.Animation.push_left_in, Resource.Animation.screen_scale_enlarge);
                            });
                        }
                        else
                        {
                            XmRunOnUiThread(() =>
                            {
                                this.HideLoading();

                                Toast.MakeText(this, rst != null ? rst.ErrorMessage : "未知错误", ToastLength.Short).Show();
                            });
                        }


                    });
                }

            }
        }

        /// <summary>
        /// Acts only on request 51 with Result.Ok. It passes the phone number under the "phone"
        /// extra to whoever started this screen. Any other outcome leaves this screen open.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case 51:
                    {
                        if (resultCode == Result.Ok)
                        {
                            var newIntent = new Intent();
                            newIntent.PutExtra("phone", etphone);
                            this.XmFinish(true, newIntent);
                        }
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Cancels the countdown so that no ticks reach the views after destruction. Any exception
        /// from Cancel is swallowed so that base.OnDestroy still runs.
        /// </summary>
        protected override void OnDestroy()
        {
            if (time != null)
            {
                try
                {
                    time.Cancel();
                }
                catch
                {

                }

            }
            base.OnDestroy();
        }
    }
}
