/*
 * Shows a fixed page of the rules by which the credit score falls. OnCreate loads the layout, and
 * InitView binds three text views and the back button and fills each with HTML-styled text. The
 * back button is then wired to close the activity.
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
    /// A static page listing how the credit score falls.
    /// </summary>
    [Activity(Label = "activity_reduce_credit", Theme = "@style/Theme.MyHoloLight", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_reduce_credit : Activity
    {
        TextView tip1;
        TextView tip2;
        TextView tip3;
        TextView tip4;
        ImageButton back;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_reduce_credit);
            // Has to come before the Click handler is attached, since back is only assigned inside
            // InitView.
            InitView();
            back.Click += (sender, e) =>
            {
                // Finish closes only this page and returns to the previous screen in the back
                // stack.
                Finish();
            };
        }

        void InitView()
        {
            // This layout's tip1 is not bound here; only tips two to four get text.
            tip2 = FindViewById<TextView>(Resource.Id.tip2);
            tip3 = FindViewById<TextView>(Resource.Id.tip3);
            tip4 = FindViewById<TextView>(Resource.Id.tip4);
            back = FindViewById<ImageButton>(Resource.Id.back);

            string str2 = "接单并参与其他人发布的小芒,<font color=\"#24c176\">强行退出</font>房间扣1分,<font color=\"#24c176\">被房主强行踢出</font>扣1分";
            string str3 = "<font color=\"#24c176\">取消小芒,</font>每日主动取消或超时自动取消房间,超过用户等级发布限制的60%,扣1分";
            string str4 = "<font color=\"#24c176\">被其他用户举报或者投诉</font>,如情况属实,由小芒纠纷处理专员视情节严重情况扣减信誉";

            // Each string is parsed by FromHtml so the font tags become green colour spans around
            // the key phrases.
            tip2.SetText(Android.Text.Html.FromHtml(str2), TextView.BufferType.Normal);
            tip3.SetText(Android.Text.Html.FromHtml(str3), TextView.BufferType.Normal);
            tip4.SetText(Android.Text.Html.FromHtml(str4), TextView.BufferType.Normal);
        }
    }
}
