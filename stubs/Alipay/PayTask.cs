// Stand-in for the Alipay mobile SDK (com.alipay.sdk.app.PayTask, Xamarin binding). No Alipay account or app is
// on this device: CheckAccountIfExist answers false and a payment comes back unpaid ("user cancelled", status
// 6001) in the SDK's result format, unless a test set NextResult.
using Android.App;

namespace Com.Alipay.Sdk.App
{
    public class PayTask : Java.Lang.Object
    {
        const string UserCancelled = "resultStatus={6001};memo={用户中途取消};result={}";

        /// <summary>Test-only: the result string the next payment returns (then back to unpaid).</summary>
        public static string NextResult { get; set; }

        static readonly object gate = new object();
        readonly Activity activity;

        public PayTask(Activity activity)
        {
            this.activity = activity;
        }

        public string Pay(string orderInfo)
        {
            lock (gate)
            {
                var result = NextResult ?? UserCancelled;
                NextResult = null;
                return result;
            }
        }

        public bool CheckAccountIfExist()
        {
            return false;
        }
    }
}
