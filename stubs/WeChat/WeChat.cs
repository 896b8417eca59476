// Stand-in for the WeChat open SDK (com.tencent.mm.sdk, Xamarin binding): app registration, sharing and payment.
// No WeChat app is on this device: a share is not sent (SendReq answers false); a payment comes back unpaid
// (user cancelled) to the app's wxapi.WXPayEntryActivity, as WeChat returns it, unless a test set NextPayResult.
// A paid order (ErrOk) is reported to the backend (OBVONO_SERVER, Pay/Notify) by its PrepayId, as WeChat's
// notification would.
using System;
using Android.Content;
using Android.Graphics;
using Com.Tencent.MM.Sdk.Constants;
using Com.Tencent.MM.Sdk.Modelbase;
using Com.Tencent.MM.Sdk.Modelmsg;
using Com.Tencent.MM.Sdk.Modelpay;

namespace Com.Tencent.MM.Sdk.Constants
{
    /// <summary>
    /// a
    /// </summary>
    public enum WXErrCode
    {
        ErrOk = 0,
        ErrUserCancel = -2,
    }
}

namespace Com.Tencent.MM.Sdk.Modelbase
{
    public abstract class BaseReq : Java.Lang.Object
    {
        public string Transaction { get; set; }
    }

    public abstract class BaseResp : Java.Lang.Object
    {
        public int Err_Code { get; set; }
        public string ErrStr { get; set; }
        public string Transaction { get; set; }
    }
}

namespace Com.Tencent.MM.Sdk.Modelpay
{
    public class PayReq : BaseReq
    {
        public string AppId { get; set; }
        public string PartnerId { get; set; }
        public string PrepayId { get; set; }
        public string PackageValue { get; set; }
        public string NonceStr { get; set; }
        public string TimeStamp { get; set; }
        public string Sign { get; set; }
    }

    public class PayResp : BaseResp
    {
        public string PrepayId { get; set; }
    }
}

namespace Com.Tencent.MM.Sdk.Modelmsg
{
    public class SendMessageToWX
    {
        public class Req : BaseReq
        {
            public WXMediaMessage Message { get; set; }
            public int Scene { get; set; }
        }
    }

    public class WXMediaMessage : Java.Lang.Object
    {
        public interface IMediaObject { }

        public WXMediaMessage(IMediaObject mediaObject) { MediaObject = mediaObject; }

        public IMediaObject MediaObject { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Bitmap ThumbImage { get; private set; }

        public void SetThumbImage(Bitmap thumb) { ThumbImage = thumb; }
    }

    public class WXWebpageObject : Java.Lang.Object, WXMediaMessage.IMediaObject
    {
        public string WebpageUrl { get; set; }
    }

    public class WXImageObject : Java.Lang.Object, WXMediaMessage.IMediaObject
    {
        public WXImageObject(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}

namespace Com.Tencent.MM.Sdk.Openapi
{
    public interface IWXAPIEventHandler
    {
        void OnReq(BaseReq p0);
        void OnResp(BaseResp p0);
    }

    public interface IWXAPI
    {
        bool RegisterApp(string appId);
        void UnregisterApp();
        bool SendReq(BaseReq req);
        bool HandleIntent(Intent intent, IWXAPIEventHandler handler);
    }

    public static class WXAPIFactory
    {
        /// <summary>Test-only: the answer the next payment gets (then back to unpaid). Unset: the user cancelled.</summary>
        public static WXErrCode? NextPayResult { get; set; }

        public static IWXAPI CreateWXAPI(Context context, string appId)
        {
            return CreateWXAPI(context, appId, false);
        }

        /// <summary>
        /// checkSignature is ignored here and every call gets a WXApi; in the WeChat SDK it decides
        /// whether the installed WeChat app's signature is checked.
        /// </summary>
        public static IWXAPI CreateWXAPI(Context context, string appId, bool checkSignature)
        {
            return new WXApi(context, appId);
        }

        internal static WXErrCode TakePayResult()
        {
            var result = NextPayResult ?? WXErrCode.ErrUserCancel;
            NextPayResult = null;
            return result;
        }
    }

    class WXApi : IWXAPI
    {
        const string ErrCodeKey = "_wxapi_baseresp_errcode", ErrStrKey = "_wxapi_baseresp_errstr",
            TransactionKey = "_wxapi_baseresp_transaction", PrepayIdKey = "_wxapi_payresp_prepayid";
        readonly Context context;
        string registeredAppId;

        public WXApi(Context context, string appId)
        {
            this.context = context;
            registeredAppId = appId;
        }

        public bool RegisterApp(string appId)
        {
            registeredAppId = appId;
            return true;
        }

        public void UnregisterApp() { registeredAppId = null; }

        public bool SendReq(BaseReq req)
        {
            var pay = req as PayReq;
            if (pay == null || registeredAppId == null)
                return false;
            var code = WXAPIFactory.TakePayResult();
            var server = System.Environment.GetEnvironmentVariable("OBVONO_SERVER");
            if (code == WXErrCode.ErrOk && !string.IsNullOrEmpty(server))
                using (var http = new System.Net.Http.HttpClient())
                    http.PostAsync(server.TrimEnd('/') + "/Pay/Notify", new System.Net.Http.StringContent("{\"payId\":\"" + pay.PrepayId + "\"}")).GetAwaiter().GetResult();
            var intent = new Intent();
            intent.SetClassName(context, context.PackageName + ".wxapi.WXPayEntryActivity");
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra(ErrCodeKey, (int)code);
            intent.PutExtra(TransactionKey, pay.Transaction);
            intent.PutExtra(PrepayIdKey, pay.PrepayId);
            context.StartActivity(intent);
            return true;
        }

        /// <summary>
        /// Every intent carrying the error-code extra comes back as a PayResp and OnReq is never
        /// called, whereas the SDK also delivers share responses and requests sent from WeChat.
        /// </summary>
        public bool HandleIntent(Intent intent, IWXAPIEventHandler handler)
        {
            if (intent == null || !intent.HasExtra(ErrCodeKey))
                return false;
            handler.OnResp(new PayResp
            {
                Err_Code = intent.GetIntExtra(ErrCodeKey, 0),
                ErrStr = intent.GetStringExtra(ErrStrKey),
                Transaction = intent.GetStringExtra(TransactionKey),
                PrepayId = intent.GetStringExtra(PrepayIdKey),
            });
            return true;
        }
    }
}
