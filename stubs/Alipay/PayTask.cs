// Stand-in for the Alipay mobile SDK (com.alipay.sdk.app.PayTask, Xamarin binding). No Alipay account or app is
// on this device: CheckAccountIfExist answers false and a payment comes back unpaid ("user cancelled", status
// 6001) in the SDK's result format, unless a test set NextResult. A paid order (9000) is reported to the backend
// (OBVONO_SERVER, Pay/Notify) by its out_trade_no, as Alipay's notification would.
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
                var payId = System.Text.RegularExpressions.Regex.Match(orderInfo ?? "", "out_trade_no=\"([^\"]*)\"").Groups[1].Value;
                var server = System.Environment.GetEnvironmentVariable("OBVONO_SERVER");
                if (result.Contains("resultStatus={9000}") && !string.IsNullOrEmpty(server))
                    using (var http = new System.Net.Http.HttpClient())
                        http.PostAsync(server.TrimEnd('/') + "/Pay/Notify", new System.Net.Http.StringContent("{\"payId\":\"" + payId + "\"}")).GetAwaiter().GetResult();
                return result;
            }
        }

        public bool CheckAccountIfExist()
        {
            return false;
        }
    }
}
