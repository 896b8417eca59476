/*
 * Runs a top-up flow: the user enters an amount, chooses Alipay or WeChat from a bottom popup, and
 * submits. The amount is validated in cents and sent to the user service on a pool thread, which
 * returns a PayKey. Alipay returns its result directly. WeChat only sends a request, and its
 * result arrives later as local message 10050 through ReceiveMsg. Both paths end in PayCallBack. A
 * success opens a result screen under request code 888, and when that screen returns this one
 * closes. A failure is retried once per channel, while a cancellation only re-enables the submit
 * button. Message 10001 closes the screen at any time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Tencent.MM.Sdk.Modelbase;
using Com.Tencent.MM.Sdk.Modelpay;
using Com.Tencent.MM.Sdk.Openapi;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.Shared.Messages;
using com.solredex.controls;
using Obvono.Enums;
namespace com.solredex
{
    [Activity(Label = "activity_recharge", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_recharge : ActivityBase, IMsgReceiver
    {
        /// <summary>
        /// Registration handle from LocalMsgCenter. OnDestroy uses it to stop receiving messages
        /// once the activity is gone.
        /// </summary>
        Guid regId;
        private IWXAPI _wxApi;
        /// <summary>
        /// Whether RegisterApp succeeded. WeixinPay retries registration when this is false, and
        /// OnDestroy unregisters only when it is true.
        /// </summary>
        bool regWx;
        /// <summary>
        /// Amount in cents, set by CheckInput and later put into the result screen's intent.
        /// </summary>
        int chargeAmount;
        private ImageButton back;
        private LinearLayout layoutpayway;
        private ImageView paywayimg;
        private TextView paywayname;

        private Button btnnext;
        private EditText etmoney;
        private PayType ctype;
        private PopupWindow paytype;
        private TextView tvwordcount;
        private LinearLayout layoutalipay;
        private LinearLayout layoutweichat;
        private ImageView ivchoose2;
        private ImageView ivchoose3;
        View parentView;
        LinearLayout layoutbottom;
        /// <summary>
        /// PayKey from the latest submission. It is kept so a failed payment can be retried with
        /// the same key instead of submitting again.
        /// </summary>
        string lastAliPayKey;
        /// <summary>
        /// 0 until the first failure of the current submission and 1 after it. This allows exactly
        /// one retry, and btnnext_Click resets it.
        /// </summary>
        int aliPayTryCount;
        string lastWeixnPayKey;
        int weixinPayTryCount;

        public activity_recharge()
        {
        }

        public activity_recharge(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The WeChat API is created and registered before any payment can start. Alipay is the
        /// default channel. The receiver is registered last and listens for messages 10001 and
        /// 10050.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_recharge);
            _wxApi = WXAPIFactory.CreateWXAPI(this, "YOUR_WECHAT_APP_ID");
            regWx = _wxApi.RegisterApp("YOUR_WECHAT_APP_ID");
            ctype = PayType.Alipay;
            InitView();
            RegEvents();
            // A null or empty Text is not parsed. A value that rounds to 0 cents clears the field,
            // which through TextChanged makes the submit button unclickable again.
            regId = LocalMsgCenter.Instance.RegistMsgReceiver(this, new int[] { 10001, 10050 });
        }

        void InitView()
        {
            back = FindViewById<ImageButton>(Resource.Id.back);
            layoutpayway = FindViewById<LinearLayout>(Resource.Id.charge_layout_payway);
            paywayimg = FindViewById<ImageView>(Resource.Id.charge_ivpayway);
            paywayname = FindViewById<TextView>(Resource.Id.charge_tvpayway);
            btnnext = FindViewById<Button>(Resource.Id.charge_submit);
            etmoney = FindViewById<EditText>(Resource.Id.charge_money);
            parentView = LayoutInflater.Inflate(Resource.Layout.activity_recharge, null);
        }
        void RegEvents()
        {
            back.Click += back_Click;
            etmoney.TextChanged += etmoney_TextChanged;
            etmoney.FocusChange += etmoney_FocusChange;
            layoutpayway.Click += layoutpayway_Click;
            btnnext.Click += btnnext_Click;

        }

        void etmoney_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
             if (!e.HasFocus)
             {
                 if (!string.IsNullOrEmpty(etmoney.Text))
                 {
                     // The amount is reformatted as a money string when the field loses focus. The
                     // text is scaled by 100 to cents first; for example, "12.3" becomes 1230
                     // before ToMoneyStr formats it.
                     int m = Convert.ToInt32(etmoney.Text.ToDecimal() * 100);
                     if (m != 0)
                     {
                         etmoney.Text = m.ToMoneyStr();
                     }
                     else
                         etmoney.Text = "";
                 }
             }
        }
        void layoutpayway_Click(object sender, EventArgs e)
        {
            ShowPayType();
        }

        /// <summary>
        /// The popup and its views are built only on the first call and reused after that, so the
        /// entry animation starts only that first time. On every call the check mark is set to
        /// match ctype before the popup is shown at the bottom.
        /// </summary>
        void ShowPayType()
        {
            if (paytype == null)
            {
                paytype = new PopupWindow();
                View v = LayoutInflater.Inflate(Resource.Layout.list_item_paytype, null);

                layoutalipay = v.FindViewById<LinearLayout>(Resource.Id.paymore_layout_alipay);
                layoutweichat = v.FindViewById<LinearLayout>(Resource.Id.paymore_layout_weixin);
                ivchoose2 = v.FindViewById<ImageView>(Resource.Id.paymore_ivchoose2);
                ivchoose3 = v.FindViewById<ImageView>(Resource.Id.paymore_ivchoose3);
                Button btnclose = v.FindViewById<Button>(Resource.Id.paymore_close);
                layoutbottom = (LinearLayout)v.FindViewById(Resource.Id.paymore_layout_bottom);
                TextView tvtop = v.FindViewById<TextView>(Resource.Id.paymore_layout_top);
                btnclose.Click += close_Click;
                layoutalipay.Click += layoutalipay_Click;
                layoutweichat.Click += layoutweichat_Click;
                // Match-parent size, a background drawable and outside touches set together allow
                // the popup to be dismissed by tapping outside it.
                paytype.SetWindowLayoutMode(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                paytype.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
                paytype.OutsideTouchable = true;
                paytype.ContentView = (v);
                layoutbottom.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.pay_dialog_enter));

            }
            switch (this.ctype)
            {
                case PayType.Alipay:
                    ivchoose2.Visibility = Android.Views.ViewStates.Visible;
                    ivchoose3.Visibility = Android.Views.ViewStates.Gone;
                    break;
                case PayType.Weixin:
                    ivchoose3.Visibility = Android.Views.ViewStates.Visible;
                    ivchoose2.Visibility = Android.Views.ViewStates.Gone;
                    break;
            }
            paytype.ShowAtLocation(parentView, GravityFlags.Bottom, 0, 0);
        }
        void close_Click(object sender, EventArgs e)
        {

            if (paytype != null)
                paytype.Dismiss();
        }

        /// <summary>
        /// Chooses Alipay, closes the popup and updates the channel icon and name on the main
        /// screen.
        /// </summary>
        void layoutalipay_Click(object sender, EventArgs e)
        {
            ctype = PayType.Alipay;
            this.paytype.Dismiss();
            paywayimg.SetImageResource(Resource.Drawable.icon_alipay_2);
            paywayname.Text = "支付宝";
        }

        void layoutweichat_Click(object sender, EventArgs e)
        {
            ctype = PayType.Weixin;
            this.paytype.Dismiss();
            paywayimg.SetImageResource(Resource.Drawable.icon_weixinpay_2);
            paywayname.Text = "微信";
        }
        /// <summary>
        /// The submit button is enabled only while the field has non-blank text. Range checks wait
        /// until CheckInput.
        /// </summary>
        void etmoney_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(etmoney.Text.Trim()))
            {
                btnnext.SetBackgroundResource(Resource.Xml.login_btn_selector);
                btnnext.Clickable = true;
            }
            else
            {
                btnnext.SetBackgroundResource(Resource.Drawable.btn_grey);
                btnnext.Clickable = false;
            }
        }
        void back_Click(object sender, EventArgs e)
        {
            XmFinish(false);
        }
        /// <summary>
        /// Converts the text to cents and accepts 200 to 20000 inclusive. For example, 2.00 becomes
        /// 200 and passes, 1.99 becomes 199 and is rejected, and 200.01 becomes 20001 and is
        /// rejected. It returns null when valid, otherwise the message to show.
        /// </summary>
        string CheckInput()
        {
            chargeAmount = Convert.ToInt32(etmoney.Text.ToDecimal() * 100);
            if (chargeAmount == 0)
                return "请输入正确的充值金额";
            else if (chargeAmount < 200)
                return "金额小于2元，程序员GG不让充";
            else if (chargeAmount > 20000)
                return "土豪，您充值的金额大于200元，小芒不敢收!";
            return null;
        }
        void btnnext_Click(object sender, EventArgs e)
        {
            // The keyboard is closed first. The button is made unclickable before the background
            // work starts, so a second tap cannot submit twice. It is re-enabled on failure,
            // cancellation or OnResume.
            CloseInputMethod(etmoney);
            string err=CheckInput();
            if (!string.IsNullOrEmpty(err))
            {
                Toast.MakeText(this, err, ToastLength.Short).Show();
                return;
            }
            ShowLoading("提交中...", false);
            btnnext.Clickable = false;
            Task.Run(() => {
                var serv=BusinessManager.UserServiceInstance();
                // Blocks on SubmitRecharge; this lambda runs on a pool thread. A successful result
                // carries the PayKey used by the chosen channel.
                var rst = serv.SubmitRecharge(ctype, chargeAmount).GetAwaiter().GetResult();
                if (rst.Successed)
                {
                    switch (ctype)
                    {
                        default:
                            return;
                        case PayType.Alipay:
                            XmRunOnUiThread(() =>
                            {
                                HideLoading();
                                ShowLoading("转到支付宝...", false);
                            });
                            // The key is stored and the retry count is reset for each new
                            // submission before the payment starts. Alipay and WeixinPay therefore
                            // start on this pool thread.
                            lastAliPayKey = rst.PayKey;
                            aliPayTryCount = 0;
                            Alipay();
                            break;
                        case PayType.Weixin:
                            XmRunOnUiThread(() =>
                            {
                                HideLoading();
                                ShowLoading("转到微信支付...", false);
                            });
                            lastWeixnPayKey = rst.PayKey;
                            weixinPayTryCount = 0;
                            WeixinPay();
                            break;
                    }
                }
                else {
                    this.XmRunOnUiThread(() => 
                    {
                        btnnext.Clickable = true;
                        this.HideLoading();
                        Toast.MakeText(this,rst.ErrorMessage,ToastLength.Short).Show();
                    });
                }
            });
        }

        /// <summary>
        /// XmAlipay.Pay returns a PayResult that goes straight to PayCallBack. A retry from there
        /// calls this method again with the same stored key.
        /// </summary>
        void Alipay()
        {
            PayResult pr= XmAlipay.Pay(this, lastAliPayKey);
            PayCallBack(pr);
        }

        /// <summary>
        /// If the earlier registration failed, it is attempted once more. If it still fails, the
        /// user is told and the button re-enabled. Otherwise the stored key is turned by ToObject
        /// into a PayReq, whose fields are copied into a new request with a fixed PackageValue. The
        /// request is sent, and its result comes back later as message 10050.
        /// </summary>
        void WeixinPay()
        {
            if (!regWx)
            {
                regWx = _wxApi.RegisterApp("YOUR_WECHAT_APP_ID");
            }
            if (!regWx)
            {
                this.XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                    btnnext.Clickable = true;
                    Toast.MakeText(this, "没登录微信，不能使用微信支付!",ToastLength.Short).Show();
                });
                return;
            }
            var key = lastWeixnPayKey;
            if (string.IsNullOrEmpty(key))
                return;
            var payParas = key.ToObject<Com.Tencent.MM.Sdk.Modelpay.PayReq>(true);
            var req = new Com.Tencent.MM.Sdk.Modelpay.PayReq();
            req.AppId=payParas.AppId;
            req.PartnerId=payParas.PartnerId;
            req.PrepayId=payParas.PrepayId;
            req.PackageValue="Sign=WXPay";
            req.NonceStr=payParas.NonceStr;
            req.TimeStamp=payParas.TimeStamp;
            req.Sign=payParas.Sign;
            _wxApi.SendReq(req);
        }
        /// <summary>
        /// Called from Alipay on a pool thread or from ReceiveMsg, so every UI change goes through
        /// XmRunOnUiThread. A success opens activity_withdrawals_ok with the channel and the amount
        /// in cents. A cancellation is never retried. A first failure retries the same channel with
        /// the same key, and a second failure shows the error text.
        /// </summary>
        void PayCallBack(PayResult payRst)
        {
            if (payRst.Sucess)
            {
                this.XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                    Intent intent = new Intent(this, typeof(activity_withdrawals_ok));
                    intent.PutExtra("show", 2);
                    intent.PutExtra("paytype", (int)this.ctype);
                    intent.PutExtra("amount", this.chargeAmount);
                    // Request code 888 is what OnActivityResult looks for to close this screen
                    // when the result screen returns.
                    this.StartActivityForResult(intent,888);
                });
            }
            else
            {
                if (payRst.IsCancel)
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        btnnext.Clickable = true;
                        Toast.MakeText(this, "付款已取消", ToastLength.Short).Show();
                    });
                    return;
                }
                if (payRst.IsAlipay)
                {
                    if (aliPayTryCount == 0)
                    {
                        aliPayTryCount = 1;
                        Alipay();
                    }
                    else {
                        this.XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                            btnnext.Clickable = true;
                            Toast.MakeText(this, "支付宝好像出问题了呢，请稍候再试" + payRst.ErrorMsg, ToastLength.Short).Show();
                        });
                    }
                    return;
                }
                if (payRst.IsWeiXin)
                {
                    if (weixinPayTryCount == 0)
                    {
                        weixinPayTryCount = 1;
                        WeixinPay();
                    }
                    else {
                        this.XmRunOnUiThread(() =>
                      {
                          this.HideLoading();
                          btnnext.Clickable = true;
                          Toast.MakeText(this, "微信好像出问题了呢，请稍候再试" + payRst.ErrorMsg, ToastLength.Short).Show();
                      });
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Message 10001 closes this screen. Message 10050 carries a PayResult in the LocalMessage
        /// data, which is passed to PayCallBack. Both cases return null.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {

            switch (msgIntent.Msg.MessageType)
            {

                case 10001:
                    this.XmRunOnUiThread(()=>{ XmFinish(false); });
                   break;
                case 10050:
                   var ls=msgIntent.Msg as LocalMessage;
                    var pr = ls.Data as PayResult;
                    PayCallBack(pr);
                    break;
            }
            return null;
        }

        public int Priority
        {
            get { return 10; }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any return from the result screen, whatever its resultCode, finishes this screen
            // with true.
            if(requestCode==888)
            {
                this.XmFinish(true);
            }
        }
        /// <summary>
        /// Releases, in order, the popup, the message registration and the WeChat registration
        /// before the base teardown. Each step runs only if that resource was actually set up.
        /// </summary>
        protected override void OnDestroy()
        {
            if (paytype != null)
            {
                paytype.Dismiss();
                paytype.Dispose();
            }
            if (regId != Guid.Empty)
            {
                LocalMsgCenter.Instance.RemoveReceiver(regId);
            }
            if (regWx)
            {
                _wxApi.UnregisterApp();
            }
            base.OnDestroy();
            System.GC.Collect();
        }

        /// <summary>
        /// On each return to the foreground the loading dialog is hidden and submitting is allowed
        /// again. This also covers coming back from the external payment apps.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            HideLoading();
            btnnext.Clickable = true;
        }
    }
}
