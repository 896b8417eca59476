/*
 * Runs an Alipay payment through the SDK's PayTask and turns its text result into a PayResult. Pay
 * waits for the SDK call to return, splits the result on ';' and uses GetValue to pull
 * resultStatus and memo out of their key={...} fields. It then maps the status to success, cancel
 * or failure.
 */
using System;
using Android.App;

namespace com.solredex.controls
{
    using Com.Alipay.Sdk.App;
    public class XmAlipay
    {
        public static bool CheckAccountIfExist(Activity contxt)
        {
            var alipay = new PayTask(contxt);
            return alipay.CheckAccountIfExist();
        }

        public static PayResult Pay(Activity contxt, string payKey)
        {
            PayResult pr = new PayResult();
            pr.IsAlipay = true;
            var alipay = new PayTask(contxt);
            var result = alipay.Pay(payKey);
            string status = "";
            string msg = "";
            string[] resultParams = result.Split(';');
            foreach (var param in resultParams)
            {
                if (param.StartsWith("resultStatus"))
                {
                    status = GetValue(param, "resultStatus");
                }
                if (param.StartsWith("result"))
                {
                    var strRet = GetValue(param, "result");
                }
                if (param.StartsWith("memo"))
                {
                    msg = GetValue(param, "memo");
                }
            }
            // Status 9000 counts as success and 6001 as a user cancel. Any other status, including
            // none found, is a failure that carries the memo text.
            if (status == "9000")
            {
                pr.Sucess = true;
                pr.IsCancel = false;
            }
            else if (status == "6001")
            {
                pr.Sucess = false;
                pr.IsCancel = true;
                pr.ErrorMsg = msg;
            }
            else
            {
                pr.Sucess = false;
                pr.IsCancel = false;
                pr.ErrorMsg = msg;
            }
            return pr;

        }

        private static string GetValue(string content, string key)
        {
            string prefix = key + "={";
            // This expects the field to begin with the prefix. For memo={ok}, the length is 9 and
            // the prefix length is 6, so len = 9 - 6 - 1 = 2 and Substring(6, 2) yields ok without
            // the closing brace.
            var len = content.Length - prefix.Length - 1;
            return content.Substring(content.IndexOf(prefix) + prefix.Length, len);
        }
    }
}
