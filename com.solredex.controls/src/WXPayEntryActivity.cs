/*
 * Receives the payment callback that the WeChat SDK delivers through an intent, turns its error
 * code into a PayResult, and sends it as local message 10050 before the activity closes. OnCreate
 * and OnNewIntent both hand the current intent to the SDK, which then calls OnResp or OnReq on
 * this activity. Because the launch mode is SingleTask, a repeat launch arrives through
 * OnNewIntent instead of creating a new instance.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;

namespace com.solredex.controls
{
    using Com.Tencent.MM.Sdk.Modelbase;
    using Com.Tencent.MM.Sdk.Openapi;
    using Com.Tencent.MM.Sdk.Constants;
    using Obvono.Messages;
    using Obvono.Shared.Messages;
    using System.Threading.Tasks;
    using Obvono.AndroidDriver;

    [Activity(Name = "com.solredex.androidmain.wxapi.WXPayEntryActivity", Exported = true, LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { "android.intent.action.VIEW" }, DataScheme = "YOUR_WECHAT_APP_ID", Categories = new[] { "android.intent.category.DEFAULT" })]
    public class WXPayEntryActivity : Android.App.Activity, IWXAPIEventHandler
    {
        IWXAPI _wxApi;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _wxApi = WXAPIFactory.CreateWXAPI(this, "YOUR_WECHAT_APP_ID", false);
            _wxApi.HandleIntent(Intent, this);
        }
        #region IWXAPIEventHandler impl
        public void OnReq(BaseReq p0)
        {
            this.Finish();
        }

        public void OnResp(BaseResp p0)
        {
            PayResult pResult = new PayResult();
            pResult.IsWeiXin = true;
            if (p0.Err_Code == (int)WXErrCode.ErrOk)
            {
                pResult.Sucess = true;
                pResult.IsCancel = false;
            }
            else if (p0.Err_Code == (int)WXErrCode.ErrUserCancel)
            {
                pResult.Sucess = false;
                pResult.IsCancel = true;
                pResult.ErrorMsg = p0.ErrStr;
            }
            else
            {
                pResult.Sucess = false;
                pResult.ErrorMsg = p0.ErrStr;
            }
            // The message is sent from a thread-pool task that is not awaited, so Finish runs
            // without waiting for message handlers.
            Task.Run(() =>
            {
                LocalMsgCenter.Instance.SendMsg(new LocalMessage(10050, pResult));
            });

            this.Finish();
        }
        #endregion

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Intent is replaced so that later reads of this.Intent see the newest callback rather
            // than the one the activity was created with.
            this.Intent = intent;
            this._wxApi.HandleIntent(intent, this);
        }
    }
}
