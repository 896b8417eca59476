/*
 * Second step of changing the password: the user types a new password twice and submits it
 * together with the old one. The old password arrives as the "pwd" intent extra, which
 * activity_modifypassword sets after the service has verified it. The submit button is enabled
 * only while both fields hold non-whitespace text. Each field's wrapping layout changes its
 * background as the field gains or loses focus. Submission validates and compares locally, then
 * calls SetNewPassword on a worker thread and closes the screen on success.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Text;
using Android.Views;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Shared;
using Android.Content.PM;
using System.Threading.Tasks;

namespace com.solredex
{
    [Activity(Label = "activity_setnewpassword",ScreenOrientation=ScreenOrientation.Portrait,Theme = "@style/Theme.MyHoloLight")]
    public class activity_setnewpassword : ActivityBaseRegClose
    {
        private ImageButton back;

        /// <summary>
        /// Wrapping layouts whose backgrounds show which password field has focus.
        /// </summary>
        private LinearLayout layoutpwd;
        private LinearLayout layoutrepwd;

        private EditText etpwd;
        private EditText etrepwd;

        private Button btnsubmit;

        /// <summary>
        /// Old password taken from the intent extra and sent unchanged with the new one.
        /// </summary>
        private string oldPwd;
        public activity_setnewpassword()
        {
        }
        public activity_setnewpassword(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_setnewpassword);

            // Read before the views are wired, so it is set before any submit can happen. It is
            // null if the caller gave no "pwd" extra.
            this.oldPwd = this.Intent.GetStringExtra("pwd");

            InitView();
            RegEvents();
        }

        private void InitView()
        {
            back = this.FindViewById<ImageButton>(Resource.Id.back);
            layoutpwd = this.FindViewById<LinearLayout>(Resource.Id.layoutpwd);
            layoutrepwd = this.FindViewById<LinearLayout>(Resource.Id.layoutrepwd);
            etpwd = this.FindViewById<EditText>(Resource.Id.etpwd);
            etrepwd = this.FindViewById<EditText>(Resource.Id.etrepwd);

            btnsubmit = this.FindViewById<Button>(Resource.Id.btnsubmit);
        }
        private void RegEvents()
        {
            etpwd.FocusChange += this.etpwd_FocusChange;
            etrepwd.FocusChange += this.etrepwd_FocusChange;

            back.Click += this.back_Click;

            etpwd.TextChanged += this.etpwd_TextChanged;
            etrepwd.TextChanged += this.etrepwd_TextChanged;

            btnsubmit.Click += this.btnsubmit_Click;

        }

        private void etrepwd_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            this.SetState();
        }

        private void etpwd_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            this.SetState();
        }
        /// <summary>
        /// Shared by both fields' TextChanged handlers, so the button reflects both fields after
        /// every edit. For example, "abc123" with an empty confirm field leaves the button grey and
        /// unclickable.
        /// </summary>
        private void SetState()
        {
            if (!string.IsNullOrEmpty(this.etrepwd.Text.Trim()) &&!string.IsNullOrEmpty(this.etpwd.Text.Trim()))
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.btngreenshape);
                btnsubmit.Clickable = true;
            }
            else
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.btnnormalshape);
                btnsubmit.Clickable = false;
            }
        }

        private void back_Click(object sender, EventArgs e)
        {
            this.XmFinish();
        }

        /// <summary>
        /// Switches the confirm field's wrapper between the focused and normal edit backgrounds.
        /// </summary>
        private void etrepwd_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                this.layoutrepwd.SetBackgroundResource(Resource.Drawable.loginfocuseditbgshape);
            }
            else
            {
                this.layoutrepwd.SetBackgroundResource(Resource.Drawable.loginnormaleditbgshape);
            }
        }

        /// <summary>
        /// Same background switching as above, for the first field's wrapper.
        /// </summary>
        private void etpwd_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                this.layoutpwd.SetBackgroundResource(Resource.Drawable.loginfocuseditbgshape);
            }
            else
            {
                this.layoutpwd.SetBackgroundResource(Resource.Drawable.loginnormaleditbgshape);
            }
        }

        /// <summary>
        /// Trims both entries, checks the new password's format and length, then checks that both
        /// entries match, and only then calls the service.
        /// </summary>
        private void btnsubmit_Click(object sender, EventArgs e)
        {
            this.CloseInputMethod(this.etpwd);

            string pwd = etpwd.Text.Trim();
            string repwd = etrepwd.Text.Trim();

            //输入为数字和英文，6-12位
            if (!ValidateHelper.ValidatePw(pwd) || !ValidateHelper.ValidatePwdLength(pwd))
            {
                Toast.MakeText(this, "密码只能是6-12位数字和英文", ToastLength.Short).Show();
                return;
            }
            // The confirmation is compared after trimming, and it needs no format check of its own
            // because it must equal a password that already passed one.
            if (pwd != repwd)
            {
                Toast.MakeText(this, "两次输入密码不一致", ToastLength.Short).Show();
                return;
            }

            // The async service call is waited on synchronously inside Task.Run, so the wait stays
            // off the UI thread. Each UI callback calls HideLoading on both outcomes.
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                var rst = userser.SetNewPassword(oldPwd, pwd).GetAwaiter().GetResult();
                if (rst.Successed)
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        Toast.MakeText(this, "密码修改成功", ToastLength.Short).Show();
                        // Closes with the success flag. The caller, activity_modifypassword, waits
                        // for request code 90 and closes itself when the result is Result.Ok.
                        this.XmFinish(true);
                    });
                }
                else
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        // Uses a fixed fallback toast when the service gives no error text; the
                        // screen stays open for another attempt.
                        if (string.IsNullOrEmpty(rst.ErrorMessage))
                        {
                            Toast.MakeText(this, "密码验证失败", ToastLength.Short).Show();
                        }
                        else
                        {
                            Toast.MakeText(this, rst.ErrorMessage, ToastLength.Short).Show();
                        }
                    });
                }
            });

        }
    }
}
