/*
 * PayResult holds the outcome of a payment that the WeChat entry activity and XmAlipay fill in.
 * EventCountDownTimer wraps Android's CountDownTimer so that ticks and the finish reach callers as
 * .NET events.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Runtime;

namespace com.solredex.controls
{
    public class PayResult
    {
        public bool IsWeiXin { set; get; }
        public bool IsAlipay { set; get; }
        public bool Sucess { set; get; }
        public bool IsCancel { set; get; }
        public string ErrorMsg { set; get; }
    }

    public class EventCountDownTimer : CountDownTimer
    {
        public EventCountDownTimer(long millisInFuture, long countDownInterval): base(millisInFuture, countDownInterval)
        {
        }
        public event EventHandler OnFinished;
        public event EventHandler<long> OnTicked;

        public override void OnFinish()
        {
            // OnFinished is raised with null event args, while OnTicked carries the milliseconds
            // still left.
            if (this.OnFinished != null)
                this.OnFinished(this, null);
        }

        public override void OnTick(long millisUntilFinished)
        {
            if (this.OnTicked != null)
                this.OnTicked(this, millisUntilFinished);
        }
    }
}
