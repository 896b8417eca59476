/*
 * Asks the user to re-enter their current password before changing it. The next button turns green
 * and clickable only while the field holds non-whitespace text. A tap validates the format
 * locally, checks the password with the user service on a worker thread, and on success opens
 * activity_setnewpassword with the verified password attached. A "forgot password" link opens the
 * recovery flow instead. OnActivityResult closes this screen when either child screen returns
 * Result.Ok, matched by request codes 90 and 50.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Text;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Shared;
using Android.Content.PM;
using Java.Lang;
using Obvono.Core;
using System.Threading.Tasks;

namespace com.solredex
{
    [Activity(Label = "activity_modifypassword",ScreenOrientation=ScreenOrientation.Portrait,Theme = "@style/Theme.MyHoloLight")]
    public class activity_modifypassword : ActivityBaseRegClose
    {
        private Button btnnext;
        private ImageButton back;
        private EditText etoldpwd;
        private TextView tvforgetpwd;
        public activity_modifypassword()
        {
        }
        public activity_modifypassword(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_modifypassword);
            InitView();
            RegEvents();
        }

        private void InitView()
        {
            btnnext = this.FindViewById<Button>(Resource.Id.btnnext);
            back = this.FindViewById<ImageButton>(Resource.Id.back);
            etoldpwd = this.FindViewById<EditText>(Resource.Id.etoldpwd);
            tvforgetpwd = this.FindViewById<TextView>(Resource.Id.tvforgetpwd);
        }
        private void RegEvents()
        {
            btnnext.Click += this.btnnext_Click;
            back.Click += this.back_Click;

            etoldpwd.TextChanged += this.etoldpwd_TextChanged;

            tvforgetpwd.Click += this.tvforgetpwd_Click;
        }

        /// <summary>
        /// Runs on every edit, so the button state always follows the current text. For example, a
        /// field holding only spaces trims to empty and keeps the button grey and unclickable.
        /// </summary>
        private void etoldpwd_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {

            if (!string.IsNullOrEmpty(etoldpwd.Text.ToString().Trim()))
            {
                btnnext.SetBackgroundResource(Resource.Drawable.btngreenshape);
                btnnext.Clickable = true;
            }
            else
            {
                btnnext.SetBackgroundResource(Resource.Drawable.btnnormalshape);
                btnnext.Clickable = false;
            }

        }
        private void back_Click(object sender, EventArgs e)
        {
            this.XmFinish();
        }


        /// <summary>
        /// Flow: hide the keyboard, validate locally, show a loading indicator, verify on a worker
        /// thread, then open the next screen or show a toast on the UI thread.
        /// </summary>
        private void btnnext_Click(object sender, EventArgs e)
        {
            this.CloseInputMethod(etoldpwd);

            // Trimmed, so surrounding spaces are neither validated nor sent to the service.
            string userpwd = etoldpwd.Text.Trim();
            // Both checks must pass; failing either one shows the same toast and sends no request.
            if (!ValidateHelper.ValidatePw(userpwd) || !ValidateHelper.ValidatePwdLength(userpwd))
            {
                Toast.MakeText(this, "密码只能是6-12位数字和英文", ToastLength.Short).Show();
                return;
            }

            // Each branch below calls HideLoading on the UI thread, so the indicator is dismissed
            // whether the check succeeds or fails.
            this.ShowLoading("提交中...");
            Task.Run(() =>
            {
                UserService userser = BusinessManager.UserServiceInstance();
                ProcessResult rst = userser.CheckPassword(userpwd).GetAwaiter().GetResult();
                if (rst.Successed)
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        Intent intent = new Intent(this, typeof(activity_setnewpassword));
                        // activity_setnewpassword reads this "pwd" extra and passes it as the old
                        // password to SetNewPassword.
                        intent.PutExtra("pwd", userpwd);
                        // Request code 90 is matched in OnActivityResult below.
                        StartActivityForResult(intent, 90);
                    });
                }
                else
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        // Falls back to a fixed message when the service gives no error text.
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

        private void tvforgetpwd_Click(object sender, EventArgs e)
        {
            // Request code 50 is matched in OnActivityResult below.
            this.StartActivityForResult(typeof(activity_pwdrecovery1), 50);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any other request code, or a result other than Result.Ok, leaves this screen open.
            switch (requestCode)
            {

                case 50:
                    if (resultCode == Result.Ok)
                    {
                        this.XmFinish();
                    }
                    break;
                case 90:
                    if (resultCode == Result.Ok)
                    {
                        // The new-password path passes true to XmFinish, while the recovery path
                        // calls it without an argument.
                        this.XmFinish(true);
                    }
                    break;             
            }
        }
    }
}
