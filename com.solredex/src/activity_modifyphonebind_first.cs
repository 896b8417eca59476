/*
 * First step of changing the bound phone number: the user must confirm their login password. It
 * follows the same pattern as the password-change screen. The next button is enabled only for
 * non-whitespace input, and a tap validates locally before verifying with the user service on a
 * worker thread. On success it opens activity_setnewphone with the password attached under request
 * code 100. When that screen returns, this one closes with or without the success flag depending
 * on the result. A "forgot password" link opens the recovery flow under code 50 instead.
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
using System.Threading.Tasks;
using Obvono.Core;

namespace com.solredex
{
    [Activity(Label = "activity_modifyphonebind_first",ScreenOrientation=ScreenOrientation.Portrait,Theme = "@style/Theme.MyHoloLight")]
    public class activity_modifyphonebind_first : ActivityBaseRegClose
    {
        private Button btnnext;
        /// <summary>
        /// Looked up but given no handler or state change anywhere in this class.
        /// </summary>
        private LinearLayout layoutloginpwd;
        private EditText etloginpwd;
        private TextView tvforgetpwd;
        private ImageButton ib_back;
        public activity_modifyphonebind_first()
        {
        }
        public activity_modifyphonebind_first(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_modifyphonebind_first);
            Initview();
            RegEvents();
        }

        private void Initview()
        {
            btnnext = this.FindViewById<Button>(Resource.Id.btnnext);
            layoutloginpwd = this.FindViewById<LinearLayout>(Resource.Id.layoutloginpwd);
            etloginpwd = this.FindViewById<EditText>(Resource.Id.etloginpwd);
            tvforgetpwd = this.FindViewById<TextView>(Resource.Id.tvforgetpwd);
            ib_back = this.FindViewById<ImageButton>(Resource.Id.ib_back);
        }
        private void RegEvents()
        {
            btnnext.Click += this.btnnext_Click;
            tvforgetpwd.Click += this.tvforgetpwd_Click;
            ib_back.Click += this.ib_back_Click;

            etloginpwd.TextChanged += this.etloginpwd_TextChanged;
        }

        /// <summary>
        /// Enables the next button only when the trimmed text is non-empty, and greys it out again
        /// when the field is cleared.
        /// </summary>
        private void etloginpwd_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(etloginpwd.Text.ToString().Trim()))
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

        private void ib_back_Click(object sender, EventArgs e)
        {
            this.XmFinish();
        }

        private void tvforgetpwd_Click(object sender, EventArgs e)
        {
            this.StartActivityForResult(typeof(activity_pwdrecovery1), 50);
        }

        /// <summary>
        /// Order: hide the keyboard, validate locally, show loading, verify off the UI thread, then
        /// continue or report on the UI thread.
        /// </summary>
        private void btnnext_Click(object sender, EventArgs e)
        {
            this.CloseInputMethod(etloginpwd);
            string userpwd = etloginpwd.Text.Trim();

            // Uses the same format and length checks as the password screens, so a password that
            // fails them never reaches the service.
            if (!ValidateHelper.ValidatePw(userpwd) || !ValidateHelper.ValidatePwdLength(userpwd))
            {
                Toast.MakeText(this, "密码只能是6-12位数字和英文", ToastLength.Short).Show();
                return;
            }
            // Both the success and failure branches call HideLoading on the UI thread, so the
            // indicator is dismissed either way.
            this.ShowLoading("提交中...");
            Task.Run(() =>
            {
                // The blocking wait on the async call runs inside Task.Run so the UI thread never
                // blocks.
                UserService userser = BusinessManager.UserServiceInstance();
                ProcessResult rst = userser.CheckPassword(userpwd).GetAwaiter().GetResult();
                if (rst.Successed)
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        Intent intent = new Intent(this, typeof(activity_setnewphone));
                        // Passed on under the "pwd" key for the next step of the phone change.
                        intent.PutExtra("pwd", userpwd);
                        StartActivityForResult(intent, 100);
                    });
                }
                else
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        // Uses a fixed fallback message when the service gives no error text.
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


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Unlike code 50, code 100 closes this screen on any result. This screen is itself
            // started for result by activity_phonebind, which closes in the same way, so the whole
            // chain unwinds back.
            switch (requestCode)
            {
                case 100:
                    if (resultCode == Result.Ok)
                    {
                        // On Result.Ok the success flag is passed on through XmFinish(true).
                        this.XmFinish(true);
                    }
                    else
                    {
                        this.XmFinish();
                    }
                    break;
                case 50:
                    if (resultCode == Result.Ok)
                    {
                        // Password recovery finished successfully, so this step is no longer
                        // needed; any other result keeps the screen open.
                        this.XmFinish();
                    }
                    break;
            }

        }
    }
}
