/*
 * Shows one help task's detail screen: the poster's avatar, name, age, sex and stars, the task
 * text, voice clip, images and location, a status panel with reward, people count, deadline and a
 * bidding countdown, and a bottom action button. OnCreate finds the views, then LoadData fills
 * nbydetail from the local cache or, failing that, from the launching Intent's extras, binds
 * everything on the UI thread, attaches the click handlers and starts a server fetch whose result
 * RebindData merges in. RebindData and RebindStauts keep nbydetail as the cached model and redraw
 * only sections whose values changed, unless a full bind is asked for. Background work runs in
 * Task.Run with blocking waits, and its view updates are posted back through XmRunOnUiThread. The
 * bottom button, the countdown's end and the refresh control either reload the room status or
 * leave for the room or chat screen, cancelling the countdown first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Enums;
using Obvono.TransModel;
using Obvono.Shared;
using Android.Graphics;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Display;
using Android.Content;
using com.solredex.Activitys.HelpMe;
using Android.Graphics.Drawables;
using Android.Views.Animations;

namespace com.solredex
{
    /// <summary>
    /// Locked to portrait. It implements IAudioStateChanged so layoutsound_Click can pass it to the
    /// audio player as the callback that receives ReportState calls.
    /// </summary>
    [Activity(Label = "task_detail", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
    public class task_detail : ActivityBaseRegClose, IAudioStateChanged
    {
        /// <summary>
        /// Image grid for the task's pictures; its adapter is replaced in RebindData only when a
        /// non-empty list arrives.
        /// </summary>
        private GridForScrollView gv;
        private ImageButton ib_back;
        private Button grab;
        private ImageView iv_head;
        private TextView tvnickname;
        private TextView tvdistance;
        private TextView tvstarttime;
        private TextView tvxinyu;
        private TextView tvamout;
        private TextView tvcontent;

        private LinearLayout layoutsound;
        private TextView tvsound;
        private ImageView ivsound;
        private TextView map;
        private ImageView ivsex;
        private TextView tvage;

        private LinearLayout layoutvertify;

        /// <summary>
        /// Image-loader display options for the avatar, built in InitView from the default avatar
        /// drawable and half the avatar width.
        /// </summary>
        private DisplayImageOptions options;

        /// <summary>
        /// Cached model of the task. Both rebind methods compare incoming values against it and
        /// then copy them in, so it tracks what the views show. It is null until LoadData's
        /// background step assigns it, and the click handlers all read it.
        /// </summary>
        private LNearByTaskDetail nbydetail;

        private LinearLayout layout_sexage;
        private TextView topname;
        /// <summary>
        /// Adapter over the image URLs; a new one is created each time RebindData accepts a
        /// non-empty list.
        /// </summary>
        private detailimg_itemadapter da;
        /// <summary>
        /// Avatar size in pixels for 104 dp at this screen's density; used as both width and height
        /// when the avatar is displayed.
        /// </summary>
        private int headerimgwidth;
        private float scale;
        private ImageButton rightmenu;

        private ImageView credit1;
        private ImageView credit2;
        private ImageView credit3;
        private ImageView credit4;
        private ImageView credit5;

        private TextView tvlefttime;
        /// <summary>
        /// Bidding countdown. It is replaced on each status rebind while bidding, and cancelled
        /// before leaving for the room or chat and in OnDestroy, so a stale timer does not fire a
        /// refresh after the screen is gone.
        /// </summary>
        private EventCountDownTimer timer;

        private ImageView moneyicon;
        private LinearLayout layouttext;
        private TextView tvlefttimedes;
        /// <summary>
        /// Bottom sheet with follow, report and cancel; built on the first open and reused
        /// afterwards.
        /// </summary>
        private PopupWindow popattention;
        /// <summary>
        /// Body of the bottom sheet; animated in when the sheet is built, and its animation is
        /// cleared when the sheet closes through an outside tap.
        /// </summary>
        private LinearLayout layoutbottom;

        private Button payattention;
        private CustomSeekBar seekbar;
        private LinearLayout layoutmap;
        private TextView limituser01;
        private TextView limituser02;
        private TextView limituser04;
        private TextView limittime01;
        private TextView limittime02;
        private TextView limittime03;
        private TextView skim;
        private LinearLayout layouttop;
        /// <summary>
        /// Full-screen first-use hint, built on first show and dismissed by a tap anywhere on it.
        /// </summary>
        private PopupWindow popdetailremind;
        /// <summary>
        /// UTC time at which the last room-status call returned. It starts at DateTime.MinValue, so
        /// the first manual refresh always passes the two-second throttle.
        /// </summary>
        private DateTime lastRefreshTime;
        /// <summary>
        /// Keeps the first-use hint check to the first window-focus gain of this activity instance.
        /// </summary>
        private bool isCheckGuard;

        public task_detail()
        {
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses when wrapping an existing Java object; it only
        /// forwards to the base class.
        /// </summary>
        public task_detail(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.taskdetail);

            // Density is read once and kept in scale so pixel sizes match this screen.
            DisplayMetrics metrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metrics);

            this.scale = metrics.Density;
            this.headerimgwidth = DisplayUtil.dip2px(104, scale);

            // InitView must come first because LoadData's binding writes to the views it finds.
            // Click handlers are not attached here but later, inside LoadData.
            InitView();
            LoadData();
        }

        /// <summary>
        /// Looks up the views of the taskdetail layout into fields and builds the avatar display
        /// options. It attaches no handlers and reads no task data, so it can run before nbydetail
        /// exists.
        /// </summary>
        private void InitView()
        {
            iv_head = FindViewById<ImageView>(Resource.Id.imgheader);

            ib_back = FindViewById<ImageButton>(Resource.Id.btnBack);
            grab = FindViewById<Button>(Resource.Id.grab);
            tvnickname = FindViewById<TextView>(Resource.Id.tvnickname);
            ivsex = FindViewById<ImageView>(Resource.Id.ivsex);
            tvage = FindViewById<TextView>(Resource.Id.tvage);
            tvamout = FindViewById<TextView>(Resource.Id.tvamount);
            tvcontent = FindViewById<TextView>(Resource.Id.tvcontent);

            gv = FindViewById<GridForScrollView>(Resource.Id.gv);

            ivsound = FindViewById<ImageView>(Resource.Id.ivsound);
            tvsound = FindViewById<TextView>(Resource.Id.tvsound);
            map = FindViewById<TextView>(Resource.Id.map);
            tvdistance = FindViewById<TextView>(Resource.Id.tvdistance);

            layout_sexage = FindViewById<LinearLayout>(Resource.Id.layout_sexage);
            tvstarttime = FindViewById<TextView>(Resource.Id.tvstarttime);

            layoutsound = FindViewById<LinearLayout>(Resource.Id.layoutsound);
            // Half the avatar width is passed here, with integer division, e.g. a 313 px avatar
            // gives 156.
            options = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.default_header, headerimgwidth / 2);
            layoutvertify = FindViewById<LinearLayout>(Resource.Id.layoutvertify);

            rightmenu = FindViewById<ImageButton>(Resource.Id.rightmenu);
            credit1 = FindViewById<ImageView>(Resource.Id.credit1_2);
            credit2 = FindViewById<ImageView>(Resource.Id.credit2_2);
            credit3 = FindViewById<ImageView>(Resource.Id.credit3_2);
            credit4 = FindViewById<ImageView>(Resource.Id.credit4_2);
            credit5 = FindViewById<ImageView>(Resource.Id.credit5_2);

            tvlefttime = FindViewById<TextView>(Resource.Id.tvlefttime);
            moneyicon = FindViewById<ImageView>(Resource.Id.iv_coin);
            layouttext = FindViewById<LinearLayout>(Resource.Id.layouttext);
            tvlefttimedes = FindViewById<TextView>(Resource.Id.tvlefttimedes);

            this.seekbar = FindViewById<CustomSeekBar>(Resource.Id.seekbarsound);

            // Resource.Id.layout3 is the location row; tapping it opens the map screen in
            // layoutmap_Click.
            this.layoutmap = FindViewById<LinearLayout>(Resource.Id.layout3);
            this.limituser01 = FindViewById<TextView>(Resource.Id.limit_user_01);
            this.limituser02 = FindViewById<TextView>(Resource.Id.limituser02);

            this.limituser04 = FindViewById<TextView>(Resource.Id.limituser04);
            this.limittime01 = FindViewById<TextView>(Resource.Id.limittime01);
            this.limittime02 = FindViewById<TextView>(Resource.Id.limittime02);
            this.limittime03 = FindViewById<TextView>(Resource.Id.limittime03);
            this.skim = FindViewById<TextView>(Resource.Id.skim);
            this.topname = FindViewById<TextView>(Resource.Id.topname);
            this.layouttop = FindViewById<LinearLayout>(Resource.Id.layouttop);
        }

        /// <summary>
        /// Called only from LoadData's UI-thread step, once per activity, so each handler is
        /// attached a single time.
        /// </summary>
        private void RegEvents()
        {
            // The avatar and the top row (layouttop_Click) open the same profile screens with the
            // same extras.
            this.iv_head.Click += (param0, param1) =>
            {
                Bundle bundle = new Bundle();
                bundle.PutLong("obvonoid", this.nbydetail.ObvoNoId);
                bundle.PutString("headimg", this.nbydetail.HeadImg);
                bundle.PutString("nickname", this.nbydetail.NickName);
                bundle.PutString("sex", this.nbydetail.SexStr);
                bundle.PutString("distance", this.nbydetail.Distance);

                bundle.PutString("lastfreshtime", this.nbydetail.LastFreshTime);
                bundle.PutString("age", this.nbydetail.Age.ToString());

                // The logged-in user id from preferences picks the target: the user's own profile
                // screen when it equals the poster's id, otherwise the screen for viewing another
                // user.
                long mine_userid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");

                if (mine_userid == this.nbydetail.ObvoNoId)
                {
                    Intent intentme = new Intent(this, typeof(activity_profile));
                    intentme.PutExtras(bundle);
                    StartActivity(intentme);
                }
                else
                {
                    Intent intentother = new Intent(this, typeof(look_other_info));
                    intentother.PutExtras(bundle);
                    StartActivity(intentother);
                }
            };
            // Back only finishes this activity; the countdown is cancelled later in OnDestroy.
            this.ib_back.Click += (param0, param1) => this.Finish();

            this.grab.Click += this.grab_Click;

            this.gv.ItemClick += gv_ItemClick;
            this.rightmenu.Click += this.rightmenu_Click;
            this.layoutsound.Click += this.layoutsound_Click;
            this.layoutmap.Click += layoutmap_Click;

            this.limituser04.Click += limituser04_Click;
            this.layouttop.Click += layouttop_Click;
        }

        /// <summary>
        /// Shows the first-use hint as a full-screen popup centred on screen. The popup is created
        /// on the first call and reused; OnWindowFocusChanged is the only caller.
        /// </summary>
        private void ShowDetailRemind()
        {
            if (popdetailremind == null)
            {
                DisplayMetrics metrics = new DisplayMetrics();
                this.WindowManager.DefaultDisplay.GetMetrics(metrics);
                View physper_view = LayoutInflater.Inflate(Resource.Layout.detail_remind, null);
                //动态找到屏幕的宽高  

                popdetailremind = new PopupWindow(physper_view, ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                // A background drawable is set so that, with Focusable and OutsideTouchable,
                // outside touches and the Back key dismiss the popup.
                popdetailremind.SetBackgroundDrawable(new BitmapDrawable());
                popdetailremind.Focusable = true;
                popdetailremind.OutsideTouchable = true;
                popdetailremind.ContentView = physper_view;
                // Any tap on the hint's content dismisses it through view_Click.
                physper_view.Click += view_Click;
            }
            // A newly inflated copy of the screen layout is passed as the anchor view; placement
            // comes from the centre gravity with zero offsets.
            View view = LayoutInflater.Inflate(Resource.Layout.taskdetail, null);

            popdetailremind.ShowAtLocation(view, GravityFlags.Center, 0, 0);
        }

        private void view_Click(object sender, EventArgs e)
        {
            popdetailremind.Dismiss();
        }

        /// <summary>
        /// Same profile navigation as the avatar click. The extras carry the poster's id, avatar,
        /// name, sex text, distance, last refresh time, and age as a string.
        /// </summary>
        private void layouttop_Click(object sender, EventArgs e)
        {
            Bundle bundle = new Bundle();
            bundle.PutLong("obvonoid", this.nbydetail.ObvoNoId);
            bundle.PutString("headimg", this.nbydetail.HeadImg);
            bundle.PutString("nickname", this.nbydetail.NickName);
            bundle.PutString("sex", this.nbydetail.SexStr);
            bundle.PutString("distance", this.nbydetail.Distance);

            bundle.PutString("lastfreshtime", this.nbydetail.LastFreshTime);
            bundle.PutString("age", this.nbydetail.Age.ToString());

            long mine_userid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");

            if (mine_userid == this.nbydetail.ObvoNoId)
            {
                Intent intentme = new Intent(this, typeof(activity_profile));
                intentme.PutExtras(bundle);
                StartActivity(intentme);
            }
            else
            {
                Intent intentother = new Intent(this, typeof(look_other_info));
                intentother.PutExtras(bundle);
                StartActivity(intentother);
            }
        }

        /// <summary>
        /// The refresh control beside the status calls a manual refresh, which is subject to the
        /// Bidding check and the two-second throttle.
        /// </summary>
        private void limituser04_Click(object sender, EventArgs e)
        {
            RefreshRoomStatus();
        }

        /// <summary>
        /// Opens the map screen with the coordinates from TaskLocation, the raw TaskLocationStr as
        /// the address, and the poster's avatar, name and id.
        /// </summary>
        void layoutmap_Click(object sender, EventArgs e)
        {
            Bundle bundle = new Bundle();

            bundle.PutString("headimg", this.nbydetail.HeadImg);
            bundle.PutString("address", this.nbydetail.TaskLocationStr);

            bundle.PutString("username", this.nbydetail.NickName);
            bundle.PutLong("userid", this.nbydetail.ObvoNoId);
            bundle.PutDouble("lat", this.nbydetail.TaskLocation.Latitude);
            bundle.PutDouble("lng", this.nbydetail.TaskLocation.Longitude);

            Intent mIntent = new Intent(this, typeof(ViewLocationActivity));
            mIntent.PutExtras(bundle);
            this.StartActivity(mIntent);
        }
       
        /// <summary>
        /// Toggles playback of the task's voice clip. If the player reports this URL as playing, it
        /// shows the idle icon frame and stops. Otherwise it starts the clip with this activity as
        /// the callback, which is how ReportState receives progress, stop and error reports.
        /// </summary>
        private void layoutsound_Click(object sender, EventArgs e)
        {
            var state = XmAudioPlayer.Instance.GetState(this.nbydetail.HelpSegmentVoiceUrl);
            if (state == AudioState.Playing)
            {
                this.ivsound.SetImageResource(Resource.Drawable.audio_playing15);
                XmAudioPlayer.Instance.Stop();
            }
            else
            {
                XmAudioPlayer.Instance.PlayVoice(this.nbydetail.HelpSegmentVoiceUrl, this);
                this.ivsound.SetImageResource(Resource.Drawable.audio_playing0);
            }
        }

        /// <summary>
        /// Reloads only the room status (reward, states, times, people count) and passes it to
        /// RebindStauts together with the cached TaskTime. It does nothing unless the task is
        /// Bidding. Calls with autoFresh false are throttled: a call 1.5 s after the last completed
        /// refresh only shows a toast.
        /// </summary>
        private void RefreshRoomStatus(bool autoFresh = false)
        {
            if (this.nbydetail.TaskState != ETaskState.Bidding)
            {
                return;
            }
            if (!autoFresh && (DateTime.UtcNow - this.lastRefreshTime).TotalSeconds < 2)
            {
                XmRunOnUiThread(() => Toast.MakeText(this, "不要刷太快哦", ToastLength.Short).Show());
                return;
            }

            // The loading indicator is shown before the background call and hidden on both
            // outcomes.
            XmRunOnUiThread(() => this.ShowLoading("刷新中...", true));
            Task.Run(() =>
            {
                var helpTaskServie = BusinessManager.HelpTaskServiceInstance();

                // The blocking wait runs inside Task.Run, so the UI thread stays free while the
                // server call runs.
                var room = helpTaskServie.RefreshRoomStatus(this.nbydetail.TaskId).GetAwaiter().GetResult();
                // The stamp is taken after the call returns, whether or not it produced a room, so
                // the throttle window counts from the end of the last call.
                this.lastRefreshTime = DateTime.UtcNow;
                // A null room counts as a failed refresh: the current display is kept and a
                // failure toast is shown.
                if (room != null)
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        this.RebindStauts(room, this.nbydetail.TaskTime);
                    });
                }
                else
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        Toast.MakeText(this, "刷新失败", ToastLength.Short).Show();
                    });
                }
            });
        }

        /// <summary>
        /// Acts on the bottom button according to the task state and the user's relation to the
        /// task. Finished or Canceled do nothing. Bidding with Master, InRoom or BeSelected goes
        /// straight to the room, and Bidding with None first asks the server to enter. Running with
        /// InRoom, BeSelected or Master opens chat. Other combinations, such as BeKicked, take no
        /// action, matching the disabled button that RebindStauts sets.
        /// </summary>
        private void grab_Click(object sender, EventArgs e)
        {
            #region 判断条件
            if (this.nbydetail.TaskState == ETaskState.Finished || this.nbydetail.TaskState == ETaskState.Canceled)
            {
                return;
            }

            if (this.nbydetail.TaskState == ETaskState.Bidding)
            {
                if (this.nbydetail.MeState == ERelationState.Master
                        || this.nbydetail.MeState == ERelationState.InRoom
                        || this.nbydetail.MeState == ERelationState.BeSelected)
                {
                    this.OpenRoom();
                }
                else if (this.nbydetail.MeState == ERelationState.None)
                {
                    this.ShowLoading("进入房间...");
                    Task.Run(() =>
                    {
                        var helpTaskServie = BusinessManager.HelpTaskServiceInstance();
                        // TryEnterRoom takes the whole cached model. A successful result means the
                        // user is now in the room, so the room screen opens.
                        var processResult = helpTaskServie.TryEnterRoom(this.nbydetail).GetAwaiter().GetResult();
                        if (processResult != null && processResult.Successed)
                        {
                            this.XmRunOnUiThread(() =>
                            {
                                this.HideLoading();
                                this.OpenRoom();
                            });
                        }
                        else
                        {
                            this.XmRunOnUiThread(() =>
                            {
                                this.HideLoading();
                                // The server's error text is rendered as HTML for the toast; a
                                // missing or empty message falls back to a fixed failure text.
                                if (processResult != null && !string.IsNullOrEmpty(processResult.ErrorMessage))
                                {
                                    var serr = Android.Text.Html.FromHtml(processResult.ErrorMessage);
                                    Android.Widget.Toast.MakeText(this, serr, Android.Widget.ToastLength.Short).Show();
                                }
                                else
                                {
                                    Android.Widget.Toast.MakeText(this, "进入房间失败", Android.Widget.ToastLength.Short).Show();
                                }
                                // A failed attempt can still return fresh status in Data. Binding
                                // it updates the button, e.g. to the disabled kicked state if the
                                // relation came back as BeKicked.
                                if (processResult != null && processResult.Data != null)
                                {
                                    this.RebindStauts(processResult.Data, this.nbydetail.TaskTime);
                                }
                            });
                        }
                    });
                }
            }
            else if (this.nbydetail.TaskState == ETaskState.Running)
            {
                if (this.nbydetail.MeState == ERelationState.InRoom
                || this.nbydetail.MeState == ERelationState.BeSelected
                || this.nbydetail.MeState == ERelationState.Master)
                {
                    this.OpenChat();
                }
            }

            #endregion
        }

        /// <summary>
        /// Leaves for the room and finishes this screen, so it does not stay behind the room. The
        /// poster (ObvoNoId equal to XmUserId) gets the owner's room activity and anyone else the
        /// participant's room activity. Only the avatar and task id travel as extras.
        /// </summary>
        private void OpenRoom()
        {
            // Cancelling first keeps the countdown from ending later and calling RefreshRoomStatus
            // on a finished activity.
            if (this.timer != null)
            {
                this.timer.Cancel();
            }
            Intent intent = null;
            if (this.nbydetail.ObvoNoId == this.XmUserId)
            {
                intent = new Intent(this, typeof(activity_room));
            }
            else
            {
                intent = new Intent(this, typeof(activity_userroom));
            }
            Bundle bundle = new Bundle();
            bundle.PutString("headimg", this.nbydetail.HeadImg);
            bundle.PutString("taskid", this.nbydetail.TaskId);
            intent.PutExtras(bundle);
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// Same pattern as OpenRoom for a running task: cancel the countdown, open the chat with
        /// the task id as an extra, then finish.
        /// </summary>
        private void OpenChat()
        {
            if (this.timer != null)
            {
                this.timer.Cancel();
            }
            var intent = new Intent(this, typeof(activity_chat));
            intent.PutExtra("taskid", nbydetail.TaskId);
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// Opens the bottom sheet with follow, report and cancel. The sheet is built on first use
        /// only, so the slide-in animation and the initial follow label are set once; later label
        /// changes come from payattention_Click. The follow button's visibility is recomputed on
        /// every open and is hidden when the logged-in user posted the task.
        /// </summary>
        private void rightmenu_Click(object sender, EventArgs e)
        {
            if (popattention == null)
            {
                popattention = new PopupWindow(this);
                View view = this.LayoutInflater.Inflate(Resource.Layout.mic_popup, null);
                this.layoutbottom = (LinearLayout)view.FindViewById(Resource.Id.layoutbottom);
                // Full width and content height, with a background so outside taps and the Back
                // key dismiss the sheet.
                popattention.SetWindowLayoutMode(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
                popattention.SetBackgroundDrawable(new BitmapDrawable());
                popattention.Focusable = true;
                popattention.OutsideTouchable = true;
                popattention.ContentView = view;
                layoutbottom.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.activity_translate_in));
                RelativeLayout parent = (RelativeLayout)view.FindViewById(Resource.Id.parent);
                this.payattention = view.FindViewById<Button>(Resource.Id.payattention);
                Button reprot = view.FindViewById<Button>(Resource.Id.reprot);
                Button btncancel = view.FindViewById<Button>(Resource.Id.btncancel);
                parent.Click += parent_Click;
                reprot.Click += reprot_Click;
                btncancel.Click += btncancel_Click;
                payattention.Click += payattention_Click;
                // The label reflects IsAttention at build time: the unfollow text when the user
                // already follows the poster, the follow text otherwise.
                if (this.nbydetail.IsAttention)
                {
                    this.payattention.Text = "取消关注";
                }
                else
                {
                    this.payattention.Text = "关注";
                }
            }

            View physper_view = LayoutInflater.Inflate(Resource.Layout.taskdetail, null);

            // Shown at the bottom of the screen, anchored to a newly inflated copy of the layout
            // in the same way as ShowDetailRemind.
            popattention.ShowAtLocation(physper_view, GravityFlags.Bottom, 0, 0);


            long mine_userid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");

            if (this.nbydetail.ObvoNoId == mine_userid)
            {
                this.payattention.Visibility = ViewStates.Gone;
            }
            else
            {
                this.payattention.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Cancel closes the sheet; the dismiss is posted through XmRunOnUiThread.
        /// </summary>
        void btncancel_Click(object sender, EventArgs e)
        {
            this.XmRunOnUiThread(() =>
            {
                this.popattention.Dismiss();
            });
        }

        /// <summary>
        /// A tap on the sheet's outer parent closes it, clearing the slide-in animation first.
        /// </summary>
        void parent_Click(object sender, EventArgs e)
        {
            this.layoutbottom.ClearAnimation();
            this.popattention.Dismiss();
        }

        /// <summary>
        /// Reports the poster through the user service with an empty reason, on a background task.
        /// The sheet closes on both outcomes, and the boolean result picks a success or a failure
        /// toast.
        /// </summary>
        void reprot_Click(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                var UserService = BusinessManager.UserServiceInstance();
                bool blackfriend = UserService.ReportUser(this.nbydetail.ObvoNoId, "").GetAwaiter().GetResult();

                this.XmRunOnUiThread(() =>
                {
                    if (blackfriend)
                    {
                        this.popattention.Dismiss();

                        Toast.MakeText(this, "举报成功,我们会尽快处理！", ToastLength.Short).Show();
                    }
                    else
                    {
                        this.popattention.Dismiss();

                        Toast.MakeText(this, "举报失败", ToastLength.Short).Show();
                    }
                });
            });
        }

        /// <summary>
        /// Toggles following the poster, and returns at once when the user is the task's Master. On
        /// success it flips the local IsAttention, updates the button label, closes the sheet and
        /// shows the poster's name in an HTML-coloured toast. On failure the sheet closes and the
        /// server's error text is appended to the toast.
        /// </summary>
        void payattention_Click(object sender, EventArgs e)
        {
            if (this.nbydetail.MeState == ERelationState.Master)
            {
                return;
            }

            Task.Run(() =>
            {
                var UserService = BusinessManager.UserServiceInstance();

                if (this.nbydetail.IsAttention)
                {
                    //已关注

                    var result = UserService.CancelAttention(this.nbydetail.ObvoNoId).GetAwaiter().GetResult();

                    if (result.Successed)
                    {
                        // IsAttention is flipped on the background thread before the UI update is
                        // posted, so the next click takes the opposite branch.
                        nbydetail.IsAttention = false;

                        this.XmRunOnUiThread(() =>
                        {
                            this.payattention.Text = "关注";
                            this.popattention.Dismiss();
                            var txt = Android.Text.Html.FromHtml(string.Format("你已取消关注<font color=\"#24c176\">{0}</font>", this.nbydetail.NickName));
                            Toast.MakeText(this, txt, ToastLength.Short).Show();
                        });
                    }
                    else
                    {
                        this.XmRunOnUiThread((Action)(() =>
                        {
                            this.popattention.Dismiss();
                            Toast.MakeText(this, "取消关注失败" + result.ErrorMessage, ToastLength.Short).Show();
                        }));
                    }
                }
                else
                {
                    var result = UserService.AttentionFor(this.nbydetail.ObvoNoId).GetAwaiter().GetResult();

                    if (result.Successed)
                    {
                        nbydetail.IsAttention = true;

                        this.XmRunOnUiThread(() =>
                        {
                            this.payattention.Text = "取消关注";
                            this.popattention.Dismiss();
                            var txt = Android.Text.Html.FromHtml(string.Format("你已关注<font color=\"#24c176\">{0}</font>", this.nbydetail.NickName));
                            Toast.MakeText(this, txt, ToastLength.Short).Show();
                        });
                    }
                    else
                    {
                        this.XmRunOnUiThread((Action)(() =>
                        {
                            this.popattention.Dismiss();
                            Toast.MakeText(this, "关注失败:" + result.ErrorMessage, ToastLength.Short).Show();
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Opens the full-screen image pager at the tapped index; nothing happens when the image
        /// list is empty.
        /// </summary>
        private void gv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (this.nbydetail.HelpSegmentImage.Count > 0)
            {
                ImageBrowser(e.Position, this.nbydetail.HelpSegmentImage);
            }
        }

        /// <summary>
        /// Passes the URL list and the start index as the image_urls and image_index extras.
        /// </summary>
        public void ImageBrowser(int position, List<string> urls2)
        {
            Intent intent = new Intent(this, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            StartActivity(intent);
        }

        /// <summary>
        /// Fills nbydetail off the UI thread. The task id from the launching Intent is used to look
        /// up a locally cached full record; when there is none, GetDetailFromIntent assembles the
        /// model from the Intent extras. The model is then bound in full on the UI thread and the
        /// handlers attached, while the same background task starts the remote fetch.
        /// </summary>
        private void LoadData()
        {
            Task.Run(() =>
            {
                var bundle = this.Intent.Extras;
                var taskid = bundle.GetString("taskid");
                // Blocking read of the local cache; a null result means no cached record exists
                // for this task id.
                var cacheResult = this.UserDb.GetTaskFullInfoCache(taskid).GetAwaiter().GetResult();

                if (cacheResult != null)
                {
                    this.nbydetail = cacheResult;
                }
                else
                {
                    this.nbydetail = this.GetDetailFromIntent();
                }

                this.XmRunOnUiThread(() =>
                {
                    // bindAll is true and the argument is nbydetail itself, so every per-field
                    // comparison is equal and the full-bind flag alone makes every section draw.
                    this.RebindData(this.nbydetail, true);
                    // The handlers read nbydetail, so they are attached only once it is set.
                    RegEvents();
                });
                // Not awaited: LoadDetailFromRemote returns at its first await, so this task ends
                // while the server fetch continues. The fetched record is bound later through
                // RebindData.
                this.LoadDetailFromRemote();
            });
        }

        /// <summary>
        /// Builds a partial model from the Intent's string and number extras. Fields without an
        /// extra, such as the task and relation states, keep the defaults of a new
        /// LNearByTaskDetail until the server fetch replaces the model.
        /// </summary>
        private LNearByTaskDetail GetDetailFromIntent()
        {
            var bundle = this.Intent.Extras;
            LNearByTaskDetail detail = new LNearByTaskDetail();
            detail.HeadImg = bundle.GetString("headimg");
            detail.NickName = bundle.GetString("nickname");
            detail.Distance = bundle.GetString("distance");


            // The model's LastFreshTime is read from the times extra.
            detail.LastFreshTime = bundle.GetString("times");

            // The amount arrives as a string and is converted with ToInt32.
            detail.Amount = bundle.GetString("amount").ToInt32();
            detail.HelpSegmentText = bundle.GetString("helptxt");


            detail.HelpSegmentVoice = bundle.GetString("voice");
            detail.HelpSegmentVoiceUrl = bundle.GetString("voiceurl");


            detail.ObvoNoId = bundle.GetLong("userid");
            detail.TaskLocation = new Location2D() { Latitude = bundle.GetDouble("lat"), Longitude = bundle.GetDouble("lng") };
            detail.TaskId = bundle.GetString("taskid");

            var helpnum = bundle.GetString("helpnum");//单人/多人
            detail.HelperNumStr = helpnum;
            // Only the exact string 单人 gives Single; any other value, including a missing extra,
            // gives Multi.
            if (helpnum == "单人")
            {
                detail.HelperNum = HelperNum.Single;
            }
            else
            {
                detail.HelperNum = HelperNum.Multi;
            }

            var sex = bundle.GetString("sex");//男/女
            // Likewise, only 男 gives Male, and anything else, including a missing extra, gives the
            // female value. The raw string is kept in SexStr for the profile extras.
            if (sex == "男")
            {
                detail.Sex = ESex.Male;
            }
            else
            {
                detail.Sex = ESex.Famale;
            }
            detail.SexStr = sex;
            detail.Age = bundle.GetInt("age");
            detail.ClassifyStr = bundle.GetString("classyname");
            detail.TaskStateStr = bundle.GetString("tasktate");
            detail.TaskLocationStr = bundle.GetString("map");
            var imgstring = bundle.GetString("imgstring");
            var certification = bundle.GetBoolean("certification");
            detail.Certificate = certification;

            // Image URLs arrive as one #-separated string, and empty pieces are dropped, e.g.
            // a#b##c# becomes a, b, c. Without the string the list keeps the model's default.
            if (!string.IsNullOrEmpty(imgstring))
            {

                // The split reads the extra again through GetStringExtra rather than using the
                // imgstring local; both read the same key.
                string[] imgarray = this.Intent.GetStringExtra("imgstring").Split('#');


                var imglist = new List<string>();
                for (int i = 0; i < imgarray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(imgarray[i]))
                    {
                        imglist.Add(imgarray[i]);
                    }
                }
                detail.HelpSegmentImage = imglist;
            }
            return detail;
        }


        /// <summary>
        /// Merges newDetail into nbydetail section by section. With bindAll false, a section copies
        /// the new value and redraws its views only when it differs from the cached one. With
        /// bindAll true, every section is redrawn. At the end the status fields go to RebindStauts
        /// in a TaskStateInfo.
        /// </summary>
        private void RebindData(LNearByTaskDetail newDetail, bool bindAll = false)
        {

            if (!bindAll && newDetail.TaskId != newDetail.TaskId)
            {
                ComponentManager.Logger.Error("绑定错误", "居然用来重绑定的任务不是原来的任务");
                return;
            }
            // The poster id and task id are copied before any section runs, because later checks
            // such as the owner test in RebindStauts read ObvoNoId.
            this.nbydetail.ObvoNoId = newDetail.ObvoNoId;
            this.nbydetail.TaskId = newDetail.TaskId;

            // The sex icon and badge background are drawn only on a full bind, from the value
            // already in nbydetail.
            if (bindAll)
            {
                #region 性别
                if (this.nbydetail.Sex == ESex.Male)
                {
                    this.ivsex.SetImageResource(Resource.Drawable.ic_male);
                    this.layout_sexage.SetBackgroundResource(Resource.Drawable.bg_btn_male);
                }
                else
                {
                    this.ivsex.SetImageResource(Resource.Drawable.ic_female);
                    this.layout_sexage.SetBackgroundResource(Resource.Drawable.bg_btn_female);
                }
                #endregion
            }

            if (bindAll || this.nbydetail.Age != newDetail.Age)
            {
                //应该是发布的时候不会变吧
                #region 年龄
                this.nbydetail.Age = newDetail.Age;
                this.tvage.Text = this.nbydetail.Age.ToString();
                #endregion
            }


            if (bindAll || this.nbydetail.NickName != newDetail.NickName)
            {
                //应该是发布的时候不会变吧
                #region 姓名
                this.nbydetail.NickName = newDetail.NickName;
                this.tvnickname.Text = this.nbydetail.NickName;
                #endregion
            }

            // The view count is shown in the skim label.
            if (bindAll || this.nbydetail.Hits != newDetail.Hits)
            {
                #region 浏览次数
                this.nbydetail.Hits = newDetail.Hits;
                this.skim.Text = nbydetail.Hits.ToString();
                #endregion
            }

            if (bindAll||this.nbydetail.Stars != newDetail.Stars)
            {
                #region 星星
                this.nbydetail.Stars = newDetail.Stars;
                // Stars map to icons. 0 shows one half star. 1 to 4 show that many full stars and
                // hide the rest, e.g. 3 shows credit1 to credit3 and hides 4 and 5. 5 shows all
                // five with the separate five-star icon. Any other value matches no case and
                // leaves the icons as they were.
                switch (nbydetail.Stars)
                {
                    case 0:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_half);
                        this.credit2.Visibility = ViewStates.Gone;
                        this.credit3.Visibility = ViewStates.Gone;
                        this.credit4.Visibility = ViewStates.Gone;
                        this.credit5.Visibility = ViewStates.Gone;
                        break;
                    case 1:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit2.Visibility = ViewStates.Gone;
                        this.credit3.Visibility = ViewStates.Gone;
                        this.credit4.Visibility = ViewStates.Gone;
                        this.credit5.Visibility = ViewStates.Gone;
                        break;
                    case 2:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit2.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit2.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit3.Visibility = ViewStates.Gone;
                        this.credit4.Visibility = ViewStates.Gone;
                        this.credit5.Visibility = ViewStates.Gone;
                        break;
                    case 3:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit2.Visibility = ViewStates.Visible;
                        this.credit3.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit2.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit3.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit4.Visibility = ViewStates.Gone;
                        this.credit5.Visibility = ViewStates.Gone;
                        break;
                    case 4:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit2.Visibility = ViewStates.Visible;
                        this.credit3.Visibility = ViewStates.Visible;
                        this.credit4.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit2.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit3.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit4.SetImageResource(Resource.Drawable.ic_star_mine);
                        this.credit5.Visibility = ViewStates.Gone;
                        break;
                    case 5:
                        this.credit1.Visibility = ViewStates.Visible;
                        this.credit2.Visibility = ViewStates.Visible;
                        this.credit3.Visibility = ViewStates.Visible;
                        this.credit4.Visibility = ViewStates.Visible;
                        this.credit5.Visibility = ViewStates.Visible;
                        this.credit1.SetImageResource(Resource.Drawable.ic_star_5_star);
                        this.credit2.SetImageResource(Resource.Drawable.ic_star_5_star);
                        this.credit3.SetImageResource(Resource.Drawable.ic_star_5_star);
                        this.credit4.SetImageResource(Resource.Drawable.ic_star_5_star);
                        this.credit5.SetImageResource(Resource.Drawable.ic_star_5_star);
                        break;
                }
                #endregion
            }


            if(bindAll ||this.nbydetail.Certificate != newDetail.Certificate)
            {
                this.nbydetail.Certificate = newDetail.Certificate;
                #region 是否认证
                // The verified badge row is visible only for a certified poster.
                if (nbydetail.Certificate)
                {
                    this.layoutvertify.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.layoutvertify.Visibility = ViewStates.Gone;
                }
                #endregion
            }

            // Only the model changes here. The classification appears in the top label drawn by
            // the helper-count section below, which runs after this one and so sees the new value.
            if (bindAll || this.nbydetail.ClassifyStr != newDetail.ClassifyStr)
            {
                //应该是发布的时候不会变吧
                #region 分类
                this.nbydetail.ClassifyStr = newDetail.ClassifyStr;
                #endregion
            }


            if (bindAll || this.nbydetail.HeadImg != newDetail.HeadImg)
            {
                //应该是发布的时候不会变吧
                #region 头像
                this.nbydetail.HeadImg = newDetail.HeadImg;
                // The avatar is drawn square, headerimgwidth pixels each way.
                XmImageLoader.XmInstance.DisplayHeader(this.nbydetail.HeadImg, this.iv_head, options, headerimgwidth, headerimgwidth);
                #endregion
            }


            // The top label is redrawn only when HelperNum differs; a changed classification on
            // its own does not redraw it.
            if (bindAll || this.nbydetail.HelperNum != newDetail.HelperNum)
            {
                //应该是发布的时候不会变吧
                #region 人数
                this.nbydetail.HelperNumStr = newDetail.HelperNumStr;
                // A None in the new data keeps the previous count type rather than overwriting it.
                if (newDetail.HelperNum != HelperNum.None)
                {
                    this.nbydetail.HelperNum = newDetail.HelperNum;
                }
                // Either the enum value or the text 单人 selects the single label, e.g.
                // classification X with Single shows X/单人. A null classification becomes an empty
                // string, giving /单人.
                if (nbydetail.HelperNum == HelperNum.Single || nbydetail.HelperNumStr == "单人")
                {
                    if (nbydetail.ClassifyStr == null)
                    {
                        nbydetail.ClassifyStr = "";
                    }
                    this.topname.Text = this.nbydetail.ClassifyStr + "/单人";
                }
                else
                {
                    if (nbydetail.ClassifyStr == null)
                    {
                        nbydetail.ClassifyStr = "";
                    }
                    this.topname.Text = this.nbydetail.ClassifyStr + "/多人";
                }
                #endregion
            }

            if (bindAll || this.nbydetail.Distance != newDetail.Distance)
            {
                #region 距离**km
                this.nbydetail.Distance = newDetail.Distance;
                // Location is copied together with Distance, under the same check.
                this.nbydetail.Location = newDetail.Location;
                this.tvdistance.Text = this.nbydetail.Distance;
                #endregion
            }

            if (bindAll || this.nbydetail.LastFreshTime != newDetail.LastFreshTime)
            {
                #region 最后开始的时间
                this.nbydetail.LastFreshTime = newDetail.LastFreshTime;
                this.tvstarttime.Text = this.nbydetail.LastFreshTime;
                #endregion
            }



            // The text block is hidden when the text is null or empty.
            if (bindAll || this.nbydetail.HelpSegmentText != newDetail.HelpSegmentText)
            {
                #region 文字
                this.nbydetail.HelpSegmentText = newDetail.HelpSegmentText;
                this.tvcontent.Text = this.nbydetail.HelpSegmentText;
                if (!string.IsNullOrEmpty(this.nbydetail.HelpSegmentText))
                {
                    this.layouttext.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.layouttext.Visibility = ViewStates.Gone;
                }
                #endregion
            }

            // The voice section is keyed on the URL. HelpSegmentVoice holds the clip length as a
            // numeric string, which ShowAudioTime and ShowAudioTimeInt read.
            if (bindAll || this.nbydetail.HelpSegmentVoiceUrl != newDetail.HelpSegmentVoiceUrl)
            {
                #region 声音
                nbydetail.HelpSegmentVoiceUrl = newDetail.HelpSegmentVoiceUrl;
                this.nbydetail.HelpSegmentVoice = newDetail.HelpSegmentVoice;
                if (!string.IsNullOrEmpty(this.nbydetail.HelpSegmentVoice))
                {
                    this.layoutsound.Visibility = ViewStates.Visible;
                    this.tvsound.Text = this.ShowAudioTime(this.nbydetail.HelpSegmentVoice);
                    // The bar's maximum is the clip length in whole seconds times 20, e.g. a
                    // length of 7.6 rounds to 8 and gives 160. ReportState adds one step per
                    // Playing report and resets the bar to 0 on Stop.
                    this.seekbar.Max = this.ShowAudioTimeInt(this.nbydetail.HelpSegmentVoice) * 20;
                    this.seekbar.Progress = 0;
                }
                else
                {
                    this.layoutsound.Visibility = ViewStates.Gone;
                } 
                #endregion
            }


            // The location row shows the third @-separated field when there are at least three,
            // e.g. a@b@Main Street shows Main Street. With fewer fields the whole string is shown,
            // and with an empty string the row is hidden.
            if (bindAll || this.nbydetail.TaskLocationStr != newDetail.TaskLocationStr)
            {
                #region 任务定位
                this.nbydetail.TaskLocationStr = newDetail.TaskLocationStr;
                this.nbydetail.TaskLocation = newDetail.TaskLocation;
                if (!string.IsNullOrEmpty(this.nbydetail.TaskLocationStr))
                {
                    var taskLocStrs = this.nbydetail.TaskLocationStr.Split('@');
                    if (taskLocStrs.Length >= 3)
                    {
                        this.map.Text = taskLocStrs[2];
                    }
                    else
                    {
                        this.map.Text = this.nbydetail.TaskLocationStr;
                    }

                    this.layoutmap.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.layoutmap.Visibility = ViewStates.Gone;
                } 
                #endregion
            }


            // Images are rebound on a full bind, when no list is cached, or when both lists exist
            // with different counts. A list with the same count but different URLs does not
            // rebind.
            if (bindAll ||this.nbydetail.HelpSegmentImage == null
                || (this.nbydetail.HelpSegmentImage != null && newDetail.HelpSegmentImage != null
                && this.nbydetail.HelpSegmentImage.Count != newDetail.HelpSegmentImage.Count))
            {
                #region 任务图片
                this.nbydetail.HelpSegmentImage = newDetail.HelpSegmentImage;
                // The adapter is replaced only for a non-empty list; an empty or null list leaves
                // the grid's current adapter in place.
                if (this.nbydetail.HelpSegmentImage != null && this.nbydetail.HelpSegmentImage.Count > 0)
                {
                    this.da = new detailimg_itemadapter(this, this.nbydetail.HelpSegmentImage);
                    this.gv.Adapter = this.da;
                }
                #endregion
            }

            // Only the model changes here; the follow sheet reads IsAttention when it is first
            // built and when the follow button is pressed.
            if (bindAll || this.nbydetail.IsAttention != newDetail.IsAttention)
            {
                #region 关注
                this.nbydetail.IsAttention = newDetail.IsAttention;
                #endregion
            }

            // Status fields travel in a TaskStateInfo, the type RebindStauts takes and the type
            // also passed in from RefreshRoomStatus and TryEnterRoom's Data, so one method binds
            // all three sources. StartTime maps to BidEndTime and RoomPeo maps to UserCount, and
            // RebindStauts maps them back.
            var stateInfo = new TaskStateInfo()
            {
                Amount = newDetail.Amount,
                BidEndTime = newDetail.StartTime,
                RemainTime = newDetail.RemainTime,
                RelationState = newDetail.MeState,
                TaskState = newDetail.TaskState,
                UserCount = newDetail.RoomPeo,
                FinishTime = newDetail.FinishTime,
            };

            this.RebindStauts(stateInfo, newDetail.TaskTime, bindAll);
        }

        /// <summary>
        /// On the first focus gain only, shows the first-use hint to a newly registered user who
        /// has not seen it yet. It then records under the user's id that the hint was shown, so
        /// later visits skip it for that user.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // Focus arrives once the window is on screen, and the popup is shown from there. The
            // guard keeps later focus gains, e.g. on return from the image pager, from repeating
            // the check.
            if (hasFocus &&!this.isCheckGuard)
            {
                this.isCheckGuard = true;

                var pp = ComponentManager.PreferenceProviderInstance();
                if (!pp.GetBool("IsShowTskDetail", this.XmUserId) && pp.GetBool("IsNewReg", this.XmUserId))
                {
                    this.ShowDetailRemind();
                    pp.SaveBool("IsShowTskDetail", true, this.XmUserId);
                }
            }
        }

        /// <summary>
        /// Binds the reward and the status panel. The reward is compared on its own. Everything
        /// else redraws only when bindAll is set or when the task state, relation, start time,
        /// finish time, people count or remaining time differs. taskTime is stored only inside that
        /// branch, so a change in task time alone is not drawn. The branch covers the right menu,
        /// the deadline text, the status label and countdown, and the bottom button.
        /// </summary>
        private void RebindStauts(TaskStateInfo stateInfo, string taskTime,bool bindAll = false)
        {

            if (bindAll || this.nbydetail.Amount != stateInfo.Amount)
            {
                this.nbydetail.Amount = stateInfo.Amount;
                // ToMoneyStr formats the integer amount for display.
                this.tvamout.Text = this.nbydetail.Amount.ToMoneyStr();
            }

            if (bindAll ||this.nbydetail.TaskState != stateInfo.TaskState
                 || this.nbydetail.MeState != stateInfo.RelationState
                 || this.nbydetail.StartTime != stateInfo.BidEndTime
                 || this.nbydetail.FinishTime != stateInfo.FinishTime
                 || this.nbydetail.RoomPeo != stateInfo.UserCount
                 || this.nbydetail.RemainTime != stateInfo.RemainTime)
            {
                this.nbydetail.TaskState = stateInfo.TaskState;
                this.nbydetail.MeState = stateInfo.RelationState;
                this.nbydetail.StartTime = stateInfo.BidEndTime;
                this.nbydetail.RemainTime = stateInfo.RemainTime;
                this.nbydetail.RoomPeo = stateInfo.UserCount;
                this.nbydetail.TaskTime = taskTime;
                this.nbydetail.FinishTime = stateInfo.FinishTime;

                #region 右上角按钮
                var mineUserid = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");
                // The menu is hidden when the user is the poster, detected either by the Master
                // relation or by the logged-in id matching ObvoNoId.
                if(this.nbydetail.MeState == ERelationState.Master || mineUserid == this.nbydetail.ObvoNoId)
                {
                    this.rightmenu.Visibility = ViewStates.Gone;
                }
                else
                {
                    this.rightmenu.Visibility = ViewStates.Visible; 
                }
                #endregion

                #region 左边时间


                // When a task time is present, running and finished tasks show a deadline built
                // from TaskTime and StartTime, and other states show the time limit in long and
                // short forms.
                if (!string.IsNullOrEmpty(this.nbydetail.TaskTime))
                {
                    if (nbydetail.TaskState == ETaskState.Running || nbydetail.TaskState == ETaskState.Finished)
                    {
                        this.limittime01.Text = this.nbydetail.TaskTime.ToTaskTimeTop(this.nbydetail.StartTime);
                        this.limittime02.Text = this.nbydetail.TaskTime.ToTaskTimeBottom(this.nbydetail.StartTime);
                        this.limittime03.Text = "前完成";
                    }
                    else
                    {
                        this.limittime01.Text = "限完成时间";
                        this.limittime02.Text = this.nbydetail.TaskTime.ToTaskTimeUnStartLong();
                        this.limittime03.Text = this.nbydetail.TaskTime.ToTaskTimeUnStartShort();
                    }
                }
                #endregion

                #region 右边状态    
                // Each state sets the status text and colour, the people count, which of the
                // countdown, its caption and the refresh control are visible, and the reward
                // colour and coin icon. Only Bidding keeps the countdown and the refresh control
                // visible.
                if (this.nbydetail.TaskState == ETaskState.Bidding)
                {
                    this.limituser01.Text = "等待中";
                    this.limituser01.SetTextColor(this.Resources.GetColor(Resource.Color.yiwancheng));
                    this.limituser02.Text = this.nbydetail.RoomPeo.ToString();

                    this.limituser04.Visibility = ViewStates.Visible;
                    this.tvlefttime.Visibility = ViewStates.Visible;
                    this.tvlefttimedes.Visibility = ViewStates.Visible;
                    this.tvlefttimedes.Text = "剩余等待时间";
                    this.tvlefttime.SetTextColor(this.Resources.GetColor(Resource.Color.dengdaicolor));
                    this.tvamout.SetTextColor(this.Resources.GetColor(Resource.Color.yiwancheng));
                    this.moneyicon.SetImageResource(Resource.Drawable.ic_coin_white);
                }
                else if (this.nbydetail.TaskState == ETaskState.Finished)
                {
                    this.limituser01.Text = "已完成";
                    this.limituser01.SetTextColor(this.Resources.GetColor(Resource.Color.wancheng));
                    this.limituser02.Text = this.nbydetail.RoomPeo.ToString();

                    this.limituser04.Visibility = ViewStates.Gone;
                    this.tvlefttime.Visibility = ViewStates.Gone;
                    this.tvlefttimedes.Visibility = ViewStates.Visible;

                    // The Finished and Canceled captions use FinishTime; the Running caption uses
                    // StartTime.
                    this.tvlefttimedes.Text = this.nbydetail.FinishTime.TimeStr() + "完成";

                    this.tvamout.SetTextColor(this.Resources.GetColor(Resource.Color.orange));
                    this.moneyicon.SetImageResource(Resource.Drawable.ic_coin_org);
                }
                else if (this.nbydetail.TaskState == ETaskState.Running)
                {
                    this.limituser01.Text = "进行中";
                    this.limituser01.SetTextColor(this.Resources.GetColor(Resource.Color.jinhxarngz));
                    this.limituser02.Text = this.nbydetail.RoomPeo.ToString();

                    this.tvlefttime.Visibility = ViewStates.Gone;
                    tvlefttimedes.Text = this.nbydetail.StartTime.TimeStr() + "开始";
                    this.tvlefttimedes.Visibility = ViewStates.Visible;

                    this.limituser04.Visibility = ViewStates.Gone;

                    this.tvamout.SetTextColor(this.Resources.GetColor(Resource.Color.yiwancheng));
                    this.moneyicon.SetImageResource(Resource.Drawable.ic_coin_white);
                }
                else if (this.nbydetail.TaskState == ETaskState.Canceled)
                {

                    this.limituser01.Text = "已取消";
                    this.limituser01.SetTextColor(this.Resources.GetColor(Resource.Color.wancheng));
                    this.limituser02.Text = this.nbydetail.RoomPeo.ToString();

                    this.tvlefttime.Visibility = ViewStates.Gone;
                    this.tvlefttimedes.Visibility = ViewStates.Visible;
                    this.tvlefttimedes.Text = nbydetail.FinishTime.TimeStr() + "取消";

                    this.limituser04.Visibility = ViewStates.Gone;
                    this.tvamout.SetTextColor(this.Resources.GetColor(Resource.Color.orange));
                    this.moneyicon.SetImageResource(Resource.Drawable.ic_coin_org);
                }
                else
                {
                    // Any other state shows a processing label and hides the countdown, its
                    // caption and the refresh control.
                    this.limituser01.Text = "处理中...";
                    this.limituser01.SetTextColor(this.Resources.GetColor(Resource.Color.dengdaicolor));
                    this.limituser02.Text = this.nbydetail.RoomPeo.ToString();

                    this.limituser04.Visibility = ViewStates.Gone;
                    this.tvlefttime.Visibility = ViewStates.Gone;
                    this.tvlefttimedes.Visibility = ViewStates.Gone;

                    this.tvamout.SetTextColor(this.Resources.GetColor(Resource.Color.orange));
                    this.moneyicon.SetImageResource(Resource.Drawable.ic_coin_org);
                }
               

                // The countdown is handled only when a start time is known; with DateTime.MinValue
                // the countdown views keep the settings made above.
                if (this.nbydetail.StartTime != DateTime.MinValue)
                {
                    if (this.nbydetail.TaskState == ETaskState.Bidding)
                    {
                        // RemainTime counts seconds. For example, 90 builds a 90000 ms timer that
                        // ticks every 1000 ms; each tick redraws tvlefttime and the end calls
                        // RefreshRoomStatus.
                        var time = Convert.ToInt64(nbydetail.RemainTime);//倒计时
                        if (time > 0)
                        {
                            // Any running timer is cancelled before a new one is created, so two
                            // countdowns do not write the same label or both fire a refresh.
                            if (timer != null)
                            {
                                timer.Cancel();
                                timer = new EventCountDownTimer(time * 1000, 1000);
                                timer.OnTicked += this.timer_OnTicked;
                                timer.OnFinished += this.timer_OnFinished;
                                timer.Start();
                            }
                            else
                            {
                                timer = new EventCountDownTimer(time * 1000, 1000);
                                timer.OnTicked += this.timer_OnTicked;
                                timer.OnFinished += this.timer_OnFinished;
                                timer.Start();
                            }
                        }
                        else
                        {
                            // A zero or negative remaining time shows a fixed value instead; the
                            // int literals concatenate as 0, giving 0'0''.
                            this.tvlefttime.Text = 00 + "'" + 00 + "''";
                        }
                    }
                    else
                    {
                        // Outside Bidding the countdown is stopped and hidden.
                        if (timer != null)
                        {
                            timer.Cancel();
                        }
                        this.tvlefttime.Visibility = ViewStates.Gone;
                    }
                }
                #endregion

                #region 底部抢按钮
                // Finished or canceled tasks hide the button and end the method here.
                if (this.nbydetail.TaskState == ETaskState.Canceled || this.nbydetail.TaskState == ETaskState.Finished)
                {
                    this.grab.Visibility = ViewStates.Gone;
                    return;
                }

                // In Bidding, the poster and room members get an enabled return-to-room label, a
                // user with no relation gets the help label, and a kicked user sees a disabled
                // button. Any other relation leaves the button as it was.
                if (this.nbydetail.TaskState == ETaskState.Bidding)
                {
                    if (this.nbydetail.MeState == ERelationState.Master
                      || this.nbydetail.MeState == ERelationState.InRoom
                      || this.nbydetail.MeState == ERelationState.BeSelected)
                    {
                        this.grab.Enabled = true;
                        this.grab.Visibility = ViewStates.Visible;
                        this.grab.Text = "回到房间";
                    }
                    else if (this.nbydetail.MeState == ERelationState.None)
                    {
                        this.grab.Enabled = true;
                        this.grab.Visibility = ViewStates.Visible;
                        this.grab.Text = "去帮TA";
                    }
                    else if (this.nbydetail.MeState == ERelationState.BeKicked)
                    {
                        this.grab.Enabled = false;
                        this.grab.Visibility = ViewStates.Visible;
                        this.grab.Text = "被TA抛弃了";
                    }
                }
                else if (this.nbydetail.TaskState == ETaskState.Running)
                {
                    // In Running only the poster and the selected helper see the button; it is
                    // hidden for everyone else.
                    if (this.nbydetail.MeState == ERelationState.Master
                    || this.nbydetail.MeState == ERelationState.BeSelected)
                    {
                        this.grab.Enabled = true;
                        this.grab.Visibility = ViewStates.Visible;
                        this.grab.Text = "回到房间";
                    }
                    else
                    {
                        this.grab.Visibility = ViewStates.Gone;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Runs FetchRemoteDetail on the thread pool. The method is async void, so callers do not
        /// wait for it.
        /// </summary>
        private async void LoadDetailFromRemote()
        {
            await Task.Run(new Action(this.FetchRemoteDetail));
        }

        /// <summary>
        /// Formats a clip-length string as minutes and seconds after rounding to whole seconds with
        /// Convert.ToInt32, e.g. 75 gives 1'15'' and 42 gives 42''. Seconds are not zero-padded, so
        /// 61 gives 1'1''.
        /// </summary>
        private string ShowAudioTime(string time)
        {
            double timesd = time.ToDouble();
            int timess = Convert.ToInt32(timesd);
            int seconds = timess % 60;//秒    
            int min = timess / 60;//分
            if (timess >= 60)
            {
                return min + "'" + seconds + "''";
            }
            else
            {
                return timess + "''";
            }
        }


        /// <summary>
        /// Returns the same rounded whole-second length as ShowAudioTime, for the seekbar maximum.
        /// Convert.ToInt32 rounds halves to even, so 7.5 gives 8 and 8.5 also gives 8.
        /// </summary>
        private int ShowAudioTimeInt(string time)
        {
            double timesd = time.ToDouble();
            int timess = Convert.ToInt32(timesd);
            return timess;
        }

        /// <summary>
        /// When the countdown ends, the room status is refreshed through the same Bidding check and
        /// two-second throttle as a manual refresh.
        /// </summary>
        private void timer_OnFinished(object sender, EventArgs e)
        {
            RefreshRoomStatus();
        }

        /// <summary>
        /// e is the remaining time in milliseconds, e.g. 125000 shows 2'5''. The label update is
        /// posted to the UI thread.
        /// </summary>
        private void timer_OnTicked(object sender, long e)
        {
            XmRunOnUiThread(() =>
            {
                this.tvlefttime.Text = e / 1000 / 60 + "'" + e / 1000 % 60 + "''";
            });
        }

        /// <summary>
        /// Releases what outlives the views: it cancels the countdown and swallows any exception,
        /// dismisses and disposes the follow sheet, stops the audio player if it is working, and
        /// forces a garbage collection.
        /// </summary>
        protected override void OnDestroy()
        {
            if (this.timer != null)
            {
                try
                {
                    this.timer.Cancel();
                }
                catch { }
            }

            if (this.popattention != null)
            {
                this.popattention.Dismiss();
                this.popattention.Dispose();
            }
            base.OnDestroy();
            // The player is a shared instance that outlives this screen, so a clip still playing
            // is stopped here rather than continuing to report to this activity.
            if (XmAudioPlayer.Instance.IsWorking)
            {
                XmAudioPlayer.Instance.Stop();
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Audio callbacks reset the icon and progress on Stop and Error, and move the seekbar
        /// on Playing, as described at the seekbar setup.
        /// </summary>
        public void ReportState(string p0, AudioState state, object sateValue)
        {
            switch (state)
            {
                case AudioState.Downloading:
                    break;
                case AudioState.Preparing:
                    break;
                // Each Playing report advances the bar by one step toward the Max set in
                // RebindData.
                case AudioState.Playing:
                    this.seekbar.Progress = this.seekbar.Progress + 1;
                    break;
                case AudioState.Stop:
                    this.XmRunOnUiThread(() =>
                    {
                        this.ivsound.SetImageResource(Resource.Drawable.audio_playing15);
                        this.seekbar.Progress = 0;
                    });
                    break;
                case AudioState.Paused:
                    break;
                case AudioState.Cancaled:
                    break;
                case AudioState.Error:
                    this.XmRunOnUiThread(() =>
                    {
                        this.ivsound.SetImageResource(Resource.Drawable.audio_playing15);
                    });
                    break;
                // A completed clip resets the bar to zero and leaves the icon unchanged; the Stop
                // case is the one that resets the icon as well.
                case AudioState.PlayCompleted:
                    this.seekbar.Progress = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on the thread pool. It fetches the full record for the cached task id and blocks
        /// until the call returns. On the UI thread it then merges the record with RebindData,
        /// which redraws only changed sections, and replaces nbydetail with the server object. A
        /// null result leaves the screen as loaded from the cache or the Intent.
        /// </summary>
        private void FetchRemoteDetail()
        {
            var hp = BusinessManager.HelpTaskServiceInstance();
            var serverResult = hp.GetTaskFullInfo(nbydetail.TaskId).GetAwaiter().GetResult();
            if (serverResult != null)
            {
                if (!string.IsNullOrEmpty(serverResult.ObvoNoId.ToString()))
                {
                    this.XmRunOnUiThread(() =>
                    {
                        this.RebindData(serverResult);
                        // Swapping in the server object after the merge makes it the model that
                        // later comparisons, clicks and refreshes use.
                        nbydetail = serverResult;
                    });
                }
            }
        }
    }
}
