/*
 * Counts down on a text view: each tick shows the whole seconds left and makes the view
 * unclickable, and when the time runs out a retry prompt is shown.
 */
using Android.OS;
using Android.Widget;

namespace com.solredex
{

    public class TimeCalue : CountDownTimer
    {
        private TextView voicetime;
        public override void OnFinish()
        {
            voicetime.Text = "点击屏幕重新说";
        }

        public override void OnTick(long millisUntilFinished)
        {
            voicetime.Clickable = false;
            // Integer division drops the fraction, so 4500 ms left shows 4.
            voicetime.Text = millisUntilFinished / 1000 + "秒";
        }

        public TimeCalue(TextView voicetime, long millisInFuture, long countDownInterval)
            : base(millisInFuture, countDownInterval)
        {
            this.voicetime = voicetime;
        }




    }
}
