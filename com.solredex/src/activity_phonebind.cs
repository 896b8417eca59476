/*
 * Shows the user's bound phone number with its middle digits masked and offers a row that starts
 * the change-number flow. The number comes from AppConfigConsts.GetMyInfo(). The change flow is
 * started for result under request code 100. Any result for that code then closes this screen too,
 * passing the success flag only when the result is Result.Ok.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Obvono.Shared.Business;
using Android.Support.V4.App;
using Obvono.AndroidDriver;
using Android.Content.PM;
using Obvono.Core;

namespace com.solredex
{
    [Activity(Label = "activity_phonebind",ScreenOrientation=ScreenOrientation.Portrait,Theme = "@style/Theme.MyHoloLight")]
    public class activity_phonebind : ActivityBaseRegClose
    {
        private TextView tvbindphone;
        private LinearLayout layoutmodifyphone;
        private ImageButton back;
        public activity_phonebind()
        {
        }
        public activity_phonebind(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_phonebind);
            InitView();
            // Runs after InitView because it writes into tvbindphone.
            LoadData();
            RegEvents();
        }

        private void InitView()
        {
            tvbindphone = this.FindViewById<TextView>(Resource.Id.tvbindphone);
            layoutmodifyphone = this.FindViewById<LinearLayout>(Resource.Id.layoutmodifyphone);
            back = this.FindViewById<ImageButton>(Resource.Id.back);
        }
        private void RegEvents()
        {
            layoutmodifyphone.Click += this.layoutmodifyphone_Click;
            back.Click += this.back_Click;
        }
        private void LoadData()
        {
            string bindphone = AppConfigConsts.GetMyInfo().BindPhone;
            // Numbers that are null, empty or shorter than 11 characters are not shown; the text
            // view keeps its layout text.
            if (!string.IsNullOrEmpty(bindphone) && bindphone.Length >= 11)
            {
                // Masks six characters starting at index 3. For example, 12345678901 gives the
                // substring 456789, so the screen shows "+86 123******01".
                string sub = bindphone.Substring(3, 6);
                // Replace swaps every occurrence of that six-character substring for the mask, not
                // only the one at index 3.
                this.tvbindphone.Text = string.Format("+86 {0}", bindphone.Replace(sub, "******"));
            }
        }
        private void back_Click(object sender, EventArgs e)
        {
            this.XmFinish();
        }

        private void layoutmodifyphone_Click(object sender, EventArgs e)
        {
            // Request code 100 is the only code OnActivityResult acts on.
            this.StartActivityForResult(typeof(activity_modifyphonebind_first), 100);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results for any other request code are ignored and the screen stays open.
            if (requestCode != 100)
            {
                return;
            }
            // Any result for code 100, success or not, closes this screen; only Result.Ok passes
            // true to XmFinish.
            if (resultCode == Result.Ok)
            {
                this.XmFinish(true);
            }
            else
            {
                this.XmFinish();
            }
        }
    }
}
