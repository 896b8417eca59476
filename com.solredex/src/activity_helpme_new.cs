/*
 * Builds a help task from the form, uploads its media, publishes it and then pays for it. OnCreate
 * wires the views, starts a GPS lookup and calls LoadConfig, which loads the balance and classes
 * and selects the first class so the time grid fills. btnpub_Click checks the input and builds a
 * HelpTaskAddInfo. On a worker thread it uploads the voice and photos, adds the task and stores
 * taskId and payKey. The balance path opens the room at once. The Alipay result is awaited, and
 * the WeChat result arrives later as message 10050 through ReceiveMsg. Both of those end in
 * PayCallBack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Com.Tencent.MM.Sdk.Modelpay;
using Com.Tencent.MM.Sdk.Openapi;
using com.solredex.controls;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Enums;
using Obvono.PlatformComponent;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.Shared.Messages;
using Obvono.TransModel;
using Xamarin.Media;

namespace com.solredex
{
    /// <summary>
    /// Publish a help task: text, a voice note (AudioRecorderButtonH), up to six photos, a class
    /// and its time limit from the task config, the reward and one or several helpers. The task is
    /// paid from the balance, by Alipay or by WeChat (as on the top-up screen); once paid its owner
    /// room opens.
    /// </summary>
    [Activity(Label = "activity_helpme_new", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_helpme_new : ActivityBaseRegClose, IMsgReceiver
    {
        const int MaxPhotos = 6;

        ImageButton back;
        EditText et_content, etreward;
        AudioRecorderButtonH btnrecorder;
        LinearLayout layout_sound;
        TextView tvsoundtimes, tvtype, tvaccountmoney;
        ImageView sounddelete, pphoto;
        GridView gvc, gv_imgs, gvtime;
        Switch switchnum;
        Button btnpub;
        ImageView ivchoose1, ivchoose2, ivchoose3;
        /// <summary>
        /// Balance payment is the default until a payment row is tapped.
        /// </summary>
        PayType ctype = PayType.ObvoNo;
        IWXAPI _wxApi;
        bool regWx;
        /// <summary>
        /// Set on the worker thread by a successful publish, then read by OpenRoom and WeixinPay.
        /// </summary>
        string taskId, payKey;

        List<HelpClassify> classifies = new List<HelpClassify>();
        /// <summary>
        /// -1 means no class chosen yet, and btnpub_Click refuses to publish while it stays so.
        /// </summary>
        int classifyIndex = -1;
        List<TaskTime> times = new List<TaskTime>();
        /// <summary>
        /// Index into times. It is reset to 0 on every class change.
        /// </summary>
        int timeIndex;
        List<FileAttribute> imgs = new List<FileAttribute>();
        task_item_adapter timeAdapter;
        taskimg_itemadapter imgAdapter;

        FileAttribute voiceFile;
        double voiceSeconds;
        /// <summary>
        /// Taken from the config and passed with the built task to AddHelpTaskCheck.
        /// </summary>
        int accountMoney;
        IGpsProvider gps;
        Location2D location;
        string address;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_helpme_new);
            back = FindViewById<ImageButton>(Resource.Id.back);
            et_content = FindViewById<EditText>(Resource.Id.et_content);
            etreward = FindViewById<EditText>(Resource.Id.etreward);
            btnrecorder = FindViewById<AudioRecorderButtonH>(Resource.Id.btnrecorder);
            layout_sound = FindViewById<LinearLayout>(Resource.Id.layout_sound);
            tvsoundtimes = FindViewById<TextView>(Resource.Id.tvsoundtimes);
            tvtype = FindViewById<TextView>(Resource.Id.tvtype);
            tvaccountmoney = FindViewById<TextView>(Resource.Id.tvaccountmoney);
            sounddelete = FindViewById<ImageView>(Resource.Id.sounddelete);
            pphoto = FindViewById<ImageView>(Resource.Id.pphoto);
            gvc = FindViewById<GridView>(Resource.Id.gvc);
            gv_imgs = FindViewById<GridView>(Resource.Id.gv_imgs);
            gvtime = FindViewById<GridView>(Resource.Id.gvtime);
            switchnum = FindViewById<Switch>(Resource.Id.switchnum);
            btnpub = FindViewById<Button>(Resource.Id.btnpub);
            ivchoose1 = FindViewById<ImageView>(Resource.Id.paymore_ivchoose1);
            ivchoose2 = FindViewById<ImageView>(Resource.Id.paymore_ivchoose2);
            ivchoose3 = FindViewById<ImageView>(Resource.Id.paymore_ivchoose3);
            _wxApi = WXAPIFactory.CreateWXAPI(this, "YOUR_WECHAT_APP_ID");
            // regWx records whether registration succeeded. It gates WeixinPay and the unregister
            // in OnDestroy.
            regWx = _wxApi.RegisterApp("YOUR_WECHAT_APP_ID");

            // Each adapter holds the same list instance the screen edits, so later code changes
            // these lists in place and calls NotifyDataSetChanged rather than replacing them.
            gvc.Adapter = new classifyAdapter(this, classifies);
            timeAdapter = new task_item_adapter(this, times);
            gvtime.Adapter = timeAdapter;
            imgAdapter = new taskimg_itemadapter(this, imgs);
            gv_imgs.Adapter = imgAdapter;
            layout_sound.Visibility = ViewStates.Gone;

            back.Click += (s, e) => XmFinish(false);
            gvc.ItemClick += (s, e) => SelectClassify(e.Position);
            gvtime.ItemClick += (s, e) =>
            {
                timeIndex = e.Position;
                timeAdapter.SetSelectedItem(e.Position);
            };
            pphoto.Click += pphoto_Click;
            sounddelete.Click += (s, e) =>
            {
                voiceFile = null;
                layout_sound.Visibility = ViewStates.Gone;
            };
            btnrecorder.RecordeCompleted += btnrecorder_RecordeCompleted;
            btnpub.Click += btnpub_Click;
            FindViewById<LinearLayout>(Resource.Id.paymore_layout_obvono).Click += (s, e) => SelectPayType(PayType.ObvoNo);
            FindViewById<LinearLayout>(Resource.Id.paymore_layout_alipay).Click += (s, e) => SelectPayType(PayType.Alipay);
            FindViewById<LinearLayout>(Resource.Id.paymore_layout_weixin).Click += (s, e) => SelectPayType(PayType.Weixin);

            gps = ComponentManager.CreateGpsProvier();
            gps.GetLocationCompleted += gps_GetLocationCompleted;
            // The fix arrives through gps_GetLocationCompleted. Until then, publishing falls back
            // to GetLastLocation.
            gps.GetLocation(true, true);
            LoadConfig();
        }

        async void LoadConfig()
        {
            // The config call is waited on synchronously on a pool thread so the UI thread is not
            // blocked. Execution resumes on the UI thread after the await.
            var cfg = await Task.Run(() => BusinessManager.HelpTaskServiceInstance().GetTaskConfig().GetAwaiter().GetResult());
            // The screen may have closed during the wait, so no views are touched once
            // _isDestroyed is set.
            if (_isDestroyed)
                return;
            if (cfg == null || !cfg.Successed)
            {
                // The server's message is shown through Html.FromHtml. The fixed text is used when
                // there is no result or no message.
                Toast.MakeText(this, Html.FromHtml(cfg == null || cfg.ErrorMessage == null ? "稍候重试" : cfg.ErrorMessage), ToastLength.Short).Show();
                return;
            }
            accountMoney = cfg.AccountMoney;
            tvaccountmoney.Text = accountMoney.ToMoneyStr();
            if (cfg.Tags != null)
            {
                classifies.AddRange(cfg.Tags);
            }
            ((classifyAdapter)gvc.Adapter).NotifyDataSetChanged();
            // Without classes, classifyIndex stays -1 and publishing is refused.
            if (classifies.Count > 0)
            {
                SelectClassify(0);
            }
        }

        /// <summary>
        /// A class brings its own time limits ("30m,2h,1d"); the first one is chosen.
        /// </summary>
        void SelectClassify(int index)
        {
            classifyIndex = index;
            tvtype.Text = classifies[index].Name;
            times.Clear();
            if (!string.IsNullOrEmpty(classifies[index].Times))
            {
                // Each piece of the class's Times string is kept raw as TimeConfig, which is what
                // is sent with the task, and shown as TagTimeStr's text.
                foreach (var t in HelpTaskService.SplitTagTimes(classifies[index].Times))
                {
                    times.Add(new TaskTime { TimeUnit = "限时", Time = HelpTaskService.TagTimeStr(t), TimeConfig = t });
                }
            }
            // The selection resets even when times is empty. In that case btnpub_Click sends a
            // null TaskTime.
            timeIndex = 0;
            timeAdapter.SetSelectedItem(0);
        }

        /// <summary>
        /// The tick follows the chosen payment method.
        /// </summary>
        void SelectPayType(PayType type)
        {
            ctype = type;
            ivchoose1.Visibility = type == PayType.ObvoNo ? ViewStates.Visible : ViewStates.Gone;
            ivchoose2.Visibility = type == PayType.Alipay ? ViewStates.Visible : ViewStates.Gone;
            ivchoose3.Visibility = type == PayType.Weixin ? ViewStates.Visible : ViewStates.Gone;
        }

        void gps_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            // A failed fix keeps the previous location and address.
            if (e.LocationedSucess)
            {
                location = e.LocationWs84;
                address = e.FullAddress;
            }
        }

        void btnrecorder_RecordeCompleted(object sender, HelpmeAudioEventArgs e)
        {
            // The fields are set wherever the event is raised; only the view updates go through
            // the UI thread.
            voiceFile = e.File;
            voiceSeconds = e.recorderseconds;
            XmRunOnUiThread(() =>
            {
                // The length is rounded for display, for example 4.6 seconds shows as 5''.
                tvsoundtimes.Text = Math.Round(voiceSeconds) + "''";
                layout_sound.Visibility = ViewStates.Visible;
            });
        }

        void pphoto_Click(object sender, EventArgs e)
        {
            if (imgs.Count >= MaxPhotos)
            {
                Toast.MakeText(this, "最多添加" + MaxPhotos + "张图片", ToastLength.Short).Show();
                return;
            }
            var picker = new MediaPicker(this);
            // The picked photo comes back through OnActivityResult under ChoosePic_REQUEST.
            StartActivityForResult(picker.GetPickPhotoUI(), ChoosePic_REQUEST);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other requests and cancelled picks are ignored.
            if (requestCode != ChoosePic_REQUEST || resultCode != Result.Ok)
                return;
            // Reading and converting the image run off the UI thread. Only the add to imgs returns
            // to it, so the list and its adapter change only there.
            Task.Run(() =>
            {
                string path = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult().Path;
                var imgatt = ComponentManager.MediaResProvider().CreatePic();
                // The cache folder is created if missing, before the JPEG is written into it.
                string dictName = System.IO.Path.GetDirectoryName(imgatt.LocalCachePath);
                if (!System.IO.Directory.Exists(dictName))
                {
                    System.IO.Directory.CreateDirectory(dictName);
                }
                // A failed conversion adds nothing and shows nothing. A converted photo is only
                // cached locally here; the upload happens when publishing.
                if (XmImageLoader.XmInstance.ImageConvertToJpg(path, imgatt.LocalCachePath, 960, false))
                {
                    XmRunOnUiThread(() =>
                    {
                        imgs.Add(imgatt);
                        imgAdapter.NotifyDataSetChanged();
                    });
                }
            });
        }

        async void btnpub_Click(object sender, EventArgs e)
        {
            if (classifyIndex < 0)
            {
                Toast.MakeText(this, "请选择求助的分类", ToastLength.Short).Show();
                return;
            }
            var info = new HelpTaskAddInfo();
            info.Description = new List<HelpSegment>();
            // Segments go in a fixed order: text, then the voice note, then the photos in the
            // order they were added.
            string text = et_content.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                info.Description.Add(new HelpSegment { SegType = HelpSegment.Text, Content = text });
            }
            // The voice file and the photo list are copied to locals. The upload on the worker
            // thread then covers exactly what the description lists, even if the user deletes the
            // voice or adds a photo meanwhile.
            var voice = voiceFile;
            if (voice != null)
            {
                // Memo carries the voice length in seconds, as the task lists show it.
                info.Description.Add(new HelpSegment { SegType = HelpSegment.Voice, Content = voice.RemoteRelativeUrl, Memo = Math.Round(voiceSeconds).ToString() });
            }
            var photos = new List<FileAttribute>(imgs);
            foreach (var img in photos)
            {
                // RemoteRelativeUrl is read before PutFile runs. The task is only added after
                // every one of these files uploads.
                info.Description.Add(new HelpSegment { SegType = HelpSegment.Picture, Content = img.RemoteRelativeUrl });
            }
            info.ClassifyStr = classifies[classifyIndex].Name;
            // Null when the chosen class has no time limits.
            info.TaskTime = times.Count > 0 ? times[timeIndex].TimeConfig : null;
            // The reward text is read as yuan and stored in cents, truncated: "12.5" gives 1250
            // and "12.345" gives 1234.
            info.Amount = (int)(etreward.Text.ToDecimal() * 100);
            info.HelperNum = switchnum.Checked ? HelperNum.Multi : HelperNum.Single;
            info.PayType = ctype;
            info.Location = location ?? gps.GetLastLocation();
            // The task is marked at the publisher's own position.
            info.TaskMarkLocation = info.Location;
            info.TaskLocationText = address;
            if (info.Amount <= 0)
            {
                Toast.MakeText(this, "请输入悬赏金额", ToastLength.Short).Show();
                return;
            }
            if (info.Location == null)
            {
                Toast.MakeText(this, "定位失败", ToastLength.Short).Show();
                return;
            }
            var service = BusinessManager.HelpTaskServiceInstance();
            // Null means the task passes the check; otherwise the message is shown and nothing is
            // sent.
            string check = service.AddHelpTaskCheck(info, accountMoney);
            if (check != null)
            {
                Toast.MakeText(this, check, ToastLength.Short).Show();
                return;
            }

            ShowLoading("发布中", false);
            // The voice uploads first, then each photo. The first failed upload returns its
            // message and stops, so no task is added. A null result means the task was added.
            string error = await Task.Run(() =>
            {
                var media = ComponentManager.MediaResProvider();
                if (voice != null)
                {
                    var up = media.PutFile(voice).GetAwaiter().GetResult();
                    if (!up.Sucessed)
                        return up.ErrorMessage ?? "语音上传失败";
                }
                foreach (var img in photos)
                {
                    var up = media.PutFile(img).GetAwaiter().GetResult();
                    if (!up.Sucessed)
                        return up.ErrorMessage ?? "图片上传失败";
                }
                var rst = service.AddHelpTask(info).GetAwaiter().GetResult();
                if (rst == null || !rst.Successed)
                    return rst == null || rst.ErrorMessage == null ? "发布失败" : rst.ErrorMessage;
                taskId = rst.TaskId;
                payKey = rst.PayKey;
                // AddHelpTaskSucess runs on the worker thread before any payment starts.
                service.AddHelpTaskSucess(taskId, info);
                return null;
            });
            HideLoading();
            if (error != null)
            {
                Toast.MakeText(this, Html.FromHtml(error), ToastLength.Short).Show();
                return;
            }
            if (info.PayType == PayType.Alipay)
            {
                ShowLoading("转到支付宝...", false);
                // The Alipay call blocks on a pool thread, and its result goes to PayCallBack,
                // which moves to the UI thread.
                PayCallBack(await Task.Run(() => XmAlipay.Pay(this, payKey)));
                return;
            }
            if (info.PayType == PayType.Weixin)
            {
                ShowLoading("转到微信支付...", false);
                // The loading view stays up until the 10050 message reaches PayCallBack.
                WeixinPay();
                return;
            }
            // On the balance path the room opens right away.
            OpenRoom();
        }

        void OpenRoom()
        {
            var intent = new Intent(this, typeof(activity_room));
            // The new task's id is passed under the key "taskid".
            intent.PutExtra("taskid", taskId);
            StartActivity(intent);
            XmFinish(true);
        }

        /// <summary>
        /// As on the top-up screen: the PayKey holds WeChat's PayReq, and the answer comes back as
        /// message 10050 (WXPayEntryActivity).
        /// </summary>
        void WeixinPay()
        {
            if (!regWx)
            {
                HideLoading();
                Toast.MakeText(this, "没登录微信，不能使用微信支付!", ToastLength.Short).Show();
                return;
            }
            // payKey is parsed as a PayReq, and a new request is built from its fields with
            // PackageValue fixed to "Sign=WXPay".
            var payParas = payKey.ToObject<PayReq>(true);
            _wxApi.SendReq(new PayReq { AppId = payParas.AppId, PartnerId = payParas.PartnerId, PrepayId = payParas.PrepayId, PackageValue = "Sign=WXPay", NonceStr = payParas.NonceStr, TimeStamp = payParas.TimeStamp, Sign = payParas.Sign });
        }

        /// <summary>
        /// Paid: the room opens as on the balance path. Unpaid or cancelled: the task stays unpaid.
        /// </summary>
        void PayCallBack(PayResult payRst)
        {
            XmRunOnUiThread(() =>
            {
                HideLoading();
                if (payRst.Sucess)
                    OpenRoom();
                else
                    Toast.MakeText(this, payRst.IsCancel ? "付款已取消" : (payRst.IsAlipay ? "支付宝" : "微信") + "好像出问题了呢，请稍候再试" + payRst.ErrorMsg, ToastLength.Short).Show();
            });
        }

        protected override int[] RegMessageTypes()
        {
            // 10001 is the forced-logout alert and 10050 is the payment result.
            return new int[] { 10001, 10050 };
        }

        /// <summary>
        /// 10050 carries WeChat's PayResult; 10001 still closes the screen.
        /// </summary>
        public new async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            // Because the class lists IMsgReceiver itself, calls through that interface reach this
            // method rather than the hidden base one. 10050 is routed to PayCallBack first, and
            // every message then still goes to the base.
            if (msgIntent.Msg.MessageType == 10050)
                PayCallBack((msgIntent.Msg as LocalMessage).Data as PayResult);
            return await base.ReceiveMsg(msgIntent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The app is unregistered only if it was registered.
            if (regWx)
                _wxApi.UnregisterApp();
            // Detached so a late GPS result does not reach a destroyed screen.
            gps.GetLocationCompleted -= gps_GetLocationCompleted;
            // Stops any recording still running when the screen closes.
            btnrecorder.StopRecord();
        }
    }
}
