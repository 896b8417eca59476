/*
 * Shows the settlement of a finished task. OnCreate loads the layout, binds the views and wires
 * the click handlers. FinishTaskResult then fetches the finish message for the "taskid" extra on a
 * background thread and fills the header, totals and per-user payout list on the UI thread. The
 * share button opens a bottom popup whose two choices send a screenshot of this screen to WeChat,
 * either to a chat or to the timeline. The WeChat API object is created when the popup is first
 * built, its registration is tried on the first share and kept in regWx, and OnDestroy unregisters
 * it.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using Com.Tencent.MM.Sdk.Modelbase;
using Com.Tencent.MM.Sdk.Modelmsg;
using Com.Tencent.MM.Sdk.Openapi;
using Java.IO;
using Platform = Obvono.AndroidDriver.ComponentManager;
using System.Linq;
using Obvono.AndroidDriver;
using Obvono.PlatformComponent;
using Obvono.Shared;
using Obvono.Shared.Business;
using ObvoNo.Messages;
using System;
namespace com.solredex {
    /// <summary>
    /// Portrait-only screen. The two constructors let it be created normally or wrapped around an
    /// existing Java handle.
    /// </summary>
    [Activity (Label = "activity_payment_share", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_payment_share : ActivityBaseRegClose
    {
        ImageButton back;
        ImageButton share;
        ImageView headimg;
        TextView tvallmoney;
        TextView tvRoomName;
        TextView tvtasktime;
        TextView tvusercount;
        TextView tvservicemoney;
        TextView tvserviceexplain;
        /// <summary>
        /// Per-user payout rows, rebuilt from the finish message and handed to the list adapter.
        /// </summary>
        List<LTaskUser> list;
        payment_item_adapter da;
        ListView lvuserlist;
        /// <summary>
        /// Display density, used to convert the 80 dp avatar size to pixels.
        /// </summary>
        float scale;
        DisplayImageOptions option;
        int headwidth;
        /// <summary>
        /// Id of the task's initiator taken from the finish message. It stays 0 until
        /// FinishTaskResult has loaded it.
        /// </summary>
        long roomerid;
        /// <summary>
        /// Created in ShowPopShare when the popup is first built, so the share methods can only run
        /// after that.
        /// </summary>
        IWXAPI _api;
        /// <summary>
        /// True once RegisterApp has succeeded. A failed attempt is retried on the next share, and
        /// OnDestroy unregisters only when this is set.
        /// </summary>
        private bool regWx;

        private LinearLayout layoutbottom;
        /// <summary>
        /// Built once on first use and reused. Later openings only replay the slide-in animation
        /// and show it again.
        /// </summary>
        private PopupWindow popshare;
        private LinearLayout layoutfriend;
        private LinearLayout layoutfriendcircle;
        private Button close; 

        public activity_payment_share()
        {
        }

        public activity_payment_share(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate (Bundle bundle)
        {
			base.OnCreate (bundle);
            SetContentView(Resource.Layout.activity_payment_share);
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;
            // The 80 dp avatar is converted to pixels, and half of it is passed to the image
            // option; for example, 160 px at density 2 gives 80.
            headwidth = DisplayUtil.dip2px(80, scale);
		    option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.defaultuser, headwidth / 2);

            // Views must be bound before RegEvents attaches handlers and before FinishTaskResult
            // writes to them.
            InitView();
            RegEvents();
            FinishTaskResult();
        }




        private void InitView()
        {
            tvRoomName = FindViewById<TextView>(Resource.Id.tvRoomName);
            back = FindViewById<ImageButton>(Resource.Id.back);
            share = FindViewById<ImageButton>(Resource.Id.share);
            headimg = FindViewById<ImageView>(Resource.Id.imgheadimg);
            tvallmoney = FindViewById<TextView>(Resource.Id.textallmoney);
            tvtasktime = FindViewById<TextView>(Resource.Id.texttasktime);
            tvusercount = FindViewById<TextView>(Resource.Id.textusercount);
            tvservicemoney = FindViewById<TextView>(Resource.Id.textservicemoney);
            tvserviceexplain = FindViewById<TextView>(Resource.Id.textserviceexplain);
            lvuserlist = FindViewById<ListView>(Resource.Id.paymentlistview);

        }

        private void ShowPopShare()
        {
            if (popshare == null)
            {
                _api = WXAPIFactory.CreateWXAPI(this.ApplicationContext,"YOUR_WECHAT_APP_ID", true);
                popshare = new PopupWindow(this);
                View view = LayoutInflater.Inflate(Resource.Layout.layout_popupwindow_labeldetail_shareview, null);
                layoutbottom = (LinearLayout)view.FindViewById(Resource.Id.ll_popup_bottom);

                // Full width and content height, so the popup spans the bottom of the screen.
                popshare.SetWindowLayoutMode(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // Setting a background drawable lets the popup be dismissed by touches outside it,
                // together with the two flags below.
                popshare.SetBackgroundDrawable(new BitmapDrawable());
                popshare.Focusable = true;
                popshare.OutsideTouchable = true;
                popshare.ContentView = view;

                RelativeLayout parent = (RelativeLayout)view.FindViewById(Resource.Id.parent);

                layoutfriend = view.FindViewById<LinearLayout>(Resource.Id.layoutfriend);
                layoutfriendcircle = view.FindViewById<LinearLayout>(Resource.Id.layoutfriendcircle);
                close = view.FindViewById<Button>(Resource.Id.close);

                layoutfriend.Click += layoutfriend_Click;
                layoutfriendcircle.Click += layoutfriendcircle_Click;
                close.Click += close_Click;
                // Tapping the popup's root area closes it, just like the close button does.
                parent.Click += parent_Click;
            }
            // Replayed on every opening, including the first, so the sheet slides up from the
            // bottom each time.
            layoutbottom.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.push_bottom_in_2));
            // This freshly inflated layout is used only as the anchor for showing the popup at the
            // bottom of the screen.
            View rootView = LayoutInflater.Inflate(Resource.Layout.activity_payment_share, null); 
            popshare.ShowAtLocation(rootView, GravityFlags.Bottom, 0, 0);
        }

        private void parent_Click(object sender, EventArgs e)
        {
            popshare.Dismiss();
        }

        private void close_Click(object sender, EventArgs e)
        {
            popshare.Dismiss();
        }

        private void layoutfriendcircle_Click(object sender, EventArgs e)
        {
            popshare.Dismiss();
            // In the WeChat SDK, scene 1 is the timeline; scene 0 below is a chat with a friend.
            ShareToFriend(1);
        }

        private void layoutfriend_Click(object sender, EventArgs e)
        {
            popshare.Dismiss();
            ShareToFriend(0);
        }


        private void RegEvents()
        {
            back.Click += (object sender, EventArgs param1) =>
            {
                // Closes the screen through the base class's finish helper.
                this.XmFinish(false, null);
            };


            share.Click += (object sender, EventArgs param1) =>
            {
                ShowPopShare();
            };

            lvuserlist.ItemClick += lvuserlist_ItemClick;
            tvserviceexplain.Click += tvserviceexplain_Click;
            headimg.Click += headimg_Click;

        }
        private void headimg_Click(object sender, EventArgs e)
        {
            Bundle extra = new Bundle();
            // Both profile screens receive the user id under "obvonoid".
            extra.PutLong("obvonoid", roomerid);
            Intent _i;
            // Compares the logged-in user's id with the initiator's id. The stored id defaults to
            // 0 when absent. A match opens the user's own profile, otherwise the other user's page
            // opens.
            long loginid = Platform.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L);
            if (loginid == roomerid)
            {
                _i = new Intent(this, typeof(activity_profile));
                _i.PutExtras(extra);
                this.StartActivity(_i);
            }
            else
            {
                _i = new Intent(this, typeof(look_other_info));
                _i.PutExtras(extra);
                this.StartActivity(_i);
            }
           

        }
        private void tvserviceexplain_Click(object sender, EventArgs e)
        {
            // Opens the in-app browser on the service-fee explanation page with a fixed title.
            Intent position = new Intent(this, typeof(activity_browser));
            position.PutExtra("title","服务费说明");
            position.PutExtra("url", "http://www.helpapp.example/AppPage/ServiceCash");
            StartActivity(position);
        }

        private void lvuserlist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Reads the "taskid" extra and loads the finish message off the UI thread. The call
        /// returns at once because the work is queued with Task.Run, and nothing is shown if the
        /// service returns null.
        /// </summary>
        private async void FinishTaskResult()
        {
            
            Bundle bundle = this.Intent.Extras;
            string taskid = bundle.GetString("taskid");
            Task.Run(() =>
            {

                var ChatService = BusinessManager.ChatServiceInstance();
                // Blocks the worker thread until the chat service returns the message.
                FinishChatMessage message = ChatService.LoadFinishMsg(taskid).GetAwaiter().GetResult();
                if (message != null)
                {
                    // Kept so headimg_Click can decide which profile screen to open.
                    roomerid = message.FromUser;
                    list = new List<LTaskUser>();
                    List<UserSettleInfo> ui = message.AllocationRet.ToList();
                    for (int i = 0; i < message.AllocationRet.Count; i++)
                    {
                        // Each allocation entry becomes one row, with its integer amount turned
                        // into a decimal string by moneystr.
                        LTaskUser tui = new LTaskUser()
                        {
                            NickName = ui[i].NickName,
                            Praise = ui[i].BePraiseCount,
                            Harvest = moneystr(ui[i].AllocationAmount),
                            HeadImg = ui[i].HeadImg,
                            UserId = ui[i].UserId

                        };
                        list.Add(tui);
                    }
					// Views may only be touched on the UI thread, so all texts, the avatar and the
					// adapter are set here.
					XmRunOnUiThread(() => {
                        tvRoomName.Text = message.MasterName;
						XmImageLoader.XmInstance.DisplayHeader(message.MasterHeadImg,headimg, option, headwidth, headwidth);
                        tvtasktime.Text = Jinxing(message.FinishTime, message.StartTime);
                        da = new payment_item_adapter(this, list);
                        lvuserlist.Adapter = da;
                        tvservicemoney.Text = "小芒服务费" + moneystr(message.ServiceAmount) + "元";
                        tvallmoney.Text = moneystr(message.TotalAmount) + "元";
                        // The participant count is the number of allocation entries.
                        tvusercount.Text = message.AllocationRet.ToList().Count.ToString() + "人";
                    });
                }
            });
            
        }
        /// <summary>
        /// Formats the task duration as hours and minutes. For example, 89.6 minutes gives hour 1
        /// and a remainder of 29.6, which rounds to 30. Under an hour, only minutes are returned.
        /// </summary>
        static string Jinxing(DateTime endTime, DateTime startTime)
        {

            var point = (endTime - startTime).TotalMinutes;
            int hour = (int)Math.Floor(point / 60);
            // Convert.ToInt32 rounds to the nearest integer, with ties going to even, rather than
            // truncating. A remainder that rounds up to 60 is reset to 0 just below.
            int minites = Convert.ToInt32(point%60);
            if(minites==60)
            {
                minites = 0;
            }
            if (hour>0)
            {
                return hour + "小时" + minites + "分钟";
            }
            else
            {
                return  minites+ "分钟";
            }
          
        }

        /// <summary>
        /// Treats the integer as hundredths and divides by 100 as a decimal, so 1250 becomes 12.5
        /// and 300 becomes 3. The decimal separator follows the current culture.
        /// </summary>
        public string moneystr(int moneyint)
        {
            Decimal yuan = Convert.ToDecimal(moneyint);
            return (yuan / 100).ToString();

        }

        /// <summary>
        /// Both popup choices end here, and the scene number is passed through unchanged.
        /// </summary>
        private void ShareToFriend(int scene)
        {
            ShareBigPhoto(scene);
        }

        //分享链接
        private void ShareUrl(int scene)
        {
            // Saves a screenshot as a JPEG into a new share-picture cache file and registers it
            // with the media provider. It then sends WeChat a web-page message whose link carries
            // the picture's file name and the logged-in user's escaped nickname, id and avatar.
            ShowLoading("分享中...", true);

            Task.Run(() =>
            {
                // Registration is attempted on each share until it succeeds. A failure hides the
                // spinner and shows a toast instead of sending.
                if (!regWx)
                {
                    regWx = _api.RegisterApp("YOUR_WECHAT_APP_ID");
                }

                if (!regWx)
                {
                    XmRunOnUiThread(() =>
                    {
                        HideLoading();
                        Toast.MakeText(this, "没登录微信，不能分享哦!", ToastLength.Short).Show();
                    });
                    return;
                }
                Bitmap bmpx = null;


                bmpx = JiePing(720);
                FileAttribute shareimg = Obvono.AndroidDriver.ComponentManager.MediaResProvider().CreateSharePic();
                using (FileStream fs = new FileStream(shareimg.LocalCachePath, FileMode.CreateNew))
                {
                    // JPEG quality 8, on the 0–100 scale.
                    bmpx.Compress(Bitmap.CompressFormat.Jpeg, 8, fs);
                }
                Platform.MediaResProvider().PutFile(shareimg);

                // Thumbnail width is fixed at 96 px, with the height kept in proportion; for
                // example, a 720x1280 shot becomes 96x170. A 96x96 square is then cut starting 10
                // px from the top.
                int height = (96 * bmpx.Height) / bmpx.Width;
                Bitmap thubmap = Bitmap.CreateScaledBitmap(bmpx, 96, height, true);
                bmpx.Dispose();
                // The crop needs the scaled height to be at least 106 px.
                Bitmap smallthubmap = Bitmap.CreateBitmap(thubmap, 0, 10,96,96);
                thubmap.Dispose();
                var loginUser = AppConfigConsts.GetMyInfo();
                string url = string.Format("http://www.helpapp.example/share/wx/?pic={0}&uname={1}&uid={2}&head={3}", shareimg.FileName
                      , Uri.EscapeDataString(loginUser.NickName), loginUser.ObvoNoId , Uri.EscapeDataString(loginUser.HeadImg));
                WXWebpageObject webpage = new WXWebpageObject();
                webpage.WebpageUrl = url;
                WXMediaMessage msg = new WXMediaMessage(webpage); msg.Title = "小芒,找人帮忙 一呼百应!";
                msg.Description = "小芒,找人帮忙 一呼百应!";
                msg.SetThumbImage(smallthubmap);
                SendMessageToWX.Req req = new SendMessageToWX.Req();
                req.Scene = scene;
                // The transaction id is the current time in milliseconds since the Unix epoch, as
                // a string.
                req.Transaction = Convert.ToString(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds); ;
                req.Message = msg;

                XmRunOnUiThread(() =>
                {
                    HideLoading();
                });
                _api.SendReq(req);

            });
        }

        //分享图片
        private void ShareBigPhoto(int scene)
        {
			// The screenshot is taken on the calling UI thread before the work moves to the
			// background, because views must be read there.
			Bitmap shot = JiePing(720);
			ShowLoading("分享中...", true);
            Task.Run(() =>
            {
                if (!regWx)
                {
                    regWx = _api.RegisterApp("YOUR_WECHAT_APP_ID");
                }

                if (!regWx)
                {
                    XmRunOnUiThread(() =>
                    {
						HideLoading();
                        Toast.MakeText(this, "没登录微信，不能分享哦!", ToastLength.Short).Show();
                    });
                    return;
                }
                Bitmap bmpx = null;
               
                bmpx = shot;
                int height = (96 * bmpx.Height) / bmpx.Width;
                Bitmap thubmap = Bitmap.CreateScaledBitmap(bmpx, 96, height, true);
                Bitmap smallthubmap = Bitmap.CreateBitmap(thubmap, 0, 10, 96, 96);
                // The full screenshot is sent as the image; the 96x96 crop is only its thumbnail.
                WXImageObject imgObj = new WXImageObject(bmpx);
                WXMediaMessage msg = new WXMediaMessage(imgObj);
                msg.Title = "";
                msg.Description = "来小芒,帮助他人,快乐自己！";
                msg.SetThumbImage(smallthubmap);
                SendMessageToWX.Req req = new SendMessageToWX.Req();
                req.Scene = scene;
                req.Transaction = Convert.ToString(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
                req.Message = msg;

                XmRunOnUiThread(() =>
                {
                    HideLoading();
                });
                _api.SendReq(req);
                
            });
        }
        

        /// <summary>
        /// Renders the parent of the view with id "parent" into its drawing cache and copies it. If
        /// it is wider than saveWidth, it is scaled down keeping the aspect ratio, for example
        /// 1080x1920 to 720x1280; otherwise it is copied at full size.
        /// </summary>
        private Bitmap JiePing(int saveWidth)
        {
            View foreView = FindViewById(Resource.Id.parent).Parent as View;
            foreView.DrawingCacheEnabled = true;
            foreView.BuildDrawingCache(true);
            using (Bitmap bmp = foreView.GetDrawingCache(true))
            {
                if (saveWidth < bmp.Width)
                {
                    int saveheight = (saveWidth * bmp.Height) / bmp.Width;
                    Bitmap chbmp = Bitmap.CreateScaledBitmap(bmp, saveWidth, saveheight, true);
                    // The cache is turned off after copying, so the next capture is rebuilt from
                    // the current content.
                    foreView.DrawingCacheEnabled = false;
                    return chbmp;
                }
                else
                {
                    Bitmap bmpx = Bitmap.CreateBitmap(bmp);
                    foreView.DrawingCacheEnabled = false;
                    return bmpx;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unregisters only if registration succeeded.
            if (regWx)
                _api.UnregisterApp();
            
            System.GC.Collect();
        }



        
    }



}
