/*
 * Shows a screen where the user enters an invitation code, which may be prefilled from the "icode"
 * intent extra, and passes the trimmed code to XmFinish under the same "icode" key. OnCreate loads
 * the layout, then InitView looks up the widgets and sets the submit button's starting state, then
 * RegEvent attaches the handlers. The submit button is enabled only while the field holds text.
 * Back calls XmFinish with false and no intent.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Content.PM;

namespace com.solredex
{
    /// <summary>
    /// 输入邀请码界面
    /// </summary>
    [Activity(Label = "activity_invitation_code", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_invitation_code : ActivityBase
    {
        private ImageButton back;
        private EditText etcode;
        private Button btnsubmit;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_invitation_code);
            // InitView must run before RegEvent, because RegEvent subscribes to events on the
            // fields that InitView assigns.
            InitView();
            RegEvent();
        }


        private void InitView()
        {
            back = FindViewById<ImageButton>(Resource.Id.back);
            etcode = FindViewById<EditText>(Resource.Id.etcode);
            btnsubmit = FindViewById<Button>(Resource.Id.btnsubmit);

            if (this.Intent != null)
            {
                var code = this.Intent.GetStringExtra("icode");
                if (!string.IsNullOrEmpty(code))
                {
                    etcode.Text = code;
                }
            }


            // The starting state is set here because the prefill above runs before TextChanged is
            // subscribed, so the handler never sees it.
            if (!string.IsNullOrEmpty(etcode.Text.ToString()))
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.loginbtn_login);
                btnsubmit.Enabled = true;
            }
            else
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.loginbtn_unable);
                btnsubmit.Enabled = false;
            }
        }

        private void RegEvent()
        {
            back.Click += back_Click;
            etcode.TextChanged += etcode_TextChanged;
            btnsubmit.Click += btnsubmit_Click;

        }

        private void btnsubmit_Click(object sender, System.EventArgs e)
        {
            // Trimming means input of only spaces, which still enables the button, reaches the
            // check below as an empty code.
            var Tel = etcode.Text.Trim();
            var intent2 = new Intent();
            intent2.PutExtra("icode", Tel);

            // A code of "abc" fails IsTelephone and is under five characters, so the user must
            // confirm it. A code of "abcdef" fails IsTelephone but has six characters, so it
            // finishes at once.
            if (!validatePhoneNum(Tel))
            {
                if (Tel.Length < 5)
                {
                    SystemAlertDialogManager msg = new SystemAlertDialogManager(this);
                    msg.ShowRecordingDialog("当前输入的邀请码可能不正确，确定要使用此邀请码：" + Tel + "?", "确定使用", "修改");
                    msg.YesClicked += (a, b) =>
                    {
                        msg.CloseDialog();
                        XmFinish(true, intent2);
                    };
                    // "No" only closes the dialog and leaves the screen open so the code can be
                    // edited.
                    msg.NoClicked += (a, b) =>
                    {
                        msg.CloseDialog();
                    };
                }
                else
                {
                    XmFinish(true, intent2);
                }

                return;
            }

            XmFinish(true, intent2);

        }


        /// <summary>
        /// 检查是手机号码是否合法
        /// </summary>
        private bool validatePhoneNum(string code)
        {
            return Obvono.Shared.ValidateHelper.IsTelephone(code);
        }

        private void etcode_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Text made of spaces counts as non-empty here, so it enables the button.
            if (!string.IsNullOrEmpty(e.Text.ToString()))
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.loginbtn_login);
                btnsubmit.Enabled = true;
            }
            else
            {
                btnsubmit.SetBackgroundResource(Resource.Drawable.loginbtn_unable);
                btnsubmit.Enabled = false;
            }
        }

        void back_Click(object sender, EventArgs e)
        {
            this.XmFinish(false, null);
        }



    }
}
