/*
 * Runs the chat room screen for one task. It loads the room record and the first page of messages
 * from the local database, asking the server for the room only when the cached record has no
 * users. It binds them to the message list, a strip of up to ten member heads and a gallery of
 * member cards, and keeps them current through a subscription to the local message center. Text,
 * voice, photo and location sends each insert a local record as Transing, add it to _msgList on
 * the UI thread, refresh the list, then upload in the background and set the record to Done or
 * Error. Leave, kick and cancel requests, votes and forced results go through the chat service and
 * update both roomInfo and the matching apply records in _msgList. Work runs in Task.Run with
 * blocking GetAwaiter().GetResult(), and additions to _msgList are posted back through
 * XmRunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Shared;
using Obvono.Shared.LocalDb;
using Obvono.Enums;
using ObvoNo.Messages;
using System.Threading.Tasks;
using Java.Util;
using Java.Text;
using com.solredex.controls;
using System.IO;
using Xamarin.Media;
using com.solredex.Activitys.HelpMe;

namespace com.solredex
{
    /// <summary>
    /// Portrait-only, single-task activity. Within this class, _taskId is read only in OnCreate, so
    /// the room shown is fixed by the intent that created the instance.
    /// </summary>
    [Activity(Label = "activity_chat", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class activity_chat : ActivityBase, Obvono.Shared.Messages.IMsgReceiver, IXListViewListener
    {
        #region 分页数据
        /// <summary>
        /// Zero-based page number used for the last page query. onRefresh does not increment it; it
        /// recomputes it from _msgList.Count each time.
        /// </summary>
        private int PageIndex { get; set; }
        /// <summary>
        /// Number of records asked for per page. A page that comes back shorter than this is taken
        /// as the last one and turns pull-to-refresh off.
        /// </summary>
        private const int PageSize = 20;
        #endregion
        #region 图库选择
        /// <summary>
        /// Request code for the camera intent. OnActivityResult turns the captured image into a
        /// photo message.
        /// </summary>
        private const int TAKE_PICTURE = 10000;
        /// <summary>
        /// Request code for the gallery picker. The same number is also registered in RegisterMsg,
        /// and ReceiveMsg finishes the activity when a message of this type arrives.
        /// </summary>
        private const int ChoosePic = 10001;
        #endregion

        #region 消息类型
        /// <summary>
        /// Message type codes. They are compared with ChatMsgRecord.MsgType and MessageType, and
        /// RegisterMsg subscribes to them by number.
        /// </summary>
        private const int MsgTypeText = 1551;
        private const int MsgTypePhoto = 1552;
        private const int MsgTypeVoice = 1554;
        private const int MsgTypeLocation = 1556;
        private const int MsgTypeFinish = 1563;
        private const int MsgTypeVote = 1570;
        /// <summary>
        /// Each request type (leave 1580, kick 1581, cancel 1582) has a result type exactly ten
        /// higher. Result handlers find the original request rows by ServerId equal to the result's
        /// VoteId.
        /// </summary>
        private const int MsgTypeReqLeave = 1580;
        private const int MsgTypeReqKick = 1581;
        private const int MsgTypeReqCancelTask = 1582;
        private const int MsgTypeReqLeaveResult = 1590;
        private const int MsgTypeReqKickResult = 1591;
        private const int MsgTypeReqCancelTaskResult = 1592;
        /// <summary>
        /// Not a chat message. It reports that the transfer of a local record has finished, and
        /// ReceiveMsg matches it to a row by LMsgId.
        /// </summary>
        private const int MsgNotifyChatDone = 10012;
        #endregion

        #region Private Fields
        /// <summary>
        /// Room and task record. It stays null until the background task in LoadRoomInfo assigns
        /// it, and it is updated in place afterwards (TaskState, SelectedUsers, PraisedHistory).
        /// </summary>
        private MyTaskRecord roomInfo;
        /// <summary>
        /// Task id from the launching intent. Every database query, service call and message filter
        /// in this class is keyed by it.
        /// </summary>
        private string _taskId;
        /// <summary>
        /// Every user of the room, with the master inserted at index 0 if missing. MyChatAdapter
        /// receives this list, presumably to resolve message senders.
        /// </summary>
        private IList<NearyByUser> allUsers;
        /// <summary>
        /// Members shown in the head strip: the master plus everyone in roomInfo.SelectedUsers.
        /// Users are removed from it when a leave or kick result says Yes.
        /// </summary>
        private IList<NearyByUser> inUsers;
        /// <summary>
        /// Backing list shared with MyChatAdapter. Older pages are inserted at index 0 and new or
        /// sent messages are appended, so the list stays in display order.
        /// </summary>
        private List<ChatMsgRecord> _msgList;
        /// <summary>
        /// True when the input area is hidden. BindChatChannel sets it, and ShowPopMenu reads it
        /// once when it first builds the menu.
        /// </summary>
        private bool closeChat;
        private Obvono.Core.IGpsProvider gpsProvider;
        /// <summary>
        /// Registration handle from RegistMsgReceiver. It stays Guid.Empty until RegisterMsg's task
        /// has run, and OnDestroy unregisters only a non-empty id.
        /// </summary>
        private Guid regId;
        /// <summary>
        /// Turned on when someone else's voice message starts playing. While it is on, finishing
        /// one clip starts the next unread received voice clip after it.
        /// </summary>
        private bool autoPlayVoice;
        /// <summary>
        /// Set when the list changes while the activity is not visible. OnResume then calls
        /// NotifyDataSetChanged once and clears the flag.
        /// </summary>
        private bool needNotifyChanged;
        #endregion


        /// <summary>
        /// Pull-to-refresh message list. RegEvents sets this activity as its listener, so onRefresh
        /// is called when the user pulls down.
        /// </summary>
        public chat_listview lv_chat;
        /// <summary>
        /// Message adapter. It is null until BindChatList runs inside LoadRoomInfo's background
        /// task.
        /// </summary>
        private MyChatAdapter da;
        private Button btn_send;
        private ImageButton ib_add;
        private LinearLayout layout_pic;
        private EditText et_sendtxt;
        private TextView tvTitle;
        /// <summary>
        /// Screen density from SetBaseOption. It is used to convert dip sizes to pixels.
        /// </summary>
        private float scale;
        /// <summary>
        /// Head image size in pixels (104 dip at the current density). It is passed as both width
        /// and height when header images are displayed.
        /// </summary>
        private int headimgwidth;
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions option;
        /// <summary>
        /// Ten holders, one per header ImageView, in slot order. The same list is the card
        /// gallery's data source, so slot index and gallery position are the same number.
        /// </summary>
        private List<ChoosedUserHolder> _chooseduserHolderList;
        private GalleryNew gachatuser;
        private activity_chat_userinfo_adapter chatuserda;
        /// <summary>
        /// Overlay that holds the member card gallery and its arrows. The back key and a tap on a
        /// card hide it.
        /// </summary>
        private LinearLayout peoinfo;
        private LinearLayout emoticons;
        /// <summary>
        /// Pager with two emoticon grids. vpager_PageSelected moves the page indicator.
        /// </summary>
        private Android.Support.V4.View.ViewPager vpager;
        private List<View> gridViewlist;
        private ImageButton ibemotion;
        private ImageView indicatorcurrent;
        private ImageView indictorother;
        private LinearLayout layoutPhoto;
        private LinearLayout layoutCamera;
        private LinearLayout layoutLocation;
        private LinearLayout layoutCard;
        private ImageButton back;
        private ImageButton ibsound;
        private LinearLayout layouttext;
        private LinearLayout linearLayoutChat;
        /// <summary>
        /// Characters for the first emoticon page. A grid item's position indexes straight into
        /// this list.
        /// </summary>
        private List<string> emotionlist1;
        /// <summary>
        /// Characters for the second emoticon page, indexed the same way by gv2_ItemClick.
        /// </summary>
        private List<string> emotionlist2;
        private AudioRecorderButton id_recorder_button;
        private ImageButton menu;
        /// <summary>
        /// Drop-down room menu. ShowPopMenu builds it once and reuses it.
        /// </summary>
        private PopupWindow popmenu;
        private LinearLayout layoutdetail;
        private LinearLayout layoutconfirm;
        private LinearLayout layoutcancel;
        /// <summary>
        /// True when the current user owns the room (roomInfo.ObvoNoId equals XmUserId). It decides
        /// between cancel-room and leave-room flows and is passed to the card adapter.
        /// </summary>
        private bool isMaster;
        /// <summary>
        /// Reason picker popup. ExitRoomReason inflates a new one each time it opens.
        /// </summary>
        private PopupWindow popleavereason;
        /// <summary>
        /// Reason chosen in the picker, taken from the selected preset button or else the trimmed
        /// free text.
        /// </summary>
        private string leavereason;
        private Button btnfirst;
        private Button btnsecond;
        private Button btnthree;
        private Button btnsure;
        private Button btncancel;
        private EditText etreasonother;
        private LinearLayout layoutother;
        /// <summary>
        /// Chooses the picker's texts: true for a member leaving, false for the master cancelling.
        /// </summary>
        private bool ifleave;
        /// <summary>
        /// Separately inflated copy of the activity layout. It is used only as the anchor view for
        /// the reason popup.
        /// </summary>
        private ViewGroup parent;
        private LinearLayout layoutchatClosed;
        private LinearLayout layoutarrow;
        private ImageView arrowleft;
        private ImageView arrowright;
        /// <summary>
        /// Whether onRefresh should fetch another page. LoadRoomInfo sets it and onRefresh may
        /// clear it, but nothing sets it back to true.
        /// </summary>
        private bool hasMoreChatMsg;
        /// <summary>
        /// Guard so that only one location lookup and report runs at a time. It is cleared when the
        /// lookup is skipped, fails or finishes reporting.
        /// </summary>
        private bool isReporting;
        /// <summary>
        /// UTC time of the last successful location report. While it is less than a minute old,
        /// UpdateLocation skips the lookup.
        /// </summary>
        private DateTime lastRptTime;
        /// <summary>
        /// MsgId of the received voice clip that was playing when recording started. 0 means none,
        /// and it is reset after recording ends.
        /// </summary>
        private long lastPlayVoiceId;

        public activity_chat()
        {
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java instance.
        /// </summary>
        public activity_chat(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Startup order matters: InitView must run before LoadRoomInfo, whose background task uses
        /// lv_chat, gachatuser and the holders, and before RegEvents, which attaches handlers to
        /// those views.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.activity_chat);

            // This inflation is not attached to the window. It only serves as the parent passed to
            // ExitRoomReason for ShowAtLocation.
            parent = (ViewGroup)this.LayoutInflater.Inflate(Resource.Layout.activity_chat, null);

            // AdjustResize shrinks the window when the keyboard opens, so the input bar stays
            // above it. StateHidden keeps the keyboard closed when the screen opens.
            Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateHidden);

            // The launching intent must carry extras with a "taskid" string; all later loading
            // depends on it.
            var param = this.Intent.Extras;
            _taskId = param.GetString("taskid");

            // Computes the density, the head size in pixels and the header image options used
            // later by BindHeadUserList.
            SetBaseOption();

            //获取地理位置
            gpsProvider = Obvono.AndroidDriver.ComponentManager.CreateGpsProvier();


            // Reads the last report time stored for this user. If nothing is stored, lastRptTime
            // stays DateTime.MinValue, so the first UpdateLocation call asks for a location right
            // away.
            string lastEnterTimeStr = Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetString("LastReportLocationTime", this.XmUserId);
            if (!string.IsNullOrEmpty(lastEnterTimeStr))
            {
                lastRptTime = Convert.ToDateTime(lastEnterTimeStr);
            }

            // LoadRoomInfo returns at once and finishes on a background thread, so the handlers
            // attached in RegEvents can fire before roomInfo, da or chatuserda exist.
            InitView();
            LoadRoomInfo();

            GetEmotionList();
            RegEvents();
        }

        /// <summary>
        /// Nothing extra is saved. A recreated activity reloads everything from the task id in its
        /// intent.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

        }

        /// <summary>
        /// Measures the default display to get its density, then converts the 104 dip head size to
        /// pixels. The image options receive half of that pixel size.
        /// </summary>
        private void SetBaseOption()
        {
            DisplayMetrics metrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;
            headimgwidth = DisplayUtil.dip2px(104f, scale);
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.deault_header, headimgwidth / 2);
        }

        /// <summary>
        /// Only looks views up and wraps the ten head ImageViews in holders; no data is bound here.
        /// </summary>
        private void InitView()
        {
            lv_chat = this.FindViewById<chat_listview>(Resource.Id.lv_chat);
            btn_send = this.FindViewById<Button>(Resource.Id.btn_send);
            ib_add = this.FindViewById<ImageButton>(Resource.Id.ib_add);
            et_sendtxt = this.FindViewById<EditText>(Resource.Id.et_sendtxt);
            layout_pic = this.FindViewById<LinearLayout>(Resource.Id.layout_pic);
            tvTitle = this.FindViewById<TextView>(Resource.Id.tvTitle);

            ImageView ivchat1 = this.FindViewById<ImageView>(Resource.Id.ivchatuser1);
            ImageView ivchat2 = this.FindViewById<ImageView>(Resource.Id.ivchatuser2);
            ImageView ivchat3 = this.FindViewById<ImageView>(Resource.Id.ivchatuser3);
            ImageView ivchat4 = this.FindViewById<ImageView>(Resource.Id.ivchatuser4);
            ImageView ivchat5 = this.FindViewById<ImageView>(Resource.Id.ivchatuser5);
            ImageView ivchat6 = this.FindViewById<ImageView>(Resource.Id.ivchatuser6);
            ImageView ivchat7 = this.FindViewById<ImageView>(Resource.Id.ivchatuser7);
            ImageView ivchat8 = this.FindViewById<ImageView>(Resource.Id.ivchatuser8);
            ImageView ivchat9 = this.FindViewById<ImageView>(Resource.Id.ivchatuser9);
            ImageView ivchat10 = this.FindViewById<ImageView>(Resource.Id.ivchatuser10);

            this.gachatuser = this.FindViewById<GalleryNew>(Resource.Id.gachatuser);
            this.peoinfo = this.FindViewById<LinearLayout>(Resource.Id.peoinfo);
            this.emoticons = this.FindViewById<LinearLayout>(Resource.Id.emoticons);
            vpager = this.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.emoticonsviewpager);
            ibemotion = this.FindViewById<ImageButton>(Resource.Id.ibemotion);
            indicatorcurrent = FindViewById<ImageView>(Resource.Id.indicatorcurrent);
            indictorother = FindViewById<ImageView>(Resource.Id.indictorother);
            ibsound = this.FindViewById<ImageButton>(Resource.Id.ibsound);
            layouttext = FindViewById<LinearLayout>(Resource.Id.layouttext);
            linearLayoutChat = FindViewById<LinearLayout>(Resource.Id.linearLayoutChat);
            id_recorder_button = this.FindViewById<AudioRecorderButton>(Resource.Id.id_recorder_button);
            // The recorder gets the task id before any recording can start.
            id_recorder_button.SetTaskId(_taskId);

            menu = FindViewById<ImageButton>(Resource.Id.menu);

            layoutPhoto = FindViewById<LinearLayout>(Resource.Id.layoutPhoto);
            layoutCamera = FindViewById<LinearLayout>(Resource.Id.layoutCamera);
            layoutCard = FindViewById<LinearLayout>(Resource.Id.layoutCard);
            layoutLocation = FindViewById<LinearLayout>(Resource.Id.layoutLocation);

            back = FindViewById<ImageButton>(Resource.Id.back);

            // Holders are added in slot order 1 to 10. Later code uses their list index as the
            // gallery position and as the slot filled by inUsers[index].
            _chooseduserHolderList = new List<ChoosedUserHolder>();
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat1));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat2));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat3));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat4));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat5));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat6));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat7));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat8));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat9));
            _chooseduserHolderList.Add(new ChoosedUserHolder(ivchat10));

            layoutchatClosed = FindViewById<LinearLayout>(Resource.Id.layoutchatClosed);
            layoutarrow = FindViewById<LinearLayout>(Resource.Id.layoutarrow);
            arrowleft = FindViewById<ImageView>(Resource.Id.arrowleft);
            arrowright = FindViewById<ImageView>(Resource.Id.arrowright);
        }
        /// <summary>
        /// Starts two independent background tasks: one clears the stored unread count for this
        /// task, the other loads the room and builds the screen.
        /// </summary>
        private void LoadRoomInfo()
        {
            Task.Run(() =>
            {
                ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(_taskId, this.XmUserId);
            });



            // Everything in this task runs off the UI thread. View work is posted through
            // XmRunOnUiThread, but roomInfo, _msgList, allUsers and inUsers are assigned here
            // directly.
            Task.Run(() =>
            {
                //缓存取群信息加载界面
                this.roomInfo = UserDb.GetMyTaskRecord(_taskId, true, true, true);

                //加载第一页
                PageIndex = 0;
                // Page 0 is the page shown at the bottom of the list; onRefresh inserts later
                // pages above it.
                this._msgList = UserDb.MyTaskMsgRecords(_taskId, PageSize, PageIndex).GetAwaiter().GetResult();
                // A short first page means there is nothing older. Example: 12 records gives
                // hasMoreChatMsg false. Exactly 20 records enables pulling; if there are no more,
                // the next onRefresh gets an empty page and turns pulling off.
                if (_msgList.Count < PageSize)
                {
                    hasMoreChatMsg = false;

                    XmRunOnUiThread(() =>
                    {
                        lv_chat.setPullRefreshEnable(false);
                    });
                }
                else
                {
                    hasMoreChatMsg = true;

                    XmRunOnUiThread(() =>
                    {
                        lv_chat.setPullRefreshEnable(true);
                    });
                }


                // Asks the room service only when there is no cached record or it has no user
                // list. The server record replaces the cached one.
                if (this.roomInfo == null || this.roomInfo.Users == null)
                {
                    //从网上取群信息加载界面
                    var rstRoom = Obvono.AndroidDriver.BusinessManager.RoomServiceInstance().RoomDetail(_taskId);
                    if (rstRoom.Successed && rstRoom.Data != null)
                    {
                        roomInfo = rstRoom.Data.ToMyTaskRecord();
                    }
                }

                // With no room from either source the activity finishes, and none of the Bind
                // methods or RegisterMsg run.
                if (roomInfo == null)
                {
                    XmRunOnUiThread(() =>
                    {
                        this.Finish();
                    });
                    return;
                }

                // allUsers is the same list object as roomInfo.Users, so inserting the master here
                // also changes roomInfo.Users.
                allUsers = roomInfo.Users;
                if (!allUsers.Any(o => o.ObvoNoId == this.roomInfo.ObvoNoId))
                {
                    allUsers.Insert(0, roomInfo.Master);
                }

                // Example: Users A (master), B and C, with SelectedUsers {C}, gives inUsers = [A,
                // C], so slot 1 shows A and slot 2 shows C.
                inUsers = allUsers.Where(o => o.ObvoNoId == roomInfo.ObvoNoId || roomInfo.SelectedUsers.Contains(o.ObvoNoId)).ToList();
                if (roomInfo.ObvoNoId == this.XmUserId)
                {
                    isMaster = true;
                }
                else
                {
                    isMaster = false;
                }

                // Order is required. The holders must be filled before BindUserCards hands them to
                // the gallery adapter. BindChatChannel calls chatuserda, so it must follow
                // BindUserCards. RegisterMsg comes last, so incoming messages only arrive once
                // _msgList and da exist.
                BindHeadUserList();
                BindUserCards();
                BindChatList();
                BindChatChannel();
                RegisterMsg();
            });
        }

        /// <summary>
        /// Pull-to-refresh callback. It loads one older page and inserts it above the current rows,
        /// or turns pulling off when nothing is left.
        /// </summary>
        public void onRefresh()
        {
            // With nothing more to load it only stops the spinner and disables pulling, without
            // querying the database.
            if (!hasMoreChatMsg)
            {
                XmRunOnUiThread(() =>
                {
                    lv_chat.stopRefresh();
                    lv_chat.setPullRefreshEnable(false);
                });
                return;
            }

            Task.Run(() =>
            {
                // The page to load is derived from how many rows are held. mok counts the rows
                // beyond whole pages, such as sent or received messages added after loading.
                this.PageIndex = _msgList.Count / PageSize;
                int mok = _msgList.Count % PageSize;
                // Example: with 45 rows, PageIndex is 2 and mok is 5. Page 2 is fetched and its
                // last 5 entries are dropped before insertion, so 15 rows are added above the
                // existing 45.
                List<ChatMsgRecord> rst = UserDb.MyTaskMsgRecords(_taskId, PageSize, this.PageIndex).GetAwaiter().GetResult();

                int selectIndex = this.lv_chat.SelectedItemPosition;
                if (rst != null && rst.Count > 0)
                {
                    // A short page means this was the oldest page, so later pulls do nothing.
                    if (rst.Count != PageSize)
                    {
                        this.hasMoreChatMsg = false;
                    }

                    // With no extra rows the whole page is inserted. Otherwise its last mok
                    // entries are removed first, as in the example above.
                    if (mok == 0)
                    {
                        XmRunOnUiThread(() => this._msgList.InsertRange(0, rst));
                    }
                    else
                    {
                        rst.RemoveRange(rst.Count - mok, mok);
                        XmRunOnUiThread(() => this._msgList.InsertRange(0, rst));
                    }

                    // When the screen is hidden, OnResume will also refresh the adapter.
                    if (!this.ActivityIsVisiable)
                    {
                        this.needNotifyChanged = true;
                    }

                    XmRunOnUiThread(() =>
                    {
                        this.da.NotifyDataSetChanged();
                        // After rst.Count rows are inserted above, the old first row sits at
                        // position rst.Count. Selecting it keeps the user's place instead of
                        // jumping to the new top.
                        this.lv_chat.SetSelection(rst.Count);
                        lv_chat.stopRefresh();
                        if (!hasMoreChatMsg)
                        {
                            lv_chat.setPullRefreshEnable(false);
                        }
                    });
                    return;
                }

                // An empty or null page also ends paging for the rest of this instance.
                this.hasMoreChatMsg = false;
                XmRunOnUiThread(() =>
                {
                    lv_chat.stopRefresh();
                    lv_chat.setPullRefreshEnable(false);
                });
            });
        }

        /// <summary>
        /// Runs on LoadRoomInfo's background thread and again from vote and force handlers. It
        /// writes holder data directly and posts only the view updates.
        /// </summary>
        private void BindHeadUserList()
        {
            // There are only ten head slots; users beyond them are not shown.
            int usercount = Math.Min(inUsers.Count, _chooseduserHolderList.Count);
            for (int iok = 0; iok < usercount; iok++)
            {
                // Slot i shows inUsers[i]. IsMaster marks the slot whose user owns the room.
                LRoomUserProfile holder = LRoomUserProfile.FromUserInfo(inUsers[iok]);
                _chooseduserHolderList[iok].Info = holder;
                if (roomInfo.ObvoNoId == _chooseduserHolderList[iok].Info.ObvoNoId)
                {
                    _chooseduserHolderList[iok].IsMaster = true;
                }
                else
                {
                    _chooseduserHolderList[iok].IsMaster = false;
                }
                // IsLike is set only when PraisedHistory has entries. When the history is null or
                // empty, the holder keeps its previous IsLike value.
                if (roomInfo.PraisedHistory != null && roomInfo.PraisedHistory.Count > 0)
                {
                    _chooseduserHolderList[iok].IsLike = roomInfo.PraisedHistory.Contains(holder.ObvoNoId);
                }
            }

            // Clears every slot from usercount to the end. Example: inUsers drops from 4 to 3
            // after a kick, so slot index 3 loses its Info.
            for (int iok = usercount; iok < _chooseduserHolderList.Count; iok++)
            {
                _chooseduserHolderList[iok].Info = null;
            }

            // Slots without Info are hidden. After a member leaves, the trailing slot is cleared
            // above, so it is hidden.
            foreach (var item in _chooseduserHolderList)
            {
                // Each lambda captures its own item, because a foreach variable is a new variable
                // on every iteration in current C#.
                if (item.Info != null)
                {
                    XmRunOnUiThread(() =>
                    {
                        item.Head.Visibility = ViewStates.Visible;
                        XmImageLoader.XmInstance.DisplayHeader(item.Info.HeadImageUrl, item.Head, this.option, this.headimgwidth, this.headimgwidth);
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        item.Head.Visibility = ViewStates.Gone;
                    });
                }
            }
        }

        /// <summary>
        /// The card adapter shares _chooseduserHolderList, so holder changes appear after
        /// NotifyDataSetChanged. It is created off the UI thread, and only the Adapter assignment
        /// is posted.
        /// </summary>
        private void BindUserCards()
        {
            this.chatuserda = new activity_chat_userinfo_adapter(this, _chooseduserHolderList, isMaster, _taskId);
            // Like and kick actions on a card come back through these handlers.
            this.chatuserda.OnLike += new Action<long>(chatuserda_OnLike);
            this.chatuserda.OnKickOut += new Action<long, string>(chatuserda_OnKickOut);
            XmRunOnUiThread(() =>
            {
                this.gachatuser.Adapter = this.chatuserda;
            });
        }

        /// <summary>
        /// The adapter is built over the live _msgList and allUsers. Resend, vote, force and cancel
        /// actions on message rows come back through the subscribed handlers.
        /// </summary>
        private void BindChatList()
        {
            this.da = new MyChatAdapter(this, this.allUsers, this._msgList);
            this.da.ClickUser += new Action<long>(da_ClickUser);
            this.da.ReSend += new EventHandler<ReSendEventArgs>(da_ReSend);
            this.da.ForceApplyResualt += new Action<string, int>(da_ForceApplyResualt);
            this.da.CancelApplyResualt += new Action<string, int>(da_CancelApplyResualt);
            this.da.VoteApply += new Action<string, int, bool>(da_VoteApply);
            XmRunOnUiThread(() =>
            {
                this.lv_chat.Adapter = this.da;
                // Scrolls to the last row once the adapter is attached, unless the list is empty.
                if (_msgList.Count > 0)
                {
                    lv_chat.SetSelection(_msgList.Count - 1);
                }
            });
        }

        /// <summary>
        ///  控制聊天通道打开关闭
        /// </summary>
        private void BindChatChannel()
        {
            //任务进行中是通道开启状态
            if (roomInfo.TaskState != ETaskState.Running)
            {
                // Any task state other than Running closes the channel, for example Finished or
                // Canceled.
                closeChat = true;
            }
            //房间中才可聊天
            else if (!roomInfo.SelectedUsers.Contains(this.XmUserId) && roomInfo.ObvoNoId != this.XmUserId)
            {
                // A running task is still closed to users who are neither the master nor in
                // SelectedUsers, such as someone just kicked out.
                closeChat = true;
            }
            else
            {
                closeChat = false;
            }

            // Example title: master nickname "Li", classify text "Repair" and HelperNum 1 give
            // "Li/Repair/单人". Any other HelperNum gives 多人.
            XmRunOnUiThread(() =>
            {
                var lcount = roomInfo.HelperNum == 1 ? "单人" : "多人";
                this.tvTitle.Text = string.Format("{0}/{1}/{2}", roomInfo.Master.NickName, roomInfo.ClassifyStr, lcount);

                if (this.closeChat)
                {
                    // layoutconfirm and layoutcancel exist only after ShowPopMenu has built the
                    // menu, hence the null checks.
                    if (this.layoutconfirm != null)
                    {
                        this.layoutconfirm.Visibility = ViewStates.Gone;
                    }
                    if (this.layoutcancel != null)
                    {
                        this.layoutcancel.Visibility = ViewStates.Gone;
                    }
                    linearLayoutChat.Visibility = ViewStates.Gone;
                    layoutchatClosed.Visibility = ViewStates.Visible;

                    // Tells the card adapter whether praise is closed, then redraws the cards.
                    this.chatuserda.ClosedPraise(true);
                    this.chatuserda.NotifyDataSetChanged();
                }
                else
                {
                    if (this.layoutconfirm != null)
                    {
                        this.layoutconfirm.Visibility = ViewStates.Visible;
                    }
                    if (this.layoutcancel != null)
                    {
                        this.layoutcancel.Visibility = ViewStates.Visible;
                    }
                    linearLayoutChat.Visibility = ViewStates.Visible;
                    layoutchatClosed.Visibility = ViewStates.Gone;

                    this.chatuserda.ClosedPraise(false);
                    this.chatuserda.NotifyDataSetChanged();
                }
            });
        }

        /// <summary>
        /// May be called from any thread. Only the adapter notification and the scroll are posted
        /// to the UI thread.
        /// </summary>
        private void NotifyChatListChanged(bool scroToEnd)
        {
            // When the screen is hidden the change is recorded for OnResume, and the notification
            // below is still posted.
            if (!this.ActivityIsVisiable)
            {
                Obvono.AndroidDriver.ComponentManager.Logger.Info("NotifyChatListChanged", "页面不可见，记录需要改变");
                this.needNotifyChanged = true;
            }

            XmRunOnUiThread(() =>
            {
                if (this.da != null)
                {
                    this.da.NotifyDataSetChanged();
                }

                if (scroToEnd && this.lv_chat != null)
                {
                    this.lv_chat.SetSelection(this.lv_chat.Bottom);
                }
            });
        }

        /// <summary>
        /// Applies a list change that happened while the screen was hidden.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (needNotifyChanged)
            {
                this.da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }


        /// <summary>
        /// Called on the UI thread right after LoadRoomInfo starts. Handlers attached here may run
        /// before the room has loaded.
        /// </summary>
        private void RegEvents()
        {
            this.lv_chat.setXListViewListener(this);

            et_sendtxt.TextChanged += et_sendtxt_TextChanged;
            ib_add.Click += ib_add_Click;
            btn_send.Click += btn_send_Click;
            et_sendtxt.Click += et_sendtxt_Click;
            this.ibsound.Click += ibsound_Click;

            // The same Head_Click handler serves every slot; it finds the holder by comparing the
            // sender with each holder's Head.
            foreach (var item in this._chooseduserHolderList)
            {
                item.Head.Click += Head_Click;
            }

            this.ibemotion.Click += ibemotion_Click;
            this.layoutPhoto.Click += layoutPhoto_Click;
            this.layoutCamera.Click += layoutCamera_Click;
            this.layoutCard.Click += layoutCard_Click;
            this.layoutLocation.Click += layoutLocation_Click;
            this.id_recorder_button.BeginRecord += new Action<bool>(id_recorder_button_BeginRecord);
            this.id_recorder_button.RecordeCompleted += new EventHandler<ChatAudioEventArgs>(id_recorder_button_RecordeCompleted);
            this.gachatuser.ItemClick += gachatuser_ItemClick;

            this.gachatuser.ItemSelected += gachatuser_ItemSelected;

            menu.Click += menu_Click;

            // Subscribes to the shared audio player. OnDestroy removes the handler with a new
            // delegate for the same target and method, which works because delegate equality
            // compares target and method.
            XmAudioPlayer.Instance.AudioStateChanged += new Action<string, com.solredex.controls.AudioState, object>(Instance_AudioStateChanged);

            this.back.Click += (o, e) =>
            {
                this.Finish();
            };
            this.lv_chat.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(lv_chat_ItemClick);

            this.arrowleft.Click += arrowleft_Click;
            this.arrowright.Click += arrowright_Click;

        }

        /// <summary>
        /// Moves the card gallery one position right, stopping at the last occupied slot. Example:
        /// 3 occupied slots and position 2 means no move.
        /// </summary>
        void arrowright_Click(object sender, EventArgs e)
        {
            int totalcount = this._chooseduserHolderList.Count(o => o.Info != null);
            if (this.gachatuser.SelectedItemPosition != totalcount - 1)
            {
                this.gachatuser.SetSelection(this.gachatuser.SelectedItemPosition + 1);
            }
        }
        /// <summary>
        /// Moves the card gallery one position left unless it is already at position 0.
        /// </summary>
        void arrowleft_Click(object sender, EventArgs e)
        {
            int totalcount = this._chooseduserHolderList.Count(o => o.Info != null);
            if (this.gachatuser.SelectedItemPosition != 0)
            {
                this.gachatuser.SetSelection(this.gachatuser.SelectedItemPosition - 1);
            }
        }

        /// <summary>
        /// Shows the arrow bar only when more than one slot is occupied. Position 0 hides the left
        /// arrow, the last occupied position hides the right one, and any middle position shows
        /// both.
        /// </summary>
        public void ShowArrow()
        {
            int totalcount = this._chooseduserHolderList.Count(o => o.Info != null);
            if (totalcount > 1)
            {
                this.layoutarrow.Visibility = ViewStates.Visible;
                if (this.gachatuser.SelectedItemPosition == 0)
                {
                    this.arrowleft.Visibility = ViewStates.Gone;
                    AnimationHelper.HideDh(this.arrowleft, 0.75f, 250);
                    this.arrowright.Visibility = ViewStates.Visible;
                    AnimationHelper.HideDh(this.arrowright, 0.75f, 250);
                    AnimationHelper.ShowDh(this.arrowright, 0.75f, 500);
                }
                else if (this.gachatuser.SelectedItemPosition == totalcount - 1)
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

        /// <summary>
        /// Updates the arrows for the new card and forces a garbage collection after each selection
        /// change.
        /// </summary>
        void gachatuser_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ShowArrow();
            System.GC.Collect();
        }

        /// <summary>
        /// Tapping a message closes the attachment panel and the emoticon panel if either is open.
        /// </summary>
        void lv_chat_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (this.layout_pic.Visibility == ViewStates.Visible)
            {
                this.layout_pic.Visibility = ViewStates.Gone;
            }
            if (this.emoticons.Visibility == ViewStates.Visible)
            {
                this.emoticons.Visibility = ViewStates.Gone;
            }
        }

        void menu_Click(object sender, EventArgs e)
        {
            ShowPopMenu();
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        private void ShowPopMenu()
        {
            // The menu is built only once. Whether confirm and cancel get click handlers depends
            // on closeChat at that first build; later calls to BindChatChannel only change their
            // visibility.
            if (popmenu == null)
            {
                DisplayMetrics outMetrics = new DisplayMetrics();
                this.WindowManager.DefaultDisplay.GetMetrics(outMetrics);

                View contentView = this.LayoutInflater.Inflate(Resource.Layout.activity_chat_popupmenu, null);
                layoutdetail = contentView.FindViewById<LinearLayout>(Resource.Id.layoutdetail);
                layoutconfirm = contentView.FindViewById<LinearLayout>(Resource.Id.layoutconfirm);
                layoutcancel = contentView.FindViewById<LinearLayout>(Resource.Id.layoutcancel);
                var tvconfirmname = contentView.FindViewById<TextView>(Resource.Id.tvconfirmname);

                layoutdetail.Click += layoutdetail_Click;

                if (!this.closeChat)
                {
                    layoutconfirm.Click += layoutconfirm_Click;
                    layoutcancel.Click += layoutcancel_Click;
                    // The master sees the confirm row. A member sees only the cancel row, whose
                    // label reads 离开房间.
                    if (isMaster)
                    {
                        tvconfirmname.Text = "取消房间";
                        layoutconfirm.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        tvconfirmname.Text = "离开房间";
                        layoutconfirm.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    layoutconfirm.Visibility = ViewStates.Gone;
                    layoutcancel.Visibility = ViewStates.Gone;
                }

                // Menu width is 140 dip converted at the screen density; its height wraps the
                // content.
                popmenu = new PopupWindow(contentView, (int)DisplayUtil.dip2px(140, outMetrics.Density), ViewGroup.LayoutParams.WrapContent);
                // A background drawable is set so that taps outside the focusable popup dismiss
                // it.
                popmenu.SetBackgroundDrawable(new BitmapDrawable());
                popmenu.Focusable = true;
                popmenu.OutsideTouchable = true;

                popmenu.ContentView = contentView;
            }
            // Drops the menu below the menu button, shifted 10 px to the right.
            popmenu.ShowAsDropDown(this.menu, 10, 0);
        }

        /// <summary>
        /// 更新房间内用户的位置信息
        /// </summary>
        private void UpdateLocation()
        {
            // A report already in progress makes further calls return at once.
            if (isReporting)
            {
                return;
            }

            isReporting = true;
            Task.Run(() =>
            {
                // Reports at most once a minute. Example: a report 50 seconds ago (0.83 minutes)
                // skips the lookup and clears the flag; after 65 seconds (1.08 minutes) a new
                // location is requested.
                if (lastRptTime == DateTime.MinValue || (DateTime.UtcNow - lastRptTime).TotalMinutes > 1)
                {
                    // Removing before adding keeps exactly one subscription, even if an earlier
                    // request's handler is still attached.
                    gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
                    gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
                    gpsProvider.GetLocation(false, true);
                }
                else
                {
                    this.isReporting = false;
                }
            });
        }

        /// <summary>
        /// One-shot completion handler. It detaches itself, and only a successful WGS-84 fix
        /// updates lastRptTime and sends a report.
        /// </summary>
        private async void gpsProvider_GetLocationCompleted(object sender, Obvono.TransModel.LocationEventArgs e)
        {
            gpsProvider.GetLocationCompleted -= gpsProvider_GetLocationCompleted;
            if (e.LocationedSucess && e.LocationWs84 != null)
            {
                // The timestamp is set before the await, so a call made during the report is still
                // throttled. It is kept only in memory here.
                this.lastRptTime = DateTime.UtcNow;
                await BusinessManager.ChatServiceInstance().ReportLocation(e.LocationWs84.Latitude, e.LocationWs84.Longitude);
            }

            // Cleared after the report or after a failed fix, which lets the next UpdateLocation
            // proceed.
            this.isReporting = false;
        }


        /// <summary>
        /// Toggles a like for a member shown in the slots. The service receives the desired new
        /// state (!IsLike) and is waited on synchronously.
        /// </summary>
        void chatuserda_OnLike(long userid)
        {
            ChoosedUserHolder user = _chooseduserHolderList.FirstOrDefault(o => o.Info != null && o.Info.ObvoNoId == userid);
            if (user != null && user.Info != null)
            {
                var chatService = BusinessManager.ChatServiceInstance();
                var rst = chatService.PraiseSomeBody(_taskId, userid, !user.IsLike).GetAwaiter().GetResult();
                if (rst)
                {
                    // On success the local state follows the server: the holder flips, and
                    // PraisedHistory gains or loses the id and is written to the database.
                    user.IsLike = !user.IsLike;

                    if (this.roomInfo.PraisedHistory == null)
                    {
                        this.roomInfo.PraisedHistory = new List<long>();
                    }
                    if (user.IsLike)
                    {
                        this.roomInfo.PraisedHistory.Add(userid);
                    }
                    else
                    {
                        this.roomInfo.PraisedHistory.Remove(userid);
                    }
                    this.UserDb.UpdateTaskPraiseUsers(_taskId, roomInfo.PraisedHistory);

                    XmRunOnUiThread(() =>
                    {
                        this.chatuserda.NotifyDataSetChanged();
                        if (user.IsLike)
                        {
                            var ilikeTextColor = Android.Text.Html.FromHtml(string.Format("你已对<font color=\"#24c176\">{0}</font>点赞", user.Info.NickName));
                            Toast.MakeText(this, ilikeTextColor, ToastLength.Short).Show();
                        }
                        else
                        {
                            var ilikeTextColor = Android.Text.Html.FromHtml(string.Format("你已取消对<font color=\"#24c176\">{0}</font>点赞", user.Info.NickName));
                            Toast.MakeText(this, ilikeTextColor, ToastLength.Short).Show();
                        }
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        // IsLike has not changed on failure. A currently liked user therefore
                        // means the failed attempt was an unlike.
                        if (user.IsLike)
                        {
                            Toast.MakeText(this, "取消点赞失败", ToastLength.Short).Show();
                        }
                        else
                        {
                            Toast.MakeText(this, "点赞失败", ToastLength.Short).Show();
                        }
                    });
                }
            }

            // Runs whether or not the user was found or the request succeeded.
            UpdateLocation();
        }

        /// <summary>
        /// Before starting a new kick vote, checks for an unanswered kick of the same user that is
        /// still Voting. If one exists it is re-requested with its original reason and the new
        /// reason is discarded.
        /// </summary>
        void chatuserda_OnKickOut(long kickUserId, string reason)
        {
            var unAnswerMakeInfo = this.UserDb.GetUnAnswerApplyMessage<KickUserApplyMessage>(this._taskId, MsgTypeReqKick).GetAwaiter().GetResult();
            if (unAnswerMakeInfo != null && unAnswerMakeInfo.Count > 0)
            {
                var findUnAnser = unAnswerMakeInfo.FirstOrDefault(o => o.UserBeKick == kickUserId);
                if (findUnAnser != null && findUnAnser.VoteResualt == VoteResualt.Voting && findUnAnser.UserBeKick == kickUserId)
                {
                    KickoutUser(kickUserId, findUnAnser.ApplyReason);

                    // This early return skips the UpdateLocation call below.
                    return;
                }
            }

            KickoutUser(kickUserId, reason);

            UpdateLocation();
        }

        /// <summary>
        /// Sends the kick request in the background. On success the returned message is stored as
        /// Done under its VoteId, shown at the end of the list, and the card overlay closes. A null
        /// reply changes nothing on screen.
        /// </summary>
        private void KickoutUser(long userId, string reason)
        {
            Task.Run(() =>
            {
                var chatService = BusinessManager.ChatServiceInstance();
                var msg = chatService.RequestKickUser(this._taskId, userId, reason).GetAwaiter().GetResult();
                if (msg != null)
                {
                    var lMsg = this.UserDb.InsertSendChatMsg(this._taskId, msg, Obvono.Shared.LocalDb.TransState.Done, true, msg.VoteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lMsg));
                    this.NotifyChatListChanged(true);
                    XmRunOnUiThread(() =>
                    {
                        this.peoinfo.Visibility = ViewStates.Gone;
                    });
                }
            });
        }

        /// <summary>
        /// Handles leave (member) or cancel (master). If a request of that kind is still Voting, it
        /// is re-sent with its stored reason and no picker is shown; otherwise the reason picker
        /// opens.
        /// </summary>
        async void layoutcancel_Click(object sender, EventArgs e)
        {
            this.popmenu.Dismiss();
            Func<bool> func = null;
            Func<bool> func2 = null;

            if (isMaster)
            {
                if (func == null)
                {
                    func = () =>
                    {
                        // Only the first unanswered cancel request is considered.
                        var unAnswerMakeInfo = this.UserDb.GetUnAnswerApplyMessage<CancelApplyTaskMessage>(this._taskId, MsgTypeReqCancelTask).GetAwaiter().GetResult();
                        if (unAnswerMakeInfo != null && unAnswerMakeInfo.Count > 0)
                        {
                            var findUnAnser = unAnswerMakeInfo.FirstOrDefault();
                            if (findUnAnser != null && findUnAnser.VoteResualt == VoteResualt.Voting)
                            {
                                RequestCancelTask(findUnAnser.ApplyReason);
                                return true;
                            }
                        }

                        return false;
                    };
                }
                var rst3 = await Task.Run(func);
                if (rst3)
                {
                    return;
                }

                // ifleave false gives the picker its cancel-room texts.
                this.ifleave = false;
                this.ExitRoomReason(parent);
            }
            else
            {
                if (func2 == null)
                {
                    func2 = () =>
                    {
                        var unAnswerMakeInfo = this.UserDb.GetUnAnswerApplyMessage<UserLeaveApplyMessage>(this._taskId, MsgTypeReqLeave).GetAwaiter().GetResult();
                        if (unAnswerMakeInfo != null && unAnswerMakeInfo.Count > 0)
                        {
                            var findUnAnser = unAnswerMakeInfo.FirstOrDefault();
                            if (findUnAnser != null && findUnAnser.VoteResualt == VoteResualt.Voting)
                            {
                                RequestLeaveTask(findUnAnser.ApplyReason);
                                return true;
                            }
                        }
                        return false;
                    };
                }
                var rst4 = await Task.Run(func2);
                if (rst4)
                {
                    return;
                }

                // ifleave true gives the picker its leave-room texts.
                this.ifleave = true;
                this.ExitRoomReason(parent);
            }

            UpdateLocation();


        }

        /// <summary>
        /// Inflates a fresh picker each time, so each field points at the views of the currently
        /// open popup.
        /// </summary>
        private void ExitRoomReason(ViewGroup parent)
        {
            View contentView = this.LayoutInflater.Inflate(Resource.Layout.activity_chat_exitroomreason, null);

            var tvtitle = contentView.FindViewById<TextView>(Resource.Id.tvtitle);
            this.btnfirst = contentView.FindViewById<Button>(Resource.Id.btnfirst);
            this.btnsecond = contentView.FindViewById<Button>(Resource.Id.btnsecond);
            this.btnthree = contentView.FindViewById<Button>(Resource.Id.btnthree);
            this.etreasonother = contentView.FindViewById<EditText>(Resource.Id.etreasonother);
            this.layoutother = contentView.FindViewById<LinearLayout>(Resource.Id.layoutother);
            this.btnsure = contentView.FindViewById<Button>(Resource.Id.btnsure);
            this.btncancel = contentView.FindViewById<Button>(Resource.Id.btncancel);
            var close = contentView.FindViewById<ImageView>(Resource.Id.close);
            var layoutwhitebg = contentView.FindViewById<LinearLayout>(Resource.Id.layoutwhitebg);

            // -1 is LayoutParams.MatchParent, so the popup covers the whole window; the backdrop
            // is contentView itself.
            this.popleavereason = new PopupWindow(contentView, -1, -1);
            popleavereason.SetBackgroundDrawable(new BitmapDrawable());
            popleavereason.Focusable = true;
            popleavereason.OutsideTouchable = true;

            popleavereason.ContentView = contentView;

            // The remove-then-add pairs act on newly inflated views. Each button ends with exactly
            // one handler.
            btnfirst.Click -= btnfirst_Click;
            btnfirst.Click += btnfirst_Click;
            btnsecond.Click -= btnsecond_Click;
            btnsecond.Click += btnsecond_Click;
            btnthree.Click -= btnthree_Click;
            btnthree.Click += btnthree_Click;
            btnsure.Click -= btnsure_Click;
            btnsure.Click += btnsure_Click;
            btncancel.Click -= btncancel_Click;
            btncancel.Click += btncancel_Click;
            etreasonother.TextChanged += etreasonother_TextChanged;
            contentView.Click -= view_Click;
            // Taps on the full-screen backdrop dismiss the popup through view_Click.
            contentView.Click += view_Click;
            layoutwhitebg.Click -= layoutwhitebg_Click;
            layoutwhitebg.Click += layoutwhitebg_Click;

            // Shown centred over the anchor. The texts below are set after it is shown.
            this.popleavereason.ShowAtLocation(parent, GravityFlags.Center, 0, 0);

            close.Click += close_Click;

            if (ifleave)
            {
                tvtitle.Text = "申请离开房间";
                this.btnsure.Text = "确定";
                this.btncancel.Text = "取消";
                this.btnfirst.Text = "有紧急的事";
                this.btnsecond.Text = "房主不够友善";
                this.btnthree.Text = "房主颜值太低";
            }
            else
            {
                tvtitle.Text = "申请取消房间";
                this.btnsure.Text = "确定";
                this.btncancel.Text = "取消";
                this.btnfirst.Text = "问题已经解决";
                this.btnsecond.Text = "来帮忙的芒友做事态度不认真";
                this.btnthree.Text = "计划临时有变";
            }
        }

        /// <summary>
        /// Intentionally empty. Giving the white panel a click listener makes it clickable, so taps
        /// inside it are consumed and do not reach the backdrop's dismiss handler.
        /// </summary>
        void layoutwhitebg_Click(object sender, EventArgs e)
        {

        }

        void close_Click(object sender, EventArgs e)
        {
            this.popleavereason.Dismiss();
        }

        void view_Click(object sender, EventArgs e)
        {
            popleavereason.Dismiss();
        }

        /// <summary>
        /// Typing a non-blank reason clears every preset selection and colour and marks the
        /// free-text row as selected. Clearing the field from a preset click gives empty text and
        /// changes nothing.
        /// </summary>
        void etreasonother_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(etreasonother.Text.Trim()))
            {
                this.SetAllReasonNoCancel();
                Reset();
                this.layoutother.Selected = true;
            }

        }

        /// <summary>
        /// Returns all three preset buttons to the unselected text colour.
        /// </summary>
        private void Reset()
        {
            this.btnfirst.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            this.btnsecond.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            this.btnthree.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
        }

        void btncancel_Click(object sender, EventArgs e)
        {
            this.popleavereason.Dismiss();
        }

        /// <summary>
        /// Chooses the reason in order: first, second or third preset, otherwise the trimmed free
        /// text. An empty reason shows a role-specific toast and keeps the picker open.
        /// </summary>
        void btnsure_Click(object sender, EventArgs e)
        {
            this.leavereason = "";

            if (btnfirst.Selected)
            {
                this.leavereason = this.btnfirst.Text;
            }
            else if (btnsecond.Selected)
            {
                this.leavereason = this.btnsecond.Text;
            }
            else if (btnthree.Selected)
            {
                this.leavereason = this.btnthree.Text;
            }
            else
            {
                this.leavereason = this.etreasonother.Text.Trim();
            }

            if (string.IsNullOrEmpty(this.leavereason))
            {
                if (this.isMaster)
                {
                    Toast.MakeText(this, "请填写或选择一个取消原因", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this, "请填写或选择一个离开原因", ToastLength.Short).Show();
                }
                return;
            }

            popleavereason.Dismiss();

            // The action is chosen by isMaster rather than ifleave. A master cancels the task,
            // everyone else asks to leave.
            if (this.isMaster)
            {
                RequestCancelTask(this.leavereason);
            }
            else
            {
                RequestLeaveTask(this.leavereason);
            }

        }

        /// <summary>
        /// Selects the third preset, colours it white and the others grey, and clears the free
        /// text. The resulting TextChanged sees empty text, so the selection stays.
        /// </summary>
        void btnthree_Click(object sender, EventArgs e)
        {
            SetAllReasonNoCancel();
            this.btnthree.Selected = true;
            btnfirst.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            btnsecond.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            btnthree.SetTextColor(this.Resources.GetColor(Resource.Color.white_color));
            this.etreasonother.Text = "";
        }

        /// <summary>
        /// Same as the third preset, for the second button.
        /// </summary>
        void btnsecond_Click(object sender, EventArgs e)
        {
            SetAllReasonNoCancel();
            this.btnsecond.Selected = true;
            btnfirst.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            btnsecond.SetTextColor(this.Resources.GetColor(Resource.Color.white_color));
            btnthree.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            this.etreasonother.Text = "";
        }

        /// <summary>
        /// Same as the third preset, for the first button.
        /// </summary>
        void btnfirst_Click(object sender, EventArgs e)
        {
            SetAllReasonNoCancel();
            this.btnfirst.Selected = true;
            btnfirst.SetTextColor(this.Resources.GetColor(Resource.Color.white_color));
            btnsecond.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            btnthree.SetTextColor(this.Resources.GetColor(Resource.Color.group_name));
            this.etreasonother.Text = "";
        }

        /// <summary>
        /// Clears the selected state of all preset buttons and of the free-text row.
        /// </summary>
        private void SetAllReasonNoCancel()
        {
            this.btnfirst.Selected = false;
            this.btnsecond.Selected = false;
            this.btnthree.Selected = false;
            this.layoutother.Selected = false;
        }

        /// <summary>
        /// Shows a loading overlay and sends the cancel request in the background. On success the
        /// reply is stored as Done under its VoteId and appended. Either way the overlay is hidden,
        /// and a failure shows no message.
        /// </summary>
        private void RequestCancelTask(string reason)
        {
            XmRunOnUiThread(() =>
            {
                ShowLoading("提交中...", true);
            });

            Task.Run(() =>
            {
                var chatService = BusinessManager.ChatServiceInstance();
                var msg = chatService.RequestCancelTask(_taskId, reason).GetAwaiter().GetResult();
                if (msg != null)
                {
                    var lMsg = this.UserDb.InsertSendChatMsg(this._taskId, msg, Obvono.Shared.LocalDb.TransState.Done, true, msg.VoteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lMsg));
                    this.NotifyChatListChanged(true);
                    XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                    });

                    return;
                }

                XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                });
            });

            // Runs immediately and does not wait for the request to finish.
            UpdateLocation();
        }

        /// <summary>
        /// Same flow as RequestCancelTask, using the leave request.
        /// </summary>
        private void RequestLeaveTask(string reason)
        {
            XmRunOnUiThread(() =>
            {
                ShowLoading("提交中...", true);
            });

            Task.Run(() =>
            {
                var chatService = BusinessManager.ChatServiceInstance();
                var msg = chatService.RequestLeaveTask(_taskId, reason).GetAwaiter().GetResult();

                if (msg != null)
                {
                    var lMsg = this.UserDb.InsertSendChatMsg(this._taskId, msg, Obvono.Shared.LocalDb.TransState.Done, true, msg.VoteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lMsg));
                    this.NotifyChatListChanged(true);
                    XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                    });
                    return;
                }

                XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                });
            });

            UpdateLocation();
        }

        /// <summary>
        /// Asks for confirmation before finishing the task. On Yes, FinishTask runs in the
        /// background. Success marks the task Finished, closes the channel and appends the finish
        /// record; failure shows a toast.
        /// </summary>
        void layoutconfirm_Click(object sender, EventArgs e)
        {
            popmenu.Dismiss();
            var msg = new SystemAlertDialogManager(this);

            msg.ShowRecordingDialog("完成后，聊天通道将关闭，你发的红包将分给房间中的用户，要完成吗？", "完成", "再等等");
            msg.YesClicked += (a, b) =>
            {
                msg.CloseDialog();

                Task.Run(() =>
                {
                    var chatService = BusinessManager.ChatServiceInstance();
                    FinishChatMessage flogmsg = chatService.FinishTask(_taskId).GetAwaiter().GetResult();
                    if (flogmsg != null)
                    {
                        this.roomInfo.TaskState = ETaskState.Finished;
                        // BindChatChannel can be called from this background thread because it
                        // changes views only inside XmRunOnUiThread.
                        this.BindChatChannel();

                        // A finish message has no vote, so it is stored with a null vote id.
                        var lMsg = this.UserDb.InsertSendChatMsg(this._taskId, flogmsg, Obvono.Shared.LocalDb.TransState.Done, true, null).GetAwaiter().GetResult();
                        XmRunOnUiThread(() => this._msgList.Add(lMsg));
                        this.NotifyChatListChanged(true);
                        XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                        });
                        return;
                    }
                    XmRunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "操作失败", ToastLength.Short).Show();
                    });
                });

            };
            msg.NoClicked += (a, b) =>
            {
                msg.CloseDialog();
            };
            // Runs as soon as the dialog is shown, whatever the user answers.
            UpdateLocation();
        }

        /// <summary>
        /// Opens the task detail screen, passing the master's nickname, head image and the task id
        /// as extras.
        /// </summary>
        void layoutdetail_Click(object sender, EventArgs e)
        {
            popmenu.Dismiss();

            Intent intent = new Intent(this, typeof(task_detail));
            Bundle data = new Bundle();
            data.PutString("nickname", roomInfo.Master.NickName);
            data.PutString("headimg", roomInfo.Master.HeadImg);
            data.PutString("taskid", roomInfo.TaskId);
            intent.PutExtras(data);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Tapping a card closes the card overlay and its arrows.
        /// </summary>
        void gachatuser_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            this.peoinfo.Visibility = ViewStates.Gone;
            this.layoutarrow.Visibility = ViewStates.Gone;
            System.GC.Collect();
        }

        /// <summary>
        /// Casts the user's vote. On success each request row with that VoteId and type is marked
        /// answered and read, gets one more vote and the reply's notice text. The vote reply is
        /// then stored and appended as its own row.
        /// </summary>
        void da_VoteApply(string voteId, int msgType, bool isAgree)
        {
            Task.Run(() =>
            {
                var chatService = Obvono.AndroidDriver.BusinessManager.ChatServiceInstance();
                var voteMsg = chatService.VoteApply(_taskId, voteId, msgType, isAgree).GetAwaiter().GetResult();
                if (voteMsg != null)
                {
                    var records = this._msgList.Where(o => o.MsgType == msgType && o.ServerId == voteId);
                    if (records != null && records.Count() > 0)
                    {
                        foreach (var rip in records)
                        {
                            var rd = rip.ChatMsg as ApplyMessage;
                            rd.IsAnswered = true;
                            rd.VoteNum = rd.VoteNum + 1;
                            rd.NotiMsg = voteMsg.NotiMsg;
                            rip.IsRead = true;
                            this.NotifyChatListChanged(false);
                        }
                    }

                    var lmsg = this.UserDb.InsertSendChatMsg(this._taskId, voteMsg, Obvono.Shared.LocalDb.TransState.Done, true, voteMsg.VoteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lmsg));
                    this.NotifyChatListChanged(true);
                    return;
                }

                XmRunOnUiThread(() =>
                {
                    Toast.MakeText(this, "提交失败", ToastLength.Short).Show();
                });
            });

            UpdateLocation();
        }

        /// <summary>
        /// Withdraws a pending request. The service call is chosen by request type; any other type
        /// leaves voteMsg null and shows the failure toast. Matching rows become Cancel with
        /// IsFroce false.
        /// </summary>
        void da_CancelApplyResualt(string voteId, int msgType)
        {
            Task.Run(() =>
            {
                var chatService = Obvono.AndroidDriver.BusinessManager.ChatServiceInstance();
                VoteResualtMessage voteMsg = null;

                switch (msgType)
                {
                    case MsgTypeReqCancelTask:
                        voteMsg = chatService.CancelCancelTask(_taskId, voteId).GetAwaiter().GetResult();
                        break;
                    case MsgTypeReqLeave:
                        voteMsg = chatService.CancelLevelTask(_taskId, voteId).GetAwaiter().GetResult();
                        break;
                    case MsgTypeReqKick:
                        voteMsg = chatService.CancelKickUser(_taskId, voteId).GetAwaiter().GetResult();
                        break;
                }


                if (voteMsg != null)
                {
                    var records = this._msgList.Where(o => o.MsgType == msgType && o.ServerId == voteId);
                    if (records != null && records.Count() > 0)
                    {
                        foreach (var rip in records)
                        {
                            var rd = rip.ChatMsg as ApplyMessage;
                            rd.IsFroce = false;
                            rd.VoteResualt = VoteResualt.Cancel;
                            rd.NotiMsg = voteMsg.NotiMsg;

                            this.NotifyChatListChanged(false);
                        }
                    }

                    var lmsg = this.UserDb.InsertSendChatMsg(this._taskId, voteMsg, Obvono.Shared.LocalDb.TransState.Done, true, voteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lmsg));
                    this.NotifyChatListChanged(true);
                    return;
                }

                XmRunOnUiThread(() =>
                {
                    Toast.MakeText(this, "请求失败", ToastLength.Short).Show();
                });
            });

            UpdateLocation();
        }

        /// <summary>
        /// Forces a pending request through. Cancel: a Yes result cancels the task and closes the
        /// channel. Leave or kick: the user is removed from SelectedUsers and the head strip, and
        /// the channel is rebuilt if that user is the current one or the task got cancelled.
        /// </summary>
        void da_ForceApplyResualt(string voteId, int msgType)
        {
            Task.Run(() =>
            {
                var chatService = Obvono.AndroidDriver.BusinessManager.ChatServiceInstance();
                VoteResualtMessage voteMsg = null;

                switch (msgType)
                {
                    case MsgTypeReqCancelTask:
                        voteMsg = chatService.ForceCancelTask(_taskId, voteId).GetAwaiter().GetResult();
                        if (voteMsg != null)
                        {
                            //取消任务后关闭聊天通道
                            if (voteMsg.VoteResualt == VoteResualt.Yes)
                            {
                                this.roomInfo.TaskState = ETaskState.Canceled;
                                this.BindChatChannel();
                            }
                        }
                        break;
                    case MsgTypeReqLeave:
                        voteMsg = chatService.ForceLeaveTask(_taskId, voteId).GetAwaiter().GetResult();
                        if (voteMsg != null)
                        {
                            var msg = voteMsg as UserLeaveApplyResualtMessage;
                            // Example: inUsers [A, B, C] with B leaving becomes [A, C].
                            // BindHeadUserList then moves C into slot 2 and hides slot 3.
                            roomInfo.SelectedUsers.Remove(msg.LeaveUser);
                            var findRome = this.inUsers.Where(o => o.ObvoNoId == msg.LeaveUser).FirstOrDefault();
                            if (findRome != null)
                            {
                                this.inUsers.Remove(findRome);
                                this.BindHeadUserList();
                            }

                            if (msg.LeaveUser == this.XmUserId || msg.CauseTaskCancel)
                            {
                                if (msg.CauseTaskCancel)
                                {
                                    this.roomInfo.TaskState = ETaskState.Canceled;
                                }

                                this.BindChatChannel();
                            }
                        }
                        break;
                    case MsgTypeReqKick:
                        voteMsg = chatService.ForceKickUser(_taskId, voteId).GetAwaiter().GetResult();
                        if (voteMsg != null)
                        {
                            var msg = voteMsg as KickUserApplyResualtMessage;

                            roomInfo.SelectedUsers.Remove(msg.KitoutUser);
                            var findRome = this.inUsers.Where(o => o.ObvoNoId == msg.KitoutUser).FirstOrDefault();
                            if (findRome != null)
                            {
                                this.inUsers.Remove(findRome);
                                this.BindHeadUserList();
                            }

                            if (msg.KitoutUser == this.XmUserId || msg.CauseTaskCancel)
                            {
                                if (msg.CauseTaskCancel)
                                {
                                    this.roomInfo.TaskState = ETaskState.Canceled;
                                }
                                this.BindChatChannel();
                            }
                        }
                        break;
                }

                // On any non-null reply, matching request rows are marked forced and Yes,
                // regardless of the VoteResualt checked above for the cancel case.
                if (voteMsg != null)
                {
                    var records = this._msgList.Where(o => o.MsgType == msgType && o.ServerId == voteId);
                    if (records != null && records.Count() > 0)
                    {
                        foreach (var rip in records)
                        {
                            var rd = rip.ChatMsg as ApplyMessage;
                            rd.IsFroce = true;
                            rd.VoteResualt = VoteResualt.Yes;
                            rd.NotiMsg = voteMsg.NotiMsg;
                            this.NotifyChatListChanged(false);
                        }
                    }

                    var lmsg = this.UserDb.InsertSendChatMsg(this._taskId, voteMsg, Obvono.Shared.LocalDb.TransState.Done, true, voteId).GetAwaiter().GetResult();
                    XmRunOnUiThread(() => this._msgList.Add(lmsg));
                    this.NotifyChatListChanged(true);
                    return;
                }

                XmRunOnUiThread(() =>
                {
                    Toast.MakeText(this, "请求失败", ToastLength.Short).Show();
                });
            });
            UpdateLocation();
        }

        /// <summary>
        /// Reacts to the shared player. arg3 is a CurrentTagHoler, a ChatMsgRecord, or a value
        /// whose text is "true", "false" or "error". Start marks the played clip as read; Stop
        /// ends, keeps or continues the auto-play chain.
        /// </summary>
        void Instance_AudioStateChanged(string arg1, com.solredex.controls.AudioState arg2, object arg3)
        {
            switch (arg2)
            {
                case com.solredex.controls.AudioState.Start:
                    {
                        Obvono.AndroidDriver.ComponentManager.Logger.Info("Instance_AudioStateChanged", "Start");
                        // Someone else's clip starting turns auto-play on. The clip's row is
                        // marked read and saved; a ChatMsgRecord tag only triggers a refresh.
                        if (arg3 != null && arg3 is CurrentTagHoler)
                        {
                            CurrentTagHoler tagHoler = arg3 as CurrentTagHoler;
                            if (!tagHoler.isMe)
                            {
                                this.autoPlayVoice = true;
                            }
                            var findToBeRead = this._msgList.Where(o => o.MsgType == MsgTypeVoice && o.MsgId == tagHoler.msgid).FirstOrDefault();
                            if (findToBeRead != null)
                            {
                                findToBeRead.IsRead = true;
                                this.NotifyChatListChanged(false);
                                UserDb.SetMsgReaded(findToBeRead.MsgId);
                                return;
                            }
                        }
                        NotifyChatListChanged(false);
                    }
                    break;
                case com.solredex.controls.AudioState.Stop:
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("Instance_AudioStateChanged", "Stop");

                    //如果是人工停止则直接刷新界面停止动画
                    if (arg3 != null && arg3.ToString().ToLower() == "false")
                    {
                        this.autoPlayVoice = false;
                    }
                    else if (arg3 != null && arg3.ToString().ToLower() == "true")
                    {
                        //什么也不干，只刷新界面
                    }
                    else if (arg3 != null && arg3.ToString() == "error")
                    {
                        this.autoPlayVoice = false;
                    }
                    else
                    {
                        //自动播放下一条消息中的语音消息
                        if (autoPlayVoice)
                        {
                            ChatMsgRecord findNext = null;
                            if (arg3 != null && arg3 is CurrentTagHoler)
                            {
                                CurrentTagHoler tag = arg3 as CurrentTagHoler;
                                // A clip of your own ends the chain.
                                if (tag.isMe)
                                {
                                    this.autoPlayVoice = false;
                                    NotifyChatListChanged(false);
                                    return;
                                }

                                // Searches forward from the finished clip for the first unread
                                // received voice row. Example: [V1 done, text, V2 unread, V3
                                // unread] picks V2. If the clip is not in the list, the earliest
                                // unread one is picked.
                                var findIndex = this._msgList.FirstOrDefault(r => r.MsgType == MsgTypeVoice && r.MsgId == tag.msgid);
                                if (findIndex != null)
                                {
                                    int pos = this._msgList.IndexOf(findIndex);
                                    for (int iok = pos + 1; iok < this._msgList.Count; iok++)
                                    {
                                        var q = this._msgList[iok];
                                        if (!q.IsRead && q.ReceiveOrSend && q.MsgType == MsgTypeVoice)
                                        {
                                            findNext = q;
                                            break;
                                        }
                                    }

                                }
                                else
                                {
                                    findNext = this._msgList.FirstOrDefault(o => o.MsgType == MsgTypeVoice && !o.IsRead && o.ReceiveOrSend);
                                }
                            }
                            else if (arg3 != null && arg3 is ChatMsgRecord)
                            {
                                ChatMsgRecord msg = arg3 as ChatMsgRecord;
                                // A finished row with ReceiveOrSend false ends the chain;
                                // otherwise the same forward search runs from its index.
                                if (!msg.ReceiveOrSend)
                                {
                                    this.autoPlayVoice = false;
                                    NotifyChatListChanged(false);
                                    return;
                                }

                                int pos = this._msgList.IndexOf(msg);
                                if (pos >= 0)
                                {
                                    for (int iok = pos + 1; iok < this._msgList.Count; iok++)
                                    {
                                        var q = this._msgList[iok];
                                        if (!q.IsRead && q.ReceiveOrSend && q.MsgType == MsgTypeVoice)
                                        {
                                            findNext = q;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    findNext = this._msgList.FirstOrDefault(o => o.MsgType == MsgTypeVoice && !o.IsRead && o.ReceiveOrSend);
                                }
                            }

                            if (findNext != null)
                            {
                                // The next row is passed as the tag, so its Stop event arrives as
                                // a ChatMsgRecord and the chain continues through the branch
                                // above.
                                XmAudioPlayer.Instance.PlayVoice((findNext.ChatMsg as VoiceChatMessage).Url, null, this._taskId, findNext);
                                findNext.IsRead = true;
                                NotifyChatListChanged(false);
                                UserDb.SetMsgReaded(findNext.MsgId);
                                return;
                            }
                        }
                    }
                    NotifyChatListChanged(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// obj true means recording starts. A playing received clip is remembered and stopped. obj
        /// false means recording ended: if auto-play is on, playback resumes with the next unread
        /// clip after the remembered one, which was already marked read.
        /// </summary>
        void id_recorder_button_BeginRecord(bool obj)
        {
            Task.Run(() =>
            {
                if (obj)
                {
                    //开始录音则停止播放
                    if (XmAudioPlayer.Instance.IsWorking)
                    {
                        //记录正在播放的语音
                        var found = this._msgList.Where(o => o.ReceiveOrSend && o.MsgType == MsgTypeVoice).Where(r => (r.ChatMsg as VoiceChatMessage).Url == XmAudioPlayer.Instance.PlayUrl).FirstOrDefault();
                        if (found != null)
                        {
                            this.lastPlayVoiceId = found.MsgId;
                        }

                        XmAudioPlayer.Instance.Stop(true);


                        NotifyChatListChanged(false);
                    }
                }
                //录音完成则开启自动播放
                else if (this.autoPlayVoice && lastPlayVoiceId != 0)
                {
                    ChatMsgRecord findNext = null;
                    var findIndex = this._msgList.Where(o => o.MsgType == MsgTypeVoice && o.MsgId == lastPlayVoiceId).FirstOrDefault();
                    if (findIndex != null)
                    {
                        int pos = this._msgList.IndexOf(findIndex);
                        for (int iok = pos + 1; iok < this._msgList.Count; iok++)
                        {
                            var q = this._msgList[iok];
                            if (!q.IsRead && q.ReceiveOrSend && q.MsgType == MsgTypeVoice)
                            {
                                findNext = q;
                                break;
                            }
                        }

                    }
                    else
                    {
                        findNext = this._msgList.FirstOrDefault(o => o.MsgType == MsgTypeVoice && !o.IsRead && o.ReceiveOrSend);
                    }

                    if (findNext != null)
                    {
                        XmAudioPlayer.Instance.PlayVoice((findNext.ChatMsg as VoiceChatMessage).Url, null, this._taskId, findNext);
                        findNext.IsRead = true;
                        NotifyChatListChanged(false);
                        UserDb.SetMsgReaded(findNext.MsgId);
                    }
                    // Cleared after any resume attempt, so a later recording without playback does
                    // not resume anything.
                    lastPlayVoiceId = 0;
                }
            });
        }

        /// <summary>
        /// Retries a failed transfer of the row with e.MsgId. IsSend true re-sends photo, voice,
        /// location or text, each first marked Transing. Otherwise the photo or voice file is
        /// downloaded again.
        /// </summary>
        async void da_ReSend(object sender, ReSendEventArgs e)
        {
            var lmsg = this._msgList.Where(o => o.MsgId == e.MsgId).FirstOrDefault();

            if (lmsg != null)
            {
                if (e.IsSend)
                {
                    switch (lmsg.MsgType)
                    {
                        case MsgTypePhoto:
                            lmsg.TransState = TransState.Transing;
                            NotifyChatListChanged(false);
                            SendPic(lmsg);
                            break;
                        case MsgTypeVoice:
                            lmsg.TransState = TransState.Transing;
                            NotifyChatListChanged(false);
                            this.SendVoiceMsg(lmsg);
                            break;
                        case MsgTypeLocation:
                            lmsg.TransState = TransState.Transing;
                            NotifyChatListChanged(false);
                            this.SendLocation(lmsg);
                            break;
                        case MsgTypeText:
                            lmsg.TransState = TransState.Transing;
                            NotifyChatListChanged(false);
                            await this.SendText(lmsg);
                            break;
                    }
                }
                else
                {
                    Task<TransState> task2 = null;
                    if (lmsg.MsgType == MsgTypePhoto)
                    {
                        lmsg.TransState = TransState.Transing;
                        NotifyChatListChanged(false);
                        task2 = Task.Run(() =>
                        {
                            var photoChatMsg = lmsg.ChatMsg as PhotoChatMessage;

                            // Photos are downloaded again at size 240, the same value used for the
                            // thumbnail cache file when sending.
                            bool rst = Obvono.AndroidDriver.ComponentManager.MediaResProvider().DownloadPhoto(photoChatMsg.Url, this._taskId, 240).GetAwaiter().GetResult();
                            if (rst)
                            {
                                return TransState.Done;
                            }

                            return TransState.Error;
                        });
                        // The download result is shown, then written to the database with
                        // SetMsgTransState.
                        lmsg.TransState = await task2;
                        NotifyChatListChanged(false);
                        await this.UserDb.SetMsgTransState(lmsg.MsgId, lmsg.TransState);
                    }
                    else if (lmsg.MsgType == MsgTypeVoice)
                    {
                        lmsg.TransState = TransState.Transing;
                        NotifyChatListChanged(false);
                        task2 = Task.Run(() =>
                        {
                            var voiceChatMsg = lmsg.ChatMsg as VoiceChatMessage;
                            bool rst = Obvono.AndroidDriver.ComponentManager.MediaResProvider().DownloadVoice(voiceChatMsg.Url, voiceChatMsg.TaskId).GetAwaiter().GetResult();
                            if (rst)
                            {
                                return TransState.Done;
                            }

                            return TransState.Error;
                        });
                        lmsg.TransState = await task2;
                        NotifyChatListChanged(false);
                        await this.UserDb.SetMsgTransState(lmsg.MsgId, lmsg.TransState);
                    }

                }
            }
        }

        /// <summary>
        /// Builds a voice message from the recorded file and its length in seconds, stores it as
        /// Transing, then scrolls to the end and uploads it.
        /// </summary>
        async void id_recorder_button_RecordeCompleted(object sender, ChatAudioEventArgs e)
        {
            var lMsg = await Task.Run(() =>
            {
                var voiceMsg = Obvono.Shared.Business.ChatService.CreateVoiceChatMsgForSend(_taskId, this.roomInfo.ObvoNoId, e.File, e.recorderseconds);
                var l2Msg = this.UserDb.InsertSendChatMsg(this._taskId, voiceMsg, Obvono.Shared.LocalDb.TransState.Transing, true, null).GetAwaiter().GetResult();
                // The Add is queued on the UI thread before NotifyChatListChanged queues its
                // refresh, so the adapter already holds the new row.
                XmRunOnUiThread(() => this._msgList.Add(l2Msg));
                return l2Msg;
            });

            NotifyChatListChanged(true);
            SendVoiceMsg(lMsg);
        }

        /// <summary>
        /// Uploads the audio file, then sends the message. The record becomes Done only when both
        /// succeed and Error otherwise. Only the in-memory TransState is set here.
        /// </summary>
        private async void SendVoiceMsg(ChatMsgRecord lMsg)
        {
            await Task.Run(() =>
            {
                var voiceMsg = lMsg.ChatMsg as VoiceChatMessage;

                // Upload attributes are taken from the message itself, so a resend uses the same
                // file name, local path and remote URL.
                var att = Obvono.AndroidDriver.ComponentManager.MediaResProvider().CreateTaskVoice(_taskId);
                att.FileName = voiceMsg.FileName;
                att.LocalCachePath = voiceMsg.LocalPath;
                att.RemoteRelativeUrl = voiceMsg.Url;

                var rst = Obvono.AndroidDriver.ComponentManager.MediaResProvider().PutFile(att).GetAwaiter().GetResult();
                if (rst.Sucessed)
                {
                    bool relyst = BusinessManager.ChatServiceInstance().SendVoiceMsg(this._taskId, voiceMsg).GetAwaiter().GetResult();
                    if (relyst)
                    {
                        lMsg.TransState = Obvono.Shared.LocalDb.TransState.Done;
                    }
                    else
                    {
                        lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                    }
                }
                else
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                }
            });
            NotifyChatListChanged(false);



            UpdateLocation();
        }

        /// <summary>
        /// Switches between voice and text input. Voice mode hides the keyboard and the text row;
        /// text mode focuses the edit box. Both close the attachment and emoticon panels.
        /// </summary>
        private void ibsound_Click(object sender, EventArgs e)
        {
            if (id_recorder_button.Visibility == ViewStates.Gone)
            {
                id_recorder_button.Visibility = ViewStates.Visible;
                layouttext.Visibility = ViewStates.Gone;
                ibsound.SetImageResource(Resource.Drawable.app_chatmsg_text);
                this.CloseInputMethod(et_sendtxt);
            }
            else
            {
                id_recorder_button.Visibility = ViewStates.Gone;
                layouttext.Visibility = ViewStates.Visible;

                et_sendtxt.RequestFocus();
                ibsound.SetImageResource(Resource.Drawable.app_chatmsg_voice);
            }

            if (layout_pic.Visibility == ViewStates.Visible)
            {
                this.layout_pic.Visibility = ViewStates.Gone;
            }
            if (emoticons.Visibility == ViewStates.Visible)
            {
                this.emoticons.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Opens the location picker. Request code 200 is handled in OnActivityResult.
        /// </summary>
        private void layoutLocation_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(MarkLocationActivity));
            this.StartActivityForResult(intent, 200);
        }

        /// <summary>
        /// Sends a location message and sets the row to Done or Error depending on the service
        /// result.
        /// </summary>
        private async void SendLocation(ChatMsgRecord lMsg)
        {
            await Task.Run(() =>
            {
                var locMsg = lMsg.ChatMsg as GpsShareChatMessage;
                bool rst = Obvono.AndroidDriver.BusinessManager.ChatServiceInstance().SendGpsShareMsg(this._taskId, locMsg).GetAwaiter().GetResult();
                if (rst)
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Done;
                }
                else
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                }
            });
            NotifyChatListChanged(false);

            UpdateLocation();
        }

        private void layoutCard_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts the camera through MediaPicker. The file name is the current time in
        /// milliseconds, so each shot gets a new file.
        /// </summary>
        private void layoutCamera_Click(object sender, EventArgs e)
        {
            Obvono.AndroidDriver.ComponentManager.MediaResProvider();
            var mpicker = new Xamarin.Media.MediaPicker(this);

            var CurrentTimeStr = Java.Lang.JavaSystem.CurrentTimeMillis() + ".jpg";

            //每次拍照生成一个文件名不重复的新文件。
            var intent = mpicker.GetTakePhotoUI(new Xamarin.Media.StoreCameraMediaOptions()
            {
                Name = CurrentTimeStr,
                Directory = "Obvono"
            });
            StartActivityForResult(intent, TAKE_PICTURE);

        }

        /// <summary>
        /// Any pending list change is applied first. Only Result.Ok is handled: a photo is
        /// converted and stored as a Transing row before upload, and a location becomes a location
        /// message.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (this.needNotifyChanged)
            {
                this.da.NotifyDataSetChanged();
            }

            ChatMsgRecord lMsg = null;
            if (resultCode == Result.Ok)
            {
                switch (requestCode)
                {
                    case TAKE_PICTURE:
                        lMsg = await Task.Run(() =>
                        {
                            // The image is written twice: at size 960 into the attachment's
                            // LocalCachePath, and at size 240 into the thumbnail cache file keyed
                            // by the remote URL. If either write fails, the lambda returns null
                            // and nothing is sent.
                            var takepath = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult().Path;
                            var taskImgAttri = Obvono.AndroidDriver.ComponentManager.MediaResProvider().CreateTaskPhoto(_taskId);
                            if (Task.Run(() =>
                            {
                                return XmImageLoader.XmInstance.ImageConvertToJpg(takepath, taskImgAttri.LocalCachePath, 960);
                            }).GetAwaiter().GetResult())
                            {
                                var cacheThumbFilePath = Obvono.AndroidDriver.ComponentManager.MediaResProvider().TaskPhotoCacheFile(taskImgAttri.RemoteRelativeUrl, this._taskId, 240);

                                if (Task.Run(() =>
                                {
                                    return XmImageLoader.XmInstance.ImageConvertToJpg(takepath, cacheThumbFilePath, 240, true);
                                }).GetAwaiter().GetResult())
                                {
                                    var picMsg = Obvono.Shared.Business.ChatService.CreatePhotoChatMsgForSend(this._taskId, this.roomInfo.ObvoNoId, taskImgAttri);
                                    var l2Msg = this.UserDb.InsertSendChatMsg(this._taskId, picMsg, Obvono.Shared.LocalDb.TransState.Transing, true, null).GetAwaiter().GetResult();
                                    XmRunOnUiThread(() => this._msgList.Add(l2Msg));
                                    return l2Msg;
                                }

                            }
                            return null;
                        });

                        if (lMsg != null)
                        {
                            NotifyChatListChanged(true);
                            SendPic(lMsg);
                        }

                        break;
                    case ChoosePic:

                        lMsg = await Task.Run(() =>
                         {
                             // Same processing as the camera case, for an image picked from the
                             // gallery.
                             var choosePath = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult().Path;

                             var taskImgAttri = Obvono.AndroidDriver.ComponentManager.MediaResProvider().CreateTaskPhoto(_taskId);
                             if (Task.Run(() =>
                             {
                                 return XmImageLoader.XmInstance.ImageConvertToJpg(choosePath, taskImgAttri.LocalCachePath, 960);
                             }).GetAwaiter().GetResult())
                             {
                                 var cacheThumbFilePath = Obvono.AndroidDriver.ComponentManager.MediaResProvider().TaskPhotoCacheFile(taskImgAttri.RemoteRelativeUrl, this._taskId, 240);

                                 if (Task.Run(() =>
                                 {
                                     return XmImageLoader.XmInstance.ImageConvertToJpg(choosePath, cacheThumbFilePath, 240, true);
                                 }).GetAwaiter().GetResult())
                                 {
                                     var picMsg = Obvono.Shared.Business.ChatService.CreatePhotoChatMsgForSend(this._taskId, this.roomInfo.ObvoNoId, taskImgAttri);
                                     var l2Msg = this.UserDb.InsertSendChatMsg(this._taskId, picMsg, Obvono.Shared.LocalDb.TransState.Transing, true, null).GetAwaiter().GetResult();
                                     XmRunOnUiThread(() => this._msgList.Add(l2Msg));
                                     return l2Msg;
                                 }
                             }

                             return null;
                         });

                        if (lMsg != null)
                        {
                            NotifyChatListChanged(true);
                            SendPic(lMsg);
                        }

                        break;

                    case 200:
                        lMsg = await Task.Run(() =>
                        {
                            // Reads the extras returned by the picker. Missing coordinates default
                            // to 0 and a missing address is null.
                            var lat = data.GetDoubleExtra("lat", 0);
                            var lng = data.GetDoubleExtra("lng", 0);
                            var address = data.GetStringExtra("address");

                            var locMsg = Obvono.Shared.Business.ChatService.CreateGpsShareChatMsgForSend(this._taskId, this.roomInfo.ObvoNoId, lat, lng, address);
                            var lMsg2 = this.UserDb.InsertSendChatMsg(this._taskId, locMsg, Obvono.Shared.LocalDb.TransState.Transing, true, null).GetAwaiter().GetResult();
                            XmRunOnUiThread(() => this._msgList.Add(lMsg2));
                            return lMsg2;
                        });

                        NotifyChatListChanged(true);
                        SendLocation(lMsg);
                        break;
                }
            }

            // Forces a garbage collection after every result, including cancelled ones.
            GC.Collect();
        }

        /// <summary>
        /// Uploads the full-size image, then sends the photo message. Done requires both steps to
        /// succeed; otherwise the row becomes Error.
        /// </summary>
        private async void SendPic(ChatMsgRecord lMsg)
        {
            await Task.Run(() =>
            {
                var picMsg = lMsg.ChatMsg as PhotoChatMessage;

                var att = Obvono.AndroidDriver.ComponentManager.MediaResProvider().CreateTaskPhoto(_taskId);
                att.FileName = picMsg.FileName;
                att.LocalCachePath = picMsg.LocalPath;
                att.RemoteRelativeUrl = picMsg.Url;

                var rst = Obvono.AndroidDriver.ComponentManager.MediaResProvider().PutFile(att).GetAwaiter().GetResult();
                if (rst.Sucessed)
                {
                    bool relyst = BusinessManager.ChatServiceInstance().SendPhotoMsg(_taskId, picMsg).GetAwaiter().GetResult();
                    if (relyst)
                    {
                        lMsg.TransState = Obvono.Shared.LocalDb.TransState.Done;
                    }
                    else
                    {
                        lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                    }
                }
                else
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                }
            });

            NotifyChatListChanged(false);
            UpdateLocation();
        }

        /// <summary>
        /// Opens the gallery picker under ChoosePic; OnActivityResult handles the chosen image.
        /// </summary>
        private void layoutPhoto_Click(object sender, EventArgs e)
        {
            Obvono.AndroidDriver.ComponentManager.MediaResProvider();
            var mpicker = new Xamarin.Media.MediaPicker(this);
            Intent intent = mpicker.GetPickPhotoUI();
            StartActivityForResult(intent, activity_chat.ChoosePic);
        }

        /// <summary>
        /// Shows the emoticon panel, closes the attachment panel, and hides the keyboard for the
        /// focused view.
        /// </summary>
        private void ibemotion_Click(object sender, EventArgs e)
        {
            this.emoticons.Visibility = ViewStates.Visible;
            layout_pic.Visibility = ViewStates.Gone;
            var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);

        }

        /// <summary>
        /// Tapping a sender in a message opens that member's card when they have a slot; otherwise
        /// ShowUserInfo opens a profile screen.
        /// </summary>
        void da_ClickUser(long userId)
        {
            var findt = this._chooseduserHolderList.FirstOrDefault(o => o.Info != null && o.Info.ObvoNoId == userId);
            ShowUserInfo(findt, userId);
        }

        /// <summary>
        /// Tapping a head slot opens its card. Passing 0 means nothing opens when the slot is
        /// empty.
        /// </summary>
        void Head_Click(object sender, EventArgs e)
        {
            ImageView img = sender as ImageView;
            var findt = this._chooseduserHolderList.FirstOrDefault(o => o.Head == img);
            ShowUserInfo(findt, 0);
        }

        /// <summary>
        /// With an occupied holder, opens the card overlay at that slot's gallery position.
        /// Otherwise a non-zero id opens activity_profile for the current user and look_other_info
        /// for anyone else, with "obvonoid" as the extra.
        /// </summary>
        private void ShowUserInfo(ChoosedUserHolder holder, long userId)
        {
            if (holder != null && holder.Info != null)
            {
                int pos = this._chooseduserHolderList.IndexOf(holder);
                peoinfo.Visibility = ViewStates.Visible;
                this.gachatuser.SetSelection(pos);
            }
            else
            {
                if (userId != 0)
                {
                    if (this.XmUserId == userId)
                    {
                        Intent intent = new Intent(this, typeof(activity_profile));
                        var data = new Bundle();
                        data.PutLong("obvonoid", userId);
                        intent.PutExtras(data);
                        this.StartActivity(intent);
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(look_other_info));
                        var data = new Bundle();
                        data.PutLong("obvonoid", userId);
                        intent.PutExtras(data);
                        this.StartActivity(intent);
                    }
                }
            }
        }

        /// <summary>
        /// Closes both panels, waits 300 ms so the keyboard can open, and scrolls to the end if the
        /// input method is active.
        /// </summary>
        async void et_sendtxt_Click(object sender, EventArgs e)
        {
            this.layout_pic.Visibility = ViewStates.Gone;
            this.emoticons.Visibility = ViewStates.Gone;

            await Task.Run(() =>
            {
                System.Threading.Thread.Sleep(300);
            });

            var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            bool flag = imm.IsActive;//true 打开状态;                                         

            if (flag)
            {
                NotifyChatListChanged(true);
            }
        }

        /// <summary>
        /// Disables the button until the message is queued, so a double tap cannot send twice.
        /// Blank input re-enables it and stops.
        /// </summary>
        async void btn_send_Click(object sender, EventArgs e)
        {
            (sender as View).Enabled = false;

            var sendTxt = et_sendtxt.Text.Trim();
            if (sendTxt.Length == 0)
            {
                (sender as View).Enabled = true;
                return;
            }
            // Clearing the field fires TextChanged, which swaps the send button back to the add
            // button.
            et_sendtxt.Text = "";

            ChatMsgRecord lMsg = await Task.Run(() =>
            {
                TextChatMessage textMsgForSend = Obvono.Shared.Business.ChatService.CreateTextChatMsgForSend(_taskId, this.roomInfo.ObvoNoId, sendTxt);
                var l2Msg = this.UserDb.InsertSendChatMsg(this._taskId, textMsgForSend, Obvono.Shared.LocalDb.TransState.Transing, true, null).GetAwaiter().GetResult();
                XmRunOnUiThread(() => this._msgList.Add(l2Msg));
                return l2Msg;
            });


            NotifyChatListChanged(true);

            (sender as View).Enabled = true;
            btn_send.Visibility = ViewStates.Gone;
            ib_add.Visibility = ViewStates.Visible;

            await this.SendText(lMsg);
        }

        /// <summary>
        /// Returns a Task rather than void, so da_ReSend and btn_send_Click can await it. The row
        /// becomes Done or Error depending on SendTextMsg.
        /// </summary>
        private async Task SendText(ChatMsgRecord lMsg)
        {
            await Task.Run(() =>
            {
                var txtMsg = lMsg.ChatMsg as TextChatMessage;

                bool rst = BusinessManager.ChatServiceInstance().SendTextMsg(_taskId, txtMsg).GetAwaiter().GetResult();
                if (rst)
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Done;
                }
                else
                {
                    lMsg.TransState = Obvono.Shared.LocalDb.TransState.Error;
                }
            });
            NotifyChatListChanged(false);

            UpdateLocation();
        }

        /// <summary>
        /// Toggles the attachment panel. Opening it leaves voice mode, closes the emoticons and
        /// hides the keyboard; closing it forces the keyboard open.
        /// </summary>
        void ib_add_Click(object sender, EventArgs e)
        {
            if (layout_pic.Visibility == ViewStates.Gone)
            {
                if (id_recorder_button.Visibility == ViewStates.Visible)
                {
                    id_recorder_button.Visibility = ViewStates.Gone;
                    layouttext.Visibility = ViewStates.Visible;
                    et_sendtxt.RequestFocus();
                }

                this.layout_pic.Visibility = ViewStates.Visible;
                this.emoticons.Visibility = ViewStates.Gone;
                var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(et_sendtxt.ApplicationWindowToken, 0);//隐藏
            }
            else
            {
                this.layout_pic.Visibility = ViewStates.Gone;
                //显示输入法
                var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ShowSoftInput(et_sendtxt, Android.Views.InputMethods.ShowFlags.Forced);
            }
        }

        /// <summary>
        /// Any text change closes the attachment panel. Non-blank text shows Send instead of the
        /// add button; blank text or spaces only does the reverse.
        /// </summary>
        void et_sendtxt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            this.layout_pic.Visibility = ViewStates.Gone;
            if (!string.IsNullOrEmpty(this.et_sendtxt.Text.Trim()))
            {
                this.btn_send.Visibility = ViewStates.Visible;
                this.ib_add.Visibility = ViewStates.Gone;
            }
            else
            {
                this.btn_send.Visibility = ViewStates.Gone;
                this.ib_add.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// 当系统按下返回键时触发
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back first closes the card overlay, then the attachment panel, then the emoticon
            // panel, one per press. Only when none is open does the base class handle the key.
            if (keyCode == Keycode.Back)//返回按钮按下按钮  在这个当中可以实现按键的拦截 onBackPressed调用此方法
            {
                if (peoinfo.Visibility == ViewStates.Visible)
                {
                    peoinfo.Visibility = ViewStates.Gone;
                    this.layoutarrow.Visibility = ViewStates.Gone;
                    GC.Collect();
                    return true;
                }
                else if (layout_pic.Visibility == ViewStates.Visible)
                {
                    layout_pic.Visibility = ViewStates.Gone;
                    return true;
                }
                else if (emoticons.Visibility == ViewStates.Visible)
                {
                    emoticons.Visibility = ViewStates.Gone;
                    return true;
                }
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// 显示的表情  
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string faceStr(int value)
        {
            // BitConverter uses the device's byte order and Encoding.UTF32 reads little-endian, so
            // on little-endian devices the four bytes decode to the character with that code
            // point.
            byte[] ss = BitConverter.GetBytes(value);
            return Encoding.UTF32.GetString(ss);
        }

        /// <summary>
        /// 生成表情数据源，在GridView显示
        /// </summary>
        private void GetEmotionList()
        {
            // Builds two pages of 20 emoticons each, one GridView per page, inside the pager.
            emotionlist1 = new List<string>();
            emotionlist2 = new List<string>();

            emotionlist1.Add(faceStr(128516));
            emotionlist1.Add(faceStr(128522));
            emotionlist1.Add(faceStr(128515));
            emotionlist1.Add(faceStr(9786));
            emotionlist1.Add(faceStr(128521));
            emotionlist1.Add(faceStr(128525));
            emotionlist1.Add(faceStr(128536));
            emotionlist1.Add(faceStr(128538));
            emotionlist1.Add(faceStr(128563));
            emotionlist1.Add(faceStr(128524));
            emotionlist1.Add(faceStr(128513));
            emotionlist1.Add(faceStr(128540));
            emotionlist1.Add(faceStr(128541));
            emotionlist1.Add(faceStr(128530));
            emotionlist1.Add(faceStr(128527));
            emotionlist1.Add(faceStr(128531));
            emotionlist1.Add(faceStr(128532));
            emotionlist1.Add(faceStr(128542));
            emotionlist1.Add(faceStr(128534));
            emotionlist1.Add(faceStr(128549));

            emotionlist2.Add(faceStr(128560));
            emotionlist2.Add(faceStr(128552));
            emotionlist2.Add(faceStr(128547));
            emotionlist2.Add(faceStr(128546));
            emotionlist2.Add(faceStr(128557));
            emotionlist2.Add(faceStr(128514));
            emotionlist2.Add(faceStr(128562));
            emotionlist2.Add(faceStr(128561));
            emotionlist2.Add(faceStr(128544));
            emotionlist2.Add(faceStr(128545));
            emotionlist2.Add(faceStr(128554));
            emotionlist2.Add(faceStr(128567));
            emotionlist2.Add(faceStr(128127));
            emotionlist2.Add(faceStr(128139));
            emotionlist2.Add(faceStr(127801));
            emotionlist2.Add(faceStr(128164));
            emotionlist2.Add(faceStr(128077));
            emotionlist2.Add(faceStr(128591));
            emotionlist2.Add(faceStr(128143));
            emotionlist2.Add(faceStr(128119));

            this.gridViewlist = new List<View>();

            GridView gv1 = new GridView(this);
            GridView gv2 = new GridView(this);
            SetGridView(gv1);
            SetGridView(gv2);

            emotions_adapter da1 = new emotions_adapter(this, emotionlist1);
            gv1.Adapter = da1;
            this.gridViewlist.Add(gv1);

            emotions_adapter da2 = new emotions_adapter(this, emotionlist2);
            gv2.Adapter = da2;
            this.gridViewlist.Add(gv2);

            EmotionViewPagerAdapter emoadapter = new EmotionViewPagerAdapter(this.gridViewlist);
            this.vpager.Adapter = emoadapter;
            // The page indicator has only two states, page 0 and any other page.
            vpager.PageSelected += vpager_PageSelected;
            gv1.ItemClick += gv1_ItemClick;
            gv2.ItemClick += gv2_ItemClick;
        }

        /// <summary>
        /// Appending sets the whole text, which fires TextChanged and shows the send button.
        /// </summary>
        void gv2_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            this.et_sendtxt.Text = et_sendtxt.Text + this.emotionlist2[e.Position];
        }

        /// <summary>
        /// Appends the tapped first-page emoticon to the input text.
        /// </summary>
        void gv1_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            this.et_sendtxt.Text = et_sendtxt.Text + this.emotionlist1[e.Position];
        }

        /// <summary>
        /// Highlights the first indicator on page 0 and the second on any other page.
        /// </summary>
        void vpager_PageSelected(object sender, Android.Support.V4.View.ViewPager.PageSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                indicatorcurrent.SetImageResource(Resource.Drawable.indicaor_current);
                indictorother.SetImageResource(Resource.Drawable.indicaor_other);
            }
            else
            {
                indicatorcurrent.SetImageResource(Resource.Drawable.indicaor_other);
                indictorother.SetImageResource(Resource.Drawable.indicaor_current);
            }
        }

        /// <summary>
        /// 配置GridView控件
        /// </summary>
        /// <param name="gv"></param>
        private void SetGridView(GridView gv)
        {
            // Seven columns per page. Example: 20 items fill rows of 7, 7 and 6.
            gv.SetNumColumns(7);
            gv.SetVerticalSpacing(20);
            gv.SetHorizontalSpacing(20);
        }

        /// <summary>
        /// Registers this activity for the listed message types off the UI thread. The handle is
        /// stored in regId so OnDestroy can unregister.
        /// </summary>
        private void RegisterMsg()
        {
            Task.Run(() =>
            {
                var msgs = new List<int>();
                msgs.Add(ChoosePic);
                msgs.Add(MsgNotifyChatDone);
                msgs.Add(1550);
                msgs.Add(MsgTypeText);//文字
                msgs.Add(MsgTypeVoice);//语音
                msgs.Add(1555);
                msgs.Add(1553);
                msgs.Add(MsgTypeLocation);//地理位置
                msgs.Add(MsgTypePhoto);//图片
                msgs.Add(1557);
                msgs.Add(MsgTypeReqCancelTask);//取消求助（发起人专属）
                msgs.Add(MsgTypeReqCancelTaskResult);//取消求助请求回复
                msgs.Add(MsgTypeReqKick);//踢人
                msgs.Add(MsgTypeReqKickResult);//踢人回复
                msgs.Add(MsgTypeReqLeave);//申请退出房间
                msgs.Add(MsgTypeReqLeaveResult);//退出房间求助的结果或强制退出
                msgs.Add(MsgTypeVote);//投票
                msgs.Add(MsgTypeFinish);//完成求助
                regId = Obvono.Shared.Messages.LocalMsgCenter.Instance.RegistMsgReceiver(this, msgs.ToArray());
            });
        }

        /// <summary>
        /// Message center callback. A ChoosePic-type message finishes the activity. Chat messages
        /// for other tasks are ignored. Each chat message for this task updates the related rows
        /// and room state, then is appended as its own row. MsgNotifyChatDone updates a row's
        /// transfer state. The method always returns null.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(Obvono.Shared.Messages.MsgIntent msgIntent)
        {
            if (msgIntent.Msg.MessageType == ChoosePic)
            {
                this.XmRunOnUiThread(() =>
                {
                    this.Finish();
                });

                return null;
            }

            var msg = msgIntent.Msg;
            if (msg is ChatMessage)
            {
                if ((msg as ChatMessage).TaskId != this._taskId)
                {
                    return null;
                }

                // When the screen is visible the message is marked handled, its HandLevel raised,
                // and NotifyInCome called.
                if (this.ActivityIsVisiable)
                {
                    msgIntent.Handled = true;
                    msgIntent.HandLevel++;

                    this.NotifyInCome(false, true);
                }

                switch (msgIntent.Msg.MessageType)
                {
                    case MsgTypeReqLeaveResult:
                        {
                            var voteMsg = msg as UserLeaveApplyResualtMessage;
                            // Updates every leave request row with this VoteId to the reported
                            // result, forced flag and notice, and marks it read.
                            var applyRecord = this._msgList.Where(o => o.MsgType == MsgTypeReqLeave && o.ServerId == voteMsg.VoteId).ToList();
                            if (applyRecord != null && applyRecord.Count > 0)
                            {
                                foreach (var rip in applyRecord)
                                {
                                    (rip.ChatMsg as UserLeaveApplyMessage).VoteResualt = voteMsg.VoteResualt;
                                    (rip.ChatMsg as UserLeaveApplyMessage).IsFroce = voteMsg.IsFroce;
                                    (rip.ChatMsg as UserLeaveApplyMessage).NotiMsg = voteMsg.NotiMsg;

                                    rip.IsRead = true;
                                    NotifyChatListChanged(false);
                                }
                            }

                            // A Yes result removes the leaving user from SelectedUsers and from
                            // the head strip. The channel is rebuilt when it was the current user
                            // or the task was cancelled as a result.
                            if (voteMsg.VoteResualt == VoteResualt.Yes)
                            {
                                this.roomInfo.SelectedUsers.Remove(voteMsg.LeaveUser);
                                var findRome = this.inUsers.Where(o => o.ObvoNoId == voteMsg.LeaveUser).FirstOrDefault();
                                if (findRome != null)
                                {
                                    this.inUsers.Remove(findRome);
                                    this.BindHeadUserList();
                                }

                                if (voteMsg.LeaveUser == this.XmUserId || voteMsg.CauseTaskCancel)
                                {
                                    if (voteMsg.CauseTaskCancel)
                                    {
                                        this.roomInfo.TaskState = ETaskState.Canceled;
                                    }

                                    this.BindChatChannel();
                                }
                            }
                        }
                        break;
                    case MsgTypeReqCancelTaskResult:
                        {
                            // A Yes result to a cancel request cancels the task and closes the
                            // channel for everyone.
                            var voteMsg = msg as CancelApplyTaskResualtMessage;
                            var applyRecord = this._msgList.Where(o => o.MsgType == MsgTypeReqCancelTask && o.ServerId == voteMsg.VoteId).ToList();
                            if (applyRecord != null && applyRecord.Count > 0)
                            {
                                foreach (var rip in applyRecord)
                                {
                                    (rip.ChatMsg as CancelApplyTaskMessage).VoteResualt = voteMsg.VoteResualt;
                                    (rip.ChatMsg as CancelApplyTaskMessage).IsFroce = voteMsg.IsFroce;
                                    (rip.ChatMsg as CancelApplyTaskMessage).NotiMsg = voteMsg.NotiMsg;

                                    rip.IsRead = true;
                                    NotifyChatListChanged(false);
                                }
                            }

                            if (voteMsg.VoteResualt == VoteResualt.Yes)
                            {
                                this.roomInfo.TaskState = ETaskState.Canceled;
                                this.BindChatChannel();
                            }
                        }
                        break;
                    case MsgTypeReqKickResult:
                        {
                            // Same handling as the leave result, for the kicked user.
                            var voteMsg = msg as KickUserApplyResualtMessage;
                            var applyRecord = this._msgList.Where(o => o.MsgType == MsgTypeReqKick && o.ServerId == voteMsg.VoteId).ToList();

                            if (applyRecord != null && applyRecord.Count > 0)
                            {
                                foreach (var rip in applyRecord)
                                {
                                    (rip.ChatMsg as KickUserApplyMessage).VoteResualt = voteMsg.VoteResualt;
                                    (rip.ChatMsg as KickUserApplyMessage).IsFroce = voteMsg.IsFroce;
                                    (rip.ChatMsg as KickUserApplyMessage).NotiMsg = voteMsg.NotiMsg;

                                    rip.IsRead = true;
                                    NotifyChatListChanged(false);
                                }
                            }

                            if (voteMsg.VoteResualt == VoteResualt.Yes)
                            {
                                roomInfo.SelectedUsers.Remove(voteMsg.KitoutUser);
                                var findRome = this.inUsers.Where(o => o.ObvoNoId == voteMsg.KitoutUser).FirstOrDefault();
                                if (findRome != null)
                                {
                                    this.inUsers.Remove(findRome);
                                    this.BindHeadUserList();
                                }

                                if (voteMsg.KitoutUser == this.XmUserId || voteMsg.CauseTaskCancel)
                                {
                                    if (voteMsg.CauseTaskCancel)
                                    {
                                        this.roomInfo.TaskState = ETaskState.Canceled;
                                    }
                                    this.BindChatChannel();
                                }
                            }
                        }
                        break;
                    case MsgTypeVote:
                        {
                            var voteMsg = msg as VoteMessage;
                            // A vote adds one to VoteNum on every non-vote row that shares its
                            // VoteId.
                            var applyRecord = this._msgList.Where(o => o.ServerId == voteMsg.VoteId && o.MsgType != MsgTypeVote).ToList();
                            if (applyRecord != null && applyRecord.Count > 0)
                            {
                                foreach (var rip in applyRecord)
                                {
                                    var voteLog = (rip.ChatMsg as ApplyMessage);
                                    if (voteLog != null)
                                    {
                                        voteLog.VoteNum++;
                                    }
                                    NotifyChatListChanged(false);
                                }
                            }
                        }
                        break;
                    case MsgTypeFinish:
                        {
                            // A finish message from the room closes the channel, as finishing
                            // locally does.
                            this.roomInfo.TaskState = ETaskState.Finished;
                            this.BindChatChannel();
                        }
                        break;
                    default: break;
                }

                // Every chat message for this task, including results and votes, is appended as
                // its own row. The unread counter is then cleared because the message has been
                // shown.
                var chatMsg = msg as ChatMessage;
                var lMsg = chatMsg.LocalMsgRecord;
                XmRunOnUiThread(() => this._msgList.Add(lMsg));
                NotifyChatListChanged(true);

                Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(this._taskId, this.XmUserId);
            }
            else if (msgIntent.Msg.MessageType == MsgNotifyChatDone)
            {
                // Transfer-finished notices are matched to a row by local message id and only for
                // this task.
                var notiDone = msg as Obvono.Shared.Messages.NotiyChatDoneMsg;
                if (notiDone.TaskId != this._taskId)
                {
                    return null;
                }

                msgIntent.Handled = true;
                msgIntent.HandLevel++;

                var findChatMsg = this._msgList.FirstOrDefault(o => o.MsgId == notiDone.LMsgId);
                if (findChatMsg != null)
                {
                    findChatMsg.TransState = notiDone.TransState;

                    if (findChatMsg.MsgType == MsgTypeVoice)
                    {
                        // A finished voice download plays at once when auto-play is on and the
                        // player is idle; that row is marked read and saved.
                        if (this.autoPlayVoice && !XmAudioPlayer.Instance.IsWorking)
                        {
                            var voiceMsg = findChatMsg.ChatMsg as VoiceChatMessage;
                            XmAudioPlayer.Instance.PlayVoice(voiceMsg.Url, null, this._taskId, findChatMsg);
                            voiceMsg.LocalMsgRecord.IsRead = true;
                            this.NotifyChatListChanged(false);
                            this.UserDb.SetMsgReaded(voiceMsg.LocalMsgRecord.MsgId);
                        }
                        else
                        {
                            NotifyChatListChanged(false);
                        }
                    }
                    else
                    {
                        NotifyChatListChanged(false);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Priority reported to the message center for this receiver.
        /// </summary>
        public int Priority
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Tears down in order: unregisters from the message center if registration happened,
        /// detaches the audio handler, stops any playback, and lets the recorder release its
        /// resources before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            this._isDestroyed = true;
            if (regId != Guid.Empty)
            {
                Obvono.Shared.Messages.LocalMsgCenter.Instance.RemoveReceiver(regId);
            }

            XmAudioPlayer.Instance.AudioStateChanged -= new Action<string, com.solredex.controls.AudioState, object>(Instance_AudioStateChanged);

            if (XmAudioPlayer.Instance.IsWorking)
            {
                XmAudioPlayer.Instance.Stop(false);
            }

            if (this.id_recorder_button != null)
            {
                this.id_recorder_button.CheckAndDispose();
            }

            base.OnDestroy();

            System.GC.Collect();
        }
    }
}
