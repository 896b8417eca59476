/*
 * Shows the waiting room of one task while it is in bidding: the owner's avatar, up to nine
 * helpers ordered by distance, a countdown of the remaining bidding time and a notice line.
 * OnCreate builds ten fixed UserHolder slots. LoadRoomInfoFromCache then fills them from the local
 * record and hands over to LoadRoomInfoFromServer, which replaces roomInfo and may switch to the
 * chat screen or close this one. After that, LocalMsgCenter messages for the same task id (entry,
 * leave, state change, selection, reminder) update roomInfo and the slots one at a time, keeping
 * helpers packed from slot 1 upward in rising distance. Blocking work runs in Task.Run, and view
 * changes are posted through XmRunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Obvono.Shared;
using ObvoNo.Messages;
using Obvono.Core;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using Android.Graphics;
using Android.Media;
using Android.Content.Res;
using Android.Text;
using Obvono.Shared.LocalDb;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Obvono.Enums;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Shared.Core;
using System.Timers;
using android = global::Android;
using System.Threading.Tasks;
using Obvono.Shared.Messages;

namespace com.solredex
{
    /// <summary>
    /// SingleTask launch mode keeps at most one instance of this screen in its task, and the layout
    /// is locked to portrait.
    /// </summary>
    [Activity(Label = "activity_userroom", Theme = "@style/Theme.MyHoloLight", LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_userroom : ActivityBase, IMsgReceiver
    {

        /// <summary>
        /// Current room state. The cache and server loads replace it as a whole, and incoming
        /// messages change it in place (task state, start and remaining time, selected users).
        /// </summary>
        private TaskRoom roomInfo;
        /// <summary>
        /// Ten fixed slots created in InitView: index 0 is the owner and indexes 1 to 9 are
        /// helpers, with Info null marking an empty slot. The insert and remove routines shift
        /// entries instead of leaving gaps, so occupied slots stay contiguous from index 0. The
        /// gallery adapter is given this same list, so slot changes appear there after
        /// NotifyDataSetChanged.
        /// </summary>
        private List<UserHolder> _userHolderList;
        private ImageButton back;
        private TextView tvroomname;
        private ImageButton iboperate;
        private TextView tvnotice;
        private GalleryNew gallery;
        private LinearLayout layout_peoinfo;
        private room_peoinfo_itemadapter da;
        /// <summary>
        /// Used with DisplayUtil.dip2px to turn the dp avatar sizes into pixels.
        /// </summary>
        private float scale;//DPI密度
        private TextView tvminutes;
        private TextView tvseconds;
        //菜单窗口
        private PopupWindow popmenu;
        //倒计时
        private EventCountDownTimer timer;

        /// <summary>
        /// Read from the "taskid" extra. Every incoming message is compared against it, and it is
        /// passed on to the chat and detail screens.
        /// </summary>
        private string _taskId;
        /// <summary>
        /// Handle returned by RegistMsgReceiver; UnRegisterEvent needs it to remove this receiver.
        /// </summary>
        private Guid msgRegId;

        //离开原因
        private PopupWindow popleavereason;
        private string leavereason;
        private Button btnfirst;
        private Button btnsecond;
        private Button btnthree;
        private Button btnsure;
        private Button btncancel;
        private EditText etreasonother;
        private LinearLayout layoutother;
        private LinearLayout layoutarrow;
        private ImageView arrowleft;
        private ImageView arrowright;

        private Button btnurge;

        /// <summary>
        /// UTC time of the last urge tap that was accepted. DateTime.MinValue means none yet; taps
        /// that come within 2 seconds of this time are turned away.
        /// </summary>
        private DateTime lastRemindTime;
        public activity_userroom()
        {
        }

        public activity_userroom(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer)
            : base(javaRef, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            // The order matters: InitView must find the views and build the holders before
            // RegEvents attaches handlers to them, and both must run before the load that binds
            // data into them.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_userroom);
            var extras = this.Intent.Extras;
            _taskId = extras.GetString("taskid");
            InitView();
            RegEvents();

            // This is an async void call, so OnCreate returns before any cache or server data has
            // been bound.
            LoadRoomInfoFromCache(_taskId);
        }

        /// <summary>
        /// 初始化控件显示参数
        /// </summary>
        private void InitView()
        {
            back = FindViewById<ImageButton>(Resource.Id.back);

            gallery = FindViewById<GalleryNew>(Resource.Id.gallery);
            layout_peoinfo = FindViewById<LinearLayout>(Resource.Id.layout_peoinfo);
            // The screen density is read once here and kept in scale for all the size conversions
            // below.
            DisplayMetrics metric = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metric);
            this.scale = metric.Density;
            // Per-slot avatar sizes in dp, largest for the owner and smaller further out. For
            // example, at density 2 the owner's 104 dp is about 208 px.
            int header0_size = DisplayUtil.dip2px(104, this.scale);
            int header1_size = DisplayUtil.dip2px(80, this.scale);
            int header2_size = DisplayUtil.dip2px(80, this.scale);
            int header3_size = DisplayUtil.dip2px(75, this.scale);
            int header4_size = DisplayUtil.dip2px(72, this.scale);
            int header5_size = DisplayUtil.dip2px(72, this.scale);
            int header6_size = DisplayUtil.dip2px(70, this.scale);
            int header7_size = DisplayUtil.dip2px(65, this.scale);
            int header8_size = DisplayUtil.dip2px(65, this.scale);
            int header9_size = DisplayUtil.dip2px(54, this.scale);

            // Each slot gets its own loader option, built from the placeholder image and half of
            // that slot's pixel size.
            var op0 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header0_size / 2);
            var op1 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header1_size / 2);
            var op2 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header2_size / 2);
            var op3 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header3_size / 2);
            var op4 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header4_size / 2);
            var op5 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header5_size / 2);
            var op6 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header6_size / 2);
            var op7 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header7_size / 2);
            var op8 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header8_size / 2);
            var op9 = XmImageLoader.XmInstance.CreateNearByTaskDetailHeaderOption(Resource.Drawable.pic_load_header_user, header9_size / 2);

            // Slot 0 (the owner) has no sex or distance views. The nine sex and distance views
            // belong to slots 1 to 9, so their suffixes are one lower than the head index (sx0 and
            // tv0 go with head1).
            _userHolderList = new List<UserHolder>();
            var iv0 = FindViewById<ImageView>(Resource.Id.head0);
            var iv1 = FindViewById<ImageView>(Resource.Id.head1);
            var iv2 = FindViewById<ImageView>(Resource.Id.head2);
            var iv3 = FindViewById<ImageView>(Resource.Id.head3);
            var iv4 = FindViewById<ImageView>(Resource.Id.head4);
            var iv5 = FindViewById<ImageView>(Resource.Id.head5);
            var iv6 = FindViewById<ImageView>(Resource.Id.head6);
            var iv7 = FindViewById<ImageView>(Resource.Id.head7);
            var iv8 = FindViewById<ImageView>(Resource.Id.head8);
            var iv9 = FindViewById<ImageView>(Resource.Id.head9);

            var tv0 = FindViewById<TextView>(Resource.Id.distance0);
            var tv1 = FindViewById<TextView>(Resource.Id.distance1);
            var tv2 = FindViewById<TextView>(Resource.Id.distance2);
            var tv3 = FindViewById<TextView>(Resource.Id.distance3);
            var tv4 = FindViewById<TextView>(Resource.Id.distance4);
            var tv5 = FindViewById<TextView>(Resource.Id.distance5);
            var tv6 = FindViewById<TextView>(Resource.Id.distance6);
            var tv7 = FindViewById<TextView>(Resource.Id.distance7);
            var tv8 = FindViewById<TextView>(Resource.Id.distance8);

            var sx0 = FindViewById<ImageView>(Resource.Id.sex0);
            var sx1 = FindViewById<ImageView>(Resource.Id.sex1);
            var sx2 = FindViewById<ImageView>(Resource.Id.sex2);
            var sx3 = FindViewById<ImageView>(Resource.Id.sex3);
            var sx4 = FindViewById<ImageView>(Resource.Id.sex4);
            var sx5 = FindViewById<ImageView>(Resource.Id.sex5);
            var sx6 = FindViewById<ImageView>(Resource.Id.sex6);
            var sx7 = FindViewById<ImageView>(Resource.Id.sex7);
            var sx8 = FindViewById<ImageView>(Resource.Id.sex8);

            // The last argument is the drawable that BindUserHolder sets as the avatar background
            // (SelectedGreen) for the owner and for selected helpers.
            _userHolderList.Add(new UserHolder(iv0, null, null, op0, header0_size, global::com.solredex.Resource.Drawable.corner_green_light));
            _userHolderList.Add(new UserHolder(iv1, sx0, tv0, op1, header1_size, global::com.solredex.Resource.Drawable.corner_green_deep));
            _userHolderList.Add(new UserHolder(iv2, sx1, tv1, op2, header2_size, global::com.solredex.Resource.Drawable.corner_green_shen));
            _userHolderList.Add(new UserHolder(iv3, sx2, tv2, op3, header3_size, global::com.solredex.Resource.Drawable.corner_green_fen));
            _userHolderList.Add(new UserHolder(iv4, sx3, tv3, op4, header4_size, global::com.solredex.Resource.Drawable.corner_green_hong));
            _userHolderList.Add(new UserHolder(iv5, sx4, tv4, op5, header5_size, global::com.solredex.Resource.Drawable.corner_green_red));
            _userHolderList.Add(new UserHolder(iv6, sx5, tv5, op6, header6_size, global::com.solredex.Resource.Drawable.corner_green_org));
            _userHolderList.Add(new UserHolder(iv7, sx6, tv6, op7, header7_size, global::com.solredex.Resource.Drawable.corner_green_loam));
            _userHolderList.Add(new UserHolder(iv8, sx7, tv7, op8, header8_size, global::com.solredex.Resource.Drawable.corner_green_ye));
            _userHolderList.Add(new UserHolder(iv9, sx8, tv8, op9, header9_size, global::com.solredex.Resource.Drawable.corner_green_bule));

            // The adapter shares _userHolderList, so gallery positions match slot indexes.
            // Head_Click depends on this when it selects the same index.
            da = new room_peoinfo_itemadapter(this, true, _userHolderList, null, true);
            this.gallery.Adapter = da;
            this.gallery.Clickable = true;
            this.gallery.ItemClick += gallery_ItemClick;

            tvroomname = FindViewById<TextView>(Resource.Id.tvroomname);

            iboperate = FindViewById<ImageButton>(Resource.Id.iboperate);

            tvminutes = FindViewById<TextView>(Resource.Id.tvminutes);
            tvseconds = FindViewById<TextView>(Resource.Id.tvseconds);
            tvnotice = FindViewById<TextView>(Resource.Id.tvnotice);

            layoutarrow = FindViewById<LinearLayout>(Resource.Id.layoutarrow);
            arrowleft = FindViewById<ImageView>(Resource.Id.arrowleft);
            arrowright = FindViewById<ImageView>(Resource.Id.arrowright);

            btnurge = FindViewById<Button>(Resource.Id.btnurge);
        }

        /// <summary>
        /// Tapping a card in the gallery closes the detail panel and its arrows; Head_Click is what
        /// opens them.
        /// </summary>
        private void gallery_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            layout_peoinfo.Visibility = ViewStates.Gone;
            layoutarrow.Visibility = ViewStates.Gone;
            GC.Collect();
        }

        //注册事件
        private void RegEvents()
        {
            this.back.Click += back_Click;
            this.iboperate.Click += iboperate_Click;
            foreach (var one in _userHolderList)
            {
                one.Head.Click += Head_Click;
            }

            // Subscribes to the five room message types that ReceiveMsg dispatches. The returned
            // id is kept so that OnDestroy can unregister.
            msgRegId = LocalMsgCenter.Instance.RegistMsgReceiver(this, (int)XmMessageType.ENTRY_ROOM, (int)XmMessageType.LEAVE_ROOM, (int)XmMessageType.ROOM_STATE_CHANGE, (int)XmMessageType.ROOM_SELECT_CHANGE, (int)XmMessageType.REMIND_ROOM);

            this.gallery.ItemSelected += gallery_ItemSelected;
            this.arrowleft.Click += arrowleft_Click;
            this.arrowright.Click += arrowright_Click;

            this.btnurge.Click += btnurge_Click;
        }

        /// <summary>
        /// Rate limited: a tap within 2 seconds of the last accepted tap only shows a toast. For
        /// example, with an accepted tap at 10.0 s, a tap at 11.5 s is refused (1.5 &lt;= 2) and
        /// one at 12.5 s goes through. Refused taps do not move lastRemindTime.
        /// </summary>
        async void btnurge_Click(object sender, EventArgs e)
        {
            if (lastRemindTime != DateTime.MinValue)
            {
                var span = DateTime.UtcNow - lastRemindTime;
                if (span.TotalSeconds <= 2)
                {
                    Toast.MakeText(this, "已经在催啦，别急啦！", ToastLength.Short).Show();
                    return;
                }
            }
            lastRemindTime = DateTime.UtcNow;
            // The loading indicator and the disabled button stay in place until the background
            // call returns, which blocks repeat taps while a request is in flight.
            ShowLoading("提交中", false);
            this.btnurge.Clickable = false;
            await Task.Run(() =>
            {
                // The server call runs off the UI thread. On success the returned text becomes the
                // notice; on failure the error text is shown as HTML in a toast.
                var rst = BusinessManager.RoomServiceInstance().RemindTask(_taskId);
                if (rst.Successed)
                {
                    ShowNotifyMsg(rst.Data);
                    NotifyInCome(false, true);
                }
                else
                {
                    if (rst.ErrorMessage == null)
                    {
                        // A null error is replaced with a default message so that Html.FromHtml
                        // always gets a string.
                        rst.ErrorMessage = "提交失败";
                    }
                    XmRunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage), ToastLength.Short).Show();
                    });
                }

            });
            HideLoading();
            this.btnurge.Clickable = true;
        }

        void arrowright_Click(object sender, EventArgs e)
        {
            // Counts occupied slots. Because they are contiguous, sum - 1 is the last gallery
            // position that holds a user. For example, an owner with 3 helpers gives sum 4, so
            // moving right stops at position 3.
            var sum = this._userHolderList.Count(o => o.Info != null);
            if (this.gallery.SelectedItemPosition != sum - 1)
            {
                this.gallery.SetSelection(this.gallery.SelectedItemPosition + 1);
            }
        }

        void arrowleft_Click(object sender, EventArgs e)
        {
            // Moving left stops at position 0, the owner.
            if (this.gallery.SelectedItemPosition != 0)
            {
                this.gallery.SetSelection(this.gallery.SelectedItemPosition - 1);
            }
        }

        void gallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Every change of selection recalculates which arrows to show for the new position.
            ShowArrow();

            GC.Collect();
        }

        /// <summary>
        /// With fewer than two occupied slots there is nothing to scroll to, so the whole arrow bar
        /// is hidden. At the first position only the right arrow shows, at the last only the left,
        /// and anywhere between both. An arrow that shows gets HideDh for 250 ms and then ShowDh
        /// for 500 ms, both at 0.75f.
        /// </summary>
        public void ShowArrow()
        {
            var sum = this._userHolderList.Count(o => o.Info != null);
            if (sum > 1)
            {
                this.layoutarrow.Visibility = ViewStates.Visible;
                if (this.gallery.SelectedItemPosition == 0)
                {
                    this.arrowleft.Visibility = ViewStates.Gone;
                    AnimationHelper.HideDh(this.arrowleft, 0.75f, 250);
                    this.arrowright.Visibility = ViewStates.Visible;
                    AnimationHelper.HideDh(this.arrowright, 0.75f, 250);
                    AnimationHelper.ShowDh(this.arrowright, 0.75f, 500);
                }
                else if (this.gallery.SelectedItemPosition == (sum - 1))
                {
                    this.arrowleft.Visibility = ViewStates.Visible;
                    AnimationHelper.HideDh(this.arrowleft, 0.75f, 250);
                    AnimationHelper.ShowDh(this.arrowleft, 0.75f, 500);
                    this.arrowright.Visibility = ViewStates.Gone;
                    AnimationHelper.HideDh(this.arrowright, 0.75f, 250);
                }
                else
                {
                    this.arrowleft.Visibility = ViewStates.Visible;
                    AnimationHelper.HideDh(this.arrowleft, 0.75f, 250);
                    AnimationHelper.ShowDh(this.arrowleft, 0.75f, 500);
                    this.arrowright.Visibility = ViewStates.Visible;
                    AnimationHelper.HideDh(this.arrowright, 0.75f, 250);
                    AnimationHelper.ShowDh(this.arrowright, 0.75f, 500);
                }
            }
            else
            {
                this.layoutarrow.Visibility = ViewStates.Gone;
            }
        }

        //展示头部资料
        private void BindHead()
        {
            // Does nothing until roomInfo and its Master are set. The title joins the owner's
            // nickname, ClassifyStr and a single or multi label chosen by HelperNum. It is called
            // from background threads, so the text is set through XmRunOnUiThread.
            if (roomInfo != null && roomInfo.Master != null)
            {
                XmRunOnUiThread(() =>
                {
                    string helpnum;
                    if (roomInfo.HelperNum == HelperNum.Single)
                    {
                        helpnum = "单人";
                    }
                    else
                    {
                        helpnum = "多人";
                    }
                    tvroomname.Text = roomInfo.Master.NickName + "/" + roomInfo.ClassifyStr + "/" + helpnum;
                });
            }
        }

        //展示RemindTime
        private void BindState()
        {
            // Acts only while the task is Bidding. RemainTime is taken as whole seconds, so 125
            // starts a 125000 ms countdown that ticks every 1000 ms.
            if (roomInfo != null && roomInfo.TaskState == ETaskState.Bidding)
            {
                var toatalseconds = Convert.ToInt64(roomInfo.RemainTime);
                if (toatalseconds > 0)
                {
                    XmRunOnUiThread(() =>
                    {
                        if (timer != null)
                        {
                            // Any running countdown is cancelled, ignoring exceptions from Cancel,
                            // and replaced. This way a state message or a second load restarts the
                            // display from the new remaining time instead of running two timers.
                            try
                            {
                                timer.Cancel();
                            }
                            catch
                            {
                            }

                            timer = new EventCountDownTimer(toatalseconds * 1000, 1000);
                            timer.OnTicked += timer_OnTicked;
                            timer.OnFinished += timer_OnFinished;

                            timer.Start();
                        }
                        else
                        {
                            timer = new EventCountDownTimer(toatalseconds * 1000, 1000);
                            timer.OnTicked += timer_OnTicked;
                            timer.OnFinished += timer_OnFinished;

                            timer.Start();
                        }
                    });
                }
                else
                {
                    // With no time left the display shows 0 and 0, and any existing timer is left
                    // as it is.
                    XmRunOnUiThread(() =>
                    {
                        this.tvminutes.Text = "0";
                        this.tvseconds.Text = "0";
                    });
                }
            }

        }

        void timer_OnTicked(object sender, long e)
        {
            // The argument is the remaining milliseconds. For example, 125000 gives 125 s, shown
            // as 2 minutes and 5 seconds. Integer division truncates, so 125999 shows the same,
            // and values have no zero padding.
            var minutes = (e / 1000) / 60;
            var sec = (e / 1000) % 60;
            XmRunOnUiThread(() =>
            {
                tvminutes.Text = minutes + "";
                tvseconds.Text = sec + "";
            });
        }

        /// <summary>
        /// When the countdown finishes, nothing further happens on this screen.
        /// </summary>
        void timer_OnFinished(object sender, EventArgs e)
        {
        }

        //绑定Users,绑定A在B->C从左往右无序依次排开
        private void BindUserList()
        {
            // Rebuilds every slot from roomInfo. It is skipped until roomInfo has users and an
            // owner. All slots are cleared first, so users who have disappeared since the last
            // load do not remain.
            if (roomInfo == null || this.roomInfo.Users == null || this.roomInfo.Master == null)
            {
                return;
            }
            foreach (var one in _userHolderList)
            {
                one.Info = null;
                one.IsSelected = false;
            }
            // IsMaster is only ever set on slot 0, and no code resets it.
            _userHolderList[0].IsMaster = true;
            var master = this.roomInfo.Master;
            var headinfo = LRoomUserProfile.FromUserInfo(master);
            headinfo.ObvoNoId = master.ObvoNoId;
            _userHolderList[0].Info = headinfo;
            IList<NearyByUser> users = this.roomInfo.Users;
            // Helpers are placed nearest first into slots 1 onward. Only the nearest nine users
            // fit the ten-holder list.
            var ordUser = users.OrderBy(o => o.Distance).ToList();
            // For example, 12 users give len = min(12, 9) = 9 and the three farthest are not
            // shown; 3 users give 3, leaving slots 4 to 9 empty.
            int len = Math.Min(ordUser.Count, _userHolderList.Count - 1);
            for (int i = 0; i < len; i++)
            {
                var one = ordUser[i];
                var info = LRoomUserProfile.FromUserInfo(one);
                info.ObvoNoId = one.ObvoNoId;
                _userHolderList[i + 1].Info = info;
                // A helper is highlighted when its ObvoNoId is in roomInfo.SelectedUsers; a null
                // list leaves every helper unselected.
                if (this.roomInfo.SelectedUsers != null && this.roomInfo.SelectedUsers.Contains(info.ObvoNoId))
                {
                    _userHolderList[i + 1].IsSelected = true;
                }
                else
                {
                    _userHolderList[i + 1].IsSelected = false;
                }
            }
            // Since C# 5 each foreach iteration captures its own variable, so each posted closure
            // binds its own holder. Passing false skips the fade-in, so a full reload does not
            // re-animate every avatar.
            foreach (var one in _userHolderList)
            {
                XmRunOnUiThread(() =>
                {
                        BindUserHolder(one,false);
                });
            }
            XmRunOnUiThread(() =>
            {
                da.NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// Draws one slot from its Info, IsMaster and IsSelected, always on the UI thread. An
        /// occupied slot gets its avatar loaded at the slot's own size. The owner always gets the
        /// green background and is never animated. A helper gets the sex icon, distance text and
        /// either the selected background or none. With showDh true (the default) a helper's avatar
        /// fades in through ShowDh; with false its alpha is set straight to 1.
        /// </summary>
        private void BindUserHolder(UserHolder holder,bool showDh=true)
        {
            XmRunOnUiThread(() =>
            {
                if (holder.Info != null)
                {
                    XmImageLoader.XmInstance.DisplayHeader(holder.Info.HeadImageUrl, holder.Head, holder.HeadOption, holder.HeadWidth, holder.HeadWidth);

                    if (holder.IsMaster)
                    {
                        holder.Head.SetBackgroundResource(holder.SelectedGreen);
                    }
                    else
                    {
                        holder.Sex.Visibility = ViewStates.Visible;
                        if (holder.Info.Sex == ESex.Male)
                        {
                            // Any Sex value other than Male, including an unset one, gets the
                            // women icon.
                            holder.Sex.SetImageResource(Resource.Drawable.female_man);
                        }
                        else
                        {
                            holder.Sex.SetImageResource(Resource.Drawable.female_women);
                        }
                        holder.Distance.Text = holder.Info.Distance;
                        holder.Distance.Visibility = ViewStates.Visible;

                        if (showDh)
                        {
                            AnimationHelper.ShowDh(holder.Head, 1f, 500);
                        }
                        else
                        {
                            holder.Head.Alpha = 1;
                        }

                        if (holder.IsSelected)
                        {
                            holder.Head.SetBackgroundResource(holder.SelectedGreen);
                        }
                        else
                        {
                            holder.Head.SetBackgroundResource(0);
                        }

                    }

                }
                else
                {
                    // Slot 0 has no sex or distance views, so these are null there; hence the
                    // checks.
                    if (holder.Distance != null)
                    {
                        holder.Distance.Visibility = ViewStates.Gone;
                    }
                    if (holder.Sex != null)
                    {
                        holder.Sex.Visibility = ViewStates.Gone;
                    }
                    if (holder.Head != null)
                    {
                        // An empty slot is reset to the placeholder, has its background removed
                        // and is made fully transparent. It keeps its place in the layout but
                        // cannot be seen.
                        holder.Head.SetImageResource(Resource.Drawable.pic_load_header_user);
                    }
                    if (holder.Head != null)
                    {
                        holder.Head.SetBackgroundResource(0);
                        holder.Head.Alpha = 0;
                    }

                }
            });
        }

        //进入聊天室界面
        private void OpenChat()
        {
            // The countdown is cancelled first so that it stops ticking after the screen changes.
            // The chat screen gets the same task id, and Finish removes this screen so that
            // pressing back from chat does not return here.
            XmRunOnUiThread(() =>
            {
                if (timer != null)
                {
                    try
                    {
                        timer.Cancel();
                    }
                    catch
                    {
                    }
                }
                var intent = new Intent(this, typeof(activity_chat));
                intent.PutExtra("taskid", _taskId);
                this.StartActivity(intent);
                this.Finish();
            });
        }

        /// <summary>
        /// 展示操作菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void iboperate_Click(object sender, EventArgs e)
        {
            // The menu is built on the first tap and reused; later taps only show it again below
            // the button. It is 140 dp wide and as tall as its content.
            if (popmenu == null)
            {
                this.popmenu = new PopupWindow();
                DisplayMetrics metric = new DisplayMetrics();
                this.WindowManager.DefaultDisplay.GetMetrics(metric);
                var convertView2 = this.LayoutInflater.Inflate(Resource.Layout.room_operate, null);
                var layoutdetail = convertView2.FindViewById<LinearLayout>(Resource.Id.layoutdetail);
                var layoutexit = convertView2.FindViewById<LinearLayout>(Resource.Id.layoutexit);
                layoutdetail.Click += layoutdetail_Click;
                layoutexit.Click += layoutexit_Click;
                this.popmenu = new PopupWindow(convertView2, DisplayUtil.dip2px(140, metric.Density), ViewGroup.LayoutParams.WrapContent);
                // An empty BitmapDrawable background together with OutsideTouchable and Focusable
                // lets a tap outside the popup, or the back key, dismiss it.
                this.popmenu.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
                this.popmenu.Focusable = true;
                this.popmenu.OutsideTouchable = true;
                this.popmenu.ContentView = convertView2;
            }

            this.popmenu.ShowAsDropDown(this.iboperate, 10, 0);
        }

        /// <summary>
        /// Opens the task detail screen with the owner's nickname, head image and the task id. This
        /// room stays open underneath.
        /// </summary>
        private void layoutdetail_Click(object sender, EventArgs e)
        {
            this.popmenu.Dismiss();
            var intent = new Intent(this, typeof(task_detail));

            var extras = new Bundle();
            extras.PutString("nickname", this.roomInfo.Master.NickName);
            extras.PutString("headimg", this.roomInfo.Master.HeadImg);

            extras.PutString("taskid", this._taskId);
            intent.PutExtras(extras);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Asks for confirmation first. Yes leaves the room and then closes the dialog; No only
        /// closes the dialog. The handlers belong to this dialog instance, so each tap on exit
        /// creates a new set.
        /// </summary>
        void layoutexit_Click(object sender, EventArgs e)
        {
            this.popmenu.Dismiss();
            var tips = new SystemAlertDialogManager(this);
            tips.ShowRecordingDialog("要离开房间吗？", "离开", "留下");

            tips.YesClicked += (a, b) =>
            {
                LeaveRoom();
                tips.CloseDialog();
            };
            tips.NoClicked += (a, b) =>
            {
                tips.CloseDialog();
            };
        }


        

        //退出房间
        private void LeaveRoom()
        {
            // The leave call runs off the UI thread. An empty or null result means success: a
            // toast is shown and the screen closes. Any other text is an error message, shown as
            // HTML, and the screen stays open.
            Task.Run(() =>
            {
                var roomservice = BusinessManager.RoomServiceInstance();

                //处理离开房间事情
                string rst = roomservice.LeaveRoom(_taskId);
                if (string.IsNullOrEmpty(rst))
                {
                    XmRunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "你已退出房间", ToastLength.Short).Show();
                        Finish();
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        if (rst == null)
                        {
                            rst = "";
                        }
                       Toast.MakeText(this, Html.FromHtml(rst), ToastLength.Short).Show();
                    });
                }
            });
        }

        void back_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// 首先从本地加载，然后从服务器加载数据
        /// </summary>
        /// <param name="taskId"></param>
        async void LoadRoomInfoFromCache(string taskId)
        {
            await Task.Run(() =>
            {
                ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(taskId, this.XmUserId);
            });
            await Task.Run(() =>
            {
                var tuple = UserDb.GetMyTaskRecord(taskId, true, true, false);
                if (tuple != null)
                {
                    this.roomInfo = tuple.ToTaskRoom();
                    if (tuple.LatestMsg == null)
                    {
                        // A null last message is treated as empty so that Html.FromHtml always
                        // gets a string.
                        tuple.LatestMsg = "";
                    }
                    var lastNotic = Html.FromHtml(tuple.LatestMsg);
                    XmRunOnUiThread(() =>
                    {
                        tvnotice.SetText(lastNotic, TextView.BufferType.Spannable);
                    });
                    BindHead();
                    BindState();
                    // BindUserList is posted to the UI thread, while BindHead and BindState post
                    // their own view work.
                    XmRunOnUiThread(BindUserList);
                }
            });
            LoadRoomInfoFromServer(_taskId);
        }


        /// <summary>
        /// A successful answer decides the screen's fate. Running opens the chat, Bidding replaces
        /// roomInfo and rebinds everything, and any other state closes the screen. A failed request
        /// shows the error (or a default text) and closes the screen too. So once the server has
        /// answered, this screen remains only for a room that is in bidding.
        /// </summary>
        async void LoadRoomInfoFromServer(string taskId)
        {
            await Task.Run(() =>
            {
                var rst = BusinessManager.RoomServiceInstance().RoomDetail(taskId);
                if (rst.Successed)
                {
                    if (rst.Data.TaskState == ETaskState.Running)
                    {
                        this.OpenChat();
                        return;
                    }
                    if (rst.Data.TaskState == ETaskState.Bidding)
                    {
                        this.roomInfo = rst.Data;
                        if (this.roomInfo.SelectedUsers == null)
                        {
                            // A non-null SelectedUsers lets BindUserList and ChooseUser check and
                            // change the selection directly.
                            this.roomInfo.SelectedUsers = new List<long>();
                        }
                        this.BindHead();
                        this.BindState();
                        XmRunOnUiThread(this.BindUserList);
                    }
                    else
                    {
                        XmRunOnUiThread(() =>
                        {
                            this.Finish();
                        });
                    }
                    return;
                }
                XmRunOnUiThread(() =>
                {
                    if (rst.ErrorMessage == null)
                    {
                        rst.ErrorMessage = "稍候重试";
                    }
                    Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage), ToastLength.Short).Show();
                    this.Finish();
                });
            });
           
        }

        //头像监听
        private void Head_Click(object sender, EventArgs e)
        {
            // Finds the slot that owns the tapped ImageView. For an occupied slot it opens the
            // detail panel with the gallery on the same index, since gallery positions follow slot
            // indexes. Taps on empty slots are ignored.
            var img = sender as ImageView;
            var item = _userHolderList.FirstOrDefault((o) => o.Head == img);
            if (item.Info != null)
            {
                var index = this._userHolderList.IndexOf(item);
                layout_peoinfo.Visibility = ViewStates.Visible;
                this.gallery.SetSelection(index);
                ShowArrow();
            }
        }

        /// <summary>
        /// Entry point called by LocalMsgCenter. QUIT_APP closes the screen whatever the task.
        /// Every other type must carry this screen's task id; otherwise, or for an unknown type,
        /// the method returns null without marking the message handled. It always returns null.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            if (msgIntent.Msg.MessageType == (int)XmMessageType.QUIT_APP)
            {
                XmRunOnUiThread(() =>
                {
                    this.Finish();
                });
                return null;
            }

            switch (msgIntent.Msg.MessageType)
            {
                case (int)XmMessageType.ENTRY_ROOM:
                    {
                        var msg = msgIntent.Msg as EntryRoomMessage;
                        if (msg.TaskId != this._taskId)
                        {
                            return null;
                        }
                        Instance_OnEntryRoom(msg);
                    }
                    break;
                case (int)XmMessageType.LEAVE_ROOM://退出房间
                    {
                        var msg = msgIntent.Msg as LeaveRoomMessage;
                        if (msg.TaskId != this._taskId)
                        {
                            return null;
                        }
                        Instance_OnLeaveRoom(msg);
                    }
                    break;
                case (int)XmMessageType.ROOM_STATE_CHANGE:
                    {
                        var msg = msgIntent.Msg as RoomStateMessage;
                        if (msg.TaskId != this._taskId)
                        {
                            return null;
                        }
                        Instance_OnRoomStateChange(msg);
                    }
                    break;
                case (int)XmMessageType.ROOM_SELECT_CHANGE:
                    {
                        var msg = msgIntent.Msg as RoomSelectMessage;
                        if (msg.TaskId != this._taskId)
                        {
                            return null;
                        }
                        this.OnSelectMessage(msg);
                    }
                    break;
                case (int)XmMessageType.REMIND_ROOM:
                    {
                        var msg = msgIntent.Msg as RemindRoomMessage;
                        if (msg.TaskId != this._taskId)
                        {
                            return null;
                        }
                        ProcessRemindMsg(msg);
                    }
                    break;
                default:
                    return null;
            }
            // The message is marked handled, with HandLevel raised by one, only while this screen
            // is visible. The unread count for this task is cleared in every case, because this
            // screen already shows the room's changes.
            if (ActivityIsVisiable)
            {
                msgIntent.Handled = true;
                msgIntent.HandLevel = msgIntent.HandLevel + 1;

                NotifyInCome(false, true);
            }
            ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(this._taskId, this.XmUserId);
            return null;
        }

        /// <summary>
        /// Shows the reminder text. If the reminding user currently has a slot, their avatar
        /// replays the ShowDh fade; users without a slot only change the notice.
        /// </summary>
        private void ProcessRemindMsg(RemindRoomMessage msg)
        {
            ShowNotifyMsg(msg.NotiMsg);
            var holder = this._userHolderList.Where(o => o.Info != null && o.Info.ObvoNoId == msg.RemindUserId).FirstOrDefault();
            if (holder != null)
            {
                if (holder.Head != null)
                {
                    XmRunOnUiThread(() =>
                    {
                        AnimationHelper.ShowDh(holder.Head, 1f, 500);
                    });
                }
            }
        }

        //记过状态发生改变
        void Instance_OnRoomStateChange(RoomStateMessage obj)
        {
            // The notice always changes. Bidding updates the state, start time and remaining time
            // and restarts the countdown. Running opens the chat only if the current user is among
            // the selected users; otherwise, as for every other state, the message is shown as a
            // toast and the screen closes.
            XmRunOnUiThread(() =>
                {
                    ShowNotifyMsg(obj.NotiMsg);
                });
            switch (obj.ToState)
            {
                case ETaskState.Bidding:
                    {
                        this.roomInfo.TaskState = obj.ToState;
                        this.roomInfo.StartTime = obj.StartTime;
                        this.roomInfo.RemainTime = obj.RemainTime;
                        this.BindState();
                    }
                    break;
                case ETaskState.Running:
                    {
                        if (obj.SelectedUsers != null && obj.SelectedUsers.Contains(XmUserId))
                        {
                            this.OpenChat();
                        }
                        else
                        {
                            XmRunOnUiThread(() =>
                            {
                                // A null notice is replaced with an empty string before HTML
                                // parsing.
                                if (obj.NotiMsg == null)
                                {
                                    obj.NotiMsg = "";
                                }
                                var b = Html.FromHtml(obj.NotiMsg);
                                Toast.MakeText(this, b, ToastLength.Short).Show();
                                this.Finish();
                            });
                        }
                    }
                    break;
                default:
                    {
                        XmRunOnUiThread(() =>
                        {
                            if (obj.NotiMsg == null)
                            {
                                obj.NotiMsg = "";
                            }
                            var b = Html.FromHtml(obj.NotiMsg);
                            Toast.MakeText(this, b, ToastLength.Short).Show();
                            this.Finish();
                        });
                    }
                    break;
            }
        }

        private void OnSelectMessage(RoomSelectMessage obj)
        {
            // Shows the notice, then applies the selection change through ChooseUser, which also
            // saves it locally.
            XmRunOnUiThread(() =>
            {
                ShowNotifyMsg(obj.NotiMsg);
            });
            this.ChooseUser(obj.TargetUserId, obj.IsSelected);
        }

        //有人进入房间
        void Instance_OnEntryRoom(EntryRoomMessage obj)
        {
            // The newcomer's distance is measured from the owner's location, because helpers are
            // ordered by distance from the owner. A user who already has a slot is ignored, so
            // repeated entry messages do not create duplicates.
            XmRunOnUiThread(() =>
                {
                    ShowNotifyMsg(obj.NotiMsg);
                });
            obj.EntryUser.Distance = GeoHelper.GetDistance(this.roomInfo.Master.Location, obj.EntryUser.Location);
            obj.EntryUser.DistanceStr = GeoHelper.GetDistanceStr(this.roomInfo.Master.Location, obj.EntryUser.Location);
            var info = LRoomUserProfile.FromUserInfo(obj.EntryUser);

            var matchUser = this._userHolderList.FirstOrDefault(o => o.Info != null && o.Info.ObvoNoId == info.ObvoNoId);
            if (matchUser != null)
            {
                return;
            }
            double distance = info.Dis;
            // This count excludes the owner slot. When all nine helper slots are full, the
            // farthest helper is dropped, or the newcomer is not shown if it is the farthest.
            int holderCount = this._userHolderList.Count(o => o.Info != null) - 1;
            if (holderCount >= this._userHolderList.Count - 1)
            {
                if (this._userHolderList[this._userHolderList.Count - 1].Info.Dis <= distance)
                {
                    return;
                }
                holderCount = this._userHolderList.Count - 2;
            }

            // With no helpers yet, the newcomer goes straight into slot 1.
            if (holderCount == 0)
            {
                this._userHolderList[1].Info = info;
                this._userHolderList[1].IsSelected = false;
                this.BindUserHolder(this._userHolderList[1]);
            }
            else
            {
                // One step of an insertion sort, walking down from the last occupied helper slot.
                // Each helper farther away than the newcomer moves one slot right, and the
                // newcomer goes just after the first helper that is not farther. For example, with
                // slots 1 to 3 at 100, 300 and 500, a newcomer at 250 moves 500 to slot 4 and 300
                // to slot 3, then lands in slot 2. An equal distance goes after the existing
                // helper, because the comparison is strict.
                for (int i = holderCount; i > 0; i--)
                {
                    if (this._userHolderList[i].Info.Dis > distance)
                    {
                        this._userHolderList[i + 1].Info = this._userHolderList[i].Info;
                        this._userHolderList[i + 1].IsSelected = this._userHolderList[i].IsSelected;
                        this.BindUserHolder(this._userHolderList[i + 1]);
                        // When even slot 1 was farther away, the newcomer is the nearest and takes
                        // slot 1 after everyone has shifted.
                        if (i == 1)
                        {
                            this._userHolderList[1].Info = info;
                            this._userHolderList[1].IsSelected = false;
                            this.BindUserHolder(this._userHolderList[1]);
                        }
                    }
                    else
                    {
                        this._userHolderList[i + 1].Info = info;
                        this._userHolderList[i + 1].IsSelected = false;
                        this.BindUserHolder(this._userHolderList[i + 1]);
                        break;
                    }
                }
            }
            XmRunOnUiThread(() =>
            {
                da.NotifyDataSetChanged();
            });
        }

        //有人退出房间
        void Instance_OnLeaveRoom(LeaveRoomMessage obj)
        {
            // Shows the notice, then removes the leaving user's slot and selection.
            XmRunOnUiThread(() =>
            {
                ShowNotifyMsg(obj.NotiMsg);
            });
            RemoveUser(obj.LeaveUserId);
        }

        /// <summary>
        /// If the leaving user is the current user, and forceRemove is false, the screen closes,
        /// and the slot removal below still runs. The owner's slot is never removed. holderCount
        /// counts occupied slots including the owner, so holderCount - 1 is the last occupied
        /// index.
        /// </summary>
        private void RemoveUser(long xmUserId,bool forceRemove=false)
        {
            if (!forceRemove&&xmUserId == this.XmUserId)
            {
                XmRunOnUiThread(() =>
                {
                    this.Finish();
                });
            }
            var valid = this._userHolderList.Where(o => o.Info != null && o.Info.ObvoNoId == xmUserId).FirstOrDefault();
            if (valid != null && !valid.IsMaster)
            {
                int index = this._userHolderList.IndexOf(valid);
                int holderCount = this._userHolderList.Count(o => o.Info != null);

                if (index == holderCount - 1)
                {
                    this._userHolderList[index].Info = null;
                    this._userHolderList[index].IsSelected = false;
                    this.BindUserHolder(this._userHolderList[index]);
                }
                else
                {
                    // Each later slot moves one place left and the old last slot is cleared. For
                    // example, with owner, A, B, C, D in slots 0 to 4 (holderCount 5), removing B
                    // at index 2 copies C into 2 and D into 3, then clears 4, leaving A, C, D.
                    for (int i = index; i < holderCount - 1; i++)
                    {
                        this._userHolderList[i].Info = this._userHolderList[i + 1].Info;
                        this._userHolderList[i].IsSelected = this._userHolderList[i + 1].IsSelected;
                        this.BindUserHolder(this._userHolderList[i]);
                        if (i == holderCount - 2)
                        {
                            this._userHolderList[i + 1].Info = null;
                            this._userHolderList[i + 1].IsSelected = false;
                            this.BindUserHolder(this._userHolderList[i + 1]);
                        }
                    }
                }
                
                // The removed user also leaves the selection, so they are not highlighted again
                // after a rebuild.
                if (this.roomInfo.SelectedUsers.Contains(xmUserId))
                {
                    this.roomInfo.SelectedUsers.Remove(xmUserId);
                }
                XmRunOnUiThread(() =>
                {
                    da.NotifyDataSetChanged();
                });
            }
        }

        

        /// <summary>
        /// Only users who currently have a slot are affected. In single-helper rooms SelectedUsers
        /// is reduced to just the chosen id; in multi-helper rooms the id is added without
        /// duplicates. Deselecting removes the id. If SelectedUsers is null the list is left alone,
        /// but the slot highlight still changes.
        /// </summary>
        private void ChooseUser(long obvonoId, bool chooseOrNot)
        {
            var isSingle = this.roomInfo.HelperNum == HelperNum.Single;

            var targetUserHolder = this._userHolderList.Where(o => o.Info != null && o.Info.ObvoNoId == obvonoId).FirstOrDefault();
            if (targetUserHolder == null)
            {
                return;
            }
            if (this.roomInfo.SelectedUsers != null)
            {
                if (chooseOrNot)
                {
                    if (isSingle)
                    {
                        this.roomInfo.SelectedUsers.Clear();
                        this.roomInfo.SelectedUsers.Add(obvonoId);
                    }
                    else
                    {
                        if (!this.roomInfo.SelectedUsers.Contains(obvonoId))
                        {
                            this.roomInfo.SelectedUsers.Add(obvonoId);
                        }
                    }
                }
                else
                {
                    if (this.roomInfo.SelectedUsers.Contains(obvonoId))
                    {
                        this.roomInfo.SelectedUsers.Remove(obvonoId);
                    }
                }
            }
            // In single mode a selection first removes the highlight from every slot, so at most
            // one helper appears selected.
            if (isSingle)
            {
                if (chooseOrNot)
                {
                    foreach (var one in this._userHolderList)
                    {
                        if (one.IsSelected == true)
                        {
                            one.IsSelected = false;
                            BindUserHolder(one);
                        }
                    }
                }
            }
            targetUserHolder.IsSelected = chooseOrNot;
            BindUserHolder(targetUserHolder);
            XmRunOnUiThread(() =>
            {
                da.NotifyDataSetChanged();
            });
            // The resulting selection is written to UserDb for this task.
            UserDb.UpdateTaskSelectUsers(this._taskId, this.roomInfo.SelectedUsers);
        }

        //显示通知内容
        private void ShowNotifyMsg(string msg)
        {
            // Callable from any thread. A null message becomes an empty string before HTML
            // parsing. All four animations are started on tvnotice in the same UI pass, with the
            // text replaced between the outgoing and incoming pairs. The last one started slides
            // the text up from 50 px below into place over 500 ms.
            XmRunOnUiThread(() =>
            {
                var translatea1 = new TranslateAnimation(0, 0, 0, 50);
                translatea1.Duration = 500;
                translatea1.FillAfter = true;
                tvnotice.StartAnimation(translatea1);


                var alphaa1 = new AlphaAnimation(1, 0);
                alphaa1.Duration = 500;
                alphaa1.FillAfter = true;
                tvnotice.StartAnimation(alphaa1);

                if (msg == null)
                {
                    msg = "";
                }
                tvnotice.SetText(Android.Text.Html.FromHtml(msg), TextView.BufferType.Spannable);

                var alphaa2 = new AlphaAnimation(0, 1);
                alphaa2.Duration = 500;
                alphaa2.FillAfter = true;
                tvnotice.StartAnimation(alphaa2);

                var translatea2 = new TranslateAnimation(0, 0, 50, 0);
                translatea2.Duration = 500;
                translatea2.FillAfter = true;
                tvnotice.StartAnimation(translatea2);
            });
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // While the detail panel is open, back closes it and its arrows and consumes the key.
            // Otherwise the default handling applies.
            if (keyCode == Keycode.Back && this.layout_peoinfo.Visibility == ViewStates.Visible)
            {
                this.layout_peoinfo.Visibility = ViewStates.Gone;
                this.layoutarrow.Visibility = ViewStates.Gone;
                GC.Collect();
                return true;
            }
            else
                return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Stops the countdown (ignoring exceptions from Cancel), disposes the adapter and the menu
        /// popup, and unregisters from LocalMsgCenter, so that no further room messages reach this
        /// destroyed screen.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (timer != null)
            {
                try
                {
                    timer.Cancel();
                }
                catch
                {
                }
            }
            if (da != null)
            {
                da.Dispose();
            }

            if (popmenu != null)
            {
                popmenu.Dismiss();
                popmenu.Dispose();
            }

            UnRegisterEvent();
            GC.Collect();
        }

        private void UnRegisterEvent()
        {
            // Uses the id saved in RegEvents.
            LocalMsgCenter.Instance.RemoveReceiver(msgRegId);
        }

        #region IMsgReceiver Members

        /// <summary>
        /// Returns the fixed value 1 to the message center; how that value ranks receivers is
        /// decided there.
        /// </summary>
        public int Priority
        {
            get
            {
                return 1;
            }
        }

        #endregion
    }
}
