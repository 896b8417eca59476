/*
 * Shows locally cached system notices in a portrait screen. The first page (index 0) is read on a
 * background task and bound to an adapter. When the user pulls down, further pages are inserted at
 * the front of the list. The activity and the adapter share one List instance: the activity
 * inserts rows and then calls NotifyDataSetChanged so the adapter sees them. A popup menu calls
 * UserDb.ClearMySysMessage and then reloads, which builds a new adapter. The adapter picks an
 * icon, title and hint per notice type code, hides closely spaced timestamps, and sends taps on
 * clickable types to task, user, wallet or real-name screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using Obvono.Core;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using Obvono.Shared;
using Android.Text;

namespace com.solredex
{
    [Activity(Label = "activity_system_chat", Theme = "@style/Theme.MyHoloLight", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class activity_system_chat : ActivityBase, IXListViewListener
    {
        /// <summary>
        /// Used both as the query size and as the test for more pages: a page shorter than 20 rows
        /// means the database has nothing older to give.
        /// </summary>
        const int PageSize = 20;
        /// <summary>
        /// Recomputed in onRefresh from list.Count / PageSize before every page request, so it
        /// always follows the current list length rather than counting requests.
        /// </summary>
        int PageIndex { get; set; }
        //是否还有更多的消息
        bool hasMoreChatMsg = false;
        /// <summary>
        /// Set to true in onRefresh when a page arrives while ActivityIsVisiable is false.
        /// </summary>
        bool needNotifyChanged = false;
        chat_listview lv;
        /// <summary>
        /// Rebuilt by each LoadData call, so after a clear it wraps the newly read list rather than
        /// the old one.
        /// </summary>
        system_chat_adapter da;
        //本地列表
        List<SysNoticeCache> list;
        ImageButton back;
        ImageButton menu;

        /// <summary>
        /// Built lazily on the first menu tap and reused afterwards, so the clear handler is
        /// attached only once.
        /// </summary>
        PopupWindow popmenu; 
        LinearLayout layoutcircle;
        LinearLayout layoutfriend;
        TextView tvsharecode;
        InviteInfo iInfo;   
        Com.Tencent.MM.Sdk.Openapi.IWXAPI _api;
        bool regWx = false;

        public activity_system_chat() { }
        public activity_system_chat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {
            // InitView must run before LoadData and RegEvent, because both use lv and the buttons
            // it looks up.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_system_chat);
            InitView();
            LoadData();
            RegEvent();
        }

        void InitView()
        {
            lv = FindViewById<chat_listview>(Resource.Id.lvchat);
            back = FindViewById<ImageButton>(Resource.Id.back);
            menu = FindViewById<ImageButton>(Resource.Id.menu);
        }

        void RegEvent()
        {
            lv.setXListViewListener(this);
            back.Click += (sender, e) =>
            {
                Finish();
            };
            menu.Click += menu_Click;
        }

        /// <summary>
        /// Blocks on the database call inside Task.Run so the UI thread is not held. The code after
        /// the await creates the adapter, so the list is read before it is bound.
        /// </summary>
        async void LoadData()
        {
            await Task.Run(() =>
            {
                 //读取消息列表
                 list = UserDb.MySysMessageList(PageSize, 0, 0).GetAwaiter().GetResult();
                // A short first page turns pull-down paging off. For example, 7 rows sets
                // hasMoreChatMsg false, while exactly 20 rows sets it true and enables
                // pull-refresh.
                if (list == null ||list.Count <PageSize)
                {
                    hasMoreChatMsg = false;
                    XmRunOnUiThread(() =>
                    {
                        lv.setPullRefreshEnable(false);
                    });
                    return;
                }
                hasMoreChatMsg = true;
                XmRunOnUiThread(() =>
                {
                    lv.setPullRefreshEnable(true);
                });
                return;
            });
            // A null result leaves lv's current adapter in place; an empty list still gets an
            // adapter, so the view shows no rows.
            if (list != null)
            {
                da = new system_chat_adapter(this, list);
                lv.Adapter = da;
                if (list.Count > 0)
                {
                    // Scrolls to the last row, so the list opens at its bottom while older pages
                    // are added above.
                    lv.SetSelection(list.Count - 1);
                }
            }
        }

        /// <summary>
        /// The popup is 140 dp wide, converted with the screen density. The empty BitmapDrawable
        /// background is set together with OutsideTouchable so a touch outside the popup dismisses
        /// it.
        /// </summary>
        void menu_Click(object sender, EventArgs e)
        {
            if (popmenu == null)
            {
                DisplayMetrics dm = new DisplayMetrics();
                WindowManager.DefaultDisplay.GetMetrics(dm);
                View view = LayoutInflater.Inflate(Resource.Layout.system_msgclear_pop, null);                
                LinearLayout layoutclear = view.FindViewById<LinearLayout>(Resource.Id.layoutclear);                
                popmenu = new PopupWindow(view, DisplayUtil.dip2px(140, dm.Density), ViewGroup.LayoutParams.WrapContent);
                popmenu.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
                popmenu.Focusable = true;
                popmenu.OutsideTouchable = true;
                popmenu.ContentView = view;
                layoutclear.Click += layoutclear_Click;                
            }
            // Shown below the menu button, shifted 10 pixels to the right.
            popmenu.ShowAsDropDown(menu, 10, 0);
        }

        async void layoutclear_Click(object sender, EventArgs e)
        {
            // The popup is dismissed before the awaited clear, so it does not stay on screen while
            // the database work runs.
            popmenu.Dismiss();
            await UserDb.ClearMySysMessage();
            // Reloads from page 0 and creates a fresh adapter, replacing whatever rows were shown
            // before the clear.
            LoadData();
        }

        //下拉更多
        public void onRefresh()
        {
            // Called through IXListViewListener when the user pulls down. With no more pages it
            // only stops the spinner and turns pulling off.
            if (!hasMoreChatMsg)
            {
                XmRunOnUiThread(() =>
                {
                    lv.stopRefresh();
                    lv.setPullRefreshEnable(false);
                });
                return;
            }
            Task.Run(() =>
            {
                // Worked example: with 47 rows, PageIndex is 2 and addCount is 7. With 40 rows,
                // PageIndex is 4 and addCount is 0, so the whole fetched page is used.
                PageIndex = list.Count / PageSize;//约定了的
                var addCount = list.Count % PageSize;

                var rst = UserDb.MySysMessageList(PageSize, PageIndex, 0).GetAwaiter().GetResult();
                var firstindex = lv.SelectedItemPosition;
                if (rst != null && rst.Count > 0)
                {
                    // Any non-empty page shorter than PageSize is treated as the last one. Paging
                    // is then turned off in the UI block below.
                    if (rst.Count != PageSize)
                    {
                        hasMoreChatMsg = false;
                    }
                    if (addCount == 0)
                    {
                        // The list mutation is posted with XmRunOnUiThread rather than done here
                        // on the background thread, because the adapter reads the same list
                        // instance.
                        XmRunOnUiThread(() => list.InsertRange(0, rst));
                    }
                    else
                    {
                        // Drops the last addCount rows of the fetched page before inserting. For
                        // example, 20 fetched rows minus 7 leaves 13, so the 47-row list grows to
                        // 60, a multiple of PageSize again.
                        rst.RemoveRange(rst.Count - addCount, addCount);
                        XmRunOnUiThread(() => list.InsertRange(0, rst));
                    }

                    if (!ActivityIsVisiable)
                    {
                        needNotifyChanged = true;
                    }

                    XmRunOnUiThread(() =>
                    {
                        if (da != null)
                        {
                            da.NotifyDataSetChanged();
                        }
                        // Selecting position rst.Count keeps the row that was first before the
                        // insert at the top. With 13 rows inserted, the old first row is now at
                        // 13.
                        lv.SetSelection(rst.Count);
                        lv.stopRefresh();
                        if (!hasMoreChatMsg)
                        {
                            lv.setPullRefreshEnable(false);
                        }
                    });
                    return;
                }
                // A null or empty page also ends paging, so later pulls return at the first check.
                hasMoreChatMsg = false;
                XmRunOnUiThread(() =>
                {
                    lv.stopRefresh();
                    lv.setPullRefreshEnable(false);
                });
                return;
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Requests a garbage collection after the base teardown has run.
            GC.Collect();
        }
    }

    /// <summary>
    /// Keeps the list reference it is given instead of copying it, so rows the activity inserts
    /// appear after NotifyDataSetChanged.
    /// </summary>
    public class system_chat_adapter : BaseAdapter<SysNoticeCache>
    {
        Activity context;
        List<SysNoticeCache> noticelist;
        float scale;
        int paddingfirst;
        int paddingsecond;
        public system_chat_adapter() { }
        public system_chat_adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public system_chat_adapter(Activity context, List<SysNoticeCache> list)
        {
            this.context = context;
            this.noticelist = list;
            // Reads the screen density once and turns 10 dp and 20 dp into pixel paddings for the
            // last row.
            DisplayMetrics dm = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;
            paddingfirst = DisplayUtil.dip2px(10, scale);
            paddingsecond = DisplayUtil.dip2px(20, scale);
        }
        public override int Count
        {
            get
            {
                // A null list reports zero rows, so the list view asks for no views.
                return noticelist == null ? 0 : noticelist.Count;
            }
        }

        public override SysNoticeCache this[int index]
        {
            get
            {
                return noticelist == null ? null : noticelist[index];
            }
        }

        public override long GetItemId(int position)
        {
            // Row ids are positions, so an id changes when older rows are inserted in front.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses convertView when one is given. The holder stored in view.Tag avoids repeating
            // FindViewById for every row.
            var item = noticelist[position];
            View view = convertView;
            SysNoticeHolder holder;
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.system_chat_item, parent, false);
                holder = new SysNoticeHolder();
                holder.time = view.FindViewById<TextView>(Resource.Id.time);
                holder.msg = view.FindViewById<TextView>(Resource.Id.tvmessage);
                holder.tvlook = view.FindViewById<TextView>(Resource.Id.tvlook);
                holder.icon_mess = view.FindViewById<ImageView>(Resource.Id.icon_mess);
                holder.tvtitle = view.FindViewById<TextView>(Resource.Id.tvtitle);
                holder.layoutchat = view.FindViewById<LinearLayout>(Resource.Id.layoutchat);
                holder.layoutbottom = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                view.Tag = holder;
            }
            else
                holder = (SysNoticeHolder)view.Tag;

            holder.time.Text = DateTimeHelper.TimeStr(item.OnTime);
            
            // The first row always shows its time. Later rows show it only when more than 4
            // minutes have passed since the previous row. For example, 10:00 then 10:03 hides it,
            // while 10:00 then 10:05 shows it. A gap of exactly 4 minutes also hides it.
            if (position == 0)
            {
                holder.time.Visibility = ViewStates.Visible;
            }
            else
            {
                var last = noticelist[position - 1];
                var span = item.OnTime - last.OnTime;
                if (span.TotalMinutes > 4)
                {
                    holder.time.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.time.Visibility = ViewStates.Gone;
                }             
            }

            // The extra padding goes only on the last row, and only when the list has more than
            // one row.
            if (position == noticelist.Count - 1&&position!=0)
            {
                holder.layoutbottom.SetPadding(paddingfirst, paddingsecond, paddingfirst, paddingsecond);
            }

            // Recycled rows may still carry a handler from an earlier item. Removing it before any
            // case adds it again stops one tap from firing msg_Click more than once. It also
            // leaves non-clickable types with no handler.
            holder.layoutchat.Click -= msg_Click;
            holder.msg.Click -= msg_Click;
            // The type code chooses the icon, whether the title and the hint are shown, and
            // whether the row is clickable. The clickable cases put a TagHolder with the item on
            // both the row layout and the message text.
            switch (item.NoticeMsgType)
            {
                case 1505:
                    //超时提醒
                    holder.icon_mess.SetImageResource(Resource.Drawable.g4);
                    holder.tvtitle.Visibility = ViewStates.Visible;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    holder.tvtitle.Text = "【超时提醒】";
                    var tagholder = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tagholder;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tagholder;
                    holder.msg.Click += msg_Click;
                    break;
                case 1410:
                    //新任务小芒
                    holder.icon_mess.SetImageResource(Resource.Drawable.g3);
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var tagholder1 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tagholder1;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tagholder1;
                    holder.msg.Click += msg_Click;
                    break;
                case 1504:
                    //状态变化提醒
                    holder.icon_mess.SetImageResource(Resource.Drawable.g4);
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var tagholder2 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tagholder2;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tagholder2;
                    holder.msg.Click += msg_Click;
                    break;
                case 1500:
                    //他人关注
                    holder.icon_mess.SetImageResource(Resource.Drawable.g2);
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var tagholder3 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tagholder3;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tagholder3;
                    holder.msg.Click += msg_Click;
                    break;
                case 1600:
                    //通知消息
                    holder.icon_mess.SetImageResource(Resource.Drawable.g1);
                    // The title is shown in brackets only when the NoticeMessage has one. This
                    // type gets no click handler and no hint.
                    var noticemodel4 = item.MsgObj as NoticeMessage;
                    if (!string.IsNullOrEmpty(noticemodel4.Title))
                    {
                        holder.tvtitle.Visibility = ViewStates.Visible;
                        holder.tvtitle.Text = "【" + noticemodel4.Title + "】";
                    }
                    else
                        holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Gone;
                    break;
                case 7007:
                    //私信以前是历史消息
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var noticemodel5 = item.MsgObj as HiMessage;
                    // The icon depends on the sender's sex: male gets g8, any other value gets g7.
                    if (noticemodel5.Sex == Obvono.Enums.ESex.Male)
                    {
                        holder.icon_mess.SetImageResource(Resource.Drawable.g8);
                    }
                    else
                    {
                        holder.icon_mess.SetImageResource(Resource.Drawable.g7);
                    }
                    var tag5 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tag5;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tag5;
                    holder.msg.Click += msg_Click;
                    break;
                case 8000:
                    //实名认证审核
                    holder.icon_mess.SetImageResource(Resource.Drawable.g1);
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var tag8 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tag8;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tag8;
                    holder.msg.Click += msg_Click;
                    break;
                case 9000:
                    //帐户变化
                    holder.icon_mess.SetImageResource(Resource.Drawable.g5);
                    var noticemodel6 = item.MsgObj as AccountChangeMessage;
                    // The title is shown in brackets when AccountChangeMessage.Title is non-empty;
                    // otherwise it is hidden.
                    if (!string.IsNullOrEmpty(noticemodel6.Title))
                    {
                        holder.tvtitle.Visibility = ViewStates.Visible;
                        holder.tvtitle.Text = "【" + noticemodel6.Title + "】";
                    }
                    else
                        holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Visible;
                    holder.tvlook.Text = "点击查看";
                    var tagholder6 = new TagHolder
                    {
                        Item = item
                    };
                    holder.layoutchat.Tag = tagholder6;
                    holder.layoutchat.Click += msg_Click;
                    holder.msg.Tag = tagholder6;
                    holder.msg.Click += msg_Click;
                    break;
                // Unknown type codes get the generic icon and no click handler, because the
                // handlers were removed above.
                default:
                    holder.icon_mess.SetImageResource(Resource.Drawable.g1);
                    holder.tvtitle.Visibility = ViewStates.Gone;
                    holder.tvlook.Visibility = ViewStates.Gone;
                    break;
            }
            // Writes an empty string back into the cached message, so Html.FromHtml never receives
            // null. The change persists on the item in memory.
            if (item.MsgObj.NotiMsg == null)
            {
                item.MsgObj.NotiMsg = "";
            }
            // NotiMsg is rendered as HTML. The auto-link mask and LinkMovementMethod then make
            // URLs and other detected links in it tappable.
            holder.msg.SetText(Android.Text.Html.FromHtml(item.MsgObj.NotiMsg), TextView.BufferType.Spannable);
            holder.msg.AutoLinkMask = Android.Text.Util.MatchOptions.All;
            holder.msg.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            return view;
        }

        /// <summary>
        /// Disables the tapped view while the handler runs and enables it again at the end. The
        /// TagHolder set in GetView tells which item was tapped. Type codes without a case here
        /// fall through and open nothing.
        /// </summary>
        void msg_Click(object sender, EventArgs e)
        {
            var item = (sender as View);
            item.Enabled = false;
            var tagholder = item.Tag as TagHolder;
            if (tagholder != null)
            {
                var noticemodel = tagholder.Item as SysNoticeCache;
                switch (noticemodel.NoticeMsgType)
                {
                    case 1505:
                        //超时提醒
                        var noticemodel0 = noticemodel.MsgObj as NotifyRoomTimeMessage;
                        // Task-related types (1505, 1410, 1504) each cast MsgObj to their own
                        // message class and open task details by its TaskId.
                        OpenTaskInfo(noticemodel0.TaskId);
                        break;
                    case 1410:
                        //新任务小芒
                        var noticemodel1 = noticemodel.MsgObj as ObvoNo.Messages.NewTaskPushMessage;
                        OpenTaskInfo(noticemodel1.TaskId);
                        break;
                    case 1504:
                        //状态变化提醒
                        var noticemodel2 = noticemodel.MsgObj as ObvoNo.Messages.RoomStateMessage;
                        OpenTaskInfo(noticemodel2.TaskId);
                        break;
                    case 1500:
                        //他人关注
                        var noticemodel3 = noticemodel.MsgObj as AttentionMessage;
                        // Both 1500 and 7007 open the profile of the message's FromUser.
                        OpenUserInfo(noticemodel3.FromUser);
                        break;
                    case 8000:
                        //实名认证审核
                        OpenRealName();
                        break;
                    case 7007:
                        //私信以前是历史消息
                        var noticemodel5 = noticemodel.MsgObj as HiMessage;
                        OpenUserInfo(noticemodel5.FromUser);
                        break;
                    case 9000:
                        //帐户变化
                        OpenWallet();
                        break;
                }
            }
            item.Enabled = true;
        }

        /// <summary>
        /// Passes the user id under the key "obvonoid" to look_other_info.
        /// </summary>
        void OpenUserInfo(long userId)
        {
            Intent intent = new Intent(context, typeof(look_other_info));
            Bundle b = new Bundle();
            b.PutLong("obvonoid", userId);
            intent.PutExtras(b);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Passes the task id under the key "taskid" to task_detail.
        /// </summary>
        void OpenTaskInfo(string taskId)
        {
            Intent intent = new Intent(context, typeof(task_detail));
            Bundle b = new Bundle();
            b.PutString("taskid", taskId);
            intent.PutExtras(b);
            context.StartActivity(intent);
        }

        void OpenWallet()
        {
            context.StartActivity(typeof(mywallet));
        }

        void OpenRealName()
        {
            Intent intent = new Intent(context, typeof(verified_realname));
            context.StartActivity(intent);
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so an instance can be stored in a View's Tag and read back
    /// with a cast in GetView.
    /// </summary>
    public class SysNoticeHolder : Java.Lang.Object
    {
        public TextView time;
        public TextView msg;
        public TextView tvlook;
        public ImageView icon_mess;
        public TextView tvtitle;
        public LinearLayout layoutchat;
        public LinearLayout layoutbottom;
    }
}
