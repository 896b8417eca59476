/*
 * Shows a fixed page of four rules by which the credit score rises, each with a highlighted key
 * phrase. OnCreate loads the layout, then InitView binds the four text views and the back button
 * and fills their texts. Only after that is the back handler attached, and tapping back finishes
 * the activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    /// <summary>
    /// A static page listing how the credit score rises; SingleTop keeps repeated opens from
    /// stacking copies.
    /// </summary>
    [Activity(Label = "activity_incress_credit", Theme = "@style/Theme.MyHoloLight", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_incress_credit : Activity
    {
        TextView tip1;
        TextView tip2;
        TextView tip3;
        TextView tip4;
        ImageButton back;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_incress_credit);
            // Must run before the Click subscription below, because back stays null until InitView
            // assigns it.
            InitView();
            back.Click += (sender, e) =>
            {
                Finish();
            };
        }

        void InitView()
        {
            // Each lookup returns null if the id is absent from this layout, and the SetText calls
            // below would then throw.
            tip1 = FindViewById<TextView>(Resource.Id.tip1);
            tip2 = FindViewById<TextView>(Resource.Id.tip2);
            tip3 = FindViewById<TextView>(Resource.Id.tip3);
            tip4 = FindViewById<TextView>(Resource.Id.tip4);
            back = FindViewById<ImageButton>(Resource.Id.back);

            // The green font tag marks the key phrase of each rule; FromHtml turns it into
            // coloured spans.
            string str1 = "保持活跃状态,<font color=\"#24c176\">连续5天登录小芒</font>,增加1分";
            string str2 = "<font color=\"#24c176\">申请实名认证,</font>实名认证审核通过的用户增加10分"; 
            string str3 = "<font color=\"#24c176\">接单帮助他人,</font>每周成功完成5单以上小芒,增加1分,完成10单以上增加2分,不累计.接5单以内,不增加信誉";
            string str4 = "<font color=\"#24c176\">发布小芒,</font>成功发布并完成一单小芒,无任何投诉纠纷,增加1分,每日最高增加2分信誉";

            // FromHtml parses the font tags into coloured spans, and Normal stores the result as
            // plain, non-editable text.
            tip1.SetText(Android.Text.Html.FromHtml(str1), TextView.BufferType.Normal);
            tip2.SetText(Android.Text.Html.FromHtml(str2), TextView.BufferType.Normal);
            tip3.SetText(Android.Text.Html.FromHtml(str3), TextView.BufferType.Normal);
            tip4.SetText(Android.Text.Html.FromHtml(str4), TextView.BufferType.Normal);
        }
    }
}
