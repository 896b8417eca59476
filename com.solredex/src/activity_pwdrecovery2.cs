/*
 * Second step of password recovery: takes a new password for the phone number and code passed in
 * by activity_pwdrecovery1. The submit button is enabled only while the trimmed password is
 * non-empty. On submit, the password is checked locally before ResetPassWord runs on a background
 * thread. Success finishes the screen through XmFinish(true, null), shows a toast and calls
 * LogOut; failure keeps the screen open and shows the server message.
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



namespace com.solredex
{
    [Activity(Label = "activity_pwdrecovery2", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, Theme = "@style/Theme.MyHoloLight")]
    public class activity_pwdrecovery2 : ActivityBase
    {


        #region 回退按钮
        private ImageButton ib_back;
        #endregion
        private string etphone;

        private string etcode;

        private EditText et_Pwd;

        private Button btn_submit;

        string pwd;

        public activity_pwdrecovery2()
        {
        }

        public activity_pwdrecovery2(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_pwdrecovery2);
            et_Pwd = FindViewById<EditText>(Resource.Id.et_NewPwd);
            btn_submit = FindViewById<Button>(Resource.Id.btn_submit);

            et_Pwd.TextChanged += et_Pwd_TextChanged;

            btn_submit.Click += btn_submit_Click;


            ib_back = FindViewById<ImageButton>(Resource.Id.btn_back);
            ib_back.Click += delegate
            {
                XmFinish(false, null);
            };

            // Missing extras become empty strings rather than null, so ResetPassWord always
            // receives non-null phone and code values.
            this.etcode = this.Intent.GetStringExtra("etcode") ?? string.Empty;
            this.etphone = this.Intent.GetStringExtra("etphone") ?? string.Empty;
        }

        /// <summary>
        /// Caches the trimmed password for btn_submit_Click and toggles the submit button on
        /// emptiness only.
        /// </summary>
        private void et_Pwd_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            pwd = et_Pwd.Text.Trim();

            if (string.IsNullOrEmpty(pwd))
            {

                btn_submit.SetBackgroundResource(Resource.Drawable.btn_gray);
                btn_submit.Enabled = false;
            }
            else
            {
                btn_submit.SetBackgroundResource(Resource.Drawable.btn_click_style);
                btn_submit.Enabled = true;
            }
        }


        private void btn_submit_Click(object sender, EventArgs e)
        {
            CloseInputMethod(et_Pwd);

            #region 验证密码是否符合要求
            // Both ValidatePw and ValidatePwdLength must pass. A failure shows the rule message
            // and returns before any network call or loading indicator.
            if (!Obvono.Shared.ValidateHelper.ValidatePw(pwd) || !Obvono.Shared.ValidateHelper.ValidatePwdLength(pwd))
            {
                Toast.MakeText(this, "密码只能是6-12位英文和数字", ToastLength.Short).Show();
                return;
            }
            #endregion
            this.ShowLoading("提交中...");
            Task.Run(() =>
            {
                // The argument order here is phone, password, code, while the extras from the
                // first step are passed as code, then phone.
                var rst = WebServiceManager.Instance.UserManageServiceApi
                    .ResetPassWord(etphone, pwd, etcode).GetAwaiter().GetResult();

                // Runs on the pool thread, so each branch returns to the UI thread before touching
                // HideLoading or toasts.
                if (rst.Successed)
                {
                    XmRunOnUiThread(() =>
                    {
                        this.HideLoading();

                        // Finishes before showing the toast and calling LogOut; both still use
                        // this activity inside the same UI callback.
                        XmFinish(true, null);

                        Toast.MakeText(this, "请使用新密码登录", ToastLength.Short).Show();

                        WebServiceManager.Instance.UserManageServiceApi.LogOut("", true);
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {

                        this.HideLoading();

                        if (!string.IsNullOrEmpty(rst.ErrorMessage))
                        {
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

    }
}
